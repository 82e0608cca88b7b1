using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// This class is used for maintaining the 
    /// Operations done on the Client Master
    /// </summary>
    public partial class dalclientdpidmaster : DalDispose
    {
        private modUser _CurrUserObj;
        private string _clientMsg;

         /// <summary>
         /// GetClientDPID and GetDPMasterGrid declare a local of the same name, so they work with a
         /// fresh instance rather than this field.
         /// </summary>
        #region [Constructors]
        #endregion
        #region [User defined method and properties]





            /// <summary>
            /// This function returns a single record joined data
            /// from Client tables for a given Client code
            /// </summary>
            /// <param name="dpid"></param>
            /// <returns>DataSet</returns>






        private void Writelogfile(string vmail)
        {
            // The file name is appended directly to the download path, so that path must end with
            // a directory separator.
            string lcfilename = "UAT.TEXT";
            string lcpath1 = bllBase.getDownloadPath() + lcfilename.ToString().Trim();

            // Opened in append mode, so the file is created if missing and earlier lines are kept.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(lcpath1, true))
            {
                writer.WriteLine(vmail);
            }

        }
        #endregion
    }
}
