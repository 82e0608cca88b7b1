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
            tblFilename = null;
            DataTable loDatatable = loLdcommon.Ld_Procedure("dealermapping", new string[0], "tnOptionselected", tnOptionselected, "tnEntireclients", tnEntireclients,
                "tcClientcode", tcClientcode, "tnIgnoreinternetclients", tnIgnoreinternetclients, "tnTimeselection", tnTimeselection, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tdTodaydate", tdTodaydate, "tnExportactiveclients", tnExportactiveclients, "tnMapclientacrossdealers", tnMapclientacrossdealers,
                "tcExportdatafor", tcExportdatafor, "tcFirmfilter", tcFirmfilter, "tnCntdealermapping", tnCntdealermapping).Tables[0];
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcFilename, ",");
            if (lcFile == null)
                return null;
            tblFilename = new DataTable();
            tblFilename.Columns.Add("Filename");
            tblFilename.Columns.Add("Reccount", typeof(int));
            tblFilename.Rows.Add(lcFile, loDatatable.Rows.Count);
            return loDatatable;
        }

        /// <summary>moneyctclexport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
