using System;
using Model;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Data Access Logic class for Cash Bank Checker Maker
    /// </summary>
    public partial class dalCashBankChkrMaker : DalDispose
    {
        #region Declarations

        private string lcResultString;

        #endregion Declarations

        #region Constructors


        #endregion Constructors

        #region getCashbankcheckermaker


        #endregion getCashbankcheckermaker

    }
}
