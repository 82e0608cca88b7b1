using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Intellect
{
    public partial class Intellectfilexport
    {
        /// <summary>
        /// The dealers to create in the front office as on the date (with the surveillance flag
        /// and switch given), through the procedure of this name: written to tcFilename in
        /// tcFilepath and given back in tblDealermaster. Returns the dealers that could not be
        /// taken, with the reason.
        /// </summary>
        public DataTable dealercreation(DateTime tdTransactiondate, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, out DataTable tblDealermaster, string tcFirmfilter,
            int tnSurvflag, int tnSurvonoff)
        {
            tblDealermaster = null;
            DataSet loDataset = loLdcommon.Ld_Procedure("dealercreation", new string[0], "tdTransactiondate", tdTransactiondate,
                "tcFirmfilter", tcFirmfilter, "tnSurvflag", tnSurvflag, "tnSurvonoff", tnSurvonoff);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone || oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, tcFilename, ",") == null)
                return null;
            tblDealermaster = loDataset.Tables[0];
            return ldclasslibrary.Ld_Table(loDataset, 1);
        }
    }
}
