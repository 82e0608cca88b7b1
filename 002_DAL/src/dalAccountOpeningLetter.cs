/*
 * Wraps the account-opening letter business layer for one user. The constructor creates the
 * ldclasslib state object and initialises its connection. Each public method passes that object to
 * an Opening instance, reads the error text it leaves in gcErrormessage, throws if
 * ErrorHelper.HasError accepts it, and calls DBConnection.Kill in a finally block. Because of
 * this, the connection opened in the constructor is closed at the end of whichever method runs
 * first on the instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Data.OleDb;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Ldcommon;
using Openingletter;

namespace DAL
{
    /// <summary>
    /// Data access for account-opening letters and client lists. Each instance opens its connection
    /// for the given currUser in the constructor.
    /// </summary>
    public partial class dalAccountOpeningLetter
    {
        private Database LDdatabase = null;
        private string errormsg;
        /// <summary>
        /// Per-instance state object. It carries the connection set up in the constructor into
        /// every business call and receives their error text in gcErrormessage.
        /// </summary>
        ldclasslibrary ldclasslib = null;
        modUser currUser = null;

        public dalAccountOpeningLetter(modUser currUser)
        {
            // ldclasslib must exist before Initconnection receives it. The message Initconnection
            // returns is kept only in a local and is not examined.
            ldclasslib = new ldclasslibrary();
            this.currUser = currUser;
            LDdatabase = DBHelper.GetDatabase(currUser);
            string returnerrormessage = DBConnection.Initconnection(currUser, ldclasslib, "");
        }

        /// <summary>
        /// Calls Account Opening Letter BAL to Generate Grid and Excel
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="JobExchange"></param>
        /// <param name="JobBookTypeCode"></param>
        /// <param name="DelExchange"></param>
        /// <param name="DelBookTypeCode"></param>
        /// <param name="FutJobExchange"></param>
        /// <param name="ClientFilter"></param>
        /// <param name="ClientNameStartFilter"></param>
        /// <param name="ClientNameEndFilter"></param>
        /// <returns>Client Details List (DataSet)</returns>
        public DataSet Openingletter(DateTime StartDate,
            DateTime EndDate,
            string JobExchange,
            string JobBookTypeCode,
            string DelExchange,
            string DelBookTypeCode,
            string FutJobExchange,
            string tcFutjobbooktypecode,
            string ClientFilter,
            string ClientNameStartFilter,
            string ClientNameEndFilter, string tcOptionSelected, out DataTable tblDigibook, string tcFilepath)
        {
            DataSet Openletter = new DataSet();
            try
            {
                // Writes an option-history entry before the letter data is built, so the entry
                // exists even when the build later fails.
                int OptionId = Global.LD_AD_Letters_Option;
                string message = "Account Letter for " + tcOptionSelected + " ";
                dalLDClassLibrary DalLdClassLib = new dalLDClassLibrary(this.currUser);
                DalLdClassLib.OptionHistory(Global.LD_AD_LETTERS_ID, message, OptionId, "", "", "", 0, true);
                // Assigned before the call; the business method's own out argument then replaces
                // it.
                tblDigibook = new DataTable();
                Opening BusOpenLetter = new Opening();

                // The filters are passed through unchanged, together with the leading 1 and the
                // shared ldclasslib. tblDigibook comes back through the out parameter.
                Openletter = BusOpenLetter.Openingletter(
                    1,
                    StartDate,
                    EndDate,
                    ldclasslib,
                    JobExchange,
                    JobBookTypeCode,
                    DelExchange,
                    DelBookTypeCode,
                    FutJobExchange,
                    tcFutjobbooktypecode,
                    ClientFilter,
                    ClientNameStartFilter,
                    ClientNameEndFilter,out tblDigibook, tcFilepath);

                // Runs before the error check, so Openletter.xml is written even when
                // gcErrormessage then causes a throw.
                XmlFileWriter.DataSetToXml(Openletter, "Openletter.xml");

                // The business layer reports failures through gcErrormessage rather than by
                // throwing. HasError decides whether the text counts, and if it does, the text
                // becomes the exception message.
                errormsg = ldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
                return Openletter;
            }
            finally
            {
                // Runs on both success and exception, closing the connection the constructor
                // opened.
                DBConnection.Kill(ldclasslib);
            }
        }

        /// <summary>
        /// Calls Account Opening Letter BAL to get list of clients
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns>List of clients (DataTable)</returns>
        public DataTable GetClientListTable(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                Opening BusOpenLetter = new Opening();
                // Follows the same pattern as Openingletter, but writes no option history and no
                // XML; it only asks for clients between StartDate and EndDate.
                DataTable Listofclient = BusOpenLetter.getClientlisttable(1, ldclasslib, StartDate, EndDate);
                errormsg = ldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
                return Listofclient;
            }
            finally
            {
                DBConnection.Kill(ldclasslib);
            }
        }
    }
}
