using System;
using System.Data;
using Model;
using Ldcommon;
using System.IO;
using globalreports;


namespace DAL
{
    /// <summary>
    /// Builds client lists and the cash and derivative financial portfolio through globaldetails,
    /// sharing one connection object opened in the constructor.
    /// </summary>
    public partial class dalCashDerFinPortfolio
    {



        #region Get Cash Der FinancialPortfolio
        #endregion
    }
}
