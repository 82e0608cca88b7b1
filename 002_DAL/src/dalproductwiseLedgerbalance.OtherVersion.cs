using System;
using System.Linq;
using AldeRia;
using LDRakshak;
using LDRakshakDll;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Ldcommon;
using LD.Model;
using Ageing;
using AgeingViolation;
using System.Web;
using System.Web.UI.WebControls;
using System.Net.Mail;
using Microsoft.Practices.EnterpriseLibrary.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using ChilkatSip;
using Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;
using System.ServiceModel.Syndication;
using System.Web.Compilation;
using System.Web.UI;
using customized;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;

namespace DAL
{
    /// <summary>
    /// Reads ageing-violation reports and product-wise ledger balances through the vendor
    /// libraries. As in the export class, every public method kills lc when done, so use one
    /// instance per call.
    /// </summary>
    public class dalproductwiseLedgerbalance
    {
        #region "Member Variables"               

        //Database - The database object to work with for this request.
        private Database loDatabase;
                
        //LclsMessage - Error message to pass back to client
        private string gcErrorMessage;

        //DbConnect - connection object from security api
        private ldclasslibrary lc = null;

        //Initializing modUser object       
        private modUser currUser = null;
        #endregion "Member Variables"

        #region "Initialization and clean up"

        /// <summary>
        /// Class constructor.
        /// </summary>
        public dalproductwiseLedgerbalance(modUser currUser)
        {
            this.currUser = currUser;
            lc = new ldclasslibrary();            
            // loDatabase comes from the user's settings and is separate from the lc connection
            // opened on the next line.
            loDatabase = DBHelper.GetDatabase(this.currUser);
            string lcErrormessage = DBConnection.Initconnection(currUser, lc, "");
            
        }

        #endregion "Initialization and clean up" 

        /// <summary>
        /// This function used to fetch the data of Age Violation
        /// </summary>
        /// <returns>
        /// </returns>
        public DataTable getAgeViolation(int tnAgeAbove)
        {
            try
            {               
                Ageingdetails cAge = new Ageingdetails();

                // tnAgeAbove is passed through unchanged. On failure the library fills
                // lc.gcErrormessage rather than throwing, which is checked below.
                DataTable lotable = cAge.AgeViolation(lc, tnAgeAbove);

                //checking any error occurred and throws exception message
                gcErrorMessage = lc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                return lotable;
            }

            finally
            {
                //destroys the connection object and sets it to null in the garbage collector
                DBConnection.Kill(lc);
            }    
        }

        /// <summary>
        /// This function used to save the data of Age Violation
        /// </summary>
        /// <returns>
        /// </returns>
        public string getSaveAgeViolation(string tcFileName)
        {
            try
            {
                Ageingdetails cAge = new Ageingdetails();

                // tcFileName is appended to the download path as is, with no separator added
                // between them. The returned name comes from the library.
                string lcfilename = cAge.SaveAgeViolation(lc, bllBase.getDownloadPath() + tcFileName);

                //checking any error occurred and throws exception message
                gcErrorMessage = lc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                return lcfilename;
            }

            finally
            {
                //destroys the connection object and sets it to null in the garbage collector
                DBConnection.Kill(lc);
            }    
        }

        /// <summary>
        /// Fetches the product-wise ledger balance for one client between two dates.
        /// </summary>
        public DataTable getproductwiseLedgerbalance(DateTime tdStartdate, DateTime tdEnddate, string tcClientcode)
        {
            try
            {
                MYCorporateBenefits cMyCorp = new MYCorporateBenefits();

                //setting the date format in mm/dd/yyyy
                tdStartdate = DateTime.ParseExact(tdStartdate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), "MM/dd/yyyy", new CultureInfo("es-GT"));
                // By this point the start date has been through the date-only format, so its time
                // is midnight. For example, 5 March 14:30 becomes 5 March 00:00. The end date is
                // passed as received, with its time included.
                DataTable lotable = cMyCorp.SeptProductwiseledgerbalance(lc, tdStartdate, tdEnddate, tcClientcode);

                //checking any error occurred and throws exception message
                gcErrorMessage = lc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                return lotable;
            }

            finally
            {
                //destroys the connection object and sets it to null in the garbage collector
                DBConnection.Kill(lc);
            }    
        }       
   }
}
