/*
 * Saves a user group's menu and role permission flags to Oracle and returns a status message
 * instead of throwing. All statements share one command and one transaction on the shared
 * connection objclass.gcConn. For ADD or EDIT, one array-bound UPDATE writes a row of
 * sec_group_menus_roles for each element of the input arrays; for firm "301" a second UPDATE then
 * touches a table chosen by software type. For DUP, the method counts the group's existing rows,
 * throws if there are any, and otherwise runs deletes. Any exception rolls back the transaction,
 * and its message becomes the return value.
 */
using System;
using System.Linq;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        public string UpInMenusRoles(string lcGroupID, string lcGroupName, string lcProfile, string lcSoftwareType, string[] lcMRflag, Int32[] lnMenuRoleUniqNo, string[] lcRestrictUpdate, string UserAction)
        {


            // Default result. It is still returned when UserAction is none of ADD, EDIT or DUP,
            // because no branch then sets CommandText.
            string lcRetVal = "Failed to Change User Permissions " + lcGroupName + ". Check data";

            string lcDataString = CurrUserObj.DataString;
            string lcUsername = CurrUserObj.UserName;
            string lcPassword = CurrUserObj.Password;



            // The transaction begins outside the try, so the catch and finally blocks can refer to
            // it; a failure in BeginTransaction itself escapes to the caller.
            OracleTransaction dbTransaction = null;
            dbTransaction = objclass.gcConn.BeginTransaction();

            OracleCommand dbCommand = objclass.gcConn.CreateCommand();
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Transaction = dbTransaction;
            // Parameters are matched by name rather than by position. This matters because
            // RESTRICTUPDATE appears several times in the UPDATE and the parameters are added in a
            // different order from their placeholders.
            dbCommand.BindByName = true;

            string lcSqlStatement = string.Empty;


            try
            {
                if ((UserAction == "ADD") || (UserAction == "EDIT"))
                {
                    lcSqlStatement = " UPDATE sec_group_menus_roles SET MR_FLAG =:GFLAG,  ";
                    lcSqlStatement += " DT_UPDATED =sysdate, USERNAME =:USERNAME, USER_ID =1, RESTRICTED_FLAG =:RESTRICTUPDATE, ";
                    lcSqlStatement += " RESTRICT_ADD =:RESTRICTUPDATE, RESTRICT_EDIT =:RESTRICTUPDATE, RESTRICT_VIEW =:RESTRICTUPDATE, RESTRICT_DELETE =:RESTRICTUPDATE, ";
                    lcSqlStatement += " RESTRICT_REPORT =:RESTRICTUPDATE, RESTRICT_PRINT =:RESTRICTUPDATE, RESTRICT_DOWNLOAD =:RESTRICTUPDATE, RESTRICT_COPY =:RESTRICT_COPY ";
                    lcSqlStatement += " WHERE FIRMNAME = :FIRMNAME AND GROUP_ID = :GROUPID AND MENU_ROLE_UNIQNO = :MENUROLEUNIQNO ";

                    dbCommand.CommandText = lcSqlStatement;
                    // Array binding runs the UPDATE once per element of lcRestrictUpdate. With 3
                    // elements, execution i uses lcMRflag[i], lnMenuRoleUniqNo[i] and
                    // lcRestrictUpdate[i], so all three arrays must be the same length.
                    dbCommand.ArrayBindCount = Convert.ToInt32(lcRestrictUpdate.Count());

                    writeProgresFile("***Extx Area SqlStmt**" + lcSqlStatement);

                    OracleParameter GFlagParam = new OracleParameter("GFLAG", OracleDbType.Char, 1, ParameterDirection.Input);
                    OracleParameter MenuRoleParam = new OracleParameter("MENUROLEUNIQNO", OracleDbType.Int32, 5, ParameterDirection.Input);

                    OracleParameter RestrictUpdate = new OracleParameter("RESTRICTUPDATE", OracleDbType.Char, 1, ParameterDirection.Input);
                    OracleParameter RestrictUpdate1 = new OracleParameter("RESTRICT_COPY", OracleDbType.Char, 1, ParameterDirection.Input);

                    // lcMRflag goes into MR_FLAG, and the single RESTRICTUPDATE value fills
                    // RESTRICTED_FLAG and every RESTRICT_* column except RESTRICT_COPY.
                    GFlagParam.Value = lcMRflag;
                    MenuRoleParam.Value = lnMenuRoleUniqNo;
                    RestrictUpdate.Value = lcRestrictUpdate;
                    // RESTRICT_COPY is bound to the same array, so each row gets one restriction
                    // flag across all restriction columns.
                    RestrictUpdate1.Value = lcRestrictUpdate;

                    dbCommand.Parameters.Add(GFlagParam);
                    dbCommand.Parameters.Add(MenuRoleParam);
                    dbCommand.Parameters.Add(RestrictUpdate);
                    dbCommand.Parameters.Add(RestrictUpdate1);

                    // Under array binding every parameter needs one value per execution. The firm,
                    // group and user values are therefore repeated lnBindCount times; with a count
                    // of 3, FirmParam holds {firm, firm, firm}.
                    int lnBindCount = dbCommand.ArrayBindCount;
                    OracleParameter FirmParam = new OracleParameter("FIRMNAME", OracleDbType.Varchar2, ParameterDirection.Input);
                    OracleParameter GroupIdParam = new OracleParameter("GROUPID", OracleDbType.Varchar2, ParameterDirection.Input);
                    OracleParameter UserNameParam = new OracleParameter("USERNAME", OracleDbType.Varchar2, ParameterDirection.Input);

                    FirmParam.Value = Enumerable.Repeat(CurrUserObj.FirmNumber, lnBindCount).ToArray();
                    GroupIdParam.Value = Enumerable.Repeat(lcGroupID, lnBindCount).ToArray();
                    // The user name is trimmed before it is stored in the USERNAME column of each
                    // row.
                    UserNameParam.Value = Enumerable.Repeat(lcUsername.Trim(), lnBindCount).ToArray();

                    dbCommand.Parameters.Add(FirmParam);
                    dbCommand.Parameters.Add(GroupIdParam);
                    dbCommand.Parameters.Add(UserNameParam);

                    // The returned row count is not inspected, so a menu role number that matches
                    // no row does not make the call fail.
                    int lnExeExtxOut = dbCommand.ExecuteNonQuery();

                    writeProgresFile("*** Execution of Cmd Param is **");

                    // The extra per-software update runs only for firm "301".
                    if (CurrUserObj.FirmNumber == "301")
                    {

                        string lcMerFileName = string.Empty;
                        string lcMerInsKey = string.Empty;
                        string lcSftw = lcSoftwareType;
                        // Maps the software type code to a table name and the name of its
                        // group-key column. For example, "D" selects MER_HR with key column
                        // HRDGROUPKEY.
                        switch (lcSftw)
                        {
                            case "B":
                                lcMerFileName = "MER_FO";
                                lcMerInsKey = "FINACCGROUPKEY";
                                break;
                            case "D":
                                lcMerFileName = "MER_HR";
                                lcMerInsKey = "HRDGROUPKEY";
                                break;
                            case "J":
                                lcMerFileName = "MER_LEGAL";
                                lcMerInsKey = "LEGALGROUPKEY";
                                break;
                            case "K":
                                lcMerFileName = "MER_SMS";
                                lcMerInsKey = "SMSGROUPKEY";
                                break;
                            case "S":
                                lcMerFileName = "MER_CSR";
                                lcMerInsKey = "CSRGROUPKEY";
                                break;
                            case "A":
                                lcMerFileName = "MER_MIS";
                                lcMerInsKey = "MISGROUPKEY";
                                break;
                            case "E":
                                lcMerFileName = "MER_ADMIN";
                                lcMerInsKey = "ADMINGROUPKEY";
                                break;
                            case "Z":
                                lcMerFileName = "MER_LDE";
                                lcMerInsKey = "LEXDESKGROUPKEY";
                                break;
                            case "I":
                                lcMerFileName = "MER_TSR";
                                lcMerInsKey = "TSRGROUPKEY";
                                break;
                            case "T":
                                lcMerFileName = "MER_INV";
                                lcMerInsKey = "INVGROUPKEY";
                                break;
                            case "C":
                                lcMerFileName = "MER_ADV";
                                lcMerInsKey = "ADVANCEGROUPKEY";
                                break;
                        };


                        // The table and column names are concatenated, while the values stay
                        // bound. If lcSoftwareType matches no case, both names are empty, Oracle
                        // rejects the statement, and the catch rolls back the first UPDATE as
                        // well.
                        lcSqlStatement = "UPDATE " + lcMerFileName + " SET data_inserted = sysdate, username = :USERNAME WHERE " + lcMerInsKey + " = :GROUPID ";
                        // The same array bind count is kept, so this statement runs once per
                        // element with the repeated USERNAME and GROUPID values still on the
                        // command.
                        dbCommand.ArrayBindCount = lnBindCount;
                        dbCommand.CommandText = lcSqlStatement;
                        int lnExeTestOut = dbCommand.ExecuteNonQuery();
                    }

                    // Commits only after the sec_group_menus_roles update and, for firm "301", the
                    // MER update have both succeeded.
                    dbTransaction.Commit();
                }
                else
                {

                    if (UserAction == "DUP")
                    {
                        int lnExeFA = 0;
                        lcSqlStatement = string.Empty;
                        // Counts the target group's existing permission rows for the current firm,
                        // using scalar (non-array) parameters.
                        lcSqlStatement = "select count(1) from sec_group_menus_roles where group_id = :GROUPID and firmname = :FIRMNAME";

                        OracleParameter GroupIdParam = new OracleParameter("GROUPID", OracleDbType.Varchar2, ParameterDirection.Input);
                        OracleParameter FirmParam = new OracleParameter("FIRMNAME", OracleDbType.Varchar2, ParameterDirection.Input);
                        GroupIdParam.Value = lcGroupID;
                        FirmParam.Value = CurrUserObj.FirmNumber;
                        dbCommand.Parameters.Add(GroupIdParam);
                        dbCommand.Parameters.Add(FirmParam);

                        dbCommand.CommandText = lcSqlStatement;
                        lnExeFA = 0;
                        lnExeFA = Convert.ToInt32(dbCommand.ExecuteScalar());


                        // The copy is allowed only when the group has no rows yet; otherwise the
                        // else branch throws.
                        if (lnExeFA == 0)
                        {
                            lcSqlStatement = string.Empty;
                            lcSqlStatement = "DELETE FROM sec_group_menus_roles WHERE group_id = :GROUPID AND firmname = :FIRMNAME";
                            // The DELETE is wrapped in an anonymous PL/SQL block and reuses the
                            // GROUPID and FIRMNAME parameters bound for the count.
                            lcSqlStatement = "BEGIN " + lcSqlStatement + "; END; ";
                            dbCommand.CommandText = lcSqlStatement;
                            // A bind count of 1 makes the block execute once with the scalar
                            // parameter values.
                            dbCommand.ArrayBindCount = Convert.ToInt32(1);
                            int lnExeFB = dbCommand.ExecuteNonQuery();


                            if (CurrUserObj.FirmNumber == "301")
                            {
                                lcSqlStatement = string.Empty;
                                // For firm "301", MER_FO rows are matched by the literal group
                                // name 'FINACCGROUPKEY' together with the bound group id and firm.
                                lcSqlStatement = "DELETE FROM MER_FO WHERE GRPNAME = 'FINACCGROUPKEY' AND PKEY = :GROUPID AND FIRMNAME = :FIRMNAME";
                                lcSqlStatement = "BEGIN " + lcSqlStatement + "; END; ";
                                dbCommand.CommandText = lcSqlStatement;
                                dbCommand.ArrayBindCount = Convert.ToInt32(1);
                                dbCommand.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // Thrown inside the try, so the catch rolls back and the caller
                            // receives "Group Already exists..." as the result string.
                            throw new Exception("Group Already exists...");
                        }

                        dbTransaction.Commit();


                    }
                }


                // CommandText is non-empty only when an ADD, EDIT or DUP branch ran without
                // throwing, so only then is the success message chosen.
                if (!string.IsNullOrEmpty(dbCommand.CommandText))
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                    if (UserAction == "DUP")
                    {
                        lcRetVal = "Copy of User Permissions " + lcGroupName + ". Successful";
                    }
                    else
                    {
                        lcRetVal = "Update User Permissions " + lcGroupName + ". Successful";
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the error, undoes every statement issued on the transaction, and returns
                // the exception text instead of rethrowing it.
                writeProgresFile("Going to Exception Handling Area.!" + ex.Message);
                dbTransaction.Rollback();
                lcRetVal = ex.Message;
            }
            finally
            {
                // Runs on every path, whether the transaction was committed or rolled back.
                dbTransaction.Dispose();
            }

            return lcRetVal;
        }
    }
}
