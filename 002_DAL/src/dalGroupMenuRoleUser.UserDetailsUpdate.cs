/*
 * Creates, updates or retires a user across one or more firms in a single database transaction,
 * returning a status string rather than throwing. UserDetailsUpdate loops over the comma-separated
 * firm list. For Create and Update it checks the password against the profile's minimum length,
 * upserts the userprofile row and copies the chosen group's viewable menu rows into GroupMenurole
 * under the user's own id. For Delete it either upserts the profile or marks the user inactive and
 * removes their share, menu and access rows. One OracleCommand is reused throughout, so each step
 * must reset CommandText, parameters and ArrayBindCount before the next one runs.
 */
#region UsingDirectives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;


#endregion UsingDirectives

namespace DAL
{
	public partial class dalGroupMenuRoleUser : DalDispose
	{
        /// <summary>
        /// Every write for every firm goes through cmd on localTransaction, so one failure anywhere
        /// rolls back all firms. The caller always gets a string back: a success text, the initial
        /// "0" is never returned on a normal exit, or the exception message with part of its stack
        /// trace appended.
        /// </summary>
        public string UserDetailsUpdate(string lcUserID, string lcUserName, string lcDepartment, string lcPassExpired, string lcPassword, string lcGroupID, string lcLock, string lcBranch, string lcPSID, string lcEmailID, string lcLoginStatus, string lcUserIDStatus, string ldFromDate, string ldToDate, string lcProfileName, string UserAction, string lcFirm, double lnMobile, string lcDormant, string ldDormantdate)
        {
            // The decoded value is used only for the minimum-length check; the userprofile MERGE
            // binds lcPassword exactly as received.
            string lcnPassword = DecodeFrom64(lcPassword);
            DbCommand cCmd = null;

            // Overwritten on both the success and failure paths before the return.
            string outStatus = "0";
            string outMessage;
            string connectedDataString, connectedUser, connectedPwd;

            outMessage = string.Empty;


            connectedDataString = CurrUserObj.DataString;
            connectedUser = CurrUserObj.UserName;
            connectedPwd = CurrUserObj.Password;

            OracleTransaction localTransaction = null;

            // The transaction is opened on objclass.gcConn before any statement, and it is closed
            // by either Commit or Rollback further down.
            localTransaction = objclass.gcConn.BeginTransaction();

            OracleCommand cmd = objclass.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = localTransaction;
            // BindByName matches parameters by their :p_ names rather than by position, which the
            // MERGE statements need because the same name appears more than once.
            cmd.BindByName = true;

            int condition = 0;

            try
            {
                // "A,B" yields two passes, one with "A" and one with "B"; a list without commas
                // yields a single pass.
                string[] ConnStr = lcFirm.Split(',').Select(x => x).ToArray();
                foreach(string connStr in  ConnStr){

                // Any UserAction other than Create, Update or Delete runs no statement in this
                // pass, yet the transaction still commits and the "Updated" message is returned.
                if (UserAction == "Create" || UserAction == "Update")
                {
                    outMessage = string.Empty;
                    outMessage = outMessage + "SELECT count(*) FROM lglobal.userprofile A (nolock) WHERE A.profileName = :p_profilename ";

                    cmd.CommandText = outMessage;
                    cmd.Parameters.Clear();
                    // The profile name parameter stays bound after this count, and the length
                    // query at 75 reuses it without clearing.
                    cmd.Parameters.Add("p_profilename", OracleDbType.Varchar2).Value = lcProfileName;

                    condition = 0;

                    condition = Convert.ToInt32(cmd.ExecuteScalar());

                    // When no profile row matches, the password length is not checked at all.
                    if (condition > 0)
                    {

                        outMessage = string.Empty;
                        outMessage = outMessage + "SELECT isnull(passwordlen,0) FROM lglobal.userprofile A (nolock) WHERE A.profileName = :p_profilename ";


                        cmd.CommandText = outMessage;

                        int lcNoofrecs = cmd.ExecuteNonQuery();

                        // Only the last row read sets lii, and it stays 0 when the reader returns
                        // nothing. For example, passwordlen 8 and a decoded password "abc123" give
                        // 6 < 8, so the exception at 91 is thrown and every firm is rolled back.
                        OracleDataReader cstk1 = cmd.ExecuteReader();
                       int lii = 0;

                        while (cstk1.Read())
                        {
                            lii = Convert.ToInt16(cstk1[0]);
                        }
                        cstk1.Close();


                        if (lcnPassword.Length < lii)
                        {
                            throw new Exception("Password legth should be greater or equal to set by Department department, Please Login to others for Other Data");
                        }
                        
                    }

                    // Upserts the user row keyed on userid plus firm. An existing row gets every
                    // supplied field, including the dormant values. A new row gets ModifyDate, but
                    // Dormant and DormantDate are left out of its insert list.
                    outMessage = string.Empty;
                    outMessage += " MERGE INTO userprofile T    ";
                    outMessage = outMessage + "   USING ( SELECT :p_userid userid, :p_firm firm FROM dual ) S   ";
                    outMessage += "   ON ( T.userid = S.userid   ";
                    outMessage += "        AND T.firm = S.firm )   ";
                    outMessage += "   WHEN MATCHED THEN   ";
                    outMessage += "   UPDATE SET   ";
                    outMessage = outMessage + "          username = :p_username, password = :p_password, department = :p_department, Groupid = :p_groupid      ";
                    outMessage = outMessage + "         ,Lock = :p_lock, branch = :p_branch, PSID = :p_psid, EmailID = :p_emailid     ";
                    outMessage = outMessage + "         ,LoginStatus = :p_loginstatus, UserIDStatus = :p_useridstatus, FromDate = :p_fromdate, TODate = :p_todate     ";
                    outMessage = outMessage + "         ,Muid = :p_muid, Passexpired = :p_passexpired     ";
                    outMessage = outMessage + "         ,Mobile = :p_mobile, Dormant = :p_dormant, DormantDate = :p_dormantdate ";
                    outMessage += "   WHEN NOT MATCHED THEN   ";
                    outMessage += "   INSERT   ";
                    outMessage += "           (firm,userid,username,password,department,Groupid,Lock,branch,PSID,EmailID,LoginStatus   ";
                    outMessage += "           ,UserIDStatus,FromDate,TODate,ModifyDate,Muid,Passexpired,Mobile)   ";
                    outMessage += "   VALUES   ";
                    // The insert values use the p_new* names for department, group id and user
                    // status, which are bound untrimmed. The update branch uses p_department,
                    // p_groupid and p_useridstatus, which are bound trimmed.
                    outMessage = outMessage + "       ( :p_firm, :p_userid, :p_username, :p_password, :p_newdepartment      ";
                    outMessage = outMessage + "         ,:p_newgroupid, :p_lock, :p_branch, :p_psid, :p_emailid, :p_loginstatus      ";
                    outMessage = outMessage + "         ,:p_newuseridstatus, :p_fromdate, :p_todate, :p_modifydate, :p_muid, :p_passexpired, :p_mobile )";


                    cmd.CommandText = outMessage;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("p_userid", OracleDbType.Varchar2).Value = lcUserID.Trim();
                    cmd.Parameters.Add("p_firm", OracleDbType.Varchar2).Value = connStr.Trim();
                    cmd.Parameters.Add("p_username", OracleDbType.Varchar2).Value = lcUserName.Trim();
                    cmd.Parameters.Add("p_password", OracleDbType.Varchar2).Value = lcPassword;
                    cmd.Parameters.Add("p_department", OracleDbType.Varchar2).Value = lcDepartment.Trim();
                    cmd.Parameters.Add("p_groupid", OracleDbType.Varchar2).Value = lcGroupID.Trim();
                    cmd.Parameters.Add("p_lock", OracleDbType.Varchar2).Value = lcLock;
                    cmd.Parameters.Add("p_branch", OracleDbType.Varchar2).Value = lcBranch.Trim();
                    cmd.Parameters.Add("p_psid", OracleDbType.Varchar2).Value = lcPSID.Trim();
                    cmd.Parameters.Add("p_emailid", OracleDbType.Varchar2).Value = lcEmailID.Trim();
                    cmd.Parameters.Add("p_loginstatus", OracleDbType.Varchar2).Value = lcLoginStatus.Trim();
                    cmd.Parameters.Add("p_useridstatus", OracleDbType.Varchar2).Value = lcUserIDStatus.Trim();
                    cmd.Parameters.Add("p_fromdate", OracleDbType.Varchar2).Value = ldFromDate;
                    cmd.Parameters.Add("p_todate", OracleDbType.Varchar2).Value = ldToDate;
                    cmd.Parameters.Add("p_muid", OracleDbType.Varchar2).Value = connectedUser.Trim();
                    cmd.Parameters.Add("p_passexpired", OracleDbType.Varchar2).Value = lcPassExpired;
                    cmd.Parameters.Add("p_mobile", OracleDbType.Double).Value = lnMobile;
                    cmd.Parameters.Add("p_dormant", OracleDbType.Varchar2).Value = lcDormant;
                    cmd.Parameters.Add("p_dormantdate", OracleDbType.Varchar2).Value = ldDormantdate;
                    cmd.Parameters.Add("p_newdepartment", OracleDbType.Varchar2).Value = lcDepartment;
                    cmd.Parameters.Add("p_newgroupid", OracleDbType.Varchar2).Value = lcGroupID;
                    cmd.Parameters.Add("p_newuseridstatus", OracleDbType.Varchar2).Value = lcUserIDStatus;
                    // ModifyDate is stored as an eight-character yyyyMMdd string taken from the
                    // local clock, and it is written only when the row is inserted.
                    cmd.Parameters.Add("p_modifydate", OracleDbType.Varchar2).Value = System.DateTime.Now.ToString("yyyyMMdd");
                    int lcNoofrec = cmd.ExecuteNonQuery();

                        outMessage = string.Empty;
                        // The anonymous PL/SQL block returns its rows through the ref cursor
                        // :p_cursor rather than as a plain result set.
                        outMessage = " BEGIN OPEN :p_cursor FOR   ";
                        outMessage += "   SELECT A.menuid, A.menuname, A.menuorder, A.parentid, A.viewright, A.editright, A.menutype   ";
                        outMessage = outMessage + "   FROM GroupMenurole A WHERE A.Usergroup = :p_groupid   ";
                        outMessage += "   AND A.menuid IN ( SELECT B.menuid FROM GroupMenurole B   ";
                        // Both group parameters receive lcGroupID, so the subquery keeps only the
                        // menus that the same group can view. If group G has M1 with viewright 1
                        // and M2 with viewright 0, only M1 comes back.
                        outMessage = outMessage + "   WHERE B.Usergroup = :p_parentgroupid AND B.viewright > 0 )   ";
                        outMessage += "   ORDER BY A.menuorder; END;   ";

                        // This query goes through DataBaseObj on its own command. It is not given
                        // localTransaction, so it does not see uncommitted changes made through
                        // cmd on this connection.
                        cCmd = DataBaseObj.GetSqlStringCommand(outMessage);
                        DBHelper.AddCursor(ref cCmd, "p_cursor");
                        DataBaseObj.AddInParameter(cCmd, "p_groupid", DbType.String, lcGroupID);
                        DataBaseObj.AddInParameter(cCmd, "p_parentgroupid", DbType.String, lcGroupID);
                        // Tables[0] holds the cursor's rows once ExecuteDataSet has read them.
                        DataSet dsMenu = DataBaseObj.ExecuteDataSet(cCmd);
                        DataTable dtMenu = dsMenu.Tables[0];

                        List<string> lcMenuID = new List<string>();
                        List<string> lcMenuName = new List<string>();
                        List<int> lnMenuOrder = new List<int>();
                        List<string> lcParentID = new List<string>();
                        List<int> lnViewRight = new List<int>();
                        List<int> lnEditRight = new List<int>();
                        List<string> lcMenuType = new List<string>();

                        // Seven parallel lists are filled, one entry per row, so index i describes
                        // the same menu row in each list. The Int16 conversions throw on
                        // out-of-range values, which sends control to the rollback.
                        for (int i = 0; i <= dtMenu.Rows.Count - 1; i++)
                        {
                            lcMenuID.Add(Convert.ToString(dtMenu.Rows[i]["menuid"]));
                            lcMenuName.Add(Convert.ToString(dtMenu.Rows[i]["menuname"]));
                            lnMenuOrder.Add(Convert.ToInt16(dtMenu.Rows[i]["menuorder"]));
                            lcParentID.Add(Convert.ToString(dtMenu.Rows[i]["parentid"]));
                            lnViewRight.Add(Convert.ToInt16(dtMenu.Rows[i]["viewright"]));
                            lnEditRight.Add(Convert.ToInt16(dtMenu.Rows[i]["editright"]));
                            lcMenuType.Add(Convert.ToString(dtMenu.Rows[i]["menutype"]));
                        }

                        // Keyed on firm, Usergroup and menuid. An existing row only has its order
                        // and parent refreshed and keeps its own rights and name. A missing row is
                        // inserted with the source group's name, rights and type.
                        outMessage = " MERGE INTO GroupMenurole T   ";
                        outMessage = outMessage + "   USING ( SELECT :p_firm firm, :p_usergroup Usergroup, :p_menuid menuid FROM dual ) S   ";
                        outMessage += "   ON ( T.firm = S.firm AND T.Usergroup = S.Usergroup   ";
                        outMessage += "        AND T.menuid = S.menuid )   ";
                        outMessage += "   WHEN MATCHED THEN   ";
                        outMessage += "   UPDATE SET   ";
                        outMessage += "          menuorder = :p_menuorder, parentid = :p_parentid   ";
                        outMessage += "   WHEN NOT MATCHED THEN   ";
                        outMessage += "   INSERT   ";
                        outMessage += "           (firm,Usergroup,menuid,menuname,menuorder,parentid,viewright,editright,menutype)   ";
                        outMessage += "   VALUES   ";
                        outMessage = outMessage + "       ( :p_firm, :p_usergroup, :p_newmenuid, :p_menuname, :p_newmenuorder, :p_newparentid, :p_viewright, :p_editright, :p_menutype )";

                        cmd.CommandText = outMessage;
                        // Passes the MERGE text to bllBase.FileWrite under that file name, before
                        // any parameters are bound.
                        bllBase.FileWrite("_GroupMenuRole_Account_share.txt", outMessage);



                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;
                        cmd.Parameters.Clear();
                        // With array binding, this one ExecuteNonQuery runs the MERGE once per
                        // menu row. Each parameter below must therefore hold an array exactly this
                        // long.
                        cmd.ArrayBindCount = Convert.ToInt32(lcMenuID.Count());

                        OracleParameter lcgrpMenuOrder = new OracleParameter("p_menuorder", OracleDbType.Int32, 3, ParameterDirection.Input);
                        OracleParameter lcgrpParentID = new OracleParameter("p_parentid", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter lcgrpMenuID = new OracleParameter("p_menuid", OracleDbType.Char, ParameterDirection.Input);
                        OracleParameter lcgrpNewMenuID = new OracleParameter("p_newmenuid", OracleDbType.Char, ParameterDirection.Input);
                        OracleParameter lcgrpMenuName = new OracleParameter("p_menuname", OracleDbType.Char, 50, ParameterDirection.Input);
                        OracleParameter lcgrpNewMenuOrder = new OracleParameter("p_newmenuorder", OracleDbType.Int32, 3, ParameterDirection.Input);
                        OracleParameter lcgrpNewParentID = new OracleParameter("p_newparentid", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter lcgrpViewRight = new OracleParameter("p_viewright", OracleDbType.Int32, 4, ParameterDirection.Input);
                        OracleParameter lcgrpEditRight = new OracleParameter("p_editright", OracleDbType.Int32, 9, ParameterDirection.Input);
                        OracleParameter lcgrpMenuType = new OracleParameter("p_menutype", OracleDbType.Char, 1, ParameterDirection.Input);
                        OracleParameter lcgrpFirm = new OracleParameter("p_firm", OracleDbType.Varchar2, ParameterDirection.Input);
                        OracleParameter lcgrpUserGroup = new OracleParameter("p_usergroup", OracleDbType.Varchar2, ParameterDirection.Input);

                        // The p_new* parameters get the same arrays as their plain counterparts,
                        // because the insert branch needs its own bind names for values already
                        // used in the ON and UPDATE clauses.
                        lcgrpMenuOrder.Value = lnMenuOrder.ToArray();
                        lcgrpParentID.Value = lcParentID.ToArray();
                        lcgrpMenuID.Value = lcMenuID.ToArray();
                        lcgrpNewMenuID.Value = lcMenuID.ToArray();
                        lcgrpMenuName.Value = lcMenuName.ToArray();
                        lcgrpNewMenuOrder.Value = lnMenuOrder.ToArray();
                        lcgrpNewParentID.Value = lcParentID.ToArray();
                        lcgrpViewRight.Value = lnViewRight.ToArray();
                        lcgrpEditRight.Value = lnEditRight.ToArray();
                        lcgrpMenuType.Value = lcMenuType.ToArray();
                        lcgrpFirm.Value = Enumerable.Repeat(connStr, lcMenuID.Count).ToArray();
                        // Usergroup is filled with the user id, not the group id. The copied menu
                        // rights become rows owned by this user, which the Delete path later
                        // removes by the same Usergroup = userid test.
                        lcgrpUserGroup.Value = Enumerable.Repeat(lcUserID.Trim(), lcMenuID.Count).ToArray();

                        cmd.Parameters.Add(lcgrpMenuOrder);
                        cmd.Parameters.Add(lcgrpParentID);
                        cmd.Parameters.Add(lcgrpMenuID);
                        cmd.Parameters.Add(lcgrpNewMenuID);
                        cmd.Parameters.Add(lcgrpMenuName);
                        cmd.Parameters.Add(lcgrpNewMenuOrder);
                        cmd.Parameters.Add(lcgrpNewParentID);
                        cmd.Parameters.Add(lcgrpViewRight);
                        cmd.Parameters.Add(lcgrpEditRight);
                        cmd.Parameters.Add(lcgrpMenuType);
                        cmd.Parameters.Add(lcgrpFirm);
                        cmd.Parameters.Add(lcgrpUserGroup);

                        int lcNoofrecword2 = cmd.ExecuteNonQuery();
                        // Resetting the array count and clearing the parameters puts cmd back into
                        // single-row mode before the next firm's statements reuse it.
                        cmd.ArrayBindCount = 0;
                        cmd.Parameters.Clear();
                    }
                    else if (UserAction == "Delete")
                    {
                        // When the current session's firm number is "99", Delete upserts the
                        // profile with the supplied values instead of deactivating the user. This
                        // MERGE has no dormant columns.
                        if (CurrUserObj.FirmNumber == "99")
                        {
                            outMessage = string.Empty;
                            outMessage += " MERGE INTO userprofile T    ";
                            outMessage = outMessage + "   USING ( SELECT :p_userid userid, :p_firm firm FROM dual ) S   ";
                            outMessage += "   ON ( T.userid = S.userid   ";
                            outMessage += "        AND T.firm = S.firm )   ";
                            outMessage += "   WHEN MATCHED THEN   ";
                            outMessage += "   UPDATE SET   ";
                            outMessage = outMessage + "          username = :p_username, password = :p_password, department = :p_department, Groupid = :p_groupid      ";
                            outMessage = outMessage + "         ,Lock = :p_lock, branch = :p_branch, PSID = :p_psid, EmailID = :p_emailid     ";
                            outMessage = outMessage + "         ,LoginStatus = :p_loginstatus, UserIDStatus = :p_useridstatus, FromDate = :p_fromdate, TODate = :p_todate     ";
                            outMessage = outMessage + "         ,Muid = :p_muid , Passexpired = :p_passexpired     ";
                            outMessage = outMessage + "         ,Mobile = :p_mobile";
                            outMessage += "   WHEN NOT MATCHED THEN   ";
                            outMessage += "   INSERT   ";
                            outMessage += "           (firm,userid,username,password,department,Groupid,Lock,branch,PSID,EmailID,LoginStatus   ";
                            outMessage += "           ,UserIDStatus,FromDate,TODate,ModifyDate,Muid,Passexpired,Mobile)   ";
                            outMessage += "   VALUES   ";
                            outMessage = outMessage + "       ( :p_firm, :p_userid, :p_username, :p_password, :p_newdepartment      ";
                            outMessage = outMessage + "         ,:p_newgroupid, :p_lock, :p_branch, :p_psid, :p_emailid, :p_loginstatus      ";
                            outMessage = outMessage + "         ,:p_newuseridstatus, :p_fromdate, :p_todate, :p_modifydate, :p_muid, :p_passexpired, :p_mobile )";
                            cmd.CommandText = outMessage;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add("p_userid", OracleDbType.Varchar2).Value = lcUserID.Trim();
                            cmd.Parameters.Add("p_firm", OracleDbType.Varchar2).Value = connStr.Trim();
                            cmd.Parameters.Add("p_username", OracleDbType.Varchar2).Value = lcUserName.Trim();
                            cmd.Parameters.Add("p_password", OracleDbType.Varchar2).Value = lcPassword;
                            cmd.Parameters.Add("p_department", OracleDbType.Varchar2).Value = lcDepartment.Trim();
                            cmd.Parameters.Add("p_groupid", OracleDbType.Varchar2).Value = lcGroupID.Trim();
                            cmd.Parameters.Add("p_lock", OracleDbType.Varchar2).Value = lcLock;
                            cmd.Parameters.Add("p_branch", OracleDbType.Varchar2).Value = lcBranch.Trim();
                            cmd.Parameters.Add("p_psid", OracleDbType.Varchar2).Value = lcPSID.Trim();
                            cmd.Parameters.Add("p_emailid", OracleDbType.Varchar2).Value = lcEmailID.Trim();
                            cmd.Parameters.Add("p_loginstatus", OracleDbType.Varchar2).Value = lcLoginStatus.Trim();
                            cmd.Parameters.Add("p_useridstatus", OracleDbType.Varchar2).Value = lcUserIDStatus.Trim();
                            cmd.Parameters.Add("p_fromdate", OracleDbType.Varchar2).Value = ldFromDate;
                            cmd.Parameters.Add("p_todate", OracleDbType.Varchar2).Value = ldToDate;
                            cmd.Parameters.Add("p_muid", OracleDbType.Varchar2).Value = connectedUser.Trim();
                            cmd.Parameters.Add("p_passexpired", OracleDbType.Varchar2).Value = lcPassExpired;
                            cmd.Parameters.Add("p_mobile", OracleDbType.Double).Value = lnMobile;
                            cmd.Parameters.Add("p_newdepartment", OracleDbType.Varchar2).Value = lcDepartment;
                            cmd.Parameters.Add("p_newgroupid", OracleDbType.Varchar2).Value = lcGroupID;
                            cmd.Parameters.Add("p_newuseridstatus", OracleDbType.Varchar2).Value = lcUserIDStatus;
                            cmd.Parameters.Add("p_modifydate", OracleDbType.Varchar2).Value = System.DateTime.Now.ToString("yyyyMMdd");
                            int lcNoofrecsa = cmd.ExecuteNonQuery();
                        }
                        else
                        {



                            outMessage = string.Empty;
                            // The schema name is concatenated into the SQL text rather than bound,
                            // so FirmSchemaName validates it first and throws before anything
                            // runs.
                            string firmSchema = FirmSchemaName(connStr);
                            // Marks the user in the firm's schema by setting loginstatus '2' and
                            // userstatus '0'; the row itself is kept.
                            outMessage = outMessage + " update " + firmSchema + "..userprofile set loginstatus='2', userstatus = '0' where userid=:p_userid   ";
                            cmd.CommandText = outMessage;
                            cmd.Parameters.Clear();
                            // p_userid is the only parameter added here. It stays bound for the
                            // account_share delete and the GroupMenurole and access_entity
                            // statements that follow, since none of them clears the collection.
                            cmd.Parameters.Add("p_userid", OracleDbType.Varchar2).Value = lcUserID;

                            cmd.ExecuteNonQuery();
                            outMessage = " DELETE FROM " + firmSchema + "..account_share  where userid = :p_userid   ";

                            cmd.CommandText = outMessage;

                            int lcNoofrec = cmd.ExecuteNonQuery();

                            // The count guards the delete, so a user with no GroupMenurole rows
                            // skips straight to the access_entity step.
                            condition = 0;
                            outMessage = string.Empty;
                            outMessage = outMessage + " select count(*) from GroupMenurole where Usergroup=:p_userid " ;

                            cmd.CommandText = outMessage;

                            condition = 0;
                            condition = Convert.ToInt32(cmd.ExecuteScalar());

                            if (condition > 0)
                            {
                                outMessage = string.Empty;
                                outMessage = outMessage + " DELETE FROM GroupMenurole where Usergroup=:p_userid ";

                                cmd.CommandText = outMessage;
                                int lcNoofrecss = cmd.ExecuteNonQuery();
                            }

                            outMessage = string.Empty;
                            outMessage = outMessage + " select count(*) from access_entity where mentity_id=:p_userid ";

                            cmd.CommandText = outMessage;

                            condition = 0;
                            condition = Convert.ToInt32(cmd.ExecuteScalar());

                            if (condition > 0)
                            {

                                outMessage = string.Empty;
                                // When the user has several access_entity rows, only the last
                                // mentity_grp read is kept and used by the delete at 360.
                                outMessage = " SELECT mentity_grp FROM access_entity   ";
                                outMessage = outMessage + " where mentity_id=:p_userid ";

                                cmd.CommandText = outMessage;
                                int lcNoofgrprecs = cmd.ExecuteNonQuery();

                                OracleDataReader cstk5 = cmd.ExecuteReader();
                                string lcUserGroupaccess = string.Empty;

                                while (cstk5.Read())
                                {
                                    lcUserGroupaccess = Convert.ToString(cstk5[0]);
                                }
                                cstk5.Close();


                                outMessage = string.Empty;
                                outMessage = outMessage + " delete from access_entity where mentity_grp=:p_usergroupaccess  and mentity_id in (:p_userid) ";
                                cmd.CommandText = outMessage;
                                // Added alongside the still-bound p_userid, so the delete removes
                                // only this user's rows in that one group.
                                cmd.Parameters.Add("p_usergroupaccess", OracleDbType.Varchar2).Value = lcUserGroupaccess;
                                int lcNoofnnrecs = cmd.ExecuteNonQuery();
                            }
                        }
                    }

                }
                // The commit comes only after every firm has been processed, so a partially
                // processed list is never saved.
                localTransaction.Commit();

                cmd.Dispose();
                cmd = null;

                // Delete, and any unrecognised action, falls to the "Updated" message.
                if (UserAction == "Create" || UserAction == "Update")
                {
                    outStatus = "Successfully Inserted of Data";
                }
                else
                {
                    outStatus = "Successfully Updated of Data";
                }
            }
            catch (Exception ex)
            {
                // Undoes every statement issued through cmd for all firms in this call.
                localTransaction.Rollback();

                // The text after the first "at " is kept, skipping six characters from its start.
                // A trace beginning "   at X.Y" has "at " at index 3, so the text from index 9
                // onward is appended after a hyphen.
                outStatus = ex.Message + "-" + Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("at ", 0) + 6));
            }
            finally
            {
                // Runs on both success and failure, after Commit or Rollback has already ended the
                // transaction.
                DBConnection.Kill(objclass);
            }
            return outStatus;
        }

        /// <summary>
        /// Returns the trimmed firm name for use as a schema prefix in SQL text. Null, empty or
        /// whitespace input throws ArgumentException, and so does any character other than a
        /// letter, digit, '_', '$' or '#'. For example, " F01 " returns "F01", while "F 01" throws.
        /// </summary>
        private static string FirmSchemaName(string firm)
        {
            string name = (firm ?? string.Empty).Trim();
            if (name.Length == 0 || !name.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#'))
            {
                throw new ArgumentException("Invalid firm name: " + name);
            }
            return name;
        }



    }
}
