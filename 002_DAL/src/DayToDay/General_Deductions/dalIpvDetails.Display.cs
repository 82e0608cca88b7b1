/*
 * Reads and updates Ipv records for the current user's firm, and fetches a scanned CDSLForm image
 * for a client. The constructor initialises the connection on a shared library object and resolves
 * two Database handles. Every query binds the firm number of the user passed to the constructor.
 * The two listing methods throw when they find no rows. GetIpvClientImage tries LDCCMDB first and
 * falls back to the Collaterals schema on LDAdminDB. SetIpvDetails reports its outcome as a status
 * string; when the new status is the parcel status, it goes on to rewrite the matching
 * inw_boiddetails rows.
 */
#region Using Directives

using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model.BulkBoid.Import;

#endregion

namespace DAL.DayToDay.General_Deductions
{
    public class dalIpvDetails
    {
        #region Members

        /// <summary>
        /// Handle for every listing and update in this class, and for the fallback image lookup.
        /// </summary>
        private Database LDAdminDB;
        /// <summary>
        /// Used only by the first image lookup in GetIpvClientImage.
        /// </summary>
        private Database LDCCMDB;
        /// <summary>
        /// Supplies the operator filter in GetIpvDetails and carries the connection state set up by
        /// the constructor.
        /// </summary>
        private Ldcommon.ldclasslibrary gobjldclasslibrary;
        private string gcErrormessage;
        /// <summary>
        /// Empty when the setting is absent; a non-blank value is what enables the LDCCMDB lookup
        /// in GetIpvClientImage.
        /// </summary>
        private string gcClientCcmDataString = System.Configuration.ConfigurationManager.AppSettings[("ClientDetailsCCMUserNameNIP")] != null ? System.Configuration.ConfigurationManager.AppSettings[("ClientDetailsCCMUserNameNIP")] : "";
        /// <summary>
        /// Decrypted with AesManaged from the ClientDetailsCCMUserPasswordNIP setting, or empty
        /// when the setting is absent; it becomes UserName of the user built in GetIpvClientImage.
        /// </summary>
        private string gcUserName = System.Configuration.ConfigurationManager.AppSettings[("ClientDetailsCCMUserPasswordNIP")] != null ? Model.Encryption.EncryptionAlgorithm.Decrypt<System.Security.Cryptography.AesManaged>(System.Configuration.ConfigurationManager.AppSettings[("ClientDetailsCCMUserPasswordNIP")]) : "";
        /// <summary>
        /// Decrypted the same way from the same setting; it becomes Password of that user.
        /// </summary>
        private string gcPassWord = System.Configuration.ConfigurationManager.AppSettings[("ClientDetailsCCMUserPasswordNIP")] != null ? Model.Encryption.EncryptionAlgorithm.Decrypt<System.Security.Cryptography.AesManaged>(System.Configuration.ConfigurationManager.AppSettings[("ClientDetailsCCMUserPasswordNIP")]) : "";

        /// <summary>
        /// Its FirmNumber, converted to a string, is bound as :pFirmNumber in every query below, so
        /// all reads and writes are scoped to that firm.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initconnection runs on the shared library with this user before both Database handles
        /// are resolved from the same user.
        /// </summary>
        public dalIpvDetails(Model.modUser vCurrUserObj)
        {
            gobjldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, gobjldclasslibrary, "");
            LDAdminDB = DBHelper.GetDatabase(CurrUserObj);
            LDCCMDB = DBHelper.GetDatabaseLDCCM(CurrUserObj);
        }

        #endregion

