/*
 * Builds one scheduled report, chosen by the option name, and returns the report's base file name,
 * or null. It first fills in two LD parameters from the caller or from web config. It then reads a
 * commodity flag from general.optionparameter and may replace the working date with the firm's
 * accounting-set date. Each option branch calls a report component that shares one library object,
 * and that object's gcErrormessage carries status text which must begin with "OK". Most branches
 * only fill the result table and the naming values, and a common tail writes the XML and CSV into
 * the download path. A few branches write or copy their own files and return early, failures come
 * back through the ref P_Error string, and the finally block always passes the shared library
 * object to DBConnection.Kill.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.IO.Ports;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;

namespace DAL
{
    public partial class dalService1 : DalDispose
    {
        #region IInitMargin Members

        /// <summary>
        /// On success this returns the base download file name without an extension, and on any
        /// failure it returns null. P_Error is overwritten with the latest status text along the
        /// way, so callers can read it whatever the return value. Most parameters are only
        /// forwarded to the report component of the chosen option. Several of them are replaced
        /// inside the method before use: the working date, the start date, the settlement bounds,
        /// the ageing day buckets, the firm filter, the payin dates and the product group.
        /// </summary>
        public string LD_AutoScheduler(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan,
         int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcFirmnumber, int tnIgnorefirmnumber,
          int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
           int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward,
           string tcClientmasterfilter, int tnIgnoreExtra, string tcDatastring, DateTime tdTransactiondate, string tcDatacriteria,
             int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnAmount,
              string tcDbfalias, int tnEntiredate, int tnEntirebranch, string tcBranchcode, string tcSegment, DateTime tdTodaydate,
        int tnSebiturnover, int tnAdjustrefund, string cLdParam1, string cLdParam2, string tcRkDataString, DateTime tdAsOnDate,
        string tcExchange, bool tbTradeOnsameTerm, string tcLocalOutPutDirectory, string tcCalledFrom, string tcRkBranchCode,
      string tcComputerName, string tcQuerySelection, bool tbTurnOnStrkPrice, bool tbEntireExchange, string tcScripCode,
       string tcSegmentType, string tcExpiryDate, string tcStrikePrice, string tcOptionType, string tcUserid, string
         tcUserpass, string
        tcFinancialyear, string tcOptionName, string tcOperationType, string tcFilePath,
          int tnCommodity, string tcStockOutputFilename, string tcPositionfile, int tnProductcontrol, int tnEntirecompanies,
          DateTime tdPoadate, bool tlMarginacrosscompanies, bool tlPoastockacrosscompanies, int tnListboxitem,
          string tcSelectedFirmnumber, bool tlIgnoreprodr, string tcExportdatafor, int tnIgnoresales, int tnVarmargin,
         int tnDealermaster, int tnDealerFrontendcode, string tcVersioncontrol, int tnRegionsorting,
          int tnEntirestock, int tnTodelbenefit, int tnHaircut, int tnProductwise, int tnchkPoa, string tcExchOperation, string tcBooktype,
           string tcGroupcode, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, DateTime tdCashpayindate, DateTime tdFopayindate,
            bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter,
             string tcExchangeFilter, int tnBalancemargin, int tnProductgroup, DateTime tdSpandate, int tnIgnorePoabenefitflag, int lninterestnetmethod,
             ref string P_Error)
        {
            // These component instances are created up front. The first two serve the internal
            // trade option and the position analysis option. objldclasslibrary carries the status
            // text for every other call and is the object handed to DBConnection.Kill on exit.
            LDRakshakDll.Apex.LDRakshak.Dll.clsClientInternalTrade obclsClientInternalTrade = new LDRakshakDll.Apex.LDRakshak.Dll.clsClientInternalTrade();
            LDRakshakDll.Apex.LDRakshak.Dll.clsClientScripNetPosition obclsClientScripNetPosition = new LDRakshakDll.Apex.LDRakshak.Dll.clsClientScripNetPosition();
            Ldcommon.ldclasslibrary objldclasslibrary = new Ldcommon.ldclasslibrary();
            // These zero-valued switches are passed unchanged to MarginFundingriskfactor by the
            // outstanding report, and nothing else in the method changes them.
            int tlCalcmtom = 0;
            int tnCallinglevel = 0;
            int tlCallingbackground = 0;
            int tnSystemmode = 0;
            int tnWinmode = 0;

            // tbl_Bl holds the result of whichever option runs, and the common tail serializes it.
            // tblTemp is handed empty to globalnetoutstandingposition.
            DataTable tbl_Bl = new DataTable();
            DataTable tblTemp = new DataTable();

            // Each branch fills these naming values and the tail reads them. cFileToDownload is
            // the base name returned to the caller, and the other three are passed as they are to
            // CreateCSVFile.
            string cFileToDownload = "";
            string tcFileName = "";
            string tcDDFileName = "";
            string tcSetFlag = "";
            string tcDirectoryname = "";

            // Any exception thrown here, including from date or number parsing, missing text files
            // or Substring on a too-short status, ends in the catch and gives a null return.
            try
            {
                // A blank caller value falls back to the LdParam1 or LdParam2 web config setting,
                // and the setting is read twice: once to test it and once to assign it. If both
                // values are blank, the throw lands in the catch, so the caller gets null with the
                // message in P_Error.
                if (string.IsNullOrWhiteSpace(cLdParam1) && !string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "LdParam1"))))
                    cLdParam1 = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "LdParam1"));
                if (string.IsNullOrWhiteSpace(cLdParam2) && !string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "LdParam2"))))
                    cLdParam2 = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "LdParam2"));
                if (string.IsNullOrWhiteSpace(cLdParam1)) throw new Exception("LD parameter 1 is not configured.");
                if (string.IsNullOrWhiteSpace(cLdParam2)) throw new Exception("LD parameter 2 is not configured.");

                tcDirectoryname = System.IO.Path.GetDirectoryName(tcFilePath);

                #region COmmodity Parameter

                DataTable tblSplitOpt = new DataTable();
                string tcqry;
                tcqry = "";
                // The query yields 1 when the option parameter name matches either product name
                // without regard to case, because ilike is used, and 0 otherwise. Only the first
                // returned row is read, so when a firm and year have several parameter rows the
                // flag depends on row order.
                tcqry += "select Case When A.k_optionparametername ilike 'FOACTIVEPRODUCT' or A.k_optionparametername ilike 'CSECASHPRODUCT' then cast('1' as integer) else  cast('0' as integer) End";
                // The firm number goes in as a bare number, or as NULL through ToSqlNumber.
                // tcFinancialyear must hold at least nine characters: the first four characters
                // and the four starting at index 5 become the two year columns. For example,
                // "1111-2222" gives 1111 and 2222, while a shorter value throws and ends in the
                // catch.
                tcqry += " from general.optionparameter A where A.nt_firmnumber = " + ToSqlNumber(tcFirmnumber);
                tcqry += " and A.nt_financialyear = " + ToSqlNumber(tcFinancialyear.Substring(0, 4)) + "";
                tcqry += " and A.nt_accountingyear = " + ToSqlNumber(tcFinancialyear.Substring(5, 4)) + " ";
                tblSplitOpt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcqry, true);
                // If there is no option row, the method gives up with null before any report runs,
                // and P_Error keeps whatever value the caller passed in.
                if (tblSplitOpt == null || tblSplitOpt.Rows.Count == 0)
                {
                    return null;
                }

                if (tblSplitOpt != null && tblSplitOpt.Rows.Count > 0)
                {
                    // The caller's tnCommodity is replaced by the 0/1 result of the first row.
                    tnCommodity = Convert.ToInt16(tblSplitOpt.Rows[0][0]);
                }
                #endregion

                #region cd_gettoday

                // The non-short-circuit | operators evaluate all three tests. A commodity firm, or
                // either turnover option, switches tdTodaydate to the cte_accountingset date from
                // the firm's accountgroup_parameter row. A missing row ends the method with null.
                // The turnover branches later use this date as both the start and the end of their
                // period.
                if ((tnCommodity == 1) | ((tcOptionName == "Turnover Report") | (tcOptionName == "Turnover Report - PDF")))
                {
                    DataTable tblcOut = new DataTable();
                    tcqry = "";
                    tcqry += "select cte_accountingset::Date";
                    tcqry += " from accountgroup_parameter";
                    tcqry += " where nt_firmnumber = " + ToSqlNumber(tcFirmnumber) + "";
                    tblcOut = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcqry, true);
                    if (tblcOut == null || tblcOut.Rows.Count == 0)
                    {
                        return null;
                    }
                    if (tblcOut != null && tblcOut.Rows.Count > 0)
                    {
                        tdTodaydate = Convert.ToDateTime(tblcOut.Rows[0][0]);
                    }
                }

                #endregion

                // This branch runs the global net outstanding position with the caller's exchange,
                // book type, settlement and date filters, then takes the status from the shared
                // library object. The file name carries the wall-clock date only when tnCommodity
                // is 0; otherwise it carries tdTodaydate as replaced above.
                if (tcOptionName == "Global Net Outstanding Report")
                {
                    string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                    Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                    Bradelin.Ab obj10 = new Bradelin.Ab();
                    tbl_Bl = obj10.globalnetoutstandingposition(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan,
                  tnEndvallan, tdStartdate, tdEnddate, tnIgnorefirmnumber,
              tnAngleselection, tnDatasessionid, tcBackend, tblTemp, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype,
              tlIgnorebroughtforward, tcClientmasterfilter, tnIgnoreExtra, objldclasslibrary);
                    P_Error = objldclasslibrary.gcErrormessage;
                    obj10.Dispose();
                    obj10 = null;

                    // The status text must start with OK. A status shorter than two characters, or
                    // a null one, makes Substring throw, and the catch turns that into a null
                    // return.
                    if (P_Error.Substring(0, 2) != "OK")
                    {
                        return null;
                    }

                    if (tnCommodity == 0)
                    {
                        cFileToDownload = "GlobalNetOutstanding" + DateTime.Now.ToString("ddMMMyyyy");
                    }
                    else
                    {
                        cFileToDownload = "GlobalNetOutstanding" + tdTodaydate.ToString("ddMMMyyyy");
                    }
                    tcFileName = "GlobalNetOutstanding";
                    tcDDFileName = "Master";
                    tcSetFlag = "8";
                }

                // This branch uses the two LD parameters resolved above. Its status is tested only
                // in the common tail, so a failing message there skips the file writing, is
                // logged, and gives null.
                if (tcOptionName == "Internal Trade Report")
                {
                    tbl_Bl = obclsClientInternalTrade.ClientInternalTrade(cLdParam1, cLdParam2, tcRkDataString, tdAsOnDate,
                                      tcExchange, tbTradeOnsameTerm, tcLocalOutPutDirectory, tcCalledFrom, tcRkBranchCode, tcComputerName);
                    P_Error = obclsClientInternalTrade.ClientInternalTradeErrorMessage;
                    cFileToDownload = "InternalTrade" + DateTime.Now.ToString("ddMMMyyyy");
                    tcFileName = "InternalTrade";
                    tcDDFileName = "";
                    tcSetFlag = "0";
                }

                if (tcOptionName == "Position Analysis Report")
                {
                    // As with the internal trade option, the status is checked only in the common
                    // tail.
                    tbl_Bl = obclsClientScripNetPosition.ClientScripNetPosition(cLdParam1, cLdParam2, tcRkDataString, tdAsOnDate,
                                         tcLocalOutPutDirectory, tcCalledFrom, tcRkBranchCode, tbEntireExchange, tcExchangecode, tcQuerySelection,
                                         tbTurnOnStrkPrice, tcScripCode, tcComputerName, tcSegmentType, tcExpiryDate, tcStrikePrice, tcOptionType);
                    P_Error = obclsClientScripNetPosition.ClientScripNetPositionErrorMessage;
                    cFileToDownload = "PositionAnalysis" + DateTime.Now.ToString("ddMMMyyyy");
                    tcFileName = "PositionAnalysis";
                    tcDDFileName = "";
                    tcSetFlag = "8";

                    // This XML copy is written before any status check and is named without the
                    // Scheduler_ prefix. The tail later writes a second XML with the prefix under
                    // the same table name.
                    tbl_Bl.TableName = "PositionAnalysis";
                    tbl_Bl.WriteXml(bllBase.getDownloadPath() + cFileToDownload + ".xml");
                }

                // This branch calls globalnetoutstandingposition with exactly the same arguments
                // as the net outstanding option, and only the output differs. The table goes to
                // XmlFileWriter.DataTableToXml before the status is tested, and the file name
                // always uses the wall-clock date.
                if (tcOptionName == "Global Internal Trade")
                {
                    string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                    Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                    Bradelin.Ab obj10 = new Bradelin.Ab();
                    tbl_Bl = obj10.globalnetoutstandingposition(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan,
                   tnEndvallan, tdStartdate, tdEnddate, tnIgnorefirmnumber,
              tnAngleselection, tnDatasessionid, tcBackend, tblTemp, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype,
              tlIgnorebroughtforward, tcClientmasterfilter, tnIgnoreExtra, objldclasslibrary);
                    P_Error = objldclasslibrary.gcErrormessage;
                    obj10.Dispose();
                    obj10 = null;

                    XmlFileWriter.DataTableToXml(tbl_Bl, "GlobalInternalTrade".ToString(), true);

                    if (P_Error.Substring(0, 2) != "OK")
                    {
                        return null;
                    }
                    cFileToDownload = "GlobalInternalTrade" + DateTime.Now.ToString("ddMMMyyyy");
                    tcFileName = "GlobalInternalTrade";
                    tcDDFileName = "Master";
                    tcSetFlag = "8";
                }

                // The option reads AutomailBill.txt from the application base directory. Every
                // line that mentions the option name and has a pipe after its first character
                // overrides the six day buckets, so the last matching line wins. A matching line
                // needs at least seven pipe fields, and field 0 is ignored. For example, "Ageing
                // Report|30|60|90|120|150|180" sets the buckets to 30 through 180. A missing file,
                // or a field that is not a number or lies outside the Int16 range, throws into the
                // catch.
                if (tcOptionName == "Ageing Report")
                {
                    foreach (string LineRow in File.ReadLines(System.AppDomain.CurrentDomain.BaseDirectory + "AutomailBill.txt"))
                    {
                        if (LineRow.Contains(tcOptionName) && LineRow.IndexOf("|") > 0)
                        {
                            string[] LineParts = LineRow.Split(new string[] { "|" }, StringSplitOptions.None);
                            if (LineParts.Length > 6)
                            {
                                tnTotaldays1 = Convert.ToInt16(LineParts[1]);
                                tnTotaldays2 = Convert.ToInt16(LineParts[2]);
                                tnTotaldays3 = Convert.ToInt16(LineParts[3]);
                                tnTotaldays4 = Convert.ToInt16(LineParts[4]);
                                tnTotaldays5 = Convert.ToInt16(LineParts[5]);
                                tnTotaldays6 = Convert.ToInt16(LineParts[6]);
                            }
                        }
                    }

                    // Before the ageing call, GetCorrectDate replaces the transaction date, and
                    // tcFirmFilter is forced to the single firm number whatever filter the caller
                    // passed.
                    tdTransactiondate = GetCorrectDate(tdTransactiondate, tcFirmnumber, tcDatastring, tcUserid, tcUserpass, tcFinancialyear);

                    string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    tcFirmFilter = tcFirmnumber;

                    Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                    string tcAgeingheads = string.Empty;
                    Ageing.Ageingdetails objAgeing = new Ageing.Ageingdetails();
                    // Through the ref argument, Debtcredanalysis also returns tcAgeingheads, a
                    // pipe-separated list of bucket headings. Below, that list is used only to
                    // build descriptive text.
                    tbl_Bl = objAgeing.Debtcredanalysis(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3,
                        tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring,
                        tnTotaldays4, tnTotaldays5, tnTotaldays6, tcFirmFilter, objldclasslibrary, ref tcAgeingheads);
                    P_Error = objldclasslibrary.gcErrormessage;

                    if (P_Error.Substring(0, 2) != "OK")
                    {
                        return null;
                    }

                    cFileToDownload = "AgeingReport" + DateTime.Now.ToString("ddMMMyyyy");

                    // When headings are present, each day count is paired in order with its
                    // heading, and the list must split into at least six parts or the indexing
                    // throws into the catch. For days 30, 60, 90, 120, 150, 180 and headings
                    // A|B|C|D|E|F, the text is "Ageing Days : 30 - A , 60 - B , 90 - C , 120 - D ,
                    // 150 - E , 180 - F|". This is descriptive text, not a path, and it goes to
                    // CreateCSVFile.
                    if (!string.IsNullOrWhiteSpace(tcAgeingheads) && tcAgeingheads.Contains("|"))
                    {
                        string[] lcAgeingheads = tcAgeingheads.Split(new char[] { '|' });
                        tcFileName = "Ageing Days : " + tnTotaldays1.ToString() + " - " + lcAgeingheads[0]
                            + " , " + tnTotaldays2.ToString() + " - " + lcAgeingheads[1]
                            + " , " + tnTotaldays3.ToString() + " - " + lcAgeingheads[2]
                            + " , " + tnTotaldays4.ToString() + " - " + lcAgeingheads[3]
                            + " , " + tnTotaldays5.ToString() + " - " + lcAgeingheads[4]
                            + " , " + tnTotaldays6.ToString() + " - " + lcAgeingheads[5] + "|";
                    }
                    else
                    {
                        // Without headings, only the day counts are listed, for example "Ageing
                        // Days : 30 , 60 , 90 , 120 , 150 , 180|".
                        tcFileName = "Ageing Days : " + tnTotaldays1.ToString()
                            + " , " + tnTotaldays2.ToString()
                            + " , " + tnTotaldays3.ToString()
                            + " , " + tnTotaldays4.ToString()
                            + " , " + tnTotaldays5.ToString()
                            + " , " + tnTotaldays6.ToString() + "|";
                    }
                    tcDDFileName = "Master";
                    tcSetFlag = "8";
                }

                if (tcOptionName == "Inactive client Report")
                {
                    for (int tnresultprogress = 0; tnresultprogress < 2; tnresultprogress++)
                    {
                        if (tnresultprogress == 0)
                        {
                            // The first pass sets tcSegment to BSEEQ, names the file
                            // Commondashboard with the wall-clock date, and runs Clientinactive
                            // with fund-wise toggle 1 using the caller's date and branch filters
                            // and tdTodaydate.
                            tcSegment = "BSEEQ";
                            cFileToDownload = "Commondashboard" + DateTime.Now.ToString("ddMMMyyyy");
                            int lnfundwisetoggle = 1;
                            string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                            Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                            genericfunctions.genfunction objGeneric = new genericfunctions.genfunction();

                            tbl_Bl = objGeneric.Clientinactive(tnEntiredate, tdStartdate, tdEnddate, tnEntirebranch, tcBranchcode, tdTodaydate, objldclasslibrary, lnfundwisetoggle);
                            P_Error = objldclasslibrary.gcErrormessage;

                            if (P_Error.Substring(0, 2) != "OK")
                            {
                                return null;
                            }

                            tcFileName = "commondashboard";
                            tcDDFileName = "Master";
                            tcSetFlag = "22";

                            // When the status is OK, this pass writes the XML and CSV itself into
                            // the download path and returns the base name from inside the loop.
                            // That is why the common tail leaves this option out.
                            if (P_Error.Substring(0, 2) == "OK")
                            {
                                string szDownloadpath = bllBase.getDownloadPath();
                                tbl_Bl.TableName = "commondashboard";
                                tbl_Bl.WriteXml(szDownloadpath + cFileToDownload + ".xml");

                                // CreateCSVFile's result replaces P_Error, but the base name is
                                // returned whatever that result says.
                                P_Error = CreateCSVFile(tbl_Bl, tcFilePath, szDownloadpath + cFileToDownload + ".csv", tcFileName, tcSetFlag, tcDDFileName, "", "trade_type");
                                tbl_Bl = null;
                                return cFileToDownload;
                            }
                        }
                        else
                        {
                            tcSegment = "";
                            if (tnCommodity == 0)
                            {
                                cFileToDownload = "Commondashboard" + DateTime.Now.ToString("ddMMMyyyy");
                            }
                            else
                            {
                                cFileToDownload = "Commondashboard" + tdTodaydate.ToString("ddMMMyyyy");
                            }
                            int lnfundwisetoggle = 1;
                            string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                            Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                            genericfunctions.genfunction objGeneric = new genericfunctions.genfunction();
                            tbl_Bl = objGeneric.Clientinactive(tnEntiredate, tdStartdate, tdEnddate, tnEntirebranch, tcBranchcode, tdTodaydate, objldclasslibrary, lnfundwisetoggle);
                            P_Error = objldclasslibrary.gcErrormessage;

                            if (P_Error.Substring(0, 2) != "OK")
                            {
                                return null;
                            }

                            tcFileName = "commondashboard";
                            tcDDFileName = "Master";
                            tcSetFlag = "22";
                            if (P_Error.Substring(0, 2) == "OK")
                            {
                                DataTable tblOut = new DataTable();
                                string szDownloadpath = bllBase.getDownloadPath();

                                tblOut = tbl_Bl;
                                tbl_Bl.TableName = "commondashboard";
                                tbl_Bl.WriteXml(szDownloadpath + cFileToDownload + ".xml");

                                P_Error = CreateCSVFile(tblOut, tcFilePath, szDownloadpath + cFileToDownload + ".csv", tcFileName, tcSetFlag, tcDDFileName, "", "trade_type");
                                tbl_Bl = null;
                            }
                        }
                    }
                }

                if (tcOptionName == "Trading Statistics")
                {
                    int lnTradingmode = 0;
                    // TradingStatistics runs once per pass, twice in all, with identical dates,
                    // session, backend, main string and trading mode 0. Each pass writes XML, with
                    // the table named commondashboard, and CSV under Tradingstatistics plus the
                    // wall-clock date. The second pass therefore overwrites the first pass's files
                    // and is the one that returns the base name. A non-OK status in either pass
                    // returns null.
                    for (int tnresultprogress = 0; tnresultprogress < 2; tnresultprogress++)
                    {
                        if (tnresultprogress == 0)
                        {
                            tcSegment = "BSEEQ";
                            cFileToDownload = "Tradingstatistics" + DateTime.Now.ToString("ddMMMyyyy");

                            string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                            Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                            genericfunctions.genfunction objGeneric = new genericfunctions.genfunction();
                            tbl_Bl = objGeneric.TradingStatistics(tdStartdate, tdEnddate, tnDatasessionid, tcBackend, tcMainstring, objldclasslibrary, lnTradingmode);
                            P_Error = objldclasslibrary.gcErrormessage;

                            if (P_Error.Substring(0, 2) != "OK")
                            {
                                return null;
                            }

                            tcFileName = "Tradingstatistics";
                            tcDDFileName = "";
                            tcSetFlag = "0";
                            if (P_Error.Substring(0, 2) == "OK")
                            {
                                string szDownloadpath = bllBase.getDownloadPath();
                                tbl_Bl.TableName = "commondashboard";
                                tbl_Bl.WriteXml(szDownloadpath + cFileToDownload + ".xml");

                                P_Error = CreateCSVFile(tbl_Bl, tcFilePath, szDownloadpath + cFileToDownload + ".csv", tcFileName, tcSetFlag, tcDDFileName, "", "trade_type");
                                tbl_Bl = null;
                            }
                        }
                        else
                        {
                            tcSegment = "";
                            if (tnCommodity == 0)
                            {
                                cFileToDownload = "Tradingstatistics" + DateTime.Now.ToString("ddMMMyyyy");
                            }
                            else
                            {
                                cFileToDownload = "Tradingstatistics" + DateTime.Now.ToString("ddMMMyyyy");
                            }
                            string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                            Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                            genericfunctions.genfunction objGeneric = new genericfunctions.genfunction();

                            tbl_Bl = objGeneric.TradingStatistics(tdStartdate, tdEnddate, tnDatasessionid, tcBackend, tcMainstring, objldclasslibrary, lnTradingmode);
                            P_Error = objldclasslibrary.gcErrormessage;

                            if (P_Error.Substring(0, 2) != "OK")
                            {
                                return null;
                            }

                            tcFileName = "Tradingstatistics";
                            tcDDFileName = "";
                            tcSetFlag = "0";
                            if (P_Error.Substring(0, 2) == "OK")
                            {
                                string szDownloadpath = bllBase.getDownloadPath();
                                tbl_Bl.TableName = "commondashboard";
                                tbl_Bl.WriteXml(szDownloadpath + cFileToDownload + ".xml");

                                P_Error = CreateCSVFile(tbl_Bl, tcFilePath, szDownloadpath + cFileToDownload + ".csv", tcFileName, tcSetFlag, tcDDFileName, "", "trade_type");
                                tbl_Bl = null;

                                return cFileToDownload;
                            }
                        }
                    }
                }

                #region

                // The turnover is computed for the single day tdTodaydate, the accounting-set date
                // from the query above, which is passed as both the start and the end of the
                // period. The file name is TURNOVER followed by that day in ddMMMyyyy form. The
                // status is checked only in the common tail.
                if (tcOptionName == "Turnover Report")
                {

                    if (tnCommodity == 0)
                    {
                        cFileToDownload = "TURNOVER" + tdTodaydate.ToString("ddMMMyyyy");
                    }
                    else
                    {
                        cFileToDownload = "TURNOVER" + tdTodaydate.ToString("ddMMMyyyy");
                    }

                    string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                    Bradelin.Ab obj15 = new Bradelin.Ab();
                    tbl_Bl = obj15.getTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                        tnStartvallan, tnEndvallan, tdTodaydate, tdTodaydate, tnIgnorefirmnumber, tnAngleselection,
                        tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, objldclasslibrary);
                    P_Error = objldclasslibrary.gcErrormessage;
                    obj15.Dispose();
                    obj15 = null;
                    tcFileName = "Turnover";
                    tcDDFileName = "Master";
                    tcSetFlag = "8";
                }

                // This branch makes the same call with the same arguments and naming as Turnover
                // Report, and the common tail treats both options with identical CSV arguments.
                if (tcOptionName == "Turnover Report - PDF")
                {
                    if (tnCommodity == 0)
                    {
                        cFileToDownload = "TURNOVER" + tdTodaydate.ToString("ddMMMyyyy");
                    }
                    else
                    {
                        cFileToDownload = "TURNOVER" + tdTodaydate.ToString("ddMMMyyyy");
                    }

                    string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                    Bradelin.Ab obj15 = new Bradelin.Ab();
                    tbl_Bl = obj15.getTurnover(
                        tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan,
                        tdTodaydate, tdTodaydate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                        tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, objldclasslibrary
                    );
                    P_Error = objldclasslibrary.gcErrormessage;
                    obj15.Dispose();
                    obj15 = null;
                    tcFileName = "Turnover";
                    tcDDFileName = "Master";
                    tcSetFlag = "8";
                }
                #endregion

                // The option reads AutomailBill.txt the same way the ageing option does, and the
                // last matching line wins. A line needs at least five fields: the start date, the
                // FO payin date, the cash payin date and an auto-dates flag, in fields 1 to 4,
                // with the dates parsed by Convert.ToDateTime. With no matching line, tcAutodates
                // stays Y, so the dates are derived below.
                if (tcOptionName == "Outstanding Report")
                {
                    string tcAutodates = "Y";
                    foreach (string LineRow in File.ReadLines(System.AppDomain.CurrentDomain.BaseDirectory + "AutomailBill.txt"))
                    {
                        if (LineRow.Contains(tcOptionName) && LineRow.IndexOf("|") > 0)
                        {
                            string[] LineParts = LineRow.Split(new string[] { "|" }, StringSplitOptions.None);
                            if (LineParts.Length > 4)
                            {
                                tdStartdate = Convert.ToDateTime(LineParts[1]);
                                tdFopayindate = Convert.ToDateTime(LineParts[2]);
                                tdCashpayindate = Convert.ToDateTime(LineParts[3]);
                                tcAutodates = Convert.ToString(LineParts[4]);
                            }
                        }
                    }

                    cFileToDownload = "OutstandingReport" + tdTodaydate.ToString("ddMMMyyyy");
                    if (tnCommodity == 0) cFileToDownload = "OutstandingReport" + tdTodaydate.ToString("ddMMMyyyy");

                    // When auto dates are on, the start date becomes the working date that
                    // general.fn_getworkingdate returns, based on tdTransactiondate. Non-commodity
                    // firms pass a previous-day flag of 1, and when tdTodaydate is a Monday the
                    // base date is first moved back two days. Commodity firms pass 0 with no
                    // shift.
                    if (tcAutodates == "Y")
                    {
                        int lnPreviousday = 0;
                        if (tnCommodity == 0)
                        {
                            lnPreviousday = 1;
                            string lcDayname = tdTodaydate.ToString("dddd");
                            tcqry = "";
                            if (lcDayname == "Monday")
                            {
                                tcqry += "select general.fn_getworkingdate(" + ToSqlNumber(tcFirmnumber) + ", cast('" + tdTransactiondate.ToString("yyyy-MM-dd")
                                    + "' as date) - 2, " + lnPreviousday.ToString() + ")";
                            }
                            else
                            {
                                tcqry += "select general.fn_getworkingdate(" + ToSqlNumber(tcFirmnumber) + ", cast('" + tdTransactiondate.ToString("yyyy-MM-dd")
                                    + "' as date), " + lnPreviousday.ToString() + ")";
                            }
                        }
                        else
                        {
                            lnPreviousday = 0;
                            tcqry = "";
                            tcqry += "select general.fn_getworkingdate(" + ToSqlNumber(tcFirmnumber) + ", cast('" + tdTransactiondate.ToString("yyyy-MM-dd")
                                + "' as date), " + lnPreviousday.ToString() + ")";
                        }

                        // An empty result keeps the previous start date, and only a non-OK status
                        // stops the method. The suffix added to the message shows in the log which
                        // query failed.
                        DataTable tblWorkingdate = new DataTable();
                        DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                        tblWorkingdate = objldclasslibrary.Ld_Datatable(tcqry);
                        P_Error = objldclasslibrary.gcErrormessage + " (working date)";
                        if (P_Error.Substring(0, 2) != "OK")
                        {
                            return null;
                        }
                        if (tblWorkingdate != null && tblWorkingdate.Rows.Count > 0)
                        {
                            tdStartdate = Convert.ToDateTime(tblWorkingdate.Rows[0][0]);
                        }

                        DataTable tblPayindate = new DataTable();
                        tcqry = "";
                        // This query finds the earliest FO and cash settle dates strictly after
                        // the start date, with column 0 holding FO and column 1 holding cash. If
                        // either has no row, its column is DBNull, so Convert.ToDateTime throws
                        // and the catch returns null.
                        tcqry += "select (select min(settledate) from general.payinmaster where cast(settledate as date) > cast('" + tdStartdate.ToString("yyyy-MM-dd") + "' as date) and segment = 'FO')";
                        tcqry += ", (select min(settledate) from general.payinmaster where cast(settledate as date) > cast('" + tdStartdate.ToString("yyyy-MM-dd") + "' as date) and segment = 'CASH')";
                        DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                        tblPayindate = objldclasslibrary.Ld_Datatable(tcqry);
                        P_Error = objldclasslibrary.gcErrormessage + " (payin date)";
                        if (P_Error.Substring(0, 2) != "OK")
                        {
                            return null;
                        }
                        if (tblPayindate != null && tblPayindate.Rows.Count > 0)
                        {
                            tdCashpayindate = Convert.ToDateTime(tblPayindate.Rows[0][1]);
                            tdFopayindate = Convert.ToDateTime(tblPayindate.Rows[0][0]);
                        }
                    }

                    // The file name follows the final start date, which came from the text file or
                    // from the working-date query.
                    cFileToDownload = "OutstandingReport" + tdStartdate.ToString("ddMMMyyyy");
                    if (tnCommodity == 0) cFileToDownload = "OutstandingReport" + tdStartdate.ToString("ddMMMyyyy");

                    // The product group is forced to 1 for this report, whatever value the caller
                    // passed.
                    tnProductgroup = 1;

                    // The locals below are fixed flags and values for MarginFundingriskfactor.
                    // Both temp dates are today's date, and only the start, payin, span and POA
                    // dates come from the caller or from the queries above.
                    riskdetails.riskinfo objrisk = new riskdetails.riskinfo();
                    int tncalcmtm = 0;
                    int tntempstatus = 1;
                    int tntempFO = 1;
                    DateTime tdtempFODate = DateTime.Today;
                    DateTime tdtemppayinndate = DateTime.Today;
                    int tnbillpostingctl = 1;
                    int tnfobillpostctl = 1;
                    double tnStockCoverage = 0;
                    int tnAddPOAHairCut = 0;
                    int tnReduceHairCut = 0;
                    string abc = string.Empty;
                    int NoSettlement = 0;
                    int UnSettlement = 0;
                    int Handling = 0;
                    int Handling_Clear = 0;
                    int ScripSplit = 0;
                    int LocationPhy = 0;
                    int lncalcmtom = 0;
                    int lnStockclear = 0;
                    int lnBalancemargin = 0;

                    string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    // The long argument list mixes the caller's filters with the fixed locals and
                    // the zero switches declared at the top. tcFirmFilter and tcExchangeFilter are
                    // passed here unchanged from the caller.
                    tbl_Bl = objrisk.MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage,
                        tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring,
                        tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter,
                         tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, objldclasslibrary, 0, tncalcmtm, 0, 0,
                         tdSpandate, tnIgnorePoabenefitflag, tntempstatus, tntempFO, tdtempFODate, tdtemppayinndate, tnbillpostingctl, tnfobillpostctl,
                         tcExchangecode, tnStockCoverage, tnAddPOAHairCut, tnWinmode, false, tnReduceHairCut, 1, false, abc, NoSettlement, 0,
                         UnSettlement, Handling, tdPoadate, Handling_Clear, ScripSplit, LocationPhy, lncalcmtom, lnStockclear,
                          tlCalcmtom, tnCallinglevel, tlCallingbackground, tnSystemmode, lninterestnetmethod, false, lnBalancemargin);
                    P_Error = objldclasslibrary.gcErrormessage;
                    objrisk.Dispose();
                    objrisk = null;

                    // A failure here puts the fixed label "risk info - 1006" in front of the
                    // status, and the catch uses the same label for exceptions.
                    if (P_Error.Substring(0, 2) != "OK")
                    {
                        P_Error = "risk info - 1006 " + P_Error;

                        return null;
                    }

                    tcFileName = "OutstandingReport";
                    tcDDFileName = "Master";
                    tcSetFlag = "2";
                }

                // This branch finds the highest settlement number for the firm and exchange whose
                // from-date is on or before tdEnddate. It then narrows both settlement bounds to
                // that number, so the position covers that one settlement. The exchange code goes
                // through ToSqlText, which doubles single quotes inside the literal.
                if (tcOptionName == "MCX Prideren Position")
                {
                    DataTable tblSettlement = new DataTable();
                    tcqry = "";
                    tcqry += "select settlementno";
                    tcqry += " from general.settlementmaster where firmnumber = " + ToSqlNumber(tcFirmnumber) + " and exchangecode = '" + ToSqlText(tcExchangecode) + "'";
                    tcqry += " and cast(fromdate as date) <= cast('" + tdEnddate.ToString("dd-MMM-yyyy") + "' as date)";
                    tcqry += " order by settlementno desc limit 1";
                    DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    tblSettlement = objldclasslibrary.Ld_Datatable(tcqry);
                    P_Error = objldclasslibrary.gcErrormessage + " (settlement)";
                    if (P_Error.Substring(0, 2) != "OK")
                    {
                        return null;
                    }
                    if (tblSettlement != null && tblSettlement.Rows.Count > 0)
                    {
                        tnStartvallan = Convert.ToInt32(tblSettlement.Rows[0][0]);
                        tnEndvallan = Convert.ToInt32(tblSettlement.Rows[0][0]);
                    }

                    // The position date is the working date for the current day, found with a
                    // previous-day flag of 0. It names both the position text file handed to the
                    // component and the base name that is copied afterwards.
                    int lnPreviousday = 0;
                    DateTime ldPositiondate = DateTime.Now;
                    tcqry = "";
                    tcqry = tcqry + "select general.fn_getworkingdate(" + ToSqlNumber(tcFirmnumber) + ", cast('" + DateTime.Now.ToString("yyyy-MM-dd")
                        + "' as date), " + lnPreviousday.ToString() + ")";
                    DataTable tblWorkingdate = new DataTable();
                    DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    tblWorkingdate = objldclasslibrary.Ld_Datatable(tcqry);
                    P_Error = objldclasslibrary.gcErrormessage + " (working date)";
                    if (P_Error.Substring(0, 2) != "OK")
                    {
                        return null;
                    }
                    if (tblWorkingdate != null && tblWorkingdate.Rows.Count > 0)
                    {
                        ldPositiondate = Convert.ToDateTime(tblWorkingdate.Rows[0][0]);
                    }

                    tcPositionfile = "PriderenPosition" + ldPositiondate.ToString("ddMMMyyyy") + ".txt";
                    string szDownloadpath = bllBase.getDownloadPath();
                    string szConnectionString = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                    Ldcommon.ldclasslibrary ObjLdmasters = new Ldcommon.ldclasslibrary();
                    Bradelin.Ab obj20 = new Bradelin.Ab();
                    // The component receives the download path and the position file name and may
                    // set tcStockOutputFilename through ref. A second, separate library object is
                    // passed along with the shared one.
                    tbl_Bl = obj20.McxPriderenPosition(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan,
                        tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring,
                        tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward, szDownloadpath, ref tcStockOutputFilename,
                        tcPositionfile, objldclasslibrary, ObjLdclass);
                    P_Error = objldclasslibrary.gcErrormessage;
                    obj20.Dispose();
                    obj20 = null;

                    cFileToDownload = "PriderenPosition" + ldPositiondate.ToString("ddMMMyyyy");
                    // On OK, the text file at the download path plus the base name plus .txt is
                    // copied into tcFilePath, overwriting any file of the same name, and the base
                    // name is returned. On failure the branch falls through, and because the
                    // common tail leaves this option out, the method logs and returns null.
                    if (P_Error.Substring(0, 2) == "OK" && tcFilePath.Trim() != null)
                    {
                        string lcPositionfilename = System.IO.Path.GetFileName(szDownloadpath + cFileToDownload + ".txt");
                        string lcTargetdirectory = System.IO.Path.GetFullPath(tcFilePath);
                        string lcTargetfile = lcTargetdirectory + "\\" + lcPositionfilename;
                        File.Copy(szDownloadpath + cFileToDownload + ".txt", lcTargetfile, true);
                        return cFileToDownload;
                    }
                }

                // This branch reads ftpserverpath from the first row of general.systemsettings,
                // and the value stays empty when there is no row. getClientHolding then fills the
                // holding and collateral server file paths and the other ref outputs. The status
                // it leaves in P_Error is replaced by the first download's status.
                if (tcOptionName == "Client Holding Report")
                {
                    string lcServerdetails = "";
                    string lcHoldinginfo = default(string);
                    string lcHoldingstatus = default(string);
                    string lcHoldingfile = default(string);
                    string lcHoldingfilename = default(string);
                    string lcCollateralfile = default(string);
                    string lcCollateralfilename = default(string);
                    string lcHoldingremark = default(string);

                    DataTable tblServer = new DataTable();
                    tcqry = "select ftpserverpath from general.systemsettings";
                    DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    tblServer = objldclasslibrary.Ld_Datatable(tcqry);
                    if (tblServer != null && tblServer.Rows.Count > 0)
                    {
                        lcServerdetails = tblServer.Rows[0][0].ToString();
                    }

                    DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                    Ldcommon.ldclasslibrary ObjLdclass = new Ldcommon.ldclasslibrary();
                    Bradelin.Ab obj21 = new Bradelin.Ab();
                    obj21.getClientHolding(tnAngleselection, tnProductcontrol, tnEntirecompanies, tdPoadate, tnIgnorefirmnumber, tlMarginacrosscompanies,
                        tlPoastockacrosscompanies, tnListboxitem, tcSelectedFirmnumber, tlIgnoreprodr, tcExportdatafor, tnIgnoresales, tnVarmargin,
                        tnDealermaster, tnDealerFrontendcode, tcVersioncontrol, tnRegionsorting, tnEntirestock, tnTodelbenefit, tnHaircut, tnProductwise,
                        tnchkPoa, tcExchOperation, tcExchangecode, tcBooktype, tcGroupcode, lcServerdetails, ref lcHoldinginfo, ref lcHoldingstatus,
                        ref lcHoldingfile, ref lcHoldingfilename, ref lcCollateralfile, ref lcCollateralfilename, ref lcHoldingremark, objldclasslibrary, 5);
                    P_Error = objldclasslibrary.gcErrormessage;
                    obj21.Dispose();
                    obj21 = null;

                    string lcHoldingserverfile = lcHoldingfile;
                    string lcCollateralserverfile = lcCollateralfile;
                    if (tcFilePath.Trim() != null)
                    {
                        string lcServername = string.Empty;
                        string lcLocalpath = string.Empty;
                        string szDownloadpath = bllBase.getDownloadPath();
                        string lcHoldingname = "ClientHolding" + DateTime.Now.ToString("ddMMMyyyy") + ".txt";
                        string lcCollateralname = "ClientCollateral" + DateTime.Now.ToString("ddMMMyyyy") + ".txt";
                        string lcTargetdirectory = System.IO.Path.GetFullPath(tcFilePath);
                        string lcHoldingtarget = lcTargetdirectory + "\\" + lcHoldingname;
                        string lcCollateraltarget = lcTargetdirectory + "\\" + lcCollateralname;

                        // The holding file and then the collateral file are downloaded into the
                        // download path under names that carry the wall-clock date. Each download
                        // must return OK before the next step runs.
                        ftpservertransfer.WebRequestput.Serverfiledownload(lcServername, lcHoldingserverfile, tcFilePath, szDownloadpath + lcHoldingname, objldclasslibrary);
                        P_Error = objldclasslibrary.gcErrormessage;
                        if (P_Error.Substring(0, 2) != "OK")
                        {
                            return null;
                        }

                        DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                        ftpservertransfer.WebRequestput.Serverfiledownload(lcServername, lcCollateralserverfile, lcLocalpath, szDownloadpath + lcCollateralname, objldclasslibrary);
                        P_Error = objldclasslibrary.gcErrormessage;
                        if (P_Error.Substring(0, 2) != "OK")
                        {
                            return null;
                        }

                        // Both files are copied into tcFilePath, overwriting existing files. The
                        // returned base name is the holding name without its .txt extension.
                        File.Copy(szDownloadpath + lcHoldingname, lcHoldingtarget, true);
                        File.Copy(szDownloadpath + lcCollateralname, lcCollateraltarget, true);
                        cFileToDownload = System.IO.Path.GetFileNameWithoutExtension(lcHoldingname);
                        return cFileToDownload;
                    }
                }

                // Every report that has not already written its own files lands here. Trading
                // Statistics, Inactive client Report and MCX Prideren Position are left out because
                // they either write and return inside their branch or produce a text file instead
                // of a table.
                if ((P_Error.Substring(0, 2) == "OK") && (tcOptionName != "Trading Statistics") && (tcOptionName != "Inactive client Report")
                         && (tcOptionName != "MCX Prideren Position"))
                {
                    // The XML goes to the download path with the Scheduler_ prefix and the table
                    // name commondashboard, and the CSV is written without the prefix. The CSV
                    // call receives the tcFileName, tcSetFlag and tcDDFileName values that the
                    // branch set. CreateCSVFile's result replaces P_Error, but the base name is
                    // returned whatever it says.
                    string szDownloadpath = bllBase.getDownloadPath();
                    tbl_Bl.TableName = "commondashboard";
                    tbl_Bl.WriteXml(szDownloadpath + "Scheduler_" + cFileToDownload + ".xml");

                    P_Error = CreateCSVFile(tbl_Bl, tcFilePath, szDownloadpath + cFileToDownload + ".csv", tcFileName, tcSetFlag, tcDDFileName, "", "trade_type");
                    tbl_Bl = null;
                    return cFileToDownload;
                }

                // This line is reached when the status is not OK in the tail, or when one of the
                // three excluded options did not return inside its branch. The user id and the
                // data string are joined into one log field.
                WriteToErrorLog("Download File", "", P_Error, tcFirmnumber, tcUserid + tcDatastring);

                return null;
            }
            catch (Exception ex)
            {
                objldclasslibrary = null;
                // The exception message is placed in front of whatever status P_Error already
                // held, under the same 1006 label, and the stack trace is logged with it.
                P_Error = "risk info - 1006 " + ex.Message + P_Error;
                WriteToErrorLog("Download File", ex.StackTrace, P_Error, tcFirmnumber, tcUserid + tcDatastring);
                return null;
            }
            finally
            {
                // This runs on every exit, including the early null returns and the returns from
                // inside the branches.
                DBConnection.Kill(objldclasslibrary);
            }
        }

        /// <summary>
        /// The method returns the trimmed text when it parses as a 64-bit integer, and the literal
        /// NULL otherwise. TryParse accepts surrounding spaces and a sign, so " 12 " gives 12 and
        /// "-3" gives -3, while "12a", "1.5", empty text or null give NULL.
        /// </summary>
        private static string ToSqlNumber(string tcValue)
        {
            long lnValue;
            return long.TryParse(tcValue, out lnValue) ? tcValue.Trim() : "NULL";
        }

        /// <summary>
        /// The method doubles each single quote so the value can sit inside a quoted SQL literal;
        /// for example, a'b becomes a''b, and null becomes an empty string. The caller adds the
        /// surrounding quotes.
        /// </summary>
        private static string ToSqlText(string tcValue)
        {
            return tcValue == null ? "" : tcValue.Replace("'", "''");
        }

        #endregion
    }
}
