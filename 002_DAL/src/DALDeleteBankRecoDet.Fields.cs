/*
 * Declares instance state for the class: the current user object, hidden from debugger variable
 * views, an error string starting empty, and a command and SQL text starting null.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.ServiceModel;
using Oracle.ManagedDataAccess.Client;
using Model;


namespace DAL
{
    public partial class DALDeleteBankRecoDet : DalDispose    
    {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private modUser m_CurrUserObj;
            string lcErr = string.Empty;
            DbCommand Ldcmd = null;
            string Ldsql = null;


            #region Property
            #endregion

     }
        
     }
