using System;
using System.Collections.Generic;
using System.Linq;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Linq.Expressions;
using System.Data.OleDb;
using Model;
using System.IO;
using Prisavex;

using System.Data.Sql;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    /// <summary>
    ///  This class handles all the requets related to sebi payout
    /// </summary>
    public partial class DalDeleteSebiPayout
    {
        #region Class Level Fields

        /// <summary>
        /// All methods share these fields, including cmdinscredebitrecord and the connection held
        /// in lib, so one instance should run one method at a time.
        /// </summary>
        private string vErrMsg;
        private Model.modUser mCurrUserObj = null;
        private DbCommand cmdinscredebitrecord = null;
        string strSql = string.Empty;
        private string strSQLObj = string.Empty;
        #endregion

        #region Constructor

        #endregion

        #region Public Methods


        #region SEBI PAYOUT INTERFACE
        #endregion






        #region




        #endregion


        #endregion
    }
}
