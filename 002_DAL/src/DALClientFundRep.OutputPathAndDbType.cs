using System;
using System.Collections.Generic;
using System.Linq;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.IO;

namespace DAL
{
    //--------------------------------------------------------
    //Version     : 9.0.0.0
    //Created On  : 13 Nov 2019
    //Description : DAL functions
    //--------------------------------------------------------
    public partial class DALClientFundRep : DalDispose
    {
        #region Fields
        //For Database
        /// <summary>
        /// Database
        /// </summary>

        /// <summary>
        /// moUser
        /// </summary>

        /// <summary>
        /// mCommand -- Command
        /// </summary>
        private DbCommand mCommand = null;

        /// <summary>
        /// mData -- DataSet
        /// </summary>
        private DataSet mData = new DataSet();


        #endregion

        #region Constructor
        #endregion


        /// <summary>
        /// 2D	Methods >> Class Methods >> Fill
        /// Set Output File Path.
        /// </summary>
        /// <param name="dtDir">DataTable</param>
        /// <returns>DirectoryPath</returns>
        private GetDirPath GetOutputFilePath(DataTable dtDir)
        {
            // Expects the path in the first column of the first row; an empty table throws here.
            GetDirPath voDirectory = new GetDirPath()
            {
                DirPath = dtDir.Rows[0][0].ToString(), //Output File Path.
            };

            return voDirectory; //Output File Path.
        }

        /// <summary>
        /// 2D	Methods >> Class Methods >> Fill
        /// Setting ConnectDB Type
        /// </summary>
        /// <returns>Connection DB type</returns>
        private string GetConnectDBType()
        {
            return "ORACLE";
        }



    }
}
