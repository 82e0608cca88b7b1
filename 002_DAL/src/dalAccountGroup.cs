/*
 * Reads and maintains account-group records for the current user's firm in an Oracle database,
 * with each query's schema name built from the firm number as FirmNumber followed by _SETUP. The
 * constructor picks the database connection from the user object, and every method builds a
 * command on that connection, runs it and disposes it in a finally block. The read methods return
 * a DataSet, and ref-cursor parameters are added by DBHelper for the query strings it assembles.
 * The two write methods catch any exception and return its message, and they return null when the
 * command succeeds.
 */
using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using Model;

namespace DAL
{
    public class dalAccountGroup
    {
        /// <summary>
        /// Database handle chosen for the current user; the constructor sets it and every method
        /// here uses it.
        /// </summary>
        Database Conn;
        /// <summary>
        /// Backing field for CurrUserObj, whose FirmNumber is put into schema names, parameters and
        /// stored-procedure inputs.
        /// </summary>
        modUser _CurrUserObj;
        //**************************************************
        // constructor
        //**************************************************

        public dalAccountGroup(modUser vCurrUserObj)
        {
            // The user must be stored before the next line, because DBHelper.GetDatabase receives
            // it to choose the connection.
            CurrUserObj = vCurrUserObj;
            Conn = DBHelper.GetDatabase(CurrUserObj);
        }

        //**************************************************
        // property
        //**************************************************		
        private Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }

        /// <summary>
        /// Oracle commands bind parameters by position unless BindByName is set, so this makes the
        /// :name placeholders in the SQL match the parameters by name; commands of any other
        /// provider are left unchanged.
        /// </summary>
        private static void UseBindByName(DbCommand cmd)
        {
            OracleCommand oraCmd = cmd as OracleCommand;
            if (oraCmd != null) oraCmd.BindByName = true;
        }

        //******************************************************
        // Get the detail of account groups
        //******************************************************

        public DataSet GetAccountGroupDetail(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet DSet = new DataSet();
            DbCommand dcmd = null;
            Count = 0;
            string strqry = string.Empty;

            try
            {
                //**************************************------  Get all records ------ *****************************************
                if (AllRecords == true)
                {
                    // This branch reads every group in code order and adds a second query that
                    // counts the rows; both query strings are handed to QueryCreator together.
                    strqry = " SELECT FIRMNUMBER, ACCTGROUPCODE,ACCTGROUPNAME,ACCTGROUPITRAKNAME,ACCTGROUPFILENAME  ";
                    strqry += " , ACCTGROUPTYPE,SHOWFORLOGIN , ' '";
                    strqry = strqry + " FROM " + CurrUserObj.FirmNumber + "_SETUP.ACCOUNTGROUPMASTER ORDER BY ACCTGROUPCODE ASC";
                    string[] strLQry = { strqry, "Select Count(*) as CNT from " + CurrUserObj.FirmNumber + "_SETUP.ACCOUNTGROUPMASTER" };
                    strqry = DBHelper.QueryCreator(strLQry);
                }
                else
                {
                    strqry = " SELECT FIRMNUMBER, ACCTGROUPCODE,ACCTGROUPNAME,ACCTGROUPITRAKNAME,ACCTGROUPFILENAME  ";
                    strqry += " , ACCTGROUPTYPE,SHOWFORLOGIN , ' '";
                    // A null RecordNum takes the filtered list path below, and a number selects
                    // exactly one row by its position.
                    if (RecordNum == null)
                    {
                        strqry = strqry + " FROM " + CurrUserObj.FirmNumber + "_SETUP.ACCOUNTGROUPMASTER a";
                        if (AllRecords == false) { strqry += " WHERE a.ACCTGROUPCODE = 'Hello'"; }
                        strqry += " ORDER BY ACCTGROUPCODE ASC";
                        string[] strLQry = { strqry, "Select Count(*) as CNT from " + CurrUserObj.FirmNumber + "_SETUP.ACCOUNTGROUPMASTER" };
                        strqry = DBHelper.QueryCreator(strLQry);
                    }
                    else
                    {
                        // The innermost select lists ROWIDs ordered by ACCTGROUPCODE, the middle
                        // one numbers them with ROWNUM, and the outer one keeps the row whose
                        // number equals RecordNum. Because ROWNUM starts at 1, a RecordNum of 3
                        // returns the third group in ascending code order. A number below 1 or
                        // above the row count returns no row. This single query is not passed
                        // through QueryCreator.
                        strqry = strqry + " FROM " + CurrUserObj.FirmNumber + "_SETUP.ACCOUNTGROUPMASTER WHERE ROWID = (SELECT RID FROM (SELECT RID, ROWNUM RN FROM (SELECT ROWID RID FROM "
                            + CurrUserObj.FirmNumber + "_SETUP.ACCOUNTGROUPMASTER ORDER BY ACCTGROUPCODE ASC)) WHERE RN =" + RecordNum + ")";
                    }
                }
                dcmd = Conn.GetSqlStringCommand(strqry);
                // The cursor parameters "cur" and "refcur" are added whichever branch built the
                // SQL.
                DBHelper.AddCursor(ref dcmd, "cur");
                DBHelper.AddCursor(ref dcmd, "refcur");
                // When the count query is used, its result comes back inside the DataSet next to
                // the rows rather than through Count.
                DSet = Conn.ExecuteDataSet(dcmd);

            }
            finally
            {
                if (dcmd != null) dcmd.Dispose();
            }

            return DSet;
        }


