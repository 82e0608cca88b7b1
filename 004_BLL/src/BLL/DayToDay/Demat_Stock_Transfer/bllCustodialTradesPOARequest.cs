/*
 * Serves custodial-trade POA and offer-for-sale screens: most public methods build a data-layer
 * object for the current user, run one query or save, map the returned DataTable rows into model
 * lists and hand them back compressed through Compressor.Execute. Read methods throw the shared
 * no-data message when the table is null or empty, so the private row mappers they call normally
 * receive at least one row. The two save methods work the other way round: they load a compressed,
 * serialized request list from a file in the download folder, checked by GetDownloadFilePath, and
 * pass it to the data layer, either as a written XML file or item by item. Methods returning
 * several lists pack them with Compressor.AddCollection, so the caller must unpack them in the
 * same order.
 */
using System;
using System.Collections.Generic;
using Model;
using System.Data;
using System.Linq;
using System.ServiceModel;

namespace BLL.DayToDay.Demat_Stock_Transfer
{
    /// <summary>
    /// Holds only the current user; every data-layer object created here receives it, and the SQL
    /// text built in this class takes the firm number and financial year from it.
    /// </summary>
    public class bllCustodialTradesPOARequest : BllDisposable
    {
        /// <summary>
        /// Model.modUser CurrUserObj
        /// </summary>
        private modUser CurrUserObj { get; set; }

