/*
 * Fetches client lists and portfolio-statement data through the DAL classes, maps the returned
 * DataTables row by row into Model objects, and returns them packed by Compressor as a clsZipFile.
 * Every public method builds its own DAL object from the stored user, so the user passed to the
 * constructor reaches every query made here. GetCashDerFinPortfolio picks seven tables by name
 * from one DataSet and packs them in a fixed order. getCashDerFinPortRpt can append four more
 * tables to the DAL result, writes the whole set to an XML file and returns only the control-code
 * summary. All fill helpers return null for a null table and an empty list for a table with no
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using AldeRia.Branch;

namespace BLL
{
    /// <summary>
    /// Business-layer entry for the portfolio reports; its only state is the user, and each call
    /// opens a new DAL object.
    /// </summary>
    public class bllCashDerFinPortfolio : BllDisposable
    {
        /// <summary>
        /// Passed to every DAL constructor in this class; it is set only by the constructor.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllCashDerFinPortfolio(modUser vCurrUserObj) => CurrUserObj = vCurrUserObj;

        /// <summary>
        /// Runs the client-list query, maps the rows with FillAccounts and compresses the list. The
        /// firm number sent to the DAL is always CurrUserObj.FirmNumber.
        /// </summary>
        public clsZipFile GetClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria,
            string tcMainstring, string tcSubstring, string tcBackend, string tcFirmFilter)
        {
            DAL.dalCashDerFinPortfolio objBLL = new DAL.dalCashDerFinPortfolio(CurrUserObj);
            DataTable vDataTable = objBLL.GetClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria,
            tcMainstring, tcSubstring, tcBackend, CurrUserObj.FirmNumber);
            List<getClientlisttable> list = FillAccounts(vDataTable);
            return Compressor.Execute<List<getClientlisttable>>(list, true, false);
        }

        /// <summary>
        /// Static, so a client-list table can be mapped without an instance. Each column is checked
        /// with Columns.Contains before it is read, so a query that leaves a column out yields an
        /// empty string or 0 for that field instead of an exception. OOWNCODE and FIBSACCT go
        /// through StringWithoutTrim, the other text columns through String.
        /// </summary>
        public static List<getClientlisttable> FillAccounts(DataTable vDataTable)
        {
            List<getClientlisttable> vMyEnumerable = null;
            try
            {
                if (vDataTable != null)
                {
                    // TOMailAddress takes CEMAIL whenever that column exists, even if the value is
                    // blank, and falls back to CPROFEMAIL only when CEMAIL is absent.
                    // StockExchange is true only when CSMSEMAIL exists and equals "Stock
                    // Exchange". RECORDNUMBER is the row's one-based position: the row at index 2
                    // gets 2 + 1 = 3. It therefore follows the order in which the DAL returned the
                    // rows.
                    vMyEnumerable = vDataTable.Rows.Cast<DataRow>()
                                        .Select(x => new getClientlisttable()
                                        {
                                            OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(x["OOWNCODE"], true) : string.Empty,
                                            FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ? bllBase.StringWithoutTrim(x["FIBSACCT"], true) : string.Empty,
                                            BRCODE = vDataTable.Columns.Contains("BRCODE") ? bllBase.String(x["BRCODE"], true) : string.Empty,
                                            CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(x["CTERMCODE"], true) : string.Empty,
                                            FIBSTYPE = vDataTable.Columns.Contains("FIBSTYPE") ? bllBase.String(x["FIBSTYPE"], true) : string.Empty,
                                            CODE = vDataTable.Columns.Contains("CODE") ? bllBase.String(x["CODE"], true) : string.Empty,
                                            FAMILY = vDataTable.Columns.Contains("FAMILY") ? bllBase.String(x["FAMILY"], true) : string.Empty,
                                            SUBCODE = vDataTable.Columns.Contains("SUBCODE") ? bllBase.String(x["SUBCODE"], true) : string.Empty,
                                            GROUPCODE = vDataTable.Columns.Contains("GROUPCODE") ? bllBase.String(x["GROUPCODE"], true) : string.Empty,
                                            SUBFAMILY = vDataTable.Columns.Contains("SUBFAMILY") ? bllBase.String(x["SUBFAMILY"], true) : string.Empty,
                                            CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(x["CINTRODUCERCODE"], true) : string.Empty,
                                            CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(x["CRELATIONSHIPCODE"], true) : string.Empty,
                                            DEALERCODE = vDataTable.Columns.Contains("DEALERCODE") ? bllBase.String(x["DEALERCODE"], true) : string.Empty,
                                            TOTALRECORDS = vDataTable.Columns.Contains("TOTALRECORDS") ? bllBase.Int64(x["TOTALRECORDS"]) : 0,
                                            TOMailAddress = vDataTable.Columns.Contains("CEMAIL") ? bllBase.String(x["CEMAIL"], true) : (vDataTable.Columns.Contains("CPROFEMAIL") ? bllBase.String(x["CPROFEMAIL"], true) : string.Empty),
                                            CCMailAddress = vDataTable.Columns.Contains("CCCEMAIL") ? bllBase.String(x["CCCEMAIL"], true) : string.Empty,
                                            BCCMailAddress = vDataTable.Columns.Contains("BCCCEMAIL") ? bllBase.String(x["BCCCEMAIL"], true) : string.Empty,
                                            StockExchange = vDataTable.Columns.Contains("CSMSEMAIL") && bllBase.String(x["CSMSEMAIL"], true) == "Stock Exchange" ? true : false,
                                            RECORDNUMBER = vDataTable.Rows.IndexOf(x) + 1
                                        }).ToList();
                }
            }
            finally { }
            return vMyEnumerable;
        }

        /// <summary>
        /// Loads the portfolio DataSet once and splits it into seven lists. The segment sent to the
        /// DAL is always ApplConstant.cSEGMENT_COMBINED.
        /// </summary>
        public clsZipFile GetCashDerFinPortfolio(DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdFinancialstartdate
            , int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter
            , string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            DataSet dsOneCl = new DataSet();
            DAL.dalCashDerFinPortfolio objBLL = new DAL.dalCashDerFinPortfolio(CurrUserObj);
            dsOneCl = objBLL.GetCashDerFinPortfolio(tdStartdate, tdEnddate, tdPoadate, tdFinancialstartdate, tnAngleselection
                , ApplConstant.cSEGMENT_COMBINED, tcMainstring, tcSubstring, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);
            // Tables are found by name, not index, so the DAL may return them in any order. A name
            // that is missing from the DataSet looks up as null, and that list then comes back
            // null instead of raising an error here.
            List<CashDerFinPortfolioSC> CtlCodeSummary = GetSummaryCodesSummary(dsOneCl.Tables["TmpFinControlCode"]);
            List<CashDerFinPortfolioSC> ChargeSummary = GetChargeSummary(dsOneCl.Tables["tmpChargeSummary"]);
            List<CashDerFinPortfolioSC> OpStkSummary = GetOpeningStockSummary(dsOneCl.Tables["tmpFinancialledger"]);
            List<CashDerFinPortfolioSC> StkSummaryNseUnLst = GetStkSummaryNseUnLst(dsOneCl.Tables["tmpMFSummaryNSEUnLst"]);
            List<CashDerFinPortfolioSC> StkSummaryBseLst = GetStkSummaryBseLst(dsOneCl.Tables["tmpMFSummaryBSELst"]);
            List<CashDerFinPortfolioSC> MfUnbookedSCList = GetMfUnbookedSCList(dsOneCl.Tables["PORTFOLIOSCRIPT"]);
            List<CashDerFinPortfolioSC> MfCollAdvList = GetMfCollList(dsOneCl.Tables["COAPORTFOLIO"]);

            List<ListContainer> lstZipFile = new List<ListContainer>();

            // Argument order fixes each list's slot in the packed collection, from CtlCodeSummary
            // first to MfCollAdvList last. Inserting or reordering here shifts every later slot
            // for whatever unpacks the result.
            lstZipFile = Compressor.AddCollection(Compressor.ExeByte<List<CashDerFinPortfolioSC>>(CtlCodeSummary),
                                                    Compressor.ExeByte<List<CashDerFinPortfolioSC>>(ChargeSummary),
                                                    Compressor.ExeByte<List<CashDerFinPortfolioSC>>(OpStkSummary),
                                                    Compressor.ExeByte<List<CashDerFinPortfolioSC>>(StkSummaryNseUnLst),
                                                    Compressor.ExeByte<List<CashDerFinPortfolioSC>>(StkSummaryBseLst),
                                                    Compressor.ExeByte<List<CashDerFinPortfolioSC>>(MfUnbookedSCList),
                                                    Compressor.ExeByte<List<CashDerFinPortfolioSC>>(MfCollAdvList));

            return Compressor.Execute<List<ListContainer>>(lstZipFile, true, false);

        }

        #region FillMethod
        /// <summary>
        /// Maps control-code rows into Narration, DrCrAmt, FinalAmt, CCLIENTCODE and CROWINDICATOR.
        /// It also returns null unless the table is named TmpFinControlCode, so a table passed by
        /// index only maps when it carries that name. Unlike FillAccounts, columns are read
        /// directly, so a missing column makes the DataRow indexer throw.
        /// </summary>
        private List<CashDerFinPortfolioSC> GetSummaryCodesSummary(DataTable vDataTable)
        {
            List<CashDerFinPortfolioSC> vCodeSummaryEnum = null;
            try
            {
                if (vDataTable != null)
                {
                    if (vDataTable.TableName == "TmpFinControlCode")
                        vCodeSummaryEnum = vDataTable.Rows.Cast<DataRow>().Select(x => new CashDerFinPortfolioSC()
                        {
                            Narration = bllBase.String(x["cnarration"], true),
                            DrCrAmt = bllBase.Double(x["nnetcrdramount"]),
                            FinalAmt = bllBase.Double(x["nFinalamt"]),
                            CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                            CROWINDICATOR = bllBase.Int32(x["crowindicator"])
                        }).ToList();
                }
            }
            finally { }
            return vCodeSummaryEnum;
        }

        /// <summary>
        /// Reads client code, sector name, NNETSTOCKBVALUE and NSECTORPER. Every one of these
        /// columns must exist, or the row indexer throws.
        /// </summary>
        private List<CashDerFinPortfolioSC> GetChargeSummary(DataTable vDataTable)
        {
            List<CashDerFinPortfolioSC> vCodeSummaryEnum = null;
            try
            {
                if (vDataTable != null)
                {
                    vCodeSummaryEnum = vDataTable.Rows.Cast<DataRow>().Select(x => new CashDerFinPortfolioSC()
                    {
                        CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                        CSECTORNAME = bllBase.String(x["CSECTORNAME"], true),
                        NNETSTOCKBVALUE = bllBase.Double(x["NNETSTOCKBVALUE"]),
                        NSECTORPER = bllBase.Double(x["NSECTORPER"])
                    }).ToList();
                }
            }
            finally { }
            return vCodeSummaryEnum;
        }

        /// <summary>
        /// Builds scrip lines with nOpeningstock as Int32 and nMarketrate and nSecamount as Double.
        /// GetCashDerFinPortfolio feeds it tmpFinancialledger.
        /// </summary>
        private List<CashDerFinPortfolioSC> GetOpeningStockSummary(DataTable vDataTable)
        {
            List<CashDerFinPortfolioSC> vCodeSummaryEnum = null;
            try
            {
                if (vDataTable != null)
                {
                    vCodeSummaryEnum = vDataTable.Rows.Cast<DataRow>().Select(x => new CashDerFinPortfolioSC()
                    {
                        cScripcode = bllBase.String(x["cScripcode"], true),
                        cScripname = bllBase.String(x["cScripname"], true),
                        nOpeningstock = bllBase.Int32(x["nOpeningstock"]),
                        nMarketrate = bllBase.Double(x["nMarketrate"]),
                        nSecamount = bllBase.Double(x["nSecamount"])
                    }).ToList();
                }
            }
            finally { }
            return vCodeSummaryEnum;
        }

        /// <summary>
        /// Combines the client and scrip columns with the same sector columns that GetChargeSummary
        /// reads, so a single CashDerFinPortfolioSC carries both kinds of value for this table.
        /// </summary>
        private List<CashDerFinPortfolioSC> GetStkSummaryNseUnLst(DataTable vDataTable)
        {
            List<CashDerFinPortfolioSC> vCodeSummaryEnum = null;
            try
            {
                if (vDataTable != null)
                {
                    vCodeSummaryEnum = vDataTable.Rows.Cast<DataRow>().Select(x => new CashDerFinPortfolioSC()
                    {
                        CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                        cScripcode = bllBase.String(x["cScripcode"], true),
                        cScripname = bllBase.String(x["cScripname"], true),
                        CSECTORNAME = bllBase.String(x["CSECTORNAME"], true),
                        nSecamount = bllBase.Double(x["nSecamount"]),
                        nMarketrate = bllBase.Double(x["nMarketrate"]),
                        NNETSTOCKBVALUE = bllBase.Double(x["NNETSTOCKBVALUE"]),
                        NSECTORPER = bllBase.Double(x["NSECTORPER"])
                    }).ToList();
                }
            }
            finally { }
            return vCodeSummaryEnum;
        }

        /// <summary>
        /// Maps only client, scrip code, scrip name and NAMOUNT. GetMfUnbookedSCList reads the same
        /// four columns, so the two lists differ only in their source table and their slot in the
        /// packed output.
        /// </summary>
        private List<CashDerFinPortfolioSC> GetStkSummaryBseLst(DataTable vDataTable)
        {
            List<CashDerFinPortfolioSC> vCodeSummaryEnum = null;
            try
            {
                if (vDataTable != null)
                {
                    vCodeSummaryEnum = vDataTable.Rows.Cast<DataRow>().Select(x => new CashDerFinPortfolioSC()
                    {
                        CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                        cScripcode = bllBase.String(x["cScripcode"], true),
                        cScripname = bllBase.String(x["cScripname"], true),
                        NAMOUNT = bllBase.Double(x["NAMOUNT"])
                    }).ToList();
                }
            }
            finally { }
            return vCodeSummaryEnum;
        }

        /// <summary>
        /// Uses the same column mapping as GetStkSummaryBseLst, applied to the PORTFOLIOSCRIPT
        /// table.
        /// </summary>
        private List<CashDerFinPortfolioSC> GetMfUnbookedSCList(DataTable vDataTable)
        {
            List<CashDerFinPortfolioSC> vCodeSummaryEnum = null;
            try
            {
                if (vDataTable != null)
                {
                    vCodeSummaryEnum = vDataTable.Rows.Cast<DataRow>().Select(x => new CashDerFinPortfolioSC()
                    {
                        CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                        cScripcode = bllBase.String(x["cScripcode"], true),
                        cScripname = bllBase.String(x["cScripname"], true),
                        NAMOUNT = bllBase.Double(x["NAMOUNT"])
                    }).ToList();
                }
            }
            finally { }
            return vCodeSummaryEnum;
        }

        /// <summary>
        /// Column and model names differ here: ddate feeds dTransactiondate, nQty feeds nQuantity
        /// and bv feeds nAmount. Renaming a query column therefore has to be matched in this
        /// mapping.
        /// </summary>
        private List<CashDerFinPortfolioSC> GetMfCollList(DataTable vDataTable)
        {
            List<CashDerFinPortfolioSC> vCodeSummaryEnum = null;
            try
            {
                if (vDataTable != null)
                {
                    vCodeSummaryEnum = vDataTable.Rows.Cast<DataRow>().Select(x => new CashDerFinPortfolioSC()
                    {
                        dTransactiondate = bllBase.DateTime(x["ddate"]),
                        cScripcode = bllBase.String(x["cScripcode"], true),
                        cScripname = bllBase.String(x["cScripname"], true),
                        cDpid = bllBase.String(x["cDpid"], true),
                        cDpcode = bllBase.String(x["cDpcode"], true),
                        nQuantity = bllBase.Int32(x["nQty"]),
                        nRate = bllBase.Double(x["nRate"]),
                        nAmount = bllBase.Double(x["bv"])
                    }).ToList();
                }
            }
            finally { }
            return vCodeSummaryEnum;
        }
        #endregion

        /// <summary>
        /// Builds the statement for one client and branch. The portfolio DataSet is always fetched;
        /// calls that are not for the dashboard also append two cost-basis tables and two financial
        /// statements to it. The merged set is saved as XML with its schema and the path is
        /// returned through tcXMLFileName, while the compressed result holds only the control-code
        /// list. The strMain and strSub properties of objFilterOfGrid are overwritten along the
        /// way.
        /// </summary>
        public clsZipFile getCashDerFinPortRpt(Model.CashDerFinPortfolioSC _Param, Model.FinanceFilterCriteria objmod, Model.FinancialGridFilter objFilterOfGrid, out string tcXMLFileName)
        {
            try
            {
                string tcfilename = string.Empty;
                DataSet dsResult = null;
                DataSet ds = null;
                DataSet dsFinState = null;
                DataTable dsFinStateLedg = new DataTable();
                DataTable dsFinStateOpStk = new DataTable();

                // Gives the out parameter a value before any work is done. It is replaced further
                // down by the path of the file that is actually written.
                tcXMLFileName = @"\Temp\SOAFINPORT" + Guid.NewGuid().ToString() + @".xml";

                // Builds a client range in the form code|branch?20. For example, OOWNCODE "C001"
                // and BRCODE "HO" give "C001|HO?20". The same string filters both the portfolio
                // query and the cost-basis queries.
                string strClientcodeforranges = _Param.OOWNCODE + "|" + _Param.BRCODE + "?" + 20;

                DAL.dalCashDerFinPortfolio objBll = new DAL.dalCashDerFinPortfolio(CurrUserObj);
                // Each date goes through Convert.ToDateTime, so a value that cannot be converted
                // throws before any query runs.
                dsResult = objBll.GetCashDerFinPortfolio(Convert.ToDateTime(_Param.Startdt), Convert.ToDateTime(_Param.Enddt), Convert.ToDateTime(_Param.Poadate),
                Convert.ToDateTime(_Param.Findate), 20, ApplConstant.cSEGMENT_COMBINED, "", "", strClientcodeforranges, "", "", "", "");

                // Dashboard calls skip the four extra queries, so in that case the XML holds only
                // the DAL's own tables.
                if (!_Param.IsDashBoard)
                {
                    // The two cost-basis calls share every argument except the tenth, which is 2
                    // here and 4 in the next call. Their results are later named
                    // tmpCashSegmentCostBasis and tmpMFOPStock.
                    dsFinStateLedg = new DAL.dalCashSegmentCumulative(CurrUserObj).getCashSegmentCostBasis(1, "", 1, "", 1, 9999999,
                             Convert.ToDateTime(_Param.Startdt), Convert.ToDateTime(_Param.Enddt), 0, 2, 0, ApplConstant.cSEGMENT_COMBINED, strClientcodeforranges, "", "", CurrUserObj.FirmNumber, 0, Convert.ToDateTime(_Param.Mrkdate), "", 0, 1);

                    dsFinStateOpStk = new DAL.dalCashSegmentCumulative(CurrUserObj).getCashSegmentCostBasis(1, "", 1, "", 1, 9999999,
                             Convert.ToDateTime(_Param.Startdt), Convert.ToDateTime(_Param.Enddt), 0, 4, 0, ApplConstant.cSEGMENT_COMBINED, strClientcodeforranges, "", "", CurrUserObj.FirmNumber, 0, Convert.ToDateTime(_Param.Mrkdate), "", 0, 1);
                    
                // strMain is the bracketed company code, then the client code, then a fixed
                // bracketed value. For example, company "X" and client "C001" give
                // "(X)C001(10841)". Both statement calls below use this string.
                objFilterOfGrid.strMain = "(" + ApplConstant.gcCompanyCode + ")" + _Param.OOWNCODE + "(10841)";
                objFilterOfGrid.strSub = "(15964)";
                ds = new DAL.dalFinanceScreen(CurrUserObj).GetFinancialstatement(
                    objFilterOfGrid.StartDate,
                    objFilterOfGrid.EndDate,
                    objFilterOfGrid.IgnoreFirmNumber,
                    objFilterOfGrid.AngleSelection,
                    objFilterOfGrid.DataSessionID,
                    objFilterOfGrid.strBackEnd,
                    objFilterOfGrid.strDbFalias,
                    objFilterOfGrid.strMain,
                    objFilterOfGrid.strSub,
                    objFilterOfGrid.IgnoreStartDate,
                    objFilterOfGrid.IgnoreExchange,
                    objFilterOfGrid.PerticularExchange,
                    objFilterOfGrid.ExchangeName,
                    objFilterOfGrid.PerticularBranch,
                    objFilterOfGrid.BranchCode,
                    objFilterOfGrid.FirmCodes,
                    objFilterOfGrid.tnEconfirmFlag,
                    objmod.PrintWithoutTxn,
                    objFilterOfGrid.PreFinancialYear
);


                // Only strSub changes between the two statement calls, so this assignment must
                // stay after the first call. Moving it earlier would run the first query with this
                // value as well.
                objFilterOfGrid.strSub = "(488356)";
                dsFinState = new DAL.dalFinanceScreen(CurrUserObj).GetFinancialstatement(
                    objFilterOfGrid.StartDate,
                    objFilterOfGrid.EndDate,
                    objFilterOfGrid.IgnoreFirmNumber,
                    objFilterOfGrid.AngleSelection,
                    objFilterOfGrid.DataSessionID,
                    objFilterOfGrid.strBackEnd,
                    objFilterOfGrid.strDbFalias,
                    objFilterOfGrid.strMain,
                    objFilterOfGrid.strSub,
                    objFilterOfGrid.IgnoreStartDate,
                    objFilterOfGrid.IgnoreExchange,
                    objFilterOfGrid.PerticularExchange,
                    objFilterOfGrid.ExchangeName,
                    objFilterOfGrid.PerticularBranch,
                    objFilterOfGrid.BranchCode,
                    objFilterOfGrid.FirmCodes,
                    objFilterOfGrid.tnEconfirmFlag,
                    objmod.PrintWithoutTxn,
                    objFilterOfGrid.PreFinancialYear
);

                //************ Added the dataset table here to stream the data in the fixed order
                dsFinStateLedg.TableName = "tmpCashSegmentCostBasis";
                // The renaming gives every table in the merged set a fixed, distinct name. Both
                // statement results arrive as their own Tables[0] and could otherwise share a
                // name, which a DataSet does not allow.
                dsFinStateOpStk.TableName = "tmpMFOPStock";
                ds.Tables[0].TableName = "TmpFinControlCode";
                dsFinState.Tables[0].TableName = "TmpFinancialledger";
                //************
                dsResult.Tables.Add(dsFinState.Tables[0].Copy()); // tmpfinancial
                dsResult.Tables.Add(ds.Tables[0].Copy()); // Control Summary
                dsResult.Tables.Add(dsFinStateLedg);
                dsResult.Tables.Add(dsFinStateOpStk); // tmpMFOPStock

                }
                // The file path comes from bllBase's download path and generated file name.
                // WriteSchema stores the column types together with the data, so the file can be
                // read back into typed tables.
                tcfilename = bllBase.getDownloadPath("", false) + bllBase.getFileName() + @".xml";
                dsResult.WriteXml(tcfilename, XmlWriteMode.WriteSchema);
                tcXMLFileName = tcfilename;

                // Only the first table of the merged set is summarised. GetSummaryCodesSummary
                // gives null unless that table is named TmpFinControlCode; the renamed control
                // table appended above sits at a later index, not at 0.
                List<CashDerFinPortfolioSC> CtlCodeSummary = GetSummaryCodesSummary(dsResult.Tables[0]);

                List<ListContainer> lstZipFile = new List<ListContainer>();

                lstZipFile = Compressor.AddCollection(Compressor.ExeByte<List<CashDerFinPortfolioSC>>(CtlCodeSummary));

                // Cleanup empties and disposes the DataSets and tables before returning.
                // dsFinStateLedg and dsFinStateOpStk are cleared through their own references,
                // which also covers the dashboard case, where they still hold the empty tables
                // created at the start.
                tcfilename = null;
                dsResult.Clear();
                dsResult.Dispose();
                dsResult = null;
                if (ds != null)
                {
                    ds.Clear();
                    ds.Dispose();
                }
                ds = null;
                if (dsFinState != null)
                {
                    dsFinState.Clear();
                    dsFinState.Dispose();
                }
                dsFinState = null;
                dsFinStateLedg.Rows.Clear();
                dsFinStateLedg.Columns.Clear();
                dsFinStateLedg.Dispose();
                dsFinStateLedg = null;
                dsFinStateOpStk.Rows.Clear();
                dsFinStateOpStk.Columns.Clear();
                dsFinStateOpStk.Dispose();
                dsFinStateOpStk = null;
                // CtlCodeSummary holds values copied out of the rows, so clearing the DataSets
                // above does not change what is packed here.
                return Compressor.Execute<List<ListContainer>>(lstZipFile, true, false);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        
    }
}
