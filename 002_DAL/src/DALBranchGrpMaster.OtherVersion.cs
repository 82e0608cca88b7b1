/*
 * Reads and writes branch-to-group assignments in syac_bookbranch for the current user's firm,
 * through the Enterprise Library Database that DBHelper gives the constructor. getBranchGrpMaster
 * returns the firm's group list from qrysh_getEltalioGroup for "MASTER", or an empty table with
 * the column layout for "DELETE". InsertBrGroup and DelBranchGrp choose SQL text from an option
 * name and an action code, bind the parameters that text names, and run it. The command and
 * dataset are instance fields, so two overlapping calls on one instance would overwrite each
 * other's command. Errors confirmed by ErrorHelper.HasError make reads return null and writes
 * rethrow with the filtered message.
 */
using System.Data.Common;
using System;
using System.Data;
using Model;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class DALBranchGrpMaster
    {
        # region Basic
        modUser modusr;
        Database Db;
        /// <summary>
        /// Set to null at the start of every method and disposed in every finally, so it only ever
        /// holds the command of the call in progress.
        /// </summary>
        DbCommand Dc = null;
        DataSet gData = null;
        #endregion

        /// <summary>
        /// The database is chosen once per instance from the user, and the same user object
        /// supplies FirmNumber for every firm filter below.
        /// </summary>
        public DALBranchGrpMaster(modUser currUser)
        {
            modusr = currUser;
            Db = DBHelper.GetDatabase(modusr);

        }
        /// <summary>
        /// For any OptionName other than "MASTER" or "DELETE" the SQL text stays empty and is still
        /// handed to GetSqlStringCommand.
        /// </summary>
        public DataTable getBranchGrpMaster(string OptionName, out string lcResult)
        {
            Dc = null;
            string Sql = string.Empty;
            gData = new DataSet();
            DataTable ldt = new DataTable();
            lcResult = string.Empty;
            try
            {
                if (OptionName == "MASTER")
                {
                    Sql = "SELECT DISTINCT nMainGrpCode,cMainGrpCode,cMainGrpName,cEltalioBrCode,cBrDescp,cAdminCode,cAdminName,ccreateid,cmodifyid,dcreatetime,dmodifytime FROM qrysh_getEltalioGroup";
                    Sql = Sql + " WHERE cFirmNumber = @cFirmNumber ORDER BY cMainGrpCode";
                }
                else
                {
                    if (OptionName == "DELETE")
                    {
                        // WHERE 1=2 matches no row, so the caller gets the view's columns with
                        // zero rows.
                        Sql = "SELECT cEltalioBrCode,cBrDescp,ccreateid,ccreateip,cmodifyid,cmodifyip,dcreatetime,dmodifytime FROM qrysh_getEltalioGroup WHERE 1=2";
                    }
                }
                Dc = Db.GetSqlStringCommand(Sql);
                // Only the MASTER text contains @cFirmNumber, so the firm parameter is bound only
                // for that option.
                if (OptionName == "MASTER")
                    Db.AddInParameter(Dc, "@cFirmNumber", DbType.String, modusr.FirmNumber);
                gData = Db.ExecuteDataSet(Dc);
            }
            catch (Exception ex)
            {
                lcResult = ex.Message;
                // When HasError confirms an error, null is returned and lcResult holds the
                // filtered message; otherwise execution continues to the return below.
                if (ErrorHelper.HasError(lcResult, out lcResult))
                {
                    return null;
                }
            }
            finally
            {
                if (Dc != null) Dc.Dispose();
            }

            return gData.Tables[0];

        }


        /// <summary>
        /// Action "A" with MASTER inserts a row and "A" with DELETE deletes every row of the
        /// branch. Action "M" with MASTER updates the group and firm of the branch, and "M" with
        /// DELETE deletes the row matching both branch and group. Any other pair leaves the SQL
        /// empty.
        /// </summary>
        public string InsertBrGroup(string tcEltalioBrCode, string tcAdminGrpCode, string OptionName, string tcAction)
        {
            try
            {
                #region Log History

                // The action label is INSERT for "A", MODIFY for "M" and DELETE for anything else;
                // branch "B01" with action "M" logs "DELETE - Branch Code = B01 MODIFY" under
                // option code 2314.
                if (OptionName == "DELETE")
                {
                    Int16 optioncode = 2314;
                    dalLDClassLibrary loDallib = new dalLDClassLibrary(modusr);
                    loDallib.OptionHistory("Admin", "DELETE - Branch Code = " + tcEltalioBrCode + " " + (tcAction == "A" ? "INSERT" : (tcAction == "M" ? "MODIFY" : "DELETE")), optioncode, "V", string.Empty, string.Empty, 0, true);
                }
                #endregion

                Dc = null;

                string Sql = string.Empty;

                if (tcAction == "A")
                {
                    if (OptionName == "MASTER")
                    {
                        // An empty code becomes the four-letter text NULL, which is later bound as
                        // a string parameter, not as a database null.
                        tcEltalioBrCode = tcEltalioBrCode == "" ? "NULL" : tcEltalioBrCode;
                        tcAdminGrpCode = tcAdminGrpCode == "" ? "NULL" : tcAdminGrpCode;

                        string tcOptionfunctionality = "Book Branch Code = " + tcEltalioBrCode + " Group Code= " + tcAdminGrpCode + "NULL" + (tcAction == "A" ? "INSERT" : (tcAction == "M" ? "MODIFY" : "DELETE"));
                        Int16 optioncode = 1955;
                        dalLDClassLibrary loDallib = new dalLDClassLibrary(modusr);
                        // The history entry under option code 1955 is written before the insert
                        // runs, so a failed insert still leaves a log entry.
                        loDallib.OptionHistory("Admin", tcOptionfunctionality, optioncode, "V", string.Empty, string.Empty, 0, true);

                        Sql = "INSERT INTO syac_bookbranch(cFirmNumber,cctclbranchcode,cagrpcode)";
                        string Sql1 = Sql;
                        Sql = Sql1 + " VALUES (@cFirmNumber,@cctclbranchcode,@cagrpcode)";
                    }
                    else
                    {
                        if (OptionName == "DELETE")
                        {
                            Sql = "Delete From syac_bookbranch WHERE cctclbranchcode=@cctclbranchcode";
                        }
                    }
                }
                else
                {
                    if (tcAction == "M")
                    {
                        if (OptionName == "MASTER")
                        {
                            tcEltalioBrCode = tcEltalioBrCode == "" ? "NULL" : tcEltalioBrCode;
                            tcAdminGrpCode = tcAdminGrpCode == "" ? "NULL" : tcAdminGrpCode;

                            Sql = "UPDATE syac_bookbranch SET cagrpcode=@cagrpcode,";
                            Sql = Sql + " cFirmNumber=@cFirmNumber";
                            Sql = Sql + " WHERE cctclbranchcode=@cctclbranchcode";
                        }
                        else
                        {
                            if (OptionName == "DELETE")
                            {
                                Sql = "Delete From syac_bookbranch";
                                Sql = Sql + " WHERE cctclbranchcode=@cctclbranchcode";
                                Sql = Sql + " AND cagrpcode=@cagrpcode";
                            }
                        }
                    }
                }

                Dc = Db.GetSqlStringCommand(Sql);
                // Each parameter is bound only when its name appears in the chosen SQL text, so
                // every statement gets just the parameters it uses and empty text gets none.
                if (Sql.Contains("@cFirmNumber"))
                    Db.AddInParameter(Dc, "@cFirmNumber", DbType.String, modusr.FirmNumber);
                if (Sql.Contains("@cctclbranchcode"))
                    Db.AddInParameter(Dc, "@cctclbranchcode", DbType.String, tcEltalioBrCode);
                if (Sql.Contains("@cagrpcode"))
                    Db.AddInParameter(Dc, "@cagrpcode", DbType.String, tcAdminGrpCode);
                Db.ExecuteNonQuery(Dc);
            }
            catch (Exception ex)
            {
                string lcResult = ex.Message;
                // Errors that HasError does not confirm are swallowed, and the method still
                // returns "SUCCESS".
                if (ErrorHelper.HasError(lcResult, out lcResult))
                {
                    throw new Exception(lcResult);
                }
            }
            finally
            {
                if (Dc != null) Dc.Dispose();
            }

            return "SUCCESS";
        }

        /// <summary>
        /// MASTER deletes the branch's rows only within the user's firm, while DELETE removes the
        /// branch's rows for every firm; the branch parameter is bound in both cases.
        /// </summary>
        public string DelBranchGrp(string tcEltalioBrCode, string OptionName)
        {

            try
            {
                Dc = null;
                string Sql = string.Empty;
                if (OptionName == "MASTER")
                {
                    Sql = "Delete from syac_bookbranch WHERE cFirmNumber=@cFirmNumber";
                    Sql = Sql + " and cctclbranchcode=@cctclbranchcode";
                }
                else
                {
                    if (OptionName == "DELETE")
                    {
                        Sql = "Delete From syac_bookbranch WHERE cctclbranchcode=@cctclbranchcode";
                    }
                }
                Dc = Db.GetSqlStringCommand(Sql);
                if (OptionName == "MASTER")
                    Db.AddInParameter(Dc, "@cFirmNumber", DbType.String, modusr.FirmNumber);
                Db.AddInParameter(Dc, "@cctclbranchcode", DbType.String, tcEltalioBrCode);
                Db.ExecuteNonQuery(Dc);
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
                if (Dc != null) Dc.Dispose();
            }
            return "SUCCESS";
        }
    }
}
