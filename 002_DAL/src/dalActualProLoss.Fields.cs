using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Report data access. The constructor opens a connection through objLDClassLibrary. Every report
    /// method kills that connection in its finally block, so each report call needs a new instance.
    /// </summary>
    public partial class dalActualProLoss : DAL.DalDispose
    {
        #region "Table Scheme Details"
        private string mstrError;
        private string mstrSQLQuery;
        #endregion

        #region " Constructors & Destructors "
        #endregion



        #region "Section for GetActualProfitLoss"
        #endregion

        #region "All methods for the Institutional Market Difference"
        #endregion


        #region "All methods for the Volume of Business"
        #endregion
    }
}