        //-------------------------------------------------------------------------
        // Function to get Account Type from LOOK UP
        //-------------------------------------------------------------------------

        public DataSet GetAccountTypeLookup()
        {
            DataSet DSet = new DataSet();
            DbCommand dcmd = null;
            string strsql = string.Empty;
            string strqry = string.Empty;
            string StrQuery = string.Empty;
            try
            {
                // The blank VALUE/DISPLAY row is a separate first query, placed ahead of the
                // lookup rows, which are sorted by VALUE.
                strsql = "SELECT ' ' VALUE, ' ' DISPLAY FROM DUAL";
                strqry += "SELECT ACCTGROUPTYPECODE VALUE, DESCRIPTION DISPLAY FROM " + CurrUserObj.FirmNumber + "_SETUP.ACCTGROUPTYPELOOKUP ORDER BY VALUE";
                

                string[] strLQry = { strsql, strqry };
                StrQuery = DBHelper.QueryCreator(strLQry);


                dcmd = Conn.GetSqlStringCommand(StrQuery);
                // Two cursors are added, one for each of the two query strings passed to
                // QueryCreator above.
                DBHelper.AddCursor(ref dcmd, "cur");
                DBHelper.AddCursor(ref dcmd, "refcur");
                DSet = Conn.ExecuteDataSet(dcmd);
            }
            finally
            {
                if (dcmd != null)
                {
                    dcmd.Dispose();
                }
            }
            return DSet;

        }



        //-------------------------------------------------------------------------
        // function to check group code
        //-------------------------------------------------------------------------

