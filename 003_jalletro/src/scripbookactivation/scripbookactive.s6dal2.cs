using System;
using System.Data;
using Ldcommon;

namespace scripbookactivation
{
    /// <summary>
    /// The scrip jobs DAL's exchange span margin screen runs, in the forms it calls them: each hands
    /// its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class scripbookactive
    {
        public DataTable FrrNowVarmargin(int tnValue, DateTime tdIlliquiddate, ldclasslibrary loLdcommon,
            string tcScripmasterfile, ldclasslibrary loAldeRia, ldclasslibrary loAldeRia2,
            string tcBsebhavcopycsvfile, string tcExchangegsmfile, out DataTable tblFilename, string tcDwpath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("FrrNowVarmargin", new string[0],
                "tnValue", tnValue, "tdIlliquiddate", tdIlliquiddate, "tcScripmasterfile", tcScripmasterfile,
                "tcBsebhavcopycsvfile", tcBsebhavcopycsvfile, "tcExchangegsmfile", tcExchangegsmfile,
                "tcDwpath", tcDwpath);
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0];
        }
    }
}
