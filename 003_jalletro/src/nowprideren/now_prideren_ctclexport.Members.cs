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
            return Haircutfile(loLdcommon, "Haircut", tcFilepath, "Haircut", out tcHaircutfile, tcOperation, tcVersioncontrol, tlLocate, tdTransactiondate);
        }

        /// <summary>The companies' haircuts for the front office, written as Haircut writes its file.</summary>
        public DataTable CompanyHaircut(string tcFilepath, ldclasslibrary loLdcommon, string tcOperation, out string tcCompanyhaircutfile, string tcVersioncontrol, bool tlLocate,
            DateTime tdTransactiondate)
        {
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
            tcMtfhaircutfile = string.Empty;
            tcSpecialproductfile = string.Empty;
            DataSet loDataset = loLdcommon.Ld_Procedure("CompanyMtfHaircut", new string[0], "tcOperation", tcOperation, "tcVersioncontrol", tcVersioncontrol,
                "tlLocate", tlLocate, "tdTransactiondate", tdTransactiondate);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return null;
            string lcFile = oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Companymtfhaircut_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            string lcSpecialfile = lcFile == null ? null : oraprocedure.Writefile(loLdcommon, ldclasslibrary.Ld_Table(loDataset, 1), tcFilepath, "Specialproduct_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            if (lcSpecialfile == null)
                return null;
            tcMtfhaircutfile = lcFile;
            tcSpecialproductfile = lcSpecialfile;
            return loDataset.Tables[0];
        }

        /// <summary>The ISINs' haircuts for the front office, written as Haircut writes its file.</summary>
        public DataTable IsinHaircut(string tcFilepath, ldclasslibrary loLdcommon, out string tcIsinhaircutfile, string tcVersioncontrol, bool tlLocate, DateTime tdTransactiondate)
        {
            return Haircutfile(loLdcommon, "IsinHaircut", tcFilepath, "Isinhaircut", out tcIsinhaircutfile, "", tcVersioncontrol, tlLocate, tdTransactiondate);
        }

        private static DataTable Haircutfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilepath, string tcName, out string tcFile, string tcOperation, string tcVersioncontrol,
            bool tlLocate, DateTime tdTransactiondate)
        {
            tcFile = string.Empty;
            DataTable loDatatable = loLdcommon.Ld_Procedure(tcProcedure, new string[0], "tcOperation", tcOperation, "tcVersioncontrol", tcVersioncontrol, "tlLocate", tlLocate,
                "tdTransactiondate", tdTransactiondate).Tables[0];
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcName + "_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            if (lcFile == null)
                return null;
            tcFile = lcFile;
            return loDatatable;
        }

        /// <summary>
        /// The F&amp;O scrips banned and no longer banned of the exchange, for the front office
        /// (see oraprocedure.Bannedscrips), in the Prideren layout when tlPriderenfile.
        /// </summary>
        public DataTable Omnenowderivativesbanned(string tcFilepath, string tcMarketfile, string tcBannedfile, ldclasslibrary loLdcommon, string tcOperation, out string tcBannedscrips,
            DateTime tdTransactiondate, out string tcUnbannedscrips, bool tlPriderenfile, string tcExchangecode, ldclasslibrary loAldeRia)
        {
            return oraprocedure.Bannedscrips(loLdcommon, "Omnenowderivativesbanned", tcFilepath, tcMarketfile, tcBannedfile, tcOperation,
                tdTransactiondate, out tcBannedscrips, out tcUnbannedscrips, "tlPriderenfile", tlPriderenfile, "tcExchangecode", tcExchangecode);
        }

        /// <summary>now_prideren_ctclexport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
