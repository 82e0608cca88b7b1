using System.Collections.Generic;
using System.Data;
using System.IO;
using Model;

namespace DAL
{
    /// <summary>
    /// The bulk-update jobs bllClientUpdationMaster calls that the built copy of this class lacks
    /// (the newer copy that holds them stays out). Each runs the stored procedure of its name with
    /// the firm, the year and the caller's values as parameters, and hands back its result text.
    /// </summary>
    public partial class dalClientUpdationMaster
    {
        /// <summary>Saves the nominee rows, one run a row, each column a parameter of its name.</summary>
        public string ImportNomineeDetails(DataTable tblNomineeDtls, string OptionName)
        {
            string lcResult = string.Empty;
            foreach (DataRow loRow in tblNomineeDtls.Rows)
            {
                List<object> loParameters = new List<object> { "ICFIRMNUMBER", muser.FirmNumber, "ICFINANCIALYEAR", muser.FinancialYear, "ICOPTIONNAME", OptionName };
                foreach (DataColumn loColumn in tblNomineeDtls.Columns)
                {
                    loParameters.Add("IC" + loColumn.ColumnName.Trim().ToUpperInvariant());
                    loParameters.Add(System.Convert.ToString(loRow[loColumn]));
                }
                lcResult = dalProcedure.Execute(_driver, "ImportNomineeDetails", loParameters.ToArray());
                if (ErrorHelper.HasError(lcResult))
                    break;
            }
            return lcResult;
        }

        /// <summary>Updates the HRT flag of each line of the upload file.</summary>
        public string UpdateHRTflag(string[] lcline)
        {
            string lcResult = string.Empty;
            foreach (string lcLine in lcline)
            {
                if (string.IsNullOrWhiteSpace(lcLine))
                    continue;
                lcResult = dalProcedure.Execute(_driver, "UpdateHRTflag", "ICFIRMNUMBER", muser.FirmNumber, "ICFINANCIALYEAR", muser.FinancialYear, "ICLINE", lcLine);
                if (ErrorHelper.HasError(lcResult))
                    break;
            }
            return lcResult;
        }

        /// <summary>Updates the clients' income from each line of the file, its header skipped.</summary>
        public string UpdateIncome(string tcFilename)
        {
            string lcResult = string.Empty;
            string[] laLines = File.ReadAllLines(tcFilename);
            for (int i = 1; i < laLines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(laLines[i]))
                    continue;
                lcResult = dalProcedure.Execute(_driver, "UpdateIncome", "ICFIRMNUMBER", muser.FirmNumber, "ICFINANCIALYEAR", muser.FinancialYear, "ICLINE", laLines[i]);
                if (ErrorHelper.HasError(lcResult))
                    break;
            }
            return lcResult;
        }

        /// <summary>
        /// Checks the file's clients for the option; the rows the procedure answers come back in
        /// tblremainingdata, and the file goes on to the server copy.
        /// </summary>
        public string updateclientpanstatus(string tcFilename, string tcExch, ref DataTable tblremainingdata)
        {
            tblremainingdata = dalProcedure.Table(_driver, "updateclientpanstatus", "ICFIRMNUMBER", muser.FirmNumber, "ICFINANCIALYEAR", muser.FinancialYear,
                "ICFILENAME", Path.GetFileName(tcFilename), "ICOPTION", tcExch);
            return tcFilename;
        }

        /// <summary>The server copy with the direct-payout choice, handed on to the built copy.</summary>
        public DataTable CopyToServer(string tcFileName, string tcBulkUpdateOption, GetDirPath tcOutputlocation, ref string cResult, string tcSourcefile, int lndirectpayout)
        {
            return CopyToServer(tcFileName, tcBulkUpdateOption, tcOutputlocation, out cResult, tcSourcefile);
        }
    }
}
