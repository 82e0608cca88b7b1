/*
 * Reads and writes the cash company (scrip) master rows that belong to the logged-in user's firm.
 * The constructor takes the user object, gets a database handle and initialises a connection
 * through the shared class library; every later query filters on that user's FirmNumber. The two
 * view methods follow one path: an optional row count, then either a full list or a
 * row_number-numbered query narrowed to one record or one searched scrip, and for the first
 * matched scrip they add margin, ex-book and (in the book-type view) book-type tables to the
 * result. The printing method adds a caller's filter to the same column list. The update method
 * logs the action, writes the book-type list to XML, runs the save or delete stored procedure,
 * then hands the XML to dalCompBookTyp.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using scripbookactivation;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

namespace DAL
{
    public partial class dalCashCompanyMaster : DalDispose
    {
        /// <summary>
        /// Database handle resolved for the current user in the constructor; only the printing and
        /// update methods use it directly, while the view methods go through
        /// dalLDClassLibrary.LD_DataTable.
        /// </summary>
        private Database mobjLDrfdb;
        /// <summary>
        /// The user object is the source of FirmNumber, which is concatenated into every view and
        /// print query, so it must be set before any method runs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser mCurrUserObj;
        /// <summary>
        /// One library instance serves both connection initialisation and the scripbookactive
        /// lookup; after that lookup its gcErrormessage field is the only error signal checked.
        /// </summary>
        ldclasslibrary objLDClassLib = null;

        /// <summary>
        /// Order matters here: the library object must exist before Initconnection receives it, and
        /// CurrUserObj must be assigned before DBHelper.GetDatabase reads it.
        /// </summary>
        public dalCashCompanyMaster(modUser vCurrUserObj)
        {
            objLDClassLib = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            mobjLDrfdb = DBHelper.GetDatabase(CurrUserObj);
            string lcErrmessage = DBConnection.Initconnection(CurrUserObj, objLDClassLib, "");
        }

        /// <summary>
        /// Private wrapper over mCurrUserObj; all members read the user through it.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }

        // **********************************************************************
        // *  View of CashCompanyMaster+BookType
        // **********************************************************************
        public DataSet GetCashCompanyPlusBookTypeView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, out int SearchRecNo)
        {

            // The result depends on the flags: AllRecords returns one table holding every firm
            // row; otherwise the master query only drives the dependent lookups, and the DataSet
            // holds the margin, ex-book and book-type tables for the first matched scrip rather
            // than the master rows themselves.
            DataSet objResultDS = new DataSet();
            DataTable objResultDT = new DataTable();
            DataTable objResultDT1 = new DataTable();

            DbCommand objCommand = null;

            string lcSPQry = string.Empty;

            try
            {

                // Both out values must be assigned before any path can return or throw, so they
                // start at 0; Count stays 0 unless the count branch below runs.
                SearchRecNo = 0;
                Count = 0;

                // The count runs only when no record number is given and not all records are
                // wanted, i.e. the first load of a paged view; the non-short-circuit & still
                // evaluates both sides, with the same result as &&.
                if (!vRecordnumber.HasValue & !AllRecords)
                {
                    // count(ICScripCode) counts only rows whose ICScripCode is not null, so Count
                    // can be lower than the number of firm rows the paged query numbers.
                    lcSPQry = "SELECT count(ICScripCode) FROM CashCompanyMaster WHERE ICFirmNumber = " + CurrUserObj.FirmNumber + " ";

                    objResultDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);

                    if (objResultDT.Rows.Count > 0)
                        Count = Convert.ToInt32(objResultDT.Rows[0][0]);
                }


                // In this branch no recordnumber column is produced and no dependent tables are
                // fetched, so callers get exactly one table.
                if (AllRecords)
                {
                    lcSPQry = "";
                    lcSPQry += "   select a.ICFirmNumber,a.ICFinancialYear,a.ICInternalScripCode,a.ICCompanyName,a.ICSearchCode,a.INFaceValue,a.INMarketLot,";
                    lcSPQry += "   a.IDBookDate,a.IDRecordDate,a.IDCutOffDate,a.INDividend,a.INRights1,a.INRights2,a.INBonus1,a.INBonus2,a.INRate,a.INPremium,";
                    lcSPQry += "   a.ICDemat,ICCorporateAction,a.ICCategory,a.ICCashSearchCode,a.INHairCut,a.INValuationFactor, A.ICBondScrip,INTradeableLot,";
                    lcSPQry += "   a.INPriceNumerator,a.INPriceDenominator,a.INGeneralNumerator,a.INGeneralDenominator,a.ICNBFCEligible,a.INNBFCRatio,";
                    lcSPQry += "   a.ICBloombergCode,a.ICUSIPCode,a.ICSEDOLCode,a.ICReutersCode,a.ICSectorCode,a.ICAnalystCode,a.ICCountryName, ";
                    // The login firm number is returned as a constant column, loginfirmnumber, on
                    // every row.
                    lcSPQry += "   a.ICSegmentDetails, '" + CurrUserObj.FirmNumber + "' as loginfirmnumber, a.ICUserAction, a.INMaxPositionLimit, INEquityoriented, INNiftyScrip, INNiftyFactor, INActive, INDPActive, INRMSFee, INBondCompanyScrip ,INLNCompScrip , INDPScrip, NPhysical, icscriptype , CShortName, ";
                    lcSPQry += "   ICClearingCode, INGILTScrip, INRightScrip, INExcludeStamp, INMTFValFactor, INCashApprovedScrip, INT1Scrip, INWarrantScrip, INNONTRDMFScrip, ICCashBloombergCode, INGovtSectBills, INSPLMTFValFactor, INETFScrip, INLIQUIDETFScrip  from CashCompanyMaster a  WHERE a.ICFirmNumber = " + CurrUserObj.FirmNumber + "  ";
                    objResultDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);

                    objResultDS.Tables.Add(objResultDT);
                }

                else
                {
                    // The inner query numbers every firm row by ICInternalScripCode before any
                    // outer filter applies, so a row's recordnumber is its position in the whole
                    // firm list, not in the filtered result.
                    lcSPQry = "";

                    lcSPQry = "    select * from ( ";
                    lcSPQry += "   select row_number() over(order by a.ICInternalScripCode) as recordnumber,a.ICFirmNumber,a.ICFinancialYear,a.ICInternalScripCode,a.ICCompanyName,a.ICSearchCode,a.INFaceValue,a.INMarketLot,";
                    lcSPQry += "   a.IDBookDate,a.IDRecordDate,a.IDCutOffDate,a.INDividend,a.INRights1,a.INRights2,a.INBonus1,a.INBonus2,a.INRate,a.INPremium,";
                    lcSPQry += "   a.ICDemat,ICCorporateAction,a.ICCategory,a.ICCashSearchCode,a.INHairCut,a.INValuationFactor, A.ICBondScrip,INTradeableLot,";
                    lcSPQry += "   a.INPriceNumerator,a.INPriceDenominator,a.INGeneralNumerator,a.INGeneralDenominator,a.ICNBFCEligible,a.INNBFCRatio,";
                    lcSPQry += "   a.ICBloombergCode,a.ICUSIPCode,a.ICSEDOLCode,a.ICReutersCode,a.ICSectorCode,a.ICAnalystCode,a.ICCountryName, ";
                    lcSPQry += "   a.ICSegmentDetails, '" + CurrUserObj.FirmNumber + "' as loginfirmnumber, a.ICUserAction, a.INMaxPositionLimit, INEquityoriented, INNiftyScrip, INNiftyFactor, INActive, INDPActive, INRMSFee, INBondCompanyScrip , INLNCompScrip , INDPScrip, NPhysical, icscriptype ,CShortName, ";
                    lcSPQry += "   ICClearingCode, INGILTScrip, INRightScrip, INExcludeStamp, INMTFValFactor, INCashApprovedScrip, INT1Scrip, INWarrantScrip, INNONTRDMFScrip, 	ICCashBloombergCode, INGovtSectBills, INSPLMTFValFactor, INETFScrip, INLIQUIDETFScrip  from CashCompanyMaster a  WHERE a.ICFirmNumber = " + CurrUserObj.FirmNumber + " ";


                    // With no record number the outer query keeps all rows; only the first of them
                    // (the lowest ICInternalScripCode) later drives the dependent lookups.
                    if (!vRecordnumber.HasValue)
                    {
                        lcSPQry += " ) drr ORDER BY drr.ICInternalScripCode";
                    }
                    else
                    {
                        if (SearchRecord)
                        {
                            // Search mode finds the row whose icscripcode equals lcOownCode;
                            // single quotes are doubled so the value stays inside the SQL literal,
                            // and a null code yields an empty literal.
                            lcSPQry += " ) drr WHERE drr.ICInternalScripCode IN (SELECT ICInternalScripCode FROM CashCompanyMaster WHERE ICFirmNumber = " + CurrUserObj.FirmNumber + " AND icscripcode='" + lcOownCode?.Replace("'", "''") + "')";
                        }
                        else
                        {
                            // Paging mode keeps exactly the row at that position; for example
                            // vRecordnumber 5 returns the fifth scrip by ICInternalScripCode, or
                            // no row if the firm has fewer.
                            lcSPQry += " ) drr Where drr.recordnumber = " + vRecordnumber;
                        }
                    }

                    objResultDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);
                    // Column 0 of the outer select * is recordnumber, so a searched scrip that
                    // sorts 37th gives SearchRecNo 37, letting the caller continue paging from it.
                    if (objResultDT.Rows.Count > 0 & SearchRecord)
                        SearchRecNo = System.Convert.ToInt32(objResultDT.Rows[0][0]);


                    // With no matched row none of the dependent tables are added, which is what
                    // the search check at the end relies on.
                    if (objResultDT.Rows.Count > 0)
                    {

                        // Margin settings for the first matched scrip, with several columns
                        // renamed to the aliases callers read.
                        lcSPQry = "";
                        lcSPQry += "select icinternalcode,INTRADING_MARGIN as TradingMargin,INHAIRCUT as HairCut,INBADCOLLATERALHAIRCUT as BadCollateralHairCut,";
                        lcSPQry += "INSPECIALMARGIN as SpecialMargin,INADDITIONALSPECIALMARGIN as AdditionalSpecialMargin,inderivativesvarmargin,innonfnovarmargin,";
                        lcSPQry += "INVARMARGIN as Varmargin,INADHOCVARMARGIN as AdhocMargin,INELMMARGIN as ELM,INNONMARGINABLE,INEXPOSURELIMIT,INENABLESHORTSELL,";
                        lcSPQry += "INNONDELETE as IsNonDelete,inclosingmargin,INVALFACTORELM  FROM CashCompanyMargin WHERE ICFirmNumber = " + CurrUserObj.FirmNumber + "";
                        lcSPQry += "  and ICInternalScripCode='" + objResultDT.Rows[0]["ICInternalScripCode"].ToString() + "'";
                        lcSPQry += "  order by ICInternalScripCode";
                        objResultDT1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);
                        // The ex-book table is fetched only when a margin row exists, so a scrip
                        // without margin data contributes no margin and no ex-book table.
                        if (objResultDT1.Rows.Count > 0)
                        {
                            objResultDS.Tables.Add(objResultDT1);

                            lcSPQry = "";
                            // TransferDate, ExDate and PaymentDate are all the same IDTxDate
                            // value, TempScrip repeats the internal code and Currency is always an
                            // empty string.
                            lcSPQry += "SELECT cc.ICInternalScripCode InternalScripcode,icmarket Market,ictype BookType,IDTxDate TransferDate,IDTxDate ExDate,ccp.ICInternalScripCode TempScrip, ";
                            lcSPQry += "   IDTxDate PaymentDate, '' Currency FROM CashCompanyPlusExBook ccp JOIN  CashCompanyMaster cc ON ccp.ICInternalScripCode = cc.ICInternalScripCode ";
                            lcSPQry += "   WHERE ccp.ICFirmNumber = " + CurrUserObj.FirmNumber + " ";
                            lcSPQry += "  and ccp.icinternalscripcode='" + objResultDT.Rows[0]["ICInternalScripCode"]?.ToString() + "' Order by ICInternalScripCode";
                            objResultDT1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);

                            // The ex-book table is added even when it has no rows, so its position
                            // directly follows the margin table.
                            objResultDS.Tables.Add(objResultDT1);
                        }

                        // Convert.ToString turns a DBNull code into an empty string rather than
                        // throwing.
                        string lcScripCode = Convert.ToString(objResultDT.Rows[0]["ICInternalScripCode"]);


                        scripbookactive objGetScripExBook = new scripbookactive();
                        // The book-type lookup reports failure through
                        // objLDClassLib.gcErrormessage rather than by throwing, so the message is
                        // read straight after the call.
                        DataTable ldtBookTypeList = objGetScripExBook.getScripexbooktype(lcScripCode, 0, objLDClassLib);

                        string lcObjectErrorMessage = objLDClassLib.gcErrormessage;
                        // A reported error becomes an exception here, abandoning the whole view
                        // before the book-type table is added.
                        if (ErrorHelper.HasError(lcObjectErrorMessage))
                            throw new System.Exception(lcObjectErrorMessage);

                        // The fixed table name lets callers find this table by name, since its
                        // index is 0 or 2 depending on whether margin data existed.
                        ldtBookTypeList.TableName = "Themdt";

                        objResultDS.Tables.Add(ldtBookTypeList);
                        // The scripbookactive helper is disposed only on this success path, after
                        // its table has been added.
                        objGetScripExBook.Dispose();
                        objGetScripExBook = null;

                    }
                }

                // In this method a matched row always adds the book-type table, so the DataSet is
                // empty only when the search found no scrip; AllRecords mode always adds a table
                // and so never throws here.
                if (SearchRecord == true && objResultDS.Tables.Count == 0)
                    throw new Exception("Record not exist");

            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();
            }

            // An empty DataSet is possible in paging mode when the record number is past the end.
            return objResultDS;

        }

        // **********************************************************************
        // *  View of CashCompanyMaster
        // **********************************************************************

        public DataSet GetCashCompanyMasterView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, out int SearchRecNo)
        {

            // Same modes and flag rules as GetCashCompanyPlusBookTypeView, but without the
            // book-type table; the DataSet holds only the margin and ex-book tables for the first
            // matched scrip, or the full list when AllRecords is set.
            DataSet objResultDS = new DataSet();
            DataTable objResultDT = new DataTable();
            DataTable objResultDT1 = new DataTable();
            DbCommand objCommand = null;
            string lcSPQry = string.Empty;

            try
            {
                // Both out parameters start at 0 so every path, including the exception below,
                // leaves them assigned.
                SearchRecNo = 0;
                Count = 0;
                // Count is computed only for the first paged load, with no record number and no
                // full listing.
                if (!vRecordnumber.HasValue && !AllRecords)
                {
                    lcSPQry = "SELECT count(ICScripCode) FROM CashCompanyMaster WHERE ICFirmNumber = " + CurrUserObj.FirmNumber + " ";

                    objResultDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);

                    if (objResultDT.Rows.Count > 0)
                        Count = Convert.ToInt32(objResultDT.Rows[0][0]);
                }


                // Full listing returns one table with every firm row and no dependent tables.
                if (AllRecords)
                {
                    lcSPQry = "";
                    lcSPQry += "   select a.ICFirmNumber,a.ICFinancialYear,a.ICInternalScripCode,a.ICCompanyName,a.ICSearchCode,a.INFaceValue,a.INMarketLot,";
                    lcSPQry += "   a.IDBookDate,a.IDRecordDate,a.IDCutOffDate,a.INDividend,a.INRights1,a.INRights2,a.INBonus1,a.INBonus2,a.INRate,a.INPremium,";
                    lcSPQry += "   a.ICDemat,ICCorporateAction,a.ICCategory,a.ICCashSearchCode,a.INHairCut,a.INValuationFactor, A.ICBondScrip,INTradeableLot,";
                    lcSPQry += " a.INPriceNumerator,a.INPriceDenominator,a.INGeneralNumerator,a.INGeneralDenominator,a.ICNBFCEligible,a.INNBFCRatio,";
                    lcSPQry += " a.ICBloombergCode,a.ICUSIPCode,a.ICSEDOLCode,a.ICReutersCode,a.ICSectorCode,a.ICAnalystCode,a.ICCountryName, ";
                    lcSPQry += " a.ICSegmentDetails, '" + CurrUserObj.FirmNumber + "' as loginfirmnumber, a.ICUserAction, a.INMaxPositionLimit, INEquityoriented, INNiftyScrip, INNiftyFactor,INActive,INDPActive,INRMSFee, INBondCompanyScrip , INLNCompScrip ,INDPScrip, NPhysical, icscriptype ,cshortname, ";
                    lcSPQry += "   ICClearingCode, INGILTScrip, INRightScrip, INExcludeStamp, INMTFValFactor, INCashApprovedScrip, INT1Scrip, INWarrantScrip, INNONTRDMFScrip, ICCashBloombergCode, INGovtSectBills, INSPLMTFValFactor,  INETFScrip, INLIQUIDETFScrip  from CashCompanyMaster a  WHERE a.ICFirmNumber = " + CurrUserObj.FirmNumber + "  ";

                    objResultDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);

                    objResultDS.Tables.Add(objResultDT);
                }

                else
                {
                    lcSPQry = "";

                    // row_number is assigned over all firm rows before the outer filter, so
                    // recordnumber keeps its position in the full ordered list.
                    lcSPQry = "    select * from ( ";
                    lcSPQry += "   select row_number() over(order by a.ICInternalScripCode) as recordnumber,a.ICFirmNumber,a.ICFinancialYear,a.ICInternalScripCode,a.ICCompanyName,a.ICSearchCode,a.INFaceValue,a.INMarketLot,";
                    lcSPQry += "   a.IDBookDate,a.IDRecordDate,a.IDCutOffDate,a.INDividend,a.INRights1,a.INRights2,a.INBonus1,a.INBonus2,a.INRate,a.INPremium,";
                    lcSPQry += "   a.ICDemat,ICCorporateAction,a.ICCategory,a.ICCashSearchCode,a.INHairCut,a.INValuationFactor, A.ICBondScrip,INTradeableLot,";
                    lcSPQry += " a.INPriceNumerator,a.INPriceDenominator,a.INGeneralNumerator,a.INGeneralDenominator,a.ICNBFCEligible,a.INNBFCRatio,";
                    lcSPQry += " a.ICBloombergCode,a.ICUSIPCode,a.ICSEDOLCode,a.ICReutersCode,a.ICSectorCode,a.ICAnalystCode,a.ICCountryName, ";
                    lcSPQry += " a.ICSegmentDetails, '" + CurrUserObj.FirmNumber + "' as loginfirmnumber, a.ICUserAction, a.INMaxPositionLimit, INEquityoriented, INNiftyScrip, INNiftyFactor,INActive, INDPActive, INRMSFee, INBondCompanyScrip , INLNCompScrip, INDPScrip, NPhysical, icscriptype ,CShortName, ";
                    lcSPQry += "   ICClearingCode, INGILTScrip, INRightScrip, INExcludeStamp, INMTFValFactor, INCashApprovedScrip, INT1Scrip, INWarrantScrip, INNONTRDMFScrip, ICCashBloombergCode, INGovtSectBills, INSPLMTFValFactor, INETFScrip, INLIQUIDETFScrip   from CashCompanyMaster a  WHERE a.ICFirmNumber = " + CurrUserObj.FirmNumber + " ";


                    // Without a record number every numbered row is returned, and the details
                    // below are for the lowest ICInternalScripCode.
                    if (!vRecordnumber.HasValue)
                    {
                        lcSPQry += " ) drr ORDER BY drr.ICInternalScripCode";
                    }
                    else
                    {
                        if (SearchRecord)
                        {
                            // Quotes in lcOownCode are doubled before being embedded in the search
                            // literal.
                            lcSPQry += " ) drr WHERE drr.ICInternalScripCode IN (SELECT ICInternalScripCode FROM CashCompanyMaster WHERE ICFirmNumber = " + CurrUserObj.FirmNumber + " AND icscripcode='" + lcOownCode?.Replace("'", "''") + "')";
                        }
                        else
                        {
                            // Selects the single row at that 1-based position, or none when the
                            // position exceeds the row count.
                            lcSPQry += " ) drr Where drr.recordnumber = " + vRecordnumber;
                        }
                    }

                    objResultDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);
                    // The first column of the outer result is recordnumber, which becomes
                    // SearchRecNo for a matched search.
                    if (objResultDT.Rows.Count > 0 & SearchRecord)
                        SearchRecNo = System.Convert.ToInt32(objResultDT.Rows[0][0]);

                    // Detail tables are looked up only for the first returned row.
                    if (objResultDT.Rows.Count > 0)
                    {
                        lcSPQry = "";
                        lcSPQry += "select icinternalcode,INTRADING_MARGIN as TradingMargin,INHAIRCUT as HairCut,INBADCOLLATERALHAIRCUT as BadCollateralHairCut,";
                        lcSPQry += "INSPECIALMARGIN as SpecialMargin,INADDITIONALSPECIALMARGIN as AdditionalSpecialMargin,inderivativesvarmargin,innonfnovarmargin,";
                        lcSPQry += "INVARMARGIN as Varmargin,INADHOCVARMARGIN as AdhocMargin,INELMMARGIN as ELM,INNONMARGINABLE,INEXPOSURELIMIT,INENABLESHORTSELL,";
                        lcSPQry += "INNONDELETE as IsNonDelete,inclosingmargin,INVALFACTORELM  FROM CashCompanyMargin WHERE ICFirmNumber = " + CurrUserObj.FirmNumber + "";
                        // The margin lookup is keyed by the internal scrip code of that first row
                        // within the user's firm.
                        lcSPQry += "  and ICInternalScripCode='" + objResultDT.Rows[0]["ICInternalScripCode"].ToString() + "'";
                        lcSPQry += "  order by ICInternalScripCode";
                        objResultDT1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);

                        // Both the margin table and the ex-book table are added only when margin
                        // rows exist.
                        if (objResultDT1.Rows.Count > 0)
                        {

                            objResultDS.Tables.Add(objResultDT1);

                            lcSPQry = "";
                            // The three date columns all carry IDTxDate, and Currency is an empty
                            // literal.
                            lcSPQry += "select cc.ICInternalScripCode InternalScripcode,icmarket Market,ictype BookType,IDTxDate TransferDate,IDTxDate ExDate,ccp.ICInternalScripCode TempScrip,";
                            lcSPQry += "   IDTxDate PaymentDate, '' Currency FROM CashCompanyPlusExBook ccp JOIN  CashCompanyMaster cc ON ccp.ICInternalScripCode = cc.ICInternalScripCode ";
                            lcSPQry += "   WHERE ccp.ICFirmNumber = " + CurrUserObj.FirmNumber + " ";
                            lcSPQry += "  and ccp.icinternalscripcode='" + objResultDT.Rows[0]["ICInternalScripCode"]?.ToString() + "' Order by ICInternalScripCode";
                            objResultDT1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSPQry, true);

                            // Added even when empty, so the ex-book table is always the second
                            // table when present.
                            objResultDS.Tables.Add(objResultDT1);
                        }
                    }
                }

                // Because nothing else is added here, a matched scrip with no CashCompanyMargin
                // row also leaves the DataSet empty and raises this exception in search mode.
                if (SearchRecord == true && objResultDS.Tables.Count == 0)
                    throw new Exception("Record not exist");


            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();
            }

            // The DataSet may be empty in paging mode when nothing matched.
            return objResultDS;

        }

        // **********************************************************************
        // *  Print Entire CashCompanyMaster
        // **********************************************************************

        public DataSet getCashCompanyMasterPrinting(string tcFilterString)
        {
            // Starts as an empty DataSet, which is what the caller receives whenever building or
            // running the query fails.
            DataSet objResultDS = new DataSet();
            DbCommand objCommand = null;

            try
            {

                string lcSPQry = string.Empty;
                // Internal scrip code is returned under the alias ICScripCode; unlike the view
                // queries, CShortName is not selected.
                lcSPQry = "  select a.ICInternalScripCode ICScripCode,a.ICCompanyName,a.ICSearchCode,a.INFaceValue,a.INMarketLot,";
                lcSPQry += "   a.IDBookDate,a.IDRecordDate,a.IDCutOffDate,a.INDividend,a.INRights1,a.INRights2,a.INBonus1,a.INBonus2,a.INRate,a.INPremium,";
                lcSPQry += "   a.ICDemat,ICCorporateAction,a.ICCategory,a.ICCashSearchCode,a.INHairCut,a.INValuationFactor, A.ICBondScrip,INTradeableLot,";
                lcSPQry += " a.INPriceNumerator,a.INPriceDenominator,a.INGeneralNumerator,a.INGeneralDenominator,a.ICNBFCEligible,a.INNBFCRatio,";
                lcSPQry += " a.ICBloombergCode,a.ICUSIPCode,a.ICSEDOLCode,a.ICReutersCode,a.ICSectorCode,a.ICAnalystCode,a.ICCountryName,";
                lcSPQry += " a.ICSegmentDetails, '" + CurrUserObj.FirmNumber + "' as loginfirmnumber, a.ICUserAction, a.INMaxPositionLimit, INEquityoriented, INNiftyScrip, INNiftyFactor,INActive, INDPActive, INRMSFee, INBondCompanyScrip , INLNCompScrip, INDPScrip, NPhysical, icscriptype, ";
                lcSPQry += "   ICClearingCode, INGILTScrip, INRightScrip, INExcludeStamp, INMTFValFactor, INCashApprovedScrip, INT1Scrip, INWarrantScrip, INNONTRDMFScrip ,ICCashBloombergCode, INGovtSectBills, INSPLMTFValFactor, INETFScrip, INLIQUIDETFScrip  from CashCompanyMaster a  WHERE a.ICFirmNumber = " + CurrUserObj.FirmNumber + " ";
                // The filter is joined with " and ", so it must be a complete SQL condition; an
                // empty filter leaves a dangling "and", the query fails and the empty DataSet is
                // returned.
                lcSPQry = (lcSPQry + " and " + tcFilterString);

                objCommand = mobjLDrfdb.GetSqlStringCommand(lcSPQry);
                // DBHelper adds its cursor parameter named objCursor before execution.
                DBHelper.AddCursor(ref objCommand, "objCursor");

                // ExecuteDataSet fills every result set the command returns into the DataSet.
                objResultDS = mobjLDrfdb.ExecuteDataSet(objCommand);

            }
            catch (Exception) { }
            finally
            {
                // The command is disposed whether the query succeeded or failed.
                if (objCommand != null)
                {
                    objCommand.Dispose();
                }
            }
            return objResultDS;

        }
        // **********************************************************************
        // *  Update and Insert CashCompanyMaster
        // **********************************************************************
        public string GetCashCompanyMasterUpdate(CashCompanyMasterParam vCashCompanyMasterParam, string UserAction, List<CompanyBookTypSC> obj)
        {

            // Returned to callers: "0" on success, otherwise the exception message from the catch
            // block.
            string GetCashCompanyMasterUpdate = null;
            DbCommand objCommand = null;

            try
            {
                string lcXml = string.Empty;
                string vscrip = string.Empty;

                // The history entry records the cash search code and action before any change is
                // made, so it is written even if the save later fails.
                string parameters = "Insertion Cash Company Master - Scripcode: " + vCashCompanyMasterParam.iccashsearchcode + "  - EntryType: " + UserAction + " ";
                string vScripShortName = "System";
                int vActivityMode = 29;
                // OptionHistory is called with activity mode 29 and market "Cash" for this entry.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(vScripShortName, parameters, vActivityMode, "Cash", "", "", 0, true, 1);



                // The scrip code is also passed to the book-type save at the end, so it is
                // captured before the branches.
                vscrip = vCashCompanyMasterParam.icscripcode;
                DataTable ldtscripdetails = new DataTable();
                // UserAction comparisons are case-sensitive; only "Add", "Edit" and "Delete" lead
                // to database changes.
                if ((UserAction.Equals("Add")))
                {

                    string lcQryStr = string.Empty;
                   // The lookup matches icscripcode across all firms, with quotes doubled; it is
                   // not narrowed by FirmNumber.
                   lcQryStr = "select icinternalscripcode,icscripcode from cashcompanymaster where icscripcode='" + vscrip?.Replace("'", "''") + "' ";
                    ldtscripdetails = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQryStr, true);
                }
                // For Add, an existing row with the same scrip code supplies the internal code,
                // overwriting whatever the caller sent, so the saved row reuses that code.
                if ((ldtscripdetails != null && ldtscripdetails.Rows.Count > 0) && UserAction.Equals("Add"))
                {

                    vCashCompanyMasterParam.icinternalcode = ldtscripdetails.Rows[0]["icinternalscripcode"].ToString();

                    // Book-type XML is written only when a file name is supplied; otherwise lcXml
                    // stays empty.
                    if (!String.IsNullOrWhiteSpace(vCashCompanyMasterParam.lcBookTypeFileName))
                    {
                        // Each book-type item is stamped with the scrip and internal codes and
                        // blank category and market type before serialisation.
                        foreach (var item in obj)
                        {
                            item.cScripcode = vCashCompanyMasterParam.icscripcode;
                            item.cInternalcode = vCashCompanyMasterParam.icinternalcode;
                            item.cCategory = "";
                            item.cMarkettype = "";

                        }

                        lcXml = vCashCompanyMasterParam.lcBookTypeFileName;
                        // XmlFileWriter writes the list under the name held in lcBookTypeFileName,
                        // which the final book-type save reads back.
                        XmlFileWriter.ListToXml(obj, lcXml);

                    }
                }


                // For Edit the caller's internal code is used as is, with no lookup.
                if (UserAction.Equals("Edit") && !String.IsNullOrWhiteSpace(vCashCompanyMasterParam.lcBookTypeFileName))
                {
                    {
                        foreach (var item in obj)
                        {
                            item.cScripcode = vCashCompanyMasterParam.icscripcode;
                            item.cInternalcode = vCashCompanyMasterParam.icinternalcode;
                            item.cCategory = "";
                            item.cMarkettype = "";

                        }

                        // lcXml is set only in this Edit branch or the Add branch above.
                        lcXml = vCashCompanyMasterParam.lcBookTypeFileName;
                        XmlFileWriter.ListToXml(obj, lcXml);

                    }
                }

                
                // The internal code is appended to FirmNumber.txt in the download path's
                // tempFolder; if that folder is missing the append throws, and the catch block
                // returns the error message before any database change.
                File.AppendAllText(bllBase.getDownloadPath() + "\\tempFolder\\FirmNumber.txt", vCashCompanyMasterParam.icinternalcode);


                // Add and Edit both go to the same save procedure; the non-short-circuit | gives
                // the same result as ||.
                if (UserAction == "Add" | UserAction == "Edit")
                {

                    objCommand = mobjLDrfdb.GetStoredProcCommand("OTS.SaveCashCompanyMaster");
                    mobjLDrfdb.AddInParameter(objCommand, "ICFirmNumber", DbType.String, vCashCompanyMasterParam.icfirmnumber);
                    mobjLDrfdb.AddInParameter(objCommand, "ICFinancialYear", DbType.String, vCashCompanyMasterParam.icfinancialyear);
                    // The internal code here is either the one found for an existing scrip or the
                    // one the caller supplied.
                    mobjLDrfdb.AddInParameter(objCommand, "icinternalscripcode", DbType.String, vCashCompanyMasterParam.icinternalcode);
                    mobjLDrfdb.AddInParameter(objCommand, "ICCompanyName", DbType.String, vCashCompanyMasterParam.iccompanyname);
                    mobjLDrfdb.AddInParameter(objCommand, "ICSearchCode", DbType.String, vCashCompanyMasterParam.icsearchcode);
                    mobjLDrfdb.AddInParameter(objCommand, "INFaceValue", DbType.String, vCashCompanyMasterParam.infacevalue);
                    mobjLDrfdb.AddInParameter(objCommand, "INMarketLot", DbType.String, vCashCompanyMasterParam.inmarketlot);
                    // A blank date is sent as 1 January 1900; a non-blank value is parsed with
                    // Convert.ToDateTime under the current culture, and an unparseable one throws
                    // FormatException and ends in the catch block.
                    mobjLDrfdb.AddInParameter(objCommand, "IDBookDate", DbType.Date, Convert.ToDateTime(string.IsNullOrWhiteSpace(vCashCompanyMasterParam.idbookdate) ? "01-Jan-1900" : vCashCompanyMasterParam.idbookdate));
                    mobjLDrfdb.AddInParameter(objCommand, "IDRecordDate", DbType.Date, Convert.ToDateTime(string.IsNullOrWhiteSpace(vCashCompanyMasterParam.idrecorddate) ? "01-Jan-1900" : vCashCompanyMasterParam.idrecorddate));
                    mobjLDrfdb.AddInParameter(objCommand, "IDCutOffDate", DbType.Date, Convert.ToDateTime(string.IsNullOrWhiteSpace(vCashCompanyMasterParam.idcutoffdate) ? "01-Jan-1900" : vCashCompanyMasterParam.idcutoffdate));


                    // Most numeric fields are passed as DbType.String, leaving conversion to the
                    // stored procedure.
                    mobjLDrfdb.AddInParameter(objCommand, "INDividend", DbType.String, vCashCompanyMasterParam.individend);
                    mobjLDrfdb.AddInParameter(objCommand, "INRights1", DbType.String, vCashCompanyMasterParam.inrights1);
                    mobjLDrfdb.AddInParameter(objCommand, "INRights2", DbType.String, vCashCompanyMasterParam.inrights2);
                    mobjLDrfdb.AddInParameter(objCommand, "INBonus1", DbType.String, vCashCompanyMasterParam.inbonus1);
                    mobjLDrfdb.AddInParameter(objCommand, "INBonus2", DbType.String, vCashCompanyMasterParam.inbonus2);
                    mobjLDrfdb.AddInParameter(objCommand, "INRate", DbType.String, vCashCompanyMasterParam.inrate);
                    mobjLDrfdb.AddInParameter(objCommand, "INPremium", DbType.String, vCashCompanyMasterParam.inpremium);
                    mobjLDrfdb.AddInParameter(objCommand, "ICDemat", DbType.String, vCashCompanyMasterParam.icdemat);
                    mobjLDrfdb.AddInParameter(objCommand, "ICCorporateAction", DbType.String, vCashCompanyMasterParam.iccorporateaction);
                    mobjLDrfdb.AddInParameter(objCommand, "ICCategory", DbType.String, vCashCompanyMasterParam.iccategory);
                    mobjLDrfdb.AddInParameter(objCommand, "ICCashSearchCode", DbType.String, vCashCompanyMasterParam.iccashsearchcode);
                    mobjLDrfdb.AddInParameter(objCommand, "INHairCut", DbType.String, vCashCompanyMasterParam.inhaircut);
                    mobjLDrfdb.AddInParameter(objCommand, "INValuationFactor", DbType.String, vCashCompanyMasterParam.invaluationfactor);

                    mobjLDrfdb.AddInParameter(objCommand, "ICBondScrip", DbType.String, vCashCompanyMasterParam.icbondscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "INTradeableLot", DbType.String, vCashCompanyMasterParam.intradeablelot);
                    mobjLDrfdb.AddInParameter(objCommand, "INPriceNumerator", DbType.String, vCashCompanyMasterParam.inpricenumerator);
                    mobjLDrfdb.AddInParameter(objCommand, "INPriceDenominator", DbType.String, vCashCompanyMasterParam.inpricedenominator);
                    mobjLDrfdb.AddInParameter(objCommand, "INGeneralNumerator", DbType.String, vCashCompanyMasterParam.ingeneralnumerator);
                    mobjLDrfdb.AddInParameter(objCommand, "INGeneralDenominator", DbType.String, vCashCompanyMasterParam.ingeneraldenominator);
                    mobjLDrfdb.AddInParameter(objCommand, "ICNBFCEligible", DbType.String, vCashCompanyMasterParam.icnbfceligible);
                    mobjLDrfdb.AddInParameter(objCommand, "INNBFCRatio", DbType.String, vCashCompanyMasterParam.innbfcratio);
                    // Null or empty external codes are sent as "0"; whitespace-only values pass
                    // through unchanged.
                    mobjLDrfdb.AddInParameter(objCommand, "ICBloombergCode", DbType.String, (string.IsNullOrEmpty(vCashCompanyMasterParam.icbloombergcode) ? "0" : vCashCompanyMasterParam.icbloombergcode));
                    mobjLDrfdb.AddInParameter(objCommand, "ICUSIPCode", DbType.String, (string.IsNullOrEmpty(vCashCompanyMasterParam.iccusipcode) ? "0" : vCashCompanyMasterParam.iccusipcode));
                    mobjLDrfdb.AddInParameter(objCommand, "ICSEDOLCode", DbType.String, (string.IsNullOrEmpty(vCashCompanyMasterParam.icseedolcode) ? "0" : vCashCompanyMasterParam.icseedolcode));
                    mobjLDrfdb.AddInParameter(objCommand, "ICReutersCode", DbType.String, (string.IsNullOrEmpty(vCashCompanyMasterParam.icreuterscode) ? "0" : vCashCompanyMasterParam.icreuterscode));
                    // The ICSectorCode parameter takes its value from insectorcode.
                    mobjLDrfdb.AddInParameter(objCommand, "ICSectorCode", DbType.String, vCashCompanyMasterParam.insectorcode);
                    mobjLDrfdb.AddInParameter(objCommand, "ICAnalystCode", DbType.String, (string.IsNullOrEmpty(vCashCompanyMasterParam.icanalystcode) ? "0" : vCashCompanyMasterParam.icanalystcode));
                    mobjLDrfdb.AddInParameter(objCommand, "ICCountryName", DbType.String, vCashCompanyMasterParam.iccountryname);
                    mobjLDrfdb.AddInParameter(objCommand, "ICSegmentDetails", DbType.String, vCashCompanyMasterParam.icsegmentdetails);

                    // Segment details are written to the "EFT" log while the save command is being
                    // built.
                    bllBase.WriteLog("objCommand ", vCashCompanyMasterParam.icsegmentdetails, "EFT");

                    mobjLDrfdb.AddInParameter(objCommand, "ICUserAction", DbType.String, vCashCompanyMasterParam.icuseraction);
                    mobjLDrfdb.AddInParameter(objCommand, "INMaxPositionLimit", DbType.String, vCashCompanyMasterParam.inmaxpositionlimit);


                    mobjLDrfdb.AddInParameter(objCommand, "INEquityoriented", DbType.String, vCashCompanyMasterParam.inequityoriented);
                    mobjLDrfdb.AddInParameter(objCommand, "INNiftyScrip", DbType.String, vCashCompanyMasterParam.inniftyscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "INNiftyFactor", DbType.String, vCashCompanyMasterParam.inniftyfactor);
                    mobjLDrfdb.AddInParameter(objCommand, "ININActive", DbType.String, vCashCompanyMasterParam.ininactive);
                    mobjLDrfdb.AddInParameter(objCommand, "INDPActive", DbType.String, vCashCompanyMasterParam.indpinactive);
                    mobjLDrfdb.AddInParameter(objCommand, "INRMSFee", DbType.String, vCashCompanyMasterParam.inrmsfee);
                    mobjLDrfdb.AddInParameter(objCommand, "inBondCompanyScrip", DbType.String, vCashCompanyMasterParam.inbondcompanyscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "lnExchangeScrip", DbType.String, vCashCompanyMasterParam.lnExchangeScrip);
                    mobjLDrfdb.AddInParameter(objCommand, "inDPScrip", DbType.String, vCashCompanyMasterParam.indpscrip);
                    // nphysical is the only integer-typed parameter in this command.
                    mobjLDrfdb.AddInParameter(objCommand, "nphysical", DbType.Int32, vCashCompanyMasterParam.nphysical);
                    // Trim is called directly, so a null icscriptype throws and the save is
                    // reported through the catch block.
                    mobjLDrfdb.AddInParameter(objCommand, "icscriptype", DbType.String, vCashCompanyMasterParam.icscriptype.Trim());

                    mobjLDrfdb.AddInParameter(objCommand, "CSHORTNAME", DbType.String, vCashCompanyMasterParam.CSHORTNAME);

                    // Parameters from here on mirror the scrip-type flag columns read back by the
                    // view and print queries.
                    mobjLDrfdb.AddInParameter(objCommand, "ICClearingCode", DbType.String, vCashCompanyMasterParam.icclearingcode);
                    mobjLDrfdb.AddInParameter(objCommand, "inGILTScrip", DbType.String, vCashCompanyMasterParam.ingiltscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "inRightScrip", DbType.String, vCashCompanyMasterParam.inrightscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "inExcludeStamp", DbType.String, vCashCompanyMasterParam.inexcludestamp);
                    mobjLDrfdb.AddInParameter(objCommand, "inMTFValFactor", DbType.String, vCashCompanyMasterParam.inmtfvalfactor);
                    mobjLDrfdb.AddInParameter(objCommand, "inCashApprovedScrip", DbType.String, vCashCompanyMasterParam.incashapprovedscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "inT1Scrip", DbType.String, vCashCompanyMasterParam.inT1scrip);
                    mobjLDrfdb.AddInParameter(objCommand, "inWarrantScrip", DbType.String, vCashCompanyMasterParam.inwarrantscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "inNonTrdMFScrip", DbType.String, vCashCompanyMasterParam.innontrdmfscrip);
                    // Like the other external codes, an empty cash Bloomberg code is sent as "0".
                    mobjLDrfdb.AddInParameter(objCommand, "ICCashBloombergCode", DbType.String, (string.IsNullOrEmpty(vCashCompanyMasterParam.iccashbloombergcode) ? "0" : vCashCompanyMasterParam.iccashbloombergcode));
                    mobjLDrfdb.AddInParameter(objCommand, "inGovtSectBills", DbType.String, vCashCompanyMasterParam.ingovtsectbills);
                    mobjLDrfdb.AddInParameter(objCommand, "inSPLMTFValFactor", DbType.String, vCashCompanyMasterParam.insplmtfvalfactor);

                    mobjLDrfdb.AddInParameter(objCommand, "inETFScrip", DbType.String, vCashCompanyMasterParam.inetfscrip);
                    mobjLDrfdb.AddInParameter(objCommand, "inLIQUIDETFScrip", DbType.String, vCashCompanyMasterParam.inliquidetfscrip);


                }
                else if (UserAction == "Delete")
                {

                    // Delete identifies the row by firm, scrip code and icinternalscripcode, a
                    // separate field from the icinternalcode used by Add and Edit.
                    objCommand = mobjLDrfdb.GetStoredProcCommand("OTS.DeleteCashCompanyMaster");
                    mobjLDrfdb.AddInParameter(objCommand, "ICFirmNumber", DbType.String, vCashCompanyMasterParam.icfirmnumber);
                    mobjLDrfdb.AddInParameter(objCommand, "ICScripCode", DbType.String, vCashCompanyMasterParam.icscripcode);
                    mobjLDrfdb.AddInParameter(objCommand, "icinternalscripcode", DbType.String, vCashCompanyMasterParam.icinternalscripcode);


                }
                // Only Add, Edit and Delete build a command above.
                int liTempvar = mobjLDrfdb.ExecuteNonQuery(objCommand);

                // The book-type file passed on is the download path plus lcXml plus ".xml"; this
                // runs after the master row has been saved or deleted.
                if (!string.IsNullOrWhiteSpace(vCashCompanyMasterParam.lcBookTypeFileName))
                    GetCashCompanyMasterUpdate += new dalCompBookTyp(CurrUserObj).Scripexbooktypeadd(vscrip, bllBase.getDownloadPath() + lcXml + ".xml");


                // Reaching this line means every step succeeded, and the method returns "0".
                GetCashCompanyMasterUpdate = "0";
                return GetCashCompanyMasterUpdate;


            }
            catch (Exception ex)
            {
                // The raw date strings are logged with the exception message and stack trace,
                // tying failures to the inputs given to Convert.ToDateTime.
                bllBase.FileWrite("ErrorLog_CashCompanyMaster", vCashCompanyMasterParam.idbookdate + "|" + vCashCompanyMasterParam.idrecorddate + "|" + vCashCompanyMasterParam.idcutoffdate + System.Environment.NewLine + ex.Message + " | " + ex.StackTrace);
                // The exception message replaces the result, so callers tell failure from success
                // by comparing against "0".
                GetCashCompanyMasterUpdate = ex.Message;

            }
            finally
            {
                // The command is disposed on every path, including Delete and failed saves.
                if (objCommand != null)
                    objCommand.Dispose();

            }

            // Reached only after an exception, since the success path returns earlier.
            return GetCashCompanyMasterUpdate;
        }
    }
}
