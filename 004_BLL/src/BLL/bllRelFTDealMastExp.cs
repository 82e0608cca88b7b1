/*
 * Builds a downloadable export bundle of dealer records. It asks the data layer for dealers to add
 * or modify and, unless Optiontyp is "All", for dealers to delete. The returned rows are mapped
 * into typed record lists, and the files named in the accompanying "ready" tables are zipped. The
 * pieces are then packed in a fixed order through Compressor. Each query uses its own short-lived
 * data-access object built from the stored user. The two mapping helpers tolerate missing columns
 * by substituting defaults, so a query that returns fewer columns still produces records.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Business-layer wrapper around dalRelFTDealMastExp; it holds only the current user and
    /// creates a new data-access object for each query rather than keeping one open.
    /// </summary>
    public class bllRelFTDealMastExp : BllDisposable
    {
        /// <summary>
        /// The user object is kept so that every dalRelFTDealMastExp created later is constructed
        /// with the same user.
        /// </summary>
        public bllRelFTDealMastExp(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private and set only in the constructor, so every query made by one instance runs as the
        /// same user.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// The tcFilepath and tcFilename arguments are overwritten before they are first read, so
        /// the values the caller passes do not reach the data layer. The result is whatever
        /// Compressor.Execute builds from three parts: serialized additions, the zip of ready
        /// files, and serialized deletions.
        /// </summary>
        public clsZipFile getRelFTDelMastExport(string tcFilepath, string tcFilename, DateTime tdTransactiondate, string tcFirmfilter, int tnSurvFlag, int tnSurvOnoff,
            string Optiontyp)
        {
            // These tables start out empty but are replaced by the data-layer results;
            // ldtDataReady and ldtDatafile are filled through out parameters.
            DataTable ldtDataAdd = new DataTable();
            DataTable ldtDataDelete = new DataTable();
            DataTable ldtDataReady = new DataTable();
            DataTable ldtDatafile = new DataTable();
            List<ListContainer> list = new List<ListContainer>();
            List<tblDeletion> ltblDelete = new List<tblDeletion>();
            // The file-name prefix is the string General.Date2MonthID returns for 333, followed by
            // an underscore.
            string tcActualUploadFileName = General.Date2MonthID(333) + "_";

            // The 24-hour time is appended, so a call at 14:30:05 produces "<prefix>_143005.frl";
            // two calls within the same second get the same name.
            tcFilename = tcActualUploadFileName + DateTime.Now.ToString("HHmmss") + ".frl";
            // The earlier assignment to tcFilename and this path are what the data layer receives,
            // not the caller's arguments.
            tcFilepath = bllBase.getDownloadPath("");

            // The data-access object is disposed as soon as its query returns and the variable is
            // nulled, so the deletion branch below must construct a fresh instance.
            dalRelFTDealMastExp dal = new dalRelFTDealMastExp(CurrUserObj);
            // Besides the addition rows, this call fills ldtDataReady with the rows whose
            // RelDealerName column names the binary files to zip.
            ldtDataAdd = dal.getRelDealerCreationDtls(tcFilepath, tcFilename, out ldtDataReady, tdTransactiondate, tcFirmfilter, tnSurvFlag, tnSurvOnoff, Optiontyp);
            dal.Dispose();
            dal = null;
            // Starting from an empty list means a null result table still gives Compressor an
            // empty addition list instead of null.
            List<tblAddModification> ltblAdd = new List<tblAddModification>();

            if (ldtDataAdd != null)
                ltblAdd = MapAddModifications(ldtDataAdd);

            // This is a case-sensitive ordinal string comparison. Only the exact value "All" skips
            // deletions, and then ltblDelete stays the empty list created above.
            if (Optiontyp != "All")
            {
                // The deletion file name is built the same way as the addition name, so within the
                // same second both names are identical.
                string tcActualDeleteFileName = General.Date2MonthID(333) + "_";
                tcFilename = tcActualDeleteFileName + DateTime.Now.ToString("HHmmss") + ".frl";

                dal = new dalRelFTDealMastExp(CurrUserObj);
                // The second out table, ldtDatafile, lists further files for this run that must be
                // zipped along with the addition files.
                ldtDataDelete = dal.getRelDealerDeletionDtls(tcFilepath, tcFilename, out ldtDatafile, tdTransactiondate, tcFirmfilter);
                dal.Dispose();
                dal = null;

                // The list is reset so that a null deletion table still yields an empty list
                // rather than null.
                ltblDelete = new List<tblDeletion>();
                if (ldtDataDelete != null)
                    ltblDelete = MapDeletions(ldtDataDelete);

                // Deletion-side files are merged into the ready table so that one zip holds both
                // sets. If the additions query returned no table, an empty one is created first.
                // DataTable.Merge then adds the missing columns by default, so RelDealerName
                // exists afterwards.
                if (ldtDatafile != null && ldtDatafile.Rows.Count > 0)
                {
                    if (ldtDataReady == null)
                        ldtDataReady = new DataTable();
                    ldtDataReady.Merge(ldtDatafile);
                }
            }


            // A new clsZipFile is the fallback so that zip.ZipStream can still be read below when
            // there are no files to compress.
            clsZipFile zip = new clsZipFile();
            if (ldtDataReady != null && ldtDataReady.Rows.Count > 0)
            {
                // Each RelDealerName value is cast directly to string. A DBNull in that column
                // throws InvalidCastException and aborts the whole export.
                string[] lzipfiles = ldtDataReady.AsEnumerable().Select(p => (string)p["RelDealerName"]).ToArray();
                // The archive name comes from bllBase.getFileName(), not from the .frl names built
                // above.
                zip = Compressor.createZip(bllBase.getFileName(), lzipfiles); //zip for the Binary file
            }

            // The order is additions, zip stream, deletions. Whatever later reads this bundle
            // depends on that positional order, so reordering or dropping an element changes the
            // output format even when a part is empty.
            list = Compressor.AddCollection(new[]
            {
                Compressor.ExeByte(ltblAdd),
                zip.ZipStream,
                Compressor.ExeByte(ltblDelete)
            });

            // The returned clsZipFile is produced by Compressor from the combined collection; this
            // method adds no wrapping of its own.
            return Compressor.Execute(list);
        }

        /// <summary>
        /// Projects every row of pdt into a tblAddModification, one record per row in row order, so
        /// an empty table gives an empty list. The try has an empty finally and no catch, so a
        /// conversion exception propagates to getRelFTDelMastExport instead of returning null.
        /// </summary>
        private static List<tblAddModification> MapAddModifications(DataTable pdt)
        {
            List<tblAddModification> list = null;
            try
            {
                list = (from rw in pdt.Rows.Cast<DataRow>()
                        select new tblAddModification
                        {
                            // Each property is read only when its column exists in the table;
                            // otherwise it gets a fixed default: 0 for numeric fields, an empty
                            // string for text, and DateTime.Today for COPENINGDATE. Two fields
                            // have a second source. NPINCODE uses NFAGRIPINCODE when NPINCODE is
                            // absent, and CEMAIL uses CFAMILYMAIL when CEMAIL is absent; only when
                            // both columns are missing does the default apply. The column checks
                            // run again for every row, which costs roughly one lookup per field
                            // per row. Values are converted through the bllBase Int32, String,
                            // Double and DateTime helpers, so any null handling depends on them.
                            CINDFLAG = pdt.Columns.Contains("CINDFLAG") ? bllBase.Int32(rw["CINDFLAG"]) : 0,
                            CFOFRONTCODE = pdt.Columns.Contains("CFOFRONTCODE") ? bllBase.String(rw["CFOFRONTCODE"]) : "",
                            CCTCLBRANCHCODE = pdt.Columns.Contains("CCTCLBRANCHCODE") ? bllBase.String(rw["CCTCLBRANCHCODE"]) : "",
                            CDEALERNAME = pdt.Columns.Contains("CDEALERNAME") ? bllBase.String(rw["CDEALERNAME"]) : "",
                            CPASSWORD = pdt.Columns.Contains("CPASSWORD") ? bllBase.String(rw["CPASSWORD"]) : "",
                            NCATEGORY = pdt.Columns.Contains("NCATEGORY") ? bllBase.Int32(rw["NCATEGORY"]) : 0,
                            CADDR1 = pdt.Columns.Contains("CADDR1") ? bllBase.String(rw["CADDR1"]) : "",
                            CADDR2 = pdt.Columns.Contains("CADDR2") ? bllBase.String(rw["CADDR2"]) : "",
                            CADDR3 = pdt.Columns.Contains("CADDR3") ? bllBase.String(rw["CADDR3"]) : "",
                            NPINCODE = pdt.Columns.Contains("NPINCODE") ? bllBase.Int32(rw["NPINCODE"]) : pdt.Columns.Contains("NFAGRIPINCODE") ? bllBase.Int32(rw["NFAGRIPINCODE"]) : 0,
                            CTELE = pdt.Columns.Contains("CTELE") ? bllBase.String(rw["CTELE"]) : "",
                            CFAX = pdt.Columns.Contains("CFAX") ? bllBase.String(rw["CFAX"]) : "",
                            CEMAIL = pdt.Columns.Contains("CEMAIL") ? bllBase.String(rw["CEMAIL"]) : pdt.Columns.Contains("CFAMILYMAIL") ? bllBase.String(rw["CFAMILYMAIL"]) : string.Empty,
                            CSTATUS = pdt.Columns.Contains("CSTATUS") ? bllBase.String(rw["CSTATUS"]) : "",
                            CRESERVED = pdt.Columns.Contains("CRESERVED") ? bllBase.Double(rw["CRESERVED"]) : 0,
                            CSURFLAG = pdt.Columns.Contains("CSURFLAG") ? bllBase.Double(rw["CSURFLAG"]) : 0,
                            CSURONOFF = pdt.Columns.Contains("CSURONOFF") ? bllBase.Double(rw["CSURONOFF"]) : 0,
                            CRESERVEDEALER = pdt.Columns.Contains("CRESERVEDEALER") ? bllBase.Double(rw["CRESERVEDEALER"]) : 0,
                            CNSECPCODE = pdt.Columns.Contains("CNSECPCODE") ? bllBase.String(rw["CNSECPCODE"]) : "",
                            CFILLER1 = pdt.Columns.Contains("CFILLER1") ? bllBase.String(rw["CFILLER1"]) : "",
                            CFILLER2 = pdt.Columns.Contains("CFILLER2") ? bllBase.String(rw["CFILLER2"]) : "",
                            CFILLER3 = pdt.Columns.Contains("CFILLER3") ? bllBase.String(rw["CFILLER3"]) : "",
                            CFILLER4 = pdt.Columns.Contains("CFILLER4") ? bllBase.String(rw["CFILLER4"]) : "",
                            CTRDALLOWED = pdt.Columns.Contains("CTRDALLOWED") ? bllBase.Double(rw["CTRDALLOWED"]) : 0,
                            CCLIENTVALID = pdt.Columns.Contains("CCLIENTVALID") ? bllBase.Double(rw["CCLIENTVALID"]) : 0,
                            CSPANONOFF = pdt.Columns.Contains("CSPANONOFF") ? bllBase.Double(rw["CSPANONOFF"]) : 0,
                            DERPARTCODE = pdt.Columns.Contains("DERPARTCODE") ? bllBase.String(rw["DERPARTCODE"]) : "",
                            CCTCLIPADDRESS = pdt.Columns.Contains("CCTCLIPADDRESS") ? bllBase.String(rw["CCTCLIPADDRESS"]) : "",
                            NMAXNOORDER = pdt.Columns.Contains("NMAXNOORDER") ? bllBase.Double(rw["NMAXNOORDER"]) : 0,
                            NBASKETSCRIPS = pdt.Columns.Contains("NBASKETSCRIPS") ? bllBase.Double(rw["NBASKETSCRIPS"]) : 0,
                            CALIASDEALER = pdt.Columns.Contains("CALIASDEALER") ? bllBase.String(rw["CALIASDEALER"]) : "",
                            CFAMILYNAME = pdt.Columns.Contains("CFAMILYNAME") ? bllBase.String(rw["CFAMILYNAME"]) : "",
                            EQFLAG = pdt.Columns.Contains("EQFLAG") ? bllBase.Double(rw["EQFLAG"]) : 0,
                            DERFLAG = pdt.Columns.Contains("DERFLAG") ? bllBase.Double(rw["DERFLAG"]) : 0,
                            COMBFLAG = pdt.Columns.Contains("COMBFLAG") ? bllBase.Double(rw["COMBFLAG"]) : 0,
                            BSEEQFLAG = pdt.Columns.Contains("BSEEQFLAG") ? bllBase.Double(rw["BSEEQFLAG"]) : 0,
                            NSEBSECOMBFLAG = pdt.Columns.Contains("NSEBSECOMBFLAG") ? bllBase.Double(rw["NSEBSECOMBFLAG"]) : 0,
                            NSEBSEEQFLAG = pdt.Columns.Contains("NSEBSEEQFLAG") ? bllBase.Double(rw["NSEBSEEQFLAG"]) : 0,
                            NSECASHCTCLBRANCHID = pdt.Columns.Contains("NSECASHCTCLBRANCHID") ? bllBase.String(rw["NSECASHCTCLBRANCHID"]) : "",
                            NSECASHCTCLID = pdt.Columns.Contains("NSECASHCTCLID") ? bllBase.String(rw["NSECASHCTCLID"]) : "",
                            CBRANCHNAME = pdt.Columns.Contains("CBRANCHNAME") ? bllBase.String(rw["CBRANCHNAME"]) : "",
                            NSEFOCTCLBRANCHID = pdt.Columns.Contains("NSEFOCTCLBRANCHID") ? bllBase.String(rw["NSEFOCTCLBRANCHID"]) : "",
                            NSEFOCTCLID = pdt.Columns.Contains("NSEFOCTCLID") ? bllBase.String(rw["NSEFOCTCLID"]) : "",
                            CADMINGROUPCODE = pdt.Columns.Contains("CADMINGROUPCODE") ? bllBase.String(rw["CADMINGROUPCODE"]) : "",
                            BSECASHCTCLBRANCHID = pdt.Columns.Contains("BSECASHCTCLBRANCHID") ? bllBase.String(rw["BSECASHCTCLBRANCHID"]) : "",
                            BSECASHCTCLID = pdt.Columns.Contains("BSECASHCTCLID") ? bllBase.String(rw["BSECASHCTCLID"]) : "",
                            CLOGINALLOWED = pdt.Columns.Contains("CLOGINALLOWED") ? bllBase.Double(rw["CLOGINALLOWED"]) : 0,
                            PARTTYPE = pdt.Columns.Contains("PARTTYPE") ? bllBase.Double(rw["PARTTYPE"]) : 0,
                            CONNMODE = pdt.Columns.Contains("CONNMODE") ? bllBase.String(rw["CONNMODE"]) : "",
                            NETNET = pdt.Columns.Contains("NETNET") ? bllBase.Double(rw["NETNET"]) : 0,
                            IWIN = pdt.Columns.Contains("IWIN") ? bllBase.Double(rw["IWIN"]) : 0,
                            LITE = pdt.Columns.Contains("LITE") ? bllBase.Double(rw["LITE"]) : 0,
                            MCXFOCTCLBRANCHID = pdt.Columns.Contains("MCXFOCTCLBRANCHID") ? bllBase.String(rw["MCXFOCTCLBRANCHID"]) : "",
                            MCXFOCTCLID = pdt.Columns.Contains("MCXFOCTCLID") ? bllBase.String(rw["MCXFOCTCLID"]) : "",
                            NCDXFOCTCLBRANCHID = pdt.Columns.Contains("NCDXFOCTCLBRANCHID") ? bllBase.String(rw["NCDXFOCTCLBRANCHID"]) : "",
                            NCDXFOCTCLID = pdt.Columns.Contains("NCDXFOCTCLID") ? bllBase.String(rw["NCDXFOCTCLID"]) : "",
                            PRODUCTTYPE = pdt.Columns.Contains("PRODUCTTYPE") ? bllBase.String(rw["PRODUCTTYPE"]) : "",
                            NSELBRANCHID = pdt.Columns.Contains("NSELBRANCHID") ? bllBase.String(rw["NSELBRANCHID"]) : "",
                            NSELCTCLID = pdt.Columns.Contains("NSELCTCLID") ? bllBase.String(rw["NSELCTCLID"]) : "",
                            MCXCFOCTCLBRANCHID = pdt.Columns.Contains("MCXCFOCTCLBRANCHID") ? bllBase.String(rw["MCXCFOCTCLBRANCHID"]) : "",
                            MCXCFOCTCLID = pdt.Columns.Contains("MCXCFOCTCLID") ? bllBase.String(rw["MCXCFOCTCLID"]) : "",
                            BSEDBRANCHID = pdt.Columns.Contains("BSEDBRANCHID") ? bllBase.String(rw["BSEDBRANCHID"]) : "",
                            BSEDCTCLID = pdt.Columns.Contains("BSEDCTCLID") ? bllBase.String(rw["BSEDCTCLID"]) : "",
                            NMCEFOCTCLBRANCHID = pdt.Columns.Contains("NMCEFOCTCLBRANCHID") ? bllBase.String(rw["NMCEFOCTCLBRANCHID"]) : "",
                            NMCEFOCTCLID = pdt.Columns.Contains("NMCEFOCTCLID") ? bllBase.String(rw["NMCEFOCTCLID"]) : "",
                            MCXCASHCTCLBRANCHID = pdt.Columns.Contains("MCXCASHCTCLBRANCHID") ? bllBase.String(rw["MCXCASHCTCLBRANCHID"]) : "",
                            MCXCASHCTCLID = pdt.Columns.Contains("MCXCASHCTCLID") ? bllBase.String(rw["MCXCASHCTCLID"]) : "",
                            MCXFFOCTCLBRANCHID = pdt.Columns.Contains("MCXFFOCTCLBRANCHID") ? bllBase.String(rw["MCXFFOCTCLBRANCHID"]) : "",
                            MCXFFOCTCLID = pdt.Columns.Contains("MCXFFOCTCLID") ? bllBase.String(rw["MCXFFOCTCLID"]) : "",
                            DSEBRANCHID = pdt.Columns.Contains("DSEBRANCHID") ? bllBase.String(rw["DSEBRANCHID"]) : "",
                            DSECTCLTID = pdt.Columns.Contains("DSECTCLTID") ? bllBase.String(rw["DSECTCLTID"]) : "",
                            MARKETDATAALLOWED = pdt.Columns.Contains("MARKETDATAALLOWED") ? bllBase.Double(rw["MARKETDATAALLOWED"]) : 0,
                            MCXSXCURPARTCODE = pdt.Columns.Contains("MCXSXCURPARTCODE") ? bllBase.String(rw["MCXSXCURPARTCODE"]) : "",
                            MCXEQPARTCODE = pdt.Columns.Contains("MCXEQPARTCODE") ? bllBase.String(rw["MCXEQPARTCODE"]) : "",
                            MCXFOPARTCODE = pdt.Columns.Contains("MCXFOPARTCODE") ? bllBase.String(rw["MCXFOPARTCODE"]) : "",
                            DSEPARTCODE = pdt.Columns.Contains("DSEPARTCODE") ? bllBase.String(rw["DSEPARTCODE"]) : "",
                            MCXPARTCODE = pdt.Columns.Contains("MCXPARTCODE") ? bllBase.String(rw["MCXPARTCODE"]) : "",
                            NSECPARTCODE = pdt.Columns.Contains("NSECPARTCODE") ? bllBase.String(rw["NSECPARTCODE"]) : "",
                            NSECFOCTCLBRANCHID = pdt.Columns.Contains("NSECFOCTCLBRANCHID") ? bllBase.String(rw["NSECFOCTCLBRANCHID"]) : "",
                            NSECFOCTCLID = pdt.Columns.Contains("NSECFOCTCLID") ? bllBase.String(rw["NSECFOCTCLID"]) : "",
                            COPENINGDATE = pdt.Columns.Contains("COPENINGDATE") ? bllBase.DateTime(rw["COPENINGDATE"]) : DateTime.Today,
                            BRCODE = pdt.Columns.Contains("BRCODE") ? bllBase.String(rw["BRCODE"]) : string.Empty,
                            CPANNUMBER = pdt.Columns.Contains("CPANNUMBER") ? bllBase.String(rw["CPANNUMBER"]) : string.Empty,
                            CDATEOFBIRTH = pdt.Columns.Contains("CDATEOFBIRTH") ? bllBase.String(rw["CDATEOFBIRTH"]) : string.Empty,
                            CDEALERCTCLIPADDRESS = pdt.Columns.Contains("CDEALERCTCLIPADDRESS") ? bllBase.String(rw["CDEALERCTCLIPADDRESS"]) : string.Empty,
                            CNSECASH = pdt.Columns.Contains("CNSECASH") ? bllBase.String(rw["CNSECASH"]) : string.Empty,
                            CNSECLIENTFRONTCODE = pdt.Columns.Contains("CNSECLIENTFRONTCODE") ? bllBase.String(rw["CNSECLIENTFRONTCODE"]) : string.Empty,
                            CNSEEXCHANGEUSERID = pdt.Columns.Contains("CNSEEXCHANGEUSERID") ? bllBase.String(rw["CNSEEXCHANGEUSERID"]) : string.Empty,
                            CBSECASH = pdt.Columns.Contains("CBSECASH") ? bllBase.String(rw["CBSECASH"]) : string.Empty,
                            CBSECLIENTFRONTCODE = pdt.Columns.Contains("CBSECLIENTFRONTCODE") ? bllBase.String(rw["CBSECLIENTFRONTCODE"]) : string.Empty,
                            CBSEEXCHANGEUSERID = pdt.Columns.Contains("CBSEEXCHANGEUSERID") ? bllBase.String(rw["CBSEEXCHANGEUSERID"]) : string.Empty,
                            CNSEFO = pdt.Columns.Contains("CNSEFO") ? bllBase.String(rw["CNSEFO"]) : string.Empty,
                            CNSEFOFRONTCODE = pdt.Columns.Contains("CNSEFOFRONTCODE") ? bllBase.String(rw["CNSEFOFRONTCODE"]) : string.Empty,
                            CNSEFOEXCHANGEUSERID = pdt.Columns.Contains("CNSEFOEXCHANGEUSERID") ? bllBase.String(rw["CNSEFOEXCHANGEUSERID"]) : string.Empty,
                            CNSECURFO = pdt.Columns.Contains("CNSECURFO") ? bllBase.String(rw["CNSECURFO"]) : string.Empty,
                            CNSECURFOFRONTCODE = pdt.Columns.Contains("CNSECURFOFRONTCODE") ? bllBase.String(rw["CNSECURFOFRONTCODE"]) : string.Empty,
                            CNSECURFOEXCHANGEUSERID = pdt.Columns.Contains("CNSECURFOEXCHANGEUSERID") ? bllBase.String(rw["CNSECURFOEXCHANGEUSERID"]) : string.Empty,
                            CMCXFO = pdt.Columns.Contains("CMCXFO") ? bllBase.String(rw["CMCXFO"]) : string.Empty,
                            CMCXFOFRONTCODE = pdt.Columns.Contains("CMCXFOFRONTCODE") ? bllBase.String(rw["CMCXFOFRONTCODE"]) : string.Empty,
                            CMCXFOEXCHANGEUSERID = pdt.Columns.Contains("CMCXFOEXCHANGEUSERID") ? bllBase.String(rw["CMCXFOEXCHANGEUSERID"]) : string.Empty,
                            CNCDXFO = pdt.Columns.Contains("CNCDXFO") ? bllBase.String(rw["CNCDXFO"]) : string.Empty,
                            CNCDXFOFRONTCODE = pdt.Columns.Contains("CNCDXFOFRONTCODE") ? bllBase.String(rw["CNCDXFOFRONTCODE"]) : string.Empty,
                            CNCDXFOEXCHANGEUSERID = pdt.Columns.Contains("CNCDXFOEXCHANGEUSERID") ? bllBase.String(rw["CNCDXFOEXCHANGEUSERID"]) : string.Empty,
                        }).ToList();
            }
            finally
            {

            }
            // This line is reached only after the projection completes, so the list is non-null
            // here; a failure leaves the method through an exception instead.
            return list;
        }

        /// <summary>
        /// Deletions carry only three fields: front code, CTCL branch code and an IP address. The
        /// address is read from the column CCTLIPADDRESS, which is spelled differently from the
        /// CCTCLIPADDRESS column used for additions.
        /// </summary>
        private static List<tblDeletion> MapDeletions(DataTable pdt)
        {
            List<tblDeletion> list = null;
            try
            {
                list = (from rw in pdt.Rows.Cast<DataRow>()
                        select new tblDeletion()
                        {
                            // Each missing column defaults to an empty string, so a deletion table
                            // that lacks all three columns still yields one blank record per row
                            // rather than an error.
                            CFOFRONTCODE = pdt.Columns.Contains("CFOFRONTCODE") ? bllBase.String(rw["CFOFRONTCODE"]) : "",
                            CCTCLBRANCHCODE = pdt.Columns.Contains("CCTCLBRANCHCODE") ? bllBase.String(rw["CCTCLBRANCHCODE"]) : "",
                            CCTLIPADDRESS = pdt.Columns.Contains("CCTLIPADDRESS") ? bllBase.String(rw["CCTLIPADDRESS"]) : "",
                        }).ToList();
            }
            finally
            {

            }
            // As with the addition mapper, the empty finally lets exceptions propagate, and an
            // empty table returns an empty list.
            return list;
        }
    }
}
