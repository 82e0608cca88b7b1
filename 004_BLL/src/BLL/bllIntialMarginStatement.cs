/*
 * Builds the data behind an initial margin statement: client pick lists, settlement and product
 * lookups, the on-screen grid, and exported, emailed or printed statement files. Every public
 * method creates a DAL object for the current user and turns the DataTable or DataSet it returns
 * into typed model lists through the Fill… and fnlod… mappers. The results are packed through
 * Compressor or ServerZip for the caller. The DataSet from Initialmargin is read by fixed table
 * position, 0 to 7, so the mappers, the packing order and the section flags all follow those
 * positions. The only shared state is the user object passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for the statement. Each call creates its own DAL instances, so no
    /// query result is kept between calls.
    /// </summary>
    public class bllIntialMarginStatement : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and handed to every DAL object and to the print object.
        /// getDosInitialmargin also copies its FinancialYear and CompanyName into that print
        /// object.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Stores the user without checking it. A null user only fails later, for example when
        /// getDosInitialmargin reads FinancialYear from it.
        /// </summary>
        public bllIntialMarginStatement(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Returns the client list for a picker, compressed. Only the start client name acts as a
        /// filter here. It is not sent to the query; an empty string goes in its place. Instead it
        /// is applied in memory as a prefix on each row's FIBSACCT. Example: "AB" keeps rows whose
        /// FIBSACCT starts with "AB". "Others" keeps rows starting with a digit 0–9. An empty name
        /// keeps every row. _StartClientCode and _EndClientCode do go to the query unchanged.
        /// </summary>
        public Model.clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Fostring, string _StartClientCode, string _EndClientCode, string _StartClientName, string _EndClientName, string _ClientFilter)
        {
            // Despite its name, this local holds the start client name; the prefix tests below use
            // it.
            string _StartClientCodeLocal = _StartClientName;

            // Replaced on every path below; the empty list itself is never returned.
            List<Model.getClientlisttable> getClien = new List<Model.getClientlisttable>();

            // The sixth argument, the start name, is passed as an empty string, so the query is
            // not narrowed by it. The end name and the other filters are passed as given.
            DataTable dataTableClient = new dalIntialMarginStatement(CurrUserObj).InitialMarginClientlist(_Angleselection, _Ordercriteria, _Fostring, _StartClientCode, _EndClientCode, "", _EndClientName, _ClientFilter);

            // Prefix filtering runs only when a name was given and rows came back. Otherwise the
            // else branch maps whatever arrived. That is null when the DAL gave no table, because
            // FillAccounts returns null for a null table.
            if (!string.IsNullOrEmpty(_StartClientCodeLocal) && dataTableClient != null && dataTableClient.Rows.Count > 0)
            {
                // "Others" is a reserved value, not a literal prefix. Any other value is matched
                // with the string overload of StartsWith, which is culture-sensitive and
                // case-sensitive, so "ab" does not match "ABC LTD".
                if (!_StartClientCodeLocal.Equals("Others"))
                    getClien = FillAccounts(dataTableClient).Where(t => t.FIBSACCT.StartsWith(_StartClientCodeLocal)).ToList();
                else {
                    // Ten StartsWith checks, one per digit. A FIBSACCT that starts with a letter,
                    // space or symbol is dropped. Example: "12 STAR" is kept and "ALPHA" is
                    // dropped.
                    getClien = FillAccounts(dataTableClient).Where(t => t.FIBSACCT.StartsWith("0")
                    || t.FIBSACCT.StartsWith("1")
                    || t.FIBSACCT.StartsWith("2")
                    || t.FIBSACCT.StartsWith("3")
                    || t.FIBSACCT.StartsWith("4")
                    || t.FIBSACCT.StartsWith("5")
                    || t.FIBSACCT.StartsWith("6")
                    || t.FIBSACCT.StartsWith("7")
                    || t.FIBSACCT.StartsWith("8")
                    || t.FIBSACCT.StartsWith("9")).ToList();
                }
            }
            else
            {
                // No name given, or no rows: every mapped row is returned unfiltered, or null when
                // the table was null.
                getClien = FillAccounts(dataTableClient);
            }

            // The same Compressor.Execute arguments are used by every compressed result in this
            // class.
            return Compressor.Execute(getClien, true, false, "");

        }

        #region Angle 3143

        /// <summary>
        /// Maps a client or scrip table to getClientlisttable rows and tolerates many table shapes.
        /// Each field is read only if its column exists; otherwise it gets an empty string, or 0
        /// for TOTALRECORDS. OOWNCODE falls back to cScripcode, and FIBSACCT falls back from
        /// CLIENTNAME to cScripname. A null table returns null rather than an empty list; an empty
        /// table returns an empty list.
        /// </summary>
        public List<Model.getClientlisttable> FillAccounts(DataTable vDataTable)
        {
            // Stays null when vDataTable is null. getClientList and the print branch pass that
            // result on as it is.
            List<Model.getClientlisttable> vReturnObj = null;
            try
            {
                // RECORDNUMBER is the 1-based position of the row in the source table, from
                // Rows.IndexOf(dr) + 1: the first row gives 1, the tenth gives 10. It reflects
                // table order, not the later prefix filter in getClientList. After filtering, the
                // kept numbers can therefore have gaps, such as 1, 4, 7. Column presence is
                // checked again for every row, and the result is the same for all rows of one
                // table.
                if (vDataTable != null)
                    vReturnObj = vDataTable.Rows.Cast<DataRow>().Select(dr => new Model.getClientlisttable
                    {
                        OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(dr["OOWNCODE"], true) : vDataTable.Columns.Contains("cScripcode") ? bllBase.StringWithoutTrim(dr["cScripcode"], true) : string.Empty,
                        FIBSACCT = vDataTable.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(dr["CLIENTNAME"], true) : vDataTable.Columns.Contains("cScripname") ? bllBase.StringWithoutTrim(dr["cScripname"], true) : string.Empty,
                        BRCODE = vDataTable.Columns.Contains("BRANCHCODE") ? bllBase.String(dr["BRANCHCODE"], true) : "",
                        CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"], true) : "",
                        FIBSTYPE = vDataTable.Columns.Contains("FIBSTYPE") ? bllBase.String(dr["FIBSTYPE"], true) : "",
                        CODE = vDataTable.Columns.Contains("CODE") ? bllBase.String(dr["CODE"], true) : "",
                        FAMILY = vDataTable.Columns.Contains("FAMILY") ? bllBase.String(dr["FAMILY"], true) : "",
                        SUBCODE = vDataTable.Columns.Contains("SUBCODE") ? bllBase.String(dr["SUBCODE"], true) : "",
                        GROUPCODE = vDataTable.Columns.Contains("GROUPCODE") ? bllBase.String(dr["GROUPCODE"], true) : "",
                        SUBFAMILY = vDataTable.Columns.Contains("SUBFAMILY") ? bllBase.String(dr["SUBFAMILY"], true) : "",
                        CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(dr["CINTRODUCERCODE"], true) : "",
                        CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"], true) : "",
                        DEALERCODE = vDataTable.Columns.Contains("DEALERCODE") ? bllBase.String(dr["DEALERCODE"], true) : "",
                        TOTALRECORDS = vDataTable.Columns.Contains("TOTAL_RECORDS") ? bllBase.Int64(dr["TOTAL_RECORDS"]) : 0,
                        TOMailAddress = vDataTable.Columns.Contains("TOMailAddress") ? bllBase.String(dr["TOMailAddress"], true) : "",
                        CCMailAddress = vDataTable.Columns.Contains("CCMailAddress") ? bllBase.String(dr["CCMailAddress"], true) : "",
                        BCCMailAddress = vDataTable.Columns.Contains("BCCMailAddress") ? bllBase.String(dr["BCCMailAddress"], true) : "",
                        Address1 = vDataTable.Columns.Contains("ADDRESS1") ? bllBase.String(dr["ADDRESS1"], true) : "",
                        Address2 = vDataTable.Columns.Contains("ADDRESS2") ? bllBase.String(dr["ADDRESS2"], true) : "",
                        Address3 = vDataTable.Columns.Contains("ADDRESS3") ? bllBase.String(dr["ADDRESS3"], true) : "",
                        CityName = vDataTable.Columns.Contains("CITYNAME") ? bllBase.String(dr["CITYNAME"], true) : "",
                        PinCode = vDataTable.Columns.Contains("PINCODE") ? bllBase.String(dr["PINCODE"], true) : "",
                        State = vDataTable.Columns.Contains("STATE") ? bllBase.String(dr["STATE"], true) : "",
                        Country = vDataTable.Columns.Contains("COUNTRY") ? bllBase.String(dr["COUNTRY"], true) : "",
                        RECORDNUMBER = vDataTable.Rows.IndexOf(dr) + 1
                    }).ToList();
            }
            catch (Exception)
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                // Nothing is logged or changed, and the same pattern repeats in every mapper
                // below.
                throw;
            }
            // Either the mapped list or null; never a partly filled list, since any failure inside
            // the Select leaves by the rethrow.
            return vReturnObj;
        }


        /// <summary>
        /// Fetches settlement groups for the transaction date and the product master, and returns
        /// both as one compressed container. The settlement list is packed first and the product
        /// list second. A caller that unpacks by position depends on that order.
        /// </summary>
        public Model.clsZipFile getExchProductDetails(DateTime tdTransactiondate)
        {
            // Reused for both DAL results; the settlement table is mapped before the variable is
            // overwritten by the product query.
            DataTable dataTable = null;

            // The same mode value, 0, is passed to both DAL calls.
            int anMode = 0;
            
            // nFlag is reused: 9 for the settlement call, then reset to 1 before the product call.
            int nFlag = 9;
            // These three empty strings are passed unchanged to GetProductMaster.
            string lcOptionName = string.Empty;
            string cCode = string.Empty;
            string cName = string.Empty;

            // Both code arguments are empty and the numeric argument is 0. The returned rows go
            // through FillSettlement, which keeps only GROUPCODE "ALL".
            dataTable = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(anMode, nFlag, string.Empty, string.Empty, 0, tdTransactiondate, true);
            // Mapped at once, because dataTable is reassigned by the next query.
            List<Model.getSettlementMaster> lstSettle = FillSettlement(dataTable);

            nFlag = 1;
            // Product rows are mapped by the shared bllCommon.FillGetProductMasterSC rather than
            // by a mapper in this class.
            dataTable = new dalLDClassLibrary(CurrUserObj).GetProductMaster(nFlag, anMode, lcOptionName, cCode, cName);
            List<Model.GetProductMaster> lstProduct = bllCommon.FillGetProductMasterSC(dataTable);

            List<Model.ListContainer> VList = new List<Model.ListContainer>();
            // ExeByte serialises each list, and AddCollection receives the byte arrays in this
            // array order: settlement, then product.
            VList = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(lstSettle),
                Compressor.ExeByte(lstProduct)
            });

            // Compresses the container list with the same arguments as every other compressed
            // result here.
            return Compressor.Execute(VList, true, false, "");

        }

        /// <summary>
        /// Maps settlement rows and keeps only those whose GROUPCODE equals "ALL" exactly, using a
        /// case-sensitive ==. Every listed column must exist, since each is read through the row
        /// indexer, which throws ArgumentException for a missing column. NSelect is true on every
        /// row. VALLAN and two date fields become strings through default ToString, so their text
        /// follows the current culture. PAYOUT_DATE_Str alone uses the fixed pattern dd/MM/yyyy;
        /// the fifth day of the third month gives "05/03/" followed by the four-digit year.
        /// </summary>
        public static List<Model.getSettlementMaster> FillSettlement(DataTable vDataTable)
        {
            // A null vDataTable makes the Rows access throw NullReferenceException, which the
            // catch rethrows; unlike FillAccounts, there is no null guard.
            List<Model.getSettlementMaster> vReturnObj = null;
            try
            {
                // The GROUPCODE filter runs only after every row has been built. Conversions
                // therefore run for non-"ALL" rows too. A DBNull PAYOUT_DATE_S on any row makes
                // Convert.ToDateTime throw InvalidCastException, even if that row would have been
                // filtered out.
                vReturnObj = vDataTable.Rows.Cast<DataRow>().Select(dr => new Model.getSettlementMaster
                {
                    EXCHCODE = bllBase.String(dr["EXCHCODE"], true),
                    GROUPCODE = bllBase.String(dr["GROUPCODE"], true),
                    VALLAN = bllBase.Int32(dr["VALLAN"]).ToString(),
                    OPERATION = bllBase.String(dr["OPERATION"], true),
                    GROUPNAME = bllBase.String(dr["GROUPNAME"], true),
                    NSelect = true,
                    SEGMENTPERMITTED = bllBase.String(dr["SEGMENTPERMITTED"], true),
                    OP_DATE = bllBase.DateTime(dr["OP_DATE"]).ToString(),
                    PAYOUT_DATE_S = bllBase.DateTime(dr["PAYOUT_DATE_S"]).ToString(),
                    PAYOUT_DATE_Str = Convert.ToDateTime(dr["PAYOUT_DATE_S"]).ToString("dd/MM/yyyy"),
                }).ToList().Where(a => a.GROUPCODE == "ALL").ToList();
            }
            catch (Exception)
            {
                // The rethrow keeps the original exception type, so a conversion failure reaches
                // the caller unchanged.
                throw;
            }
            // An empty table, or a table with no "ALL" rows, gives an empty list.
            return vReturnObj;
        }

        #endregion 3143

        /// <summary>
        /// Main statement export. It loads the eight-table margin DataSet and the client list,
        /// empties the sections the caller switched off, and appends the client list as table 8,
        /// "tmpgrid". Then it branches on tnFileType. Type 2 writes the whole DataSet as XML with
        /// schema to a .xls path. Type 4 does the same and also builds a pending email log. Any
        /// other value prints a text statement through DosIntialMarginStat and returns it zipped.
        /// For 2 and 4, the path comes back through p_OutputType and the compressed result holds
        /// the email log list, which is empty for 2.
        /// </summary>
        public Model.clsZipFile getDosInitialmargin(Model.InitialMarginParam tcInitialMarginParam, string tcfilename, int tncopies, int tnFileType, string OptionTyp, out string p_OutputType, int nAccessFrom = 1)
        {
            // Stays empty for the print branch, which returns before reaching the final
            // assignment.
            string lcpath = string.Empty;
            // Replaced by the DAL result on the next statement; the initial empty DataSet is
            // discarded.
            DataSet loInitialMarStat = new DataSet();
            // Filled only when tnFileType is 4, so an Excel export returns an empty log list in
            // its container.
            List<Model.EmailLogGrid> lstEmailLog = new List<Model.EmailLogGrid>();
            
            // Statement sections arrive as tables 0 to 7. Later code reads them as: 0 position, 1
            // net outstanding, 2 collateral, 3 collateral shares, 4 transactions, 5 scrip span, 6
            // bull/bear, 7 span utilisation.
            loInitialMarStat = new dalIntialMarginStatement(CurrUserObj).Initialmargin(tcInitialMarginParam);
            // The client list uses mode 1 and empty order criteria. It takes the settlement,
            // client range and client filter values from the same parameter object as the
            // statement query.
            DataTable dataTable = new dalIntialMarginStatement(CurrUserObj).InitialMarginClientlist(1, "", tcInitialMarginParam.tcFosettlementfilter, tcInitialMarginParam.tcStartclientcode, tcInitialMarginParam.tcEndclientcode, tcInitialMarginParam.tcStartclientname, tcInitialMarginParam.tcEndclientname, tcInitialMarginParam.tcClientfilter);
            
            // Orders the default view of table 3 by cScripname. This is a view setting; the Rows
            // collection keeps the order the query returned.
            loInitialMarStat.Tables[3].DefaultView.Sort = "cScripname";

            // Switched-off sections are emptied with Clear rather than removed, so every table
            // keeps its index and the client table below still lands at position 8. Only a flag of
            // exactly 0 clears. Mapping is as follows: NPrintSripSpan → table 5, NPrintTrans → 4,
            // NPrintNetOSSumm → 1, NPrintBullBear → 6.
            if (tcInitialMarginParam.NPrintSripSpan.Equals(0))
                loInitialMarStat.Tables[5].Clear();

            if (tcInitialMarginParam.NPrintTrans.Equals(0))
                loInitialMarStat.Tables[4].Clear();
            if (tcInitialMarginParam.NPrintNetOSSumm.Equals(0))
                loInitialMarStat.Tables[1].Clear();
            // Tables 0, 2, 3 and 7 have no flag and are never cleared.
            if (tcInitialMarginParam.NPrintBullBear.Equals(0))
                loInitialMarStat.Tables[6].Clear();

            // The view wraps the client list. Without a filter it passes every row through to
            // ToTable.
            DataView ldvClientList = new DataView(dataTable);
            // Filtering happens only when rows exist and UDSSelect is not empty. UDSSelect is
            // inserted as it stands into a DataView IN expression, so it must already be a
            // comma-separated list of quoted values. Example: "'C001','C002'" becomes OOWNCODE IN
            // ('C001','C002'), and only those two clients reach tmpgrid.
            if (dataTable != null && dataTable.Rows.Count > 0 && !string.IsNullOrEmpty(tcInitialMarginParam.UDSSelect))
                ldvClientList.RowFilter = "OOWNCODE IN (" + tcInitialMarginParam.UDSSelect + ")";

            // ToTable copies only the rows that pass the filter into a new table named "tmpgrid",
            // which is appended after the statement tables.
            loInitialMarStat.Tables.Add(ldvClientList.ToTable("tmpgrid").Copy());

            // Renames whatever sits at index 8. That is the appended client table only when
            // Initialmargin returned exactly eight tables.
            loInitialMarStat.Tables[8].TableName = "tmpgrid";

            if (loInitialMarStat != null)
            {
                // Only the values 2 and 4 take the file-writing branches; every other tnFileType,
                // including 0, 1 and 3, goes to the print branch.
                if (tnFileType == 2)
                {
                    // Export To Excel
                    string lcOptionName = "Initial Margin Statement";
                    // Both logging branches use log option 859; only the option name differs:
                    // "Initial Margin Statement" here and "Sms" in the print branch.
                    short lnLogOption = 859;

                    // Records the option use before the file is written, so the history entry
                    // exists even if WriteXml later fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(ProTrader.BLLXMLProcedures.MainBoolean, lcOptionName, lnLogOption, ProTrader.BLLXMLProcedures.ExcelText, "", "", 0, true, 1);

                    // Write String
                    lcpath = (bllBase.getDownloadPath("", false)) + bllBase.getFileName() + ".xls";

                    // Writes every table with its schema, including tmpgrid and the cleared
                    // sections as empty tables. The content is XML, even though the path ends in
                    // .xls.
                    loInitialMarStat.WriteXml(lcpath, XmlWriteMode.WriteSchema);
                    // The caller receives the file path here. The compressed return value below
                    // carries only the empty email log.
                    p_OutputType = lcpath;
                }
                else if (tnFileType == 4)
                {
                    // Email Files
                    lstEmailLog = fnEmailStatusSC(loInitialMarStat.Tables[8], "InitialMarginStatement");
                    // Write String
                    lcpath = (bllBase.getDownloadPath("", false)) + bllBase.getFileName() + ".xls";
                    // The same file is written as in the Excel branch, so an email run also yields
                    // a full XML copy of the DataSet at a fresh path.
                    loInitialMarStat.WriteXml(lcpath, XmlWriteMode.WriteSchema);
                    // The path is returned alongside the compressed email log list built above.
                    p_OutputType = lcpath;
                }
                else
                {
                    // Export To Dos
                    string lcOptionName = "Sms";
                    // This option name is logged for every print type, including 0 ("Initial
                    // Margin Statement") and 1 ("Email").
                    short lnLogOption = 859;

                    // Apart from the option name, this call is identical to the Excel branch.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(ProTrader.BLLXMLProcedures.MainBoolean, lcOptionName, lnLogOption, ProTrader.BLLXMLProcedures.ExcelText, "", "", 0, true, 1);

                    // Write String
                    List<Model.getClientlisttable> lstClient = FillAccounts(loInitialMarStat.Tables[8]);
                    // Client rows come from tmpgrid, so the filtered client list decides who is
                    // printed. Tables 0, 2, 7 and 3 are always mapped. The four optional sections
                    // start as empty lists and are mapped only when their flag is exactly 1.
                    List<Model.modIntialMargStatPosition> lstModIntialmargstat = fnlodIntialMargStatPosition(loInitialMarStat.Tables[0]);
                    List<Model.modIntialMargStatColl> lstModColl = fnlodIntialMargStatColl(loInitialMarStat.Tables[2]);
                    List<Model.modSpanUtiSC> lstSpanUti = fnlodmodSpanUtiSC(loInitialMarStat.Tables[7]);
                    List<Model.modIntialMargStatCollShare> lstModAllocate = fnlodIntialMargStatCollShare(loInitialMarStat.Tables[3]);
                    // Remains an empty list when NPrintSripSpan is not 1, and the printer receives
                    // that empty list.
                    List<Model.modIntialMarginStatement> lstinitmargstmt = new List<Model.modIntialMarginStatement>();

                    // A flag other than 0 or 1 leaves its table uncleared and unmapped, so the
                    // printer still gets an empty list for that section.
                    if (tcInitialMarginParam.NPrintSripSpan.Equals(1))
                        lstinitmargstmt = fnlodIntialMarginStatement(loInitialMarStat.Tables[5]);
                        
                    List<Model.modIntialMargStatTransaction> lstTransactiondet = new List<Model.modIntialMargStatTransaction>();
                    if (tcInitialMarginParam.NPrintTrans.Equals(1))
                        lstTransactiondet = fnlodIntialMargStatTransaction(loInitialMarStat.Tables[4]);

                    List<Model.modIntialMargStatOsDetails> lstOsDetail = new List<Model.modIntialMargStatOsDetails>();
                    if (tcInitialMarginParam.NPrintNetOSSumm.Equals(1))
                        lstOsDetail = fnlodIntialMargStatOsDetails(loInitialMarStat.Tables[1]);

                    List<Model.modBullbearSC> lstBullBear = new List<Model.modBullbearSC>();
                    if (tcInitialMarginParam.NPrintBullBear.Equals(1))
                        lstBullBear = fnloBullBear(loInitialMarStat.Tables[6]);

                    // The print object is built with the same user as this class.
                    DosIntialMarginStat loIML = new DosIntialMarginStat(CurrUserObj);

                    // The report title follows tnFileType: 0 → "Initial Margin Statement", 1 →
                    // "Email", 3 → "SMS". Any other value reaching this branch, such as 5, leaves
                    // it empty.
                    loIML.tcReportselect = tnFileType == 0 ? "Initial Margin Statement" : tnFileType == 1 ? "Email" : tnFileType == 3 ? "SMS" : string.Empty;
                    loIML.gcFinancialyear = CurrUserObj.FinancialYear;
                    // The output name comes from tcfilename. Example: "" gives
                    // "InitMargStatOutput" and "ABC" gives "ABCOut". A null name is not equal to
                    // string.Empty and concatenates as empty, so it gives "Out".
                    loIML.tcOutputfile = tcfilename == string.Empty ? "InitMargStatOutput" : tcfilename + "Out";
                    // The copy count is passed through unchanged.
                    loIML.tnTotcopies = tncopies;
                    loIML.gcFirmname = CurrUserObj.CompanyName;
                    // Converts tdTransactiondate, whatever form it holds in the parameter object,
                    // to a DateTime start date.
                    loIML.tdStartdate = Convert.ToDateTime(tcInitialMarginParam.tdTransactiondate);
                    loIML.tcExchangecode = tcInitialMarginParam.tcExchangecode;

                    // PrintBody receives the nine lists in a fixed positional order, followed by
                    // the page-break setting passed straight through from the parameter.
                    loIML.PrintBody(lstClient, lstModIntialmargstat, lstModColl, lstSpanUti, lstModAllocate, lstinitmargstmt, lstTransactiondet, lstOsDetail, lstBullBear, tcInitialMarginParam.NPAGEBREAK);
                    // The out parameter must be assigned before returning; the print branch
                    // reports no path because its output travels in the zip.
                    p_OutputType = string.Empty;
                    // fnZipData is given the same tcOutputfile name that was set on loIML before
                    // PrintBody ran.
                    return ServerZip.fnZipData(loIML.tcOutputfile);
                }
            }

            // Reached only for file types 2 and 4. The container holds one list: the email log,
            // which is empty for type 2.
            List<Model.ListContainer> VList = new List<Model.ListContainer>();
            VList = Compressor.AddCollection(new byte[][] {
                                Compressor.ExeByte(lstEmailLog),
            });

            // Reassigns the path already set inside the branch. lcpath stays empty only if neither
            // branch ran, which cannot happen here because the print branch returns.
            p_OutputType = lcpath;

            return Compressor.Execute(VList, true, false, "");
        }

        /// <summary>
        /// Wraps the string returned by the DAL as ZipName on a new clsZipFile. No other field is
        /// set, and an empty string is passed as the last DAL argument.
        /// </summary>
        public Model.clsZipFile GetMarginStatDatFiles(Model.InitialMarginParam tcInitialMarginParam, string tcFileLocation, DateTime trasdt)
        {
            Model.clsZipFile mclsZipFile = new Model.clsZipFile();
            mclsZipFile.ZipName = new dalIntialMarginStatement(CurrUserObj).GetMarginStatDatFiles(tcInitialMarginParam, tcFileLocation, trasdt, "");
            return mclsZipFile;
        }

        /// <summary>
        /// Builds a parameter object holding only the five filter fields; every other field keeps
        /// its default value. It then returns the DAL string directly, without a clsZipFile
        /// wrapper.
        /// </summary>
        public string GetInitialStmtDatFiles(string tcFosettlementfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcFileLocation, DateTime trasdt)
        {
            return new dalIntialMarginStatement(CurrUserObj).GetMarginStatDatFiles(new Model.InitialMarginParam { tcFosettlementfilter = tcFosettlementfilter, tcStartclientcode = tcStartclientcode, tcEndclientcode = tcEndclientcode, tcStartclientname = tcStartclientname, tcEndclientname = tcEndclientname }, tcFileLocation, trasdt, "");
        }

        /// <summary>
        /// Feeds the on-screen grid. Unlike getDosInitialmargin, it maps all eight tables whatever
        /// the print flags say, and it does not load or append the client list. The lists are
        /// packed in table-index order, so position i in the container is table i.
        /// </summary>
        public Model.clsZipFile LoadIntiakMarginGrid(Model.InitialMarginParam tcInitialMarginParam)
        {            
            // Replaced by the DAL result on the next statement.
            DataSet dataSetInitialmarginstat = new DataSet();

            dataSetInitialmarginstat = new dalIntialMarginStatement(CurrUserObj).Initialmargin(tcInitialMarginParam);
            
            // Every list is created empty and then replaced by its mapper's result, which is never
            // null for a present table.
            List<Model.modIntialMargStatPosition> initialmPositionData = new List<Model.modIntialMargStatPosition>();
            List<Model.modIntialMargStatCollShare> lstmodIntialMargStatCollShare = new List<Model.modIntialMargStatCollShare>();
            List<Model.modIntialMargStatTransaction> lstmodIntialMargStatTransaction = new List<Model.modIntialMargStatTransaction>();
            List<Model.modIntialMargStatColl> lstmodIntialMargStatColl = new List<Model.modIntialMargStatColl>();
            List<Model.modIntialMargStatOsDetails> lstmodIntialMargStatOsDetails = new List<Model.modIntialMargStatOsDetails>();
            List<Model.modIntialMarginStatement> lstmodIntialMarginStatement = new List<Model.modIntialMarginStatement>();
            List<Model.modBullbearSC> lstmodBullbearSC = new List<Model.modBullbearSC>();
            List<Model.modSpanUtiSC> lstmodpectutilizationSC = new List<Model.modSpanUtiSC>();

            // Each mapper needs its table to exist at that index. A DataSet with fewer than eight
            // tables makes the index access throw before anything is packed.
            initialmPositionData = fnlodIntialMargStatPosition(dataSetInitialmarginstat.Tables[0]);
            lstmodIntialMargStatOsDetails = fnlodIntialMargStatOsDetails(dataSetInitialmarginstat.Tables[1]);
            lstmodIntialMargStatColl = fnlodIntialMargStatColl(dataSetInitialmarginstat.Tables[2]);
            lstmodIntialMargStatCollShare = fnlodIntialMargStatCollShare(dataSetInitialmarginstat.Tables[3]);
            lstmodIntialMargStatTransaction = fnlodIntialMargStatTransaction(dataSetInitialmarginstat.Tables[4]);            
            lstmodIntialMarginStatement = fnlodIntialMarginStatement(dataSetInitialmarginstat.Tables[5]);
            lstmodBullbearSC = fnloBullBear(dataSetInitialmarginstat.Tables[6]);
            lstmodpectutilizationSC = fnlodmodSpanUtiSC(dataSetInitialmarginstat.Tables[7]);

            List<Model.ListContainer> VList = new List<Model.ListContainer>();
            // The order here must stay aligned with the table indexes above: position, net
            // outstanding, collateral, collateral shares, transactions, scrip span, bull/bear,
            // span utilisation.
            VList = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(initialmPositionData),
                Compressor.ExeByte(lstmodIntialMargStatOsDetails),
                Compressor.ExeByte(lstmodIntialMargStatColl),
                Compressor.ExeByte(lstmodIntialMargStatCollShare),
                Compressor.ExeByte(lstmodIntialMargStatTransaction),
                Compressor.ExeByte(lstmodIntialMarginStatement),
                Compressor.ExeByte(lstmodBullbearSC),
                Compressor.ExeByte(lstmodpectutilizationSC)
            
            });

            // Compresses the eight-list container with the shared arguments.
            return Compressor.Execute(VList, true, false, "");
        }

        /// <summary>
        /// Builds one email log row per table row, each marked "P" and tagged with the option name,
        /// which defaults to "Finance". CCLIENTCODE reads the OOWNCODE column, so the table must be
        /// shaped like the client list. getDosInitialmargin passes tmpgrid here with
        /// "InitialMarginStatement". A null table throws NullReferenceException, which is rethrown.
        /// </summary>
        public List<Model.EmailLogGrid> fnEmailStatusSC(DataTable dataTable, string lcOptionName = "Finance")
        {
            List<Model.EmailLogGrid> lstEmailLog = new List<Model.EmailLogGrid>();
            try
            {
               lstEmailLog = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.EmailLogGrid
                {
                    CCLIENTCODE = BLLConverter.GetString(dr, "OOWNCODE"),
                    CCLIENTNAME = BLLConverter.GetString(dr, "CLIENTNAME"),
                    CBRANCHCODE = BLLConverter.GetString(dr, "BRANCHCODE"),
                    CSENDSTATUS = "P",
                    OptionName = lcOptionName
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstEmailLog;
        }

        /// <summary>
        /// Maps table 7, span utilisation, into one row per source row. Codes are read as strings
        /// and the six amounts as doubles through BLLConverter.
        /// </summary>
        public List<Model.modSpanUtiSC> fnlodmodSpanUtiSC(DataTable dataTable)
        {
            List<Model.modSpanUtiSC> lstSpanUti = new List<Model.modSpanUtiSC>();
            try
            {
                // Field order in the initializer has no effect on output; each property reads its
                // own column by name.
                lstSpanUti = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.modSpanUtiSC
                {
                    CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                    CEXCHCODE = BLLConverter.GetString(dr, "CEXCHCODE"),
                    NMARGINAMOUNT = BLLConverter.GetDouble(dr, "NMARGINAMOUNT"),
                    NSPANMARGIN = BLLConverter.GetDouble(dr, "NSPANMARGIN"),
                    NSPANREQUIREMENT = BLLConverter.GetDouble(dr, "NSPANREQUIREMENT"),
                    NTOTALCOLLATERAL = BLLConverter.GetDouble(dr, "NTOTALCOLLATERAL"),
                    NFINAMT = BLLConverter.GetDouble(dr, "NFINAMT"),
                    NNETFINBALANCE = BLLConverter.GetDouble(dr, "NNETFINBALANCE"),
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstSpanUti;
        }

        /// <summary>
        /// Maps table 6, bull/bear positions: strings and doubles through BLLConverter. The four
        /// lot counts are read through the row indexer and bllBase.Int64. The indexer throws
        /// ArgumentException when a column is missing, so nBearOptLot, nBullFutLot, nBearFutLot and
        /// nBullOptLot must be present in the result.
        /// </summary>
        public List<Model.modBullbearSC> fnloBullBear(DataTable dataTable)
        {
            List<Model.modBullbearSC> lstmodBullbearSC = new List<Model.modBullbearSC>();
            try
            {
                lstmodBullbearSC = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.modBullbearSC
                {
                    CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                    CBOOKTYPE= BLLConverter.GetString(dr, "CBOOKTYPE"),
                    CBOOKTYPECODE= BLLConverter.GetString(dr, "CBOOKTYPECODE"),
                    CBRANCHCODE= BLLConverter.GetString(dr, "CBRANCHCODE"),
                    CCLIENTNAME= BLLConverter.GetString(dr, "CCLIENTNAME"),
                    CDEALERCODE= BLLConverter.GetString(dr, "CDEALERCODE"),
                    CEXCHCODE= BLLConverter.GetString(dr, "CEXCHCODE"),
                    CFAMILY= BLLConverter.GetString(dr, "CFAMILY"),
                    CINSTRUTYP= BLLConverter.GetString(dr, "CINSTRUTYP"),
                    CINTRODUCERCODE= BLLConverter.GetString(dr, "CINTRODUCERCODE"),                    
                    COPERATION= BLLConverter.GetString(dr, "COPERATION"),                    
                    CRELATIONSHIPCODE= BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                    CSUBCODE= BLLConverter.GetString(dr, "CSUBCODE"),
                    CSUBFAMILY= BLLConverter.GetString(dr, "CSUBFAMILY"),
                    CTEAMLEADER= BLLConverter.GetString(dr, "CTEAMLEADER"),
                    CTERMCODE= BLLConverter.GetString(dr, "CTERMCODE"),
                    CUNDERLYING= BLLConverter.GetString(dr, "CUNDERLYING"),
                    CUNITOFMEASUREMENT= BLLConverter.GetString(dr, "CUNITOFMEASUREMENT"),
                    CUNITOFTRADING= BLLConverter.GetString(dr, "CUNITOFTRADING"),
                    NBASEUNIT= BLLConverter.GetDouble(dr, "NBASEUNIT"),
                    NBULLOPTPOSITION= BLLConverter.GetDouble(dr, "NBULLOPTPOSITION"),
                    NGENERALDENOMINATOR= BLLConverter.GetDouble(dr, "NGENERALDENOMINATOR"),
                    NBULLFUTPOSITION= BLLConverter.GetDouble(dr, "NBULLFUTPOSITION"),
                    NBEAROPTPOSITION= BLLConverter.GetDouble(dr, "NBEAROPTPOSITION"),
                    NBEARFUTPOSITION= BLLConverter.GetDouble(dr, "NBEARFUTPOSITION"),
                    NPRICEDENOMINATOR = BLLConverter.GetDouble(dr, "NPRICEDENOMINATOR"),
                    NGENERALNUMERATOR = BLLConverter.GetDouble(dr, "NGENERALNUMERATOR"),
                    NPRICENUMERATOR = BLLConverter.GetDouble(dr, "NPRICENUMERATOR"),
                    NTRADEABLELOT = BLLConverter.GetDouble(dr, "NTRADEABLELOT"),
                    NVALLAN = BLLConverter.GetDouble(dr, "NVALLAN"), nBearOptLot = bllBase.Int64(dr["nBearOptLot"]), nBullFutLot = bllBase.Int64(dr["nBullFutLot"]), nBearFutLot = bllBase.Int64(dr["nBearFutLot"]), nBullOptLot = bllBase.Int64(dr["nBullOptLot"]),
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstmodBullbearSC;
        }

        /// <summary>
        /// Maps table 5, scrip-wise span. Each row carries current and previous span, MVM and total
        /// margins plus their differences, all read as stored. No arithmetic is done here, so
        /// ntotaldifference is whatever the query supplied.
        /// </summary>
        public List<Model.modIntialMarginStatement> fnlodIntialMarginStatement(DataTable dataTable)
        {
            List <Model.modIntialMarginStatement> lstmodIntialMarginStatement = new List<Model.modIntialMarginStatement>();
            try
            {
                lstmodIntialMarginStatement = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.modIntialMarginStatement
                {
                        cclientcode = BLLConverter.GetString(dr, "cclientcode"),
                        cclientname = BLLConverter.GetString(dr,"cclientname"),
                        cscripcode = BLLConverter.GetString(dr, "cscripcode"),
                        cexchcode = BLLConverter.GetString(dr,"cexchcode"),
                        cshortscrip = BLLConverter.GetString(dr, "cshortscrip"),
                        nspanmargin = BLLConverter.GetDouble(dr, "nspanmargin"),
                        nmvmmargin = BLLConverter.GetDouble(dr, "nmvmmargin"),
                        nprevspanmargin = BLLConverter.GetDouble(dr, "nprevspanmargin"),
                        nprevmvmmargin = BLLConverter.GetDouble(dr, "nprevmvmmargin"),
                        ntotalmargin = BLLConverter.GetDouble(dr, "ntotalmargin"),
                        nprevtotalmargin = BLLConverter.GetDouble(dr, "nprevtotalmargin"),
                        nspandifference = BLLConverter.GetDouble(dr, "nspandifference"),
                        nmvmdifference = BLLConverter.GetDouble(dr, "nmvmdifference"),
                        ntotaldifference = BLLConverter.GetDouble(dr, "ntotaldifference"),
                        CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                        cNseseries = BLLConverter.GetString(dr, "cNseseries"),
                        cNseSymbol = BLLConverter.GetString(dr, "cNseSymbol"),
                        cBsecode = BLLConverter.GetString(dr, "cBsecode")
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstmodIntialMarginStatement;
        }

        /// <summary>
        /// Maps table 4, transaction detail. dExpirydate uses the nullable reader, so a missing
        /// expiry stays null; dDtoftran uses the non-nullable reader. nLot is read through the row
        /// indexer and bllBase.Int64, so that column must exist. Every other field goes through
        /// BLLConverter by column name.
        /// </summary>
        public List<Model.modIntialMargStatTransaction> fnlodIntialMargStatTransaction(DataTable dataTable)
        {
            List<Model.modIntialMargStatTransaction> lstmodIntialMargStatTransaction = new List<Model.modIntialMargStatTransaction>();
            try
            {
                lstmodIntialMargStatTransaction = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.modIntialMargStatTransaction
                {
                    cClientcode = BLLConverter.GetString(dr, "cClientcode"),
                    cClientname = BLLConverter.GetString(dr, "cClientname"),
                    cTermcode = BLLConverter.GetString(dr, "cTermcode"),
                    cFamily = BLLConverter.GetString(dr, "cFamily"),
                    cSubcode = BLLConverter.GetString(dr, "cSubcode"),
                    cBranchcode = BLLConverter.GetString(dr, "cBranchcode"),
                    cSubfamily = BLLConverter.GetString(dr, "cSubfamily"),
                    cDealercode = BLLConverter.GetString(dr, "cDealercode"),
                    cTeamleader = BLLConverter.GetString(dr, "cTeamleader"),
                    cIntroducercode = BLLConverter.GetString(dr, "cIntroducercode"),
                    cRelationshipcode = BLLConverter.GetString(dr, "cRelationshipcode"),
                    cScripcode = BLLConverter.GetString(dr, "cScripcode"),
                    nProductcode = BLLConverter.GetDouble(dr, "nProductcode"),
                    nMultiplier = BLLConverter.GetDouble(dr, "nMultiplier"),
                    cExchcode = BLLConverter.GetString(dr, "cExchcode"),
                    cBooktype = BLLConverter.GetString(dr, "cBooktype"),
                    cBooktypecode = BLLConverter.GetString(dr, "cBooktypecode"),
                    nVallan = BLLConverter.GetDouble(dr, "nVallan"),
                    dDtoftran = BLLConverter.GetDateTime(dr, "dDtoftran"),
                    nStrikeprice = BLLConverter.GetDouble(dr, "nStrikeprice"),
                    cOptiontype = BLLConverter.GetString(dr, "cOptiontype"),
                    cScripname = BLLConverter.GetString(dr, "cScripname"),
                    nMultiplier1 = BLLConverter.GetDouble(dr, "nMultiplier1"),
                    cInstrutyp = BLLConverter.GetString(dr, "cInstrutyp"),
                    nBaseunit = BLLConverter.GetDouble(dr, "nBaseunit"),
                    cUnitofmeasurement = BLLConverter.GetString(dr, "cUnitofmeasurement"),
                    cUnitoftrading = BLLConverter.GetString(dr, "cUnitoftrading"),
                    nTradeablelot = BLLConverter.GetDouble(dr, "nTradeablelot"),
                    nPricenumerator = BLLConverter.GetDouble(dr, "nPricenumerator"),
                    nPricedenominator = BLLConverter.GetDouble(dr, "nPricedenominator"),
                    nGeneralnumerator = BLLConverter.GetDouble(dr, "nGeneralnumerator"),
                    nGeneraldenominator = BLLConverter.GetDouble(dr, "nGeneraldenominator"),
                    dExpirydate = BLLConverter.GetNullableDateTime(dr, "dExpirydate"),
                    cOperation = BLLConverter.GetString(dr, "cOperation"),
                    nFoposition = BLLConverter.GetDouble(dr, "nFoposition"),
                    nQuantity = BLLConverter.GetDouble(dr, "nQuantity"),
                    nAmount = BLLConverter.GetDouble(dr, "nAmount"),
                    nMarketrate = BLLConverter.GetDouble(dr, "nMarketrate"),
                    nFinalrate = BLLConverter.GetDouble(dr, "nFinalrate"),
                    nFutturnover = BLLConverter.GetDouble(dr, "nFutturnover"),
                    nOptturnover = BLLConverter.GetDouble(dr, "nOptturnover"),
                    nDerturnover = BLLConverter.GetDouble(dr, "nDerturnover"),
                    nBuyquantity = BLLConverter.GetDouble(dr, "nBuyquantity"),
                    nSellquantity = BLLConverter.GetDouble(dr, "nSellquantity"),
                    nTotalquantity = BLLConverter.GetDouble(dr, "nTotalquantity"),
                    nNetquantity = BLLConverter.GetDouble(dr, "nNetquantity"),
                    nScripbuyvolume = BLLConverter.GetDouble(dr, "nScripbuyvolume"),
                    nScripsellvolume = BLLConverter.GetDouble(dr, "nScripsellvolume"),
                    nScripbuyaverage = BLLConverter.GetDouble(dr, "nScripbuyaverage"),
                    nScripsellaverage = BLLConverter.GetDouble(dr, "nScripsellaverage"),
                    nScripnetaverage = BLLConverter.GetDouble(dr, "nScripnetaverage"),
                    nBrokerage = BLLConverter.GetDouble(dr, "nBrokerage"),
                    nSubbrok = BLLConverter.GetDouble(dr, "nSubbrok"),
                    nCashturnover = BLLConverter.GetDouble(dr, "nCashturnover"),
                    nSterminal = BLLConverter.GetDouble(dr, "nSterminal"),
                    cSaudatype = BLLConverter.GetString(dr, "cSaudatype"),
                    cSpecialind = BLLConverter.GetString(dr, "cSpecialind"),
                    nBrokpercontract = BLLConverter.GetDouble(dr, "nBrokpercontract"),
                    nValuzalrifenage = BLLConverter.GetDouble(dr, "nValuzalrifenage"),
                    cOrdernumber = BLLConverter.GetString(dr, "cOrdernumber"),
                    cTradenumber = BLLConverter.GetString(dr, "cTradenumber"),
                    cOrdertime = BLLConverter.GetString(dr, "cOrdertime"),
                    cTradetime = BLLConverter.GetString(dr, "cTradetime"),
                    cTradingmembercode = BLLConverter.GetString(dr, "cTradingmembercode"),
                    cCtclterminalid = BLLConverter.GetString(dr, "cCtclterminalid"),
                    cCtclordernumber = BLLConverter.GetString(dr, "cCtclordernumber"),
                    nLot = bllBase.Int64(dr["nLot"]),
                    CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                    cNseseries = BLLConverter.GetString(dr, "cNseseries"),
                    cNseSymbol = BLLConverter.GetString(dr, "cNseSymbol"),
                    cBsecode = BLLConverter.GetString(dr, "cBsecode")
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstmodIntialMargStatTransaction;
        }

        /// <summary>
        /// Maps table 3, collateral shares. The owner code comes from the OOWNCODE column read
        /// without trimming, the same column and reader style FillAccounts uses for client codes.
        /// Rows are enumerated in table order, not in the default-view order set in
        /// getDosInitialmargin.
        /// </summary>
        public List<Model.modIntialMargStatCollShare> fnlodIntialMargStatCollShare(DataTable dataTable)
        {
            List<Model.modIntialMargStatCollShare> lstmodIntialMargStatCollShare = new List<Model.modIntialMargStatCollShare>();
            try
            {
                lstmodIntialMargStatCollShare = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.modIntialMargStatCollShare
                {
                    cOowncode = BLLConverter.GetStringWithoutTrim(dr, "OOWNCODE"),
                    cScripcode = BLLConverter.GetString(dr, "cScripcode"),
                    cScripname = BLLConverter.GetString(dr, "cScripname"),
                    nQuantity = BLLConverter.GetDouble(dr, "nQuantity"),
                    dExpirydate = BLLConverter.GetNullableDateTime(dr, "dExpirydate"),
                    nHaircut = BLLConverter.GetDouble(dr, "nHaircut"),
                    nMarketrate = BLLConverter.GetDouble(dr, "nMarketrate"),
                    nMarketvalue = BLLConverter.GetDouble(dr, "nMarketvalue"),
                    CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                    cNseseries = BLLConverter.GetString(dr, "cNseseries"),
                    cNseSymbol = BLLConverter.GetString(dr, "cNseSymbol"),
                    cBsecode = BLLConverter.GetString(dr, "cBsecode"),
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstmodIntialMargStatCollShare;
        }

        /// <summary>
        /// Maps table 2, collateral per client and exchange. The client code is read without
        /// trimming, while the exchange code uses the ordinary reader. The value and running totals
        /// are passed through as doubles.
        /// </summary>
        public List<Model.modIntialMargStatColl> fnlodIntialMargStatColl(DataTable dataTable)
        {
            List<Model.modIntialMargStatColl> lstmodIntialMargStatColl = new List<Model.modIntialMargStatColl>();
            try
            {
                lstmodIntialMargStatColl = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.modIntialMargStatColl
                {
                    cClientcode = BLLConverter.GetStringWithoutTrim(dr, "cClientcode"),
                    cExchcode = BLLConverter.GetString(dr, "cExchcode"),
                    nEstvalue = BLLConverter.GetDouble(dr, "nEstvalue"),
                    nOthvalue = BLLConverter.GetDouble(dr, "nOthvalue"),
                    nEstrunning = BLLConverter.GetDouble(dr, "nEstrunning"),
                    nOthrunning = BLLConverter.GetDouble(dr, "nOthrunning"),
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstmodIntialMargStatColl;
        }

        /// <summary>
        /// Maps table 1, net outstanding, mostly through the TryGet readers, and falls back to
        /// alternative columns for a few fields. Several text fields are first probed with
        /// TryGetString; if the probe is not null, the value is read again with GetString,
        /// otherwise it becomes an empty string. CISINCODE, cNseseries and cBsecode skip that probe
        /// and use GetString directly.
        /// </summary>
        public List<Model.modIntialMargStatOsDetails> fnlodIntialMargStatOsDetails(DataTable dataTable)
        {
            List<Model.modIntialMargStatOsDetails> lstmodIntialMargStatOsDetails = new List<Model.modIntialMargStatOsDetails>();
            try
            {
                lstmodIntialMargStatOsDetails = (from dr in dataTable.Rows.Cast<DataRow>()
                                                 select new Model.modIntialMargStatOsDetails
                                                 {
                                                     // Fallbacks: cFamilycode reads CFAMILY when
                                                     // cFamilycode gives null, and cTeamleadercode reads
                                                     // CTEAMLEADER the same way. nMarket reads
                                                     // nMarketrate when nMarket gives 0. Example: nMarket
                                                     // 0 and nMarketrate 152.5 give 152.5, so a genuine
                                                     // zero market price is also replaced. nMarkvalue is
                                                     // taken from the nMarketvalue column. The
                                                     // nNetaverage expression reads the same column on
                                                     // both branches.
                                                     cClientcode = BLLConverter.TryGetString(dr, "cClientcode"),
                                                     nProductCode = BLLConverter.TryGetInt32(dr, "nProductCode"),
                                                     cSubFamily = BLLConverter.TryGetString(dr, "cSubFamily"),
                                                     cRelationshipCode = BLLConverter.TryGetString(dr, "cRelationshipCode"),
                                                     cTermcode = BLLConverter.TryGetString(dr, "cTermcode"),
                                                     cExchcode = BLLConverter.TryGetString(dr, "cExchcode"),
                                                     cBooktype = BLLConverter.TryGetString(dr, "cBooktype"),
                                                     cBooktypeCode = BLLConverter.TryGetString(dr, "cBooktypeCode"),
                                                     nVallan = BLLConverter.TryGetInt32(dr, "nVallan"),
                                                     dDtoftran = BLLConverter.TryGetDateTime(dr, "dDtoftran"),
                                                     cScripname = BLLConverter.TryGetString(dr, "cScripname"),
                                                     cScripcode = BLLConverter.TryGetString(dr, "cScripcode"),
                                                     nMultiplier = BLLConverter.TryGetdouble(dr, "nMultiplier"),
                                                     nStrikeprice = BLLConverter.TryGetdouble(dr, "nStrikeprice"),
                                                     cClientname = BLLConverter.TryGetString(dr, "cClientname"),
                                                     cBranchcode = BLLConverter.TryGetString(dr, "cBranchcode"),
                                                     cDealercode = BLLConverter.TryGetString(dr, "cDealercode"),
                                                     cFamilycode = BLLConverter.TryGetString(dr, "cFamilycode") != null ? BLLConverter.TryGetString(dr, "cFamilycode") : BLLConverter.TryGetString(dr, "CFAMILY"),
                                                     cSubcode = BLLConverter.TryGetString(dr, "cSubcode"),
                                                     cTeamleadercode = BLLConverter.TryGetString(dr, "cTeamleadercode") != null ? BLLConverter.TryGetString(dr, "cTeamleadercode") : BLLConverter.TryGetString(dr, "CTEAMLEADER"),
                                                     cIntroducercode = BLLConverter.TryGetString(dr, "cIntroducercode"),
                                                     dexpirydate = BLLConverter.TryGetDateTime(dr, "dexpirydate"),
                                                     cOptiontype = BLLConverter.TryGetString(dr, "cOptiontype"),
                                                     cOperation = BLLConverter.TryGetString(dr, "cOperation"),
                                                     cInstrutyp = BLLConverter.TryGetString(dr, "cInstrutyp"),
                                                     nBaseunit = BLLConverter.TryGetdouble(dr, "nBaseunit"),
                                                     cUnitofmeasurement = BLLConverter.TryGetString(dr, "cUnitofmeasurement"),
                                                     cUnitoftrading = BLLConverter.TryGetString(dr, "cUnitoftrading"),
                                                     nTradeablelot = BLLConverter.TryGetdouble(dr, "nTradeablelot"),
                                                     nPricenumerator = BLLConverter.TryGetdouble(dr, "nPricenumerator"),
                                                     nPricedenominator = BLLConverter.TryGetdouble(dr, "nPricedenominator"),
                                                     nGeneralnumerator = BLLConverter.TryGetdouble(dr, "nGeneralnumerator"),
                                                     nGeneraldenominator = BLLConverter.TryGetdouble(dr, "nGeneraldenominator"),
                                                     nPurchqty = BLLConverter.TryGetdouble(dr, "nPurchqty"),
                                                     nPurchvalue = BLLConverter.TryGetdouble(dr, "nPurchvalue"),
                                                     nSalesqty = BLLConverter.TryGetdouble(dr, "nSalesqty"),
                                                     nSalesvalue = BLLConverter.TryGetdouble(dr, "nSalesvalue"),
                                                     nNetqty = BLLConverter.TryGetdouble(dr, "nNetqty"),
                                                     nNetvalue = BLLConverter.TryGetdouble(dr, "nNetvalue"),
                                                     nPurchavg = BLLConverter.TryGetdouble(dr, "nPurchavg"),
                                                     nSalesavg = BLLConverter.TryGetdouble(dr, "nSalesavg"),
                                                     nNetaverage = BLLConverter.TryGetdouble(dr, "nNetaverage") != 0 ? BLLConverter.TryGetdouble(dr, "nNetaverage") : BLLConverter.TryGetdouble(dr, "nNetaverage"),
                                                     nMarket = BLLConverter.TryGetdouble(dr, "nMarket") != 0 ? BLLConverter.TryGetdouble(dr, "nMarket") : BLLConverter.TryGetdouble(dr, "nMarketrate"),
                                                     nPrvcloseprice = BLLConverter.TryGetdouble(dr, "nPrvcloseprice"),
                                                     nHighprice = BLLConverter.TryGetdouble(dr, "nHighprice"),
                                                     nLowprice = BLLConverter.TryGetdouble(dr, "nLowprice"),
                                                     nOpenprice = BLLConverter.TryGetdouble(dr, "nOpenprice"),
                                                     nLowercircuitlimit = BLLConverter.TryGetdouble(dr, "nLowercircuitlimit"),
                                                     nUppercircuitlimit = BLLConverter.TryGetdouble(dr, "nUppercircuitlimit"),
                                                     nNooftrades = BLLConverter.TryGetdouble(dr, "nNooftrades"),
                                                     nVoltradedtoday = BLLConverter.TryGetdouble(dr, "nVoltradedtoday"),
                                                     nMarkvalue = BLLConverter.TryGetdouble(dr, "nMarketvalue"),
                                                     nProloss = BLLConverter.TryGetdouble(dr, "nProloss"),
                                                     nPurchLot = BLLConverter.TryGetInt64(dr, "nPurchLot"),
                                                     nSalesLot = BLLConverter.TryGetInt64(dr, "nSalesLot"),
                                                     nNetLot = BLLConverter.TryGetInt64(dr, "nNetLot"),
                                                     CBSESTKCODE = BLLConverter.TryGetString(dr, "CBSESTKCODE") != null ? BLLConverter.GetString(dr, "CBSESTKCODE") : string.Empty,
                                                     CINDICATOR = BLLConverter.TryGetString(dr, "CINDICATOR") != null ? BLLConverter.GetString(dr, "CINDICATOR") : string.Empty,
                                                     CMOBILE = BLLConverter.TryGetString(dr, "CMOBILE") != null ? BLLConverter.GetString(dr, "CMOBILE") : string.Empty,
                                                     CNSESYMBOL = BLLConverter.TryGetString(dr, "CNSESYMBOL") != null ? BLLConverter.GetString(dr, "CNSESYMBOL") : string.Empty,
                                                     CSMSMESSAGE = BLLConverter.TryGetString(dr, "CSMSMESSAGE") != null ? BLLConverter.GetString(dr, "CSMSMESSAGE") : string.Empty,
                                                     NBFAVERAGE = BLLConverter.TryGetdouble(dr, "NBFAVERAGE"),
                                                     NBFQTY = BLLConverter.TryGetdouble(dr, "NBFQTY"),
                                                     NBFVALUE = BLLConverter.TryGetdouble(dr, "NBFVALUE"),
                                                     NVALUE = BLLConverter.TryGetdouble(dr, "NVALUE"),
                                                     CSENDSMS = BLLConverter.TryGetString(dr, "CSENDSMS") != null ? BLLConverter.GetString(dr, "CSENDSMS") : string.Empty,
                                                     NBROKERAGE = BLLConverter.TryGetdouble(dr, "NBROKERAGE"),
                                                     nVolquantity = BLLConverter.TryGetdouble(dr, "nVolquantity"),
                                                     dlastupdatedate = BLLConverter.TryGetDateTime(dr, "dlastupdatedate"),
                                                     n52weekhigh = BLLConverter.TryGetdouble(dr, "n52weekhigh"),
                                                     n52weeklow = BLLConverter.TryGetdouble(dr, "n52weeklow"),
                                                     CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                                                     cNseseries = BLLConverter.GetString(dr, "cNseseries"),
                                                     cBsecode = BLLConverter.GetString(dr, "cBsecode"),
                                                 }).ToList();
            }
            catch (Exception)
            {
                throw;
            }

            // An empty table gives an empty list.
            return lstmodIntialMargStatOsDetails;
        }

        /// <summary>
        /// Maps table 0, the position summary: one description line per client and exchange.
        /// nAmount uses the nullable reader, so a missing amount stays null instead of becoming 0.
        /// The client code is read without trimming, like the other client-keyed mappers.
        /// </summary>
        public List<Model.modIntialMargStatPosition> fnlodIntialMargStatPosition(DataTable dataTable)
        {
            List<Model.modIntialMargStatPosition> lstmodIntialMargStatPosition = new List<Model.modIntialMargStatPosition>();
            try
            {
                lstmodIntialMargStatPosition = dataTable.Rows.Cast<DataRow>().Select((DataRow dr) => new Model.modIntialMargStatPosition
                {
                    cClientcode = BLLConverter.GetStringWithoutTrim(dr, "cClientcode"),
                    cDescription = BLLConverter.GetString(dr, "cDescription"),
                    cExchange = BLLConverter.GetString(dr, "cExchange"),
                    nAmount = BLLConverter.GetNullableDouble(dr, "nAmount"),
                }).ToList();
            }
            catch (Exception) { throw; }

            // Never null for a present table.
            return lstmodIntialMargStatPosition;
        }

    }

}
