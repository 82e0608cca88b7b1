/*
 * Partial data-access class that turns the first cell of a query result table into a
 * directory-path object.
 */
using System;
using Model;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
   public partial class dalEffLedgerBal:DalDispose
    {
        private String lcErrorMessage;
        DbCommand loCmd = null;
        GetDirPath getfilepath(DataTable dt)
        {
            // Reads row 0, column 0 only, so an empty table throws instead of returning a path.
            GetDirPath objGetDirPath = new GetDirPath { DirPath = dt.Rows[0][0].ToString() };
            return objGetDirPath;
        }

    }
}
