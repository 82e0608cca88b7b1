/*
 * Reads two kinds of data and turns each into a list of model objects, one path for margin trading
 * notification rows and one for peak margin rows. In each path a fetch method runs a database
 * command and returns the first result table, and a mapping method calls it, logs the row count,
 * projects every row into a model and logs the list size. Both kinds of method catch all
 * exceptions and hand them to Resp without rethrowing. As a result, a fetch method returns null
 * when it fails, and a mapping method still returns its list, which is empty if the fetch gave
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// Runs an inline SQL query that joins detail rows to scrip names and returns them newest
        /// trade date first. The derived table groups SCRIP by SYMBOL with MIN(SMST), so each
        /// symbol yields one name: a symbol with names 'A' and 'B' joins as 'A'. Each detail row
        /// therefore matches at most one scrip row, and the inner join drops detail rows whose
        /// scrip code has no symbol.
        /// </summary>
        public DataTable GetSEBIMTFNotificationOtpReq()
        {
            // Stays null if the query throws or returns no tables; getListSebiMTFOtp treats null
            // as zero rows.
            DataTable dtRes = null;
            try
            {
                DataSet dsRes = null;
                // Because the WHERE clause keeps only book types 'N' and 'W', the Cleartypecode
                // CASE gives back the same letter as the book type. A 'W' row yields 'W' and an
                // 'N' row yields 'N'. The Isnull defaults fill string columns with '' and quantity
                // and value columns with 0, but nProductCode defaults to -1 when nCmpCode is null.
                string sQuery = @"Select SD.sLogin as CCLIENTCODE
                                        ,Isnull(SD.sname,'') As CCLIENTNAME
                                        ,Isnull(SD.sScripCode,'') as CSCRIPCODE
                                        ,Isnull(SCRIP.SMST,'') As CSCRIPNAME
                                        ,Isnull(SD.SEXCH,'') as CCLEAREXCHCODE
                                        ,Isnull(SD.sBookType,'') as CCLEARBOOKTYPECODE
                                        ,Case When SD.sBookType = 'N' Then 'N' Else 'W' End Cleartypecode
                                        ,Isnull(nCmpCode,-1) nProductCode 
                                        ,SD.TradeDate As DTRANSACTIONDATE 
                                        ,SD.PayoutDate  As DPAYOUTDATE
                                        ,Isnull(SD.CValLan,0) As NCLEARVALLAN
                                        ,Isnull(SD.nNetQty,0) As NNETQUANTITY  
                                        ,Isnull(SD.nInterQty,0) As nInterquantity
                                        ,Isnull(SD.sISIN,'') As CISINCODE
                                        ,Isnull(SD.NPENDINGREQ,0) As NPENDINGREQ
                                        ,Isnull(SD.NACCEPTED,0) As NACCEPTEDQTY
                                        ,Isnull(SD.NBALQTY,0) As NBALANCEQTY
                                        ,Isnull(SD.sDPId,'') As CCLIENTDPID
                                        ,Isnull(SD.sDPCode,'') As CCLIENTDPCODE
                                        ,Isnull(SD.sPDPID,'') As CPLEDGEEDPID
                                        ,Isnull(SD.sPDPCode,'') As CPLEDGEEDPCODE
                                        ,Isnull(SD.nFundedstock,'') AS nFundedstock
                                        ,Isnull(SD.sBranch,'') as cBrcode
                                        ,Isnull(SD.sFamily,'') As cFamily
                                        ,Isnull(SD.sSubFamily,'') As cSubfamily
                                        ,Isnull(SD.sSubcode,'') As cSubcode
                                        ,Isnull(SD.sTerminalCode,'') as ctermcode
                                        ,Isnull(SD.sDealerCode,'') As cDealercode
                                        ,Isnull(SD.sIntroducerCode,'') As cIntroducercode
                                        ,Isnull(SD.sTeamLeader,'') As cTeamleader
                                        ,Isnull(SD.sRelationshipCode,'') As cRelationshipcode
                                    FROM PRIVALOR.RISKOPSADW.DBO.SLS_DETAIL_MF SD INNER JOIN 
                                        (SELECT SYMBOL, MIN(SMST) AS SMST 
                                            FROM PRIVALOR.RISKOPSADW.DBO.SCRIP 
                                            GROUP BY SYMBOL) SCRIP
                                        ON SCRIP.SYMBOL = SD.SScripCode
                                    WHERE sBookType IN('N','W') 
                                    order by TradeDate desc;";
                // ExecuteDataSet fills dsRes through the ref argument, and only the first result
                // table is kept.
                ExecuteDataSet(ref dsRes, CommandType.Text, sQuery);
                if (dsRes.Tables.Count > 0)
                    dtRes = dsRes.Tables[0];
            }
            catch (Exception ex)
            {
                // Resp is given the current method along with the exception. Nothing is rethrown,
                // so callers must handle a null return.
                Resp(MethodBase.GetCurrentMethod(), ex);
            }
            return dtRes;
        }
        /// <summary>
        /// Builds getSebiMTFOtp models from GetSEBIMTFNotificationOtpReq. Each property reads the
        /// column whose name matches an alias in that query, so a renamed alias there silently
        /// turns the property into its default here.
        /// </summary>
        public List<Model.getSebiMTFOtp> getListSebiMTFOtp()
        {
            List<Model.getSebiMTFOtp> listRes = new List<Model.getSebiMTFOtp>();
            try
            {
                // isLog is a local that is always true, so every Log call in this method runs.
                bool isLog = true;
                if (isLog) Log("");
                DataTable dtSLS_DETAIL_MF = null;
                dtSLS_DETAIL_MF = GetSEBIMTFNotificationOtpReq();
                // A null table is logged as 0 rows, the same as an empty one.
                if (isLog) Log("dtSLS_DETAIL_MF Rows count: " + (dtSLS_DETAIL_MF == null ? 0 : dtSLS_DETAIL_MF.Rows.Count));
                // With a null or empty table the list stays empty and only the two count lines are
                // logged.
                if (dtSLS_DETAIL_MF != null && dtSLS_DETAIL_MF.Rows.Count > 0)
                {
                    // Every property checks that its column exists before reading it. A missing
                    // string column becomes string.Empty and a missing numeric column becomes 0,
                    // while dates and the branch-to-relationship codes go through BLLConverter by
                    // column name. CCLEARBOOKTYPE reads the derived Cleartypecode column, not the
                    // raw book type. NPRODUCTCODE can be -1 here because of the SQL default, not
                    // 0.
                    listRes.AddRange(dtSLS_DETAIL_MF.AsEnumerable().Select(_ => new Model.getSebiMTFOtp
                    {
                        CCLIENTCODE = _.Table.Columns.Contains("CCLIENTCODE") ? String(_["CCLIENTCODE"], true) : string.Empty
                        ,CCLIENTNAME = _.Table.Columns.Contains("CCLIENTNAME") ? String(_["CCLIENTNAME"], true) : string.Empty
                        ,CSCRIPCODE = _.Table.Columns.Contains("CSCRIPCODE") ? String(_["CSCRIPCODE"], true) : string.Empty
                        ,CSCRIPNAME = _.Table.Columns.Contains("CSCRIPNAME") ? String(_["CSCRIPNAME"], true) : string.Empty
                        ,CCLEAREXCHCODE = _.Table.Columns.Contains("CCLEAREXCHCODE") ? String(_["CCLEAREXCHCODE"], true) : string.Empty
                        ,CCLEARBOOKTYPECODE = _.Table.Columns.Contains("CCLEARBOOKTYPECODE") ? String(_["CCLEARBOOKTYPECODE"], true) : string.Empty
                        ,CCLEARBOOKTYPE = _.Table.Columns.Contains("Cleartypecode") ? String(_["Cleartypecode"], true) : string.Empty
                        ,NPRODUCTCODE = _.Table.Columns.Contains("nProductCode") ? Double(_["nProductCode"]) : 0
                        ,DTRANSACTIONDATE = BLLConverter.GetDateTime(_, "DTRANSACTIONDATE")
                        ,DPAYOUTDATE = BLLConverter.GetDateTime(_, "DPAYOUTDATE")
                        ,NCLEARVALLAN = _.Table.Columns.Contains("NCLEARVALLAN") ? Double(_["NCLEARVALLAN"]) : 0
                        ,NNETQUANTITY = _.Table.Columns.Contains("NNETQUANTITY") ? Double(_["NNETQUANTITY"]) : 0
                        ,nInterquantity = _.Table.Columns.Contains("nInterquantity") ? Double(_["nInterquantity"]) : 0
                        ,CISINCODE = _.Table.Columns.Contains("CISINCODE") ? String(_["CISINCODE"], true) : string.Empty
                        ,NPENDINGREQ = _.Table.Columns.Contains("NPENDINGREQ") ? Double(_["NPENDINGREQ"]) : 0
                        ,NACCEPTEDQTY = _.Table.Columns.Contains("NACCEPTEDQTY") ? Double(_["NACCEPTEDQTY"]) : 0
                        ,NBALANCEQTY = _.Table.Columns.Contains("NBALANCEQTY") ? Double(_["NBALANCEQTY"]) : 0
                        ,CCLIENTDPID = _.Table.Columns.Contains("CCLIENTDPID") ? String(_["CCLIENTDPID"], true) : string.Empty
                        ,CCLIENTDPCODE = _.Table.Columns.Contains("CCLIENTDPCODE") ? String(_["CCLIENTDPCODE"], true) : string.Empty
                        ,CPLEDGEEDPID = _.Table.Columns.Contains("CPLEDGEEDPID") ? String(_["CPLEDGEEDPID"], true) : string.Empty
                        ,CPLEDGEEDPCODE = _.Table.Columns.Contains("CPLEDGEEDPCODE") ? String(_["CPLEDGEEDPCODE"], true) : string.Empty
                        ,nFundedstock = _.Table.Columns.Contains("nFundedstock") ? Double(_["nFundedstock"]) : 0
                        ,cBrcode = BLLConverter.GetString(_, "cBrcode")
                        ,cFamily = BLLConverter.GetString(_, "cFamily")
                        ,cSubfamily = BLLConverter.GetString(_, "cSubfamily")
                        ,cSubcode = BLLConverter.GetString(_, "cSubcode")
                        ,ctermcode = BLLConverter.GetString(_, "ctermcode")
                        ,cDealercode = BLLConverter.GetString(_, "cDealercode")
                        ,cIntroducercode = BLLConverter.GetString(_, "cIntroducercode")
                        ,cTeamleader = BLLConverter.GetString(_, "cTeamleader")
                        ,cRelationshipcode = BLLConverter.GetString(_, "cRelationshipcode")
                    }));
                }
                // Comparing this count with the row count logged above shows whether every fetched
                // row was mapped.
                if (isLog) Log("listRes Rows count: " + listRes.Count);
            }
            catch (Exception ex)
            {
                // A failure while mapping is reported through Resp and the list built so far is
                // returned instead of an exception.
                Resp(MethodBase.GetCurrentMethod(), ex);
            }
            // Never null; callers receive at least an empty list.
            return listRes;
        }

        /// <summary>
        /// Runs the PA_PEAKMARGIN_NSE_PROCESS_SP_VALIDATION stored procedure with no parameters and
        /// returns its first result table. It returns null when the call throws or yields no
        /// tables.
        /// </summary>
        public DataTable GetPeakMarginData()
        {
            // Stays null on failure, and GetDatanPeakMargin logs that as 0 rows.
            DataTable dtRes = null;
            try
            {
                DataSet dsRes = null;
                // The procedure name is passed with CommandType.StoredProcedure, so it is executed
                // as a procedure rather than as SQL text.
                ExecuteDataSet(ref dsRes, CommandType.StoredProcedure,"PA_PEAKMARGIN_NSE_PROCESS_SP_VALIDATION");
                if (dsRes.Tables.Count > 0)
                    dtRes = dsRes.Tables[0];
            }
            catch (Exception ex)
            {
                // The exception is reported but not rethrown, so the caller sees a null table.
                Resp(MethodBase.GetCurrentMethod(), ex);
            }
            return dtRes;
        }

        /// <summary>
        /// Maps each row from GetPeakMarginData into a ModPeakMarginSC. The procedure's column
        /// names, such as CLIENTCODE and PEAKMARGIN, are assigned to prefixed properties, such as
        /// CCLIENTCODE and NPEAKMARGIN. The fetch call receives no arguments, so the rows depend
        /// only on what the procedure returns.
        /// </summary>
        public List<Model.ModPeakMarginSC> GetDatanPeakMargin(DateTime StartDate, DateTime EndDate)
        {
            List<Model.ModPeakMarginSC> listRes = new List<Model.ModPeakMarginSC>();
            try
            {
                bool isLog = true;
                // As in getListSebiMTFOtp, isLog is always true and every Log call here runs.
                if (isLog) Log(""); 

                DataTable dtnPeakMargin = null;
                dtnPeakMargin = GetPeakMarginData();
                if (isLog) Log("dtnPeakMargin Rows count: " + (dtnPeakMargin == null ? 0 : dtnPeakMargin.Rows.Count));
                // When the procedure gives no table or no rows, the method returns an empty list.
                if (dtnPeakMargin != null && dtnPeakMargin.Rows.Count > 0)
                {
                    // Text fields fall back to string.Empty and numeric fields to 0 when their
                    // column is absent. For example, if the procedure stops returning REFUND,
                    // every model gets NREFUND 0, which cannot be told apart from a real zero
                    // refund.
                    listRes.AddRange(dtnPeakMargin.AsEnumerable().Select(_ => new Model.ModPeakMarginSC()
                    {
                        CCLIENTCODE = _.Table.Columns.Contains("CLIENTCODE") ? String(_["CLIENTCODE"], true) : string.Empty
                        ,CCLIENTNAME = _.Table.Columns.Contains("CLIENTNAME") ? String(_["CLIENTNAME"], true) : string.Empty
                        ,CFAMILY = _.Table.Columns.Contains("FAMILY") ? String(_["FAMILY"], true) : string.Empty
                        ,CBRANCHCODE = _.Table.Columns.Contains("BRANCHCODE") ? String(_["BRANCHCODE"], true) : string.Empty
                        ,CSUBFAMILY = _.Table.Columns.Contains("SUBFAMILY") ? String(_["SUBFAMILY"], true) : string.Empty
                        ,CDEALERCODE = _.Table.Columns.Contains("DEALERCODE") ? String(_["DEALERCODE"], true) : string.Empty
                        ,CTEAMLEADER = _.Table.Columns.Contains("TEAMLEADER") ? String(_["TEAMLEADER"], true) : string.Empty
                        ,CINTRODUCERCODE = _.Table.Columns.Contains("INTRODUCERCODE") ? String(_["INTRODUCERCODE"], true) : string.Empty
                        ,CRELATIONSHIPCODE = _.Table.Columns.Contains("RELATIONSHIPCODE") ? String(_["RELATIONSHIPCODE"], true) : string.Empty
                        ,NFINALBALANCE = _.Table.Columns.Contains("FINALBALANCE") ? Double(_["FINALBALANCE"]) : 0
                        ,NESTVALUE = _.Table.Columns.Contains("ESTVALUE") ? Double(_["ESTVALUE"]) : 0
                        ,NOSSALES = _.Table.Columns.Contains("OSSALES") ? Double(_["OSSALES"]) : 0
                        ,NFINALDRCR = _.Table.Columns.Contains("FINALDRCR") ? Double(_["FINALDRCR"]) : 0
                        ,NCOLLATERAL = _.Table.Columns.Contains("COLLATERAL") ? Double(_["COLLATERAL"]) : 0
                        ,NCASHCOMPONENT = _.Table.Columns.Contains("CASHCOMPONENT") ? Double(_["CASHCOMPONENT"]) : 0
                        ,NCOLLATERALCOMPONENT = _.Table.Columns.Contains("COLLATERALCOMPONENT") ? Double(_["COLLATERALCOMPONENT"]) : 0
                        ,NNAM = _.Table.Columns.Contains("NAM") ? Double(_["NAM"]) : 0
                        ,NPEAKMARGIN = _.Table.Columns.Contains("PEAKMARGIN") ? Double(_["PEAKMARGIN"]) : 0
                        ,NPEAKPERCENTAGE = _.Table.Columns.Contains("PEAKPERCENTAGE") ? Double(_["PEAKPERCENTAGE"]) : 0
                        ,NEXCESSMARGIN = _.Table.Columns.Contains("EXCESSMARGIN") ? Double(_["EXCESSMARGIN"]) : 0
                        ,NINTEREST1 = _.Table.Columns.Contains("INTEREST1") ? Double(_["INTEREST1"]) : 0
                        ,NINTEREST2 = _.Table.Columns.Contains("INTEREST2") ? Double(_["INTEREST2"]) : 0
                        ,NINTEREST3 = _.Table.Columns.Contains("INTEREST3") ? Double(_["INTEREST3"]) : 0
                        ,NCASHBROKERAGE = _.Table.Columns.Contains("CASHBROKERAGE") ? Double(_["CASHBROKERAGE"]) : 0
                        ,NREFUND = _.Table.Columns.Contains("REFUND") ? Double(_["REFUND"]) : 0
                        ,NNETBROKERAGE = _.Table.Columns.Contains("NETBROKERAGE") ? Double(_["NETBROKERAGE"]) : 0
                    }));
                }
                // Logged after mapping, so together with the earlier line it shows the fetched and
                // mapped counts side by side.
                if (isLog) Log("listRes Rows count: " + listRes.Count);
            }
            catch (Exception ex)
            {
                // Mapping errors end here and the method still returns the list.
                Resp(MethodBase.GetCurrentMethod(), ex);
            }
            return listRes;
        }
    }
}
