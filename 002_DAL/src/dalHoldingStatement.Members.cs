using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The members bllHoldingStatement calls that the built copy lacks: each runs the procedure of
    /// its name through the session, values as parameters, and returns the rows it gives.
    /// </summary>
    public partial class dalHoldingStatement : IDisposable
    {
        /// <summary>The Wealth Spectrum rows of the transaction date (result set 1 or 2 by tnAngleselection).</summary>
        public DataTable getWealthSpectrum(int tnAngleselection, DateTime tdTransactionDt, string Option)
        {
            return RunProcedure("getWealthSpectrum", "tnAngleselection", tnAngleselection, "tdTransactionDt", tdTransactionDt, "tcOption", Option);
        }

        /// <summary>The Margin 50:50 pledge rows of the transaction date.</summary>
        public DataTable getMargin5050(int tnAngleselection, DateTime tdTransactionDt, string Option)
        {
            return RunProcedure("getMargin5050", "tnAngleselection", tnAngleselection, "tdTransactionDt", tdTransactionDt, "tcOption", Option);
        }

        private DataTable RunProcedure(string tcProcedure, params object[] taParameters)
        {
            try
            {
                DataSet loResult = loLdCommon.Ld_Procedure(tcProcedure, new string[0], taParameters);
                lcSQLErrorMsg = loLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcSQLErrorMsg))
                    throw new Exception(lcSQLErrorMsg);
                return loResult.Tables.Count > 0 ? loResult.Tables[0] : new DataTable();
            }
            finally
            {
                DBConnection.Kill(loLdCommon);
            }
        }

        public void Dispose()
        {
            DBConnection.Kill(loLdCommon);
            GC.SuppressFinalize(this);
        }
    }
}
