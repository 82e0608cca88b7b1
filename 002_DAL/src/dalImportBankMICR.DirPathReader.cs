/*
 * Builds a GetDirPath model from a query result table by reading its first cell as the directory
 * path.
 */
using System.Data;
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
    {
    public partial class dalImportBankMICR : DalDispose
        {
        #region Variable Declaration ...
        #endregion
        #region Constructor

        private Model.GetDirPath GetGetDirPath(DataTable dt)
            {
            // Needs at least one row and one column, because an empty table throws
            // IndexOutOfRangeException; any other rows or columns are ignored.
            var getDirPath = new Model.GetDirPath { DirPath = dt.Rows[0][0].ToString() };
            return getDirPath;
            }
       
        #endregion     
        }

    }
