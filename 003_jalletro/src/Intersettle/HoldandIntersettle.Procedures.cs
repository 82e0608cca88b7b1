using System;
using System.Data;
using Ldcommon;

namespace Intersettle
{
    /// <summary>
    /// The HoldandIntersettle jobs DAL runs that no file holds a body for: each hands its values to
    /// the database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class HoldandIntersettle : IDisposable
    {
        /// <summary>HoldandIntersettle holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The instructions in process of the serial range, of every batch or the batch range given.</summary>
        public DataTable ChangeInprocessstatus(int tnDatasessionid, string tcDepository, int tnEntireserialno, long tnStartserialno, long tnEndserialno,
            DateTime tdOldExecutiondate, ldclasslibrary loLdcommon, int tnPledgeinstruction, int tnEntirebatch, long tnStartbatchnumber, long tnEndbatchnumber)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ChangeInprocessstatus", new string[0], "tnDatasessionid", tnDatasessionid, "tcDepository", tcDepository,
                "tnEntireserialno", tnEntireserialno, "tnStartserialno", tnStartserialno, "tnEndserialno", tnEndserialno, "tdOldExecutiondate", tdOldExecutiondate,
                "tnPledgeinstruction", tnPledgeinstruction, "tnEntirebatch", tnEntirebatch, "tnStartbatchnumber", tnStartbatchnumber,
                "tnEndbatchnumber", tnEndbatchnumber);
            return loResult.Tables[0];
        }

        /// <summary>The instructions of the exchange whose execution date is to change, only beneficiary-to-client ones when tnOnlybentoclient is 1.</summary>
        public DataTable Changeexecutiondate(int tnDatasessionid, string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno,
            long tnEndserialno, DateTime tdOldExecutiondate, ldclasslibrary loLdcommon, int tnOnlybentoclient, int tnPledgeinstruction)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Changeexecutiondate", new string[0], "tnDatasessionid", tnDatasessionid, "tcDepository", tcDepository,
                "tcExchangecode", tcExchangecode, "tnEntireserialno", tnEntireserialno, "tnStartserialno", tnStartserialno, "tnEndserialno", tnEndserialno,
                "tdOldExecutiondate", tdOldExecutiondate, "tnOnlybentoclient", tnOnlybentoclient, "tnPledgeinstruction", tnPledgeinstruction);
            return loResult.Tables[0];
        }
    }
}
