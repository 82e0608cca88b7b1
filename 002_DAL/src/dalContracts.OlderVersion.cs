/*
 * Fetches digital contract rows through contract.exchangecontract on the instance's Currdbcon
 * connection, and either returns them as a table or writes them as a comma-separated .dat file
 * whose path is returned. MergedContract instead returns the merged contract data set. Filters
 * arrive as SQL fragment strings and are rewritten by text replacement before they are passed on.
 * After each fetch the method reads Currdbcon.gcErrormessage and throws when ErrorHelper reports
 * an error, unless a flag turns that off. Contdigitalclifilter relies on DigitalDatFile, defined
 * here, to write its file.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;


namespace DAL
{
    /// <summary>
    /// Data access for contract notes and the digital contract files built from them. The
    /// constructor opens a connection into Currdbcon, and most public methods end by passing Currdbcon to
    /// DBConnection.Kill in a finally block, whatever the outcome.
    /// </summary>
    public partial class dalContracts
    {
        /// <summary>
        /// Holds the last message copied from Currdbcon.gcErrormessage by the methods in this part
        /// of the class; each fetch overwrites it.
        /// </summary>
        private string errormsg = String.Empty;



        /// <summary>
        /// Writes one comma-separated line per row of dataTable to FileName, replacing any earlier
        /// file of that name, then copies the result into tcFilePath when one is given. When the
        /// table is null or empty nothing happens at all, not even the deletion of an existing
        /// file. Every row must carry each column read below, or the indexer throws. tcFilePath is
        /// joined to file names with no separator added, so it needs its own trailing backslash.
        /// </summary>
        public void DigitalDatFile(DataTable dataTable,
                                    string FileName,
                                    string tcFilePath = "",string cOptFileType="")
        {
            if (dataTable == null || dataTable.Rows.Count == 0)
            {

            }
            else
            {
                // CopyToDataTable throws on an empty sequence, which is why the empty check above
                // comes first; the loop then reads this copy rather than the caller's table.
                DataTable dt = dataTable.AsEnumerable().
    Select(row => row).
    Distinct().CopyToDataTable();
                string contractString = string.Empty;
                // Lines are appended one at a time below, so an old file of the same name has to
                // go first; otherwise the new lines would land after its content.
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                string cScripname = string.Empty;
                // For "DAT File" every line gets the fixed text Symbol in the scrip field.
                // Otherwise cScripname is filled from the first row whose symbol is not blank, and
                // that value is kept for all later rows, because the check below only fills it
                // while it is still blank.
                if (cOptFileType == "DAT File")
                    cScripname = "Symbol";
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // The row's seebitonumber is prefixed with tcFilePath only when it does not
                    // already contain it. With an empty tcFilePath, Contains("") is true, so the
                    // value is used as it stands. With tcFilePath C:\Out\ and a value of
                    // C:\Out\a.pdf, no second prefix is added.
                    string tcDownLoadFilePath = (dt.Rows[i]["seebitonumber"].ToString().Trim().Contains(tcFilePath) == true ? "" : tcFilePath.Trim())
                                                + dt.Rows[i]["seebitonumber"].ToString().Trim();
                    if (string.IsNullOrWhiteSpace(cScripname))
                        cScripname = dt.Rows[i]["symbol"].ToString().Trim();
                    // With the fixed Symbol scrip, doubled backslashes in the path collapse to
                    // single ones, so C:\\Out\\a.pdf becomes C:\Out\a.pdf.
                    if (cScripname == "Symbol")
                        tcDownLoadFilePath = tcDownLoadFilePath.Replace(@"\\", @"\");
                    // The field order is fixed. Most values are wrapped in double quotes, but
                    // expirydate (as ddMMyyyy via bllBase.DateTime), billpoints and
                    // exchangetonumber are not, and the line ends with a trailing comma. Values
                    // are trimmed, and any quotes or commas inside them are written as they are.
                    contractString = '"' + dt.Rows[i]["RECORDCODE"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["dpid"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["brokercode"].ToString().Trim() + '"' + ","
                     + '"' + dt.Rows[i]["exchangecode"].ToString().Trim() + '"' + ","
                    + '"' + cScripname + '"' + ","
                    + bllBase.DateTime(dt.Rows[i]["expirydate"]).ToString("ddMMyyyy") + ","
                    + '"' + dt.Rows[i]["quantity"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["price"].ToString().Trim() + '"' + ","
                    + dt.Rows[i]["billpoints"].ToString().Trim() + ","
                    + '"' + tcDownLoadFilePath + '"' + ','
                     + '"' + dt.Rows[i]["seebifromnumber"].ToString().Trim() + '"' + ','
                    + '"' + dt.Rows[i]["servicetax"].ToString().Trim() + '"' + ","
                    + '"' + dt.Rows[i]["stampduty"].ToString().Trim() + '"' + ','
                     + '"' + dt.Rows[i]["exchangefromnumber"].ToString().Trim() + '"' + ','
                    + '"' + dt.Rows[i]["sebiturnover"].ToString().Trim() + '"' + ','
                     + dt.Rows[i]["exchangetonumber"].ToString().Trim() + ','
                     + '"' + dt.Rows[i]["othercharges"].ToString().Trim() + '"' + ','
                     + '"' + dt.Rows[i]["clientcode"].ToString().Trim() + '"' + ','
                     + '"' + dt.Rows[i]["traderepresentative"].ToString().Trim() + '"' + ',';
                                   

                    #region DATFILE GENERATION
                    // The writer is opened in append mode for each row and closed straight after,
                    // so each line is on disk before the next row is built.
                    using (StreamWriter file = new StreamWriter(FileName, true))
                    {
                        file.WriteLine(contractString);
                    }
                    #endregion
                }

                // The copy into tcFilePath is skipped when a file with the same name is already
                // there, so an earlier copy stays in place even though File.Copy is told to
                // overwrite.
                if (!string.IsNullOrWhiteSpace(tcFilePath))
                {
                    if (!string.IsNullOrWhiteSpace(tcFilePath) && !File.Exists(tcFilePath + Path.GetFileName(FileName)))
                        File.Copy(FileName, tcFilePath + Path.GetFileName(FileName), true);
                }
            }

        }

        ///<summary>
        ///This method is used to return the Client Wise Digital Contract
        ///</summary>
        public DataTable ContdigitalclifilterDataTbl(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter,
                     string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                     string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract,
                     int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                     string ReportLocation = "", Boolean MessageFlag = true, int tnGlobalcontract = 0, int tnIgnoreinstitution = 0, int tnSegment = 0)

        {
            // Returns the digital contract rows without writing a file. With MessageFlag false, an
            // error reported in Currdbcon.gcErrormessage is not thrown.
            try
            {
                DataTable vContdigitalclifilter = new DataTable();

                string tcFromToClient = string.Empty;
                string tcToClient = string.Empty;
                // The contract selection filter becomes a lower and an upper client bound through
                // text replacement after upper-casing. For example, " fromclient 'A100' -/" gives
                // " AND ACCOUNTCODE >= 'A100' " and " AND ACCOUNTCODE <= 'A100' ". With no filter,
                // both bounds stay empty.
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {
                    tcFromToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE >= ");
                    tcToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE <= ");
                    tcFromToClient = tcFromToClient.Replace(" -/", " ");
                    tcToClient = tcToClient.Replace(" -/", " ");
                }

                // A new ldclasslibrary is passed alongside Currdbcon, and the two bounds go in as
                // separate arguments after the original selection filter.
                contract.exchangecontract dalpg = new contract.exchangecontract();
                vContdigitalclifilter = dalpg.Contdigitalclifilter(tdTransactiondate, Currdbcon, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new Ldcommon.ldclasslibrary(),
                    tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily,
                    tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno,
                    tcContractselfilter, tnIgnoresubbroker, tcFromToClient, tcToClient, tnGlobalcontract, tnIgnoreinstitution, tnSegment);
                // The message is read right after the fetch, and it is kept in errormsg even when
                // it is not thrown.
                errormsg = Currdbcon.gcErrormessage;
                if (MessageFlag && ErrorHelper.HasError(errormsg))
                {
                    throw new System.Exception(errormsg);
                }
                return vContdigitalclifilter;
            }
            finally
            {
                DBConnection.Kill(Currdbcon);
            }

        }

        ///<summary>
        ///This method is used to return the Client Wise Digital Contract
        ///</summary>
        public string Contdigitalclifilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter,
                     string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                     string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract,
                     int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                     string ReportLocation = "", string DigitalFileName = "", int tnGlobalcontract = 0, string tcFromToClient = ""
                                        , int tnIgnoreinstitution = 0, int tnSegment = 0)
        {
            // Fetches the same rows as ContdigitalclifilterDataTbl, writes them to a .dat file and
            // returns its path. Unlike the table variant, any reported error is always thrown, and
            // tcFromToClient is appended to the filters before the fetch.
            try
            {
                DataTable vContdigitalclifilter = new DataTable();

                string tcFromToClientPltaform = string.Empty;
                string tcToClientPltaform = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {
                    tcFromToClientPltaform = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE >= ");
                    tcToClientPltaform = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE <= ");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace(" -/", " ");
                    tcToClientPltaform = tcToClientPltaform.Replace(" -/", " ");
                }

                // tcFromToClient is appended only to filters that are already non-blank, so a
                // blank filter stays empty instead of becoming the bare client clause. The futures
                // filter and the two bound filters get it with CM. changed to CM1., while the cash
                // filter keeps CM. as given.
                if(!string.IsNullOrWhiteSpace(tcFromToClient))
                {
                    tcCashsettlementfilter = string.IsNullOrWhiteSpace(tcCashsettlementfilter)? "": tcCashsettlementfilter + tcFromToClient; 
                    tcFosettlementfilter = string.IsNullOrWhiteSpace(tcFosettlementfilter)? "": tcFosettlementfilter + tcFromToClient.Replace("CM.", "CM1."); 
                    tcFromToClientPltaform = string.IsNullOrWhiteSpace(tcFromToClientPltaform) ? "" : tcFromToClientPltaform + tcFromToClient.Replace("CM.", "CM1.");
                    tcToClientPltaform = string.IsNullOrWhiteSpace(tcToClientPltaform) ? "" : tcToClientPltaform + tcFromToClient.Replace("CM.", " CM1."); ;
                }
                contract.exchangecontract dalpg = new contract.exchangecontract();
                // The short provider code ASBA is expanded to the longer provider name before the
                // fetch; any other value passes through unchanged.
                if (tcDigitalprovider == "ASBA")
                    tcDigitalprovider = "ASBA Payment Details";
                vContdigitalclifilter = dalpg.Contdigitalclifilter(tdTransactiondate, Currdbcon, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new Ldcommon.ldclasslibrary(),
                    tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily,
                    tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter,
                    tnIgnoresubbroker, tcFromToClientPltaform, tcToClientPltaform, tnGlobalcontract, tnIgnoreinstitution, tnSegment);
                errormsg = Currdbcon.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new System.Exception(errormsg);
                }
                // The file name is chosen in order of precedence: a new GUID name in the download
                // path, replaced by DigitalFileName when that is given, and both replaced by a
                // name in ReportLocation when that is given. For example, DigitalFileName Run1
                // with no ReportLocation gives <download path>\Run1.dat.
                string FileName = bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString() + ".dat";
                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                    FileName = bllBase.getDownloadPath() + @"\" + DigitalFileName + ".dat";
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    // ReportLocation is created when missing, so the writer below does not fail
                    // for want of the folder.
                    if (!Directory.Exists(ReportLocation))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(ReportLocation);
                    }
                    // One firm number gets a date-based name, DigiDetails_dd-MM-yyyy.dat, so a
                    // second run for the same transaction date reuses that path, and
                    // DigitalDatFile deletes the old file before writing. Other firms get
                    // DigitalFileName or a GUID name.
                    if (CurrUser.FirmNumber == "333333")
                        FileName = ReportLocation + "\\" + "DigiDetails_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".dat";
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(DigitalFileName))
                            FileName = ReportLocation + "\\" + DigitalFileName + ".dat";
                        else
                            FileName = ReportLocation + "\\" + "DigiDetails_" + Guid.NewGuid().ToString() + ".dat";
                    }
                    
                }
                    
                // With four arguments, C# prefers the overload that needs no default values, so
                // this calls the four-parameter void DigitalDatFile rather than the chunking one.
                // When no rows come back no file is written, yet the path is still returned.
                DigitalDatFile(vContdigitalclifilter, FileName, "", "");

                return FileName;
            }
            finally
            {
                DBConnection.Kill(Currdbcon);
            }

        }

        /// <summary>
        /// Uses the same fetch and client-bound rewriting as ContdigitalclifilterDataTbl and
        /// returns the rows; with ShowMsg false, a reported error passes without an exception.
        /// </summary>
        public DataTable ContdigitalclifilterTable(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter,
                    string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                    string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract,
                    int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                    string ReportLocation = "", string DigitalFileName = "", int tnGlobalcontract = 0, int tnIgnoreinstitution = 0, bool ShowMsg = true, int tnSegment = 0)
        {
            try
            {
                DataTable vContdigitalclifilter = new DataTable();
                string tcFromToClient = string.Empty;
                string tcToClient = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {
                    tcFromToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE >= ");
                    tcToClient = tcContractselfilter.ToUpper().Replace(" FROMCLIENT ", " AND ACCOUNTCODE <= ");
                    tcFromToClient = tcFromToClient.Replace(" -/", " ");
                    tcToClient = tcToClient.Replace(" -/", " ");
                }

                contract.exchangecontract dalpg = new contract.exchangecontract();
                vContdigitalclifilter = dalpg.Contdigitalclifilter(tdTransactiondate, Currdbcon, tnAngleselection,
                    tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider,
                    tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, new Ldcommon.ldclasslibrary(),
                    tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily,
                    tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter,
                    tnIgnoresubbroker, tcFromToClient, tcToClient, tnGlobalcontract, tnIgnoreinstitution, tnSegment);
                errormsg = Currdbcon.gcErrormessage;
                // The error check is nested under ShowMsg, so with ShowMsg false the message only
                // stays in errormsg.
                if (ShowMsg)
                    if (ErrorHelper.HasError(errormsg))
                        throw new System.Exception(errormsg);
                return vContdigitalclifilter;
                
            }
            finally
            {
                DBConnection.Kill(Currdbcon);
            }

        }


        /// <summary>
        /// Fetches merged contract data, through the GST procedure when tnGSTContract is 1 and the
        /// plain one otherwise. Before that, it logs the option used and rewrites the bill-charges
        /// and settlement filters for the table aliases those procedures join on.
        /// </summary>
        public DataSet MergedContract(string tcCashsettlementfilter,
                                    string tcFosettlementfilter,
                                    string tcSettlementfilter,
                                    string tcLedgerfilter,
                                    string tcDigitalfilter,
                                    string tcContractFilter,
                                    string tcBillChargesFilter,
                                    string tcClientfilter,
                                    string tcExchangefilter,
                                    DateTime tdTransactiondate,
                                    int tnPrintbouncedcontract,
                                    int tnOnlyfailures,
                                    int tnAnglselection,
                                    bool tlContbillcombine,
                                    string tcExchangeOperation,
                                    string tcScripfilter,
                                    int tnSortorder,
                                    int tnEntirecontract,
                                    double tnStartcontractno,
                                    double tnEndcontractno,
                                    int tnIgnoresubbroker,
                                    int tnIgnoreeconfirm,
                                    int tnIgnoreFamily,
                                    string tcCliinstfilter,
                                    int tnIgnoreinstitution,
                                    string tcStartClientCode,
                                    string tcEndClientCode,
                                    out string vXmlFileName,
                                    Boolean tblasttradedt, string tcDeliverystatus,
                                    int tnPrintatHo, string tcBuysellindicator = "", Boolean MessageFlag = true, string OptionType = "", 
                                    int tnGSTContract = 0,int tnGlobalcontract = 0, int tnSegment = 0,int tnEnableclearcorp=0)
        {
            try
            {
                DataSet vMergeContract = new DataSet();
                vXmlFileName = String.Empty;

                contract.exchangecontract dalpg = new contract.exchangecontract();
                string tcFromToClientPltaform = string.Empty;
                string tcFromToClientSetMaster = string.Empty;
                string tcToClientSetMaster = string.Empty;
                // The bill-charges filter is moved onto the BPPC alias: FROMCLIENT becomes a lower
                // bound on BPPC.ACCOUNTCODE, and CM.ACCOUNTCODE, BILL.BILLNUMBER and CM.CLIENTCODE
                // are renamed to BPPC.ACCOUNTCODE, BPPC.PLATFORMNUMBER and BPPC.CLIENTCODE. Only a
                // lower bound is built for this filter.
                if (!string.IsNullOrWhiteSpace(tcBillChargesFilter))
                {
                    tcFromToClientPltaform = tcBillChargesFilter.ToUpper().Replace(" FROMCLIENT ", " AND BPPC.ACCOUNTCODE >= ");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace("CM.ACCOUNTCODE", "BPPC.ACCOUNTCODE");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace("BILL.BILLNUMBER", "BPPC.PLATFORMNUMBER");
                    tcFromToClientPltaform = tcFromToClientPltaform.Replace("CM.CLIENTCODE", "BPPC.CLIENTCODE");
                }
                // In the settlement filter, FROMCLIENT first becomes a bound on CM.ACCOUNTCODE,
                // and every CM.ACCOUNTCODE is then renamed to SM.ACCOUNTCODE. So " fromclient
                // 'A1'" ends as " AND SM.ACCOUNTCODE >= 'A1'" and " AND SM.ACCOUNTCODE <= 'A1'".
                if (!string.IsNullOrWhiteSpace(tcSettlementfilter))
                {
                    tcFromToClientSetMaster = tcSettlementfilter.ToUpper().Replace(" FROMCLIENT ", " AND CM.ACCOUNTCODE >= ");
                    tcToClientSetMaster = tcSettlementfilter.ToUpper().Replace(" FROMCLIENT ", " AND CM.ACCOUNTCODE <= ");
                    tcFromToClientSetMaster = tcFromToClientSetMaster.Replace("CM.ACCOUNTCODE", "SM.ACCOUNTCODE");
                    tcToClientSetMaster = tcToClientSetMaster.Replace("CM.ACCOUNTCODE", "SM.ACCOUNTCODE");
                }
                // OptionType picks the option log code and the report option key for the history
                // entry; any other value logs an empty code with key 0. The entry is written
                // before the fetch, so it is recorded even when the fetch fails.
                string OptionLog = String.Empty;
                int lnReptOptions_pk = 0;
                if (OptionType == "MERGEDCONTRACT")
                {
                    OptionLog = "NSEOPTBAT";
                    lnReptOptions_pk = 363;
                }
                if (OptionType == "EXCHANGECONTRACT" || OptionType == "EXCHMERGECONTRACT")
                {
                    OptionLog = "NSEFUTUPDATE";
                    lnReptOptions_pk = 2111;
                }
                if (OptionType == "CONTRACTNOTE")
                {
                    OptionLog = "NSEDEREQPROCESS";
                    lnReptOptions_pk = 983;
                }
                new dalLDClassLibrary(CurrUser).OptionHistory(lcOptiontype: OptionLog, lcOptionname: OptionType, lnReptoptions_pk: lnReptOptions_pk, lcReportno: "319");
                // With no institution filter, a start and end client code that both contain a
                // slash and differ are collapsed: the start code becomes the client filter and
                // both range codes are cleared, so the end code is dropped.
                if (string.IsNullOrWhiteSpace(tcCliinstfilter) && tcStartClientCode.Contains("/") && tcEndClientCode.Contains("/")
                    && tcStartClientCode != tcEndClientCode)
                {
                    tcClientfilter = tcStartClientCode;
                    tcStartClientCode = tcEndClientCode = string.Empty;
                }

                // Angle selection 51 is switched to 57 only when the user's licence value equals
                // one fixed string; every other user keeps 51.
                if (tnAnglselection == 51 && CurrUser.lcLicVal == "53440f1995f59c0d58912a26a86b311c08f930945c7d3341b9b79b2a80a3fd66")
                    tnAnglselection = 57;
                // The GST branch also passes the buy/sell indicator, segment and clear-corp flag,
                // which the plain Mergecontract call does not take.
                if (tnGSTContract == 1)
                {
                    vMergeContract = dalpg.Mergecontract_gst(Currdbcon, tcCashsettlementfilter,
                                            tcFosettlementfilter,
                                            tcSettlementfilter,
                                            tcLedgerfilter,
                                            tcDigitalfilter,
                                            tcContractFilter,
                                            tcBillChargesFilter,
                                            tcClientfilter,
                                            tcExchangefilter,
                                            tdTransactiondate,
                                            tnPrintbouncedcontract,
                                            tnOnlyfailures,
                                            tnAnglselection,
                                            tlContbillcombine,
                                            tcExchangeOperation,
                                            tcScripfilter,
                                            tnSortorder,
                                            tnEntirecontract,
                                            tnStartcontractno,
                                            tnEndcontractno,
                                            tnIgnoresubbroker,
                                            tnIgnoreeconfirm,
                                            tnIgnoreFamily,
                        tcCliinstfilter, new Ldcommon.ldclasslibrary(), tcFromToClientPltaform, tnIgnoreinstitution,
                            tcStartClientCode, tcEndClientCode,
                            tcFromToClientSetMaster, tcToClientSetMaster, tblasttradedt, tnGlobalcontract, tcDeliverystatus, tnPrintatHo, tcBuysellindicator, tnSegment, tnEnableclearcorp);

                }
                else
                    vMergeContract =  dalpg.Mergecontract(Currdbcon, tcCashsettlementfilter,
                     tcFosettlementfilter,
                     tcSettlementfilter,
                     tcLedgerfilter,
                     tcDigitalfilter,
                     tcContractFilter,
                     tcBillChargesFilter,
                     tcClientfilter,
                     tcExchangefilter,
                     tdTransactiondate,
                     tnPrintbouncedcontract,
                     tnOnlyfailures,
                     tnAnglselection,
                     tlContbillcombine,
                     tcExchangeOperation,
                     tcScripfilter,
                     tnSortorder,
                     tnEntirecontract,
                     tnStartcontractno,
                     tnEndcontractno,
                     tnIgnoresubbroker,
                     tnIgnoreeconfirm,
                     tnIgnoreFamily,
                     tcCliinstfilter, new Ldcommon.ldclasslibrary(), tcFromToClientPltaform, tnIgnoreinstitution,
                               tcStartClientCode, tcEndClientCode,
                               tcFromToClientSetMaster, tcToClientSetMaster, tblasttradedt, tnGlobalcontract, tcDeliverystatus, tnPrintatHo);
                // The text thrown is the one ErrorHelper hands back through vError, not the raw
                // gcErrormessage kept in errormsg.
                errormsg = Currdbcon.gcErrormessage;
                string vError = String.Empty;
                // With MessageFlag false, an error reported in Currdbcon.gcErrormessage is not thrown.
                if (MessageFlag)
                    if (ErrorHelper.HasError(errormsg, out vError))
                        throw new System.Exception(vError);
                return vMergeContract;
            }
            finally
            {
                DBConnection.Kill(Currdbcon);
            }

        }


        /// <summary>
        /// Wraps a value in single quotes for use as an SQL string literal, doubling any quote
        /// inside it. Convert.ToString gives an empty string for null, so null becomes '' and a'b
        /// becomes 'a''b'.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return "'" + (Convert.ToString(value) ?? string.Empty).Replace("'", "''") + "'";
        }

    }


}
