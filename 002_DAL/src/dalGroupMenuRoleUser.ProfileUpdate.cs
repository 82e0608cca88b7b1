/*
 * Updates password-profile settings and approval states, and applies an expired-password change,
 * through Oracle commands bound by parameter name. The two profile methods run every statement
 * inside one transaction on objclass.gcConn and commit once at the end. They return "Ok" on
 * success or the exception message after a rollback, and pass objclass to DBConnection.Kill on
 * both paths. UpdatePasswordExpired opens its own connections from a caret-dollar-delimited input
 * string. It writes the confirm password, then logs in again as that user with the decoded
 * password to record history and unlock the account. DecodeFrom64 supplies that decoded password.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Model;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        #region Profile Master
        /// <summary>
        /// Returns "Ok" or an error message and never throws once the transaction has begun. "ADD"
        /// and "Modify" both run the same UPDATE, so a profile row must already exist. "Delete"
        /// removes detail rows only when no user holds the profile. Any other UserAction, null
        /// included, runs no statement and still commits and returns "Ok".
        /// </summary>
        public string ProfileDetailsUpdate(string lcprofileid, string lcfaillogattempt, string lcpwdlifetime, 
            string lcpwdreusetime, string lcpwdreusemax, string lcpwdlocktime, string lcpwdgracetime, string lcapproved,
            int lnminpswlength, string lcconcurrentsession, string UserAction)
        {
            int rc = 0;
            string str = "Ok";
            string lcfirmnumber = CurrUserObj.DataString;
            string lcusername = CurrUserObj.UserName;

            string lcpassword = CurrUserObj.Password;
            OracleTransaction tran = null;


            tran = objclass.gcConn.BeginTransaction();
            OracleCommand com = objclass.gcConn.CreateCommand();
            com.CommandType = CommandType.Text;
            com.Transaction = tran;
            // Parameters below are added in a different order from the placeholders in the SQL
            // text. Binding by name keeps each value in its own column, whereas positional binding
            // would shift them.
            com.BindByName = true;

            string strsql= string.Empty;

            try
            {
                //Update the Master Profile for other details.
                if (UserAction == "ADD" || UserAction == "Modify")
                {
                    strsql= string.Empty;
                    // Both the creator and the modifier columns are set to the current user and
                    // timestamp on every save, so earlier creation details are overwritten.
                    strsql += "UPDATE PROFILEMASTER SET CPWDLIFETIME = :CPWDLIFETIME,";
                    strsql += "CPWDGRACETIME = :CPWDGRACETIME, CPWDREUSEMAX = :CPWDREUSEMAX,";
                    strsql += "CPWDREUSETIME = :CPWDREUSETIME, CFAILLOGATTEMPT = :CFAILLOGATTEMPT,";
                    strsql += "CPWDLOCKTIME = :CPWDLOCKTIME, CMINPSWDLENGTH = :CMINPSWDLENGTH, ";
                    strsql += "CAPPROVED = :CAPPROVED, NCONCURRENTLOGIN = :NCONCURRENTLOGIN,  ";
                    strsql += "CCREATEDBY = :CCREATEDBY, DCREATEDATE = CURRENT_TIMESTAMP,  ";
                    strsql += "CLASTMODBY = :CLASTMODBY, DLASTMODDATE = CURRENT_TIMESTAMP,  ";
                    strsql += "CREMARKS = 'Profile file additional details'";
                    strsql += "WHERE CPROFILEID = :CPROFILEID";

                    com.CommandText = strsql;
                    com.Parameters.Add("CFAILLOGATTEMPT", OracleDbType.Varchar2).Value = lcfaillogattempt;
                    com.Parameters.Add("CPWDLIFETIME", OracleDbType.Varchar2).Value = lcpwdlifetime;
                    com.Parameters.Add("CPWDREUSETIME", OracleDbType.Varchar2).Value = lcpwdreusetime;
                    com.Parameters.Add("CPWDREUSEMAX", OracleDbType.Varchar2).Value = lcpwdreusemax;
                    com.Parameters.Add("CPWDLOCKTIME", OracleDbType.Varchar2).Value = lcpwdlocktime;

                    com.Parameters.Add("CPWDGRACETIME", OracleDbType.Varchar2).Value = lcpwdgracetime;
                    com.Parameters.Add("CAPPROVED", OracleDbType.Varchar2).Value = lcapproved;
                    // The column is bound as Varchar2, so the integer is passed as text. For
                    // example, 8 becomes "8".
                    com.Parameters.Add("CMINPSWDLENGTH", OracleDbType.Varchar2).Value = lnminpswlength.ToString();
                    com.Parameters.Add("CLASTMODBY", OracleDbType.Varchar2).Value = lcusername.Trim();
                    com.Parameters.Add("CCREATEDBY", OracleDbType.Varchar2).Value = lcusername.Trim();
                    
                    com.Parameters.Add("NCONCURRENTLOGIN", OracleDbType.Varchar2).Value = lcconcurrentsession;
                    com.Parameters.Add("CPROFILEID", OracleDbType.Varchar2).Value = lcprofileid.Trim();

                    // The affected-row count is not checked. A profile id that matches no row
                    // still commits and returns "Ok".
                    rc = com.ExecuteNonQuery();
                }
                else if(UserAction == "Delete")
                {
                    int lnexists = 0;

                    strsql = string.Empty;
                    // This guard checks USERMASTER for any user still assigned the profile. A
                    // count of 0 allows the delete, and anything higher throws below.
                    strsql += "SELECT COUNT(1) FROM USERMASTER WHERE ";
                    strsql += "CPROFILEID  = :CPROFILEID ";

                    com.CommandText = strsql;
                    com.Parameters.Add("CPROFILEID", OracleDbType.Varchar2).Value = lcprofileid.Trim();

                    lnexists = 0;
                    lnexists = Convert.ToInt32(com.ExecuteScalar());

                    if (lnexists == 0)
                    {
                        strsql = string.Empty;
                        strsql += "DELETE ProfileuserDetail WHERE ";
                        strsql += "CPROFILEID  = :CPROFILEID ";

                        // The delete reuses the CPROFILEID parameter added for the count query. It
                        // is not cleared, so both statements bind the same trimmed id.
                        com.CommandText = strsql;

                        rc = com.ExecuteNonQuery();
                    }
                    else
                    {
                        // The exception is caught below. The transaction is rolled back and this
                        // text becomes the return value.
                        throw new Exception("Cannot  delete.Profile already used.");
                    }

                }

                tran.Commit();
                
                //Disposing the object.
                com.Dispose();
                com = null;
                str = "Ok";
            }
            catch (Exception ex)
            {
                tran.Rollback();
                // Callers detect failure by comparing the result with "Ok". Any other string is
                // the exception message.
                str = ex.Message;
            }
            finally
            {
                DBConnection.Kill(objclass);
            }
            return str;




        }

        /// <summary>
        /// Sets the approval flag for each profile in the list. For "Unapprove" it also inserts a
        /// PROFILEUSERDETAIL row from the profile's password settings. An empty list commits
        /// nothing and returns "Ok". A null list throws inside the try, so it returns that
        /// exception's message.
        /// </summary>
        public string UpdateProfileApproval(List<ProfileMasterSC> _Profile)
        {
            int rc = 0;
            string str = "Ok";
            string sql = string.Empty;
            string lcfirmnumber = CurrUserObj.DataString;
            string lcusername = CurrUserObj.UserName;


            OracleTransaction tran = null;


            tran = objclass.gcConn.BeginTransaction();
            OracleCommand com = objclass.gcConn.CreateCommand();
            com.CommandType = CommandType.Text;
            com.Transaction = tran;
            com.BindByName = true;

            string strsql= string.Empty;

            try
            {
                foreach (var lcProfile in _Profile)
                {
                    string lcStatus = string.Empty;

                    // The match is case-sensitive. "approve", null or any other unknown text
                    // becomes "D".
                    switch (lcProfile.CAPPROVED)
                    {
                        case "Approve":
                            lcStatus = "A";
                            break;
                        case "Unapprove":
                            lcStatus = "U";
                            break;
                        default:
                            lcStatus = "D";
                            break;
                    }
                    //Approve the Profile.
                    strsql = string.Empty;
                    strsql += "UPDATE PROFILEMASTER SET CAPPROVED = :CAPPROVED ";
                    strsql += "WHERE CPROFILEID = :CPROFILEID";
                    com.CommandText = strsql;
                    // The command object is reused for every statement. Clearing stops values from
                    // the previous statement or profile from being bound twice under the same
                    // name.
                    com.Parameters.Clear();
                    com.Parameters.Add("CAPPROVED", OracleDbType.Varchar2).Value = lcStatus;
                    com.Parameters.Add("CPROFILEID", OracleDbType.Varchar2).Value = lcProfile.CPROFILEID;
                    int rr = com.ExecuteNonQuery();


                    // Only "Unapprove" writes detail rows. "A" and "D" change the master flag
                    // alone.
                    if (lcStatus == "U")
                    {

                        strsql = string.Empty;
                        strsql += "SELECT COUNT(1) FROM PROFILEUSERDETAIL WHERE CPROFILEID  = :CPROFILEID ";

                        com.CommandText = strsql;
                        com.Parameters.Clear();
                        com.Parameters.Add("CPROFILEID", OracleDbType.Varchar2).Value = lcProfile.CPROFILEID;

                        int Cnt = Convert.ToInt32(com.ExecuteScalar());

                        // Both branches build identical INSERT text. A row is therefore inserted
                        // whether the count is 0 or not, and repeated unapprovals add further
                        // rows.
                        if (Cnt == 0)
                        {
                            strsql = string.Empty;
                            strsql += "INSERT INTO PROFILEUSERDETAIL( ";
                            strsql += "CPROFILEID  ,CFAILLOGATTEMPT , CPWDLIFETIME , CPWDREUSETIME, ";
                            strsql += "CPWDREUSEMAX,CPWDLOCKTIME,CPWDGRACETIME,CPWDLASTCHANGEDT, ";
                            strsql += "CAPPROVEDLEVEL,CMODBY,CMODDT, CMODTIME,CAPPROVED,";
                            strsql += "CFIRST,CRLAST,CLAST,CFIRM,CPRIMARYKEY,CREMARKS)";
                            strsql += "VALUES(:CPROFILEID, :CFAILLOGATTEMPT, :CPWDLIFETIME,";
                            strsql += ":CPWDREUSETIME, :CPWDREUSEMAX, :CPWDLOCKTIME,";
                            strsql += ":CPWDGRACETIME,'A','1','A',";
                            strsql += "sysdate,'FORM', 'F','BOTH','BOTH',";
                            strsql += "2147483647,'I     FORMGROUPMASTER 1F                        BOTH  BOTH')";
                        }
                        else
                        {
                            strsql = string.Empty;
                            strsql += "INSERT INTO PROFILEUSERDETAIL( ";
                            strsql += "CPROFILEID  ,CFAILLOGATTEMPT , CPWDLIFETIME , CPWDREUSETIME, ";
                            strsql += "CPWDREUSEMAX,CPWDLOCKTIME,CPWDGRACETIME,CPWDLASTCHANGEDT, ";
                            strsql += "CAPPROVEDLEVEL,CMODBY,CMODDT, CMODTIME,CAPPROVED,";
                            strsql += "CFIRST,CRLAST,CLAST,CFIRM,CPRIMARYKEY,CREMARKS)";
                            strsql += "VALUES(:CPROFILEID, :CFAILLOGATTEMPT, :CPWDLIFETIME,";
                            strsql += ":CPWDREUSETIME, :CPWDREUSEMAX, :CPWDLOCKTIME,";
                            strsql += ":CPWDGRACETIME,'A','1','A',";
                            strsql += "sysdate,'FORM', 'F','BOTH','BOTH',";
                            strsql += "2147483647,'I     FORMGROUPMASTER 1F                        BOTH  BOTH')";
                        }

                        com.Parameters.Clear();
                        com.Parameters.Add("CPROFILEID", OracleDbType.Varchar2).Value = lcProfile.CPROFILEID;
                        com.Parameters.Add("CFAILLOGATTEMPT", OracleDbType.Varchar2).Value = lcProfile.CFAILLOGATTEMPT;
                        com.Parameters.Add("CPWDLIFETIME", OracleDbType.Varchar2).Value = lcProfile.CPWDLIFETIME;
                        com.Parameters.Add("CPWDREUSETIME", OracleDbType.Varchar2).Value = lcProfile.CPWDREUSETIME;
                        com.Parameters.Add("CPWDREUSEMAX", OracleDbType.Varchar2).Value = lcProfile.CPWDREUSEMAX;
                        com.Parameters.Add("CPWDLOCKTIME", OracleDbType.Varchar2).Value = lcProfile.CPWDLOCKTIME;
                        com.Parameters.Add("CPWDGRACETIME", OracleDbType.Varchar2).Value = lcProfile.CPWDGRACETIME;

                        // The statement text is passed to writeProgresFile before it runs, so the
                        // text appears even when execution then fails.
                        writeProgresFile("dalGroupMenuRoleUser " + strsql);

                        com.CommandText = strsql;

                        rc = com.ExecuteNonQuery();

                        writeProgresFile("dalGroupMenuRoleUser-1");

                    }
                }





                // One commit covers every profile in the list. A failure on any profile rolls back
                // the updates already made for earlier ones.
                tran.Commit();
                
                //Disposing the object.
                com.Dispose();
                com = null;
                str = "Ok";
            }
            catch (Exception ex)
            {
                tran.Rollback();
                str = ex.Message;
            }
            finally
            {
                DBConnection.Kill(objclass);
            }
            return str;




        }

        #endregion
        /// <summary>
        /// Takes encoded-password^$data-source^$user-id in one string. It sets the confirm password
        /// with the given or default credentials, then reconnects as that user to unlock the
        /// account. Returns "Ok" or an error message. Errors raised before the try block, such as a
        /// short input or a failed first open, reach the caller as exceptions.
        /// </summary>
        public string UpdatePasswordExpired(string cConfirmPassword,
            string vDBuser = " ", string vDBPassword = " ")
        {
            string str = "Ok";
            // For example, "cGFzcw==^$DS1^$U1" splits into three parts. Index 0 is Base64 text,
            // index 1 is the data source and index 2 is the user id. Fewer than three parts throws
            // IndexOutOfRangeException.
            string[] strArray = cConfirmPassword.Split(new string[] { "^$" }, StringSplitOptions.None);
            string strDataServer = string.Empty;
            string firmNumber = strArray[1];
            // The default argument " " is whitespace, so omitting vDBuser uses "BOTH". An omitted
            // password falls back to the PasswordExpiredDBPassword setting.
            string DBUserId = string.IsNullOrWhiteSpace(vDBuser) ? "BOTH" : vDBuser;
            string DBPassword = string.IsNullOrWhiteSpace(vDBPassword) ? bllBase.WebConfigVal(null, "PasswordExpiredDBPassword") : vDBPassword;
            // This runs outside the try block, so invalid Base64 throws FormatException to the
            // caller.
            string ConfPassword = DecodeFrom64(strArray[0]);

            // The values are joined into the connection string without escaping. A semicolon
            // inside any part changes which keywords the string holds.
            strDataServer = "Data Source=" + firmNumber + ";User Id=" + DBUserId + "; Password=" + DBPassword + ";";

            OracleConnection conn = new OracleConnection(strDataServer);
            conn.Open();

            OracleTransaction tran = null;


            tran = conn.BeginTransaction();
            OracleCommand com = conn.CreateCommand();
            com.CommandType = CommandType.Text;
            com.Transaction = tran;
            com.BindByName = true;
            try
            {
                string strsql = string.Empty;
                strsql += "UPDATE USERSEC SET CCONFIRMPWD = :CCONFIRMPWD ";
                strsql += "WHERE CUSERID = :CUSERID";

                com.CommandText = strsql;
                com.Parameters.Add("CUSERID", OracleDbType.Varchar2).Value = strArray[2];
                com.Parameters.Add("CCONFIRMPWD", OracleDbType.Varchar2).Value = ConfPassword;
                // This transaction is committed before the second connection opens. A later
                // failure therefore cannot undo the USERSEC change.
                int rc = com.ExecuteNonQuery();

                tran.Commit();


                //Disposing the object.
                com.Dispose();
                writeProgresFile(strsql + "-P1");
                // The second connection logs in as the target user with the new password. Any
                // failure from here on is caught below.
                conn.Close();
                conn = null;
                strDataServer = string.Empty;
                firmNumber = strArray[1];
                DBUserId = strArray[2];
                DBPassword = ConfPassword;
                strDataServer = "Data Source=" + firmNumber + ";User Id=" + DBUserId + "; Password=" + DBPassword + ";";

                conn = new OracleConnection(strDataServer);
                conn.Open();

                tran = null;

                tran = conn.BeginTransaction();
                com = conn.CreateCommand();
                com.CommandType = CommandType.Text;
                com.Transaction = tran;
                com.BindByName = true;

                if (!string.IsNullOrEmpty(CurrUserObj.FirmNumber))
                {

                    string sSegment = "MAIN FORM";
                    string sMenu = "ChangePassword";
                    int lnMenuID = 1363;

                    // The new password is set on CurrUserObj before dalLDClassLibrary is built
                    // from it. The history call that follows then receives an object holding the
                    // new password.
                    CurrUserObj.Password = DBPassword;

                    writeProgresFile("dalGroupMenuRoleUser c1");

                    new dalLDClassLibrary(CurrUserObj).OptionHistory
                       (sMenu, sSegment, lnMenuID, "Password Expired",
                       "", "", 0, true, 1);


                    writeProgresFile("dalGroupMenuRoleUser c2");


                }

                 strsql = string.Empty;
                // An identifier cannot be a bind variable in DDL. The user id is therefore checked
                // by DBMS_ASSERT.SIMPLE_SQL_NAME, which raises an error for anything that is not a
                // simple SQL name, and concatenated inside the PL/SQL block.
                strsql += "BEGIN EXECUTE IMMEDIATE 'ALTER USER ' || DBMS_ASSERT.SIMPLE_SQL_NAME(:CUSERID) || ' ACCOUNT UNLOCK'; END;";

                com.CommandText = strsql;
                com.Parameters.Add("CUSERID", OracleDbType.Varchar2).Value = DBUserId;
                writeProgresFile(strsql + "-P2");
                com.ExecuteNonQuery();

                tran.Commit();

                //Disposing the object.
                com.Dispose();
                com = null;

                writeProgresFile(strsql + "-P3");
                strsql = string.Empty;



                str = "Ok";
                // Returning inside the try block still runs the finally block before control
                // leaves.
                return str;

            }
            catch (Exception ex)
            {
                writeProgresFile(ex.Message + "-P4");
                // Rollback applies to whatever transaction tran holds at the failure. That is
                // either the first, already committed one, or the one begun on the second
                // connection.
                tran.Rollback();
                str = ex.Message;
                writeProgresFile(ex.Message + "-P5");
            }
            finally
            {
                writeProgresFile("dalGroupMenuRoleUser-Fin");
                DBConnection.Kill(objclass);
                writeProgresFile("dalGroupMenuRoleUser-Fin-1");
            }


            return str;
        }

        /// <summary>
        /// To decode the string.
        /// </summary>
        /// <param name="encodedData"></param>
        /// <returns></returns>
        public string DecodeFrom64(string encodedData)
        {
            string str = string.Empty;

            // Null, empty or whitespace input returns an empty string instead of throwing.
            if (string.IsNullOrWhiteSpace(encodedData))
                str =  string.Empty;
            else
            {
                var encoder = new UTF8Encoding();

                var decoder = encoder.GetDecoder();

                // Invalid Base64 throws FormatException. Bytes that are not valid UTF-8 become
                // U+FFFD replacement characters instead of throwing. For example, "YWJj" decodes
                // to the bytes 61 62 63 and then to "abc".
                var todecode_byte = Convert.FromBase64String(encodedData);
                var charCount = decoder.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                var decoded_char = new char[charCount];
                decoder.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                 str = new String(decoded_char);
            }

            

            return str;
        }

    }
}