        public DataSet CheckGroupCode(string _ActGroupCode)
        {
            DataSet DSet = new DataSet();
            DbCommand dcmd = null;
            string strqry = string.Empty;
            string StrQuery = string.Empty;
            try
            {
                //-- select statment to check for details inside Group Master
                strqry = "SELECT a.ACCTGROUPCODE ACTGROUPCODE";
                strqry += ",ACCTGROUPNAME ACTGROUPNAME  ";
                // The first branch looks for the code among this firm's group codes, and its
                // column aliases ACTGROUPCODE and ACTGROUPNAME name the columns of the whole
                // union.
                strqry = strqry + "FROM " + CurrUserObj.FirmNumber + "_SETUP.ACCOUNTGROUPMASTER";
                strqry += " a ";
                strqry += "WHERE ";
                strqry = strqry + "FIRMNUMBER = " + CurrUserObj.FirmNumber + "  ";
                strqry += "AND ";
                strqry = strqry + "ACCTGROUPCODE = :grpCode1 ";
                //-- union with select statment to check for details inside Account Type Lookup
                strqry += "UNION ";
                // The second branch matches the code against account-type codes, returning the
                // code in the first column and the description in the second.
                strqry += "SELECT ACCTGROUPTYPECODE     , DESCRIPTION ";
                strqry = strqry + "FROM " + CurrUserObj.FirmNumber + "_SETUP.ACCTGROUPTYPELOOKUP ";
                strqry = strqry + "WHERE ACCTGROUPTYPECODE = :grpCode2 ";
                //-- union with second select statment on Account Type Lookup
                strqry += "UNION ";
                // The third branch matches the same type code but swaps the columns, so the
                // description lands in ACTGROUPCODE. UNION drops duplicate rows across the three
                // branches.
                strqry += "SELECT DESCRIPTION     , ACCTGROUPTYPECODE ";
                strqry = strqry + "FROM " + CurrUserObj.FirmNumber + "_SETUP.ACCTGROUPTYPELOOKUP ";
                strqry = strqry + "WHERE ACCTGROUPTYPECODE = :grpCode3 ";

                string[] strLQry = { strqry };
                StrQuery = DBHelper.QueryCreator(strLQry);


                dcmd = Conn.GetSqlStringCommand(StrQuery);
                // The three placeholders get the same value, and by-name binding ties each one to
                // its own parameter.
                UseBindByName(dcmd);
                DBHelper.AddCursor(ref dcmd, "cur");
                Conn.AddInParameter(dcmd, "grpCode1", DbType.String, _ActGroupCode);
                Conn.AddInParameter(dcmd, "grpCode2", DbType.String, _ActGroupCode);
                Conn.AddInParameter(dcmd, "grpCode3", DbType.String, _ActGroupCode);

                // Any returned row means the code already appears as a group code or as an
                // account-type code, and an empty table means it appears in neither.
                DSet = Conn.ExecuteDataSet(dcmd);
            }
            finally
            {
                if (dcmd != null)
                {
                    dcmd.Dispose();
                }
            }
            return DSet;

        }

        //-------------------------------------------------------------------------
        // function to search account groups
        //-------------------------------------------------------------------------

        public DataSet GetActGrpSearch()
        {
            DataSet DSet = new DataSet();
            DbCommand dcmd = null;
            string strqry = string.Empty;
            string StrQuery = string.Empty;
            try
            {
                // Returns every group of the firm's master table, unsorted, through a single
                // cursor.
                strqry = "SELECT ACCTGROUPCODE ";
                strqry = strqry + ", ACCTGROUPNAME ";
                strqry = strqry + ", ACCTGROUPITRAKNAME ";
                strqry = strqry + ", ACCTGROUPFILENAME ";
                strqry = strqry + ", ACCTGROUPTYPE, SHOWFORLOGIN ";
                strqry = strqry + "FROM " + CurrUserObj.FirmNumber + "_SETUP.";
                strqry = strqry + "ACCOUNTGROUPMASTER";

                string[] strLQry = { strqry };
                StrQuery = DBHelper.QueryCreator(strLQry);

                dcmd = Conn.GetSqlStringCommand(StrQuery);
                DBHelper.AddCursor(ref dcmd, "cur");
                DSet = Conn.ExecuteDataSet(dcmd);
            }
            finally
            {
                if (dcmd != null) dcmd.Dispose();
            }

            return DSet;

        }

        //******************************************************
        //To save or delete AccountGroup Master data
        //******************************************************

