/*
 * Declares a data-access class deriving from DalDispose, whose only member here is a private field
 * holding a modUser instance.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data.OleDb;
using System.Reflection;
using System.Security.Cryptography;
using Manualdemat;
using System.ServiceModel;
using OracleException = Oracle.ManagedDataAccess.Client.OracleException;

namespace DAL
{
    public partial class dalDematshareInOutEdit : DalDispose
    {
        #region Variables

        #endregion

        /// <summary>
        /// DebuggerBrowsableState.Never hides this field from debugger variable and watch windows,
        /// though code can still read and set it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser pCurrUserObj;

        #region Constructor


        #endregion
        #region Properties

        #endregion


    }
}
