using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Prisavex
{
    public partial class Dravano : IDisposable
    {
        /// <summary>The IPO applications made between the two dates, for the registrar's file.</summary>
        public DataTable ipofileexp(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("ipofileexp", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        /// <summary>
        /// The SEBI MTF positions of the product for the front office, of the exchange and
        /// operation on the day, written to tcFilename in tcFilepath. Returns the positions.
        /// </summary>
        public DataSet Sebimtfposition(int tnOptionselected, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, int tnProductcode, DateTime tdTransactiondate,
            string tcExchangecode, string tcOperation, string tcExportdatafor, string tcVersioncontrol, string tcBackend, ldclasslibrary loAldeRia)
        {
            DataSet loDataset = loLdcommon.Ld_Procedure("Sebimtfposition", new string[0], "tnOptionselected", tnOptionselected, "tnProductcode", tnProductcode,
                "tdTransactiondate", tdTransactiondate, "tcExchangecode", tcExchangecode, "tcOperation", tcOperation, "tcExportdatafor", tcExportdatafor,
                "tcVersioncontrol", tcVersioncontrol);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone || oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, tcFilename, ",") == null)
                return null;
            return loDataset;
        }

        /// <summary>The lien file of the older form, which always keeps the segment suffix (tnIgnoresuffix 0).</summary>
        public DataTable getHrrtLienfile(ldclasslibrary loLdcommon, DateTime tdTodaydate, DateTime tdFinancedate, string tcFilepath, out string tcOutputfile, string tcSegmenttype)
        {
            return getHrrtLienfile(loLdcommon, tdTodaydate, tdFinancedate, tcFilepath, out tcOutputfile, tcSegmenttype, 0);
        }

        /// <summary>
        /// The HRRT lien file of the segment: the clients' demat and trading accounts (the
        /// trading code without its suffix when tnIgnoresuffix is 1) as on the day, written to a
        /// file in tcFilepath whose full name is given back in tcOutputfile. Returns the rows.
        /// </summary>
        public DataTable getHrrtLienfile(ldclasslibrary loLdcommon, DateTime tdTodaydate, DateTime tdFinancedate, string tcFilepath, out string tcOutputfile, string tcSegmenttype,
            int tnIgnoresuffix)
        {
            tcOutputfile = string.Empty;
            DataTable loDatatable = loLdcommon.Ld_Procedure("getHrrtLienfile", new string[0], "tdTodaydate", tdTodaydate, "tdFinancedate", tdFinancedate,
                "tcSegmenttype", tcSegmenttype, "tnIgnoresuffix", tnIgnoresuffix).Tables[0].Copy();
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath,
                "HRRT_CLTS" + (tcSegmenttype ?? "").Trim() + tdTodaydate.ToString("yyyyMMdd") + ".TXT", "|");
            if (lcFile == null)
                return null;
            tcOutputfile = lcFile;
            return loDatatable;
        }

        /// <summary>
        /// The clients' beneficiary holdings as on the date, as margin for the exchange (or every
        /// exchange, by tnBenexchange), written to a file in tcFilepath whose full name is given
        /// back in tcBenstkfile. Returns the holdings written.
        /// </summary>
        public DataTable MarginBenholding(ldclasslibrary loLdcommon, DateTime tdBenstkdate, int tnAngleselection, string tcFilepath, out string tcBenstkfile, int tnBenexchange,
            string tcFirmfilter, string tcExchange)
        {
            tcBenstkfile = string.Empty;
            DataTable loDatatable = loLdcommon.Ld_Procedure("MarginBenholding", new string[0], "tdBenstkdate", tdBenstkdate, "tnAngleselection", tnAngleselection,
                "tnBenexchange", tnBenexchange, "tcFirmfilter", tcFirmfilter, "tcExchange", tcExchange).Tables[0].Copy();
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Benholding_" + tdBenstkdate.ToString("ddMMyyyy") + ".txt", ",");
            if (lcFile == null)
                return null;
            tcBenstkfile = lcFile;
            return loDatatable;
        }

        /// <summary>Dravano holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        // The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
        // its values to the database procedure of its own name through the session
        // (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
        public DataTable Asianbtstposition(string tcAngleselection, string tcStartdealercode,
            string tcCashsettlementfilter, string tcTplus1basis, string tcClearingholiday, string tcIgnoretodaybuy,
            ldclasslibrary loLdcommon, string tcFilelocation, out DataTable tblLobtstdtls, string tcExportdatafor)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Asianbtstposition", new string[0],
                "tcAngleselection", tcAngleselection, "tcStartdealercode", tcStartdealercode,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcTplus1basis", tcTplus1basis,
                "tcClearingholiday", tcClearingholiday, "tcIgnoretodaybuy", tcIgnoretodaybuy,
                "tcFilelocation", tcFilelocation, "tcExportdatafor", tcExportdatafor);
            tblLobtstdtls = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
}
}