        #region Display
        /// <summary>
        /// List of Ipv details
        /// </summary>
        /// <param name="dStartDate"></param>
        /// <param name="dEndDate"></param>
        /// <param name="cClientCode"></param>
        /// <param name="cStatus"></param>
        /// <returns></returns>
        public DataTable GetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cStatus)
        {
            // Lists Ipv rows received in a date range, optionally narrowed by client and status.
            // An empty result raises an exception instead of returning an empty table.
            System.Text.StringBuilder oCmdText = null;
            DbCommand oDbCommand = null;
            DataSet oDataset = new DataSet();
            try
            {
                oCmdText = new StringBuilder();
                oCmdText.Append("SELECT Firm_No, Client_Code, Client_Name, DateofReceipt,              ");
                oCmdText.Append("       QualityofCheck, UID_No, Status_Code, DateofPosting,             ");
                oCmdText.Append("       marker1, marker2, marker3, Entered_By, Chk_Date                 ");
                oCmdText.Append("FROM   inw_Ipvdetails a                                                ");
                // The operator filter is spliced in directly after WHERE on alias "a", and every
                // following clause starts with AND, so the text it returns must be a complete
                // condition on its own.
                oCmdText.Append("WHERE " + gobjldclasslibrary.Loginoperatorfilter("", "a", 1, true) + "");
                oCmdText.Append("AND   OFF_SOFF = 'OFF'                                                 ");
                oCmdText.Append("AND   PRINTFLAG  = '*'                                                 ");
                oCmdText.Append("AND   Firm_no = :pFirmNumber              ");
                // Only rows whose Statusfilter begins with INW are listed; SetIpvDetails updates
                // within the same set.
                oCmdText.Append("AND   Statusfilter like 'INW%'                                                ");

                // A blank or whitespace client code leaves out the client clause, so every client
                // of the firm is listed.
                if (!string.IsNullOrWhiteSpace(cClientCode))
                {
                    oCmdText.Append("AND   Client_Code = :pClientCode                                       ");
                }

                // A blank status or the literal "All" leaves out the status clause.
                if (!string.IsNullOrWhiteSpace(cStatus) && cStatus != "All")
                {
                    oCmdText.Append("AND   Status_Code = :pStatus                                       ");
                }

                // Dates are written as dd/MM/yyyy literals, so any time part of the arguments is
                // dropped. TO_DATE gives midnight, so BETWEEN ends at the start of the end day,
                // and receipt values carrying a later time on that day fall outside.
                oCmdText.AppendFormat("AND   DateofReceipt BETWEEN TO_DATE('{0}','dd/mm/yyyy') and TO_DATE('{1}','dd/mm/yyyy')   ", dStartDate.ToString("dd/MM/yyyy"), dEndDate.ToString("dd/MM/yyyy"));
                
                oDbCommand = LDAdminDB.GetSqlStringCommand(oCmdText.ToString());
                LDAdminDB.AddInParameter(oDbCommand, "pFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                // Parameters are bound under the same conditions that appended their placeholders.
                // The paired checks must stay in step, or the command has an unbound or an extra
                // name.
                if (!string.IsNullOrWhiteSpace(cClientCode))
                {
                    LDAdminDB.AddInParameter(oDbCommand, "pClientCode", DbType.String, cClientCode);
                }
                if (!string.IsNullOrWhiteSpace(cStatus) && cStatus != "All")
                {
                    LDAdminDB.AddInParameter(oDbCommand, "pStatus", DbType.String, cStatus);
                }
                oDataset = LDAdminDB.ExecuteDataSet(oDbCommand);
            }
            finally
            {
                if (oDbCommand != null) oDbCommand.Dispose();
            }
            // A query with no matching rows ends here with "No Records found !!!!" rather than
            // returning an empty table.
            if (oDataset.Tables[0] == null || oDataset.Tables[0].Rows.Count == 0)
            {
                throw new Exception("No Records found !!!!");
            }
            
            return oDataset.Tables[0];
        }
        
        /// <summary>
        /// Get Ipv Client Image
        /// Do not Refactor (RK_DDL_019)
        /// </summary>
        /// <param name="cClientCode"></param>
        /// <param name="cDocumentType"></param>
        /// <returns></returns>
        public System.Data.DataTable GetIpvClientImage(string cClientCode, string cDocumentType)
        {
            // Returns the scanscanimage table for a client, preferring LDCCMDB and falling back to
            // Collaterals.Scan_document on LDAdminDB. Unlike the listing methods, it does not
            // throw on an empty result.
            System.Text.StringBuilder oCmdText = null;
            DbCommand oDbCommand = null;
            DataSet oDataset = null;
            try
            {
                oCmdText = new System.Text.StringBuilder();
                // Try CMS Call First
                if (!string.IsNullOrWhiteSpace(gcClientCcmDataString))   // Should not be empty.
                {
                    try
                    {
                        oCmdText.Append("SELECT scanimage FROM Scan_Document WHERE scan_type = 'DLD' AND ");
                        oCmdText.Append("document_title = 'CDSLForm' AND ");
                        oCmdText.Append("delflag = 'A' AND ");
                        oCmdText.Append("firm_Number = :pFirmNumber AND ");
                        // Sorting newest first makes row 0, the row the fallback check and callers
                        // look at, the latest active scan. This lookup does not filter on
                        // cDocumentType.
                        oCmdText.Append("Client_Code = :pClientCode ORDER BY Created_AT DESC ");

                        Model.modUser cmsuser = new Model.modUser()
                        {
                            UserName = gcUserName,
                            Password = gcPassWord,
                            DataString = gcClientCcmDataString
                        };

                        Database cmsdb = DBHelper.GetDatabase(cmsuser);
                        // The query runs on LDCCMDB, the handle resolved in the constructor.
                        oDbCommand = LDCCMDB.GetSqlStringCommand(oCmdText.ToString());
                        LDCCMDB.AddInParameter(oDbCommand, "pFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                        LDCCMDB.AddInParameter(oDbCommand, "pClientCode", DbType.String, (object)cClientCode ?? DBNull.Value);
                        oDataset = LDCCMDB.ExecuteDataSet(oDbCommand);
                    }
                    catch (Exception ex)
                    {
                        // Continue
                    }
                }

                // Means no result from CMS, Go through SLS Document
                if (oDataset != null && oDataset.Tables.Count > 0 && oDataset.Tables[0] != null && oDataset.Tables[0].Rows.Count > 0 && oDataset.Tables[0].Rows[0][0] as byte[] != null)
                {

                }
                else
                {
                    // Reached when the first lookup was skipped or failed, returned no rows, or
                    // had a first cell that is not a byte array. Only this query also filters
                    // subtype by cDocumentType.
                    oCmdText = new System.Text.StringBuilder();
                    oCmdText.Append("SELECT scanimage FROM Collaterals.Scan_document WHERE  title = 'CDSLForm' AND scan_type = 'DLD' AND delflag = 'A' ");
                    oCmdText.Append("AND firm_Number = :pFirmNumber ");
                    oCmdText.Append("AND Client_Code = :pClientCode ");
                    oCmdText.Append("AND subtype = :pDocumentType ORDER BY created_at DESC ");

                    oDataset = new System.Data.DataSet();
                    oDbCommand = LDAdminDB.GetSqlStringCommand(oCmdText.ToString());
                    LDAdminDB.AddInParameter(oDbCommand, "pFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                    LDAdminDB.AddInParameter(oDbCommand, "pClientCode", DbType.String, (object)cClientCode ?? DBNull.Value);
                    LDAdminDB.AddInParameter(oDbCommand, "pDocumentType", DbType.String, (object)cDocumentType ?? DBNull.Value);
                    oDataset = LDAdminDB.ExecuteDataSet(oDbCommand);
                }
            }
            finally
            {
                if (oDbCommand != null) oDbCommand.Dispose();
            }
            // Whichever source answered, table 0 is returned and may have no rows.
            return oDataset.Tables[0];
        }
        
        /// <summary>
        /// Get Ipv Document Details
        /// Do not Refator (RK_DDL_020)
        /// </summary>
        /// <param name="dReceiptDate"></param>
        /// <param name="cClientCode"></param>
        /// <param name="cMobileNo"></param>
        /// <returns></returns>
        public DataTable GetIpvDocumentDetails(DateTime dReceiptDate, string cClientCode, string cMobileNo)
        {
            // Fetches the document check flags and names for one receipt date, optionally for a
            // single client. It throws when nothing matches.
            System.Text.StringBuilder oCmdText = null;
            DbCommand oDbCommand = null;
            DataSet oDataset = new DataSet();
            try
            {
                oCmdText = new StringBuilder();
                oCmdText.Append("SELECT Firm_No, Client_Code, Docheckflag as Docheckflag, Doc1checkerflag as Doc1Checker, Doc1name as Doc1Name, Doc2checkerflag as Doc2Checker, Doc2name as Doc2Name,Doc3checkerflag as Doc3Checker,Doc3name as Doc3Name,Doc4checkerflag as Doc4Checker,Doc4name as Doc4Name, Remarks as REMARKS from inw_ipvdetailsdoc          ");
                // WHERE 1 = 1 lets every following clause, including the optional one, start with
                // AND.
                oCmdText.Append("WHERE 1 = 1                                                     ");
                oCmdText.Append("AND   Firm_no = :pFirmNumber              ");

                if (!string.IsNullOrWhiteSpace(cClientCode))
                {
                    // REQUIREDFLAG = 1 applies only together with a client code. Without a client,
                    // every document row of the firm for that date is returned, required or not.
                    oCmdText.Append("AND   Client_Code = :pClientCode and REQUIREDFLAG = 1                                      ");
                }

                // An exact match against the date at midnight, so any time part of dReceiptDate is
                // ignored.
                oCmdText.AppendFormat("AND   DateofReceipt = TO_DATE('{0}','dd/mm/yyyy')    ", dReceiptDate.ToString("dd/MM/yyyy"));

                oDbCommand = LDAdminDB.GetSqlStringCommand(oCmdText.ToString());
                LDAdminDB.AddInParameter(oDbCommand, "pFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                if (!string.IsNullOrWhiteSpace(cClientCode))
                {
                    LDAdminDB.AddInParameter(oDbCommand, "pClientCode", DbType.String, cClientCode);
                }
                oDataset = LDAdminDB.ExecuteDataSet(oDbCommand);
            }
            finally
            {
                if (oDbCommand != null) oDbCommand.Dispose();
            }
            // An empty result raises "No Records found !!!!", as in GetIpvDetails.
            if (oDataset.Tables[0] == null || oDataset.Tables[0].Rows.Count == 0)
            {
                throw new Exception("No Records found !!!!");
            }

            return oDataset.Tables[0];
        }
        /// <summary>
        /// Set Ipv Details
        /// Do not Refactor (RK_DDL_021)
        /// </summary>
        /// <param name="vIpvDetails"></param>
        /// <returns></returns>
        public string SetIpvDetails(Model.DayToDay.General_Deductions.modIpvDetails vIpvDetails)
        {
            // Do not refactor.
            DbCommand oDbCommand = null;
            // The outcome is always reported through this string. Database exceptions are caught
            // and returned as SAVESTATUS_EXCEPTION followed by the message.
            string cSaveStatus = string.Empty;
            int nRowsAffected = 0;
            try
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.Append("UPDATE  inw_ipvdetails ");
                
                stringBuilder.Append("SET     CHECKER_NAME = :pCheckerName,                   ");
                stringBuilder.Append("        CHECKER_REMARKS = :pCheckerRemarks,                ");
                // Written as a dd/MM/yyyy literal, so the check date is stored without a time
                // part.
                stringBuilder.AppendFormat("        CHECK_DATE = TO_DATE('{0}','dd/mm/yyyy'), ", vIpvDetails.dCheckerDate.ToString("dd/MM/yyyy"));
                stringBuilder.Append("        CHKIP_ADDRESS = :pCheckerIpAddress,                  ");
                stringBuilder.Append("        STATUS_CODE = :pStatus                     ");
                
                // The row is identified by firm, client and receipt date within the same OFF,
                // PRINTFLAG '*' and INW statusfilter set that GetIpvDetails lists.
                stringBuilder.Append("WHERE   FIRM_NO = :pFirmNumber and CLIENT_CODE = :pClientCode and PRINTFLAG = '*' AND OFF_SOFF = 'OFF' ");
                stringBuilder.AppendFormat("AND     DATEOFRECEIPT = TO_DATE('{0}','dd/mm/yyyy')      ", vIpvDetails.dDateofReceipt.ToString("dd/MM/yyyy"));
                stringBuilder.Append("AND     statusfilter like 'INW%'      ");
                oDbCommand = LDAdminDB.GetSqlStringCommand(stringBuilder.ToString());
                // Null model strings are bound as DBNull, so the matching column is set to NULL
                // rather than left unchanged.
                LDAdminDB.AddInParameter(oDbCommand, "pCheckerName", DbType.String, (object)vIpvDetails.cCheckerName ?? DBNull.Value);
                LDAdminDB.AddInParameter(oDbCommand, "pCheckerRemarks", DbType.String, (object)vIpvDetails.cCheckerRemarks ?? DBNull.Value);
                LDAdminDB.AddInParameter(oDbCommand, "pCheckerIpAddress", DbType.String, (object)vIpvDetails.cCheckerIpAddress ?? DBNull.Value);
                LDAdminDB.AddInParameter(oDbCommand, "pStatus", DbType.String, (object)vIpvDetails.cStatus ?? DBNull.Value);
                LDAdminDB.AddInParameter(oDbCommand, "pFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                LDAdminDB.AddInParameter(oDbCommand, "pClientCode", DbType.String, (object)vIpvDetails.cClientCode ?? DBNull.Value);
                nRowsAffected = LDAdminDB.ExecuteNonQuery(oDbCommand);

                // Success needs both updated rows and a new status equal to INWARDSTATUS_APARCEL.
                // An update that changed rows to any other status is still reported as
                // SAVESTATUS_FAILURE, and the BOID step is skipped.
                if (nRowsAffected > 0 && vIpvDetails.cStatus == ConstEntStatus.INWARDSTATUS_APARCEL)
                {
                    cSaveStatus = ConstEntStatus.SAVESTATUS_SUCCESS;

                    #region [ Update BOID Status ]

                    // Non-Correction - Only BOID 
                    stringBuilder = new StringBuilder();
                    stringBuilder.Append("update inw_boiddetails                                                                       ");
                    // statusfilter is rebuilt as INW plus up to six characters of STATUS_CODE
                    // starting at the fourth. For example, STATUS_CODE 'ABCDEFG' gives
                    // ACTION_FLAGS 'DEFG' and statusfilter 'INWDEFG'.
                    stringBuilder.Append("set statusfilter = 'INW' || substr(STATUS_CODE, 4, 6), ACTION_FLAGS = SUBSTR(STATUS_CODE, 4, 6)    ");
                    // This touches every inw_boiddetails row of the client in the firm, with no
                    // date or status restriction.
                    stringBuilder.Append("where client_code = :pClientCode                                          ");
                    stringBuilder.Append("and Firm_No = :pFirmNumber                                          ");

                    oDbCommand = LDAdminDB.GetSqlStringCommand(stringBuilder.ToString());
                    LDAdminDB.AddInParameter(oDbCommand, "pClientCode", DbType.String, (object)vIpvDetails.cClientCode ?? DBNull.Value);
                    LDAdminDB.AddInParameter(oDbCommand, "pFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                    nRowsAffected = LDAdminDB.ExecuteNonQuery(oDbCommand);

                    // The Ipv update already succeeded at this point, so only a suffix is added.
                    // Zero BOID rows still leaves a message starting with SAVESTATUS_SUCCESS.
                    if (nRowsAffected <= 0)
                    {
                        cSaveStatus = cSaveStatus + " But BOID Status update failed";
                    }
                    else
                    {
                        cSaveStatus = cSaveStatus + " And BOID Status updated";
                    }

                    #endregion [ Update BOID Status ]
                }
                else
                    cSaveStatus = ConstEntStatus.SAVESTATUS_FAILURE;

            }
            catch (Exception oEx)
            {
                // The message is appended to the status so callers can show it. The Ipv update may
                // already have been applied when the BOID update fails.
                cSaveStatus = ConstEntStatus.SAVESTATUS_EXCEPTION + oEx.Message;
            }
            finally
            {
                if (oDbCommand != null) oDbCommand.Dispose();
            }
            return cSaveStatus;
        }
        #endregion
    }
}
