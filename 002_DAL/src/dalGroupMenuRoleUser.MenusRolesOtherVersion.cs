/*
 * Saves or deletes one security group's menu and role rights in Oracle, inside a single
 * transaction on the shared connection `m_DALInitconnection.gcConn`. For "ADD" or "UPD" it runs an
 * array-bound MERGE into tblSecurityGroups, with one row per entry of the passed arrays. When the
 * current firm number is not "0", it then merges a matching tblSecurityUpdates row keyed on the
 * chosen software type. For "DEL" it counts the group's users first, and deletes the group's rows
 * only when that count is zero. The method reports the outcome as a returned string rather than an
 * exception, and a failure rolls back every statement run so far.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        #region Add New Updated Changes

        /// <summary>
        /// Function Added For Update Group Menu Roles Users
        /// </summary>
        /// <returns></returns>
        public string UpInMenusRoles(string lcGroupID,string lcGroupName,string lcProfile,string lcSoftwareType,string[] lcMRflag, int[] lnMenuRoleUniqNo,string[] lcRestrictUpdate,string UserAction)
        {

            // This text is returned unchanged when UserAction is none of "ADD", "UPD" or "DEL",
            // because neither branch sets a command text.
            string Retvalue = "UnWanted Message";
            string ConnDataString = CurrUserObj.DataString;
            string ConnUserName = CurrUserObj.UserName;
            string ConnPassword = CurrUserObj.Password;
            OracleTransaction sqlTran = null;
            // Every statement below runs on this one command and transaction, so a failure in any
            // step undoes all the earlier ones when the catch block rolls back.
            sqlTran = m_DALInitconnection.gcConn.BeginTransaction();
            OracleCommand cmd = m_DALInitconnection.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = sqlTran;
            // Parameters are added below in a different order from the placeholders in the SQL, so
            // they must be matched by name, not by position.
            cmd.BindByName = true;

            try
            {
                string lcStrSQL = string.Empty;

                #region New Changes
                // "ADD" and "UPD" take the same path: the MERGE inserts rows that are missing and
                // updates rows that exist, so the caller's distinction makes no difference here.
                if (UserAction == "ADD" || UserAction == "UPD")
                {

                    #region Update Tables

                    // The MERGE key is branch, group and menu number, so each array entry writes
                    // or refreshes exactly one permission row for its menu.
                    lcStrSQL = "MERGE INTO tblSecurityGroups ";
                    lcStrSQL += "USING DUAL ON (tnBranchCode = :BranchCode_p AND tcGroupNumber = :GroupID_p AND tnMenuUniqNo = :MenuUniqNo_p) ";
                    lcStrSQL += "WHEN MATCHED THEN ";
                    lcStrSQL += "UPDATE SET tcMRFlag = :mFlag_p, ";
                    lcStrSQL += "tcRestrictDelete = :mRestrictDelete_p, ";
                    lcStrSQL += "tcRestrictUpdate = :mRestrictUpdate_p, ";
                    lcStrSQL += "tcGroupName = :GroupName_p, tcGroupProfile = :Profile_p, tcEditUser = :EditUser_p";
                    lcStrSQL += ", tdEditDateTime = SYSDATE ";
                    lcStrSQL += "WHEN NOT MATCHED THEN ";
                    lcStrSQL += "INSERT ";
                    lcStrSQL += "(tnBranchCode, tcGroupNumber, tcGroupName, tcGroupProfile, tnMenuUniqNo, tcMRFlag, tcRestrictDelete, tcRestrictUpdate, tcAddUser, tdAddDateTime) ";
                    lcStrSQL += "VALUES ";
                    lcStrSQL += "(:BranchCode_p, :GroupID_p, TRIM(:GroupName_p), TRIM(:Profile_p), :MenuUniqNo_p, :mFlag_p, :mRestrictDelete_p, :mRestrictUpdate_p, :EditUser_p, SYSDATE)";
                    #endregion;

                    #region Update Records
                    cmd.CommandText = lcStrSQL;
                    // Array binding runs the MERGE once per element in a single round trip. The
                    // lcMRflag and lnMenuRoleUniqNo arrays are bound element by element against
                    // this count, so they must be at least as long as lcRestrictUpdate.
                    cmd.ArrayBindCount = Convert.ToInt32(lcRestrictUpdate.Count());

                    writeProgresFile("Query For Update Menu/Roles:" + lcStrSQL);

                    // These four parameters take a per-row array value. The values that stay the
                    // same for every row are bound below as arrays repeated to the same length.
                    OracleParameter[] parameters ={
                                              new OracleParameter("mFlag_p", OracleDbType.Char, 1, ParameterDirection.Input),
                                              new OracleParameter("MenuUniqNo_p", OracleDbType.Int32, 5, ParameterDirection.Input),
                                              new OracleParameter("mRestrictDelete_p ", OracleDbType.Char, 1, ParameterDirection.Input),
                                              new OracleParameter("mRestrictUpdate_p ", OracleDbType.Char, 1, ParameterDirection.Input),                                              
                                              };

                    parameters[0].Value = lcMRflag;
                    parameters[1].Value = lnMenuRoleUniqNo;
                    parameters[2].Value = lcRestrictUpdate;
                    parameters[3].Value = lcRestrictUpdate;
                    OracleParameter pFlag = cmd.Parameters.Add(parameters[0]);
                    cmd.Parameters.Add(parameters[1]);
                    OracleParameter pRestrictDelete = cmd.Parameters.Add(parameters[2]);
                    OracleParameter pRestrictUpdate = cmd.Parameters.Add(parameters[3]);
                    // Enumerable.Repeat turns each scalar into an array of ArrayBindCount copies,
                    // as array binding requires; for example, 3 menu rows give a three-element
                    // array holding the same firm number three times.
                    cmd.Parameters.Add("BranchCode_p", OracleDbType.Varchar2, Enumerable.Repeat(CurrUserObj.FirmNumber, cmd.ArrayBindCount).ToArray(), ParameterDirection.Input);
                    cmd.Parameters.Add("GroupID_p", OracleDbType.Varchar2, Enumerable.Repeat(lcGroupID, cmd.ArrayBindCount).ToArray(), ParameterDirection.Input);
                    cmd.Parameters.Add("GroupName_p", OracleDbType.Varchar2, Enumerable.Repeat(lcGroupName, cmd.ArrayBindCount).ToArray(), ParameterDirection.Input);
                    cmd.Parameters.Add("Profile_p", OracleDbType.Varchar2, Enumerable.Repeat(lcProfile, cmd.ArrayBindCount).ToArray(), ParameterDirection.Input);
                    cmd.Parameters.Add("EditUser_p", OracleDbType.Varchar2, Enumerable.Repeat(ConnUserName.Trim(), cmd.ArrayBindCount).ToArray(), ParameterDirection.Input);

                    // iUpRec is the total number of rows affected across all array elements, and
                    // it is only written to the progress log.
                    int iUpRec = cmd.ExecuteNonQuery();

                    writeProgresFile("Menu/Roles Update TotRows:" + iUpRec);

                    #endregion;
                    #region Update Left Side Tree

                    // The tree-update record is kept only when the firm number is not "0"; in that
                    // case the group's menu rows are saved but tblSecurityUpdates is left as it
                    // is.
                    if (CurrUserObj.FirmNumber != "0")
                    {
                        string SortField = String.Empty;
                        string TreeFlag = String.Empty;
                        // The software type picks which sort column is set to 'Y' on update, and
                        // which literal is stored in tcTreeFlag on insert. These names are pasted
                        // into the SQL text rather than bound, because a column name cannot be a
                        // bind parameter.
                        switch (lcSoftwareType)
                        {
                            case "CASH":
                                SortField = "tcSortCash";
                                TreeFlag = "tcBrokingTreeFlag";
                                break;

                            case "DRVE":
                                SortField = "tcSortDP";
                                TreeFlag = "tcDPTreeFlag";
                                break;

                            case "FAND":
                                SortField = "tcSortFAnd";
                                TreeFlag = "tcF_ANDTreeFlag";
                                break;

                            case "ACCO":
                                SortField = "tcSortAccouning";
                                TreeFlag = "tcAccountingTreeFlag";
                                break;

                            case "INTR":
                                SortField = "tcSortIntranetBackOffice";
                                TreeFlag = "tcTerminalTreeFlag";
                                break;

                            case "APWE":
                                SortField = "tcSortApplicationWeb";
                                TreeFlag = "tcApplicationTreeFlag";
                                break;

                            case "MWEC":
                                SortField = "tcSortMargin";
                                TreeFlag = "tcMarginTreeFlag";
                                break;

                            case "IWEI":
                                SortField = "tcSortBackoffice";
                                TreeFlag = "tcBackOfficeTreeFlag";
                                break;

                            case "UTIL":
                                SortField = "tcSortUtility";
                                TreeFlag = "tcUtilityTreeFlag";
                                break;

                            default:
                                SortField = string.Empty;
                                TreeFlag = string.Empty;
                                break;
                        }
                        // The command and its already-bound array parameters are reused, so the
                        // branch, group and user values come from the arrays set up for the first
                        // MERGE.
                        lcStrSQL = string.Empty;
                        lcStrSQL = "MERGE INTO tblSecurityUpdates ";
                        lcStrSQL += "USING DUAL ON (tnBranchCode = :BranchCode_p AND tcProfile = :GroupID_p) ";
                        lcStrSQL += "WHEN MATCHED THEN ";
                        lcStrSQL += "UPDATE SET ";
                        lcStrSQL += "tdEditDateTime = SYSDATE, ";
                        lcStrSQL += "tcEditUser = :EditUser_p, " + SortField + " = 'Y' ";
                        lcStrSQL += "WHEN NOT MATCHED THEN ";
                        lcStrSQL += "INSERT ";
                        lcStrSQL += "(tnBranchCode, tcProfile, tcAddUser, tdAddDateTime, tcTreeFlag) ";
                        lcStrSQL += "VALUES ";
                        lcStrSQL += "(:BranchCode_p, :GroupID_p, :EditUser_p, SYSDATE, '" + TreeFlag + "')";

                        cmd.CommandText = lcStrSQL;
                        // The array count is set again to the menu-row count, so this MERGE is
                        // executed once per menu row with the same key each time.
                        cmd.ArrayBindCount = Convert.ToInt32(lcRestrictUpdate.Count());
                        int iUpLeftTree = cmd.ExecuteNonQuery();
                    }
                    #endregion;
                    sqlTran.Commit();
                }
                else if (UserAction == "DEL")
                {
                    #region Delete

                    // In the DEL path, ArrayBindCount has not been set yet, so these parameters
                    // are bound as plain scalars for the count query.
                    int iCannotDelete = 0;
                    lcStrSQL = string.Empty;
                    lcStrSQL += "SELECT Count(*) FROM tblSecurityGroupUsers WHERE tcGroupNumber = :GroupID_p AND tnBranchCode = :BranchCode_p ";
                    cmd.CommandText = lcStrSQL;
                    OracleParameter pGroupID = cmd.Parameters.Add("GroupID_p", OracleDbType.Varchar2, lcGroupID, ParameterDirection.Input);
                    OracleParameter pBranchCode = cmd.Parameters.Add("BranchCode_p", OracleDbType.Varchar2, CurrUserObj.FirmNumber, ParameterDirection.Input);
                    iCannotDelete = 0;
                    // A nonzero count means users are still assigned to this group in
                    // tblSecurityGroupUsers, and the delete is refused.
                    iCannotDelete = Convert.ToInt32(cmd.ExecuteScalar());

                    if (iCannotDelete == 0)
                    {
                        lcStrSQL = string.Empty;
                        lcStrSQL += "DELETE FROM tblSecurityGroups WHERE tcGroupNumber = :GroupID_p AND tnBranchCode = :BranchCode_p";
                        cmd.CommandText = lcStrSQL;
                        // The parameters are switched to one-element arrays with an array count of
                        // 1, so the same parameter objects can serve both the delete statements
                        // that follow.
                        cmd.ArrayBindCount = Convert.ToInt32(1);
                        pGroupID.Value = new[] { lcGroupID };
                        pBranchCode.Value = new[] { CurrUserObj.FirmNumber };
                        cmd.ExecuteNonQuery();

                        // The group's tblSecurityUpdates row is removed only for a firm number
                        // other than "0", which mirrors the condition used when that row is
                        // written.
                        if (CurrUserObj.FirmNumber != "0")
                        {
                            lcStrSQL = string.Empty;
                            lcStrSQL += "DELETE FROM tblSecurityUpdates Where tcProfile = :GroupID_p AND tnBranchCode = :BranchCode_p";
                            cmd.CommandText = lcStrSQL;
                            cmd.ArrayBindCount = Convert.ToInt32(1);

                            int iLeftTreeRec = cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // Throwing here sends control to the catch block, which rolls back the
                        // transaction and returns this message to the caller.
                        throw new System.Exception("Security Group is Related to, Please Delete Related Refrence To Delete This Security Group");
                    }
                    sqlTran.Commit();
                    #endregion;
                }
                #endregion;

                #region Update Menu Roles
                // A non-empty command text shows that one of the branches ran to its commit, so
                // the command is disposed and a success message is chosen based on the action.
                if (!string.IsNullOrEmpty(cmd.CommandText))
                {
                    cmd.Dispose();
                    cmd = null;
                    if (UserAction == "DEL") { Retvalue = "Deleted Successfully"; }
                    else { Retvalue = "Updated Successfully"; }
                }
                #endregion;
            }
            catch (Exception Ex)
            {
                // The error is logged and rolled back, then its message is returned in place of a
                // success text, so callers must inspect the returned string to detect failure.
                writeProgresFile("Ex:" + Ex.Message);              
                sqlTran.Rollback();
                Retvalue = Ex.Message;
            }

            // Every path ends here with a status string: a success message, an exception message,
            // or the initial default text.
            return Retvalue;

        }

        #endregion;

    }
}
