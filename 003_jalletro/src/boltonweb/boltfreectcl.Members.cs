/*
 * Wraps two export procedures as thin pass-throughs. Each method lays its arguments out as
 * alternating parameter-name and value pairs for the session's Ld_Procedure. It names which of
 * those parameters are outputs, reads them back with Ld_Output and returns a detached copy of the
 * first result table. No state is kept on the instance, so the methods can be called in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace boltonweb
{
    /// <summary>
    /// The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
    /// its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class boltfreectcl : IDisposable
    {
        /// <summary>
        /// Holds no resources of its own; disposing only tells the garbage collector to skip
        /// finalization, which lets the object sit in a using block.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Clientexportenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutechangefile,
            string tcVersionnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnModifieddata,
            int tnProductenable, int tnIgnoreprovider, out string tcTrdstatfile)
        {
            // The string array names the parameters to read back as outputs, and those same names
            // also appear in the pair list with null so the call has a slot for them. Any new
            // argument needs its name string as well as its value, because the name is the key by
            // which the value is passed.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientexportenabled", new string[] { "tcOutechangefile", "tcTrdstatfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnModifieddata", tnModifieddata, "tnProductenable", tnProductenable,
                "tnIgnoreprovider", tnIgnoreprovider, "tcOutechangefile", null, "tcTrdstatfile", null);
            // Both outputs come from the one result set, looked up by name, so an output name must
            // match in the array, in the pair list and here.
            tcOutechangefile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutechangefile");
            tcTrdstatfile = ldclasslibrary.Ld_Output<string>(loResult, "tcTrdstatfile");
            // Copy returns a table with the same schema and rows that belongs to no DataSet, so
            // the caller can keep it or add it elsewhere. A result with no tables fails on
            // Tables[0].
            return loResult.Tables[0].Copy();
        }

        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, int tnExportclearbalance, DateTime tdEnddate, string tcExchange,
            int tnSebiproductflag, string tcSebiproduct, bool tlFlag, int tnIgnoreprovider,
            DateTime tdTransactiondate, int tnExcludesuspendedscrip, int tnLoginfirm, double tnHaircut, int tnValue,
            string tcOnlyledgerbalance, string tcPoadate, string tcAboveage, string tcIncludenonpoastock,
            string tcIgnorecusaaccount, string tcLedgerpluspledgeplusearly)
        {
            // Same pattern as Clientexportenabled but with one output, tcOutdealerfile. The pair
            // list mixes value types: tnHaircut goes as a double, tlFlag as a bool, and the dates
            // as DateTime.
            DataSet loResult = loLdcommon.Ld_Procedure("Financialposition", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnExportclearbalance", tnExportclearbalance, "tdEnddate", tdEnddate, "tcExchange", tcExchange,
                "tnSebiproductflag", tnSebiproductflag, "tcSebiproduct", tcSebiproduct, "tlFlag", tlFlag,
                "tnIgnoreprovider", tnIgnoreprovider, "tdTransactiondate", tdTransactiondate,
                "tnExcludesuspendedscrip", tnExcludesuspendedscrip, "tnLoginfirm", tnLoginfirm,
                "tnHaircut", tnHaircut, "tnValue", tnValue, "tcOnlyledgerbalance", tcOnlyledgerbalance,
                "tcPoadate", tcPoadate, "tcAboveage", tcAboveage, "tcIncludenonpoastock", tcIncludenonpoastock,
                "tcIgnorecusaaccount", tcIgnorecusaaccount,
                "tcLedgerpluspledgeplusearly", tcLedgerpluspledgeplusearly, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            // The out value is assigned before the table is copied, so it is already set even if
            // the copy step throws.
            return loResult.Tables[0].Copy();
        }
    }
}
