/*
 * Wraps the database procedures behind the dealer and client exports. Each public method passes
 * its arguments as alternating name/value pairs to ldclasslibrary.Ld_Procedure, under a procedure
 * name equal to its own, and returns a detached copy of the first result table. Scalar outputs
 * come back through out parameters. They are read with Ld_Output by the name listed in the call's
 * second argument, or taken from a later result table. dealermapping alone writes its rows to a
 * comma-separated file itself, and only when the session's gcErrormessage shows the procedure
 * finished.
 */
using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace melnorio
{
    public partial class moneyctclexport : IDisposable
    {
        /// <summary>
        /// The clients mapped to each dealer for the front office (every client or the one given;
        /// opened or changed between the dates when tnTimeselection asks; only active clients,
        /// clients mapped across dealers as asked), written to tcFilename in tcFilepath. The file
        /// written and its record count are given back in tblFilename; returns the mappings.
        /// </summary>
        public DataTable dealermapping(int tnOptionselected, int tnEntireclients, string tcClientcode, int tnIgnoreinternetclients, int tnTimeselection, DateTime tdStartdate,
            DateTime tdEnddate, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, out DataTable tblFilename, DateTime tdTodaydate, int tnExportactiveclients,
            int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntdealermapping)
        {
            // Set first because every path, including the early null return, must assign the out
            // table; callers see null whenever no file was written.
            tblFilename = null;
            // tcFilepath and tcFilename are not among the pairs, because the file is written here
            // from the result. The copy detaches the table from the returned DataSet so it can be
            // handed on or added to another DataSet.
            DataTable loDatatable = loLdcommon.Ld_Procedure("dealermapping", new string[0], "tnOptionselected", tnOptionselected, "tnEntireclients", tnEntireclients,
                "tcClientcode", tcClientcode, "tnIgnoreinternetclients", tnIgnoreinternetclients, "tnTimeselection", tnTimeselection, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tdTodaydate", tdTodaydate, "tnExportactiveclients", tnExportactiveclients, "tnMapclientacrossdealers", tnMapclientacrossdealers,
                "tcExportdatafor", tcExportdatafor, "tcFirmfilter", tcFirmfilter, "tnCntdealermapping", tnCntdealermapping).Tables[0].Copy();
            // The file is written only when gcErrormessage equals gcProcedureDone after the call;
            // otherwise lcFile stays null. Writefile gets the rows, folder, name and a comma
            // separator, and the name it returns is what goes back to the caller.
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcFilename, ",");
            // A failed procedure and a null from Writefile end the same way, with a null result
            // and a null tblFilename, so the return alone cannot tell them apart.
            if (lcFile == null)
                return null;
            // Builds a one-row summary: the name Writefile gave back and the row count. For
            // example, 250 mapped clients give (lcFile, 250), and an empty result that Writefile
            // still names gives a count of 0.
            tblFilename = new DataTable();
            tblFilename.Columns.Add("Filename");
            tblFilename.Columns.Add("Reccount", typeof(int));
            tblFilename.Rows.Add(lcFile, loDatatable.Rows.Count);
            return loDatatable;
        }

        /// <summary>moneyctclexport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            // This is the only effect, and no state changes, so repeated Dispose calls do no harm.
            GC.SuppressFinalize(this);
        }

        // The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
        // its values to the database procedure of its own name through the session
        // (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
        public DataTable Dpidmapping(DateTime tdTransactiondate, string tcFilepath, string tcFilename1,
            ldclasslibrary loLdcommon, out DataTable tblFilename, string tcFirmfilter)
        {
            // Unlike dealermapping, the path and file name go to the procedure itself, and nothing
            // checks gcErrormessage before the results are read.
            DataSet loResult = loLdcommon.Ld_Procedure("Dpidmapping", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcFilepath", tcFilepath, "tcFilename1", tcFilename1,
                "tcFirmfilter", tcFirmfilter);
            // tblFilename comes from the result at index 1 while the returned rows come from index
            // 0, so the procedure's result-set order matters.
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcOutdealerfile appears in three places: listed in the second argument, sent with a null
        /// value, and read back by that name after the call. Renaming it means changing all three.
        /// </summary>
        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, int tnExportclearbalance, DateTime tdEnddate, string tcExchange,
            int tnSebiproductflag, string tcSebiproduct, bool tlFlag, int tnIgnoreprovider,
            DateTime tdTransactiondate, int tnExcludesuspendedscrip, int tnLoginfirm, double tnHaircut, int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financialposition", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnExportclearbalance", tnExportclearbalance, "tdEnddate", tdEnddate, "tcExchange", tcExchange,
                "tnSebiproductflag", tnSebiproductflag, "tcSebiproduct", tcSebiproduct, "tlFlag", tlFlag,
                "tnIgnoreprovider", tnIgnoreprovider, "tdTransactiondate", tdTransactiondate,
                "tnExcludesuspendedscrip", tnExcludesuspendedscrip, "tnLoginfirm", tnLoginfirm,
                "tnHaircut", tnHaircut, "tnValue", tnValue, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Follows the same pattern as Financialposition, with tcOutechangefile as the only output
        /// named in the list, the last pair and Ld_Output.
        /// </summary>
        public DataTable Clientexportenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutechangefile,
            string tcVersionnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnModifieddata,
            int tnMarketwatch, int tnCodefilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientexportenabled", new string[] { "tcOutechangefile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnModifieddata", tnModifieddata, "tnMarketwatch", tnMarketwatch, "tnCodefilter", tnCodefilter,
                "tcOutechangefile", null);
            tcOutechangefile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutechangefile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This overload adds tcIncludeearlycredit. Both overloads call the same procedure, and
        /// this one places the extra pair just before the output pair.
        /// </summary>
        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, int tnExportclearbalance, DateTime tdEnddate, string tcExchange,
            int tnSebiproductflag, string tcSebiproduct, bool tlFlag, int tnIgnoreprovider,
            DateTime tdTransactiondate, int tnExcludesuspendedscrip, int tnLoginfirm, double tnHaircut, int tnValue,
            string tcIncludeearlycredit)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financialposition", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnExportclearbalance", tnExportclearbalance, "tdEnddate", tdEnddate, "tcExchange", tcExchange,
                "tnSebiproductflag", tnSebiproductflag, "tcSebiproduct", tcSebiproduct, "tlFlag", tlFlag,
                "tnIgnoreprovider", tnIgnoreprovider, "tdTransactiondate", tdTransactiondate,
                "tnExcludesuspendedscrip", tnExcludesuspendedscrip, "tnLoginfirm", tnLoginfirm,
                "tnHaircut", tnHaircut, "tnValue", tnValue, "tcIncludeearlycredit", tcIncludeearlycredit,
                "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }
}
}
