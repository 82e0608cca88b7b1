/*
 * Maintains branch-group assignments in Risk12.BRANCH_GROUPMST (option "M") and the UpBlockDays
 * value of branches in NODE.NODEMST (option "B"), using colon-prefixed bind parameters on the
 * Database from DBHelper. getBranchGrpMaster lists assignments joined to their group names, or
 * lists branches. InsertBrGroup and DelBranchGrp choose a statement from the option and action,
 * bind its parameters as soon as the command exists, and execute it. Each method resets the shared
 * OPT_CMD; if no branch built a command, one is made from whatever SQL text is held, so an
 * unmatched option runs empty text. Errors confirmed by ErrorHelper.HasError give null from the
 * read and a rethrown exception from the writes.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
namespace DAL
{
    public class DALBranchGrpMaster : DalDispose
    {
        private Model.modUser currUser;
        /// <summary>
        /// Fixed per instance by the constructor from the user passed in; every statement below
        /// runs on it.
        /// </summary>
        private Database OPT_DB;

        public DALBranchGrpMaster(Model.modUser currUser)
        {
            this.currUser = currUser;
            OPT_DB = DBHelper.GetDatabase(currUser);
        }

        /// <summary>
        /// Shared by all three methods and reset to null at the start of each, so the null check
        /// before execution can tell whether a branch already built the command.
        /// </summary>
        DbCommand OPT_CMD = null;
        DataSet OPT_SET = null;

        /// <summary>
        /// Get Branch group master.
        /// </summary>
        /// <returns>Branch group master list.</returns>
        public DataTable getBranchGrpMaster(string OptionName, out string lcResult)
        {
            OPT_CMD = null;
            string lcSQLChk = string.Empty;
            OPT_SET = new DataSet();
            DataTable dt = new DataTable();
            lcResult = string.Empty;
            try
            {

                if (OptionName == "M")
                {
                    // A.AdminGroupCode = B.CODEPK joins each assignment to the DBFTABLEMST row of
                    // the same firm that carries the group name.
                    lcSQLChk = "Select ELTALIOBranch, BranchName, AdminGroupCode, AdminGroupName from Risk12.BRANCH_GROUPMST A , Risk12.DBFTABLEMST B Where A.FirmNumber = B.FirmNumber AND A.AdminGroupCode = B.CODEPK ";
                    // IN with a single bound value works as equality on the user's firm number.
                    lcSQLChk = lcSQLChk + " AND A.FirmNumber IN (:FirmNumber)";
                    OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                    OPT_DB.AddInParameter(OPT_CMD, "FirmNumber", DbType.String, currUser.FirmNumber);
                }
                else if (OptionName == "B")
                {
                    // The branch list has no filter or parameters, so every NODEMST row is
                    // returned.
                    lcSQLChk = " select cltBranch,cltBranchName  from NODE.NODEMST  ";
                }



                // For "M" the command already exists with its firm parameter; for "B" or an
                // unmatched option it is built here from the current text.
                if (OPT_CMD == null)
                    OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                OPT_SET = OPT_DB.ExecuteDataSet(OPT_CMD);


            }
            catch (Exception ex)
            {
                lcResult = ex.Message;
                // When HasError confirms the error, null is returned and lcResult holds the
                // filtered message; otherwise control reaches the table return below.
                if (ErrorHelper.HasError(lcResult, out lcResult))
                {
                    return null;
                }
            }
            finally
            {
                if (OPT_CMD != null)
                    OPT_CMD.Dispose();
            }
            dt = OPT_SET.Tables[0];
            return dt;
        }



        /// <summary>
        /// This method used to insert branch group data.
        /// </summary>
        public string InsertBrGroup(string tcEltalioBrCode, string tcAdminGrpCode, string OptionName, string tcAction)
        {
            try
            {
                // Only option "B" is logged here, under option code 2314; action "Edit" gives
                // 'edit', "Delete" gives 'delete' and anything else 'Insert', so branch "B01" with
                // "Edit" logs "tcEltalioBrCode = 'B01' Type = 'edit'".
                if (OptionName == "B")
                {
                    string cvar = "tcEltalioBrCode = " + "'" + tcEltalioBrCode + "'" + " " + "Type = " + (tcAction == "Edit" ? "'edit'" : tcAction == "Delete" ? "'delete'" : "'Insert'");
                    new dalLDClassLibrary(currUser).OptionHistory("InsertBranchGroup", cvar, 2314, "", "", "", 0, true, 1);
                }
                OPT_CMD = null;
                string lcSQLChk = string.Empty;

                // "Edit" with M inserts an assignment row, and "Edit" with B sets UpBlockDays to
                // 1. "Delete" with M removes the matching assignment, and "Delete" with B copies
                // GRPRISK back into UpBlockDays. Any other action leaves the SQL empty.
                if (tcAction == "Edit")
                {
                    if (OptionName == "M")
                    {
                        // An empty code becomes the text "em" before it is logged and bound, so
                        // the stored row holds "em" rather than an empty value.
                        tcEltalioBrCode = tcEltalioBrCode == "" ? "em" : tcEltalioBrCode;
                        tcAdminGrpCode = tcAdminGrpCode == "" ? "em" : tcAdminGrpCode;

                        // for Master
                        string cvar = "tcEltalioBrCode = " + "'" + tcEltalioBrCode + "'" + ", tcAdminGrpCode = " + "'" + tcAdminGrpCode + "em" + (tcAction == "Edit" ? "'edit'" : tcAction == "Delete" ? "'delete'" : "'Insert'");
                        // This second history entry, under option code 1955, is written before the
                        // insert runs.
                        new dalLDClassLibrary(currUser).OptionHistory("InsertBranchGroup", cvar, 1955, "", "", "", 0, true, 1);

                        lcSQLChk = " Insert into Risk12.BRANCH_GROUPMST (FirmNumber, ELTALIOBranch, AdminGroupCode) ";
                        lcSQLChk = lcSQLChk + " Values (:FirmNumber, :ELTALIOBranch, :AdminGroupCode) ";
                        OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                        OPT_DB.AddInParameter(OPT_CMD, "FirmNumber", DbType.String, currUser.FirmNumber);
                        OPT_DB.AddInParameter(OPT_CMD, "ELTALIOBranch", DbType.String, tcEltalioBrCode);
                        OPT_DB.AddInParameter(OPT_CMD, "AdminGroupCode", DbType.String, tcAdminGrpCode);
                    }
                    else if (OptionName == "B")
                    {
                        // for Branch 
                        lcSQLChk = " update NODE.NODEMST set UpBlockDays = 1 Where cltBranch IN (:cltBranch) ";
                        // IN with one bound value matches exactly the given branch.
                        OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                        OPT_DB.AddInParameter(OPT_CMD, "cltBranch", DbType.String, tcEltalioBrCode);
                    }
                }
                else if (tcAction == "Delete")
                {

                    if (OptionName == "M")
                    {
                        tcEltalioBrCode = tcEltalioBrCode == "" ? "em" : tcEltalioBrCode;
                        tcAdminGrpCode = tcAdminGrpCode == "" ? "em" : tcAdminGrpCode;
                        lcSQLChk = " Delete from Risk12.BRANCH_GROUPMST ";
                        lcSQLChk = lcSQLChk + " Where AdminGroupCode = :AdminGroupCode ";
                        lcSQLChk = lcSQLChk + " AND FirmNumber = :FirmNumber ";
                        lcSQLChk = lcSQLChk + " AND ELTALIOBranch = :ELTALIOBranch ";
                        OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                        OPT_DB.AddInParameter(OPT_CMD, "AdminGroupCode", DbType.String, tcAdminGrpCode);
                        OPT_DB.AddInParameter(OPT_CMD, "FirmNumber", DbType.String, currUser.FirmNumber);
                        OPT_DB.AddInParameter(OPT_CMD, "ELTALIOBranch", DbType.String, tcEltalioBrCode);
                    }
                    else if (OptionName == "B")
                    {
                        // GRPRISK is read from the same NODEMST row, and the update touches only
                        // the row whose branch and admin group both match.
                        lcSQLChk = " update NODE.NODEMST set UpBlockDays = GRPRISK ";
                        lcSQLChk = lcSQLChk + " Where cltBranch = :cltBranch ";
                        lcSQLChk = lcSQLChk + " AND AdminGroupCode = :AdminGroupCode ";
                        OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                        OPT_DB.AddInParameter(OPT_CMD, "cltBranch", DbType.String, tcEltalioBrCode);
                        OPT_DB.AddInParameter(OPT_CMD, "AdminGroupCode", DbType.String, tcAdminGrpCode);
                    }


                }

                if (OPT_CMD == null)
                    OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                // The affected-row count is not checked; success is reported as "Y" even when no
                // row matched.
                int i = OPT_DB.ExecuteNonQuery(OPT_CMD);
            }
            catch (Exception ex)
            {
                string lcResult = ex.Message;
                // Errors that HasError does not confirm are swallowed, and "Y" is still returned.
                if (ErrorHelper.HasError(lcResult, out lcResult))
                {
                    throw new Exception(lcResult);
                }
            }
            finally
            {
                if (OPT_CMD != null)
                    OPT_CMD.Dispose();
            }
            return "Y";
        }

        /// <summary>
        /// This method used to delete Branch group.
        /// </summary>
        public string DelBranchGrp(string tcEltalioBrCode, string OptionName)
        {
            try
            {
                // Unlike the "Delete" action of InsertBrGroup, both options here ignore the group:
                // M removes all of the branch's assignments in the firm, and B resets UpBlockDays
                // for the branch whatever its group.
                OPT_CMD = null;
                string lcSQLChk = string.Empty;
                if (OptionName == "M")
                {
                    // WHERE 1 = 1 lets each following condition be appended with AND.
                    lcSQLChk = " Delete from Risk12.BRANCH_GROUPMST A Where 1 = 1 ";
                    lcSQLChk = lcSQLChk + " AND A.FirmNumber IN (:FirmNumber)";
                    lcSQLChk = lcSQLChk + " AND A.ELTALIOBranch IN (:ELTALIOBranch)";
                    OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                    OPT_DB.AddInParameter(OPT_CMD, "FirmNumber", DbType.String, currUser.FirmNumber);
                    OPT_DB.AddInParameter(OPT_CMD, "ELTALIOBranch", DbType.String, tcEltalioBrCode);
                }
                else if (OptionName == "B")
                {
                    lcSQLChk = " update NODE.NODEMST set UpBlockDays = GRPRISK Where cltBranch IN (:cltBranch)";
                    OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                    OPT_DB.AddInParameter(OPT_CMD, "cltBranch", DbType.String, tcEltalioBrCode);
                }

                if (OPT_CMD == null)
                    OPT_CMD = OPT_DB.GetSqlStringCommand(lcSQLChk);
                int i = OPT_DB.ExecuteNonQuery(OPT_CMD);
            }
            catch (Exception ex)
            {
                string lcResult = ex.Message;
                if (ErrorHelper.HasError(lcResult, out lcResult))
                {
                    throw new Exception(lcResult);
                }
            }
            finally
            {
                if (OPT_CMD != null)
                    OPT_CMD.Dispose();
            }

            return "Y";
        }
    }
}
