using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Cumballa
{
    /// <summary>
    /// The exports to the Cumballa front office that DAL's client master export runs. Each hands its
    /// values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and writes the rows to the file of the export's name (the names
    /// DAL's caller chooses the export by) in tcFilepath, whose full name it gives back.
    /// </summary>
    public class Cumballa_ctclexport
    {
        public DataTable Cuspabalance(string tcFilepath, ldclasslibrary loLdcommon, out string tcProductfile, string tcVersionnumber, DateTime tdStartdate, DateTime tdEnddate)
        {
            return Exportfile(loLdcommon, "Cuspabalance", tcFilepath, "CUSPAB_I.txt", out tcProductfile, "tcVersionnumber", tcVersionnumber, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
        }

        public DataTable Activedormant(string tcFilepath, ldclasslibrary loLdcommon, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, DateTime tdStartdate, DateTime tdEnddate)
        {
            return Exportfile(loLdcommon, "Activedormant", tcFilepath, "CUACDO_I.TXT", out tcProductfile, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
        }

        public DataTable Brokerage(string tcFilepath, ldclasslibrary loLdcommon, out string tcProductfile, string tcVersionnumber)
        {
            return Exportfile(loLdcommon, "Brokerage", tcFilepath, "BROKER_I.TXT", out tcProductfile, "tcVersionnumber", tcVersionnumber);
        }

        public DataTable Invclientsegmentenabled(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter,
            out string tcProductfile, string tcVersionnumber, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider)
        {
            return Exportfile(loLdcommon, "Invclientsegmentenabled", tcFilepath, "BROKER_RET.TXT", out tcProductfile, "tnEntireclient", tnEntireclient, "tcClientlike", tcClientlike,
                "tnOnlyactiveclient", tnOnlyactiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber, "tnTimeselection", tnTimeselection,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnOnlymodified", tnOnlymodified, "tnIgnoreprovider", tnIgnoreprovider);
        }

        private static DataTable Exportfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilepath, string tcFilename, out string tcFile, params object[] taValues)
        {
            tcFile = null;
            DataTable loDatatable = loLdcommon.Ld_Procedure(tcProcedure, new string[0], taValues).Tables[0].Copy();
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcFilename, ",");
            if (lcFile == null)
                return null;
            tcFile = lcFile;
            return loDatatable;
        }
    }
}
