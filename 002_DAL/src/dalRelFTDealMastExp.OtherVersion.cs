using System;
using System.Data;
using Ldcommon;
using Model;

namespace DAL
{
    /// <summary>
    /// Version            :  ver 3.0.0.0
    /// Description        :  This File is all calls for FTS Excel from Software to Excel Angle
    /// </summary>
    /// <cite>dalRelFTDealMastExp.OtherVersion.cs</cite>
    public class dalRelFTDealMastExp
    {
        /// <summary>
        /// Initializing Ldcommom library to make table access / connection string handling / error handling easy
        /// </summary>
        private Ldcommon.ldclasslibrary goLdlibrary = null;

        /// <summary>
        /// User Details are used to get customize settings and server path as well as validate the user license
        /// </summary>
        private modUser mpUser_Info = null; // Intialise the User_info Struct
        /// <summary>
        /// DalRelFTDealMast 
        /// </summary>
        public dalRelFTDealMastExp(modUser currUser)
        {
            // The library instance is created before Initconnection because Initconnection sets up
            // the database connection on it. Each export method releases it in its finally block
            // through DBConnection.Kill.
            goLdlibrary = new ldclasslibrary();
            mpUser_Info = currUser; // Initialise the User_info Struct
            string error = DBConnection.Initconnection(currUser, goLdlibrary, "");  // Get the Connection of the Database
        }

        /// <summary>
        /// Extract Dealer Creation Details on Result-set table 
        /// </summary>
        /// <param name="tcFilepath">Client Path ( UI Servers path )</param>
        /// <param name="tcFilename">Client's File Name</param>
        /// <param name="tblFTDelMast">Output: Dealer Creation </param>
        /// <param name="tdTransactiondate">Current Transaction Date</param>
        /// <param name="tcFirmfilter">Firm Filter Codes</param>
        /// <param name="tnSurvFlag">Intellect BO Surviellance Off =0 and On =1 </param>
        /// <param name="tnSurvOnoff">To handle multiple client codes into Intellect Terminal.  On =1 and Off =0</param>
        /// <returns>Dealer Table as per Firm Filter</returns>
        public DataTable getRelDealerCreationDtls(string tcFilepath, string tcFilename,   out DataTable tblFTDelMast, DateTime tdTransactiondate, string tcFirmfilter, int tnSurvFlag , int tnSurvOnoff, String Optiontyp)
        {
            DataTable relDealermast = new DataTable();

            try
            {

                // Only the exact, case-sensitive value "NonFinisher" selects the Nonfinisher
                // exporter. Any other value, including another casing, goes to Veldevio.
                if (Optiontyp.Equals("NonFinisher"))
                {
                    String tcLogMessage = "Getting Dealers Creation";
                    dalLDClassLibrary vLogFile = new dalLDClassLibrary(mpUser_Info);
                    // Both branches log the same text. Only the document id differs (2582 here,
                    // 2168 for Veldevio), so the history shows which exporter ran.
                    vLogFile.OptionHistory("IT", tcLogMessage, 2582, "Generating Client File", "", "", 0, true);

                    Nonfinisher.clientdetail objFinisher = new Nonfinisher.clientdetail();
                    relDealermast = objFinisher.dealercreation(tdTransactiondate, tcFilepath, tcFilename, goLdlibrary, out tblFTDelMast, tcFirmfilter, tnSurvFlag, tnSurvOnoff);
                }
                else
                {
                    String tcLogMessage = "Getting Dealers Creation";
                    dalLDClassLibrary vLogFile = new dalLDClassLibrary(mpUser_Info);
                    vLogFile.OptionHistory("IT", tcLogMessage, 2168, "Generating Client File", "", "", 0, true);

                    Veldevio.clientdetail objFinisher = new  Veldevio.clientdetail();
                    relDealermast = objFinisher.dealercreation(tdTransactiondate, tcFilepath, tcFilename, goLdlibrary, out tblFTDelMast, tcFirmfilter, tnSurvFlag, tnSurvOnoff);
                }

                // The exporter reports errors through gcErrormessage instead of throwing, so the
                // field has to be read after the call returns.
                string error = goLdlibrary.gcErrormessage;

                if (ErrorHelper.HasError(error)) throw new Exception(error);

                // Each call gets a fresh GUID file name, so repeated exports never overwrite an
                // earlier XML file in ApplicationFile.
                string tcUseridgen = Guid.NewGuid().ToString();

                string tcUploaderPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath+ @"ApplicationFile\" ;

                relDealermast.TableName = "tblMastata";
                // WriteSchema stores the column types with the rows, so the file can be read back
                // into a typed DataTable.
                relDealermast.WriteXml(tcUploaderPath + tcUseridgen + ".xml", XmlWriteMode.WriteSchema);
                return relDealermast;
            }
            catch (Exception ex)
            {
                // The exception is rethrown with its message minus the first three characters.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                // This runs on success and on failure alike, so the library connection is released
                // once per call.
                DBConnection.Kill(goLdlibrary);
            }
        }


        /// <summary>
        /// Extract Dealer DeleteInActive Details on Result -set table 
        /// </summary>
        /// <param name="tcFilepath">Client Path ( UI Servers path )</param>
        /// <param name="tcFilename">Client's File Name</param>
        /// <param name="tblFTDelMast">Output: Dealer from Delete InActive</param>
        /// <param name="tdTransactiondate">Current Transaction Date </param>
        /// <param name="tcFirmfilter">Firm Filter Codes</param>
        /// <returns>Dealer Table as per Firm Filter</returns>
        public DataTable getRelDealerDeletionDtls(string tcFilepath, string tcFilename,  out DataTable tblFTDelMast, DateTime tdTransactiondate, string tcFirmfilter)
        {
            DataTable relDealermast = new DataTable();

            try
            {
                String tcLogMessage = "Getting Dealers Deletion Details";
                dalLDClassLibrary vLogFile = new dalLDClassLibrary(mpUser_Info);
                vLogFile.OptionHistory("IT", tcLogMessage, 5555, "Generating Client File", "", "", 0, true);

                Veldevio.clientdetail objFinisher = new Veldevio.clientdetail();
                relDealermast = objFinisher.dealerdeletion(tdTransactiondate, tcFilepath, tcFilename, goLdlibrary, out tblFTDelMast, tcFirmfilter);

                string error = goLdlibrary.gcErrormessage;

                // A null error means there is nothing to check. The file is then written as on
                // success.
                if (error != null)
                {
             
                    // "MSG256" from dealerdeletion does not stop the export, and the file is still
                    // written. Trim makes surrounding padding irrelevant. Any other text that
                    // ErrorHelper flags aborts the call.
                    if (error.Trim() != "MSG256")
                        if (ErrorHelper.HasError(error)) throw new Exception(error);
                }

                string tcUseridgen = Guid.NewGuid().ToString();

                string tcUploaderPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"ApplicationFile\";

                // A null result writes no file and is returned to the caller as is.
                if (relDealermast != null)
                {
                    relDealermast.TableName = "tblMastata";
                    relDealermast.WriteXml(tcUploaderPath + tcUseridgen + ".xml", XmlWriteMode.WriteSchema);
                }
                return relDealermast;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                DBConnection.Kill(goLdlibrary);
            }
        }

    }
}
