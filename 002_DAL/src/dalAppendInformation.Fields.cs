/*
 * Declares the private state of the dalAppendInformation data-access class: a database command and
 * an error message, both starting null.
 */
using Ldcommon;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Model;

using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using DAL;

namespace DAL
{
    /// <summary>
    /// Dal class for Firm
    /// </summary>
    public partial class dalAppendInformation : DalDispose
    {
        /// <summary>
        /// Starts null, so any use must assign a command first.
        /// </summary>
        private DbCommand objDbCommand = null;
        #region -------- CREATE VARIABLE --------------

        /// <summary>
        /// Starts null until a message is assigned.
        /// </summary>
        private string ErrorMsg = null;

        #endregion







    }
}
