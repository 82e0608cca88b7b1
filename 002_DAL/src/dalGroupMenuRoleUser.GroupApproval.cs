 /*
  * Records approval flags for menu groups and then, for each group flagged "T", grants that
  * group's menu rows to users and rebuilds each user's SUB_GROUPS list, on the shared Oracle
  * connection objclass.gcConn. The first array-bound UPDATE is committed on its own. The rest runs
  * in a chain of transactions: a firm-"24" step registers unapproved groups in NTC_MENU_GROUP,
  * then each "T" group reads user rows through DataBaseObj, and each user's insert is committed
  * before their sub-group lists are rebuilt. Each step is logged through writeProgresFile, and
  * DBConnection.Kill(objclass) runs in finally once the try has been entered.
  */
 using System;
 using System.Collections.Generic;
 using System.Linq;
using System.Web;
 using System.Data;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;

using DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;

using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.VisualBasic;

using static DAL.dalLDClassLibrary;


namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        /// <summary>
        /// lcGroupID and lcApproved are parallel arrays: lcApproved[i] is the flag for
        /// lcGroupID[i], so lcApproved must have at least as many items as lcGroupID. A duplicate
        /// group ID makes Dictionary.Add throw after the first UPDATE has already committed.
        /// Returns "Completed" on success, or "Error:" plus the message if anything in the try
        /// throws.
        /// </summary>
        public string UpdateGroupApproval(string[] lcGroupID, string[] lcApproved)
        {
            string lcResult = "Updated";
            string lcDelimiter = CurrUserObj.DataString;
            string Username = CurrUserObj.UserName;
            string Password = CurrUserObj.Password;


            OracleTransaction myTx = null;
            // The transaction is begun before the try, so it is opened on objclass.gcConn before
            // any SQL runs, and mycomm is enlisted in it.
            myTx = objclass.gcConn.BeginTransaction();
            OracleCommand mycomm = objclass.gcConn.CreateCommand();
            mycomm.CommandType = CommandType.Text;
            mycomm.Transaction = myTx;
            // Binding by name lets the parameters below be added in a different order from their
            // placeholders, since :Ap comes before :gID in the text.
            mycomm.BindByName = true;

            string lcSql = string.Empty;

            DbCommand comm = null;

            try
            {
                // The firm number is concatenated into the text, while group and flag are bound.
                // The excluded GROUP_ID and the two MENU_MASTER sub-selects are repeated exactly
                // in the USER_GROUP insert further down, so both statements touch the same set of
                // GROUP_MENUS rows.
                lcSql += " UPDATE GROUP_MENUS SET APPROVED=:Ap  ";
                lcSql += " WHERE GROUP_ID=:gID AND FIRM_NO=" + CurrUserObj.FirmNumber;
                lcSql += " AND GROUP_ID<>167128";
                lcSql += " AND GROUP_MENU_ID NOT IN (SELECT AUTO_ID FROM MENU_MASTER WHERE PARENT_CODE=722976)";
                lcSql += " AND GROUP_MENU_ID NOT IN (SELECT AUTO_ID FROM MENU_MASTER WHERE AUTO_ID=725041)";

                mycomm.CommandText = lcSql;

                mycomm.CommandType = CommandType.Text;
                mycomm.BindByName = true;
                // With array binding, one ExecuteNonQuery runs the UPDATE once per element,
                // pairing gID[i] with Ap[i]. For example, groups {"A","B"} with flags {"Y","T"}
                // give two executions.
                mycomm.ArrayBindCount = Convert.ToInt32(lcGroupID.Count());
                OracleParameter ParamGroupID = new OracleParameter(":gID", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter ParamApproved = new OracleParameter(":Ap", OracleDbType.Char, 1, ParameterDirection.Input);
                ParamGroupID.Value = lcGroupID;
                ParamApproved.Value = lcApproved;
                mycomm.Parameters.Add(ParamGroupID);
                mycomm.Parameters.Add(ParamApproved);
                writeProgresFile(lcSql + "\nExecute Query");
                mycomm.ExecuteNonQuery();
                // This commit makes the approval flags durable on their own, so a failure later in
                // the method can only roll back work done after this point.
                myTx.Commit();
                writeProgresFile("Approval Update Completed");

                // myTx now points to the new transaction, which is the one the catch block rolls
                // back.
                myTx = objclass.gcConn.BeginTransaction();

                int n = 0;
                Dictionary<string, string> lcMyStr = new Dictionary<string, string>();
                // Only firm "24" takes this branch. The map pairs each group ID with its flag, and
                // Add throws on a repeated ID.
                if(CurrUserObj.FirmNumber == "24")
                {
                     lcMyStr = new Dictionary<string, string>();
                    n = 0;
                    n = lcGroupID.Count();
                    for (int i = 0; i < n; i++)
                    {
                        lcMyStr.Add(lcGroupID[i], lcApproved[i]);
                    }
                    foreach (KeyValuePair<string, string> kvp in lcMyStr)
                    {
                        // Every flag other than "Y" enters this branch, including "T".
                        if (kvp.Value != "Y")
                        {
                            lcSql = string.Empty;
                            lcSql = "SELECT COUNT(*) FROM NTC_MENU_GROUP WHERE MENU_CODE=:menuCode";
                            mycomm.CommandText = lcSql;
                            // Clearing the parameters and setting ArrayBindCount to 0 turns mycomm
                            // back into a single-execution command, so ExecuteScalar returns one
                            // count.
                            mycomm.Parameters.Clear();
                            mycomm.ArrayBindCount = 0;
                            mycomm.Parameters.Add(new OracleParameter(":menuCode", OracleDbType.Varchar2, kvp.Key, ParameterDirection.Input));
                            n = 0;
                            n = Convert.ToInt32(mycomm.ExecuteScalar());
                            // The insert runs only when no NTC_MENU_GROUP row yet has this menu
                            // code, so running the method again does not duplicate rows. The
                            // insert reuses the :menuCode parameter still attached to mycomm.
                            if(n == 0)
                            {
                                lcSql = string.Empty;
                                lcSql += "INSERT INTO NTC_MENU_GROUP(MENU_GROUP,MENU_GROUP_REMARKS,MENU_CODE,USER_LOCATION)";
                                lcSql += " SELECT GROUP_ID,GROUP_NAME,MENU_CODE,gm.FIRM_NO"; 
                                lcSql = lcSql + " FROM group_types g INNER JOIN group_menus gm on g.group_id=gm.group_id where gm.menu_code=:menuCode AND gm.firm_no=" + CurrUserObj.FirmNumber + "";
                                mycomm.CommandText = lcSql;
                                int m = mycomm.ExecuteNonQuery();
                            }
                        }
                    }
                }
                lcSql = string.Empty;
                // The map is rebuilt for all firms, with the same duplicate-ID rule as above.
                lcMyStr = new Dictionary<string, string>();
                n = 0;
                n = lcGroupID.Count();
                for (int i = 0; i < n; i++)
                {
                    lcMyStr.Add(lcGroupID[i], lcApproved[i]);
                }
                foreach (KeyValuePair<string, string> kvp in lcMyStr)
                {
                    // Only the "T" flag leads to user propagation. "Y" and other flags stop at the
                    // approval update.
                    if (kvp.Value == "T")
                    {
                        lcSql = string.Empty;
                        // Returns one row per (GROUP_ID, user) pair, for users whose USER_TYPE is
                        // not '1', joined to GROUP_MENUS on firm. RESULT is 'ABC' when the row's
                        // group equals kvp.Key and 'PQR' otherwise. USER_GROUP is 1 when the user
                        // already has a USER_GROUP row for kvp.Key, and null otherwise. The key
                        // goes in as a quoted literal through ToSqlLiteral.
                        lcSql = "SELECT GROUP_MENUS.GROUP_ID,USER_MASTER.USER_NAME,";
                        lcSql = lcSql + "CASE WHEN GROUP_MENUS.GROUP_ID=" + ToSqlLiteral(kvp.Key);
                        lcSql = lcSql + "    THEN 'ABC' ";
                        lcSql = lcSql + "    ELSE 'PQR' ";
                        lcSql = lcSql + "END AS RESULT ";
                        lcSql = lcSql + ",(SELECT 1 FROM USER_GROUP ";
                        lcSql = lcSql + "WHERE USER_GROUP.USER_ID=USER_MASTER.USER_ID AND USER_GROUP.GROUP_ID=" + ToSqlLiteral(kvp.Key);
                        lcSql = lcSql + "  ";
                        lcSql = lcSql + ") AS USER_GROUP ";
                        lcSql = lcSql + "FROM USER_MASTER ";
                        lcSql = lcSql + "INNER JOIN GROUP_MENUS ";
                        lcSql = lcSql + "ON GROUP_MENUS.FIRM_NO=USER_MASTER.FIRM_NO ";
                        lcSql = lcSql + "WHERE USER_MASTER.USER_TYPE <> '1' ";
                        lcSql = lcSql + "GROUP BY GROUP_MENUS.GROUP_ID,USER_MASTER.USER_NAME,USER_MASTER.USER_ID ";
                        lcSql = lcSql + "ORDER BY USER_MASTER.USER_ID ";
                        writeProgresFile(lcSql + "\nRead Group Users");
                        // This query runs through DataBaseObj and DBHelper rather than mycomm.
                        comm = DataBaseObj.GetSqlStringCommand(lcSql);
                        DBHelper.AddCursor(ref comm, "RESULT SET");
                        DataSet myDs = DataBaseObj.ExecuteDataSet(comm);
                        var myDt = myDs.Tables[0];
                        writeProgresFile("Iterate Rows");
                        if (myDt.Rows.Count > 0)
                        {
                            // The lists are parallel: index i in each list comes from row i of
                            // myDt.
                            List<string> groupIDUpdate = new List<string>();
                            List<string> groupRemarksUpdate = new List<string>();
                            List<int> menuCodeUpdate = new List<int>();
                            List<string> userUpdate = new List<string>();
                            List<int> addOnUpdate = new List<int>();
                            List<int> indentUpdate = new List<int>();
                            List<string> typeUpdate = new List<string>();

                            
                            for (int i = 0; i <= myDt.Rows.Count - 1; i++)
                            {
                                groupIDUpdate.Add(Convert.ToString(myDt.Rows[i]["GROUP_ID"]));
                                groupRemarksUpdate.Add(Convert.ToString(myDt.Rows[i]["USER_NAME"]));
                                // A null USER_GROUP becomes 0 and a 1 stays 1, so this list holds
                                // the row's membership flag.
                                menuCodeUpdate.Add(myDt.Rows[i]["USER_GROUP"] == DBNull.Value ? 0 : Convert.ToInt16(myDt.Rows[i]["USER_GROUP"]));
                                userUpdate.Add(Convert.ToString(myDt.Rows[i]["RESULT"]));
                                // The SELECT above does not return ADD_ON, INDENT or TYPE, so
                                // Columns.Contains is false and these lists fill with 0, 0 and
                                // empty strings.
                                addOnUpdate.Add(myDt.Columns.Contains("ADD_ON") ? Convert.ToInt16(myDt.Rows[i]["ADD_ON"]) : 0);
                                indentUpdate.Add(myDt.Columns.Contains("INDENT") ? Convert.ToInt16(myDt.Rows[i]["INDENT"]) : 0);
                                typeUpdate.Add(myDt.Columns.Contains("TYPE") ? Convert.ToString(myDt.Rows[i]["TYPE"]) : string.Empty);
                            }
                            lcSql = string.Empty;
                            // Picks the current firm's users whose user_master.group_id equals the
                            // group being processed. Each of these users then gets the group's
                            // rows in USER_GROUP.
                            lcSql += "SELECT USER_ID,group_id from user_master ";
                            lcSql = lcSql + "where user_master.firm_no=" + CurrUserObj.FirmNumber + " ";
                            lcSql = lcSql + "AND group_id=" + ToSqlLiteral(kvp.Key);

                            writeProgresFile(lcSql + "\nRead Users");
                            comm = DataBaseObj.GetSqlStringCommand(lcSql);
                            DBHelper.AddCursor(ref comm, "RESULT SET");
                            DataSet myDsUpd = DataBaseObj.ExecuteDataSet(comm);
                            var myDtUpd2 = myDsUpd.Tables[0];
                            writeProgresFile("Insert to  Master Directly");
                            if (myDtUpd2.Rows.Count > 0)
                            {
                                // Each user runs through an insert, a commit, and a rebuild of
                                // SUB_GROUPS.
                                for (int i= 0; i<= myDtUpd2.Rows.Count - 1; i++)
                                {
                                    
                                    lcSql = string.Empty;
                                    lcSql = "INSERT INTO USER_GROUP (FIRM_NO,USER_ID,GROUP_ID,ALLOW_ACCESS,ACCESS) ";
                                    // Copies the group's GROUP_MENUS rows into USER_GROUP for this
                                    // user with ALLOW_ACCESS and ACCESS set to 'Y'. The NOT EXISTS
                                    // clause skips a (firm, user, group) that is already present.
                                    lcSql = lcSql + "SELECT " + CurrUserObj.FirmNumber.ToString() + "," + myDtUpd2.Rows[i]["USER_ID"].ToString().Trim() + ",GROUP_ID,'Y','Y' FROM GROUP_MENUS WHERE GROUP_ID=:UGroupID";
                                    lcSql += " AND GROUP_ID<>167128";
                                    lcSql += " AND GROUP_MENU_ID NOT IN (SELECT AUTO_ID FROM MENU_MASTER WHERE PARENT_CODE=722976)";
                                    lcSql += " AND GROUP_MENU_ID NOT IN (SELECT AUTO_ID FROM MENU_MASTER WHERE AUTO_ID=725041)";
                                    lcSql = lcSql + " AND NOT EXISTS (SELECT 1 FROM USER_GROUP WHERE FIRM_NO=" + CurrUserObj.FirmNumber.ToString() + " AND USER_ID=" + myDtUpd2.Rows[i]["USER_ID"].ToString().Trim() + " AND USER_GROUP.GROUP_ID=GROUP_MENUS.GROUP_ID)";
                                    mycomm.Parameters.Clear();
                                    mycomm.CommandText = lcSql;
                                    mycomm.CommandType = CommandType.Text;
                                    mycomm.BindByName = true;
                                    // The array count equals the number of rows in myDt. The
                                    // statement text names only :UGroupID, whose array repeats
                                    // kvp.Key once per row; for example, 3 rows give
                                    // {key,key,key}. Once the first execution has inserted rows
                                    // for a user, the NOT EXISTS clause stops the repeats from
                                    // inserting them again.
                                    mycomm.ArrayBindCount = Convert.ToInt32(groupIDUpdate.Count());
                                    OracleParameter ParamGroupUpdUserID = new OracleParameter(":UUserID", OracleDbType.Int32, 3, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdGroupID = new OracleParameter(":UGroupID", OracleDbType.Char, 10, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdFirmNo = new OracleParameter(":UFirmNo", OracleDbType.Char, 1, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdAllowCess = new OracleParameter(":UAllowCess", OracleDbType.Char, 1, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdAccess = new OracleParameter(":UAccess", OracleDbType.Char, 50, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdGropuID = new OracleParameter(":UAGGropuID", OracleDbType.Int32, 3, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdSubGroupID = new OracleParameter(":UASubGroupID", OracleDbType.Char, 10, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdSubSubGroupID = new OracleParameter(":UASubSubGroupID", OracleDbType.Int32, 4, ParameterDirection.Input);
                                    OracleParameter ParamGoupUpdAddOn = new OracleParameter(":UAddOn", OracleDbType.Int32, 9, ParameterDirection.Input);
                                    OracleParameter ParamGroupUpdIndent = new OracleParameter(":UIndent", OracleDbType.Char, 1, ParameterDirection.Input);

                                    ParamGroupUpdUserID.Value = menuCodeUpdate.ToArray();
                                    ParamGoupUpdGroupID.Value = Enumerable.Repeat(kvp.Key, groupIDUpdate.Count).ToArray();
                                    ParamGoupUpdFirmNo.Value = groupIDUpdate.ToArray();
                                    ParamGoupUpdAllowCess.Value = groupIDUpdate.ToArray();
                                    ParamGoupUpdAccess.Value = groupRemarksUpdate.ToArray();
                                    ParamGoupUpdGropuID.Value = menuCodeUpdate.ToArray();
                                    ParamGoupUpdSubGroupID.Value = userUpdate.ToArray();
                                    ParamGoupUpdSubSubGroupID.Value = addOnUpdate.ToArray();
                                    ParamGoupUpdAddOn.Value = indentUpdate.ToArray();
                                    ParamGroupUpdIndent.Value = typeUpdate.ToArray();

                                    var ParamCUserID = mycomm.Parameters.Add(ParamGroupUpdUserID);
                                    var ParamCGouupID = mycomm.Parameters.Add(ParamGoupUpdGroupID);
                                    mycomm.Parameters.Add(ParamGoupUpdFirmNo);
                                    var ParamCAllowCess = mycomm.Parameters.Add(ParamGoupUpdAllowCess);
                                    var ParamCAccess = mycomm.Parameters.Add(ParamGoupUpdAccess);
                                    var ParamCAgGroupID = mycomm.Parameters.Add(ParamGoupUpdGropuID);
                                    var ParamCASubGroupID = mycomm.Parameters.Add(ParamGoupUpdSubGroupID);
                                    var ParamCASubSubGroupID = mycomm.Parameters.Add(ParamGoupUpdSubSubGroupID);
                                    var ParamCAddOn = mycomm.Parameters.Add(ParamGoupUpdAddOn);
                                    var ParamCIndent = mycomm.Parameters.Add(ParamGroupUpdIndent);

                                    writeProgresFile(lcSql + "\nExecute Query");
                                    mycomm.ExecuteNonQuery();
                                    // The parameters are cleared and the array count reset so that
                                    // the plain-text statements that follow run once each.
                                    // Committing here keeps this user's insert even if a later
                                    // user fails.
                                    mycomm.Parameters.Clear();
                                    mycomm.ArrayBindCount = 0;
                                    myTx.Commit();
                                    myTx = objclass.gcConn.BeginTransaction();
                                    writeProgresFile("Execute Query Completed");

                                    string lcUserIDs = string.Empty;
                                    lcSql = string.Empty;
                                    // Here USER_ID is compared as a quoted string, while in the
                                    // insert it is concatenated as a bare number.
                                    lcSql = lcSql + "SELECT COUNT(USER_ID) FROM USER_GROUP WHERE USER_ID='" + myDtUpd2.Rows[i]["USER_ID"].ToString().Trim() + "'";
                                    mycomm.CommandText = lcSql;
                                    n = 0;
                                    n = Convert.ToInt32(mycomm.ExecuteScalar());
                                    if (n > 0)
                                    {
                                        lcSql = string.Empty;
                                        lcSql += "SELECT GROUP_ID FROM USER_GROUP ";
                                        lcSql = lcSql + "WHERE USER_ID='" + myDtUpd2.Rows[i]["USER_ID"].ToString().Trim() + "'";
                                        lcSql += " ORDER BY GROUP_ID";
                                        writeProgresFile(lcSql + "\nRead User Groups");
                                        // Builds a sorted, comma-separated list of the user's
                                        // group IDs and trims the trailing comma. For example,
                                        // rows 10 and 20 give "10,20," and then "10,20".
                                        DataTable myDtGroups = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                                        lcUserIDs = string.Empty;
                                        foreach (DataRow myRow in myDtGroups.Rows)
                                        {
                                            lcUserIDs += myRow.Field<string>("GROUP_ID") + ",";
                                        }
                                        if (!string.IsNullOrWhiteSpace(lcUserIDs))
                                            lcUserIDs = lcUserIDs.Substring(0, lcUserIDs.Length - 1);
                                        lcSql = string.Empty;
                                        // Writes that list into SUB_GROUPS on every USER_GROUP row
                                        // for this user, across all groups.
                                        lcSql = lcSql + "UPDATE USER_GROUP SET SUB_GROUPS='" + lcUserIDs + "' WHERE USER_ID='" + myDtUpd2.Rows[i]["USER_ID"].ToString().Trim() + "'";
                                        mycomm.CommandText = lcSql;
                                        writeProgresFile(lcSql + "\nExecute Query");
                                        int m = mycomm.ExecuteNonQuery();
                                        writeProgresFile(lcSql + "\nExecute Query Completed");
                                    }
                                    lcSql = string.Empty;
                                    lcSql = lcSql + "UPDATE USER_GROUP SET SUB_GROUPS=SUB_GROUPS ";
                                    // In SQL, AND binds tighter than OR. The GROUP_ID filter
                                    // appended below therefore applies only to the IS NULL branch,
                                    // and rows where LIST_CONTAINS returns 0 match in any group.
                                    lcSql = lcSql + " WHERE LIST_CONTAINS(SUB_GROUPS,'24',USER_GROUP.SUB_INDEX)=0 OR USER_GROUP.SUB_GROUPS IS NULL";

                                    // For firms "28" and "29", rows with EFFC_SDATE on or after
                                    // SYSDATE also match.
                                    if (CurrUserObj.FirmNumber == "28" || CurrUserObj.FirmNumber == "29")
                                    {
                                        lcSql = lcSql + " AND GROUP_ID IN (" + ToSqlLiteral(kvp.Key) + ")";
                                        lcSql = lcSql + " OR USER_GROUP.EFFC_SDATE>=SYSDATE";
                                    }
                                    else
                                    {
                                        lcSql = lcSql + " AND GROUP_ID IN (" + ToSqlLiteral(kvp.Key) + ")";
                                    }

                                    mycomm.CommandText = lcSql;
                                    writeProgresFile(lcSql + "\nExecute Query");
                                    mycomm.ExecuteNonQuery();
                                    writeProgresFile("Read Sub Groups");
                                    // ExecuteReader runs the same UPDATE text a second time.
                                    // lcUserIDs keeps its earlier value unless the reader returns
                                    // a row, in which case the first column of the last row
                                    // replaces it.
                                    OracleDataReader myReader = mycomm.ExecuteReader();
                                    while (myReader.Read())
                                    {
                                        lcUserIDs = Convert.ToString(myReader[0]);
                                    }
                                    myReader.Close();
                                    // A leading comma is added to a non-empty list, so "10,20"
                                    // becomes ",10,20". If the user had no USER_GROUP rows,
                                    // lcUserIDs stays empty and SUB_GROUPS is set to ''.
                                    if (!string.IsNullOrWhiteSpace(lcUserIDs))
                                        lcUserIDs = "," + lcUserIDs;
                                    lcSql = string.Empty;
                                    lcSql = lcSql + "UPDATE USER_GROUP SET SUB_GROUPS='" + lcUserIDs.Trim() + "' WHERE USER_ID='" + myDtUpd2.Rows[i]["USER_ID"].ToString().Trim() + "'";
                                    mycomm.CommandText = lcSql;
                                    writeProgresFile(lcSql + "\nExecute Query");
                                    int lnUpdated = mycomm.ExecuteNonQuery();
                                    writeProgresFile("Sub Groups Updated");
                                    
                                    // LIST_USER_GROUPS is called for the user through a SELECT
                                    // from DUAL, and the value it returns is not read.
                                    mycomm.CommandText = "SELECT LIST_USER_GROUPS(" + myDtUpd2.Rows[i]["USER_ID"].ToString().Trim() + ") FROM DUAL";
                                    int o = mycomm.ExecuteNonQuery();
                                    writeProgresFile("Refreshed the Sub Index");

                                }
                            }


                        }
                    }

                }

                
                // This commits whatever is still open: the firm-"24" inserts if no user insert
                // committed them earlier, plus the SUB_GROUPS updates after the last per-user
                // commit.
                myTx.Commit();
                mycomm.Dispose();
                mycomm = null;

                myTx.Dispose();


                lcResult = "Completed";
            }
            catch (Exception se)
            {
                writeProgresFile(se.Message + "********Error********");
                // Only the transaction currently open is rolled back. The approval UPDATE and any
                // user inserts already committed stay in the database.
                if (myTx != null)
                    myTx.Rollback();//Transaction rollback


                mycomm.Dispose();
                mycomm = null;
                myTx = null;

                // The error text takes the stack trace from six characters after its first "line".
                lcResult = "Error:" + se.Message + ";LineNumber: " + Convert.ToString(se.StackTrace.Substring(se.StackTrace.IndexOf("line", 0) + 6));

                writeProgresFile(lcResult);

            }
            finally
            {
                // DBConnection.Kill(objclass) runs after success or after the catch block, so
                // callers get the result string either way.
                DBConnection.Kill(objclass);
            }

            return lcResult;
        }

        /// <summary>
        /// Wraps the value in single quotes and doubles any quote inside it, for use as a SQL
        /// string literal. For example, O'Hara becomes 'O''Hara', and null becomes ''.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }


    }
}
