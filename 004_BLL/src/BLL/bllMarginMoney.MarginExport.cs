/*
 * Builds margin export output for a trading back office: each export path logs an OptionHistory
 * entry, moves every output file name into the download folder, and lets the data layer run the
 * margin calculation. marginexport passes dozens of per-exchange report and disk-file names to
 * dalMarginMoney.marginexport, turns the returned tables into Mtmreport lists, zips the generated
 * exchange files and wraps all parts into one clsZipFile. Margin takes the exchange grid instead,
 * writes it to an XML file whose path goes to dalMarginMoney.Margin, and compresses only its first
 * result table. The static Fill methods map DataTable rows, by column name, into model lists, one
 * object per row.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using System.Linq;
using System.Reflection;
using System.IO;

namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {
        /// <summary>
        /// This method inserts date in Optionhistory and call marginexport method and returns margin data in FiMargindet class format
        /// </summary>
        /// <param name="tcMtmrepxmlfile">Margin report filename with path for mtmratio report</param>
        /// <param name="tcNsefoxmlfile">Margin report filename with path for nsefo report</param>
        /// <param name="tcNsecurxmlfile">Margin report filename with path for nsecur report</param>
        /// <param name="tcMcxcurxmlfile">Margin report filename with path for mcxcur report</param>
        /// <param name="tcBsefxmlfile">Margin report filename with path for bsef report</param>
        /// <param name="tcMcxfoxmlfile">Margin report filename with path for mcxfo report</param>
        /// <param name="tcNsemarginfile">Margin report filename for disk file for the NSE FO segment</param>
        /// <param name="tcNsecurmarginfile">Margin report filename for disk file for the NSE cash segment</param>
        /// <param name="tcMcxcurmarginfile">Margin report filename for disk file for the mcx curncy segment</param>
        /// <param name="tcBsefmarginfile">Margin report filename for disk file for the BsE FO segment</param>
        /// <param name="tcNseexchange">Nse fo segment nnf id</param>
        /// <param name="tcNsecurexchange">Nse cash segment nnf id</param>
        /// <param name="tcMcxcurexchange">Mcx fo segment nnf id</param>
        /// <param name="tcBsefexchange">BsEFO segment nnf id</param>
        /// <param name="tdTransactiondate">TransactionDate</param>
        /// <param name="tcMcxcapexchange">Exchange Segment code for NCDX</param>
        /// <param name="tcMcxcapmarginfile">Final Margin report filename for disk file for the NCDX Currency segment</param>
        /// <param name="tnDatasessionid">Datasessionid</param>
        /// <param name="tcFilepath">Path of the physical file</param>
        /// <param name="tcBackend">To mark wheter procedure need to be executed in backend mode or not</param>
        /// <param name="tcBsecurxmlfile">Margin Report filename with path for BSEcur report</param>
        /// <param name="tcBsecurcode">Exchange code of bse curency segment</param>
        /// <param name="tcBsecurmarginfile">Margin Report filename for disk file for BSE currency segment</param>
        /// <param name="tcMcxcomexchange">Exchange code of MCXcom segment</param>
        /// <param name="tcMcxcommarginfile">Margin Report filename for disk file for MCXcom segment</param>
        /// <param name="tcMcxcomxmlfile">Margin Report filename with path for MCXcom report</param>
        /// <param name="tcNcdexexchange">Exchange code of NCDEX segment</param>
        /// <param name="tcNcdexmarginfile">Margin report filename for disk file for NCDEX segment</param>
        /// <param name="tcNcdexxmlfile">Margin Report filename with path for NCDEX report</param>
        /// <param name="tcNmceexchange">Exchange code of NMCE segment</param>
        /// <param name="tcNmceexchangefile">Margin Report filename for disk file for NMCE segment</param>
        /// <param name="tcNmcexmlfile">Margin Report filename with path for NMCE report</param>
        /// <param name="NcdxHeader">This paramter will contain the header for the NCDX Exchange</param>
        /// <param name="tcIcexexchange">Exchange code for ICEX segment</param>
        /// <param name="tcIcexexchangefile">Margin Report filename for disk file for ICEX segment</param>
        /// <param name="Icexheader">>This paramter will contain the header for the ICEX Exchange</param>
        /// <param name="NmceHeader">This paramter will contain the header for the NMCE Exchange</param>
        /// <param name="tnEntireclients">Fetch the details of the entire clients</param>
        /// <param name="tnSettlement">Fetch the details of the entire clients</param>
        /// <param name="tnIncludecollformtm">To include Pay in collateral/Pay as collateral in Margin Calculation </param>
        /// <param name="tcNsecomexchange">NSE COM nse_exid</param>
        /// <param name="tcNsecomexchangefile">NSE COM filename for writing</param>
        /// <param name="tcBsecomexchange">BSE COM nse_exid</param>
        /// <param name="tcBsecomexchangefile">BSE COM filename for writing</param>
        /// <param name="tcNsecashexchange">NSE CASH nse_exid</param>
        /// <param name="tcNsecashexchangefile">NSE CASH filename for writing</param>
        /// <param name="tcBsecashexchange">BSE CASH nse_exid</param>
        /// <param name="tcBsecashexchangefile">BSE CASH filename for writing</param>
        /// <param name="tncommonfileformat">This flag will be used to fetch the file format specific to the client</param>
        /// <param name="tnMarginbasedpeak">Based on Branch/client/both, the client margin have to be calculated</param>
        /// <param name="tcNse12marginfile">Margin Report filename for disk file for NSE12 segment</param>
        /// <param name="tnSnapshotpeakcalc">To calculate peak based on snapshot</param>
        /// <returns>List of FiMargindet</returns>
        #region margin method 1
        public clsZipFile marginexport(string tcMtmrepxmlfile, string tcNsefoxmlfile, string tcNsecurxmlfile, string tcMcxcurxmlfile
                                        , string tcBsefxmlfile, string tcMcxfoxmlfile, string tcNsemarginfile, string tcNsecurmarginfile, string tcMcxcurmarginfile
                                        , string tcBsefmarginfile, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange
                                        , string tcBsefexchange, DateTime tdTransactiondate, string tcMcxcapexchange, string tcMcxcapmarginfile, int tnDatasessionid
                                        , string tcFilepath, string tcBackend, string tcBsecurxmlfile, string tcBsecurcode, string tcBsecurmarginfile
                                        , string tcMcxcomexchange, string tcMcxcommarginfile, string tcMcxcomxmlfile, string tcNcdexexchange, string tcNcdexmarginfile
                                        , string tcNcdexxmlfile, string tcNmceexchange, string tcNmceexchangefile, string tcNmcexmlfile, string NcdxHeader, string tcIcexexchange
                                        , string tcIcexexchangefile, string Icexheader, string NmceHeader, int tnEntireclients, int tnSettlement, int tnIncludecollformtm
                                        , string tcNsecomexchange, string tcNsecomexchangefile, string tcBsecomexchange, string tcBsecomexchangefile, string tcNsecashexchange
                                        , string tcNsecashexchangefile, string tcBsecashexchange, string tcBsecashexchangefile, int tnCommonfileformat, int tnMarginbasedpeak
                                        , string tcNse12marginfile,int tnSnapshotpeakcalc)
        {
            // Every disk-file name below is reduced to its bare file name and joined to this
            // download folder, so output always lands there whatever directory the caller sent.
            string tcpath = bllBase.getDownloadPath("", false);
            DAL.dalLDClassLibrary lodalLDClassLibrary = new DAL.dalLDClassLibrary(this.CurrUserObj);
            // Writes the success history entry before any work is done, so the entry exists even
            // when a later step throws, such as the missing-file check below.
            lodalLDClassLibrary.OptionHistory(Constants.c_Client, Constants.c_margin_Fetch, 2368, Constants.c_Success, string.Empty, string.Empty, 0, true, 1);

            // Path.GetFileName keeps only the part after the last directory separator, e.g.
            // "D:\\out\\nsefo.txt" becomes tcpath + "nsefo.txt"; a null name yields null, and
            // concatenation then leaves just tcpath.
            tcNsemarginfile = tcpath + Path.GetFileName(tcNsemarginfile);
            tcNsecurmarginfile = tcpath + Path.GetFileName(tcNsecurmarginfile);
            tcMcxcurmarginfile = tcpath + Path.GetFileName(tcMcxcurmarginfile);
            tcBsefmarginfile = tcpath + Path.GetFileName(tcBsefmarginfile);
            tcMcxcapmarginfile = tcpath + Path.GetFileName(tcMcxcapmarginfile);
            tcBsecurmarginfile = tcpath + Path.GetFileName(tcBsecurmarginfile);
            tcMcxcommarginfile = tcpath + Path.GetFileName(tcMcxcommarginfile);
            tcNcdexmarginfile = tcpath + Path.GetFileName(tcNcdexmarginfile);
            tcNmceexchangefile = tcpath + Path.GetFileName(tcNmceexchangefile);
            // Unlike the lines above, a blank NSE12 name is turned into an empty string, not the
            // bare folder path, so the data layer gets "" when no NSE12 file is wanted.
            tcNse12marginfile = !string.IsNullOrWhiteSpace(tcNse12marginfile) ? tcpath + Path.GetFileName(tcNse12marginfile) : ""; //here only downlaod file will be created. 

            // Whatever tnSettlement value the caller passed is replaced by the code
            // getsegmentcodes derives from the exchange codes and transaction date; only this
            // derived value reaches the data layer.
            tnSettlement = getsegmentcodes(tcNseexchange, tcNsecurexchange, tcMcxcurexchange, tcMcxcapexchange, tcNcdexexchange, tcNmceexchange, tcBsecurcode,
                                           tcBsefexchange, tcMcxcomexchange, tcIcexexchange, tcNsecomexchange, tcBsecomexchange, tdTransactiondate,
                                           tcNsecashexchange, tcBsecashexchange);

            // Both objects are placeholders: they are passed as out arguments below, so the data
            // layer must assign new ones and these instances are discarded.
            DataSet objdataset = new DataSet();
            DataTable objfobalset = new DataTable();
            // The data layer gets the download folder tcpath as its path argument and the rebased
            // file names. It returns a table of generated exchange files, the balance table in
            // objfobalset and per-exchange tables in objdataset.
            DataTable Exchangequery = new DAL.dalMarginMoney(CurrUserObj).marginexport(tcMtmrepxmlfile, tcNsefoxmlfile, tcNsecurxmlfile, tcMcxcurxmlfile,
                                                                                       tcBsefxmlfile, tcMcxfoxmlfile, tcNsemarginfile, tcNsecurmarginfile,
                                                                                       tcMcxcurmarginfile, tcBsefmarginfile, tcNseexchange, tcNsecurexchange,
                                                                                       tcMcxcurexchange, tcBsefexchange, tdTransactiondate, tcMcxcapexchange,
                                                                                       tcMcxcapmarginfile, tnDatasessionid, tcpath, tcBackend, tcBsecurxmlfile,
                                                                                       tcBsecurcode, tcBsecurmarginfile, tcMcxcomexchange, tcMcxcommarginfile,
                                                                                       tcMcxcomxmlfile, tcNcdexexchange, tcNcdexmarginfile, tcNcdexxmlfile, 
                                                                                       tcNmceexchange, tcNmceexchangefile, tcNmcexmlfile, NcdxHeader, tcIcexexchange,
                                                                                       tcIcexexchangefile, Icexheader, NmceHeader,out objfobalset, tnEntireclients, tnSettlement,
                                                                                       tnIncludecollformtm, tcNsecomexchange, tcNsecomexchangefile, tcBsecomexchange, tcBsecomexchangefile,
                                                                                       tcNsecashexchange, tcNsecashexchangefile, tcBsecashexchange, tcBsecashexchangefile,
                                                                                       out objdataset, tnCommonfileformat, tnMarginbasedpeak, tcNse12marginfile, tnSnapshotpeakcalc);

            // The balance table must carry every Mtmreport column read by FillMarginDetailSC; a
            // missing column makes Field throw and aborts the export.
            List<Mtmreport> FiMarginDetLst = FillMarginDetailSC(objfobalset);


            // Order of entries in this list: first the compressed balance list, then the zip of
            // exchange files, then one entry per table of objdataset in table order; whoever
            // unpacks the result depends on this order.
            List<clsZipFile> loRetData = new List<clsZipFile>();

            // Compressor.Execute returns a clsZipFile here, the same call later used to wrap the
            // whole list.
            loRetData.Add(Compressor.Execute(FiMarginDetLst, true, false));

            // A null or empty file table ends the export with an exception, after the history
            // entry was already written and the data layer had run.
            if (Exchangequery != null && Exchangequery.Rows.Count > 0)
            {
                // Collects the path in the tcfiledirectry column of each row; a DBNull cell comes
                // back as a null entry in the array.
                string[] tcNconexfiles = Exchangequery.AsEnumerable().Select(x => x.Field<string>("tcfiledirectry")).ToArray();
                // The archive is named from the download folder plus bllBase.getFileName(), and
                // holds the files listed by the data layer.
                loRetData.Add(Compressor.createZip(bllBase.getDownloadPath("", false) + bllBase.getFileName(), tcNconexfiles));
            }
            else
            { throw new Exception("MARGIN FILE COULD BE FOUND"); }

            // The dataset is handed over under the name "ledger" before the column renames below,
            // so this call sees the original TableName and TableIndex columns.
            XmlFileWriter.DataSetToXml(objdataset, "ledger");

            // Tables are processed in dataset order, each adding one entry after the exchange zip.
            foreach (DataTable vDataTable in objdataset.Tables)
            {
                // These renames change objdataset itself and match the renames Margin applies to
                // its grid table; the row mapping below reads neither column, so they do not
                // change the Mtmreport values.
                if (vDataTable.Columns.Contains("TableName"))
                    vDataTable.Columns["TableName"].ColumnName = "UDF_Table";
                if (vDataTable.Columns.Contains("TableIndex"))
                    vDataTable.Columns["TableIndex"].ColumnName = "Index";
                // Each exchange table must hold the same columns as the balance table, since both
                // go through the same Mtmreport field list.
                List<Mtmreport> lsobject = FillExchangeMarginDetSC(vDataTable, vDataTable.TableName);
                loRetData.Add(Compressor.Execute(lsobject, true, false));
            }

            // Packs the list of clsZipFile parts into one clsZipFile for the caller.
            return Compressor.Execute(loRetData, true, false);
        }

        #endregion


        /// <summary>
        /// This method inserts date in Optionhistory and call Margin method and returns margin data in FiMargindet class format
        /// </summary>
        /// <param name="tdTransactiondate">TransactionDate</param>
        /// <param name="tnEntireclients">Fetch the details of the entire clients</param>
        /// <param name="NcdxHeader">This paramter will contain the header for the NCDX Exchange</param>
        /// <param name="tcXmlmarginfile">mavinfile details</param>
        /// <param name="Icexheader">>This paramter will contain the header for the ICEX Exchange</param>
        /// <param name="NmceHeader">This paramter will contain the header for the NMCE Exchange</param>
        /// <param name="loExchGrd">Exchange file details</param>
        /// <param name="tncommonfileformat">This flag will be used to fetch the file format specific to the client</param>
        /// <returns>List of FiMargindet</returns>
        public clsZipFile Margin(string tdTransactiondate, int tnEntireclients, out string NcdxHeader, out string tcXmlmarginfile, out string Icexheader, out string NmceHeader, List<getExchangemaster> loExchGrd, int tnCommonfileformat)
        {
            // getExchangemaster items are changed in place, so the caller's grid objects end up
            // holding download-folder paths after this call.
            foreach (getExchangemaster item in loExchGrd)
            {
                // Blank paths stay as they are, so exchanges without a directory or margin file
                // keep an empty value instead of becoming the bare folder.
                if (!string.IsNullOrWhiteSpace(item.FileDirectry))
                    item.FileDirectry = bllBase.getDownloadPath("", false) + Path.GetFileName(item.FileDirectry);
                if (!string.IsNullOrWhiteSpace(item.MarginFile))
                {
                    item.MarginFile = bllBase.getDownloadPath("", false) + Path.GetFileName(item.MarginFile);
                }
            }
            // The grid becomes a DataTable for XML output; DataColumnCollection's name indexer
            // returns null for an unknown name, so if any of the four columns below is absent, the
            // rename throws NullReferenceException.
            DataTable marginXmlTable = XmlFileWriter.ListToDataTable(loExchGrd);
            marginXmlTable.Columns["FileDirectry"].ColumnName = "UDF_FileDirectry";
            marginXmlTable.Columns["MarginFile"].ColumnName = "UDF_MarginFile";
            marginXmlTable.Columns["TableName"].ColumnName = "UDF_Table";
            marginXmlTable.Columns["TableIndex"].ColumnName = "Index";
            // The XML name is "marginfiles" followed by bllBase.getFileName(), without extension.
            string tcMarginxmlfile = "marginfiles" + bllBase.getFileName();
            XmlFileWriter.DataTableToXml(marginXmlTable, tcMarginxmlfile, true);
            // The path given to the data layer is rebuilt as download folder + name + ".xml", so
            // it must match where DataTableToXml wrote the file.
            tcMarginxmlfile = bllBase.getDownloadPath("", false) + tcMarginxmlfile + ".xml";
            // Fixed filters: every security ("all") and user id 0 go to the data layer on each
            // call.
            string tcSeclst = "all";
            int tnUserid = 0;
            DAL.dalLDClassLibrary lodalLDClassLibrary = new DAL.dalLDClassLibrary(this.CurrUserObj);
            // Logs with c_vt_Margin_Fetch, a different option constant than marginexport uses,
            // before the calculation starts.
            lodalLDClassLibrary.OptionHistory(Constants.c_Client, Constants.c_vt_Margin_Fetch, 2368, Constants.c_Success, string.Empty, string.Empty, 0, true, 1);

            // All four out values, the three exchange headers and tcXmlmarginfile, are set by the
            // data layer call; this method adds nothing to them.
            DataSet loDataSet = new DAL.dalMarginMoney(this.CurrUserObj).Margin(tdTransactiondate, tnUserid, tcSeclst, tnEntireclients, out NcdxHeader, out tcXmlmarginfile, out Icexheader, out NmceHeader, tcMarginxmlfile, tnCommonfileformat);

            // Only the first table of the returned dataset is mapped and returned; any further
            // tables are dropped with the dataset below.
            List<Mtmreport> FiMarginDetLst = FillMarginDetailSC(loDataSet.Tables[0]);
            List<ListContainer> loRetData = new List<ListContainer>();
            // ExeByte turns the list into a byte array and AddCollection wraps it into
            // ListContainer entries, replacing the empty list created above.
            loRetData = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(FiMarginDetLst) });
            // Disposal happens only after the list has been turned into bytes, so the returned
            // data no longer depends on these objects.
            DisposeDataTable(ref marginXmlTable);
            DisposeDataSet(ref loDataSet);
            DisposeGenericList<Mtmreport>(ref FiMarginDetLst);
            return Compressor.Execute(loRetData, true, false);
        }

        /// <summary>
        /// Maps ledger rows one to one; the Unpaid and MarginPaid columns feed lnmarginnotpaidamt
        /// and lnmarginpaidamt. Nullable fields take DBNull as null, an empty table gives an empty
        /// list, and a missing column throws ArgumentException out of the method.
        /// </summary>
        public static List<MarLedger> FillMarLedgerSC(DataTable vDataTable)
        {
            // The null default never reaches the caller: with no catch block, any failure in the
            // mapping propagates instead of returning.
            var oMarLedgerList = default(List<MarLedger>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new MarLedger
                {
                    ClientName = row.Field<string>("ClientName"),
                    CreditMargin = row.Field<decimal?>("CreditMargin"),
                    DebitMargin = row.Field<decimal?>("DebitMargin"),
                    Ourbranchcode = row.Field<string>("Ourbranchcode"),
                    Maincl = row.Field<string>("Maincl"),
                    Ourclcode = row.Field<string>("Ourclcode"),
                    LastPaidAmt = row.Field<decimal?>("LastPaidAmt"),
                    TransactionDate = row.Field<DateTime?>("TransactionDate"),
                    lnmarginnotpaidamt = row.Field<decimal?>("Unpaid"),
                    lnmarginpaidamt = row.Field<decimal?>("MarginPaid")
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// Maps cheque-bounce rows; ClientName is filled from the ClientCode column, not from a
        /// ClientName column, and the lcClientCode and lcMainCl columns are copied to their own
        /// properties.
        /// </summary>
        public static List<MarChqBounce> FillMarChqBoundSC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<MarChqBounce>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new MarChqBounce
                {
                    ClientName = row.Field<string>("ClientCode"),
                    CreditMargin = row.Field<decimal?>("CreditMargin"),
                    DebitMargin = row.Field<decimal?>("DebitMargin"),
                    Ourbranchcode = row.Field<string>("Ourbranchcode"),
                    Maincl = row.Field<string>("Maincl"),
                    Ourclcode = row.Field<string>("Ourclcode"),
                    lcClientCode = row.Field<string>("lcClientCode"),
                    lcMainCl = row.Field<string>("lcMainCl"),
                    TransactionDate = row.Field<DateTime?>("TransactionDate")
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// Maps rows like FillMarLedgerSC but also carries the old branch, main client and client
        /// codes in the lcOld properties.
        /// </summary>
        public static List<MarBrk> FillMarBrkSC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<MarBrk>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new MarBrk
                {
                    ClientName = row.Field<string>("ClientName"),
                    CreditMargin = row.Field<decimal?>("CreditMargin"),
                    DebitMargin = row.Field<decimal?>("DebitMargin"),
                    Ourbranchcode = row.Field<string>("Ourbranchcode"),
                    Maincl = row.Field<string>("Maincl"),
                    Ourclcode = row.Field<string>("Ourclcode"),
                    LastPaidAmt = row.Field<decimal?>("LastPaidAmt"),
                    TransactionDate = row.Field<DateTime?>("TransactionDate"),
                    lcOldBranchCode = row.Field<string>("lcOldBranchCode"),
                    lcOldMainCl = row.Field<string>("lcOldMainCl"),
                    lcOldOurClCode = row.Field<string>("lcOldOurClCode")
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// The two amount columns are read as non-nullable Decimal, so a DBNull in either one makes
        /// Field throw InvalidCastException and no list is returned.
        /// </summary>
        public static List<cuspaGlbBrk> FillCuspSC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<cuspaGlbBrk>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new cuspaGlbBrk
                {
                    cl_code = row.Field<string>("cl_code"),
                    trcct_totmar_collob = row.Field<Decimal>("trcct_totmar_collob"),
                    tr_totamt = row.Field<Decimal>("tr_totamt"),
                    branchcode = row.Field<string>("branchcode"),
                    maincl = row.Field<string>("maincl"),
                    ourclcode = row.Field<string>("ourclcode"),
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// Every numeric column is read as non-nullable decimal, so each of the 28 numeric cells in
        /// every row must hold a value; one DBNull aborts the whole mapping.
        /// </summary>
        public static List<POAStock> FillPOAStockSC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<POAStock>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new POAStock
                {
                    Client_Code = row.Field<string>("Client_Code"),
                    Stk_Ntnl1 = row.Field<decimal>("Stk_Ntnl1"),
                    Stk_Ntnl2 = row.Field<decimal>("Stk_Ntnl2"),
                    Stk_Ntnl3 = row.Field<decimal>("Stk_Ntnl3"),
                    Stk_Ntnl4 = row.Field<decimal>("Stk_Ntnl4"),
                    Stk_Ntnl5 = row.Field<decimal>("Stk_Ntnl5"),
                    Stk_Ntnl6 = row.Field<decimal>("Stk_Ntnl6"),
                    TotalMargin = row.Field<decimal>("TotalMargin"),
                    FutMargin = row.Field<decimal>("FutMargin"),
                    Exposure = row.Field<decimal>("Exposure"),
                    Nonexposure = row.Field<decimal>("Nonexposure"),
                    CatNonexpo = row.Field<decimal>("CatNonexpo"),
                    PenCat1 = row.Field<decimal>("PenCat1"),
                    PenCat2 = row.Field<decimal>("PenCat2"),
                    PenCat2A = row.Field<decimal>("PenCat2A"),
                    PenCat2C = row.Field<decimal>("PenCat2C"),
                    PenCat2D = row.Field<decimal>("PenCat2D"),
                    PenCat2E = row.Field<decimal>("PenCat2E"),
                    PenCat2X = row.Field<decimal>("PenCat2X"),
                    CatNonex = row.Field<decimal>("CatNonex"),
                    SMstk1 = row.Field<decimal>("SMstk1"),
                    SMstk2 = row.Field<decimal>("SMstk2"),
                    SMstk3 = row.Field<decimal>("SMstk3"),
                    SMstk4 = row.Field<decimal>("SMstk4"),
                    SMstk5 = row.Field<decimal>("SMstk5"),
                    SMstk6 = row.Field<decimal>("SMstk6"),
                    SMstk7 = row.Field<decimal>("SMstk7"),
                    Mstk1 = row.Field<decimal>("Mstk1")
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// Reuses the POAStock type with a different set of properties: client, exchange, security
        /// code, quantity and margin figures. The stock and category properties filled by
        /// FillPOAStockSC keep their defaults.
        /// </summary>
        public static List<POAStock> FillPeakStockSC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<POAStock>);

            try
            {
                // qty, margper, margreq, peakreqd and peakretained are non-nullable reads, so
                // DBNull in any of them throws.
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new POAStock
                {
                    cl_code = row.Field<string>("cl_code"),
                    exch = row.Field<string>("exch"),
                    seccode = row.Field<string>("seccode"),
                    qty = row.Field<decimal>("qty"),
                    margper = row.Field<decimal>("margper"),
                    margreq = row.Field<decimal>("margreq"),
                    peakreqd = row.Field<decimal>("peakreqd"),
                    peakretained = row.Field<decimal>("peakretained"),
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// Maps client code plus two non-nullable Decimal amounts; DBNull in either amount throws
        /// InvalidCastException.
        /// </summary>
        public static List<FinBal> FillFinBalSC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<FinBal>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new FinBal
                {
                    cl_code = row.Field<string>("cl_code"),
                    tds_collected_tran_fine = row.Field<Decimal>("tds_collected_tran_fine"),
                    debconsi = row.Field<Decimal>("debconsi"),
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// Maps collateral receipt rows; only RCPCL_AMT is nullable, the code, ISIN and settlement
        /// fields are strings and take DBNull as null.
        /// </summary>
        public static List<CollateralII> FillCollateralIISC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<CollateralII>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new CollateralII
                {
                    RCPCL_CODE = row.Field<string>("RCPCL_CODE"),
                    RCPCL_AMT = row.Field<decimal?>("RCPCL_AMT"),
                    TR_ISIN = row.Field<string>("TR_ISIN"),
                    TR_SETT_NO = row.Field<string>("TR_SETT_NO"),
                    TR_SETT_TYPE = row.Field<string>("TR_SETT_TYPE"),
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }

        /// <summary>
        /// Each numeric column is normalised: DBNull becomes 0, any other value is rounded to two
        /// decimals with Math.Round's default banker's rounding, e.g. 1.005 becomes 1.00 and 1.015
        /// becomes 1.02. Quantities tr_qty and qty_avail are rounded the same way.
        /// </summary>
        public static List<Collateral> FillCollateralSC(DataTable vDataTable)
        {
            var oCollList = default(List<Collateral>);
            try
            {
                oCollList = vDataTable.Rows.Cast<DataRow>().Select(row => new Collateral
                {
                    RCPCL_CODE = row.Field<string>("RCPCL_CODE"),
                    RCPCL_AMT = (row.Field<decimal?>("RCPCL_AMT") == null) ? 0 : Math.Round((decimal)row.Field<decimal?>("RCPCL_AMT"), 2),
                    lcl_code = row.Field<string>("lcl_code"),
                    colamt = (row.Field<decimal?>("colamt") == null) ? 0 : Math.Round((decimal)row.Field<decimal?>("colamt"), 2),
                    isin = row.Field<string>("isin"),
                    bl_security = row.Field<string>("bl_security"),
                    tr_qty = (row.Field<decimal?>("tr_qty") == null) ? 0 : Math.Round((decimal)row.Field<decimal?>("tr_qty"), 2),
                    qty_avail = (row.Field<decimal?>("qty_avail") == null) ? 0 : Math.Round((decimal)row.Field<decimal?>("qty_avail"), 2),
                    colmar = (row.Field<decimal?>("colmar") == null) ? 0 : Math.Round((decimal)row.Field<decimal?>("colmar"), 2)
                }).ToList();
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only the method name and the original message,
                // e.g. "Error in FillCollateralSC //...", with no inner exception attached.
                throw new Exception("Error in " + MethodBase.GetCurrentMethod().Name + " //" + ex.Message);
            }
            finally
            {
            }
            return oCollList;
        }

        /// <summary>
        /// Reads only the cl_code column; any other columns in the table are ignored.
        /// </summary>
        public static List<T1DelCr> FillT1DelCrSC(DataTable vDataTable)
        {
            var oT1DelCrList = default(List<T1DelCr>);
            try
            {
                oT1DelCrList = vDataTable.Rows.Cast<DataRow>().Select(row => new T1DelCr
                {
                    cl_code = row.Field<string>("cl_code"),
                }).ToList();
            }
            catch (Exception ex)
            {
                // Same wrapping as FillCollateralSC, with this method's name in the message.
                throw new Exception("Error in " + MethodBase.GetCurrentMethod().Name + " //" + ex.Message);
            }
            finally
            {
            }
            return oT1DelCrList;
        }

        /// <summary>
        /// Most amounts are nullable, but tr_addon_margper and tr_add_margin are read as
        /// non-nullable decimal, so DBNull there fails the mapping and surfaces as the wrapped
        /// exception below.
        /// </summary>
        public static List<MargBTST> FillBTST(DataTable vDataTable)
        {
            var oBTSTList = default(List<MargBTST>);
            try
            {
                oBTSTList = vDataTable.Rows.Cast<DataRow>().Select(row => new MargBTST
                {
                    cl_code = row.Field<string>("cl_code"),
                    tr_scripname = row.Field<string>("tr_scripname"),
                    tr_group = row.Field<string>("tr_group"),
                    bep_product = row.Field<string>("bep_product"),
                    tr_totqty = row.Field<decimal?>("tr_totqty"),
                    creditmargin = row.Field<decimal?>("creditmargin"),
                    debitmargin = row.Field<decimal?>("debitmargin"),
                    TransactionDate = row.Field<DateTime?>("TransactionDate"),
                    segment = row.Field<string>("segment"),
                    tr_addon_margper = row.Field<decimal>("tr_addon_margper"),
                    tr_add_margin = row.Field<decimal>("tr_add_margin"),
                    tr_ELM_import = row.Field<string>("tr_ELM_import"),
                    tr_sebi_insi_coll = row.Field<string>("tr_sebi_insi_coll")

                }).ToList();
            }
            catch (Exception ex)
            {
                // The wrapped message names FillBTST, so a failure is traceable to this mapping
                // even without an inner exception.
                throw new Exception("Error in " + MethodBase.GetCurrentMethod().Name + " //" + ex.Message);
            }
            finally
            {
            }
            return oBTSTList;
        }

        /// <summary>
        /// Maps early pay-in rows; quantities and amounts are nullable, and the date comes from the
        /// column spelled "Transactiondate", which the lookup must match.
        /// </summary>
        public static List<MarEarlyPayIn> FillEarlyPayinSC(DataTable vDataTable)
        {
            var objEarlyPayInList = default(List<MarEarlyPayIn>);
            try
            {
                objEarlyPayInList = vDataTable.Rows.Cast<DataRow>().Select(row => new MarEarlyPayIn
                {
                    Code = row.Field<string>("Code"),
                    scrip = row.Field<string>("scrip"),
                    group = row.Field<string>("group"),
                    instrument = row.Field<string>("instrument"),
                    totqty = row.Field<decimal?>("totqty"),
                    Credit = row.Field<decimal?>("Credit"),
                    Debit = row.Field<decimal?>("Debit"),
                    sett_no = row.Field<string>("sett_no"),
                    sett_type = row.Field<string>("sett_type"),
                    net = row.Field<decimal?>("net"),
                    Transactiondate = row.Field<DateTime?>("Transactiondate")

                }).ToList();
            }
            catch (Exception ex)
            {
                // Same wrapping pattern as the other mapping methods that catch, naming
                // FillEarlyPayinSC.
                throw new Exception("Error in " + MethodBase.GetCurrentMethod().Name + " //" + ex.Message);
            }
            finally
            {
            }
            return objEarlyPayInList;
        }

        /// <summary>
        /// Reads the same stock and margin columns as the first part of FillPOAStockSC, but every
        /// amount is nullable, so DBNull cells become null instead of throwing.
        /// </summary>
        public static List<BentoPool> FillBentoClientSC(DataTable vDataTable)
        {
            var oBentoList = default(List<BentoPool>);

            try
            {
                oBentoList = vDataTable.Rows.Cast<DataRow>().Select(row => new BentoPool
                {
                    Client_Code = row.Field<string>("Client_Code"),
                    Stk_Ntnl1 = row.Field<decimal?>("Stk_Ntnl1"),
                    Stk_Ntnl2 = row.Field<decimal?>("Stk_Ntnl2"),
                    Stk_Ntnl3 = row.Field<decimal?>("Stk_Ntnl3"),
                    Stk_Ntnl4 = row.Field<decimal?>("Stk_Ntnl4"),
                    Stk_Ntnl5 = row.Field<decimal?>("Stk_Ntnl5"),
                    Stk_Ntnl6 = row.Field<decimal?>("Stk_Ntnl6"),
                    TotalMargin = row.Field<decimal?>("TotalMargin"),
                    FutMargin = row.Field<decimal?>("FutMargin"),
                    Exposure = row.Field<decimal?>("Exposure"),
                    Nonexposure = row.Field<decimal?>("Nonexposure"),
                    CatNonexpo = row.Field<decimal?>("CatNonexpo")
                }).ToList();
            }
            finally
            {
            }
            return oBentoList;
        }

        /// <summary>
        /// Uses the same column list as FillMarginDetailSC; marginexport calls it once per exchange
        /// table, after the TableName and TableIndex columns were renamed.
        /// </summary>
        public static List<Mtmreport> FillExchangeMarginDetSC(DataTable vDataTable, string lcTblNm)
        {
            var oExchMarList = default(List<Mtmreport>);

            try
            {
                // A table lacking any of the 33 listed columns makes Field throw, which fails the
                // whole export.
                oExchMarList = vDataTable.Rows.Cast<DataRow>().Select(row => new Mtmreport
                {
                    Mtm_Tradedate = row.Field<DateTime?>("Mtm_Tradedate"),
                    Settlementno = row.Field<string>("Settlementno"),
                    Settlementtype = row.Field<string>("Settlementtype"),
                    ClientCode = row.Field<string>("ClientCode"),
                    CashHolding = row.Field<decimal?>("CashHolding"),
                    Cash1DayDelPay = row.Field<decimal?>("Cash1DayDelPay"),
                    Cash1DayDelRec = row.Field<decimal?>("Cash1DayDelRec"),
                    CashMarginCredit = row.Field<decimal?>("CashMarginCredit"),
                    CashMarginDebit = row.Field<decimal?>("CashMarginDebit"),
                    CashMarginNet = row.Field<decimal?>("CashMarginNet"),
                    FO_ADDLong = row.Field<decimal?>("FO_ADDLong"),
                    FO_ADDShort = row.Field<decimal?>("FO_ADDShort"),
                    FO_ADDNet = row.Field<decimal?>("FO_ADDNet"),
                    OptionValueLongAtStrike = row.Field<decimal?>("OptionValueLongAtStrike"),
                    OptionValueShortAtStrike = row.Field<decimal?>("OptionValueShortAtStrike"),
                    OptionValueNetAtStrike = row.Field<decimal?>("OptionValueNetAtStrike"),
                    OptionValueLongAtCurretMarket = row.Field<decimal?>("OptionValueLongAtCurretMarket"),
                    OptionValueShortAtCurretMarket = row.Field<decimal?>("OptionValueShortAtCurretMarket"),
                    OptionValueNetAtCurretMarket = row.Field<decimal?>("OptionValueNetAtCurretMarket"),
                    NetPremiumPayableReceivableOnFOCollN = row.Field<decimal?>("NetPremiumPayableReceivableOnFOCollN"),
                    NetPremiumPayableReceivableOnFONonCollN = row.Field<decimal?>("NetPremiumPayableReceivableOnFONonCollN"),
                    FO_PremiumMarginLong = row.Field<decimal?>("FO_PremiumMarginLong"),
                    FO_PremiumMarginShort = row.Field<decimal?>("FO_PremiumMarginShort"),
                    FO_PremiumMarginNet = row.Field<decimal?>("FO_PremiumMarginNet"),
                    FO_FlatMargin = row.Field<decimal?>("FO_FlatMargin"),
                    FO_TenderMargin = row.Field<decimal?>("FO_TenderMargin"),
                    FO_PostExpiryMarginLong = row.Field<decimal?>("FO_PostExpiryMarginLong"),
                    FO_PostExpiryMarginShort = row.Field<decimal?>("FO_PostExpiryMarginShort"),
                    FO_PostExpiryMarginNet = row.Field<decimal?>("FO_PostExpiryMarginNet"),
                    FO_ExpiryPopup = row.Field<decimal?>("FO_ExpiryPopup"),
                    Ex_ExercisedPositionITM = row.Field<decimal?>("Ex_ExercisedPositionITM"),
                    Ex_MarginBenefitPostExpiration = row.Field<decimal?>("Ex_MarginBenefitPostExpiration"),
                    OptionMarketPremiumITM = row.Field<decimal?>("OptionMarketPremiumITM")
                }).ToList();
            }
            finally
            {
            }

            return oExchMarList;
        }

        /// <summary>
        /// Called by both export paths: by marginexport on the balance table and by Margin on the
        /// first table from the data layer, so both tables must expose these Mtmreport columns.
        /// </summary>
        public static List<Mtmreport> FillMarginDetailSC(DataTable vDataTable)
        {
            var oFiMarDetList = default(List<Mtmreport>);

            try
            {
                // Date and amounts are nullable, so DBNull cells pass through as null; only a
                // missing column stops the mapping.
                oFiMarDetList = vDataTable.Rows.Cast<DataRow>().Select(row => new Mtmreport
                {
                    Mtm_Tradedate = row.Field<DateTime?>("Mtm_Tradedate"),
                    Settlementno = row.Field<string>("Settlementno"),
                    Settlementtype = row.Field<string>("Settlementtype"),
                    ClientCode = row.Field<string>("ClientCode"),
                    CashHolding = row.Field<decimal?>("CashHolding"),
                    Cash1DayDelPay = row.Field<decimal?>("Cash1DayDelPay"),
                    Cash1DayDelRec = row.Field<decimal?>("Cash1DayDelRec"),
                    CashMarginCredit = row.Field<decimal?>("CashMarginCredit"),
                    CashMarginDebit = row.Field<decimal?>("CashMarginDebit"),
                    CashMarginNet = row.Field<decimal?>("CashMarginNet"),
                    FO_ADDLong = row.Field<decimal?>("FO_ADDLong"),
                    FO_ADDShort = row.Field<decimal?>("FO_ADDShort"),
                    FO_ADDNet = row.Field<decimal?>("FO_ADDNet"),
                    OptionValueLongAtStrike = row.Field<decimal?>("OptionValueLongAtStrike"),
                    OptionValueShortAtStrike = row.Field<decimal?>("OptionValueShortAtStrike"),
                    OptionValueNetAtStrike = row.Field<decimal?>("OptionValueNetAtStrike"),
                    OptionValueLongAtCurretMarket = row.Field<decimal?>("OptionValueLongAtCurretMarket"),
                    OptionValueShortAtCurretMarket = row.Field<decimal?>("OptionValueShortAtCurretMarket"),
                    OptionValueNetAtCurretMarket = row.Field<decimal?>("OptionValueNetAtCurretMarket"),
                    NetPremiumPayableReceivableOnFOCollN = row.Field<decimal?>("NetPremiumPayableReceivableOnFOCollN"),
                    NetPremiumPayableReceivableOnFONonCollN = row.Field<decimal?>("NetPremiumPayableReceivableOnFONonCollN"),
                    FO_PremiumMarginLong = row.Field<decimal?>("FO_PremiumMarginLong"),
                    FO_PremiumMarginShort = row.Field<decimal?>("FO_PremiumMarginShort"),
                    FO_PremiumMarginNet = row.Field<decimal?>("FO_PremiumMarginNet"),
                    FO_FlatMargin = row.Field<decimal?>("FO_FlatMargin"),
                    FO_TenderMargin = row.Field<decimal?>("FO_TenderMargin"),
                    FO_PostExpiryMarginLong = row.Field<decimal?>("FO_PostExpiryMarginLong"),
                    FO_PostExpiryMarginShort = row.Field<decimal?>("FO_PostExpiryMarginShort"),
                    FO_PostExpiryMarginNet = row.Field<decimal?>("FO_PostExpiryMarginNet"),
                    FO_ExpiryPopup = row.Field<decimal?>("FO_ExpiryPopup"),
                    Ex_ExercisedPositionITM = row.Field<decimal?>("Ex_ExercisedPositionITM"),
                    Ex_MarginBenefitPostExpiration = row.Field<decimal?>("Ex_MarginBenefitPostExpiration"),
                    OptionMarketPremiumITM = row.Field<decimal?>("OptionMarketPremiumITM")
                }).ToList();
            }
            finally
            {
            }
            return oFiMarDetList;
        }

        /// <summary>
        /// Maps the same column set as FillMarBrkSC, old branch, main client and client codes
        /// included, into Demat objects.
        /// </summary>
        public static List<Demat> FillDematSC(DataTable vDataTable)
        {
            var oMarLedgerList = default(List<Demat>);

            try
            {
                oMarLedgerList = vDataTable.Rows.Cast<DataRow>().Select(row => new Demat
                {
                    ClientName = row.Field<string>("ClientName"),
                    CreditMargin = row.Field<decimal?>("CreditMargin"),
                    DebitMargin = row.Field<decimal?>("DebitMargin"),
                    Ourbranchcode = row.Field<string>("Ourbranchcode"),
                    Maincl = row.Field<string>("Maincl"),
                    Ourclcode = row.Field<string>("Ourclcode"),
                    LastPaidAmt = row.Field<decimal?>("LastPaidAmt"),
                    TransactionDate = row.Field<DateTime?>("TransactionDate"),
                    lcOldBranchCode = row.Field<string>("lcOldBranchCode"),
                    lcOldMainCl = row.Field<string>("lcOldMainCl"),
                    lcOldOurClCode = row.Field<string>("lcOldOurClCode")
                }).ToList();
            }
            finally
            {
            }
            return oMarLedgerList;
        }
    }
}
