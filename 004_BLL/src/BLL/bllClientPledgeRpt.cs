/*
 * Produces the client pledge report in three shapes for one current user: a delimited data file, a
 * serialized list with companion export files, and a printed text file. getClientPledgeDet is the
 * hub. It first turns a raw client filter into a ROOT-per-client XML list through a DAL lookup.
 * Then it either writes and zips a data file when the output is "FILE", or fetches report rows and
 * zips them as a list of ClientPledgeRptSC. getClientPledgeDosFile runs getClientPledgeDet, reads
 * its zip back from the download path, decompresses the list and prints it through
 * DosClientPledge. getClientPledgePDF and getExchangeParameter return DAL tables directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Business layer for the client pledge report; every DAL and helper object it creates is built
    /// with the same current user.
    /// </summary>
    public class bllClientPledgeRpt : BllDisposable
    {
        #region variable declaration
        /// <summary>
        /// User context handed to every DAL and helper constructor; getClientPledgeDosFile also
        /// reads the financial year, company name and address lines from it for the printed header.
        /// </summary>
        Model.modUser gCurrUserObj = null;
        #endregion variable declaration

        #region constructor

        /// <summary>
        /// Stores the caller's user object; nothing here checks it for null, but later calls such
        /// as CurrUserObj.FinancialYear dereference it.
        /// </summary>
        public bllClientPledgeRpt(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #endregion constructor

        #region Properites

        /// <summary>
        /// Returns gCurrUserObj
        /// </summary>
        Model.modUser CurrUserObj
        {
            get { return gCurrUserObj; }
            set { gCurrUserObj = value; }
        }

        #region public methods

        /// <summary>
        /// Gets the client pledge details.
        /// </summary>
        public Model.clsZipFile getClientPledgeDet(DateTime tdTransactiondate, int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcOutput, DateTime tdSpanDate, int tnRecomade, int tnEntireClientDetails, int tnSegmentactivation, string tcOperation, out string tcExportfile, out Model.clsZipFile tczipfile, DateTime tdHoldingdate, int tnIncludebentopoolstk, 
            DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnFutureflag, DateTime tdFuturedate, int tnIgnoreeconfirm, int tnAngleselection, int tnExcludesebiexceptional, int tnDaytodaypledge)
        {
           
            // Reused for three different results: the filter lookup, the data-file rows, and the
            // report rows that are later converted to the model list.
            DataTable ctempselectedclients = new DataTable();
            // Server download folder, passed to the DAL report call as the application path where
            // it places the export files it names through its out parameters.
            string cApplicationUrl = bllBase.getDownloadPath(string.Empty, false);
            tcExportfile = string.Empty;
            tczipfile = null;

            if (!string.IsNullOrWhiteSpace(tcClientfilter))
            {
                // A filter already wrapped in NewDataSet passes through untouched; only a bare
                // fragment is wrapped, resolved and rebuilt.
                if (!tcClientfilter.Contains("<NewDataSet>"))
                {
                    // Every closing ROOT tag is removed before wrapping, so the DAL lookup
                    // receives the fragment inside a single NewDataSet element.
                    tcClientfilter = "<NewDataSet>" + tcClientfilter.Replace("</ROOT>", "") + "</NewDataSet>";

                    ctempselectedclients = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(23, 0, string.Empty, string.Empty, tcClientfilter, string.Empty, string.Empty, string.Empty);
                    // Cleared before rebuilding, so a lookup that returns null or no rows leaves
                    // the filter as an empty string rather than the wrapped XML.
                    tcClientfilter = "";
                    if (ctempselectedclients != null && ctempselectedclients.Rows.Count > 0)
                    {
                        foreach (DataRow lrow in ctempselectedclients.Rows)
                        {
                            // Each returned row becomes one ROOT element; a row with tccltcode
                            // "A1" and ccltcode "B1" appends
                            // "<ROOT><TCCLIENTCODE>A1</TCCLIENTCODE><TCCLTCODE>B1</TCCLTCODE></ROOT>".
                            tcClientfilter += string.Format("<ROOT><TCCLIENTCODE>{0}</TCCLIENTCODE><TCCLTCODE>{1}</TCCLTCODE></ROOT>", lrow["tccltcode"], lrow["ccltcode"]);
                        }
                    }
                }
            }

            // Exact, case-sensitive match; any other value, including "file" or null, takes the
            // list branch.
            if (tcOutput == "FILE")
            {
                string cDownloadpath = string.Empty;
                DataTable lcDefaultDownloadTable = new DAL.dalInstitutionalsummary(CurrUserObj).getdefaultdownload();
                if ((lcDefaultDownloadTable != null) && (lcDefaultDownloadTable.Rows.Count > 0))
                {
                    // The first column of the first row names the default download folder; with no
                    // rows it stays empty and no copy is made later.
                    cDownloadpath = lcDefaultDownloadTable.Rows[0][0].ToString().Trim();
                }
                ctempselectedclients = new DAL.dalClientPledgeRpt(CurrUserObj).GetDatFileDet(tdTransactiondate, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, cDownloadpath, tdSpanDate, tnRecomade, tnIgnoreeconfirm, tnDaytodaypledge, tdBentopoolstartdate, tdBentopoolenddate, tnSegmentactivation, tcOperation, tdFuturedate, tnEntireClientDetails, tnExcludesebiexceptional, tnFutureflag, tdHoldingdate, tnIncludebentopoolstk);
                if (ctempselectedclients != null)
                {
                    // A GUID in the name keeps concurrent requests from overwriting each other's
                    // data file in the shared download folder.
                    string cFilename = "PLEDGERPTAPP" + Guid.NewGuid().ToString() + ".txt";
                    string cFilepath = bllBase.getDownloadPath(string.Empty, false) + cFilename;
                    new bllContracts(CurrUserObj).DigitalDatFile(ctempselectedclients, cFilepath, false);
                    // The folder and file name are joined by plain concatenation, so the
                    // configured folder must end with a path separator; an existing file of that
                    // name is left alone.
                    if ((!string.IsNullOrWhiteSpace(cDownloadpath)) && (!System.IO.File.Exists(cDownloadpath + System.IO.Path.GetFileName(cFilename))))
                    {
                        System.IO.File.Copy(cFilepath, cDownloadpath + System.IO.Path.GetFileName(cFilename), true);
                    }
                    // The zip name carries a ddMMyyyyHHmmss timestamp, so two calls in the same
                    // second produce the same name. In this branch tcExportfile stays empty and
                    // tczipfile stays null.
                    return Compressor.createZip("PLEDGERPTAPP" + System.DateTime.Now.ToString("ddMMyyyyHHmmss"), new string[] { cFilepath });
                }
            }
            else
            {
                // Receives the second export file path from the DAL call; it is collected
                // alongside tcExportfile.
                string cdummyvar = string.Empty;

                List<string> cExportfileslist = new List<string>();

                List<Model.ClientPledgeRptSC> clist;
                // With angle selection 2, tcOperation is a semicolon-separated list and each piece
                // is mapped by prefix to an angle key. For example "SCCODE=1;BRANCHCODE=2" makes
                // two DAL calls, with "SCCODE" and then "BRANCHCODE". SCCODE, OFINCODE and DPADDNO
                // need the "=" in the prefix while the others do not, and an unmatched piece sends
                // an empty angle.
                if (tnAngleselection == 2)
                {
                    foreach (string cOperation in tcOperation.Split(';'))
                    {
                        string cangle = (cOperation.StartsWith("SCCODE=")) ? "SCCODE" :
                                (cOperation.StartsWith("OFINCODE=")) ? "OFINCODE" :
                                (cOperation.StartsWith("BRANCHCODE")) ? "BRANCHCODE" :
                                (cOperation.StartsWith("DPADDNO=")) ? "DPADDNO" :
                                (cOperation.StartsWith("CLIENTCODE")) ? "CLIENTCODE" :
                                (cOperation.StartsWith("REGIONCODE")) ? "REGIONCODE" :string.Empty;
                        // Each piece overwrites ctempselectedclients and tcExportfile, so only the
                        // last piece's table reaches ChangeDatatableToModel, while every piece's
                        // two export paths are kept in the list.
                        ctempselectedclients = new DAL.dalClientPledgeRpt(CurrUserObj).getClientPledgeDet(tdTransactiondate, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tdSpanDate, tnRecomade, tnEntireClientDetails, cApplicationUrl, out tcExportfile, tnSegmentactivation, cangle, tdHoldingdate, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate, tnFutureflag, tdFuturedate, tnIgnoreeconfirm, tnAngleselection, tnExcludesebiexceptional, tnDaytodaypledge, out cdummyvar);
                        cExportfileslist.Add(tcExportfile);
                        cExportfileslist.Add(cdummyvar);
                    }    
                }
                else
                {
                    // Any other angle selection sends tcOperation unchanged as a single request.
                    ctempselectedclients = new DAL.dalClientPledgeRpt(CurrUserObj).getClientPledgeDet(tdTransactiondate, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tdSpanDate, tnRecomade, tnEntireClientDetails, cApplicationUrl, out tcExportfile, tnSegmentactivation, tcOperation, tdHoldingdate, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate, tnFutureflag, tdFuturedate, tnIgnoreeconfirm, tnAngleselection, tnExcludesebiexceptional, tnDaytodaypledge, out cdummyvar);
                    cExportfileslist.Add(tcExportfile);
                    cExportfileslist.Add(cdummyvar);
                }                
                clist = ChangeDatatableToModel(ctempselectedclients);
                tczipfile = new Model.clsZipFile();
                // The out zip bundles every collected export path, two per DAL call, under a
                // generated name.
                tczipfile = Compressor.createZip(bllBase.getFileName(), cExportfileslist.ToArray());
                // The returned zip holds the serialized model list; getClientPledgeDosFile reads
                // it back through its ZipName from the download path.
                return Compressor.Execute<List<Model.ClientPledgeRptSC>>(clist, true, false, "");

            }
            // Reached only in the "FILE" branch when the DAL returns a null table.
            return null;
        }

        /// <summary>
        /// convert the data table to list 
        /// </summary>
        /// <returns>Get the list object</returns>
        List<Model.ClientPledgeRptSC> ChangeDatatableToModel(DataTable dt)
        {
            // Returns null for a null table and an empty list for a table with no rows.
            List<Model.ClientPledgeRptSC> list = null;
            try
            {
                if ((dt != null))
                {
                    // Each row maps to one model object. A column absent from the table yields "-"
                    // for text fields and 0 for numeric fields, so one mapping serves result sets
                    // of different shapes. Only CCLIENTCODE is trimmed, and NPINCODE is kept as
                    // text while NCORRPINCODE and NSTOCKVALUE are read as Int64.
                    list = dt.Rows.Cast<DataRow>().Select(row => new Model.ClientPledgeRptSC()
                    {
                        CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true).Trim() : "-",
                        CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : "-",
                        CPREFIX = dt.Columns.Contains("CPREFIX") ? bllBase.String(row["CPREFIX"], true) : "-",
                        CADDRESS1 = dt.Columns.Contains("CADDRESS1") ? bllBase.String(row["CADDRESS1"], true) : "-",
                        CADDRESS2 = dt.Columns.Contains("CADDRESS2") ? bllBase.String(row["CADDRESS2"], true) : "-",
                        CADDRESS3 = dt.Columns.Contains("CADDRESS3") ? bllBase.String(row["CADDRESS3"], true) : "-",
                        CCITY = dt.Columns.Contains("CCITY") ? bllBase.String(row["CCITY"], true) : "-",
                        NPINCODE = dt.Columns.Contains("NPINCODE") ? bllBase.String(row["NPINCODE"], true) : "-",
                        CCOUNTRY = dt.Columns.Contains("CCOUNTRY") ? bllBase.String(row["CCOUNTRY"], true) : "-",
                        CTEL1 = dt.Columns.Contains("CTEL1") ? bllBase.String(row["CTEL1"], true) : "-",
                        CTEL2 = dt.Columns.Contains("CTEL2") ? bllBase.String(row["CTEL2"], true) : "-",
                        CTEL3 = dt.Columns.Contains("CTEL3") ? bllBase.String(row["CTEL3"], true) : "-",
                        CFAX = dt.Columns.Contains("CFAX") ? bllBase.String(row["CFAX"], true) : "-",
                        CMOBILE = dt.Columns.Contains("CMOBILE") ? bllBase.String(row["CMOBILE"], true) : "-",
                        CREFERRED = dt.Columns.Contains("CREFERRED") ? bllBase.String(row["CREFERRED"], true) : "-",
                        CSTATE = dt.Columns.Contains("CSTATE") ? bllBase.String(row["CSTATE"], true) : "-",
                        CSTDNO = dt.Columns.Contains("CSTDNO") ? bllBase.String(row["CSTDNO"], true) : "-",
                        CCONDELSTATUS = dt.Columns.Contains("CCONDELSTATUS") ? bllBase.String(row["CCONDELSTATUS"], true) : "-",
                        CPANGIR = dt.Columns.Contains("CPANGIR") ? bllBase.String(row["CPANGIR"], true) : "-",
                        CSEBIREGNO = dt.Columns.Contains("CSEBIREGNO") ? bllBase.String(row["CSEBIREGNO"], true) : "-",
                        CMAPINID = dt.Columns.Contains("CMAPINID") ? bllBase.String(row["CMAPINID"], true) : "-",
                        CCORRADDRESS1 = dt.Columns.Contains("CCORRADDRESS1") ? bllBase.String(row["CCORRADDRESS1"], true) : "-",
                        CCORRADDRESS2 = dt.Columns.Contains("CCORRADDRESS2") ? bllBase.String(row["CCORRADDRESS2"], true) : "-",
                        CCORRADDRESS3 = dt.Columns.Contains("CCORRADDRESS3") ? bllBase.String(row["CCORRADDRESS3"], true) : "-",
                        CCORRCITY = dt.Columns.Contains("CCORRCITY") ? bllBase.String(row["CCORRCITY"], true) : "-",
                        NCORRPINCODE = dt.Columns.Contains("NCORRPINCODE") ? bllBase.Int64(row["NCORRPINCODE"]) : 0,
                        CCORRCOUNTRY = dt.Columns.Contains("CCORRCOUNTRY") ? bllBase.String(row["CCORRCOUNTRY"], true) : "-",
                        CCORRSTATE = dt.Columns.Contains("CCORRSTATE") ? bllBase.String(row["CCORRSTATE"], true) : "-",
                        NLEDBALANCE = dt.Columns.Contains("NLEDBALANCE") ? bllBase.Double(row["NLEDBALANCE"]) : 0,
                        CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? bllBase.String(row["CSCRIPCODE"], true) : "-",
                        CISINCODE = dt.Columns.Contains("CISINCODE") ? bllBase.String(row["CISINCODE"], true) : "-",
                        CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : "-",
                        NMARKETRATE = dt.Columns.Contains("NMARKETRATE") ? bllBase.Double(row["NMARKETRATE"]) : 0,
                        NBENSTOCK = dt.Columns.Contains("NBENSTOCK") ? bllBase.Double(row["NBENSTOCK"]) : 0,
                        NSTOCKVALUE = dt.Columns.Contains("NSTOCKVALUE") ? bllBase.Int64(row["NSTOCKVALUE"]) : 0,
                        NVALFACTOR = dt.Columns.Contains("NVALFACTOR") ? bllBase.Double(row["NVALFACTOR"]) : 0,
                        NSTKVALHV = dt.Columns.Contains("NSTKVALHV") ? bllBase.Double(row["NSTKVALHV"]) : 0,
                        NPLEDGEQTY = dt.Columns.Contains("NPLEDGEQTY") ? bllBase.Double(row["NPLEDGEQTY"]) : 0,
                        NPLEDGEVAL = dt.Columns.Contains("NPLEDGEVAL") ? bllBase.Double(row["NPLEDGEVAL"]) : 0,
                        NBORROWING = dt.Columns.Contains("NBORROWING") ? bllBase.Double(row["NBORROWING"]) : 0,
                        CPLEDGEECODE = dt.Columns.Contains("CPLEDGEECODE") ? bllBase.String(row["CPLEDGEECODE"], true) : "-",
                        CTERMCODE = dt.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : "-"
                    }).ToList();
                }
            }
            finally
            {

            }
            return list;
        }


        /// <summary>
        /// Runs the same DAL report query as getClientPledgeDet but returns the raw table. It skips
        /// the client-filter rebuild, so the caller must pass a filter already in the form the DAL
        /// expects.
        /// </summary>
        public DataTable getClientPledgePDF(DateTime tdTransactiondate, int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, DateTime tdSpanDate, int tnRecomade, int tnEntireClientDetails, out string tcExportfile, int tnSegmentactivation, string tcOperation, DateTime tdHoldingdate, int tnIncludebentopoolstk, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnFutureflag, DateTime tdFuturedate, int tnIgnoreeconfirm, int tnAngleselection, int tnExcludesebiexceptional, int tnDaytodaypledge)
        {
            string cdummyvar=string.Empty;
            string cApplicationUrl = bllBase.getDownloadPath(string.Empty, false);
            tcExportfile = string.Empty;
            string creportname = string.Empty;

            // The second export path lands in creportname and is not returned to the caller.
            return new DAL.dalClientPledgeRpt(CurrUserObj).getClientPledgeDet(tdTransactiondate, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tdSpanDate, tnRecomade, tnEntireClientDetails, cApplicationUrl, out tcExportfile, tnSegmentactivation, tcOperation, tdHoldingdate, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate, tnFutureflag, tdFuturedate, tnIgnoreeconfirm, tnAngleselection, tnExcludesebiexceptional, tnDaytodaypledge, out creportname);

        }

        /// <summary>
        /// Builds the printable text report by running getClientPledgeDet with the same arguments
        /// and printing its result.
        /// </summary>
        public Model.clsZipFile getClientPledgeDosFile(DateTime tdTransactiondate, int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, int tnNoOfCopies, string tcOutput, string tcOutputFile, DateTime tdSpanDate, int tnRecomade, int tnEntireClient, int tnSegmentactivation, string tcOperation, out string tcExportfile, out Model.clsZipFile tczipfile, DateTime tdHoldingdate, int tnIncludebentopoolstk, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnFutureflag, DateTime tdFuturedate, int tnIgnoreeconfirm, int tnAngleselection, int tnExcludesebiexceptional, int tnDaytodaypledge)
        {
            // The returned zip is dereferenced without a null check; getClientPledgeDet returns
            // null only in its "FILE" branch.
            Model.clsZipFile clsZipfile = getClientPledgeDet(tdTransactiondate, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcOutput, tdSpanDate, tnRecomade, tnEntireClient, tnSegmentactivation, tcOperation, out tcExportfile, out tczipfile, tdHoldingdate, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate, tnFutureflag, tdFuturedate, tnIgnoreeconfirm, tnAngleselection, tnExcludesebiexceptional, tnDaytodaypledge);

            string lcZipfileName = clsZipfile.ZipName.ToString();
            // Round trip: the zip written by Compressor.Execute is read back from the download
            // path and decompressed to the same list type it was built from.
            byte[] lcZipByte = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath(string.Empty, false) + lcZipfileName);
            List<Model.ClientPledgeRptSC> lcdeserializedstring = Compressor.DecompExecute<List<Model.ClientPledgeRptSC>>(lcZipByte, "");

            DosClientPledge objprnt = new DosClientPledge(CurrUserObj);
            objprnt.tcReportselect = tcOutput;
            var dt = XmlFileWriter.ListToDataTable(lcdeserializedstring);
            dt.TableName = "Table1";
            // The printed file takes the caller's name when given, otherwise a generated one, with
            // ".txt" always appended.
            objprnt.tcOutputfile = ((!string.IsNullOrWhiteSpace(tcOutputFile)) ? tcOutputFile : bllBase.getFileName()) + ".txt";
            objprnt.tnTotcopies = tnNoOfCopies;
            objprnt.gcFinancialyear = CurrUserObj.FinancialYear;
            objprnt.gcFirmname = CurrUserObj.CompanyName;
            // Blank company address lines are printed as "-".
            objprnt.gcCompanyAdd1 = string.IsNullOrWhiteSpace(CurrUserObj.CompanyAddress1) ? "-" : CurrUserObj.CompanyAddress1;
            objprnt.gcCompanyAdd2 = string.IsNullOrWhiteSpace(CurrUserObj.CompanyAddress2) ? "-" : CurrUserObj.CompanyAddress2;
            // Writes the report body for the decompressed list into tcOutputfile, using the header
            // values set just above.
            objprnt.PrintBody(lcdeserializedstring);
            tczipfile = new Model.clsZipFile();
            // Replaces the zip that getClientPledgeDet produced with one holding only
            // tcExportfile, which is the first export path from the last DAL call.
            tczipfile = Compressor.createZip(bllBase.getFileName(), new string[] { tcExportfile });
            // The caller receives the zipped printed text file; the export files travel separately
            // in tczipfile.
            return ServerZip.fnZipData(objprnt.tcOutputfile);

        }

        public DataTable getExchangeParameter()
        {
            // Looks up one exchange parameter record, keyed "DPM99", through the shared lookup
            // library.
            var dt = new DAL.dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, string.Empty, string.Empty, "DPM99", string.Empty, string.Empty, string.Empty);
            // The fixed table name lets callers find the table by name once it is placed in a
            // DataSet or serialized.
            dt.TableName = "EXCHANGEPARAMETER";
            return dt;
        }
        #endregion public methods

        #endregion Properties
    }
}
