/*
 * Each public method passes its arguments as name and value pairs to the database procedure of the
 * same name, through the ldclasslibrary session the caller supplies, and unpacks the DataSet that
 * comes back. The second argument of Ld_Procedure lists which parameters are read back as outputs.
 * Those are sent with a null value and read afterwards with Ld_Output. Most methods return a copy
 * of the first result table and hand out a second table or an output value through an out
 * parameter. Brilarixmtfposition returns the DataSet unchanged. The methods share no state with
 * each other, so each call stands alone and all database work goes through the session object it
 * receives.
 */
using System;
using System.Data;
using Ldcommon;

namespace brilarix
{
    /// <summary>
    /// The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
    /// its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class brilarix : IDisposable
    {
        /// <summary>
        /// Nothing is released here. The call only tells the garbage collector not to run a
        /// finalizer for this instance, and calling it again does no harm.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The out table sits among the input parameters, so positional callers must keep
        /// tblExportfile in its place. The procedure receives the string names in the call, not the
        /// C# parameter names, so the two can drift apart without any compile error.
        /// </summary>
        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, string tcVersionnumber,
            int tnExportclearbalance, DateTime tdEnddate, bool tlFlag, int tnIgnoreprovider,
            DateTime tdTransactiondate, int tnLoginfirm, string tcExchange, int tnSebiproductflag,
            string tcMaxaboveage, string tcSystemdate, int tnExcludesuspendedscrip, double tnHaircut,
            int tnMaxtnmktinactive, string tcOnlyledgerbalance, string tcPoadate, string tcAboveage,
            string tcIncludenonpoastock, string tcIgnorecusaaccount, string tcTransfermodeclearance,
            string tcSegmentwisefile, out DataTable tblExportfile, int tnClientcustid, string tcInclmarginac,
            string tcInclossales, string tcAdjustmtfpos, string tcNriproductwise, string tcIgnoresuffix,
            string tcProductseperatefile)
        {
            // The empty output-name array means this procedure returns everything through result
            // tables; no parameter is read back.
            DataSet loResult = loLdcommon.Ld_Procedure("Financialposition", new string[0],
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnExportclearbalance", tnExportclearbalance, "tdEnddate", tdEnddate, "tlFlag", tlFlag,
                "tnIgnoreprovider", tnIgnoreprovider, "tdTransactiondate", tdTransactiondate,
                "tnLoginfirm", tnLoginfirm, "tcExchange", tcExchange, "tnSebiproductflag", tnSebiproductflag,
                "tcMaxaboveage", tcMaxaboveage, "tcSystemdate", tcSystemdate,
                "tnExcludesuspendedscrip", tnExcludesuspendedscrip, "tnHaircut", tnHaircut,
                "tnMaxtnmktinactive", tnMaxtnmktinactive, "tcOnlyledgerbalance", tcOnlyledgerbalance,
                "tcPoadate", tcPoadate, "tcAboveage", tcAboveage, "tcIncludenonpoastock", tcIncludenonpoastock,
                "tcIgnorecusaaccount", tcIgnorecusaaccount, "tcTransfermodeclearance", tcTransfermodeclearance,
                "tcSegmentwisefile", tcSegmentwisefile, "tnClientcustid", tnClientcustid,
                "tcInclmarginac", tcInclmarginac, "tcInclossales", tcInclossales, "tcAdjustmtfpos", tcAdjustmtfpos,
                "tcNriproductwise", tcNriproductwise, "tcIgnoresuffix", tcIgnoresuffix,
                "tcProductseperatefile", tcProductseperatefile);
            // Index 1 is the second result set the procedure returns. It goes out as the export
            // file table, while the first result set becomes the return value.
            tblExportfile = ldclasslibrary.Ld_Table(loResult, 1);
            // Copy gives the caller a table with its own schema and rows, detached from loResult.
            // Tables[0] throws IndexOutOfRangeException if the procedure returns no result set at
            // all.
            return loResult.Tables[0].Copy();
        }

