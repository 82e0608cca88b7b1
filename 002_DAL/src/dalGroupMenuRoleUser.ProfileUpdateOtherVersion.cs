/*
 * Maintains password-policy profiles, their approval and forced password changes in Oracle through
 * the m_DALInitconnection connection. ProfileDetailsUpdate and UpdateProfileApproval run their
 * statements in one transaction and return "Successfully Updated" on success. On failure they
 * return the exception message after a rollback, and their finally blocks always call
 * DBConnection.Kill(m_DALInitconnection). UpdatePasswordExpired opens its own connections: it
 * changes and unlocks the database account, then reconnects with the new password to record option
 * history and update USERPROFILE. DecodeFrom64 supplies the UTF-8 text of the Base64 password
 * part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Data;

using Oracle.ManagedDataAccess.Client;

using Model;

namespace DAL
{
    /// <summary>
    /// Description of data access methods.
    /// </summary>
    public partial class dalGroupMenuRoleUser
    {
        /// <summary>
        /// For "U" or "E" it upserts the profile's policy fields with a MERGE. For "D" it deletes
        /// the PROFILEMASTER row only when no USERPROFILE row uses it. Any other action commits an
        /// empty transaction and still returns "Successfully Updated".
        /// </summary>
        public string ProfileDetailsUpdate(string lcprofileid, string lcfaillogattempt, string lcpwdlifetime, string lcpwdreusetime, string lcpwdreusemax, string lcpwdlocktime, string lcpwdgracetime, string lcapproved, int lnminpswlength, string lcconcurrentsession, string UserAction)
        {

            string lResult = "Y";
            string lUser = CurrUserObj.DataString;

            string lCASHUSERID = CurrUserObj.UserName;
            string lCASHPASSWORD = CurrUserObj.Password;

            OracleTransaction lTransaction = null;
            //Create Transaction
            lTransaction = m_DALInitconnection.gcConn.BeginTransaction();
            OracleCommand lCommand = m_DALInitconnection.gcConn.CreateCommand();
            lCommand.CommandType = CommandType.Text;

            lCommand.Transaction = lTransaction;
            lCommand.BindByName = true;
            string lSQLQuery = string.Empty;

            try
            {
                if (UserAction == "U" || UserAction == "E")//Update
                {
                    lSQLQuery = string.Empty;
                    // The MERGE is wrapped in an anonymous BEGIN ... END block and runs as one
                    // call.
                    lSQLQuery += "BEGIN";
                    // The match uses the trimmed id, but a new row gets NEWPROFILEID exactly as
                    // passed. For example, "P1 " matches an existing "P1", but with no match the
                    // new row is stored as "P1 ".
                    lSQLQuery = lSQLQuery + " MERGE INTO PROFILEMASTER A USING (SELECT :CPROFILEID CPROFILEID FROM DUAL) B";
                    lSQLQuery += " ON (A.CPROFILEID=B.CPROFILEID)";
                    lSQLQuery += " WHEN MATCHED THEN";
                    lSQLQuery += " UPDATE";
                    lSQLQuery += " SET";
                    lSQLQuery += " CFAILLOGATTEMPT=:CFAILLOGATTEMPT";
                    lSQLQuery += ",CPWDLIFETIME=:CPWDLIFETIME";
                    lSQLQuery += ",CPWDREUSETIME=:CPWDREUSETIME";
                    lSQLQuery += ",CPWDREUSEMAX=:CPWDREUSEMAX";
                    lSQLQuery += ",CPWDLOCKTIME=:CPWDLOCKTIME";
                    lSQLQuery += ",CPWDGRACETIME=:CPWDGRACETIME";
                    lSQLQuery += ",CAPPROVED=:CAPPROVED";
                    lSQLQuery += ",NMINPSWLENGTH=:NMINPSWLENGTH";
                    lSQLQuery += ",CCONCURRENTSESSION=:CCONCURRENTSESSION";
                    lSQLQuery += ",CMODIFYBY=:CMODIFYBY";

                    lSQLQuery += ",CMODIFYDT=SYSDATE";
                    lSQLQuery += " WHEN NOT MATCHED THEN";
                    lSQLQuery += " INSERT (CPROFILEID,CFAILLOGATTEMPT,CPWDLIFETIME,CPWDREUSETIME,CPWDREUSEMAX,";
                    lSQLQuery += "CPWDLOCKTIME,CPWDGRACETIME,CAPPROVED,NMINPSWLENGTH,CCONCURRENTSESSION,CMODIFYBY,CMODIFYDT)";

                    lSQLQuery = lSQLQuery + " VALUES(:NEWPROFILEID,:CFAILLOGATTEMPT,:CPWDLIFETIME,:CPWDREUSETIME,:CPWDREUSEMAX,";
                    lSQLQuery = lSQLQuery + ":CPWDLOCKTIME,:CPWDGRACETIME,:CAPPROVED,:NMINPSWLENGTH,:CCONCURRENTSESSION,:CMODIFYBY,SYSDATE); END;";
                    lCommand.CommandText = lSQLQuery;

                    lCommand.Parameters.Clear();
                    // Parameters are added by name and value, so the provider infers their types.
                    // Because binding is by name, each policy value is bound once and serves both
                    // the UPDATE and the INSERT branch.
                    lCommand.Parameters.Add("CPROFILEID", lcprofileid.Trim());
                    lCommand.Parameters.Add("NEWPROFILEID", lcprofileid);
                    lCommand.Parameters.Add("CFAILLOGATTEMPT", lcfaillogattempt);
                    lCommand.Parameters.Add("CPWDLIFETIME", lcpwdlifetime);
                    lCommand.Parameters.Add("CPWDREUSETIME", lcpwdreusetime);
                    lCommand.Parameters.Add("CPWDREUSEMAX", lcpwdreusemax);
                    lCommand.Parameters.Add("CPWDLOCKTIME", lcpwdlocktime);
                    lCommand.Parameters.Add("CPWDGRACETIME", lcpwdgracetime);
                    lCommand.Parameters.Add("CAPPROVED", lcapproved);
                    // The minimum length is bound as an int here, not as text.
                    lCommand.Parameters.Add("NMINPSWLENGTH", lnminpswlength);
                    lCommand.Parameters.Add("CCONCURRENTSESSION", lcconcurrentsession);
                    lCommand.Parameters.Add("CMODIFYBY", lCASHUSERID.Trim());
                    int ret = lCommand.ExecuteNonQuery();
                }
                else if (UserAction == "D")//Delete
                {

                    //Check for dependency                    
                    int ShowTable = 0;
                    lSQLQuery = string.Empty;
                    // ROWNUM=1 stops at the first match, so the count is only ever 0 or 1.
                    lSQLQuery = lSQLQuery + " SELECT COUNT(1) FROM USERPROFILE WHERE CPROFILEID=:CPROFILEID AND ROWNUM=1";
                    lCommand.CommandText = lSQLQuery;
                    // This binding is not cleared, so the DELETE at 637 reuses the same trimmed
                    // id.
                    lCommand.Parameters.Add("CPROFILEID", lcprofileid.Trim());

                    ShowTable = 0;
                    ShowTable = Convert.ToInt32(lCommand.ExecuteScalar());
                    if (ShowTable == 0)
                    {
                        lSQLQuery = string.Empty;

                        lSQLQuery = "DELETE FROM PROFILEMASTER WHERE CPROFILEID=:CPROFILEID";

                        lCommand.CommandText = lSQLQuery;
                        lCommand.ExecuteNonQuery();

                    }
                    else
                    {
                        // Thrown inside the try, so the caller receives "Profile details exist" as
                        // the return value after the rollback.
                        throw new Exception("Profile details exist");
                    }
                }
                lTransaction.Commit();
                lCommand.Dispose();
                lCommand = null;

                lResult = "Successfully Updated";
            }
            catch (Exception ex)
            {
                //Rollback transaction 
                lTransaction.Rollback();
                lResult = ex.Message;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

            return lResult;
        }
        /// <summary>
        /// Sets the approval flag of each listed profile in one transaction. Each approved profile
        /// also gets its SCHEMAORACLE row with CFILETYPE 'M' inserted or refreshed. One failure
        /// rolls back every profile in the list.
        /// </summary>
        public string UpdateProfileApproval(List<ProfileMasterSC> _Profile)
        {
            string lResult = "Y";
            string lSQLQuery = "";
            string lUser = CurrUserObj.DataString;
            string lCASHUSERID = CurrUserObj.UserName;

            OracleTransaction lTransaction = null;
            //Create Transaction
            lTransaction = m_DALInitconnection.gcConn.BeginTransaction();
            OracleCommand lCommand = m_DALInitconnection.gcConn.CreateCommand();
            lCommand.CommandType = CommandType.Text;
            lCommand.Transaction = lTransaction;
            lCommand.BindByName = true;

            try
            {
                string lStatus;
                foreach (ProfileMasterSC row in _Profile)
                {
                    lStatus = string.Empty;
                    // The match is exact: "True" maps to "1", while "False", "true", null or
                    // anything else maps to "0".
                    switch (row.CAPPROVED)
                    {
                        case "False": lStatus = "0";
                            break;
                        case "True": lStatus = "1";
                            break;
                        default:
                            lStatus = "0";
                            break;
                    }
                    //Update Approval status
                    lSQLQuery = string.Empty;
                    lSQLQuery += "UPDATE PROFILEMASTER";
                    lSQLQuery += " SET CAPPROVED=:CAPPROVED";
                    lSQLQuery += " WHERE CPROFILEID=:CPROFILEID";
                    lCommand.CommandText = lSQLQuery;
                    lCommand.Parameters.Clear();
                    lCommand.Parameters.Add("CPROFILEID", row.CPROFILEID);
                    lCommand.Parameters.Add("CAPPROVED", lStatus);
                    int ret = lCommand.ExecuteNonQuery();
                    // Only approved profiles touch SCHEMAORACLE. Setting a profile back to "0"
                    // leaves any existing SCHEMAORACLE row as it is.
                    if (lStatus == "1")
                    {
                        lSQLQuery = string.Empty;
                        // The count is limited to rows with CFILETYPE 'M', and ROWNUM=1 caps it at
                        // 1.
                        lSQLQuery = lSQLQuery + " SELECT COUNT(1) FROM SCHEMAORACLE WHERE CPROFILEID=:CPROFILEID AND CFILETYPE='M' AND ROWNUM=1";
                        lCommand.CommandText = lSQLQuery;
                        lCommand.Parameters.Clear();
                        lCommand.Parameters.Add("CPROFILEID", row.CPROFILEID);
                        int ShowTable;
                        ShowTable = 0;

                        ShowTable = Convert.ToInt32(lCommand.ExecuteScalar());
                        if (ShowTable == 0)
                        {
                            lSQLQuery = string.Empty;
                            lSQLQuery = lSQLQuery + " INSERT INTO SCHEMAORACLE(CCODE,CPROFILEID,CROLEGROUP,CAPPROVED,CMODIFYDT,";
                            lSQLQuery = lSQLQuery + " CFAILLOGATTEMPT,CPWDLIFETIME,CPWDREUSETIME,CPWDREUSEMAX,CPWDLOCKTIME,CPWDGRACETIME,CLICENSEREQ,";
                            lSQLQuery = lSQLQuery + " CFILETYPE,CREMARKS) ";
                            // The single :CPROFILEID binding fills both CCODE and CPROFILEID.
                            lSQLQuery += "VALUES(:CPROFILEID,:CPROFILEID,'UMP','1',SYSDATE,";
                            lSQLQuery += ":CFAILLOGATTEMPT,:CPWDLIFETIME,:CPWDREUSETIME,:CPWDREUSEMAX";
                            lSQLQuery += ",:CPWDLOCKTIME,:CPWDGRACETIME,'0','M','')";

                        }
                        else
                        {
                            lSQLQuery = string.Empty;
                            lSQLQuery = lSQLQuery + " UPDATE SCHEMAORACLE";
                            lSQLQuery = lSQLQuery + " SET CPROFILEID=:CPROFILEID,";
                            lSQLQuery = lSQLQuery + "  CROLEGROUP ='UMP',";
                            lSQLQuery = lSQLQuery + " CAPPROVED ='1',";
                            lSQLQuery = lSQLQuery + " CLICENSEREQ ='0',";
                            lSQLQuery = lSQLQuery + " CFAILLOGATTEMPT =:CFAILLOGATTEMPT,";
                            lSQLQuery = lSQLQuery + " CPWDLIFETIME =:CPWDLIFETIME,";
                            lSQLQuery = lSQLQuery + " CPWDREUSETIME =:CPWDREUSETIME,";
                            lSQLQuery = lSQLQuery + " CPWDREUSEMAX =:CPWDREUSEMAX,";
                            lSQLQuery = lSQLQuery + " CPWDLOCKTIME =:CPWDLOCKTIME,";
                            lSQLQuery = lSQLQuery + " CPWDGRACETIME =:CPWDGRACETIME,";
                            lSQLQuery = lSQLQuery + " CFILETYPE='M',";
                            lSQLQuery = lSQLQuery + " CREMARKS='',";
                            lSQLQuery = lSQLQuery + " CMODIFYDT=SYSDATE ";
                            lSQLQuery = lSQLQuery + " WHERE CPROFILEID=:CPROFILEID";
                        }
                        // The INSERT and the UPDATE use the same placeholder names, so this one
                        // set of bindings serves whichever text was chosen.
                        lCommand.Parameters.Clear();
                        lCommand.Parameters.Add("CPROFILEID", row.CPROFILEID);
                        lCommand.Parameters.Add("CFAILLOGATTEMPT", row.CFAILLOGATTEMPT);
                        lCommand.Parameters.Add("CPWDLIFETIME", row.CPWDLIFETIME);
                        lCommand.Parameters.Add("CPWDREUSETIME", row.CPWDREUSETIME);
                        lCommand.Parameters.Add("CPWDREUSEMAX", row.CPWDREUSEMAX);
                        lCommand.Parameters.Add("CPWDLOCKTIME", row.CPWDLOCKTIME);
                        lCommand.Parameters.Add("CPWDGRACETIME", row.CPWDGRACETIME);
                        // The SQL text is logged before it runs, so a failing statement is
                        // recorded ahead of the exception.
                        writeProgresFile("USERMASTER:" + lSQLQuery);

                        lCommand.CommandText = lSQLQuery;
                        int Ret = lCommand.ExecuteNonQuery();
                        writeProgresFile("called UpdateProfileApproval");
                    }

                }

                // The single commit after the loop makes every profile's changes visible together
                // or not at all.
                lTransaction.Commit();
                lCommand.Dispose();
                lCommand = null;

                lResult = "Successfully Updated";
            }
            catch (Exception ex)
            {
                lTransaction.Rollback();
                lResult = ex.Message;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
            return lResult;
        }

        /// <summary>
        /// cConfirmPassword is split on "^~^" into three parts: [0] is the Base64 new password, [1]
        /// is the Data Source, and [2] is the database account to change. Fewer than three parts
        /// throws before the try, so that error goes to the caller.
        /// </summary>
        public string UpdatePasswordExpired(string cConfirmPassword, string vDBuser = " ", string vDBPassword = " ")
        {
            string lResult = "Y";
            string lSQLQuery = string.Empty;
            string[] cConfirmPassword1 = cConfirmPassword.Split(new string[] { "^~^" }, StringSplitOptions.None);

            string lConnString = string.Empty;
            string lDataSource = cConfirmPassword1[1];
            // A blank vDBuser or vDBPassword is kept as a single space. These are the credentials
            // of the session that issues the ALTER USER.
            string lDBuser = string.IsNullOrWhiteSpace(vDBuser) ? " " : vDBuser;
            string lDBPassword = string.IsNullOrWhiteSpace(vDBPassword) ? " " : vDBPassword;
            string lNewPassword = DecodeFrom64(cConfirmPassword1[0]);

            // Pooling=false makes each Open create a new physical session, not reuse a pooled one.
            lConnString = "Data Source=" + lDataSource + ";User Id=" + lDBuser + ";Password=" + lDBPassword + ";Persist Security Info=True; connection timeout=60000; Pooling=false;Validate Connection=true";
            OracleConnection lOracleConnection = new OracleConnection(lConnString);
            lOracleConnection.Open();

            OracleTransaction lTransaction = null;
            lTransaction = lOracleConnection.BeginTransaction();

            OracleCommand lCommand = lOracleConnection.CreateCommand();
            lCommand.CommandType = CommandType.Text;

            lCommand.Transaction = lTransaction;
            lCommand.BindByName = true;
            try
            {
                lSQLQuery = string.Empty;
                // ALTER USER cannot take bind variables, so the account name and password are
                // placed inside double-quoted identifiers with any double quotes stripped out; for
                // example, ab"c becomes "abc".
                lSQLQuery = lSQLQuery + " ALTER USER \"" + cConfirmPassword1[2].Replace("\"", string.Empty) + "\" ";
                lSQLQuery = lSQLQuery + " IDENTIFIED BY \"" + lNewPassword.Replace("\"", string.Empty) + "\" ";
                lSQLQuery += " ACCOUNT UNLOCK";
                lCommand.CommandText = lSQLQuery;

                int ret10 = lCommand.ExecuteNonQuery();

                // Oracle commits DDL implicitly, so the password change and unlock are already
                // permanent here and a later rollback cannot undo them.
                lTransaction.Commit();
                lCommand.Dispose();

                writeProgresFile("HI 4");

                lOracleConnection.Close();

                lOracleConnection = null;

                lConnString = string.Empty;
                lDataSource = cConfirmPassword1[1];
                lDBuser = cConfirmPassword1[2];
                lDBPassword = lNewPassword;
                // The reconnect logs in as account [2] with the new password on data source [1],
                // so everything after this point runs only if the new password works.
                lConnString = "Data Source=" + lDataSource + ";User Id=" + lDBuser + ";Password=" + lDBPassword + ";Persist Security Info=True; connection timeout=60000; Pooling=false;Validate Connection=true";
                lOracleConnection = new OracleConnection(lConnString);
                lOracleConnection.Open();
                lTransaction = null;
                lTransaction = lOracleConnection.BeginTransaction();

                lCommand = lOracleConnection.CreateCommand();
                lCommand.CommandType = CommandType.Text;

                lCommand.Transaction = lTransaction;
                lCommand.BindByName = true;

                if (!string.IsNullOrEmpty(CurrUserObj.FirmNumber))
                {
                    string lcForm = "Empexpiredlogin";
                    string lcFormDis = " Employee Login";
                    int lnupdatemode = 1363;
                    // The user object gets the new password before OptionHistory is built from it.
                    CurrUserObj.Password = lDBPassword;
                    writeProgresFile("call OptionHistory");

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcFormDis, lcForm, lnupdatemode, "Forced Password", "", "", 0, true);
                    writeProgresFile("Done OptionHistory");

                }

                //Update User Detail
                lSQLQuery = string.Empty;
                // UPPER is applied to the column but not to the bound value, so a row matches only
                // when [2] is already upper case; for example "SCOTT" matches a stored "scott",
                // but "scott" matches nothing.
                lSQLQuery = lSQLQuery + " UPDATE USERPROFILE SET CMODIFYDT=SYSDATE WHERE UPPER(CUSERNAME)=:CUSERNAME";

                lCommand.CommandText = lSQLQuery;
                lCommand.Parameters.Add("CUSERNAME", lDBuser);

                writeProgresFile(lSQLQuery + "HI 5");
                int ret = lCommand.ExecuteNonQuery();

                lTransaction.Commit();
                lCommand.Dispose();
                lCommand = null;

                writeProgresFile(lSQLQuery + "HI 6");

                lSQLQuery = string.Empty;
                lResult = "Successfully Updated";
                // Returning inside the try still runs the finally block, so
                // Kill(m_DALInitconnection) and the progress lines happen on success too.
                return lResult;
            }
            catch (Exception ex)
            {
                writeProgresFile(ex.Message + "HI 7");

                lTransaction.Rollback();
                lResult = ex.Message;
                writeProgresFile(ex.Message + "HI 8");

            }
            finally
            {
                writeProgresFile("HI 9");
                // Kill is called on m_DALInitconnection on every path, although this method's
                // statements ran on its own local connections.
                DBConnection.Kill(m_DALInitconnection);
                writeProgresFile("HI 10");

            }
            return lResult;
        }


        public string DecodeFrom64(string encodedData)
        {
            string returnValue = string.Empty;
            // Null or whitespace input returns an empty string. Otherwise the Base64 bytes are
            // decoded as UTF-8, and invalid Base64 throws FormatException.
            if (string.IsNullOrWhiteSpace(encodedData))
                returnValue = string.Empty;
            else
            {
                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                System.Text.Decoder utf8Decode = encoding.GetDecoder();

                byte[] todecode_byte = Convert.FromBase64String(encodedData);
                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                returnValue = new String(decoded_char);
            }
            return returnValue;
        }
    }
}
