/*
 * Builds front-office export files from the results of database procedures. Every method works
 * through the session object it is given: it names a procedure, passes the arguments as
 * alternating name and value pairs, and then reads the first result table, any named output
 * values, or gcErrormessage to learn whether the call ended with gcProcedureDone. The haircut,
 * active-client and client master runs write the rows as comma-separated text through
 * oraprocedure.Writefile. They hand the written file names back through out parameters and return
 * null when the procedure or a write fails. The dealer master runs return the first table along
 * with the file name the procedure itself reports. No state is kept between calls, so the methods
 * can be called in any order.
 */
using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace nowprideren
{
    public partial class now_prideren_ctclexport : IDisposable
    {
        /// <summary>
        /// The scrips' haircuts for the front office, written to a file in tcFilepath whose full
        /// name is given back in tcHaircutfile. Returns the rows written.
        /// </summary>
        public DataTable Haircut(string tcFilepath, ldclasslibrary loLdcommon, string tcOperation, out string tcHaircutfile, string tcVersioncontrol, bool tlLocate, DateTime tdTransactiondate)
        {
            // The caller's operation goes to the procedure unchanged. The file prefix is Haircut,
            // so the name becomes Haircut, an underscore, the transaction date as two-digit day,
            // two-digit month and four-digit year with no separators, then .txt.
            return Haircutfile(loLdcommon, "Haircut", tcFilepath, "Haircut", out tcHaircutfile, tcOperation, tcVersioncontrol, tlLocate, tdTransactiondate);
        }

        /// <summary>The companies' haircuts for the front office, written as Haircut writes its file.</summary>
        public DataTable CompanyHaircut(string tcFilepath, ldclasslibrary loLdcommon, string tcOperation, out string tcCompanyhaircutfile, string tcVersioncontrol, bool tlLocate,
            DateTime tdTransactiondate)
        {
            // The procedure is CompanyHaircut, but the file prefix passed is Companyhaircut with a
            // lowercase h, so the written name is spelled differently from the procedure name.
            return Haircutfile(loLdcommon, "CompanyHaircut", tcFilepath, "Companyhaircut", out tcCompanyhaircutfile, tcOperation, tcVersioncontrol, tlLocate,
                tdTransactiondate);
        }

        /// <summary>
        /// The companies' MTF haircuts for the front office, written as Haircut writes its file;
        /// the special products' haircuts go to a second file, named in tcSpecialproductfile.
        /// </summary>
        public DataTable CompanyMtfHaircut(string tcFilepath, ldclasslibrary loLdcommon, string tcOperation, out string tcMtfhaircutfile, string tcVersioncontrol, bool tlLocate,
            DateTime tdTransactiondate, out string tcSpecialproductfile)
        {
            // Both out names are set to empty first, so every early return below leaves the caller
            // with empty names rather than stale ones.
            tcMtfhaircutfile = string.Empty;
            tcSpecialproductfile = string.Empty;
            // The empty output-name array means no output values are read back. The procedure's
            // first table holds the company MTF haircuts and the table at index 1 holds the
            // special products.
            DataSet loDataset = loLdcommon.Ld_Procedure("CompanyMtfHaircut", new string[0], "tcOperation", tcOperation, "tcVersioncontrol", tcVersioncontrol,
                "tlLocate", tlLocate, "tdTransactiondate", tdTransactiondate);
            // A procedure failure stops here before any file is written; the reason stays in
            // gcErrormessage.
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return null;
            // The name carries the transaction date as ddMMyyyy, the same pattern Haircutfile
            // uses. Columns are separated by commas.
            string lcFile = oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Companymtfhaircut_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            // The special-product file is attempted only when the first write returned a name.
            // This chaining lets the single null check below cover both failures.
            string lcSpecialfile = lcFile == null ? null : oraprocedure.Writefile(loLdcommon, ldclasslibrary.Ld_Table(loDataset, 1), tcFilepath, "Specialproduct_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            // Reached when either write failed. The out names stay empty in that case, even if the
            // first write returned a name.
            if (lcSpecialfile == null)
                return null;
            // The out names are assigned only after both writes succeed, so the caller gets both
            // names or neither.
            tcMtfhaircutfile = lcFile;
            tcSpecialproductfile = lcSpecialfile;
            // Copy gives the caller a table detached from the dataset, so changes to it do not
            // reach loDataset.
            return loDataset.Tables[0].Copy();
        }

        /// <summary>The ISINs' haircuts for the front office, written as Haircut writes its file.</summary>
        public DataTable IsinHaircut(string tcFilepath, ldclasslibrary loLdcommon, out string tcIsinhaircutfile, string tcVersioncontrol, bool tlLocate, DateTime tdTransactiondate)
        {
            // This is the only haircut run that sends an empty operation instead of a
            // caller-supplied one; the file prefix is Isinhaircut.
            return Haircutfile(loLdcommon, "IsinHaircut", tcFilepath, "Isinhaircut", out tcIsinhaircutfile, "", tcVersioncontrol, tlLocate, tdTransactiondate);
        }

        /// <summary>
        /// This is the shared body of the single-file haircut runs. It calls tcProcedure with the
        /// operation, version control, locate flag and transaction date, then writes the first
        /// table to tcName_ddMMyyyy.txt in tcFilepath. For tcName "Isinhaircut", the name is
        /// Isinhaircut, an underscore, eight date digits, then .txt.
        /// </summary>
        private static DataTable Haircutfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilepath, string tcName, out string tcFile, string tcOperation, string tcVersioncontrol,
            bool tlLocate, DateTime tdTransactiondate)
        {
            // On failure tcFile stays empty. Exportfile below leaves its file name null in the
            // same case, so callers of the two helpers see different failure values.
            tcFile = string.Empty;
            // The first result table is copied right away, before the error message is checked.
            DataTable loDatatable = loLdcommon.Ld_Procedure(tcProcedure, new string[0], "tcOperation", tcOperation, "tcVersioncontrol", tcVersioncontrol, "tlLocate", tlLocate,
                "tdTransactiondate", tdTransactiondate).Tables[0].Copy();
            // The file is written only when the procedure reported gcProcedureDone; otherwise
            // lcFile is null and nothing is written. Writefile also returns null when its own
            // write fails.
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcName + "_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            // A null result, whether from the procedure or from the write, returns null to the
            // caller with the out name still empty.
            if (lcFile == null)
                return null;
            // Holds the full file name that Writefile returned.
            tcFile = lcFile;
            // The same copied table that was written to the file is returned, so its rows match
            // the file's contents.
            return loDatatable;
        }

        /// <summary>
        /// The F&amp;O scrips banned and no longer banned of the exchange, for the front office
        /// (see oraprocedure.Bannedscrips), in the Prideren layout when tlPriderenfile.
        /// </summary>
        public DataTable Omnenowderivativesbanned(string tcFilepath, string tcMarketfile, string tcBannedfile, ldclasslibrary loLdcommon, string tcOperation, out string tcBannedscrips,
            DateTime tdTransactiondate, out string tcUnbannedscrips, bool tlPriderenfile, string tcExchangecode, ldclasslibrary loAldeRia)
        {
            // The work is delegated to oraprocedure.Bannedscrips under the procedure name
            // Omnenowderivativesbanned. The Prideren flag and exchange code are appended as
            // trailing name and value pairs after the fixed arguments. Both out file names come
            // back from that call.
            return oraprocedure.Bannedscrips(loLdcommon, "Omnenowderivativesbanned", tcFilepath, tcMarketfile, tcBannedfile, tcOperation,
                tdTransactiondate, out tcBannedscrips, out tcUnbannedscrips, "tlPriderenfile", tlPriderenfile, "tcExchangecode", tcExchangecode);
        }

        /// <summary>now_prideren_ctclexport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            // The only work Dispose does is to tell the runtime not to run a finalizer for this
            // instance.
            GC.SuppressFinalize(this);
        }

        // The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
        // its values to the database procedure of its own name through the session
        // (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcClientfilter, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, string tcPriderenfile, int tnExportclearbalance, DateTime tdEnddate,
            string tcExchange, int tnSebiproductflag, string tcProductclassification, bool tlFlag,
            int tnIgnoreprovider)
        {
            // tcOutdealerfile is named both in the output-name array and as a trailing pair with a
            // null value, which gives the procedure a slot to fill. The next statement reads that
            // slot back.
            DataSet loResult = loLdcommon.Ld_Procedure("Financialposition", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcClientfilter", tcClientfilter,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tcPriderenfile", tcPriderenfile, "tnExportclearbalance", tnExportclearbalance,
                "tdEnddate", tdEnddate, "tcExchange", tcExchange, "tnSebiproductflag", tnSebiproductflag,
                "tcProductclassification", tcProductclassification, "tlFlag", tlFlag,
                "tnIgnoreprovider", tnIgnoreprovider, "tcOutdealerfile", null);
            // The file name is taken from the named output value of the result, not from the rows.
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            // Only the first table is handed back, as a copy detached from loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This overload calls the same procedure but sends tcStartdealercode, tcSebiproduct and
        /// tlFlag2 where the other sends tcClientfilter, tcPriderenfile and
        /// tcProductclassification. Because its ninth parameter is a bool instead of a string,
        /// callers choose an overload through their argument types.
        /// </summary>
        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, bool tlFlag, int tnExportclearbalance, DateTime tdEnddate, string tcExchange,
            int tnSebiproductflag, string tcSebiproduct, bool tlFlag2, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financialposition", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tlFlag", tlFlag, "tnExportclearbalance", tnExportclearbalance, "tdEnddate", tdEnddate,
                "tcExchange", tcExchange, "tnSebiproductflag", tnSebiproductflag, "tcSebiproduct", tcSebiproduct,
                "tlFlag2", tlFlag2, "tnIgnoreprovider", tnIgnoreprovider, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the dealer filters with an end date and a code filter, reads tcOutdealerfile back
        /// the same way Financialposition does, and returns the first table.
        /// </summary>
        public DataTable InvBoholding(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, bool tlFlag, DateTime tdEnddate, int tnCodefilter, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("InvBoholding", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tlFlag", tlFlag, "tdEnddate", tdEnddate, "tnCodefilter", tnCodefilter,
                "tnIgnoreprovider", tnIgnoreprovider, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This is the smallest of the dealer master runs: it has no date arguments, only the
        /// dealer and firm filters, version, flag and provider setting.
        /// </summary>
        public DataTable CommodityFinance(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, bool tlFlag, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CommodityFinance", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tlFlag", tlFlag, "tnIgnoreprovider", tnIgnoreprovider, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This overload ends with tlExcludeclients and tnIgnoreprovider. The one further down ends
        /// with tlBisdealerpanexport, tnIgnoreprovider and a string front code, and that trailing
        /// string is what separates the two for callers.
        /// </summary>
        public DataTable Dealerclmapping(ldclasslibrary loLdcommon, string tcFilepath, int tnEntirefirm,
            string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, int tnEntiredealer, string tcVersionnumber,
            out string tcOutdealerfile, bool tlExcludeclients, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dealerclmapping", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntirefirm", tnEntirefirm, "tcFirmfilter", tcFirmfilter,
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tnEntiredealer", tnEntiredealer,
                "tcVersionnumber", tcVersionnumber, "tlExcludeclients", tlExcludeclients,
                "tnIgnoreprovider", tnIgnoreprovider, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Dealer codes are passed as an entire-code value plus a from-and-to range, all as
        /// strings; there is no client or date filter here.
        /// </summary>
        public DataTable Dealersegmentmapping(ldclasslibrary loLdcommon, string tcFilepath,
            string tcEntiredealercode, string tcFromdealercode, string tcTodealercode, string tcVersionnumber,
            bool tlFlag, int tnEntirefirm, string tcFirmfilter, out string tcOutdealerfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dealersegmentmapping", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tcEntiredealercode", tcEntiredealercode,
                "tcFromdealercode", tcFromdealercode, "tcTodealercode", tcTodealercode,
                "tcVersionnumber", tcVersionnumber, "tlFlag", tlFlag, "tnEntirefirm", tnEntirefirm,
                "tcFirmfilter", tcFirmfilter, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Here the output value is named tcOutproductfile, and that name must match in the
        /// output-name array, the trailing pair and the Ld_Output call.
        /// </summary>
        public DataTable Productenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutproductfile,
            string tcVersionnumber, bool tlFlag, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Productenabled", new string[] { "tcOutproductfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tlFlag", tlFlag, "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnIgnoreprovider", tnIgnoreprovider, "tcOutproductfile", null);
            tcOutproductfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutproductfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This follows Productenabled, adds tnEntiredealer, and reads the file name from
        /// tcOutexchangefile.
        /// </summary>
        public DataTable Invexchangeenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutexchangefile,
            string tcVersionnumber, bool tlFlag, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            int tnEntiredealer, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Invexchangeenabled", new string[] { "tcOutexchangefile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tlFlag", tlFlag, "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntiredealer", tnEntiredealer, "tnIgnoreprovider", tnIgnoreprovider, "tcOutexchangefile", null);
            tcOutexchangefile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutexchangefile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The output name is spelled tcOutechangefile, and the same spelling is used in all three
        /// places it appears. Changing one of them alone would stop the file name from being read
        /// back.
        /// </summary>
        public DataTable OnlineOffline(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutechangefile,
            string tcVersionnumber, bool tlFlag, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            int tnModifieddata, int tnProductenable, int tnBrokerid, string tcRolename, string tcRoletype,
            int tnBranchid, int tnDecimalpref, string tcUserdefined7, string tcInvestclient, string tcBranchid,
            int tnMarketwatch, int tnCodefilter, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("OnlineOffline", new string[] { "tcOutechangefile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tlFlag", tlFlag, "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnModifieddata", tnModifieddata, "tnProductenable", tnProductenable, "tnBrokerid", tnBrokerid,
                "tcRolename", tcRolename, "tcRoletype", tcRoletype, "tnBranchid", tnBranchid,
                "tnDecimalpref", tnDecimalpref, "tcUserdefined7", tcUserdefined7, "tcInvestclient", tcInvestclient,
                "tcBranchid", tcBranchid, "tnMarketwatch", tnMarketwatch, "tnCodefilter", tnCodefilter,
                "tnIgnoreprovider", tnIgnoreprovider, "tcOutechangefile", null);
            tcOutechangefile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutechangefile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Clientexportenabled sends every OnlineOffline argument in the same order, then adds
        /// frequency, sequence, a second user-defined value, the NRI, password-reset and reset
        /// flags, and the SMS and email event setting.
        /// </summary>
        public DataTable Clientexportenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutechangefile,
            string tcVersionnumber, bool tlFlag, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            int tnModifieddata, int tnProductenable, int tnBrokerid, string tcRolename, string tcRoletype,
            int tnBranchid, int tnDecimalpref, string tcUserdefined7, string tcInvestclient, string tcBranchid,
            int tnMarketwatch, int tnCodefilter, int tnIgnoreprovider, string tcFrequency, string tcSequence,
            int tnUserdefined8, string tcInludenri, string tcAutotranpswreset, string tcResetansflag,
            string tcEventforsmsandemail)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientexportenabled", new string[] { "tcOutechangefile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tlFlag", tlFlag, "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnModifieddata", tnModifieddata, "tnProductenable", tnProductenable, "tnBrokerid", tnBrokerid,
                "tcRolename", tcRolename, "tcRoletype", tcRoletype, "tnBranchid", tnBranchid,
                "tnDecimalpref", tnDecimalpref, "tcUserdefined7", tcUserdefined7, "tcInvestclient", tcInvestclient,
                "tcBranchid", tcBranchid, "tnMarketwatch", tnMarketwatch, "tnCodefilter", tnCodefilter,
                "tnIgnoreprovider", tnIgnoreprovider, "tcFrequency", tcFrequency, "tcSequence", tcSequence,
                "tnUserdefined8", tnUserdefined8, "tcInludenri", tcInludenri,
                "tcAutotranpswreset", tcAutotranpswreset, "tcResetansflag", tcResetansflag,
                "tcEventforsmsandemail", tcEventforsmsandemail, "tcOutechangefile", null);
            tcOutechangefile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutechangefile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The firm is skipped through the string tcIgnorefirm here, where the other dealer runs
        /// use a firm filter with an entire-firm switch.
        /// </summary>
        public DataTable Dealerinfo(ldclasslibrary loLdcommon, string tcFilepath, string tcEntiredealercode,
            string tcFromdealercode, string tcTodealercode, string tcVersionnumber, bool tlFlag, string tcIgnorefirm,
            out string tcOutdealerfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dealerinfo", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tcEntiredealercode", tcEntiredealercode,
                "tcFromdealercode", tcFromdealercode, "tcTodealercode", tcTodealercode,
                "tcVersionnumber", tcVersionnumber, "tlFlag", tlFlag, "tcIgnorefirm", tcIgnorefirm,
                "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnIgnoreprovider is a short here, unlike the int in the other runs, so it reaches the
        /// procedure boxed as a short.
        /// </summary>
        public DataTable NowPriderendealerinfo(ldclasslibrary loLdcommon, string tcFilepath, string tcVersionnumber,
            int tnEntirefirm, string tcFirmfilter, out string tcOutdealerfile, bool tlFlag, short tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("NowPriderendealerinfo", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tcVersionnumber", tcVersionnumber, "tnEntirefirm", tnEntirefirm,
                "tcFirmfilter", tcFirmfilter, "tlFlag", tlFlag, "tnIgnoreprovider", tnIgnoreprovider,
                "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This extends the Dealerclmapping arguments with the dealer user id, modified-data
        /// switch, dealer exchange selection, head-office mapping switch and the dealer front code.
        /// </summary>
        public DataTable ClientDealermapping(ldclasslibrary loLdcommon, string tcFilepath, int tnEntirefirm,
            string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, int tnEntiredealer, string tcVersionnumber,
            out string tcOutdealerfile, bool tlBisdealerpanexport, int tnIgnoreprovider, int tnDealeruserid,
            int tnModifieddata, int tnDealerexchangeselection, int tnMapclientstoho, string tcUserdealerfrontcode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ClientDealermapping", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntirefirm", tnEntirefirm, "tcFirmfilter", tcFirmfilter,
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tnEntiredealer", tnEntiredealer,
                "tcVersionnumber", tcVersionnumber, "tlBisdealerpanexport", tlBisdealerpanexport,
                "tnIgnoreprovider", tnIgnoreprovider, "tnDealeruserid", tnDealeruserid,
                "tnModifieddata", tnModifieddata, "tnDealerexchangeselection", tnDealerexchangeselection,
                "tnMapclientstoho", tnMapclientstoho, "tcUserdealerfrontcode", tcUserdealerfrontcode,
                "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This calls the same Dealerclmapping procedure as the overload above, but sends
        /// tlBisdealerpanexport and tcUserdealerfrontcode where that one sends tlExcludeclients.
        /// </summary>
        public DataTable Dealerclmapping(ldclasslibrary loLdcommon, string tcFilepath, int tnEntirefirm,
            string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, int tnEntiredealer, string tcVersionnumber,
            out string tcOutdealerfile, bool tlBisdealerpanexport, int tnIgnoreprovider, string tcUserdealerfrontcode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dealerclmapping", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntirefirm", tnEntirefirm, "tcFirmfilter", tcFirmfilter,
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tnEntiredealer", tnEntiredealer,
                "tcVersionnumber", tcVersionnumber, "tlBisdealerpanexport", tlBisdealerpanexport,
                "tnIgnoreprovider", tnIgnoreprovider, "tcUserdealerfrontcode", tcUserdealerfrontcode,
                "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        // The client exports DAL's client master export runs: each hands its values to the database
        // procedure of its own name, writes the rows to a file named after it in tcFilepath and gives
        // back the file's full name; null when the procedure or the file failed (the reason in
        // gcErrormessage).
        public DataTable InvclientParticipantcode(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter,
            out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreprovider)
        {
            // The file is named InvclientParticipantcode.txt with no date in it, so repeated runs
            // into the same folder produce the same name.
            return Exportfile(loLdcommon, "InvclientParticipantcode", tcFilepath, out tcProductfile, "tnEntireclient", tnEntireclient, "tcClientlike", tcClientlike,
                "tnOnlyactiveclient", tnOnlyactiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber, "tlPriderenfile", tlPriderenfile,
                "tnTimeselection", tnTimeselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnoreprovider", tnIgnoreprovider);
        }

        public DataTable InvautoSqroffenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter,
            out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider)
        {
            // This matches InvclientParticipantcode and adds tnOnlymodified just before the
            // provider setting; the file is InvautoSqroffenabled.txt.
            return Exportfile(loLdcommon, "InvautoSqroffenabled", tcFilepath, out tcProductfile, "tnEntireclient", tnEntireclient, "tcClientlike", tcClientlike,
                "tnOnlyactiveclient", tnOnlyactiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber, "tlPriderenfile", tlPriderenfile,
                "tnTimeselection", tnTimeselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnOnlymodified", tnOnlymodified, "tnIgnoreprovider", tnIgnoreprovider);
        }

        public DataTable btstinfo(ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, string tcFilepath, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate,
            string tcVersionnumber, int tnOnlyactiveclient, int tnIgnorefirm, string tcFirmfilter, out string tcbtstfile, bool tlPriderenfile, int tnIgnoreprovider)
        {
            // Both the procedure and the file name are written in lowercase, so the file is
            // btstinfo.txt.
            return Exportfile(loLdcommon, "btstinfo", tcFilepath, out tcbtstfile, "tnEntireclient", tnEntireclient, "tcClientlike", tcClientlike, "tnTimeselection", tnTimeselection,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcVersionnumber", tcVersionnumber, "tnOnlyactiveclient", tnOnlyactiveclient, "tnIgnorefirm", tnIgnorefirm,
                "tcFirmfilter", tcFirmfilter, "tlPriderenfile", tlPriderenfile, "tnIgnoreprovider", tnIgnoreprovider);
        }

        public DataTable Nowclearassign(ldclasslibrary loLdcommon, string tcFilepath, int tnIgnorefirm, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, int tnTimeselection,
            DateTime tdStartdate, DateTime tdEnddate, int tnAcrossdealer, bool tlPriderenfile, out string tcNowclexchange)
        {
            // This run sends no version number and no provider setting. It adds tnAcrossdealer,
            // and its file name comes back in tcNowclexchange.
            return Exportfile(loLdcommon, "Nowclearassign", tcFilepath, out tcNowclexchange, "tnIgnorefirm", tnIgnorefirm, "tnEntireclient", tnEntireclient, "tcClientlike", tcClientlike,
                "tnOnlyactiveclient", tnOnlyactiveclient, "tnTimeselection", tnTimeselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAcrossdealer", tnAcrossdealer,
                "tlPriderenfile", tlPriderenfile);
        }

        /// <summary>
        /// The active clients (first table, to the file named in tcActivefile) and the inactive ones
        /// (second table, to the file named in tcInactiveclient). Returns the active clients.
        /// </summary>
        public DataTable Nowinactiveclient(ldclasslibrary loLdcommon, string tcFilepath, int tnIgnorefirm, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, bool tlPriderenfile,
            out string tcActivefile, out string tcInactiveclient)
        {
            // The out names start as null, so a failure at any step below leaves both names null.
            tcActivefile = null;
            tcInactiveclient = null;
            // The procedure answers with two tables: index 0 holds the active clients and index 1
            // the inactive ones. No output values are requested.
            DataSet loDataset = loLdcommon.Ld_Procedure("Nowinactiveclient", new string[0], "tnIgnorefirm", tnIgnorefirm, "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tlPriderenfile", tlPriderenfile);
            // A procedure failure returns null before either file is written.
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return null;
            // Both file names are fixed, with no date in them, and the columns are separated by
            // commas.
            string lcActive = oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Nowactiveclient.txt", ",");
            // The inactive file is attempted only when the active one was written, so one null
            // check covers both writes.
            string lcInactive = lcActive == null ? null : oraprocedure.Writefile(loLdcommon, ldclasslibrary.Ld_Table(loDataset, 1), tcFilepath, "Nowinactiveclient.txt", ",");
            if (lcInactive == null)
                return null;
            // Both names are set together only after both writes succeed.
            tcActivefile = lcActive;
            tcInactiveclient = lcInactive;
            // Only the active clients are returned, as a copy; the inactive rows reach the caller
            // only through their file.
            return loDataset.Tables[0].Copy();
        }

        /// <summary>
        /// This is the shared body of the client master runs. taValues is forwarded unchanged as
        /// the procedure's name and value pairs, the first table is copied, and, when the procedure
        /// reports gcProcedureDone, that table is written to the procedure name plus .txt in
        /// tcFilepath.
        /// </summary>
        private static DataTable Exportfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilepath, out string tcFile, params object[] taValues)
        {
            // On failure the name stays null, unlike Haircutfile, which leaves it empty.
            tcFile = null;
            DataTable loDatatable = loLdcommon.Ld_Procedure(tcProcedure, new string[0], taValues).Tables[0].Copy();
            // The procedure name doubles as the file name, so renaming a procedure here also
            // renames its file.
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcProcedure + ".txt", ",");
            if (lcFile == null)
                return null;
            tcFile = lcFile;
            return loDatatable;
        }
}
}
