/*
 * Declares the error-message field for this part of DALDefaulterTag, a data access class derived
 * from DalDispose.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using Ldcommon;


namespace DAL
{
    public partial class DALDefaulterTag:DalDispose
    {
        /// <summary>
        /// Has no initializer, so it stays null until some code assigns it.
        /// </summary>
        string errorMessage;
    }
}
