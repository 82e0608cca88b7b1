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
            return oraprocedure.Fill(loLdcommon, "pkg_Dravano.ipofileexp", "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        /// <summary>
        /// The SEBI MTF positions of the product for the front office, of the exchange and
        /// operation on the day, written to tcFilename in tcFilepath. Returns the positions.
        /// </summary>
        public DataSet Sebimtfposition(int tnOptionselected, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, int tnProductcode, DateTime tdTransactiondate,
            string tcExchangecode, string tcOperation, string tcExportdatafor, string tcVersioncontrol, string tcBackend, ldclasslibrary loAldeRia)
        {
            DataSet loDataset = oraprocedure.FillSet(loLdcommon, "pkg_Dravano.Sebimtfposition", 1, "p_optionselected", tnOptionselected, "p_productcode", tnProductcode,
                "p_transactiondate", tdTransactiondate, "p_exchangecode", tcExchangecode, "p_operation", tcOperation, "p_exportdatafor", tcExportdatafor,
                "p_versioncontrol", tcVersioncontrol);
            if (loDataset == null || oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, tcFilename, ",") == null)
                return null;
            return loDataset;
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
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_Dravano.getHrrtLienfile", "p_todaydate", tdTodaydate, "p_financedate", tdFinancedate,
                "p_segmenttype", tcSegmenttype, "p_ignoresuffix", tnIgnoresuffix);
            string lcFile = loDatatable == null ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath,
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
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_Dravano.MarginBenholding", "p_benstkdate", tdBenstkdate, "p_angleselection", tnAngleselection,
                "p_benexchange", tnBenexchange, "p_firmfilter", tcFirmfilter, "p_exchange", tcExchange);
            string lcFile = loDatatable == null ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Benholding_" + tdBenstkdate.ToString("ddMMyyyy") + ".txt", ",");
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
    }
}
