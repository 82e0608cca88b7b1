/*
 * Runs this layer's import and file-conversion jobs. Most job methods pass their inputs and the
 * current user to a data-access class, map the returned DataTable or DataSet rows into model lists
 * with a Fill or To helper, and pack them through Compressor into a clsZipFile. Files a job writes
 * are zipped separately and returned through an out parameter or an extra payload. Two jobs read a
 * '|'-separated status string whose segments 1 and 3 name files under the download folder. The
 * finalresult field, used by getArbitrageClients and getClearingMembers, is only ever appended to,
 * so their returned lists grow across calls on one instance.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Model;
using AldeRia.Branch;
using System.Windows.Forms;
using DocumentFormat.OpenXml.VariantTypes;
using System.Globalization;

namespace BLL
{
    /// <summary>
    /// Every job method builds a fresh data-access object bound to CurrUserObj for each call.
    /// DisposeDataTable and DisposeGenericList, used by the reversal and banned-scrip jobs, come
    /// from the BllDisposable base.
    /// </summary>
    public class bllImportHairCut : BllDisposable
    {
        /// <summary>
        /// Hidden from debugger variable windows. The CurrUserObj property below wraps it and is
        /// the only way the rest of the class reaches it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Holds the message lines from the second table of the arbitrage or clearing-member
        /// DataSet. getArbitrageClients replaces the list, while getClearingMembers appends to it.
        /// A clearing-member call made after an arbitrage call on the same instance therefore also
        /// carries the earlier messages.
        /// </summary>
        List<string> result = new List<string>();
        /// <summary>
        /// Holds the zips handed back by getArbitrageClients and getClearingMembers. Both methods
        /// append to and return this same list object, so the caller receives every zip added on
        /// this instance so far, not just those of the current call.
        /// </summary>
        List<clsZipFile> finalresult = new List<clsZipFile>();
        /// <summary>
        /// Stores the user once. Every data-access object created later in the class receives this
        /// user, so it must be set before any job runs.
        /// </summary>
        public bllImportHairCut(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Private, so only this class reads or replaces the user. No null check is made when it is
        /// set.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Runs the EKYC import in the data layer for its effect only. The table and the conversion
        /// message it gives back are dropped, and the method returns null. By contrast,
        /// getImportEKYC also logs the run, prepares the upload file and returns the mapped rows.
        /// </summary>
        public clsZipFile getImportEKYC_BOB(getEKYCImport vgetEKYCImport,string tcModified,string tcCalledFrom)
        {
            string strConvert = string.Empty;
            DataTable dtGridValues = new dalImportHairCut(CurrUserObj).getImportEKYC(vgetEKYCImport, tcModified, tcCalledFrom, out strConvert);
            return null;
        }
        /// <summary>
        /// Imports an uploaded EKYC XML file and returns its result rows packed into one payload.
        /// </summary>
        public clsZipFile getImportEKYC(getEKYCImport vgetEKYCImport, string tcModified, string tcCalledFrom)
        {
            // Records the run in the option history first, so the entry is written even if a later
            // step throws. The numeric id is passed as given.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("EkycImport", "EkycImport", 2659, "", "", "", 0, true, 1);
            string strConvert = string.Empty;
            // Resolves the caller's file name inside the download folder. It throws
            // UnauthorizedAccessException before any file is touched if the name is empty or
            // points outside that folder.
            string lcXmlPath = GetDownloadFilePath(vgetEKYCImport.icxmlfilename);
            // The encoding is rewritten in place before the upload, so the server copy made on the
            // next line is the ANSI version.
            XmlFileWriter.ChangeEncodingToAnsi(lcXmlPath);
            new dalLDClassLibrary(CurrUserObj).Serverfileupload(lcXmlPath);
            // The data layer reads the uploaded file through the fields of vgetEKYCImport and
            // reports row outcomes as a table. strConvert is filled here but not read afterwards.
            DataTable dtGridValues = new dalImportHairCut(CurrUserObj).getImportEKYC(vgetEKYCImport, tcModified, tcCalledFrom, out strConvert);
            List<ListContainer> lstdetails = new List<ListContainer>();
            // The detail list is serialized to bytes and wrapped as the single entry of a
            // container list before Compressor.Execute packs it.
            lstdetails = Compressor.AddCollection(Compressor.ExeByte(ToEkycDetailsList(dtGridValues)));
            return Compressor.Execute(lstdetails);
        }
        /// <summary>
        /// Joins the download base path and a caller-supplied name, then compares both as full
        /// paths. Example with base C:\dl\: the name a.xml gives C:\dl\a.xml, which starts with
        /// C:\dl\ and is longer, so C:\dl\a.xml is returned. The name ..\x.xml gives C:\x.xml,
        /// which fails the prefix test and throws. The joined path is returned, not the normalized
        /// one.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            // A null base is treated as empty, which makes the name relative to the process
            // working directory.
            string lcBase = bllBase.getDownloadPath("", false) ?? string.Empty;
            string lcPath = lcBase + tcFileName;
            // With no base, the root becomes the working directory plus a trailing separator, so a
            // bare name still lands under it and passes the length test.
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? "." + Path.DirectorySeparatorChar : lcBase);
            string lcFull = Path.GetFullPath(string.IsNullOrEmpty(lcPath) ? "." : lcPath);
            // The length test rejects a name that resolves to the root itself. For example, the
            // name . gives C:\dl\, whose length equals the root's. The prefix comparison ignores
            // case.
            if (string.IsNullOrEmpty(tcFileName) || lcFull.Length <= lcRoot.Length || !lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            return lcPath;
        }
        /// <summary>
        /// Maps EKYC result rows. The columns from ntransactionid to Info must exist, or the
        /// DataRow indexer throws ArgumentException. UCC_CODE, terminal_id and pan are optional:
        /// they become empty strings when absent and keep their surrounding spaces when present. A
        /// null table throws NullReferenceException.
        /// </summary>
        private List<getEKYCDetails> ToEkycDetailsList(DataTable tbl)
        {
            List<getEKYCDetails> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows select new getEKYCDetails
                {
                    NTRANSACTIONID = bllBase.Double(row["ntransactionid"]),
                    CCLIENTCODE = bllBase.String(row["cclientcode"], true),
                    CFIRMNUMBER = bllBase.String(row["cfirmnumber"], true),
                    NHOLDER = bllBase.Int32(row["nholder"]),
                    CUSER = bllBase.String(row["cuser"], true),
                    DDATE = bllBase.DateTime(row["ddate"]),
                    CIMPORTSTATUS = bllBase.String(row["cimportstatus"], true),
                    CFILENAME = bllBase.String(row["cFileName"], true),
                    CINFO = bllBase.String(row["Info"], true),
                    UCC_CODE = tbl.Columns.Contains("UCC_CODE") ? bllBase.StringWithoutTrim(row["UCC_CODE"], true) : string.Empty,
                    TERMINAL_ID = tbl.Columns.Contains("terminal_id") ? bllBase.StringWithoutTrim(row["terminal_id"], true) : string.Empty,
                    PAN = tbl.Columns.Contains("pan") ? bllBase.StringWithoutTrim(row["pan"], true) : string.Empty,
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Returns the exchange master list ordered by exchange code.
        /// </summary>
        public clsZipFile getExchangeMaster()
        {
            DataSet Exchangedatatable = null;
            Exchangedatatable = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
            DataTable dtExchangemaster = new DataTable();
            // Sorting through DefaultView and then calling ToTable yields a new table copied in
            // sorted order. The table in the DataSet keeps its rows where they were; only its
            // view's sort setting changes.
            Exchangedatatable.Tables[0].DefaultView.Sort = ("Code");
            dtExchangemaster = Exchangedatatable.Tables[0].DefaultView.ToTable();
            // The sorted copy is mapped by the shared BLLTrialBalance helper, so the column
            // expectations are those of that mapper.
            List<getExchangemaster> lstExchangemaster = BLLTrialBalance.FillgetExchangemaster(dtExchangemaster);
            return Compressor.Execute(lstExchangemaster);
        }
        /// <summary>
        /// Returns the firm list as Firmnumber and Firmname pairs taken from the companies table.
        /// </summary>
        public clsZipFile getFirmMaster()
        {
            DataTable dtCompaniesdetails = null;
            dtCompaniesdetails = new dalBeneficiaryPOAStocks(CurrUserObj).getCompanies();
            List<AllCompanies> lstCompanies = ToAllCompanies(dtCompaniesdetails);
            return Compressor.Execute(lstCompanies);
        }
        /// <summary>
        /// Requires the cCompCode and cCompName columns. Both values are trimmed by bllBase.String.
        /// </summary>
        private List<AllCompanies> ToAllCompanies(DataTable tbl)
        {
            List<AllCompanies> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows
                       select new AllCompanies
                       {
                           Firmnumber = bllBase.String(row["cCompCode"], true),
                           Firmname = bllBase.String(row["cCompName"], true)
                       }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Runs the variance operation on a file in the download folder. It returns the file the
        /// data layer produced, zipped under a name from bllBase.getFileName.
        /// </summary>
        public clsZipFile Ftodinvar(string tcFilename, string tcOperation, double tnAddpercentage, int tnAddVarToCurrent)
        {
            string strConvert = string.Empty;
            dalImportHairCut odalimphaircut = new dalImportHairCut(CurrUserObj);
            // The data layer receives the download folder and the bare file name separately. It
            // reports its output file through strConvert, which becomes the single entry of the
            // zip.
            odalimphaircut.Ftodinvar(bllBase.getDownloadPath("", false), tcFilename, tcOperation, out strConvert, tnAddpercentage, tnAddVarToCurrent);
            // The data object is disposed as soon as its output is in strConvert; it is not used
            // again.
            odalimphaircut.Dispose();
            odalimphaircut = null;
            return Compressor.createZip(bllBase.getFileName().ToString(), new string[] { strConvert });
        }
        /// <summary>
        /// Imports a haircut file and returns the data layer's status string. The grid rows,
        /// soft-limit rows and any output files are packed into loZipData.
        /// </summary>
        public string GetImportHairCut(string tcFilename, string tcExchange, DateTime tdTransactionDate, int tnImpTZScrip, string lcmainfilename, int tnApprovedScrip, int tnmutualver, int inapplytopledgescrips, out clsZipFile loZipData, int tnISINimport, string tcupdatehaircut, int tnUpdateELM)
        {
            string strConvert = string.Empty;
            // loZipData starts as an empty clsZipFile, which is what the caller gets when the
            // status has no '|'.
            loZipData = new clsZipFile();
            DataTable dtGridValues = new DataTable();
            double hairCutVariance = 0;
            // tcExchange may carry a variance after a tilde. ABC~2.5 becomes exchange ABC and
            // hairCutVariance 2.5. Without a tilde the exchange is used whole and the variance
            // stays 0. Segments after the second are ignored.
            string[] parts = tcExchange.Split('~');
            if (parts != null && parts.Length > 1)
            {
                tcExchange = parts[0];
                hairCutVariance = Convert.ToDouble(parts[1]);
            }
            // Besides the status string, the data layer returns the grid table, which feeds both
            // mappers below.
            strConvert = new dalImportHairCut(CurrUserObj).CopytoServer(tcFilename, tcExchange, tdTransactionDate, tnImpTZScrip, lcmainfilename, bllCommon.filedirectory(CurrUserObj), tnApprovedScrip, tnmutualver, inapplytopledgescrips, hairCutVariance, out dtGridValues, tnISINimport, tcupdatehaircut, tnUpdateELM);
            // When the XML-write flag is on, the grid table is also saved as XML under the given
            // name. This does not change what is returned.
            if (bllBase.WriteXmlFlag())
            {
                XmlFileWriter.DataTableToXml(dtGridValues, "hairimport-SC", true);
            }
            List<string> xmlPaths = new List<string>();
            // A '|' marks a status that carries results. The two mapped lists are packed even when
            // no file names follow.
            if (strConvert.Contains("|"))
            {
                // When segment 1 is non-blank, the status must have at least four segments,
                // because segment 3 is read too; otherwise indexing throws
                // IndexOutOfRangeException. Example: ok|a.xml|x|b.xml adds the download path
                // before a.xml and before b.xml.
                if (!string.IsNullOrWhiteSpace(strConvert.Split('|')[1]))
                {
                    // Each name is appended to the download path as it stands, so these segments
                    // must be names relative to that folder.
                    xmlPaths.Add(bllBase.getDownloadPath("", false) + strConvert.Split('|')[1]);
                    xmlPaths.Add(bllBase.getDownloadPath("", false) + strConvert.Split('|')[3]);
                };
                byte[] zipStream = null;
                // With no files, zipStream stays null and is still passed as the third entry.
                if (xmlPaths != null && xmlPaths.Count > 0)
                {
                    // The zip is built from the files on disk, and only its byte stream is kept
                    // for the container.
                    clsZipFile loZipData1 = Compressor.createZip(bllBase.getFileName(), xmlPaths.ToArray());
                    zipStream = loZipData1.ZipStream;
                }
                List<ListContainer> lstdetails = new List<ListContainer>();
                // Entry order is fixed: grid list, then soft-limit list, then the file zip bytes.
                // Both lists come from the same table.
                lstdetails = Compressor.AddCollection(Compressor.ExeByte(ToModimporthaircutSCList(dtGridValues)),
                    Compressor.ExeByte(ToModimporthaircutSoftLimitList(dtGridValues)),zipStream);
                loZipData = Compressor.Execute(lstdetails);
            }
            // The status string is returned unchanged for the caller to interpret.
            return strConvert;
        }
  
        /// <summary>
        /// Builds the soft-limit view of the haircut grid. It reads only scrip, ISIN, valuation
        /// factor, haircut and haircut code, each through BLLConverter by column name.
        /// </summary>
        private List<modimporthaircutSC> ToModimporthaircutSoftLimitList(DataTable tbl)
        {
            List<modimporthaircutSC> lst = new List<modimporthaircutSC>();
            lst = (from DataRow row in tbl.Rows
                   select new modimporthaircutSC
                   {
                       CSCRIPCODE = BLLConverter.GetString(row, "cscripcode"),
                       CISINCODE = BLLConverter.GetString(row, "cisincode"),
                       NVALFACTOR = BLLConverter.GetDouble(row, "nvalfactor"),
                       NHAIRCUT = BLLConverter.GetDouble(row, "nhaircut"),
                       CSTKCODE = BLLConverter.GetString(row, "cHaircutCode")
                   }).ToList();
            return lst;
        }
        /// <summary>
        /// Builds the full haircut grid. It adds scrip name, record-found flag and ELM rate to the
        /// soft-limit fields.
        /// </summary>
        private List<modimporthaircutSC> ToModimporthaircutSCList(DataTable tbl)
        {
            List<modimporthaircutSC> lst = new List<modimporthaircutSC>();
            lst = (from DataRow row in tbl.Rows
                   select new modimporthaircutSC
                   {
                       CSCRIPCODE = BLLConverter.GetString(row, "cscripcode"),
                       CSCRIPNAME = BLLConverter.GetString(row, "cscripname"),
                       CISINCODE = BLLConverter.GetString(row, "cisincode"),
                       NVALFACTOR = BLLConverter.GetDouble(row, "nvalfactor"),
                       NHAIRCUT = BLLConverter.GetDouble(row, "nhaircut"),
                       CRECORDFOUND = BLLConverter.GetString(row, "cRecordFound"),
                       CSTKCODE = BLLConverter.GetString(row, "cHaircutCode"),
                       nElmrate = BLLConverter.GetDouble(row, "nelmrate"),
                   }).ToList();
            return lst;
        }
        
        /// <summary>
        /// Runs one of four span or spice imports chosen by tcOptionType and returns the status
        /// string. Any result rows and output files are packed into loClsZip.
        /// </summary>
        public string getImpotSpiceReversal(string tcFilename, string tcOptionType, string tcExchange, string tcOperation, string tcSegmentPer, long tnSpanShot, DateTime tdTransDt, out clsZipFile loClsZip)
        {
            string strConvert = string.Empty;
            loClsZip = new clsZipFile();
            byte[] zipStream = null;
            DataTable dtGridValues = new DataTable();
            // C runs the snapshot span-margin import, S the POA reversal and P the non-POA client
            // copy; any other value, including null, runs the non-POA reversal.
            if (tcOptionType == "C") strConvert = new dalImportHairCut(CurrUserObj).SnapShortSpanMargin(tcFilename, bllCommon.filedirectory(CurrUserObj), tcExchange, tcOperation, tcSegmentPer, tnSpanShot, tdTransDt, out dtGridValues);
            else if (tcOptionType == "S")
            {
                strConvert = new dalImportHairCut(CurrUserObj).copySpicePOARev(tcFilename, tcExchange, bllCommon.filedirectory(CurrUserObj), out dtGridValues);
            }
            else if (tcOptionType == "P")
            {
                // This branch returns no table, so dtGridValues keeps the empty table created
                // above and the packed list is empty.
                strConvert = new dalImportHairCut(CurrUserObj).copySpiceNonPOAClient(tcFilename, bllCommon.filedirectory(CurrUserObj));
            }
            else strConvert = new dalImportHairCut(CurrUserObj).copySpiceNonPOARev(tcFilename, bllCommon.filedirectory(CurrUserObj), out dtGridValues);
            // Same status convention as GetImportHairCut: segments 1 and 3 are file names under
            // the download folder, and segment 3 must exist whenever segment 1 is non-blank.
            if (strConvert.Contains("|"))
            {
                if (!string.IsNullOrWhiteSpace(strConvert.Split('|')[1]))
                {
                    // Both file paths are built the same way as in GetImportHairCut and zipped
                    // together under one name.
                    clsZipFile loZipData = Compressor.createZip(bllBase.getFileName(), new string[] { bllBase.getDownloadPath("", false) + strConvert.Split('|')[1], bllBase.getDownloadPath("", false) + strConvert.Split('|')[3] });
                    zipStream = loZipData.ZipStream;
                }
                List<ListContainer> lstdetails = new List<ListContainer>();
                // The rows list comes first and the file zip bytes second. zipStream is null when
                // segment 1 is blank.
                lstdetails = Compressor.AddCollection(Compressor.ExeByte(ToModCusaCDSLList(dtGridValues)),zipStream);
                loClsZip = Compressor.Execute(lstdetails);
            }
            return strConvert;
        }
        /// <summary>
        /// Maps span-margin and client rows. Every column is read through BLLConverter by name, and
        /// an empty table yields an empty list.
        /// </summary>
        private List<ModCusaCDSL> ToModCusaCDSLList(DataTable tbl, ExchSpanMarginSC loopeningObj = null)
        {
            List<ModCusaCDSL> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows
                       select new ModCusaCDSL
                       {
                           DPID = BLLConverter.GetString(row, "dpid"),
                           DPCODE = BLLConverter.GetString(row, "dpcode"),
                           CCLIENTCODE = BLLConverter.GetString(row, "cclientcode"),
                           CCLIENTNAME = BLLConverter.GetString(row, "cclientname"),
                           CLIENTOCODE = BLLConverter.GetString(row, "clientocode"),
                           CLIENTNAME = BLLConverter.GetString(row, "clientname"),
                           ISINCODE = BLLConverter.GetString(row, "isincode"),
                           COMPCODE = BLLConverter.GetString(row, "compcode"),
                           dPositiondate = BLLConverter.GetDateTime(row, "dpositiondate"),
                           DTRANSACTIONDATE = BLLConverter.GetDateTime(row, "dtransactiondate"),
                           CTERMINALCODE = BLLConverter.GetString(row, "cterminalcode"),
                           NPEAKMARGIN = BLLConverter.GetDouble(row, "npeakmargin"),
                           NVARMARGIN = BLLConverter.GetDouble(row, "nvarmargin"),
                           NMINIMUMMARGIN = BLLConverter.GetDouble(row, "nminimummargin"),
                           NADDITIONALMARGIN = BLLConverter.GetDouble(row, "nadditionalmargin"),
                           NMTMLOSS = BLLConverter.GetDouble(row, "nmtmloss"),
                           NTOTALMARGIN = BLLConverter.GetDouble(row, "ntotalmargin"),


                       }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Runs a POA or DDPI registration check, logs it to the option history and zips the output
        /// files into vFileDetail. It returns the literal string true whenever it completes.
        /// </summary>
        public string getPOARegistration(string tcExchange, string tcDpId, string tcPOAId, string tcSpicePOAFile, out clsZipFile vFileDetail, string tcOptionType, string tcDDPIclient, out List<string> lcOutfile)
        {
            string actcode = "npoaregistrationcheck";
            string opcode = "POARegistration";
            int optionId = 1817;
            // JRCashDebit changes the logged activity code and option id but keeps the operation
            // code POARegistration.
            if (tcOptionType == "JRCashDebit")
            {
                actcode = "JRCashDebit";
                optionId = 2875;
            }
            new dalLDClassLibrary(CurrUserObj).OptionHistory(actcode, opcode, optionId, "", "", "", 0, true, 1);

            vFileDetail = null;
            // The incoming tcSpicePOAFile value is discarded; the data layer sets it through its
            // out parameter.
            tcSpicePOAFile = null;
            string lcConvert = string.Empty;
            lcOutfile = new List<string>();
            string lccompletePath = bllBase.getDownloadPath("", false);

            // ddpivalid runs the DDPI check, which also fills lcOutfile with its output files. Any
            // other option runs the non-POA check and leaves lcOutfile as the empty list created
            // above.
            if (tcOptionType == "ddpivalid") lcConvert = new dalImportHairCut(CurrUserObj).getPOARegistration(tcExchange, tcDpId, tcPOAId, out tcSpicePOAFile, bllCommon.filedirectory(CurrUserObj), tcDDPIclient, out lcOutfile);
            else lcConvert = new dalImportHairCut(CurrUserObj).getNonPOARegistration(tcExchange, tcDpId, tcPOAId, out tcSpicePOAFile, bllCommon.filedirectory(CurrUserObj));
            // A blank status leaves vFileDetail null.
            if (!string.IsNullOrWhiteSpace(lcConvert))
            {
                if (tcOptionType == "ddpivalid")
                {
                    // The DDPI output files are zipped directly from the paths the data layer
                    // listed.
                    vFileDetail = Compressor.createZip(bllBase.getFileName(), lcOutfile.ToArray());

                }
                else
                {
                    // Reduces the file path to a folder relative to the download path by removing
                    // the download path and the standard file name wherever they occur. With
                    // download path D:\dl\ and standard name N, the path D:\dl\sub\N becomes sub\.
                    string zipPath = tcSpicePOAFile.ToString().Replace(lccompletePath, "").Replace(bllBase.getFileName(), "");
                    // getZipData receives the relative folder, the download path and the standard
                    // name, and returns the zipped file.
                    vFileDetail = bllCommon.getZipData(zipPath, lccompletePath, bllBase.getFileName());
                }

            }

            return "true";
        }
        /// <summary>
        /// Returns the depository list used for delivery positions.
        /// </summary>
        public clsZipFile getDpDetails()
        {
            DataTable DepositoryDetails = new dalBenificiaryToPool(CurrUserObj).getDepositoryForDelPos();
            List<GetBeneficiaryToPool> lstDpdetails = ToDPLists(DepositoryDetails);
            return Compressor.Execute(lstDpdetails);
        }
        /// <summary>
        /// All nine columns must exist, and each value is trimmed.
        /// </summary>
        private List<GetBeneficiaryToPool> ToDPLists(DataTable tbl)
        {
            List<GetBeneficiaryToPool> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows
                       select new GetBeneficiaryToPool
                       {
                           DepositoryName = bllBase.String(row["cName"], true),
                           DPCode = bllBase.String(row["cDPCODE"], true),
                           CDepository = bllBase.String(row["cDepository"], true),
                           Address1 = bllBase.String(row["cMaddress1"], true),
                           Address2 = bllBase.String(row["cMaddress2"], true),
                           Address3 = bllBase.String(row["cMaddress3"], true),
                           CITY = bllBase.String(row["cMcity"], true),
                           STATE = bllBase.String(row["cMstate"], true),
                           PINCODE = bllBase.String(row["cMpincode"], true),

                       }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }

        /// <summary>
        /// Packs two lists for one screen: first the depository lookup rows from the first table of
        /// the DP lookup set, then the book-type rows from the first table of the exchange group
        /// set.
        /// </summary>
        public clsZipFile getRCBCLMaster()
        {
            try
            {
                List<ListContainer> lstdetails = new List<ListContainer>();
                // The two data sets come from separate data-access classes, and only their first
                // tables are used.
                DataSet DepositoryPostionDetails = new dalDpMaster(CurrUserObj).getDpLookupDetails();
                DataSet dsexchgeBooktypedetails = new dalImportHairCut(CurrUserObj).GetExGroupMast();
                List<Booktype> lstExchMast = FillExchMast(dsexchgeBooktypedetails.Tables[0]);
                lstdetails = Compressor.AddCollection(Compressor.ExeByte(ToDpLookupList(DepositoryPostionDetails.Tables[0])), Compressor.ExeByte(lstExchMast));
                return Compressor.Execute(lstdetails);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Public and static, so other classes can map an exchange-group table. All five columns
        /// are required and trimmed.
        /// </summary>
        public static List<Booktype> FillExchMast(DataTable vDataTable)
        {
            List<Booktype> lst = null;
            lst = (from DataRow row in vDataTable.Rows select new Booktype
            {
                Code = bllBase.String(row["ccode"], true),
                GroupCode = bllBase.String(row["cGroupCode"], true),
                BookType = bllBase.String(row["cBookType"], true),
                CdslBook = bllBase.String(row["cCDSLBook"], true),
                DEMPRINT = bllBase.String(row["cDematPrint"], true),
            }).ToList();
            return lst;
        }
       
      
        /// <summary>
        /// Only the cDepository column is read; any other columns in the lookup table are ignored.
        /// </summary>
        private List<DpLookup> ToDpLookupList(DataTable tbl)
        {
            List<DpLookup> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows
                       select new DpLookup
                       {
                           Depository = bllBase.String(row["cDepository"], true),
                       }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Converts a depository file for the given exchange, book type and settlement. It returns
        /// the result rows and puts the data layer's output file, zipped, in vFileDetail.
        /// </summary>
        public clsZipFile getRCBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcFiletoimport, out clsZipFile vFileDetail, DateTime tdPayoutdate, int tnCommonFormat)
        {
            vFileDetail = null;
            DataTable dt = new DataTable();
            // The caller's tcFiletoimport is overwritten; the data layer supplies the output path
            // through its out parameter.
            tcFiletoimport = string.Empty;
            string completePath = bllBase.getDownloadPath("", false);
            dt = new dalImportHairCut(CurrUserObj).getRCBDLConversion(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcDepository, tcExchangeOperation, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, out tcFiletoimport, tdPayoutdate, bllCommon.filedirectory(CurrUserObj), tnCommonFormat);
            // Only the file name is kept, and getZipData below combines it with completePath to
            // find the file.
            tcFiletoimport = Path.GetFileName(tcFiletoimport);
            string zipPath = tcFiletoimport.ToString().Replace(completePath, "").Replace(bllBase.getFileName(), "");
            vFileDetail = bllCommon.getZipData(zipPath, completePath, bllBase.getFileName());
            // Rows are mapped with FillAccounts, the same mapper getARBDLConversion uses.
            return Compressor.Execute(FillAccounts(dt));
        }

        /// <summary>
        /// Every column is optional: a missing one gives an empty string or 0. cscripcode keeps its
        /// spaces, while the other strings are trimmed. A null table returns null rather than an
        /// empty list.
        /// </summary>
        public List<ImportRCBDLDataSC> FillAccounts(DataTable vDataTable)
        {
            List<ImportRCBDLDataSC> lst = null;
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows select new ImportRCBDLDataSC
                    {
                        CSCRIPCODE = vDataTable.Columns.Contains("cscripcode") ? bllBase.StringWithoutTrim(row["cscripcode"], true) : string.Empty,
                        CISINCODE = vDataTable.Columns.Contains("cisincode") ? bllBase.String(row["cisincode"], true) : string.Empty,
                        CFILLER1 = vDataTable.Columns.Contains("cfiller1") ? bllBase.String(row["cfiller1"], true) : "",
                        NQUANTITY = vDataTable.Columns.Contains("nquantity") ? bllBase.Double(row["nquantity"]) : 0,
                        CFILLER2 = vDataTable.Columns.Contains("cfiller2") ? bllBase.String(row["cfiller2"], true) : "",
                        CPOOL = vDataTable.Columns.Contains("cpool") ? bllBase.String(row["cpool"], true) : "",
                        CFILLER3 = vDataTable.Columns.Contains("cfiller3") ? bllBase.String(row["cfiller3"], true) : "",
                        CBOID = vDataTable.Columns.Contains("cboid") ? bllBase.String(row["cboid"], true) : "",
                        CMESSAGE = vDataTable.Columns.Contains("cmessage") ? bllBase.String(row["cmessage"], true) : ""
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Builds CDSL and NSDL files from an NSE file and returns the mapped rows, with both
        /// output files zipped into vFileDetail.
        /// </summary>
        public clsZipFile getNSEPrnFile(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, string tcFiletype, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcCdslFiletoimport, string tcNsdlFiletoImport, out clsZipFile vFileDetail, DateTime tdPayoutdate)
        {
            DataTable dt = new DataTable();
            ArrayList lcFilenameNew = new ArrayList();
            vFileDetail = null;
            ArrayList lcDownloadfile = new ArrayList();
            // Both incoming file names are cleared and then set by the data layer's out
            // parameters. They are local copies, so the caller does not see the new values.
            tcCdslFiletoimport = string.Empty;
            tcNsdlFiletoImport = string.Empty;
            string completePath = bllBase.getDownloadPath("", false);
            dt = new dalImportHairCut(CurrUserObj).getNSEPrnFile(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcExchangeOperation, tcFiletype, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, out tcCdslFiletoimport, out tcNsdlFiletoImport, tdPayoutdate, bllCommon.filedirectory(CurrUserObj));
            // The zip lists the CDSL file first and the NSDL file second.
            vFileDetail = Compressor.createZip(bllBase.getFileName(), new string[] { tcCdslFiletoimport, tcNsdlFiletoImport });
            return Compressor.Execute(FillNSEPrn1(dt));
        }
        /// <summary>
        /// Maps the NSE conversion rows with every column optional: missing strings become empty
        /// and missing numbers become 0.
        /// </summary>
        public List<ImportNSEPrnDataSC> FillNSEPrn1(DataTable vDataTable)
        {
            List<ImportNSEPrnDataSC> lst = null;
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows
                           select new ImportNSEPrnDataSC
                           {
                               CBENIFICIARY = vDataTable.Columns.Contains("cbenificiary") ? bllBase.String(row["cbenificiary"], true) : "",
                               CISINCODE = vDataTable.Columns.Contains("cisincode") ? bllBase.String(row["cisincode"], true) : "",
                               CDEPO = vDataTable.Columns.Contains("cdepo") ? bllBase.String(row["cdepo"], true) : "",
                               CRECTYPE = vDataTable.Columns.Contains("crectype") ? bllBase.String(row["crectype"], true) : "",
                               CBOOKTYPE = vDataTable.Columns.Contains("cbooktype") ? bllBase.String(row["cbooktype"], true) : "",
                               CSYMBOL = vDataTable.Columns.Contains("csymbol") ? bllBase.String(row["csymbol"], true) : "",
                               CSERIES = vDataTable.Columns.Contains("cseries") ? bllBase.String(row["cseries"], true) : "",
                               CTRANTYPE = vDataTable.Columns.Contains("ctrantype") ? bllBase.String(row["ctrantype"], true) : "",
                               NVALLAN = vDataTable.Columns.Contains("nvallan") ? bllBase.Double(row["nvallan"]) : 0,
                               NRECQTY = vDataTable.Columns.Contains("nrecqty") ? bllBase.Double(row["nrecqty"]) : 0,
                               NRECEIVABLE = vDataTable.Columns.Contains("nreceivable") ? bllBase.Double(row["nreceivable"]) : 0,
                               NTRANSNO = vDataTable.Columns.Contains("ntransno") ? bllBase.Double(row["ntransno"]) : 0,
                               CMESSAGE = vDataTable.Columns.Contains("cmessage") ? bllBase.String(row["cmessage"], true) : ""

                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Narrower mapping used for square-off conversion. It leaves beneficiary, ISIN,
        /// depository, record type and book type unset.
        /// </summary>
        public List<ImportNSEPrnDataSC> FillNSEPrn(DataTable vDataTable)
        {
            List<ImportNSEPrnDataSC> lst = null;
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows
                           select new ImportNSEPrnDataSC
                           {
                               // Here the transaction type comes from a column named ctran, not
                               // ctrantype as in FillNSEPrn1.
                               CSYMBOL = vDataTable.Columns.Contains("csymbol") ? bllBase.String(row["csymbol"], true) : "",
                               CSERIES = vDataTable.Columns.Contains("cseries") ? bllBase.String(row["cseries"], true) : "",
                               CTRANTYPE = vDataTable.Columns.Contains("ctran") ? bllBase.String(row["ctran"], true) : "",
                               NVALLAN = vDataTable.Columns.Contains("nvallan") ? bllBase.Double(row["nvallan"]) : 0,
                               NRECQTY = vDataTable.Columns.Contains("nrecqty") ? bllBase.Double(row["nrecqty"]) : 0,
                               NRECEIVABLE = vDataTable.Columns.Contains("nreceivable") ? bllBase.Double(row["nreceivable"]) : 0,
                               NTRANSNO = vDataTable.Columns.Contains("ntransno") ? bllBase.Double(row["ntransno"]) : 0,
                               CMESSAGE = vDataTable.Columns.Contains("cmessage") ? bllBase.String(row["cmessage"], true) : ""

                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Same flow as getRCBDLConversion for the ARBDL format. In the data call, the payout date
        /// comes before the out file name.
        /// </summary>
        public clsZipFile getARBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcFiletoimport, DateTime tdPayoutDate, out clsZipFile vFileDetail)
        {
            vFileDetail = null;
            DataTable dt = new DataTable();
            tcFiletoimport = string.Empty;
            string completePath = bllBase.getDownloadPath("", false);
            dt = new dalImportHairCut(CurrUserObj).getARBDLConversion(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcDepository, tcExchangeOperation, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, tdPayoutDate, out tcFiletoimport, bllCommon.filedirectory(CurrUserObj));
            tcFiletoimport = Path.GetFileName(tcFiletoimport);
            string zipPath = tcFiletoimport.ToString().Replace(completePath, "").Replace(bllBase.getFileName(), "");
            // As in getRCBDLConversion, the output file is reduced to its name and zipped through
            // getZipData.
            vFileDetail = bllCommon.getZipData(zipPath, completePath, bllBase.getFileName());
            return Compressor.Execute(FillAccounts(dt));
        }
        /// <summary>
        /// Compares OTR files and returns three entries in order: membership codes, exchange-side
        /// rows and back-office rows.
        /// </summary>
        public clsZipFile getMemberShipCode(string tcExchange, string p_Error)
        {
            DataSet ds = null;
            // p_Error carries the two file names joined by '|'. A value without '|' makes
            // lcvalue[1] throw IndexOutOfRangeException.
            string[] lcvalue = p_Error.Split('|');
            ds = new dalImportHairCut(CurrUserObj).OtrFilecomparision(lcvalue[0], lcvalue[1]);
            DataTable dt = null;
            // p_Error is passed by ref, but this method takes it by value, so any change the data
            // layer makes stays local.
            dt = new dalImportHairCut(CurrUserObj).getMemberShipCode(tcExchange, ref p_Error);
            List<ChargeLabelPair> lstmemberShipcode = ToMembershopList(dt);
            // Table 1 holds the exchange rows and table 0 the back-office rows; both tables must
            // exist.
            List<getOTRExchangeSC> lstExchangedetails = ToOTRExchangeList(ds.Tables[1]);
            List<getOTRLdSC> ldmembershipDetailslist = ToOTRMemberShipList(ds.Tables[0]);
            List<ListContainer> lstdetails = new List<ListContainer>();
            lstdetails = Compressor.AddCollection(Compressor.ExeByte(lstmemberShipcode), Compressor.ExeByte(lstExchangedetails), Compressor.ExeByte(ldmembershipDetailslist));
            return Compressor.Execute(lstdetails);
        }
        /// <summary>
        /// Maps exchange-side OTR rows. NEXCHVALUE and NMINUSVALUE are both read from the
        /// NMINUSVALUE column, and NSTATE starts at 0 for every row.
        /// </summary>
        private List<getOTRExchangeSC> ToOTRExchangeList(DataTable tbl)
        {
            List<getOTRExchangeSC> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows
                       select new getOTRExchangeSC
                       {
                           CRECTYPE = BLLConverter.GetString(row, "cRecType"),
                           CBUYSELL = BLLConverter.GetString(row, "cBuySell"),
                           CST = BLLConverter.GetString(row, "cST"),
                           NSETTLE = BLLConverter.GetInt32(row, "nSettle"),
                           CSYMBOL = BLLConverter.GetString(row, "cSymbol"),
                           CSERIES = BLLConverter.GetString(row, "cSeries"),
                           CCUSTCODE = BLLConverter.GetString(row, "cCustCode"),
                           NQUANTITY = BLLConverter.GetDouble(row, "nQuantity"),
                           NOURQUANTITY = BLLConverter.GetDouble(row, "nOurQuantity"),
                           NEXCHVALUE = BLLConverter.GetDouble(row, "NMINUSVALUE"),
                           NMINUSVALUE = BLLConverter.GetDouble(row, "NMINUSVALUE"),
                           cExchOperation = BLLConverter.GetString(row, "cexchoperation"),
                           NSTATE = 0,
                           cMessage = BLLConverter.GetString(row, "cmessage"),


                       }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Maps back-office OTR rows and numbers them 0, 1, 2 in table order through RowId. The
        /// total value comes from NMINUSVALUE, and NSTATE starts at 0.
        /// </summary>
        private List<getOTRLdSC> ToOTRMemberShipList(DataTable tbl)
        {
            List<getOTRLdSC> lst = null;
            try
            {
                // The query captures this counter and advances it once per row as ToList
                // enumerates, so three rows get RowId 0, 1 and 2. ToList runs the query once, so
                // numbering starts at 0 each call.
                int rowNumber = 0;
                lst = (from DataRow row in tbl.Rows
                       let rowId = rowNumber++
                       select new getOTRLdSC
                       {
                           RowId = rowId.ToString(),
                           CRECTYPE = BLLConverter.GetString(row, "cRecType"),
                           CBUYSELL = BLLConverter.GetString(row, "cBuySell"),
                           CST = BLLConverter.GetString(row, "cST"),
                           NSETTLE = BLLConverter.GetInt32(row, "nSettle"),
                           CSYMBOL = BLLConverter.GetString(row, "cSymbol"),
                           CSERIES = BLLConverter.GetString(row, "cSeries"),
                           CCUSTCODE = BLLConverter.GetString(row, "cCustCode"),
                           NQUANTITY = BLLConverter.GetDouble(row, "nQuantity"),
                           NTOTALVLAUE = BLLConverter.GetDouble(row, "NMINUSVALUE"),
                           CPARTCODE = BLLConverter.GetString(row, "cPartCode"),
                           NCONTRACT = BLLConverter.GetInt32(row, "NCONTRACT"),
                           NSTATE = 0,
                           cConfirmationFlag = BLLConverter.GetString(row, "cConfirmationFlag"),
                           CDPCODE = BLLConverter.GetString(row, "CDPCode"),
                           cMessage = BLLConverter.GetString(row, "cmessage"),
                           cExchOperation = BLLConverter.GetString(row, "cexchoperation"),

                       }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Wraps each mem_shipcode value in Str1; no other column is read.
        /// </summary>
        private List<ChargeLabelPair> ToMembershopList(DataTable tbl)
        {
            List<ChargeLabelPair> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows select new ChargeLabelPair
                {
                    Str1 = bllBase.String(row["mem_shipcode"], true),
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Converts an NSE square-off file. The output file name is returned both through
        /// tcFiletoimport and, zipped, through vFileDetail.
        /// </summary>
        public clsZipFile getNSESqOffConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, out string tcFiletoimport, out clsZipFile vFileDetail, int tnIgnoreStt, int tnCommonfileformat)
        {
            DataTable dt = new DataTable();
            string completePath = bllBase.getDownloadPath("", false);
            tcFiletoimport = "";
            dt = new dalImportHairCut(CurrUserObj).getNSESqOffConversion(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcExchangeOperation, tnCreditcloseout, out tcFiletoimport, tnIgnoreStt, tnCommonfileformat, bllCommon.filedirectory(CurrUserObj));
            // tcFiletoimport is an out parameter, so the caller sees only the bare file name.
            tcFiletoimport = Path.GetFileName(tcFiletoimport);
            string zipPath = tcFiletoimport.ToString().Replace(completePath, "").Replace(bllBase.getFileName(), "");
            vFileDetail = bllCommon.getZipData(zipPath, completePath, bllBase.getFileName());
            // Rows map through FillNSEPrn, which reads the ctran column.
            return Compressor.Execute(FillNSEPrn(dt));
        }
        /// <summary>
        /// Checks a role by passing the same name as all three arguments and returns the first
        /// element of the answer. An empty array throws IndexOutOfRangeException.
        /// </summary>
        public string CheckTradeRole(string strRoleName)
        {
            string strConvert = string.Empty;
            string[] cus = new dalLDClassLibrary(CurrUserObj).RolesCheck(strRoleName, strRoleName, strRoleName);
            strConvert = cus[0];
            return strConvert;
        }
        /// <summary>
        /// Gathers the lookup lists for the add-on bank screens and packs them as five entries:
        /// series, narrations, clients, exchanges and purpose codes.
        /// </summary>
        public clsZipFile getSeriesBankDetails()
        {
            DataTable dt = null;
            string tcBusinessType = "ADDON";
            bllCommon objbllCommon = new bllCommon();
            List<ListContainer> lstdetails = new List<ListContainer>();
            {
                // The inner braces only scope these locals; the method returns from inside them.
                DataSet Exchangedatatable = null;
                Exchangedatatable = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
                DataTable dtExchangemaster = new DataTable();
                Exchangedatatable.Tables[0].DefaultView.Sort = ("Code");
                dtExchangemaster = Exchangedatatable.Tables[0].DefaultView.ToTable();
                List<getExchangemaster> lstExchangemaster = BLLTrialBalance.FillgetExchangemaster(dtExchangemaster);
                // dt is reused for the series, client and purpose-code tables, and each table is
                // mapped before the next call overwrites it.
                dt = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(1, 0, "", "", "", tcBusinessType);
                List<getSeriesmaster> lstSeriesmaster = bllCommon.FillgetSeriesmasterSC(dt);
                // Series, narrations and clients are all requested with the ADDON business type.
                List<getNarrationmaster> lstNarrationmaster = bllCommon.FillgetNarrationmasterSC(new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(1, 0, "", "", "", tcBusinessType));
                string type = "C";
                dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(3, 0, "0", "", type, "", tcBusinessType, "");
                List<getClientlisttable> lstClientlisttable = bllCommon.FillgetClientListTableSC(dt);
                dt = new dalLDClassLibrary(CurrUserObj).getrecpurposecode();
                List<Purposecode> lstPurposecode = bllCommon.FillPurposecode(dt);
                lstdetails = Compressor.AddCollection(Compressor.ExeByte(lstSeriesmaster), Compressor.ExeByte(lstNarrationmaster), Compressor.ExeByte(lstClientlisttable), Compressor.ExeByte(lstExchangemaster), Compressor.ExeByte(lstPurposecode));
                return Compressor.Execute(lstdetails);
            }
          
        }
        /// <summary>
        /// Imports a bank file and zips the data layer's output file into vFileDetail. It also
        /// returns that file's raw bytes alongside the mapped rows.
        /// </summary>
        public clsZipFile getExtBankFileInterface(string tcFilename, string tcSeries, string tcBankcode, string tcExchange, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, int tnAngleselection, int tnIgnoreThirdpartychq, string tcFiletype, string tcBanktype, int tnProductcode, string tcFiletoimport, out clsZipFile vFileDetail, string tcMainFilename, int tnAccountnumberpluscode, int tnPurpose)
        {
            vFileDetail = null;
            DataTable dt = new DataTable();
            tcFiletoimport = string.Empty;
            string completePath = bllBase.getDownloadPath("", false);
            dt = new dalImportHairCut(CurrUserObj).getExtBankFileInterface(tcFilename, tcSeries, tcBankcode, tcExchange, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tnAngleselection, tnIgnoreThirdpartychq, tcFiletype, tcBanktype, tnProductcode, out tcFiletoimport, tcMainFilename, tnAccountnumberpluscode, tnPurpose, bllCommon.filedirectory(CurrUserObj));
            tcFiletoimport = Path.GetFileName(tcFiletoimport);
            string zipPath = tcFiletoimport.ToString().Replace(completePath, "").Replace(bllBase.getFileName(), "");
            // vFileDetail carries the zipped output file, while the payload below carries the same
            // file's raw bytes.
            vFileDetail = bllCommon.getZipData(zipPath, completePath, bllBase.getFileName());
            List<ListContainer> lstdetails = new List<ListContainer>();
            List<ImportExtBrankSC> lstextbank = FillExtBanks(dt);
            // The first entry is the output file's bytes, read again from the download folder, and
            // the second is the rows. Both are added directly rather than through AddCollection.
            lstdetails.Add(new ListContainer { ListItem = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + tcFiletoimport) });
            lstdetails.Add(new ListContainer { ListItem = Compressor.ExeByte(lstextbank) });
            return Compressor.Execute(lstdetails);
        }
        /// <summary>
        /// Every column except dtransactiondate is checked for existence. The date is read through
        /// BLLConverter and formatted as dd/MM/yyyy when it yields a value, or left null otherwise.
        /// The client code keeps its spaces.
        /// </summary>
        public List<ImportExtBrankSC> FillExtBanks(DataTable vDataTable)
        {
            List<ImportExtBrankSC> lst = null;
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows
                           select new ImportExtBrankSC
                           {
                               CCLIENTCODE = vDataTable.Columns.Contains("cclientcode") ? bllBase.StringWithoutTrim(row["cclientcode"], true) : string.Empty,
                               CTRANSACTIONID = vDataTable.Columns.Contains("ctransactionid") ? bllBase.String(row["ctransactionid"], true) : "",
                               DTRANSACTIONDATE = BLLConverter.GetNullableDateTime(row, "dtransactiondate")?.ToString("dd/MM/yyyy"),
                               NAMOUNT = vDataTable.Columns.Contains("namount") ? bllBase.Double(row["namount"]) : 0,
                               CBANKCODE = vDataTable.Columns.Contains("cbankcode") ? bllBase.String(row["cbankcode"], true) : "",
                               NREFERENCENUMBER = vDataTable.Columns.Contains("nreferencenumber") ? bllBase.Double(row["nreferencenumber"]) : 0,
                               CTERMINALCODE = vDataTable.Columns.Contains("cterminalcode") ? bllBase.String(row["cterminalcode"], true) : "",
                               CRECORDPROCESSED = vDataTable.Columns.Contains("crecordprocessed") ? bllBase.String(row["crecordprocessed"], true) : "",
                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Updates inactive scrips from a file and returns the message that ErrorHelper extracts
        /// from the data layer's reply.
        /// </summary>
        public string GetImportInactScrip(string tcFilename, string tcExch)
        {
            string lctemp = string.Empty;
            // The data layer copies the file using the user's file directory and returns a reply
            // string, not a table.
            lctemp = new dalImportHairCut(CurrUserObj).CopytoServerforUpdateInactScrip(tcFilename, tcExch, bllCommon.filedirectory(CurrUserObj));
            string message = string.Empty;
            // On error, a plain Exception carrying the extracted message is thrown; otherwise that
            // same message is returned.
            if (ErrorHelper.HasError(lctemp, out message)) throw new Exception(message); return message;
        }
        /// <summary>
        /// Builds a beneficiary holdings report and returns its rows. The report file is zipped
        /// into vFileDetail under the fixed name BenInfo_reports.xls instead of a
        /// bllBase.getFileName name.
        /// </summary>
        public clsZipFile getBenInformation(DateTime tdBenStkDate, int tnAngleSelection, string tcFiletoimport, int tnBenexchange, string tcFirmfilter, string vOptionType, string tcExchange, out clsZipFile vFileDetail)
        {
            vFileDetail = null;
            DataTable dt = new DataTable();
            tcFiletoimport = string.Empty;
            string completePath = bllBase.getDownloadPath("", false);
            dt = new dalImportHairCut(CurrUserObj).getBenInformation(tdBenStkDate, tnAngleSelection, tnBenexchange, tcFirmfilter, vOptionType, tcExchange, out tcFiletoimport, bllCommon.filedirectory(CurrUserObj));
            tcFiletoimport = Path.GetFileName(tcFiletoimport);
            // The fixed report name is stripped from the file name; for a file named exactly
            // BenInfo_reports.xls, this leaves an empty relative folder.
            string zipPath = tcFiletoimport.ToString().Replace(completePath, "").Replace("BenInfo_reports.xls", "");
            vFileDetail = bllCommon.getZipData(zipPath, completePath, "BenInfo_reports.xls");
            return Compressor.Execute(FillBenInfo(dt));
        }
        /// <summary>
        /// All listed columns are required. Client and scrip codes keep their spaces, and the other
        /// strings are trimmed. A null table returns null.
        /// </summary>
        public List<BenInfoSC> FillBenInfo(DataTable vDataTable)
        {
            List<BenInfoSC> lst = null;
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows select new BenInfoSC
                    {
                        CDPCODE = bllBase.String(row["cDPCode"], true),
                        CDPID = bllBase.String(row["cDPID"], true),
                        CISINCODE = bllBase.String(row["cISINCode"], true),
                        CSCRIPCODE = bllBase.StringWithoutTrim(row["cScripCode"], true),
                        CSCRIPNAME = bllBase.String(row["cScripName"], true),
                        CCLIENTCODE = bllBase.StringWithoutTrim(row["cClientCode"], true),
                        CCLIENTNAME = bllBase.String(row["cClientName"], true),
                        NQUANTITY = bllBase.Double(row["nQuantity"]),
                        CBRCODE = bllBase.String(row["cbrcode"], true),
                        CFAMILY = bllBase.String(row["cFamily"], true),
                        CSUBFAMILY = bllBase.String(row["cSubFamily"], true),
                        CSUBCODE = bllBase.String(row["cSubCode"], true),
                        CTERMCODE = bllBase.String(row["cTermCode"], true),
                        CDEALERCODE = bllBase.String(row["cDealerCode"], true),
                        CINTRODUCERCODE = bllBase.String(row["cIntroducerCode"], true),
                        CTEAMLEADER = bllBase.String(row["cTeamLeader"], true),
                        CRELATIONSHIPCODE = bllBase.String(row["cRelationshipCode"], true),
                        CSEGMENT = bllBase.String(row["cSegment"], true)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Lists arbitrage clients for a close-out date and returns finalresult, with an optional
        /// message zip followed by the rows payload.
        /// </summary>
        public List<clsZipFile> getArbitrageClients(int tnAngleSelection, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnOnlyAbitrageclients)
        {
            DataSet ds = new DataSet();
            List<ListContainer> lstdetails = new List<ListContainer>();
            ds = new dalImportHairCut(CurrUserObj).getArbitrageClients(tnAngleSelection, tdCloseoutdate, tcFohavingfilter, tcExchangecode, tcBooktypecode, tnSettlement, tnOnlyAbitrageclients);
            // Table 0 holds the client rows, and table 1 holds the message lines.
            List<AribitrageClientsSC> lstarbiclients = FillArbiClients(ds.Tables[0]);
            if (ds != null && ds.Tables[1].Rows.Count > 0)
            {
                // Each cmessage must be a string; a DBNull value fails the cast with
                // InvalidCastException. The new list replaces whatever result held before.
                result = ds.Tables[1].AsEnumerable().Select(dataRow => (string)dataRow["cmessage"]).ToList();
                // The messages are given to Compressor.createZip as its string array, under a name
                // from bllBase.getFileName.
                if (result.Count > 0) finalresult.Add(Compressor.createZip(bllBase.getFileName().ToString(), result.ToArray()));
                else finalresult.Add(Compressor.createZip("Emptytxt", new string[] { }));
            }
            // The rows payload is added after any message zip, so its index in the returned list
            // depends on whether table 1 had rows and on earlier calls.
            lstdetails = Compressor.AddCollection(Compressor.ExeByte(lstarbiclients));
            finalresult.Add(Compressor.Execute(lstdetails));
            // The returned list is the field itself, so later calls on this instance add to the
            // list the caller already holds.
            return finalresult;
        }
        /// <summary>
        /// Maps arbitrage and clearing rows, and nearly every column is required. Client and scrip
        /// codes keep their spaces, and the two dates become dd/MM/yyyy text or null.
        /// Ntradingmemberexist is optional and becomes Y only when its trimmed value is Y,
        /// otherwise N. A null table returns null.
        /// </summary>
        public List<AribitrageClientsSC> FillArbiClients(DataTable vDataTable)
        {
            List<AribitrageClientsSC> lst = null;
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows select new AribitrageClientsSC
                    {
                        CCLIENTCODE = bllBase.StringWithoutTrim(row["cClientCode"], true),
                        CCLIENTNAME = bllBase.String(row["cClientName"], true),
                        CTERMCODE = bllBase.String(row["cTermCode"], true),
                        CFAMILY = bllBase.String(row["cFamily"], true),
                        CSUBCODE = bllBase.String(row["cSubCode"], true),
                        CBRANCHCODE = bllBase.String(row["cbranchcode"], true),
                        CSUBFAMILY = bllBase.String(row["cSubFamily"], true),
                        CDEALERCODE = bllBase.String(row["cDealerCode"], true),
                        CTEAMLEADER = bllBase.String(row["cTeamLeader"], true),
                        CINTRODUCERCODE = bllBase.String(row["cIntroducerCode"], true),
                        CRELATIONSHIPCODE = bllBase.String(row["cRelationshipCode"], true),

                        CSCRIPCODE = bllBase.StringWithoutTrim(row["cScripCode"], true),
                        CSCRIPNAME = bllBase.String(row["cScripName"], true),
                        NPRODUCTCODE = bllBase.Int32(row["nproductcode"]),
                        NMULTIPLIER = bllBase.Double(row["nmultiplier"]),
                        CEXCHCODE = bllBase.String(row["cexchcode"], true),
                        CBOOKTYPE = bllBase.String(row["cBooktype"], true),
                        NVALLAN = bllBase.Double(row["nvallan"]),
                        DDTOFTRAN = BLLConverter.GetNullableDateTime(row, "ddoftran")?.ToString("dd/MM/yyyy"),
                        NSTRIKEPRICE = bllBase.Double(row["nstrikeprice"]),
                        COPTIONTYPE = bllBase.String(row["coptiontype"], true),
                        CINSTRUTYP = bllBase.String(row["cinstrutyp"], true),
                        NBASEUNIT = bllBase.Double(row["nBaseUnit"]),
                        CUNITOFMEASUREMENT = bllBase.String(row["cUnitOfMeasurement"], true),
                        CUNITOFTRADING = bllBase.String(row["cUnitOfTrading"], true),
                        NTRADEABLELOT = bllBase.Double(row["nTradeableLot"]),
                        NPRICENUMERATOR = bllBase.Double(row["nPriceNumerator"]),
                        NPRICEDENOMINATOR = bllBase.Double(row["nPriceDenominator"]),
                        NGENERALNUMERATOR = bllBase.Double(row["nGeneralNumerator"]),
                        NGENERALDENOMINATOR = bllBase.Double(row["nGeneralDenominator"]),
                        DEXPIRYDATE = BLLConverter.GetNullableDateTime(row, "dExpiryDate")?.ToString("dd/MM/yyyy"),
                        COPERATION = bllBase.String(row["cOperation"], true),
                        NTRADINGMEMBEREXIST = vDataTable.Columns.Contains("Ntradingmemberexist") ? bllBase.String(row["Ntradingmemberexist"], true) == "Y" ? "Y" : "N" : "N",
                        CFUTCLEARING = bllBase.String(row["CFUTCLEARING"], true),
                        CMEMBERSHIPCODE = bllBase.String(row["CMEMBERSHIPCODE"], true),
                        COLDCLIENTID = bllBase.String(row["COLDCLIENTID"], true),
                        CTRADINGMEMBERCODE = bllBase.String(row["CTRADINGMEMBERCODE"], true),
                        NPURCHQTY = bllBase.Double(row["NPURCHQTY"]),
                        NPURCHVALUE = bllBase.Double(row["NPURCHVALUE"]),
                        NSALESQTY = bllBase.Double(row["NSALESQTY"]),
                        NSALESVALUE = bllBase.Double(row["NSALESVALUE"]),
                        NNETQTY = bllBase.Double(row["NNETQTY"]),
                        NNETVALUE = bllBase.Double(row["NNETVALUE"]),
                        NDELQUANTITY = bllBase.Double(row["nDelQuantity"]),
                        CSCRIPDOWNLOADCODE = bllBase.String(row["cscripdownloadcode"], true),
                        NTRADINGMEMBERCODE = bllBase.Double(row["ntradingmembercode"]),
                        NHAVALARATE = bllBase.Double(row["nhavalarate"]),
                        NMARKETRATE = bllBase.Double(row["nmarketrate"])
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Produces clearing-member or haircut results into the shared result and finalresult lists
        /// and returns finalresult.
        /// </summary>
        public List<clsZipFile> getClearingMembers(int tnSimplymergefile, DateTime tdCloseoutdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcPs03file, string tcPs04file)
        {
            DataSet ds = new DataSet();
            List<ListContainer> lstdetails = new List<ListContainer>();
            List<AribitrageClientsSC> lstarbiclients = new List<AribitrageClientsSC>();
            // A tcPs04file value of Haircut switches to a haircut run that takes tcPs03file as its
            // input. No rows are mapped in that case, so the payload holds an empty list.
            if (tcPs04file == "Haircut")
            {
                ds = new dalImportHairCut(CurrUserObj).Haircut(tcExchangecode, tcPs03file);
            }
            else
            {
                ds = new dalImportHairCut(CurrUserObj).getClearingMembers(tnSimplymergefile, tdCloseoutdate, tcExchangecode, tcBooktypecode, tnSettlement, tcPs03file, tcPs04file, bllCommon.filedirectory(CurrUserObj));
                // Clearing-member rows use the arbitrage mapper, so table 0 must carry the same
                // columns.
                lstarbiclients = FillArbiClients(ds.Tables[0]);
            }
            // Table 1 must exist in both branches, and a message zip is added only when it has
            // rows.
            if (ds != null && ds.Tables[1].Rows.Count > 0)
            {
                List<string> FilterStocks = ds.Tables[1].AsEnumerable().Select(dataRow => (string)dataRow["cmessage"]).ToList();
                // Messages are appended, so the zip holds this call's lines after any lines left
                // from earlier calls on this instance.
                result.AddRange(FilterStocks);
                if (result.Count > 0) finalresult.Add(Compressor.createZip(bllBase.getFileName().ToString(), result.ToArray()));
                else finalresult.Add(Compressor.createZip("Emptytxt", new string[] { }));
            }
            lstdetails = Compressor.AddCollection(Compressor.ExeByte(lstarbiclients));
            finalresult.Add(Compressor.Execute(lstdetails));
            // As in getArbitrageClients, the same finalresult list is returned each time.
            return finalresult;
        }
        /// <summary>
        /// Builds banned and market scrip files and returns the mapped rows, with both files zipped
        /// into vFileDetail, banned first.
        /// </summary>
        public clsZipFile getFOBanScripExport(string tcMarketfile, string tcBannedfile, string tcOperation, DateTime tdTransactiondate, out clsZipFile vFileDetail)
        {
            DataTable dt = new DataTable();
            vFileDetail = null;
            string tcMarketscrips = string.Empty, tcBannedscrips = string.Empty;
            dalImportHairCut odalimphaircut = new dalImportHairCut(CurrUserObj);
            // The out parameters come back in the order banned, market, which is also the order
            // they are zipped in.
            dt = odalimphaircut.getFOBanScripExport(tcMarketfile, tcBannedfile, tcOperation, tdTransactiondate, out tcBannedscrips, out tcMarketscrips);
            odalimphaircut.Dispose();
            odalimphaircut = null;
            // Both paths go into one zip named by bllBase.getFileName.
            vFileDetail = Compressor.createZip(bllBase.getFileName().ToString(), new string[] { tcBannedscrips, tcMarketscrips });
            return Compressor.Execute(FillFOBanScrip(dt));
        }
        /// <summary>
        /// Variant of the banned-scrip export that also takes an exchange and a file flag. It
        /// returns both file paths through out parameters and releases its resources in finally.
        /// </summary>
        public clsZipFile Omnenowderivativesbanned(string tcMarketfile, string tcBannedfile, string tcOperation, out string tcBannedscrips, DateTime tdTransactiondate, out string tcUnbannedscrips, bool tlPriderenfile, string tcExchangecode, out clsZipFile vFileDetail)
        {
            vFileDetail = null;
            string completePath = bllBase.getDownloadPath("", false);
            dalImportHairCut odalimphaircut = new dalImportHairCut(CurrUserObj);
            DataTable dt = null;
            try
            {
                // The data call sets both out paths before they are zipped on the next line.
                dt = odalimphaircut.Omnenowderivativesbanned(completePath, tcMarketfile, tcBannedfile, tcOperation, out tcBannedscrips, tdTransactiondate, out tcUnbannedscrips, tlPriderenfile, tcExchangecode);
                vFileDetail = Compressor.createZip(bllBase.getFileName().ToString(), new string[] { tcBannedscrips, tcUnbannedscrips });
                return Compressor.Execute(FillFOBanScrip(dt));
            }
            catch (Exception lcNewEx)
            {
                throw lcNewEx;
            }
            finally
            {
                // finally runs after Compressor.Execute has serialized the rows, so disposing dt
                // here does not affect the returned payload. It also runs when the data call
                // throws.
                odalimphaircut.Dispose();
                odalimphaircut = null;
                DisposeDataTable(ref dt);
            }
        }
        /// <summary>
        /// All listed columns are required, and the change in open interest comes from nchangeopen.
        /// A null table returns null.
        /// </summary>
        public List<FoBanScripSC> FillFOBanScrip(DataTable vDataTable)
        {
            List<FoBanScripSC> lst = null;
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows
                           select new FoBanScripSC
                           {
                               CINSTRUMENT = bllBase.String(row["cinstrument"], true),
                               CSYMBOL = bllBase.String(row["csymbol"], true),
                               CEXPIRYDATE = bllBase.String(row["cexpirydate"], true),
                               NSTRIKEPRICE = bllBase.Double(row["nstrikeprice"]),
                               COPTIONTYPE = bllBase.String(row["coptiontype"], true),
                               NHIGH = bllBase.Double(row["nhigh"]),
                               NLOW = bllBase.Double(row["nlow"]),
                               NCLOSE = bllBase.Double(row["nclose"]),
                               NSETTLEPRICE = bllBase.Double(row["nsettleprice"]),
                               NCONTRACTS = bllBase.Double(row["ncontracts"]),
                               NVALUEINLAKHS = bllBase.Double(row["nvalueinlakhs"]),
                               NOPENINTEREST = bllBase.Double(row["nopeninterest"]),
                               NCHANGOPEN = bllBase.Double(row["nchangeopen"]),
                               CTIMESTAMP = bllBase.String(row["ctimestamp"], true)
                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Returns narrations plus series filtered by tag, as three entries: narrations, ECA
        /// series, then RZP series.
        /// </summary>
        public clsZipFile GetMasterDetails()
        {
            DataTable dt = new DataTable();
            DataTable dt1 = new DataTable();
            List<ListContainer> lstdetails = new List<ListContainer>();
            dt1 = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(1, 0, "", "", "", "ADDON");
            List<getNarrationmaster> lstNarrationmaster = ToNarrationList(dt1);
            dt = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(1, 0, "", "", "", "ADDON");
            List<getSeriesmaster> lstSeriesmaster = bllCommon.FillgetSeriesmasterSC(dt);
            // Equals on SERIESTAG is an ordinal, case-sensitive match. It throws
            // NullReferenceException for a series with no tag.
            List<getSeriesmaster> lstecaseries = lstSeriesmaster.Where(a => a.SERIESTAG.Equals("ECA")).ToList();
            List<getSeriesmaster> razorpayseries = lstSeriesmaster.Where(a => a.SERIESTAG.Equals("RZP")).ToList();
            lstdetails = Compressor.AddCollection(Compressor.ExeByte(lstNarrationmaster), Compressor.ExeByte(lstecaseries), Compressor.ExeByte(razorpayseries));
            return Compressor.Execute(lstdetails);
        }
        /// <summary>
        /// Narration lines keep their spaces; only the code is trimmed.
        /// </summary>
        private static List<getNarrationmaster> ToNarrationList(DataTable tbl)
        {
            List<getNarrationmaster> lst = null;
            try
            {
                lst = (from DataRow row in tbl.Rows
                       select new getNarrationmaster
                       {
                           CODE = bllBase.String(row["cCode"], true),
                           NARRATION1 = bllBase.StringWithoutTrim(row["cNarration1"], true),
                           NARRATION2 = bllBase.StringWithoutTrim(row["cNarration2"], true),
                           NARRATION3 = bllBase.StringWithoutTrim(row["cNarration3"], true),
                           NARRATION4 = bllBase.StringWithoutTrim(row["cNarration4"], true),
                       }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Reads a reverse-payment file through the data layer and returns its rows. The data
        /// object and table are released in finally.
        /// </summary>
        public clsZipFile ReversePaymentdet(string tcFilename)
        {
            DataTable dt = new DataTable();
            dalImportHairCut odalimphaircut = new dalImportHairCut(CurrUserObj);
            try
            {
                dt = odalimphaircut.getReversePayment(tcFilename);
                List<Reversepayment> lstData = Filldetails(dt);
                // Compressor.Execute runs before finally, so the rows are serialized while dt is
                // still intact.
                return Compressor.Execute(lstData);
            }
            catch (Exception lcNewEx)
            {
                throw lcNewEx;
            }
            finally
            {
                odalimphaircut.Dispose();
                odalimphaircut = null;
                DisposeDataTable(ref dt);
            }
        }
        /// <summary>
        /// Maps payment rows for editing. A null table yields an empty list, unlike most Fill
        /// methods here.
        /// </summary>
        public List<Reversepayment> Filldetails(DataTable vDataTable)
        {
            List<Reversepayment> lst = new List<Reversepayment>();
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows
                           select new Reversepayment
                           {
                               // Each row starts as Unchanged. The two dates are formatted as
                               // yyyy-MM-dd HH:mm:ss and parsed back, which drops fractions of a
                               // second: 10:15:30.750 becomes 10:15:30.
                               RowState = "Unchanged",
                               CCLIENTCODE = bllBase.String(row["cClientcode"], true),
                               NTOKENNO = bllBase.Int32(row["nTokenno"]),
                               CVOUCHERNO = bllBase.String(row["cVoucherNo"], true),
                               CREMARK = bllBase.String(row["cRemark"], true),
                               NRETURNFLAG = bllBase.Int32(row["nReturnFlag"]),
                               CDRCR = bllBase.String(row["cdrcr"], true),
                               NDAMOUNT = bllBase.Double(row["ndamount"]),
                               CSTATUS = bllBase.String(row["cStatus"], true),
                               NCAMOUNT = bllBase.Double(row["ncamount"]),
                               CUSERNOTE = bllBase.String(row["cUserNote"], true),
                               DTOFTRAN = DateTime.ParseExact(bllBase.DateTime(row["dtoftran"]).ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")),
                               NENTRYTYPE = bllBase.Int32(row["nentrytype"]),
                               CEXCHANGE = bllBase.String(row["cexchange"], true),
                               CBOOKTYPE = bllBase.String(row["cbooktype"], true),
                               NVALLAN = bllBase.Int32(row["nvallan"]),
                               CSPECIAL = bllBase.String(row["cspecial"], true),
                               CBRANCHCODE = bllBase.String(row["cbranchcode"], true),
                               NPRODUCTCODE = bllBase.Int32(row["nproductcode"]),
                               NSUBPRODUCTCODE = bllBase.Int32(row["nsubproductcode"]),
                               DREQUESTDT = DateTime.ParseExact(bllBase.DateTime(row["drequestdt"]).ToString("yyyy-MM-dd HH:mm:ss"),"yyyy-MM-dd HH:mm:ss",new CultureInfo("en-US")),
                               nError = bllBase.Int32(row["nError"]),
                               NJVAMOUNT = bllBase.Double(row["NJV"])
                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Takes a compressed, serialized List&lt;Reversepayment&gt; file from the download folder
        /// and rewrites it as XML with schema. It then passes that file to the data layer and
        /// returns the data layer's message.
        /// </summary>
        public string UpdateReversalPayReq(string tcPaymentfile)
        {
            string lcmessage = string.Empty;
            DataTable rechchqdetails = new DataTable();
            // The name is checked against the download folder before reading; a name outside it
            // throws UnauthorizedAccessException.
            byte[] data = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcPaymentfile));
            byte[] decompressedBytes = Compressor.getUncompressByteArray(data);
            // If the bytes deserialize to anything other than List<Reversepayment>, the as cast
            // gives null and the next conversion receives null.
            object oBLayer = Serialization.Server.Deserialize(decompressedBytes); var lstInventory = oBLayer as List<Reversepayment>;
            rechchqdetails = XmlFileWriter.ListToDataTable(lstInventory);
            // The table name becomes the row element name in the XML written below.
            rechchqdetails.TableName = "ReverPaymentDetails";
            // A new GUID per call gives each request its own file name, so concurrent calls do not
            // overwrite each other's XML. The name has no extension.
            string randomName = bllBase.getDownloadPath("", false) + "ReverPaymentDetail" + System.Guid.NewGuid().ToString();
            // WriteSchema stores the column types with the data, so the reader can rebuild the
            // table with the same types.
            rechchqdetails.WriteXml(randomName, System.Data.XmlWriteMode.WriteSchema);
            dalImportHairCut odalobj = new dalImportHairCut(CurrUserObj);
            // The data layer receives the full path of the XML file, not the rows themselves.
            lcmessage = odalobj.UpdateReversalpayrequest(randomName);
            odalobj.Dispose();
            odalobj = null;
            // The table, buffers and list are released only after the data call returns.
            DisposeDataTable(ref rechchqdetails);
            data = null;
            decompressedBytes = null;
            DisposeGenericList(ref lstInventory);
            return lcmessage;
        }
        /// <summary>
        /// Prepares the edited reverse-payment list the same way as UpdateReversalPayReq. It then
        /// asks the data layer for receipt and journal entries built from that list and returns
        /// both lists as two entries.
        /// </summary>
        public clsZipFile Exportpaymentreverse(string tcPaymentfile, string tcDebitAc, string tcJvseriescode, string tcReceiptseriescode, DateTime tdTransactiondate, DateTime tdJvdate, string tcJvnarrationcode, string tcJvnarration1, string tcJvnarration2, string tcJvnarration3, string tcJvnarration4, DateTime tdRecdate, string tcRecNarrationcode, string tcRecnarration1, string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            string lcmessage = string.Empty;
            DataTable rechchqdetails = new DataTable();
            DataSet ds = new DataSet();
            string tcFiletoimport = string.Empty;
            string completePath = bllBase.getDownloadPath("", false);
            byte[] data = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcPaymentfile));
            byte[] decompressedBytes = Compressor.getUncompressByteArray(data);

            // Decodes the file the same way as UpdateReversalPayReq: read, decompress, deserialize
            // and cast with as.
            object oBLayer = Serialization.Server.Deserialize(decompressedBytes); var lstInventory = oBLayer as List<Reversepayment>;
            rechchqdetails = XmlFileWriter.ListToDataTable(lstInventory);
            rechchqdetails.TableName = "ReverPaymentDetails";
            // Each call writes its own GUID-named XML file in the download folder for the data
            // layer to read.
            string randomName = bllBase.getDownloadPath("", false) + "ReverPaymentDetail" + System.Guid.NewGuid().ToString();
            rechchqdetails.WriteXml(randomName, System.Data.XmlWriteMode.WriteSchema);
            dalImportHairCut odalobj = new dalImportHairCut(CurrUserObj);
            // Table 0 holds the receipt entries and table 1 the journal entries; both must be
            // present.
            ds = new dalImportHairCut(CurrUserObj).ExportReversepayment(randomName, tcDebitAc, tcJvseriescode, tcReceiptseriescode, tdTransactiondate, tdJvdate, tcJvnarrationcode, tcJvnarration1, tcJvnarration2, tcJvnarration3, tcJvnarration4, tdRecdate, tcRecNarrationcode, tcRecnarration1, tcRecnarration2, tcRecnarration3, tcRecnarration4);
            List<ScReciptImport> lstreceipts = FillLedger(ds.Tables[0]);
            List<ScJvImport> lstjv = FillJv(ds.Tables[1]);
            List<ListContainer> ltt = new List<ListContainer>();
            // Receipts are the first entry and journal entries the second.
            ltt = Compressor.AddCollection(Compressor.ExeByte(lstreceipts), Compressor.ExeByte(lstjv));
            return Compressor.Execute(ltt);
        }
        /// <summary>
        /// Maps receipt rows into the receipt-import shape. Several fields are fixed rather than
        /// read: selected and entry UID are 1, the fillers are empty or 0, the UTR number is 001
        /// and the purpose code is 12. Amount and deposit amount both take ncamount, both
        /// indicators take cdrcr, and the transfer mode comes from chequenumber. A null table gives
        /// an empty list.
        /// </summary>
        public List<ScReciptImport> FillLedger(DataTable vDataTable)
        {
            List<ScReciptImport> lst = new List<ScReciptImport>();
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows
                           select new ScReciptImport
                           {
                               inSelected = 1,
                               icVoucherNo = bllBase.String(row["cVoucherNo"], true),
                               idVoucherDate = bllBase.DateTime(row["dtoftran"]),
                               icBankCode = bllBase.String(row["ccode"], true),
                               icExchange = bllBase.String(row["cexchange"], true),
                               icBranchCode = bllBase.String(row["cbranchcode"], true),
                               icFiller = "",
                               inAmount = bllBase.Double(row["ncamount"]),
                               icdrcrindicator = bllBase.String(row["cdrcr"], true),
                               icContraEntry = bllBase.String(row["cContraEntry"], true),
                               icclientcode = bllBase.String(row["cclientcode"], true),
                               inDepositamount = bllBase.Double(row["ncamount"]),
                               iccrdrindicator = bllBase.String(row["cdrcr"], true),
                               icnarration1 = bllBase.String(row["cnarration1"], true),
                               icnarration2 = bllBase.String(row["cnarration2"], true),
                               icnarration3 = bllBase.String(row["cnarration3"], true),
                               icnarration4 = bllBase.String(row["cnarration4"], true),
                               inBankReco = bllBase.Int32(row["nbankreco"]),
                               icFiller2 = "",
                               lcAcBkCode = bllBase.String(row["cACBKCODE"], true),
                               icFiller3 = "",
                               icAccountNumber = bllBase.String(row["cACNO"], true),
                               icReChqNum = bllBase.String(row["cRContNumber"], true),
                               inChqBounStatus = bllBase.Int32(row["nchqbounstatus"]),
                               inFiller4 = 0,
                               inProdCode = bllBase.Int32(row["nproductcode"]),
                               inEntryIndicator = bllBase.Int32(row["nentyrindicator"]),
                               inEntryUID = 1,
                               ModeofTransfer = bllBase.String(row["chequenumber"], true),
                               cUtrnumber = "001",
                               nPurposecode = 12,
                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
        /// <summary>
        /// Maps journal rows with the special-JV flag fixed at N and the entry indicator fixed at
        /// 0. Settlement comes from nvallan and the amount from ncamount. A null table gives an
        /// empty list.
        /// </summary>
        public List<ScJvImport> FillJv(DataTable vDataTable)
        {
            List<ScJvImport> lst = new List<ScJvImport>();
            try
            {
                if (vDataTable != null)
                {
                    lst = (from DataRow row in vDataTable.Rows
                           select new ScJvImport
                           {
                               inSelected = 1,
                               icvoucherno = bllBase.String(row["cVoucherNo"], true),
                               idvoucherdate = bllBase.DateTime(row["dtoftran"]),
                               icexchange = bllBase.String(row["cexchange"], true),
                               insettlement = bllBase.Int32(row["nvallan"]),
                               icBookTypecode = bllBase.String(row["cbooktype"], true),
                               icbranchcode = bllBase.String(row["cbranchcode"], true),
                               icspecialjv = "N",
                               icclientcode = bllBase.String(row["cclientcode"], true),
                               inamount = bllBase.Double(row["ncamount"]),
                               icdrcrindicator = bllBase.String(row["cdrcr"], true),
                               icnarration1 = bllBase.String(row["cnarration1"], true),
                               icnarration2 = bllBase.String(row["cnarration2"], true),
                               icnarration3 = bllBase.String(row["cnarration3"], true),
                               icnarration4 = bllBase.String(row["cnarration4"], true),
                               inentryindicator = 0,
                               inproductcode = bllBase.Int32(row["nproductcode"]),
                               insubproductcode = bllBase.Int32(row["nsubproductcode"]),
                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }
    }
}
