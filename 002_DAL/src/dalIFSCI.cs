/*
 * Fetches IFSCI export details for one user. The constructor gets that user's database handle and
 * sets up a connection on an ldclasslibrary instance. getIFSCI runs the detail query through that
 * instance, reads the error message the instance holds, throws it if one is set, and releases the
 * connection in every case.
 */
#region Namespace References
using System;
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
#endregion Namespace References

namespace DAL
{
    namespace SystemSupport.ExportData
    {
        /// <summary>
        /// Description:It contains Data Access methods for IFSCI
        /// </summary>
        public partial class dalIFSCI : DalDispose
        {
            #region Variable declarations

            Database OdbObj;// Creates an Object for Database

            string lcErr;
            /// <summary>
            /// Shared by the constructor and getIFSCI: it carries the connection and, after a
            /// query, the error message that getIFSCI checks.
            /// </summary>
            ldclasslibrary Ldobj = null; // Creates an object for  ldclasslibrary 

            #endregion Variable declarations

            #region properties
            private Model.modUser CurrUserObj { get; set; }
            #endregion properties


            #region Constructors
            /// <summary>
            /// Parametarized Constructor.  
            /// </summary>
            /// <param name="vCurrUserObj">modUserObj</param>
            public dalIFSCI(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj; // used UserMaster for parameter passing

                OdbObj = DBHelper.GetDatabase(CurrUserObj);

                Ldobj = new ldclasslibrary();
                // Sets up the connection on Ldobj for the current user so that later queries
                // through it have a session.
                string lcInitErr = DBConnection.Initconnection(CurrUserObj, Ldobj, "");

            }
            #endregion Constructors


            #region Public Methods


            /// <summary>
            /// Gets the IFSCI details
            /// </summary>
            public DataTable getIFSCI(string tcSelectionCriteria, out DataTable tblFilename, bool tlOpeningDate, bool tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate)
            {
                DataTable ldt = new DataTable();
                string lcMessage = string.Empty;
                try
                {

                    // The out table receives file names, and the download path comes from bllBase.
                    ldt = getIFSCIDetails(Ldobj,tcSelectionCriteria, out tblFilename, bllBase.getDownloadPath(), lcMessage, tlOpeningDate, tlModifiedDate,  tdStartdate,  tdEnddate);

                    // Query errors come back through Ldobj's message, so they are turned into an
                    // exception here.
                    lcErr = Ldobj.gcErrormessage;
                    if (ErrorHelper.HasError(lcErr))
                    {

                        throw new Exception(lcErr);
                    }
                    else
                    {
                        return ldt;
                    }

                }
                finally
                {
                    // Runs on both success and failure, so each call releases the connection.
                    DBConnection.Kill(Ldobj);
                    ldt?.Dispose();
                }
            }



            #endregion Public Methods
        }


    }
}
