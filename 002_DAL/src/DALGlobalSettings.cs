/*
 * Handles global settings and margin setup for one user. Construction prepares a connection helper
 * for that user. The methods then read settings through a borrowed data reader, load an uploaded
 * margin spreadsheet through one of two stored procedures, or fetch margin limits as a DataTable.
 * Both import methods first pass the file to Serverfileupload with the same helper, and they stop
 * with a plain Exception if the helper then reports an error text. Database failures leave as
 * System.ServiceModel FaultException objects, and known Oracle error numbers are swapped for
 * message texts looked up through ErrorsHelper.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.Common;
using System.ServiceModel;

using oledb = System.Data.OleDb;
using odp = Oracle.ManagedDataAccess.Client;

using System.Data.OleDb;

using Veldevio;


namespace DAL
{
    public class DALGlobalSettings
    {
        #region Variable
        /// <summary>
        /// Holds the last error text copied from objInitConnect. Each method overwrites it when it
        /// checks, so it only reflects the most recent helper call.
        /// </summary>
        string gcErroMessage = string.Empty;
        /// <summary>
        /// Created once per instance and set up in the constructor. InsertMarginDetails,
        /// QuickSaveMarginDetails and GetMarginDetails all reuse this same helper and read its
        /// gcErrormessage after their call.
        /// </summary>
        Ldcommon.ldclasslibrary objInitConnect = null;
        /// <summary>
        /// Supplies the database through DBHelper.GetDatabase and the FirmNumber for the quick-save
        /// import. It is not checked for null anywhere in this class.
        /// </summary>
        Model.modUser currUserObj = null;
        #endregion

        #region Constructor
        public DALGlobalSettings(Model.modUser currUser)
        {
            objInitConnect = new Ldcommon.ldclasslibrary();
            currUserObj = currUser;

            // Initconnection must have run on objInitConnect before any method passes the helper
            // on. Its returned string is kept only in this local and is not checked here.
            string vcinitConFun = DBConnection.Initconnection(currUser, objInitConnect, "");

        }
        #endregion


        /// <summary>
        /// Sends sqlQuery to the user's database exactly as given and hands the reader to the
        /// vBorrowReader callback through DALHelper.BorrowDataReader. The caller therefore consumes
        /// the rows inside that callback and gets nothing back from this method.
        /// </summary>
        public void GetGlobalSettingsDetails(string sqlQuery, DALHelper.BorrowReader vBorrowReader)
        {
            string vcError = string.Empty;
            DbCommand vcommand = null;
            Microsoft.Practices.EnterpriseLibrary.Data.Database vdatabase;
            try
            {
                vdatabase = DBHelper.GetDatabase(currUserObj);
                vcommand = vdatabase.GetSqlStringCommand(sqlQuery);
                DALHelper.BorrowDataReader(vdatabase, vcommand, vBorrowReader);



            }
            catch (Exception ex)
            {

                // Any exception that reaches this point becomes a FaultException carrying only the
                // message text. The original exception type and stack trace are not passed on.
                throw new FaultException(ex.Message.ToString());
            }
            finally
            {
                // Disposes the command on both success and failure. It is null only when
                // GetDatabase or GetSqlStringCommand threw before it was assigned.
                if (vcommand != null) { vcommand.Dispose(); }
            }

        }


        /// <summary>
        /// Uploads the file, then calls alderia_pkg.import_excel with the bare file name and
        /// tcOutputlocation.DirPath. It returns "Success" whenever the call completes without an
        /// exception.
        /// </summary>
        public string InsertMarginDetails(string filePath, string fileName, Model.GetDirPath tcOutputlocation)
        {
            #region "Excel update to db"

            // Builds the local path with a backslash separator. For example, filePath "C:\in" and
            // fileName "m.xls" give "C:\in\m.xls", while only "m.xls" is passed as the target
            // name.
            ftpservertransfer.WebRequestput.Serverfileupload("", filePath + @"\" + fileName, fileName, objInitConnect);

            gcErroMessage = objInitConnect.gcErrormessage;

            // This check sits outside the try block. A failed transfer therefore raises a plain
            // Exception rather than a FaultException, and the stored procedure is never called.
            if (ErrorHelper.HasError(gcErroMessage))
                throw new Exception(gcErroMessage);

            #endregion

            ASCIIEncoding ascii = new ASCIIEncoding();

            DbCommand vcommand = null;
                     // This connection is not opened in this method. The finally block closes it
                     // only if its State is Open.
                     odp.OracleConnection objConnection = new odp.OracleConnection();
                     string vReturnValue = null;


                  
                     try
                     {
                         Microsoft.Practices.EnterpriseLibrary.Data.Database vdatabase;

                         vdatabase = DBHelper.GetDatabase(currUserObj);

                         vcommand = vdatabase.GetStoredProcCommand("alderia_pkg.import_excel");
                         vdatabase.AddInParameter(vcommand, "p_tablefilename", System.Data.DbType.String, fileName);
                         vdatabase.AddInParameter(vcommand, "p_path", System.Data.DbType.String, tcOutputlocation.DirPath);
                         // The affected-row count in retval is not used. Success is judged only by
                         // the absence of an exception.
                         int retval = vdatabase.ExecuteNonQuery(vcommand);
                        
                         vReturnValue = "Success";

                         return vReturnValue;


                     }
                     catch (odp.OracleException ex)
                     {
                         // Only OracleException is translated here. Each matched Number gets a
                         // description from ErrorsHelper, a few numbers pass the provider message
                         // through, and any non-Oracle exception from the try block propagates
                         // unchanged.
                         if (ex.Number == 19)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(358947));

                         }
                         else if (ex.Number == 1005)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359034));

                         }
                         else if (ex.Number == 1014 | ex.ErrorCode == 1090)
                         {
                             // This condition uses the non-short-circuit | and compares ErrorCode,
                             // not Number, with 1090. Either test alone selects this branch.
                             throw new FaultException(ErrorsHelper.getErrDescription(359093));

                         }
                         else if (ex.Number == 1017)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359196));

                         }
                         else if (ex.Number == 1033)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359247));

                         }
                         else if (ex.Number == 1045)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359336));

                         }
                         else if (ex.Number == 1925)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359397));

                         }
                         else if (ex.Number == 12154)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359527));

                         }
                         else if (ex.Number == 12203)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359600));

                         }
                         else if (ex.Number == 28000)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359701));

                         }
                         else if (ex.Number == 28001)
                         {
                             throw new FaultException(ErrorsHelper.getErrDescription(359768));

                         }
                         else if (ex.Number == 28002)
                         {
                             // For 28002 the provider's own message is passed through instead of a
                             // looked-up description.
                             throw new FaultException(ex.Message);

                         }
                         else if (ex.Number == 6550)
                         {
                             // A 6550 whose message contains IMPORT_EXCEL gets its own
                             // description; every other 6550 keeps the provider message. Contains
                             // is case-sensitive, so the name must appear in upper case in that
                             // text.
                             if (ex.Message.Contains("IMPORT_EXCEL") == true)
                             {
                                 throw new FaultException(ErrorsHelper.getErrDescription(1048558));
                             }
                             else
                             {
                                 throw new FaultException(ex.Message);
                             }

                         }
                         else
                         {
                             // Any Oracle number not listed above reaches the client as its raw
                             // message.
                             throw new FaultException(ex.Message);
                         }
                     }
                     finally
                     {
                         // Also runs after a successful return, once vReturnValue has already been
                         // set.
                         if ((vcommand != null)) { vcommand.Dispose(); }
                         if ((objConnection.State == System.Data.ConnectionState.Open))
                         {
                             objConnection.Close();
                         }

                     }
        }

        /// <summary>
        /// Follows the same upload-then-import order as InsertMarginDetails but calls
        /// import_excel_quicksave. Besides the file name and path, it passes the fixed table name
        /// quicksave_marginsetup and the current user's FirmNumber.
        /// </summary>
        public string QuickSaveMarginDetails(string filePath, string fileName, Model.GetDirPath tcOutputlocation)
        {
            #region "Excel update to db"

            // The upload and its error check must stay ahead of the try block. A failure there is
            // a plain Exception, and no procedure call is made.
            ftpservertransfer.WebRequestput.Serverfileupload("", filePath + @"\" + fileName, fileName, objInitConnect);

            gcErroMessage = objInitConnect.gcErrormessage;

            if (ErrorHelper.HasError(gcErroMessage))
                throw new Exception(gcErroMessage);

            #endregion

            DbCommand vcommand = null;
            odp.OracleConnection objConnection = new odp.OracleConnection();
            string vReturnValue = null;
            
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database vdatabase;

                vdatabase = DBHelper.GetDatabase(currUserObj);

                vcommand = vdatabase.GetStoredProcCommand("alderia_pkg.import_excel_quicksave");
                vdatabase.AddInParameter(vcommand, "p_tablefilename", System.Data.DbType.String, fileName);
                vdatabase.AddInParameter(vcommand, "p_path", System.Data.DbType.String, tcOutputlocation.DirPath);
                vdatabase.AddInParameter(vcommand, "p_table", System.Data.DbType.String, "quicksave_marginsetup");
                vdatabase.AddInParameter(vcommand, "p_firmnumber", System.Data.DbType.String, currUserObj.FirmNumber);
                // The row count is ignored here too; only an exception marks failure.
                int retval = vdatabase.ExecuteNonQuery(vcommand);

                vReturnValue = "Success";

                return vReturnValue;


            }
            catch (odp.OracleException ex)
            {
                if (ex.Number == 19)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(358947));

                }
                else if (ex.Number == 1005)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359034));

                }
                else if (ex.Number == 1014 | ex.ErrorCode == 1090)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359093));

                }
                else if (ex.Number == 1017)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359196));

                }
                else if (ex.Number == 1033)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359247));

                }
                else if (ex.Number == 1045)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359336));

                }
                else if (ex.Number == 1925)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359397));

                }
                else if (ex.Number == 12154)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359527));

                }
                else if (ex.Number == 12203)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359600));

                }
                else if (ex.Number == 28000)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359701));

                }
                else if (ex.Number == 28001)
                {
                    throw new FaultException(ErrorsHelper.getErrDescription(359768));

                }
                else if (ex.Number == 28002)
                {
                    throw new FaultException(ex.Message);

                }
                else if (ex.Number == 6550)
                {
                    // This also matches this method's own procedure, because
                    // "IMPORT_EXCEL_QUICKSAVE" contains "IMPORT_EXCEL".
                    if (ex.Message.Contains("IMPORT_EXCEL") == true)
                    {
                        throw new FaultException(ErrorsHelper.getErrDescription(1048558));
                    }
                    else
                    {
                        throw new FaultException(ex.Message);
                    }

                }
                else
                {
                    throw new FaultException(ex.Message);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if ((vcommand != null)) { vcommand.Dispose(); }
                if ((objConnection.State == System.Data.ConnectionState.Open))
                {
                    objConnection.Close();
                }

            }
        }



        /// <summary>
        /// Passes the shared objInitConnect and every filter argument, in the same order as
        /// received, to clientdetail.Frontendlimit. It returns the table that Frontendlimit
        /// produces.
        /// </summary>
        public DataTable GetMarginDetails(string tcPeriodicity, int tnEntireZone, string tcZonefilter
                                    , int tnEntireregion, string tcRegionfilter, int tnEntirebranch
                                    , string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter
                                    , int tnEntiredealer, string tcDealerfilter, int tnEntireteam
                                    , string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter
                                    , int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily
                                    , string tcSubfamilyfilter, int tnSoftwareprovider, DALHelper.BorrowReader vBorrowReader, short tnignoreswprovider)
        {



            clientdetail objWebdetail = new clientdetail();
            DataTable vDtDetails = objWebdetail.Frontendlimit(objInitConnect
                                                         , tcPeriodicity, tnEntireZone, tcZonefilter
                                                         , tnEntireregion, tcRegionfilter, tnEntirebranch
                                                         , tcBranchfilter, tnEntireFamily, tcFamilyfilter
                                                         , tnEntiredealer, tcDealerfilter, tnEntireteam
                                                         , tcTeamfilter, tnEntireintroducer, tcIntrofilter
                                                         , tnEntireRelationship, tcRelationfilter, tnEntiresubfamily
                                                         , tcSubfamilyfilter, tnSoftwareprovider, tnignoreswprovider);


            // Any error text that Frontendlimit leaves on the helper is turned into a plain
            // Exception. The table is returned only when HasError finds no error.
            gcErroMessage = objInitConnect.gcErrormessage;

            if (ErrorHelper.HasError(gcErroMessage))
                throw new Exception(gcErroMessage);


            return vDtDetails;
        }



    }



}
