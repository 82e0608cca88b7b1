/*
 * Gives per-user data access for global settings and margin file loading. The constructor creates
 * one ldclasslibrary and initialises its connection for the user. GetGlobalSettingsDetails streams
 * a query's rows to a caller-supplied reader callback. InsertMarginDetails and
 * QuickSaveMarginDetails first upload the file through the FTP helper, then run a stored procedure
 * that is given the file name and the output directory. GetMarginDetails hands its filters to the
 * client detail adapter. Failures surface as FaultException or Exception, and the upload and
 * margin methods call DBConnection.Kill on LdCommonObj in their finally blocks.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Text;

namespace DAL
{    
    public class DALGlobalSettings : DalDispose
    {
        /// <summary>
        /// Holds the last gcErrormessage read after an upload or margin call.
        /// </summary>
        string lcErrormessage;
        /// <summary>
        /// Created once per instance and shared by the upload and margin methods.
        /// </summary>
        Ldcommon.ldclasslibrary LdCommonObj = null;
        Model.modUser CurrUserObj = null;

        public DALGlobalSettings(Model.modUser currUser)
        {
            LdCommonObj = new Ldcommon.ldclasslibrary();
            CurrUserObj = currUser;
            // Must run before any method that reads LdCommonObj.gcErrormessage or passes
            // LdCommonObj to a helper.
            DBConnection.Initconnection(currUser, LdCommonObj, "");
        }
        /// <summary>
        /// sqlQuery is executed as given. The command is disposed after SetBorrowReader returns,
        /// and any failure is rethrown as a FaultException that carries only the message.
        /// </summary>
        public void GetGlobalSettingsDetails(string sqlQuery, DALHelper.BorrowReader vBorrowReader)
        {
            string lcErrormessage = String.Empty;
            Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
            System.Data.Common.DbCommand moDBCommand = null;

            try
            {
                moDatabase = DBHelper.GetDatabase(CurrUserObj);
                moDBCommand = moDatabase.GetSqlStringCommand(sqlQuery);
                DALHelper.SetBorrowReader(moDatabase, moDBCommand, vBorrowReader);
            }
            catch (Exception err)
            {
                throw new FaultException(err.Message.ToString()); ;
            }
            finally
            {
                if (moDBCommand != null)
                    moDBCommand.Dispose();

            }
        }
        /// <summary>
        /// The upload runs first, and its error message is raised as a plain Exception before any
        /// database work. Only then does BORROWMARGINXMLMAPPING receive the file name and
        /// tcOutputlocation.DirPath. Returns "SUCCESS" when the procedure completes.
        /// </summary>
        public string InsertMarginDetails(string filePath,string fileName,Model.GetDirPath tcOutputlocation)
        {
            // The local path is built as filePath + "\" + fileName, and fileName alone is passed
            // as the remote name.
            ftpservertransfer.WebRequestput.Serverfileupload("", filePath + @"\"+ fileName, fileName, LdCommonObj);
            lcErrormessage = LdCommonObj.gcErrormessage;

            // ErrorHelper.HasError decides whether the helper's message counts as a failure.
            if (ErrorHelper.HasError(lcErrormessage))
                throw (new Exception(lcErrormessage));


            Microsoft.Practices.EnterpriseLibrary.Data.Database dbInstance;
            ASCIIEncoding mySer = new System.Text.ASCIIEncoding();
            System.Data.Common.DbCommand dBCommand = null;
            Oracle.ManagedDataAccess.Client.OracleConnection cn = new Oracle.ManagedDataAccess.Client.OracleConnection();

            string lcMassage = null;

            try
            {
                dbInstance = DBHelper.GetDatabase(CurrUserObj);

                dBCommand = dbInstance.GetStoredProcCommand("BORROWMARGINXMLMAPPING");
                dbInstance.AddInParameter(dBCommand, "PCFILENAME", DbType.String, fileName);
                dbInstance.AddInParameter(dBCommand, "PCPATH", DbType.String, tcOutputlocation.DirPath);

                dbInstance.ExecuteNonQuery(dBCommand);

                lcMassage = "SUCCESS";

                return lcMassage;
            }
            catch (Oracle.ManagedDataAccess.Client.OracleException err)
            {            
                if (err.Number == 19)
                {
                    throw (new FaultException( "Unknow Host"));
                }
                if (err.Number == 1005)
                {
                    throw (new FaultException( "Invalid Username or Password"));
                }
                // Either the Number test or the ErrorCode test is enough to select this message.
                if (err.Number == 1014 | err.ErrorCode == 1090)
                {
                    throw (new FaultException("Connection Pool Reached Maximum Connection, contact Administrator for More Info :"));


                }
                if (err.Number == 1017)
                {
                    throw (new FaultException("Invalid Username and Password"));
                }
                if (err.Number == 1033)
                {
                    throw (new FaultException( "Failed..... Service not Available"));

                }
                if (err.Number == 1045)
                {
                    throw (new FaultException( "Username does not have Enough Privileges to Login to Database"));

                }
                if (err.Number == 1925)
                {
                    throw (new FaultException( "User Cannot Create Database Link"));
                }
                if (err.Number == 12154)
                {
                    throw (new FaultException("Invalid Service Name"));

                }
                if (err.Number == 12203)
                {
                    throw (new FaultException("Unable To Connect With the Specified IP Address"));
                }
                if (err.Number == 28000)
                {
                    throw (new FaultException("User Account locked, contact DBA") );
                }
                if (err.Number == 28001)
                {
                    throw (new FaultException("Database password has been  Expired !!"));
                }
                if (err.Number == 28002)
                {
                    throw (new FaultException(err.Message));

                }
                // For error 6550, a message containing "PLS-221" gets the fixed text, and any
                // other 6550 message is passed through as it is.
                if (err.Number == 6550)
                {
                    if (err.Message.Contains("PLS-221"))
                    {
                        throw (new FaultException( "Required Procedure is not available in Target Database, please contact EvnoTro"));
                    }
                    throw (new FaultException(err.Message));
                }


                throw (new FaultException(err.Message));
            }
            finally
            {
                // Runs on success and on every failure, so DBConnection.Kill always follows the
                // procedure call.
                if (dBCommand != null)
                    dBCommand.Dispose();
                if (cn.State == System.Data.ConnectionState.Open)
                {
                    cn.Close();
                }
                DBConnection.Kill(LdCommonObj);
            }


        }
        /// <summary>
        /// Uses the same upload-then-procedure flow as InsertMarginDetails, but calls
        /// LOC_QUICK_XMLTOGTT and also passes the user's firm number.
        /// </summary>
        public string QuickSaveMarginDetails(string filePath, string fileName, Model.GetDirPath tcOutputlocation)
        {
            ftpservertransfer.WebRequestput.Serverfileupload("", filePath + @"\" + fileName, fileName, LdCommonObj);
            lcErrormessage = LdCommonObj.gcErrormessage;

            if (ErrorHelper.HasError(lcErrormessage))
                throw (new Exception(lcErrormessage));

            Microsoft.Practices.EnterpriseLibrary.Data.Database dbInstance;
            System.Data.Common.DbCommand dBCommand = null;
            Oracle.ManagedDataAccess.Client.OracleConnection cn = new Oracle.ManagedDataAccess.Client.OracleConnection();
            string lcMessage = null;


            try
            {
                dbInstance = DBHelper.GetDatabase(CurrUserObj);
                dBCommand = dbInstance.GetStoredProcCommand("LOC_QUICK_XMLTOGTT");
                dbInstance.AddInParameter(dBCommand, "PCFILENAME", DbType.String, fileName);
                dbInstance.AddInParameter(dBCommand, "PCPATH", DbType.String, tcOutputlocation.DirPath);
                dbInstance.AddInParameter(dBCommand, "PCFIRMNO", DbType.String, CurrUserObj.FirmNumber);
                // The procedure's second firm parameter is filled with the same firm number.
                dbInstance.AddInParameter(dBCommand, "PCFIRMNO_NOT_USED", DbType.String, CurrUserObj.FirmNumber);
                int RowsEffected = dbInstance.ExecuteNonQuery(dBCommand);
                lcMessage = "SUCCESS";
                return lcMessage;
            }
            catch (Oracle.ManagedDataAccess.Client.OracleException err)
            {
                if (err.Number == 19)
                {
                    throw (new FaultException( "Unknow Host"));
                }
                if (err.Number == 1005)
                {
                    throw (new FaultException("Invalid Username or Password"));
                }
                if (err.Number == 1014 | err.ErrorCode == 1090)
                {
                    throw (new FaultException( "Connection Pool Reached Maximum Connection, contact Administrator for More Info :"));


                }
                if (err.Number == 1017)
                {
                    throw (new FaultException( "Invalid Username and Password"));
                }
                if (err.Number == 1033)
                {
                    throw (new FaultException("Failed..... Service not Available"));

                }
                if (err.Number == 1045)
                {
                    throw (new FaultException( "Username does not have Enough Privileges to Login to Database"));

                }
                if (err.Number == 1925)
                {
                    throw (new FaultException("User Cannot Create Database Link"));
                }
                if (err.Number == 12154)
                {
                    throw (new FaultException("Invalid Service Name"));

                }
                if (err.Number == 12203)
                {
                    throw (new FaultException( "Unable To Connect With the Specified IP Address"));
                }
                if (err.Number == 28000)
                {
                    throw (new FaultException("User Account locked, contact DBA"));
                }
                if (err.Number == 28001)
                {
                    throw (new FaultException( "Database password has been  Expired !!"));
                }
                if (err.Number == 28002)
                {
                    throw (new FaultException(err.Message));

                }
                if (err.Number == 6550)
                {
                    if (err.Message.Contains("PLS-221"))
                    {
                        throw (new FaultException( "Required Procedure is not available in Target Database, please contact EvnoTro"));
                    }
                    throw (new FaultException(err.Message));
                }


                throw (new FaultException(err.Message));
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                if (dBCommand != null)
                    dBCommand.Dispose();
                if (cn.State == System.Data.ConnectionState.Open)
                {
                    cn.Close();
                    
                }
                DBConnection.Kill(LdCommonObj);
            }

           
        }

        /// <summary>
        /// Each tnEntire* flag and its matching filter string are passed to Frontendlimit unchanged
        /// and in the same order, along with the periodicity and the software provider arguments.
        /// </summary>
        public DataTable GetMarginDetails(string tcPeriodicity, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter,int tnSoftwareprovider, DALHelper.BorrowReader vBorrowReader,Int16 tnignoreswprovider)
        {
            DataTable myTable = new DataTable();

            Veldevio.clientdetail LobjClientAdaptor = new Veldevio.clientdetail();

            try
            {
                myTable = LobjClientAdaptor.Frontendlimit(LdCommonObj, tcPeriodicity, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tnEntireFamily, tcFamilyfilter, tnEntiredealer, tcDealerfilter, tnEntireteam, tcTeamfilter, tnEntireintroducer, tcIntrofilter, tnEntireRelationship, tcRelationfilter, tnEntiresubfamily, tcSubfamilyfilter, tnSoftwareprovider,tnignoreswprovider);
                lcErrormessage = LdCommonObj.gcErrormessage;
                // An error left in gcErrormessage by Frontendlimit becomes an Exception, and the
                // table is not returned.
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw (new Exception(lcErrormessage));
                }
            }
            finally
            {
                // Runs even after an exception, so the connection is killed and the adapter is
                // disposed on every path.
                DBConnection.Kill(LdCommonObj);
                LobjClientAdaptor.Dispose();
                LobjClientAdaptor = null;

            }
            return myTable;
        }
    
    }

}