        public string GetAccountGroupMaster(getAccountGroup vExchParam, string UserAction)
        {
            string result = null;
            DbCommand cmd = null;

            try
            {
                string OptionHistoryOldValue = "";
                // UserAction is turned into a label: "Insert" gives New, "Modify" gives Modify,
                // and any other value gives Delete.
                OptionHistoryOldValue = "MainAcctGrpCode = '" + (UserAction == "Insert" ? "New": UserAction == "Modify"? "Modify" : "Delete") + "'" +
                                         ", SubGroupAccount = '" + vExchParam.ActGroupCode;
                string tmpOpModuleName = "B.MAINTENANCE";
                int tmpOpModuleId = 26;
                // The option-history call runs before the stored procedure, so a later procedure
                // failure does not stop it. If this call throws, the procedure is not run and the
                // message of its exception is returned.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(tmpOpModuleName, OptionHistoryOldValue
                                       , tmpOpModuleId, "", "", "", 0, true);

                if (UserAction == "Insert" || UserAction == "Modify")
                {
                    // Insert and Modify share one stored procedure, which gets the firm number,
                    // the group code, the name, the main level group type, the level number and
                    // the ICU account flag.
                    cmd = Conn.GetStoredProcCommand("STRD_ACTGROUP_INS_UPD.stp_actgrp_ins_update");
                    Conn.AddInParameter(cmd, "iFIRM_NO", DbType.String, CurrUserObj.FirmNumber);
                    Conn.AddInParameter(cmd, "iACT_GROUP_CODE", DbType.String, vExchParam.ActGroupCode);
                    Conn.AddInParameter(cmd, "iACT_GROUP_NAME", DbType.String, vExchParam.ActGroupName);
                    Conn.AddInParameter(cmd, "iMAIN_LEVEL_GROUP_TYPE", DbType.String, vExchParam.MainLevelGroupType);
                    Conn.AddInParameter(cmd, "iLEVEL_NO", DbType.Int16, vExchParam.lnLevelno);
                    Conn.AddInParameter(cmd, "iICU_ACCT", DbType.String, vExchParam.icuact);
                }
                else if (UserAction == "Delete")
                {
                    // Delete passes only the firm number and the group code.
                    cmd = Conn.GetStoredProcCommand("STRD_ACTGROUP_INS_UPD.stp_actgrpdelete");
                    Conn.AddInParameter(cmd, "iFIRM_NO", DbType.String, CurrUserObj.FirmNumber);
                    Conn.AddInParameter(cmd, "iACT_GROUP_CODE", DbType.String, vExchParam.ActGroupCode);
                }
                Conn.ExecuteNonQuery(cmd);
            }
            catch (Exception exp)
            {
                // Errors are returned as text rather than thrown, so callers must treat a non-null
                // result as a failure.
                result = exp.Message;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return result;
        }

        public string GetGroupCodeUpdate(getAccountGroup vActGrpParam, string UserAction)
        {
            string result = null;
            string strQuery = string.Empty;
            DbCommand cmd = null;
            try
            {
                // Renames a group: the row whose code equals vActGrpParam.code gets ActGroupCode
                // as its new code and the current firm number. The table name has no schema
                // prefix, so Oracle resolves it in the connection's default schema.
                strQuery = " UPDATE ACCOUNTGROUPMASTER SET ACCTGROUPCODE  = :newGroupCode";
                strQuery = strQuery + ",FIRMNUMBER=:firmNumber";
                strQuery = strQuery + " WHERE ACCTGROUPCODE=:oldGroupCode";

                cmd = Conn.GetSqlStringCommand(Convert.ToString(strQuery));
                // The placeholders appear in the order new code, firm number, old code, and
                // by-name binding makes them match the parameters regardless of that order.
                UseBindByName(cmd);
                Conn.AddInParameter(cmd, "newGroupCode", DbType.String, vActGrpParam.ActGroupCode);
                Conn.AddInParameter(cmd, "firmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                Conn.AddInParameter(cmd, "oldGroupCode", DbType.String, vActGrpParam.code);
                int rowsAffected = Conn.ExecuteNonQuery(cmd);
            }
            catch (Exception exp)
            {
                // Failures come back as the exception message, and success returns null.
                result = exp.Message;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return result;
        }
    }

}
