/*
 * Reads and updates IPV records for a client by passing a shared ldclasslibrary connection to
 * genericfunctions.genfunction, and queries DMAT.IPV_DOCUMENTS directly through Enterprise Library
 * database handles. The constructor opens that connection and reads the IPV user id, password and
 * data string from configuration. GetIpvDetails and SetIpvDetails each call OptionHistory before
 * their main call. GetIpvDetails hands the shared connection to DBConnection.Kill when it
 * finishes, and SetIpvDetails calls Initconnection again whenever it finds that connection Closed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Ldcommon;
using Model;

namespace DAL.DayToDay.General_Deductions
{
    public class dalIpvDetails : DalDispose
    {
        /// <summary>
        /// Handle from DBHelper.GetDatabase; GetIpvDocumentDetails executes its query through it.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbMainConn;
        /// <summary>
        /// Handle from DBHelper.GetDatabaseLDCCM; GetIpvDocumentDetails builds its command and
        /// binds its parameters through it.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbLDCCM;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        private string sOutError;
        /// <summary>
        /// Created and connected in the constructor, then passed to every genfunction call;
        /// GetIpvDetails reads failure text from its gcErrormessage.
        /// </summary>
        private ldclasslibrary oLDClass = null;

        // Adding user declaration
        private string sUserid = string.Empty;
        private string sPassword = string.Empty;
        private string sDatastring = string.Empty;

        public dalIpvDetails(Model.modUser vCurrUserObj)
        {
            oLDClass = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, oLDClass, "");
            dbMainConn = DBHelper.GetDatabase(CurrUserObj);
            dbLDCCM = DBHelper.GetDatabaseLDCCM(CurrUserObj);
            sDatastring = bllBase.WebConfigVal(CurrUserObj, "DataString");
            sUserid = bllBase.WebConfigVal(CurrUserObj, "IPVUSRID");
            // A blank or whitespace IPVUSRPWD setting gives an empty password; any other value is
            // decrypted with AES, so the setting holds the encrypted form.
            sPassword = string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "IPVUSRPWD")) ? "" : Model.Encryption.EncryptionAlgorithm.Decrypt<System.Security.Cryptography.AesManaged>(bllBase.WebConfigVal(CurrUserObj, "IPVUSRPWD"));
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable GetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cStatus)
        {
            DataTable dt = new DataTable();
            try
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("FUNDSECURITIES", "GetIpvDetails", 2869, "01/01/1900", "", "", 0, true, 1);
                genericfunctions.genfunction objgenfun = new genericfunctions.genfunction();

                // The table comes from genfunction.getIpvDetails for the given date range, client
                // and status, and is also written out as XML under the name GetIpvDetails.
                dt = objgenfun.getIpvDetails(oLDClass, dStartDate,dEndDate, cClientCode, cStatus);
                XmlFileWriter.DataTableToXml(dt, "GetIpvDetails", true);
            }
            catch (Exception)
            {
                // The caught exception itself is dropped: if the library's gcErrormessage holds an
                // error it is rethrown as a new Exception carrying only that text, otherwise the
                // table, possibly still empty, is returned.
                sOutError = oLDClass.gcErrormessage;
                if (ErrorHelper.HasError(sOutError))
                {
                    throw new Exception(sOutError);
                }
                return dt;
            }
            finally
            {
                // Runs on success and on failure, so the shared connection is passed to Kill after
                // every call.
                DBConnection.Kill(oLDClass);
            }
            return dt;

        }

        public DataTable GetIpvDocumentDetails(DateTime dDateOfReceipt, string cClientCode, string cDocumentType, string cStatus)
        {
            DbCommand pobjSqlCommand = null;
            DataSet pDs = null;
            try
            {
                bool pbFlag = false;
                StringBuilder pSbSQL = new StringBuilder();

                pSbSQL.Append("SELECT A.FIRM_CODE, A.DATEOFRECEIPTOFDOCUMENT, A.CLIENTCODE, A.DOCUMENTTYPE, A.ORIGINALVIEWED,");
                pSbSQL.Append("A.DOCUMENTNAME, A.PANNO, A.SIGNATUREOFACCOPENER, A.SIGNATUREOFAUTHSTAFF, A.DATEOFEXPIRATIONOFDOCUMENT,");
                pSbSQL.Append("A.NAMEOFSTAFF, A.DESIGNATION, A.PLACE, A.DATEOFVERIFICATION, A.PLACEOFVERIFICATION, A.APPLICANTTYPEFLAG,");
                pSbSQL.Append(" A.COMPANYFROMDEMATMASTERS, A.USERID, A.HOSTNAME, A.INS_DT FROM DMAT.IPV_DOCUMENTS A ");
                // Values are bound as named parameters rather than joined into the SQL text.
                pSbSQL.Append("WHERE CLIENTCODE = :CLIENTCODE ");
                pSbSQL.Append("AND FIRM_CODE = :FIRM_CODE ");
                // The receipt date is sent as a dd/MM/yyyy string and parsed back with TO_DATE, so
                // any time of day is dropped: 5 March 2024 14:30 is sent as 05/03/2024.
                pSbSQL.Append("AND DATEOFRECEIPTOFDOCUMENT = TO_DATE(:DATEOFRECEIPT,'DD/MM/YYYY') ");
                pSbSQL.Append("AND STATUS = :STATUS ");
                Model.modUser MailUser = new Model.modUser { UserName = sUserid, Password = sPassword, DataString = sDatastring };
                Microsoft.Practices.EnterpriseLibrary.Data.Database dbDatabase = DBHelper.GetDatabase(MailUser);
                pobjSqlCommand = dbLDCCM.GetSqlStringCommand(pSbSQL.ToString());
                dbLDCCM.AddInParameter(pobjSqlCommand, "CLIENTCODE", DbType.String, cClientCode);
                // FirmNumber comes from the current user and is converted to text to match the
                // string binding.
                dbLDCCM.AddInParameter(pobjSqlCommand, "FIRM_CODE", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                dbLDCCM.AddInParameter(pobjSqlCommand, "DATEOFRECEIPT", DbType.String, dDateOfReceipt.ToString("dd/MM/yyyy"));
                dbLDCCM.AddInParameter(pobjSqlCommand, "STATUS", DbType.String, cStatus);
                pDs = dbMainConn.ExecuteDataSet(pobjSqlCommand);

            }
            finally
            {
                // There is no catch, so a failed query reaches the caller after the command is
                // disposed here.
                if (pobjSqlCommand != null)
                {
                    pobjSqlCommand.Dispose();
                }
            }
            // Only the first result table is returned; the single SELECT yields one table, which
            // may have no rows.
            return pDs.Tables[0];
        }

        public string SetIpvDetails(modIpvDetails vIpvDetails)
        {
            DbCommand dbSqlCommand = null;
            string sOutResult = string.Empty;
            int nOutResult = 0;
            try
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("FUNDSECURITIES", "SetIpvDetails", 2869, "01/01/1900", "", "", 0, true, 1);
                genericfunctions.genfunction objgenfun = new genericfunctions.genfunction();

                // GetIpvDetails passes this shared connection to Kill, so it is reinitialized here
                // if found Closed before UpdateIpvDetails uses it.
                if (oLDClass.gcConn.State == ConnectionState.Closed)
                {
                    DBConnection.Initconnection(CurrUserObj, oLDClass, "");
                }
                // Every IPV field of the model is passed in a fixed order, and the returned string
                // goes back to the caller unchanged.
                sOutResult = objgenfun.UpdateIpvDetails(oLDClass, vIpvDetails.cClientCode, vIpvDetails.cOccupation, vIpvDetails.cResdstatuscode, vIpvDetails.nAnnualincome, vIpvDetails.cGender,
                                                             vIpvDetails.cMaritalStatus, vIpvDetails.cFatherspousename, vIpvDetails.cMothername, vIpvDetails.cAccounttype,
                                                             vIpvDetails.cCorresaddresstypeflag, vIpvDetails.cPermaddresstypeflag, vIpvDetails.cRiskcategory,
                                                             vIpvDetails.cDeclarationplace, vIpvDetails.dDeclarationdate, vIpvDetails.cFhckycresponserefno, vIpvDetails.cCheckerName,
                                                             vIpvDetails.cCheckerRemarks, vIpvDetails.dCheckerDate, vIpvDetails.cCheckerIpAddress, vIpvDetails.cStatus, vIpvDetails.dDateofReceipt, vIpvDetails.cKraaddressipv);
            }
            catch (Exception ex)
            {
                // Failures are not thrown: the caller gets a string starting with Database Error :
                // and must check the text to tell failure from success.
                sOutResult = "Database Error : " + ex.Message;
            }
            finally
            {
                if (dbSqlCommand != null)
                {
                    dbSqlCommand.Dispose();
                }
            }
            return sOutResult;
        }
    }
}