        public DataTable Clientexchangeenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, string tcVersionnumber,
            out string tcOutdealerfile, int tnIgnoreprovider, string tcTimeselection, DateTime tdStartdate,
            DateTime tdEnddate, string tcOnlymodified, string tcProductwisefile, string tcIgnoresuffix)
        {
            // tcOutdealerfile is declared as an output and sent last with a null value, so the
            // procedure is the one that sets it.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientexchangeenabled", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnIgnoreprovider", tnIgnoreprovider, "tcTimeselection", tcTimeselection, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tcOnlymodified", tcOnlymodified, "tcProductwisefile", tcProductwisefile,
                "tcIgnoresuffix", tcIgnoresuffix, "tcOutdealerfile", null);
            // The output value exists only in loResult after the call, so it must be read before
            // the method returns.
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This follows the same pattern as Clientexchangeenabled: one output string, named in the
        /// array and sent as null, plus the first result table returned as a copy.
        /// </summary>
        public DataTable Dealerclmapping(ldclasslibrary loLdcommon, string tcFilepath, int tnEntirefirm,
            string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, int tnEntiredealer, string tcVersionnumber,
            out string tcOutdealerfile, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dealerclmapping", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntirefirm", tnEntirefirm, "tcFirmfilter", tcFirmfilter,
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tnEntiredealer", tnEntiredealer,
                "tcVersionnumber", tcVersionnumber, "tnIgnoreprovider", tnIgnoreprovider, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Unlike its siblings, this method returns the whole DataSet uncopied. Callers index the
        /// result tables themselves and work on the same objects Ld_Procedure produced.
        /// </summary>
        public DataSet Brilarixmtfposition(int tnOptionselected, string tcFilepath, string tcFilename,
            ldclasslibrary loLdcommon, int tnProductclassification, DateTime tdTransactiondate,
            string tcVersioncontrol, string tcValue, ldclasslibrary loAldeRia, int tnIgnoreprovider,
            DateTime tdTransactiondate2, int tnIpaddress, int tnVarmargin, int tnHasindicator, string tcExchangecode,
            string tcBooktypecode, string tcExchangeoperation, int tnDealermaster, int tnDealerfrontcode,
            int tnLowestdealer, int tnUsecommonscripmaster)
        {
            // The procedure receives tdTransactiondate and tdTransactiondate2 as two separate
            // parameters. Swapping them at a call site would not be caught by the compiler.
            DataSet loResult = loLdcommon.Ld_Procedure("Brilarixmtfposition", new string[0],
                "tnOptionselected", tnOptionselected, "tcFilepath", tcFilepath, "tcFilename", tcFilename,
                "tnProductclassification", tnProductclassification, "tdTransactiondate", tdTransactiondate,
                "tcVersioncontrol", tcVersioncontrol, "tcValue", tcValue, "tnIgnoreprovider", tnIgnoreprovider,
                "tdTransactiondate2", tdTransactiondate2, "tnIpaddress", tnIpaddress, "tnVarmargin", tnVarmargin,
                "tnHasindicator", tnHasindicator, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tcExchangeoperation", tcExchangeoperation, "tnDealermaster", tnDealermaster,
                "tnDealerfrontcode", tnDealerfrontcode, "tnLowestdealer", tnLowestdealer,
                "tnUsecommonscripmaster", tnUsecommonscripmaster);
            return loResult;
        }

        public DataTable Bankmapping(int tnEntireclient, string tcClientcode, string tcFilepath, string tcFilename,
            ldclasslibrary loLdcommon, out DataTable tblFilename, string tcFirmnumber, int tnIncludedormant,
            int tnIgnoreprovider, int tnProductwisefile, int tnTimeselection, DateTime tdStartdate,
            DateTime tdEnddate, int tnOnlymodified, int tnIgnoresuffix)
        {
            // No outputs are declared, so both results come back as tables. The first is returned
            // and the second goes out through tblFilename.
            DataSet loResult = loLdcommon.Ld_Procedure("Bankmapping", new string[0],
                "tnEntireclient", tnEntireclient, "tcClientcode", tcClientcode, "tcFilepath", tcFilepath,
                "tcFilename", tcFilename, "tcFirmnumber", tcFirmnumber, "tnIncludedormant", tnIncludedormant,
                "tnIgnoreprovider", tnIgnoreprovider, "tnProductwisefile", tnProductwisefile,
                "tnTimeselection", tnTimeselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnOnlymodified", tnOnlymodified, "tnIgnoresuffix", tnIgnoresuffix);
            // tblFilename is taken from result set index 1 before the first table is copied. Both
            // lines depend on the procedure returning at least one result set.
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
    }
}