        #region Constructor
        /// <summary>
        /// Constructor of bllCustodialTradesPOARequest
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public bllCustodialTradesPOARequest(modUser vCurrUserObj)
        {
            // The user object is kept for the life of the instance and reused by each call.
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region getCompanyList 
        /// <summary>
        /// getCompanyList
        /// </summary>
        /// <param name="tnAngleselection"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tdTransactiondate"></param>
        /// <returns></returns>
        public clsZipFile getCompanyList(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdTransactiondate)
        {
            // All filter arguments go unchanged to the data layer; this method only checks for
            // rows, maps them with FillCompanyList and compresses the list.
            DataTable dt = new DAL.DayToDay.Demat_Stock_Transfer.dalCustodialTradesPOARequest(CurrUserObj).getCompanyList(tnAngleselection, tcMainstring, tcSubstring, tdTransactiondate);

            List<Model.getClientlisttable> oList = new List<getClientlisttable>();

            // A null table and an empty one are treated alike: both raise the shared no-data
            // message instead of returning an empty compressed list.
            if (dt == null || dt.Rows.Count == 0) { throw new Exception(DAL.CommonV1.CommonConstants.NoDataFound); }
            oList = FillCompanyList(dt);

            return Compressor.Execute(oList, true, false, "");
        }
        #endregion

        #region GetExchangeList
        /// <summary>
        /// Following method is to GetExchangeList
        /// </summary>
        /// <param name="mFilterString"></param>
        /// <param name="vOptionType"></param>
        /// <returns></returns>
        public clsZipFile GetExchangeList(string mFilterString, string vOptionType)
        {
            // Same pattern as getCompanyList: the filter and option type go to the data layer
            // untouched and an empty result throws.
            DataTable dt = new DAL.DayToDay.Demat_Stock_Transfer.dalCustodialTradesPOARequest(CurrUserObj).GetExchangeList(mFilterString, vOptionType);
            List<Model.getExchangeMast> oList = new List<getExchangeMast>();

            if (dt == null || dt.Rows.Count == 0) { throw new Exception(DAL.CommonV1.CommonConstants.NoDataFound); }
            // Only CODE, EXCHANGE and WAPOPERATION are mapped; any other columns in the result are
            // ignored.
            oList = FillgetExchangeMastList(dt);

            return Compressor.Execute(oList, true, false, "");
        }
        #endregion

        #region getCampingDateval
        /// <summary>
        /// getCampingDateval
        /// </summary>
        /// <returns></returns>
        private string getCampingDateval()
        {
            // Tries three lookups in order and returns the first value found, falling back to an
            // empty string. This first step only tests whether usermaster has a row whose
            // cUsername equals the current firm number; the row's content is never read.
            DataTable dttemp = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("Select TOP 1 dFromdate as sdate FROM usermaster where cUsername = '" + EscapeSql(CurrUserObj.FirmNumber) + "' Order By cLoginId desc", true);
            if (dttemp != null && dttemp.Rows.Count > 0)
            {
                dttemp = new DataTable();
                // The ISNULL wrapper around a FROM-less SELECT makes this query return one row
                // even when segopenlimit has no match, with a single space as the value, so once
                // the usermaster check passes this branch returns, possibly that space.
                dttemp = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT ISNULL((select top 1 SUBSTRING(cWhere,PATINDEX('%Budate%',cWhere)+11,CHARINDEX('''',cWhere,22)-42) from segopenlimit where cClienttype = '1' and cSegment = 'CM' and (cOperations = 'AUTOADDINVACC' OR cOperations = 'AUTOADDTRDACC') order by dcreatedt desc),' ') AS Campingdateval", true);
                if (dttemp != null && dttemp.Rows.Count > 0)
                {
                    return Convert.ToString(dttemp.Rows[0][0]);
                }
            }
            dttemp = new DataTable();
            // Takes the two newest OFFERFORSALE rows for the firm and financial year, newest first
            // by nid; both values are quote-escaped before going into the SQL text.
            dttemp = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(string.Format("Select top 2 cValue,Convert(Datetime,cValue,103) as dValue,fmnumber from segopenlimit where cOperations = 'OFFERFORSALE' and fmnumber = '{0}' and cyear = '{1}' Order By nid desc", EscapeSql(CurrUserObj.FirmNumber), EscapeSql(Convert.ToString(CurrUserObj.FinancialYear))), true);
            // Needs at least two rows; with one row or none this step is skipped and the BSEEMAIL
            // lookup runs.
            if (dttemp != null && dttemp.Rows.Count > 1)
            {
                if (!string.IsNullOrWhiteSpace(Convert.ToString(dttemp.Rows[0][0])))
                {
                    // Both cValue texts are parsed here with Convert.ToDateTime rather than read
                    // from the query's dValue column; the step returns only when the older row's
                    // date is later than the newest row's.
                    if (Convert.ToDateTime(dttemp.Rows[1][0]) > Convert.ToDateTime(dttemp.Rows[0][0]))
                    {
                        // Column 2 of the older row is fmnumber in the select list, so the firm
                        // number, not a date, is what comes back from this step.
                        return Convert.ToString(dttemp.Rows[1][2]);
                    }
                }
            }
            // Last lookup: the newest BSEEMAIL value, again a single space when no such row
            // exists.
            dttemp = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT ISNULL((select top 1 cValue from segopenlimit where cOperations ='BSEEMAIL' order by nid desc),' ') AS cValue", true);
            if (dttemp != null && dttemp.Rows.Count > 0)
            {
                string cValue = Convert.ToString(dttemp.Rows[0][0]);
                // The value is returned unless it equals today's date written as dd/MM/yyyy; a
                // value matching today falls through to the empty string, while the single-space
                // default never matches and is returned.
                if (cValue != Convert.ToString(DateTime.Today.ToString("dd/MM/yyyy")))
                {
                    return Convert.ToString(dttemp.Rows[0][0]);

                }
            }
            return "";
        }
        #endregion

        #region getCustodialTradesPOARequest
        /// <summary>
        /// Following method getCustodialTradesPOARequest
        /// </summary>
        /// <param name="dPOADate"></param>
        /// <param name="cScripfilter"></param>
        /// <param name="tdFinancedate"></param>
        /// <param name="cCutOffTime"></param>
        /// <param name="OptionName"></param>
        /// <param name="dEndDate"></param>
        /// <param name="vExchangeCode"></param>
        /// <param name="tnIncludePledgestocks"></param>
        /// <returns></returns>
        public clsZipFile getCustodialTradesPOARequest(DateTime dPOADate, string cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName, DateTime? dEndDate, string vExchangeCode = " ", int tnIncludePledgestocks = 0)
        {
            // Every filter, including the optional exchange code (default a single space) and
            // pledge-stock flag, is passed unchanged to the data layer.
            List<modCstdlTrdPOAReq> oCustdlPOAMndList = new List<modCstdlTrdPOAReq>();
            DataTable Dt = new DataTable();
            Dt = new DAL.DayToDay.Demat_Stock_Transfer.dalCustodialTradesPOARequest(CurrUserObj).getCustodialTradesPOARequest(dPOADate, cScripfilter, tdFinancedate, cCutOffTime, OptionName, dEndDate, vExchangeCode, tnIncludePledgestocks);

            if (Dt == null || Dt.Rows.Count == 0) { throw new Exception(DAL.CommonV1.CommonConstants.NoDataFound); }
            // Only the exact, case-sensitive value "POARequest" selects
            // FillCustodialTradesPOARequest, which reads available stock, requested quantity,
            // rates, ledger-credit flag and entry details; any other option uses
            // FillCustdlTrd_POAReqList, which reads delivery status, exchange and a computed stock
            // value.
            oCustdlPOAMndList = OptionName == "POARequest" ? FillCustodialTradesPOARequest(Dt) : FillCustdlTrd_POAReqList(Dt);

            return Compressor.Execute(oCustdlPOAMndList, true, false, "");
        }
        #endregion

        #region getCustodialTradesNonPOARequest
        /// <summary>
        /// getCustodialTradesNonPOARequest
        /// </summary>
        /// <param name="dPOADate"></param>
        /// <param name="cClientFilter"></param>
        /// <param name="cScripFilter"></param>
        /// <param name="tdFinanceDate"></param>
        /// <param name="OptionName"></param>
        /// <param name="vExchangeCode"></param>
        /// <returns></returns>
        public clsZipFile getCustodialTradesNonPOARequest(DateTime dPOADate, string cClientFilter, string cScripFilter, DateTime tdFinanceDate, string OptionName, string vExchangeCode = " ")
        {
            List<modCstdlTrdPOAReq> oCustdlPOAMndList = new List<modCstdlTrdPOAReq>();
            // Unlike getCustodialTradesPOARequest, OptionName here only reaches the data layer;
            // the rows are always mapped with FillCustodialTradesPOARequest.
            DataTable Dt = new DAL.DayToDay.Demat_Stock_Transfer.dalCustodialTradesPOARequest(CurrUserObj).getCustodialTradesNonPOARequest(dPOADate, cClientFilter, cScripFilter, tdFinanceDate, OptionName, vExchangeCode);

            if (Dt == null || Dt.Rows.Count == 0) { throw new Exception(DAL.CommonV1.CommonConstants.NoDataFound); }

            oCustdlPOAMndList = FillCustodialTradesPOARequest(Dt);

            return Compressor.Execute(oCustdlPOAMndList, true, false, "");
        }
        #endregion

        #region CheckLedgerBalance
        /// <summary>
        /// Following method CheckLedgerBalance
        /// </summary>
        /// <param name="cClientCode"></param>
        /// <param name="IsCheckLedgerBalance"></param>
        /// <param name="cOptionType"></param>
        /// <returns></returns>
        public clsZipFile CheckLedgerBalance(string cClientCode, bool IsCheckLedgerBalance, string cOptionType)
        {
            // Builds three lists, ledger balance rows, DP accounts and payout accounts, and
            // returns them together; each list stays empty when its lookup is skipped or finds
            // nothing.
            List<ListContainer> oListcontainer = new List<ListContainer>();

            List<PersonalBalGrid> oBalclsList = new List<PersonalBalGrid>();

            List<ComboBoxData> oLstDpAcc = new List<ComboBoxData>();
            List<getClientlisttable> oLstPayOutAcc = new List<getClientlisttable>();

            // When the check is off, no balance is read, nothing can throw for balance, and the
            // first list in the container is empty.
            if (IsCheckLedgerBalance)
            {
                DataTable dtLedgerBal = new DAL.dalLDClassLibrary(CurrUserObj).Personalbalance(cClientCode, 2);

                if (dtLedgerBal != null && dtLedgerBal.Rows.Count > 0)
                {
                    // The balance table can hold rows for several firms; only rows whose FMNumber
                    // equals the current firm are kept. CopyToDataTable throws on an empty
                    // sequence, which is why Any is tested first and null is used instead.
                    var firmRows = dtLedgerBal.AsEnumerable().Where(C => C.Field<string>("FMNumber") == CurrUserObj.FirmNumber);
                    DataTable dtLedgerBalExp = firmRows.Any() ? firmRows.CopyToDataTable() : null;

                    if (dtLedgerBalExp != null && dtLedgerBalExp.Rows.Count > 0)
                    {
                        // Only the first matching row is tested: a ClosingBal of zero or more
                        // raises the balance message, so the method goes on only when that value
                        // is negative, for example -2500 passes while 0 or 1200 stop it.
                        if (Convert.ToDouble(dtLedgerBalExp.Rows[0]["ClosingBal"]) >= 0) { throw new Exception("Available balance for this cline is 0"); }
                        oBalclsList = bllCommon.FillExchPersonalBalSC(dtLedgerBalExp);
                    }
                    else { throw new Exception("Available balance for this cline is 0"); }
                }
                else { throw new Exception("Available balance for this cline is 0"); }
            }

            //LedgerPay PayOut A/C Code Query
            string cClientSagment = string.Empty;
            string cBranch = string.Empty;
            string cDpID = string.Empty;

            // Fetches the client's code, segment, branch and FIBSACCT with the code quote-escaped
            // into the SQL text; the payout account list is built from this same table.
            DataTable dtclient = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(1, 0, "", "", "Select CLIENTCODE,CSEGMENT,BRANCH,FIBSACCT from client where CLIENTCODE='" + EscapeSql(cClientCode) + "' ORDER BY CLIENTCODE ASC", "", "FillClientID", "");

            if (dtclient != null && dtclient.Rows.Count > 0)
            {
                // FIBSACCT from the first row serves as the DP id; a blank value skips the DP
                // account lookup and leaves that list empty.
                cDpID = Convert.ToString(dtclient.Rows[0]["FIBSACCT"]);
                oLstPayOutAcc = new bllNotionalProfitLossDer(CurrUserObj).FillAccounts(dtclient);
                if (!string.IsNullOrWhiteSpace(cDpID))
                {
                    // Depository accounts are fetched for that id and option type under the
                    // LENDING operation; an empty result also leaves the list empty.
                    DataTable dtDpPayOutAcc = new DAL.dalAutoDematModification(CurrUserObj).getDpIDDepository(cDpID, "", cOptionType, "LENDING");
                    if (dtDpPayOutAcc != null && dtDpPayOutAcc.Rows.Count > 0)
                    {
                        oLstDpAcc = FillComboBoxData(dtDpPayOutAcc);
                    }
                }
            }

            // The order here is part of the contract with the caller: balances first, then DP
            // accounts, then payout accounts, unpacked by position.
            oListcontainer = Compressor.AddCollection(new Byte[][]{
                                    Compressor.ExeByte(oBalclsList),
                                    Compressor.ExeByte(oLstDpAcc),
                                    Compressor.ExeByte(oLstPayOutAcc)
                            });
            return Compressor.Execute(oListcontainer, true, false, "");
        }
        #endregion

        #region OfferForSellExport
        /// <summary>
        /// Following method OfferForSellExport
        /// </summary>
        /// <param name="dPOADate"></param>
        /// <param name="cScripfilter"></param>
        /// <param name="vExchangeCode"></param>
        /// <param name="vExchangeOperation"></param>
        /// <param name="ExportDataView"></param>
        /// <returns></returns>
        public clsZipFile OfferForSellExport(DateTime dPOADate, string cScripfilter, string vExchangeCode, string vExchangeOperation, out clsZipFile ExportDataView)
        {
            // Returns two results: the zipped export file as the return value, and the mapped
            // rows, compressed, through ExportDataView.
            List<modCstdlTrdPOAReq> oModCustodialList = new List<modCstdlTrdPOAReq>();
            DataTable Dt = new DataTable();
            ExportDataView = null;
            clsZipFile oFileByte = null;

            // The same download folder is handed to the data layer for writing the export and read
            // again below for zipping it.
            String cPath = bllBase.getDownloadPath("", false);
            string mPath = "FAILED";
            // mPath is an out argument, so the data layer's value always replaces the initial
            // text; its file name part locates the written export.
            Dt = new DAL.DayToDay.Demat_Stock_Transfer.dalCustodialTradesPOARequest(CurrUserObj).OfferForSellExport(dPOADate, cScripfilter, vExchangeCode, vExchangeOperation, cPath,out mPath);

            // An empty result throws before ExportDataView is set, so the out value stays null in
            // that case.
            if (Dt == null || Dt.Rows.Count == 0) { throw new Exception(DAL.CommonV1.CommonConstants.NoDataFound); }

            oModCustodialList = FillCustdlTrdPOARequestOFS(Dt);

            ExportDataView = Compressor.Execute(oModCustodialList, true, false, "");

            // Only the file name part of mPath is used, joined with the download folder to find
            // the file to zip.
            oFileByte = bllCommon.getZipData(System.IO.Path.GetFileName(mPath), cPath, "");
            return oFileByte;
        }
        #endregion

        #region setCustodialTradesPOARequest
        /// <summary>
        /// setCustodialTradesPOARequest
        /// </summary>
        /// <param name="tcPoaxmlfile"></param>
        /// <param name="tdPoadate"></param>
        /// <param name="dEndDate"></param>
        /// <param name="cCutOffTime"></param>
        /// <param name="IsNonPOA"></param>
        /// <returns></returns>
        public string setCustodialTradesPOARequest(string tcPoaxmlfile, DateTime tdPoadate, DateTime? dEndDate, string cCutOffTime, bool IsNonPOA)
        {
            string tcCustodiallog = string.Empty;
            string mError = string.Empty;
            DataTable dtCategory = new DataTable();
            DataTable dt = new DataTable();
            string StrErrorMessage = string.Empty;

            // tcPoaxmlfile is a file name inside the download folder; GetDownloadFilePath rejects
            // names that resolve outside it. The file holds a compressed, serialized List of
            // modCstdlTrdPOAReq, uncompressed on the next line.
            byte[] oFileData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcPoaxmlfile));
            byte[] originalBytes = Compressor.getUncompressByteArray(oFileData, "");

            // The as cast yields null when the payload is any other type.
            List<modCstdlTrdPOAReq> oCustdlPOAMndList = Serialization.Server.Deserialize(originalBytes) as List<modCstdlTrdPOAReq>;
            // The list becomes a table named POARequest and is written with its schema to a new
            // file whose GUID suffix keeps parallel requests from overwriting each other; the data
            // layer receives the file path, not the rows.
            dt = XmlFileWriter.ListToDataTable(oCustdlPOAMndList);

            dt.TableName = "POARequest";
            string FileName = bllBase.getDownloadPath("", false) + "POARequest" + Guid.NewGuid().ToString() + ".xml";
            dt.WriteXml(FileName, XmlWriteMode.WriteSchema);

            // IsNonPOA is passed ahead of dEndDate and the cutoff time, an order different from
            // this method's own parameters.
            tcCustodiallog = new DAL.DayToDay.Demat_Stock_Transfer.dalCustodialTradesPOARequest(CurrUserObj).setCustodialTradesPOARequest(FileName, tdPoadate, IsNonPOA, dEndDate, cCutOffTime, out StrErrorMessage);

            // HasError decides whether the returned message is a failure and hands back the text
            // to raise; otherwise the data layer's log string is returned as is.
            if (DAL.ErrorHelper.HasError(StrErrorMessage, out StrErrorMessage))
                throw new Exception(StrErrorMessage);

            return tcCustodiallog;
        }
        #endregion

        #region setOfferForSaleRequest
        /// <summary>
        /// setOfferForSaleRequest
        /// </summary>
        /// <param name="tcPoaxmlfile"></param>
        /// <param name="tdPoadate"></param>
        /// <param name="vExchangeCode"></param>
        /// <param name="vOptionType"></param>
        /// <returns></returns>
        public clsZipFile setOfferForSaleRequest(string tcPoaxmlfile, DateTime tdPoadate, string vExchangeCode, string vOptionType)
        {
            string tcCustodiallog = string.Empty;
            string StrErrorMessage = string.Empty;

            // The upload is read the same way as in setCustodialTradesPOARequest: a checked
            // download-folder file, uncompressed and deserialized into the request list.
            byte[] oFileData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcPoaxmlfile));
            byte[] originalBytes = Compressor.getUncompressByteArray(oFileData, "");

            List<modCstdlTrdPOAReq> oCustdlPOAMndList = Serialization.Server.Deserialize(originalBytes) as List<modCstdlTrdPOAReq>;

            // Saving happens only for option "OfferForSale" with a non-empty list; any other
            // option, or an empty list, returns the uploaded list compressed and unchanged.
            if (vOptionType == "OfferForSale" && oCustdlPOAMndList != null && oCustdlPOAMndList.Count > 0)
            {
                // The ISIN is looked up once from the first item's scrip code and written onto
                // every item, so items with other scrip codes also get it; a missing ISIN stops
                // the batch before any item is saved.
                string cIsinCode = CheckScripinIsin(oCustdlPOAMndList[0].cScripcode);
                if (string.IsNullOrWhiteSpace(cIsinCode)) { throw new Exception("Isincode Not Found for " + oCustdlPOAMndList[0].cScripcode); }
                foreach (var Item in oCustdlPOAMndList)
                {
                    Item.cIsincode = cIsinCode;
                    // Items are saved one at a time; each item's status holds the log text
                    // returned for it. A failure message in StrErrorMessage stops the batch and is
                    // raised.
                    tcCustodiallog = new DAL.DayToDay.Demat_Stock_Transfer.dalCustodialTradesPOARequest(CurrUserObj).setOfferForSaleRequest(tdPoadate, vExchangeCode, Item, out StrErrorMessage);
                    // The whitespace test skips HasError entirely when no message came back for
                    // the item.
                    if (!string.IsNullOrWhiteSpace(StrErrorMessage) && DAL.ErrorHelper.HasError(StrErrorMessage, out StrErrorMessage))
                        throw new Exception(StrErrorMessage);
                    Item.cStatus = tcCustodiallog;
                }
            }
            // The returned list carries, for each saved item, the log text set in cStatus above.
            return Compressor.Execute(oCustdlPOAMndList, true, false, "");
        }
        #endregion

        #region GetNonPOABlockFunds
        /// <summary>
        /// Following method GetNonPOABlockFunds
        /// </summary>
        /// <returns></returns>
        public clsZipFile GetNonPOABlockFunds()
        {
            // Loads two combo lists, series and narration, and packs them in that order.
            DataTable Dt = null;
            List<SeriesmasterSC> oSeriesList = new List<SeriesmasterSC>();
            List<getNarrationmaster> oNarrateList = new List<getNarrationmaster>();
            List<ListContainer> oListcontainer = new List<ListContainer>();

            try
            {
                // Series rows are mapped only when the table has rows; otherwise the series list
                // stays empty.
                Dt = new DAL.dalLDClassLibrary(CurrUserObj).getSeriesmaster(1, 0, "", "", "", "FillCombo");
                if (Dt != null && Dt.Rows.Count > 0)
                {
                    oSeriesList = new bllImportMarginStatement(CurrUserObj).FillSeries(Dt);
                }
                // Narration rows are fetched and mapped in one step, with no row check here,
                // unlike the series rows above.
                oNarrateList = bllCommon.FillgetNarrationmasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetNarrationDetails(1, 0, "", "", "", "FillCombo"));
                oListcontainer = Compressor.AddCollection(new Byte[][]{
                                    Compressor.ExeByte(oSeriesList),
                                    Compressor.ExeByte(oNarrateList)
                            });
            }
            catch (Exception) { }
            // Any exception in the block above is swallowed; if it happens before AddCollection
            // runs, the container is still the empty list created at the start, and that empty
            // list is compressed and returned.
            return Compressor.Execute(oListcontainer, true, false, "");
        }
        #endregion
        
        #region FillCompanyList
        /// <summary>
        /// FillCompanyList
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<Model.getClientlisttable> FillCompanyList(DataTable dt)
        {
            List<Model.getClientlisttable> listmod = new List<Model.getClientlisttable>();
            // A null table gives an empty list rather than null. Record and end dates pass through
            // GetNullableDateTime and ?., so a null date becomes a null string instead of a
            // formatted one. The last three fields tolerate a missing column: nBlockPercentage
            // becomes "0", cCutOffTime empty, and cOnlyLedgerBalance is "Y" only when
            // nOnlyLedgerCredit is 1, otherwise "N".
            if (dt != null)
                listmod = (from DataRow drow in dt.Rows
                           select new Model.getClientlisttable
                           {
                               // OOWNCODE through nCutOffRate are read without a column check, so
                               // a result lacking any of them throws. Haircut and valuation factor
                               // go through Int64 and the rates through Double before ToString,
                               // and BOOKDATE is formatted dd/MM/yyyy.
                               OOWNCODE = bllBase.String(drow["OOWNCODE"], true),
                               FIBSACCT = bllBase.String(drow["FIBSACCT"], true),
                               CSEGMENT = bllBase.String(drow["CSEGMENT"], true),
                               FAMILY = bllBase.String(drow["FAMILY"], true),
                               NHAIRCUT = bllBase.Int64(drow["NHAIRCUT"]).ToString(),
                               NVALFACTOR = bllBase.Int64(drow["NVALFACTOR"]).ToString(),
                               BOOKDATE = bllBase.DateTime(drow["BOOKDATE"]).ToString("dd/MM/yyyy"),
                               SUBCODE = bllBase.String(drow["SUBCODE"], true),

                               dRecordDate = BLLConverter.GetNullableDateTime(drow, "dRecordDate")?.ToString("dd/MM/yyyy"),
                               dEndDate = BLLConverter.GetNullableDateTime(drow, "dEndDate")?.ToString("dd/MM/yyyy"),
                               nPurchaseRate = bllBase.Double(drow["nPurchaseRate"]).ToString(),
                               nCutOffRate = bllBase.Double(drow["nCutOffRate"]).ToString(),

                               nBlockPercentage = (dt.Columns.Contains("nBlockPercentage") ? bllBase.Double(drow["nBlockPercentage"]) : 0).ToString(),
                               cCutOffTime = dt.Columns.Contains("cCutOffTime") ? bllBase.String(drow["cCutOffTime"], true) : "",
                               cOnlyLedgerBalance = dt.Columns.Contains("nOnlyLedgerCredit") ? bllBase.Int32(drow["nOnlyLedgerCredit"]) == 1 ? "Y" : "N" : "N",

                           }).ToList();

            return listmod;
        }
        #endregion

        #region FillgetExchangeMastList
        /// <summary>
        /// FillgetExchangeMastList
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<Model.getExchangeMast> FillgetExchangeMastList(DataTable dt)
        {
            List<Model.getExchangeMast> oExchangeList = null;
            // A table with no rows gives null, not an empty list; GetExchangeList throws on empty
            // tables before calling, so it always passes rows.
            if (dt.Rows.Count == 0)
            {
                oExchangeList = null;
                return oExchangeList;
            }
            // The finally block is empty, so an exception from a missing column goes straight to
            // the caller.
            try
            {
                oExchangeList = (from DataRow dr in dt.Rows
                           select new Model.getExchangeMast
                           {
                               CODE = bllBase.String(dr["CODE"], true),
                               EXCHANGE = bllBase.String(dr["EXCHANGE"], true),
                               WAPOPERATION = bllBase.String(dr["WAPOPERATION"], true),

                           }).ToList();
            }
            finally { }
            return oExchangeList;
        }
        #endregion

        #region FillComboBoxData
        /// <summary>
        /// FillComboBoxData
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<ComboBoxData> FillComboBoxData(DataTable dt)
        {
            // Each row becomes one option, cDpcode as the display text and cDpid as the value; a
            // null table gives an empty list.
            List<Model.ComboBoxData> listmod = new List<Model.ComboBoxData>();
            if (dt != null)
                listmod = (from DataRow drow in dt.Rows
                           select new Model.ComboBoxData
                           {
                               DisplayMember = bllBase.StringWithoutTrim(drow["cDpcode"], true),
                               CValueMember = bllBase.String(drow["cDpid"], true)
                           }).ToList();

            return listmod;
        }
        #endregion

        #region CheckScripinIsin
        /// <summary>
        /// CheckScripinIsin
        /// </summary>
        /// <param name="tcScripCode"></param>
        /// <returns></returns>
        private string CheckScripinIsin(string tcScripCode)
        {
            // A blank scrip code returns an empty string without querying. Otherwise the first
            // active ISIN master row for the quote-escaped code supplies cIsincode; no row also
            // gives an empty string, which setOfferForSaleRequest turns into an exception.
            string cIsinCode = string.Empty;
            if (!string.IsNullOrWhiteSpace(tcScripCode))
            {
                string cWhere = " and cScripcode = '" + EscapeSql(tcScripCode) + "' and cactive = '1' ";
                DataTable dt = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(1, 0, "", cWhere, "", "FillCombo", 3);
                if (dt != null && dt.Rows.Count > 0)
                    cIsinCode = Convert.ToString(dt.Rows[0]["cIsincode"]);
            }
            return cIsinCode;
        }
        #endregion

        #region EscapeSql
        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Example: it's becomes it''s, which SQL Server reads back as the original text inside
            // a quoted literal. Null comes back as null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region GetDownloadFilePath
        /// <summary>
        /// Builds the path of a file in the download folder and makes sure it stays inside that folder
        /// </summary>
        /// <param name="cFileName"></param>
        /// <returns></returns>
        private static string GetDownloadFilePath(string cFileName)
        {
            // Both paths are made absolute before comparing, so .. segments are resolved first.
            // Example: with base C:\dl\ the name ..\x.xml resolves to C:\x.xml, which does not
            // start with C:\dl\ and throws. An empty name resolves to the base itself and the
            // equal-length test rejects it. An empty base stands for the current directory. The
            // comparison ignores case, and the unresolved concatenated path is what gets returned.
            string cBasePath = bllBase.getDownloadPath("", false);
            string cFilePath = cBasePath + cFileName;
            string cFullBase = System.IO.Path.GetFullPath(string.IsNullOrEmpty(cBasePath) ? "." + System.IO.Path.DirectorySeparatorChar : cBasePath);
            string cFullPath = System.IO.Path.GetFullPath(cFilePath);
            if (!cFullPath.StartsWith(cFullBase, StringComparison.OrdinalIgnoreCase) || cFullPath.Length == cFullBase.Length)
                throw new Exception("Invalid file name");
            return cFilePath;
        }
        #endregion

        #region GetStockAmt
        /// <summary>
        /// GetStockAmt
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private double GetStockAmt(DataRow dr)
        {
            // Stock value is NStkAvailable times nBidRate rounded to two decimals, for example 3
            // times 10.333 gives 30.999, returned as 31. A null row gives 0, and a DBNull value or
            // missing column throws inside the try and also yields 0.
            double nStockAmt = 0;
            try
            {
                if (dr != null)
                {
                    double nBidRate = Convert.ToDouble(dr["nBidRate"]);
                    double nAvailQty = Convert.ToDouble(dr["NStkAvailable"]);
                    nStockAmt = Math.Round((nAvailQty * nBidRate), 2);
                }
            }
            catch (Exception)
            {
                nStockAmt = 0;
            }
            return nStockAmt;
        }
        #endregion

        /// <summary>
        /// Maps offer-for-sale export rows, returning null when there are none. Column names differ
        /// from the other mappers: DP code comes from DpCode, available stock lands in nStkpickup
        /// and exchange comes from cExchagecode. Client, scrip, ISIN, scrip name and branch columns
        /// are required; the rest default to empty or 0 when absent.
        /// </summary>
        private List<modCstdlTrdPOAReq> FillCustdlTrdPOARequestOFS(DataTable dt)
        {
            List<modCstdlTrdPOAReq> listmod = new List<modCstdlTrdPOAReq>();
            if (dt.Rows.Count == 0)
            {
                listmod = null;
                return null;
            }
            try
            {
                listmod = (from DataRow dr in dt.Rows
                            select new modCstdlTrdPOAReq()
                            {
                                cClientcode = bllBase.String(dr["cClientcode"], true),
                                cScripcode = bllBase.String(dr["cScripcode"], true),
                                cDpcode = dt.Columns.Contains("DpCode") ? bllBase.String(dr["DpCode"], true) : "",
                                cDpid = dt.Columns.Contains("cDpid") ? bllBase.String(dr["cDpid"], true) : "",
                                cIsincode = bllBase.String(dr["cIsincode"], true),
                                cScripname = bllBase.String(dr["cScripname"], true),
                                cBranchcode = bllBase.String(dr["cBranchcode"], true),
                                nStkpickup = dt.Columns.Contains("NStkAvailable") ? bllBase.Double(dr["NStkAvailable"]) : 0,
                                cStatus = dt.Columns.Contains("cStatus") ? bllBase.String(dr["cStatus"], true) : "",
                                cCategory = dt.Columns.Contains("cCategory") ? bllBase.String(dr["cCategory"], true) : "",
                                Exchange = dt.Columns.Contains("cExchagecode") ? bllBase.String(dr["cExchagecode"], true) : "",
                                nBidRate = dt.Columns.Contains("nBidRate") ? bllBase.Double(dr["nBidRate"]) : 0,

                            }).ToList();
                return listmod;
            }
            finally { }
        }//FillCustdlTrdPOARequestOFS

        #region FillCustodialTradesPOARequest
        /// <summary>
        /// FillCustodialTradesPOARequest
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<modCstdlTrdPOAReq> FillCustodialTradesPOARequest(DataTable dt)
        {
            // Returns null for a table without rows; its callers throw on empty tables first.
            // NStkAvailable is read without a column check, so a result lacking it throws, while
            // the optional columns fall back to 0 or an empty string.
            List<modCstdlTrdPOAReq> listmod = new List<modCstdlTrdPOAReq>();
            if (dt.Rows.Count == 0)
            {
                listmod = null;
                return null;
            }
            try
            {
                listmod = (from DataRow dr in dt.Rows
                           select new modCstdlTrdPOAReq()
                           {
                               // Every row is flagged IsExitingRecord. Maximum quantity comes from
                               // nMaxQty, cRequestedby from cEnteredby, and dentrydatetime is kept
                               // as text rather than parsed.
                               IsExitingRecord = true,

                               cClientcode = bllBase.String(dr["cClientcode"], true),
                               cScripcode = bllBase.String(dr["cScripcode"], true),
                               cDpcode = dt.Columns.Contains("cDpcode") ? bllBase.String(dr["cDpcode"], true) : "",
                               cDpid = dt.Columns.Contains("cDpid") ? bllBase.String(dr["cDpid"], true) : "",
                               cIsincode = bllBase.String(dr["cIsincode"], true),
                               cScripname = bllBase.String(dr["cScripname"], true),
                               cBranchcode = bllBase.String(dr["cBranchcode"], true),

                               nStkavailable = bllBase.Double(dr["NStkAvailable"]),
                               nRequestedQty = dt.Columns.Contains("nRequestedQty") ? bllBase.Double(dr["nRequestedQty"]) : 0,
                               nStkpickup = dt.Columns.Contains("nStkpickup") ? bllBase.Double(dr["nStkpickup"]) : 0,
                               cStatus = dt.Columns.Contains("cStatus") ? bllBase.String(dr["cStatus"], true) : "",
                               cCategory = dt.Columns.Contains("cCategory") ? bllBase.String(dr["cCategory"], true) : "",
                               
                               nMaxqtyallowed = dt.Columns.Contains("nMaxQty") ? bllBase.Double(dr["nMaxQty"]) : 0,

                               nBidRate = dt.Columns.Contains("nBidRate") ? bllBase.Double(dr["nBidRate"]) : 0,
                               nOnlyLedgerCredit = dt.Columns.Contains("nOnlyLedgerCredit") ? bllBase.Int32(dr["nOnlyLedgerCredit"]) : 0,
                               nPurchaseRate = dt.Columns.Contains("nPurchaseRate") ? bllBase.Double(dr["nPurchaseRate"]) : 0,
                               nBuyBackRate = dt.Columns.Contains("nBuyBackRate") ? bllBase.Double(dr["nBuyBackRate"]) : 0,
                               nBlockPercentage = dt.Columns.Contains("nBlockPercentage") ? bllBase.Double(dr["nBlockPercentage"]) : 0,

                               cRequestedby = dt.Columns.Contains("cEnteredby") ? bllBase.String(dr["cEnteredby"], true) : "",
                               dEntrydatetime = dt.Columns.Contains("dentrydatetime") ? bllBase.String(dr["dentrydatetime"], true) : "",
                           }).ToList();

                return listmod;
            }
            finally { }
        }
        #endregion

        #region FillCustdlTrd_POAReqList
        /// <summary>
        /// FillCustdlTrd_POAReqList
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<modCstdlTrdPOAReq> FillCustdlTrd_POAReqList(DataTable dt)
        {
            // Returns null for a table without rows; getCustodialTradesPOARequest throws on empty
            // tables before calling.
            List<modCstdlTrdPOAReq> listmod = new List<modCstdlTrdPOAReq>();
            if (dt.Rows.Count == 0)
            {
                listmod = null;
                return null;
            }
            try
            {
                listmod = (from DataRow dr in dt.Rows
                           select new modCstdlTrdPOAReq()
                           {
                               // Here NStkAvailable fills nStkpickup rather than nStkavailable,
                               // status comes from cDeliverystatus, and nStockValue comes from
                               // GetStockAmt, which reads NStkAvailable and nBidRate directly and
                               // falls back to 0 when either is missing.
                               cClientcode = bllBase.String(dr["cClientcode"], true),
                               cScripcode = bllBase.String(dr["cScripcode"], true),
                               cDpcode = dt.Columns.Contains("cDpcode") ? bllBase.String(dr["cDpcode"], true) : "",
                               cDpid = dt.Columns.Contains("cDpid") ? bllBase.String(dr["cDpid"], true) : "",
                               cIsincode = bllBase.String(dr["cIsincode"], true),
                               cScripname = bllBase.String(dr["cScripname"], true),
                               cBranchcode = bllBase.String(dr["cBranchcode"], true),

                               nRequestedQty = dt.Columns.Contains("nRequestedQty") ? bllBase.Double(dr["nRequestedQty"]) : 0,
                               nStkpickup = dt.Columns.Contains("NStkAvailable") ? bllBase.Double(dr["NStkAvailable"]) : 0,

                               cStatus = dt.Columns.Contains("cDeliverystatus") ? bllBase.String(dr["cDeliverystatus"], true) : "",
                               cCategory = dt.Columns.Contains("cCategory") ? bllBase.String(dr["cCategory"], true) : "",
                               nMaxqtyallowed = dt.Columns.Contains("nMaxQty") ? bllBase.Double(dr["nMaxQty"]) : 0,
                               Exchange = dt.Columns.Contains("cExchagecode") ? bllBase.String(dr["cExchagecode"], true) : "",
                               nBidRate = dt.Columns.Contains("nBidRate") ? bllBase.Double(dr["nBidRate"]) : 0,
                               nStockValue = GetStockAmt(dr),
                               IsExitingRecord = true,
                           }).ToList();

                return listmod;
            }
            finally { }
        }
        #endregion

    }
}
