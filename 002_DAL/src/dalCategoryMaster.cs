/*
 * Builds firm-scoped SELECT text for approved persons, categories and cheque-return codes. It also
 * writes rows to MapAppPerson, to TBL_CHQRETURNSMASTER and, through a stored procedure, to the
 * category master. Each instance is bound to one user object, and that user's FirmNumber limits
 * every query and write. The two InsertUpdate methods share one pattern on clsOra.gcConn: open a
 * transaction, count the matching rows, insert, update or delete according to UserAction (U,
 * AppEntry or D), then commit, or roll back and rethrow. The category write goes through the
 * Enterprise Library Database object instead, and it returns its error text rather than throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCategoryMaster
    {
        /// <summary>
        /// Backing field for CurrUserObj. Its FirmNumber is placed into every query string and
        /// bound as CFIRMNUMBER in every write below.
        /// </summary>
        Model.modUser mvarCurrUserObj;
        /// <summary>
        /// Enterprise Library database set in the constructor and fetched again in
        /// ExProcCategoryMast. Only the category stored-procedure call uses it.
        /// </summary>
        private Database db;
        private string DbProvider;
        /// <summary>
        /// Created fresh for each instance in the constructor. Its gcConn is the connection on
        /// which both InsertUpdate methods begin their transactions and create their commands.
        /// </summary>
        Ldcommon.ldclasslibrary clsOra = null;

        /// <summary>
        /// Sets the user first, because both DBHelper.GetDatabase and DBConnection.Initconnection
        /// read it through CurrUserObj.
        /// </summary>
        public dalCategoryMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            clsOra = new Ldcommon.ldclasslibrary();
            db = DBHelper.GetDatabase(CurrUserObj);
            // Passes this instance's clsOra to Initconnection. It is the same object whose gcConn
            // the transactional methods use later.
            string constr = DBConnection.Initconnection(CurrUserObj, clsOra, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return mvarCurrUserObj; }
            set { mvarCurrUserObj = value; }
        }

        /// <summary>
        /// Every bound value goes through here, so a null argument, such as a missing head name, is
        /// sent as DBNull.Value.
        /// </summary>
        private static void AddParam(Oracle.ManagedDataAccess.Client.OracleCommand cmd, string name, object value)
        {
            cmd.Parameters.Add(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Only returns SQL text; nothing is executed here. The firm number is pasted into the
        /// string between single quotes.
        /// </summary>
        public string getApprovedPerson()
        {
            string sQuery = string.Empty;
            // Both LEFT JOINs keep each Opt_Itsetup_His row even when no Opt_Itsetup or
            // MapAppPerson row matches. The description and provider id are aliased as Text and
            // Value.
            sQuery = "SELECT Noptiondescription Text, OIH.Noptionprovider Value FROM Opt_Itsetup_His OIH LEFT JOIN Opt_Itsetup OI ON OIH.Noptionprovider = OI.Noptionprovider";
            sQuery = sQuery + " LEFT JOIN MapAppPerson MAP ON OIH.Noptionprovider = MAP.NOPTIONPROVIDER WHERE Coptiontag = 'IT' AND OIH.CFIRMNUMBER ='" + CurrUserObj.FirmNumber + "'";
            // Logs through OptionHistory with fixed arguments before handing the text back to the
            // caller.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("BCLCUMMON", "Approved person query built", 2292, "", "", "", 0, true);
            return sQuery;
        }

        /// <summary>
        /// Returns, without running it, a query for all category columns of the current firm,
        /// ordered by ICCATEGORYCODE ascending.
        /// </summary>
        public string CategoryQuiry()
        {
            string sQuery = string.Empty;
            sQuery = "SELECT * FROM TBL_CATEGORYMASTER";
            sQuery = sQuery + " WHERE TBL_CATEGORYMASTER.CFIRMNUMBER ='" + CurrUserObj.FirmNumber + "' ";
            sQuery = sQuery + " ORDER BY ICCATEGORYCODE ASC";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("BCLCUMMON", "Category master query built", 1934, "", "", "", 0, true);
            return sQuery;
        }

        /// <summary>
        /// Returns query text for the current firm's cheque-return rows. Unlike the two query
        /// builders above, it makes no OptionHistory call.
        /// </summary>
        public string getChequeStatus()
        {
            string Squery = string.Empty;
            Squery = "SELECT ICCHQRETURNCODE,DEXECUTIONDATE,INSTATUS1,INSTATUS2,INSTATUS3,INSTATUS4,";
            Squery = Squery + " INDEFAULTSTATUS FROM TBL_CHQRETURNSMASTER";
            Squery = Squery + " WHERE TBL_CHQRETURNSMASTER.CFIRMNUMBER ='" + CurrUserObj.FirmNumber + "' ";
            return Squery;
        }

        /// <summary>
        /// Each call runs in one transaction on clsOra.gcConn. The row is keyed by firm number plus
        /// Noptionprovider. U inserts, AppEntry updates the four head columns, and D deletes. The
        /// method returns "SUCCESS" for U or AppEntry and "DELETED" for D, and it throws on
        /// failure.
        /// </summary>
        public string InsertUpdateAppPerson(int Noptionprovider, string Cregionhead, string Crmchead, string Cceohead, string Cstockhead, string UserAction)
        {
            string strResult = "FAILED";
            string Mysql = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleTransaction tnx = null;
            // The transaction is begun before the try block, so an error here is not caught by the
            // rollback handler below.
            tnx = clsOra.gcConn.BeginTransaction();
            Oracle.ManagedDataAccess.Client.OracleCommand checkCmd = clsOra.gcConn.CreateCommand();
            checkCmd.CommandType = CommandType.Text;
            checkCmd.Transaction = tnx;
            // Parameters are matched by their :NAME in the SQL, not by the order they are added,
            // so the AddParam calls can be reordered safely.
            checkCmd.BindByName = true;
            int ChkResult = 0;
            try
            {
                // Example: Noptionprovider 5 with UserAction "U" gives
                // "Start,Actionmode=5args=True". AppEntry gives "(none)", and any other action
                // gives "False".
                string sMsg = "Start,Actionmode=" + Noptionprovider + "args=" + ((UserAction == "U") ? "True" : ((UserAction == "AppEntry") ? "(none)" : "False"));
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BCLCUMMON", sMsg, 2292, "", "", "", 0, true);
                // Insert mode. The existence count must be 0, so a second insert for the same firm
                // and provider is refused.
                if (UserAction == "U")
                {
                    #region Check Option Id available or Not
                    Mysql = "";
                    Mysql = "SELECT count(0) FROM MapAppPerson WHERE CFIRMNUMBER =:CFIRMNUMBER";
                    Mysql = Mysql + " AND NOPTIONPROVIDER=:NOPTIONPROVIDER";
                    checkCmd.CommandText = Mysql;
                    // The command object is reused for each statement, so old parameters are
                    // cleared before new ones are bound.
                    checkCmd.Parameters.Clear();
                    AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                    AddParam(checkCmd, "NOPTIONPROVIDER", Noptionprovider);
                    ChkResult = 0;
                    ChkResult = Convert.ToInt32(checkCmd.ExecuteScalar());
                    if (ChkResult == 0)
                    {
                        Mysql = "";
                        Mysql = "INSERT INTO MapAppPerson";
                        Mysql = Mysql + "(CFIRMNUMBER,NOPTIONPROVIDER,CREGIONHEAD,";
                        Mysql = Mysql + "CRMCHEAD,CCEOHEAD,CSTOCKHEAD)";
                        Mysql = Mysql + " VALUES (";
                        Mysql = Mysql + ":CFIRMNUMBER,";
                        Mysql = Mysql + ":NOPTIONPROVIDER,";
                        Mysql = Mysql + ":CREGIONHEAD,";
                        Mysql = Mysql + ":CRMCHEAD,";
                        Mysql = Mysql + ":CCEOHEAD,";
                        Mysql = Mysql + ":CSTOCKHEAD";
                        Mysql = Mysql + ")";
                        checkCmd.CommandText = Mysql;
                        checkCmd.Parameters.Clear();
                        AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                        AddParam(checkCmd, "NOPTIONPROVIDER", Noptionprovider);
                        AddParam(checkCmd, "CREGIONHEAD", Cregionhead);
                        AddParam(checkCmd, "CRMCHEAD", Crmchead);
                        AddParam(checkCmd, "CCEOHEAD", Cceohead);
                        AddParam(checkCmd, "CSTOCKHEAD", Cstockhead);
                        int Result = checkCmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // This message does not start with "ORA". The catch block therefore rolls
                        // back and rethrows it unchanged for the caller to show.
                        throw new Exception("Record Already Exists");
                    }
                    #endregion
                }
                // Update mode. The count must be exactly 1, so both 0 and any larger count end in
                // "Record Not found".
                if (UserAction == "AppEntry")
                {
                    #region Check Option Id available or Not
                    Mysql = "";
                    Mysql = "SELECT count(0) FROM MapAppPerson WHERE CFIRMNUMBER =:CFIRMNUMBER";
                    Mysql = Mysql + " AND NOPTIONPROVIDER=:NOPTIONPROVIDER";
                    checkCmd.CommandText = Mysql;
                    checkCmd.Parameters.Clear();
                    AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                    AddParam(checkCmd, "NOPTIONPROVIDER", Noptionprovider);
                    ChkResult = 0;
                    ChkResult = Convert.ToInt32(checkCmd.ExecuteScalar());
                    if (ChkResult == 1)
                    {
                        Mysql = "";
                        Mysql = "UPDATE MapAppPerson SET ";
                        Mysql = Mysql + " CREGIONHEAD=:CREGIONHEAD,";
                        Mysql = Mysql + "CRMCHEAD=:CRMCHEAD,";
                        Mysql = Mysql + "CCEOHEAD=:CCEOHEAD,";
                        Mysql = Mysql + "CSTOCKHEAD=:CSTOCKHEAD";
                        Mysql = Mysql + " WHERE CFIRMNUMBER =:CFIRMNUMBER";
                        Mysql = Mysql + " AND NOPTIONPROVIDER=:NOPTIONPROVIDER";
                        checkCmd.CommandText = Mysql;
                        checkCmd.Parameters.Clear();
                        AddParam(checkCmd, "CREGIONHEAD", Cregionhead);
                        AddParam(checkCmd, "CRMCHEAD", Crmchead);
                        AddParam(checkCmd, "CCEOHEAD", Cceohead);
                        AddParam(checkCmd, "CSTOCKHEAD", Cstockhead);
                        AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                        AddParam(checkCmd, "NOPTIONPROVIDER", Noptionprovider);
                        int Result = checkCmd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("Record Not found");
                    }
                    #endregion
                }
                // Delete mode uses the same rule: it deletes only when exactly one row matches,
                // and otherwise it throws.
                if (UserAction == "D")
                {
                    #region Check Option Id available or Not
                    Mysql = "";
                    Mysql = "SELECT count(0) FROM MapAppPerson WHERE CFIRMNUMBER =:CFIRMNUMBER";
                    Mysql = Mysql + " AND NOPTIONPROVIDER=:NOPTIONPROVIDER";
                    checkCmd.CommandText = Mysql;
                    checkCmd.Parameters.Clear();
                    AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                    AddParam(checkCmd, "NOPTIONPROVIDER", Noptionprovider);
                    ChkResult = 0;
                    ChkResult = Convert.ToInt32(checkCmd.ExecuteScalar());
                    if (ChkResult == 1)
                    {
                        Mysql = "";
                        Mysql = "DELETE FROM MapAppPerson";
                        Mysql = Mysql + " WHERE CFIRMNUMBER =:CFIRMNUMBER";
                        Mysql = Mysql + " AND NOPTIONPROVIDER=:NOPTIONPROVIDER";
                        checkCmd.CommandText = Mysql;
                        checkCmd.Parameters.Clear();
                        AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                        AddParam(checkCmd, "NOPTIONPROVIDER", Noptionprovider);
                        int Result = checkCmd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("Record Not found");
                    }
                    #endregion
                }
                // Committing comes only after the chosen branch has succeeded. Any throw before
                // this point leaves the transaction to the rollback below.
                tnx.Commit();
                checkCmd.Dispose();
                checkCmd = null;
                // The result depends only on UserAction. D gives "DELETED", while U and AppEntry
                // give "SUCCESS".
                if (UserAction == "U" || UserAction == "AppEntry")
                    strResult = "SUCCESS";
                else
                    strResult = "DELETED";
            }
            catch (Exception ex)
            {
                // Rolls back both the count check and any partial write before the exception is
                // raised again.
                tnx.Rollback();
                // Oracle errors, whose messages begin with "ORA", are replaced by one generic
                // message. Other messages, such as "Record Not found", are rethrown as new
                // exceptions with the same text.
                if (ex.Message.StartsWith("ORA"))
                    throw new Exception("ERROR OCCURED WHILE UPDATING/DELETING APPROVED PERSON CONFIGURATION");
                else
                    throw new Exception(ex.Message);
            }
            return strResult;
        }

        /// <summary>
        /// Follows the same transaction, count and UserAction pattern as InsertUpdateAppPerson,
        /// keyed by firm number plus returncode. It adds a rule on INDEFAULTSTATUS: 1 is allowed
        /// only when no other row of the firm already has that value, and 0 is always allowed.
        /// </summary>
        public string InsertUpdateChqRetMaster(string returncode, string statusI, string statusII, string statusIII, string Finalstatus, int DefaultStatus, string UserAction)
        {
            string strResult = "FAILED";
            string Mysql = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleTransaction tnx = null;
            tnx = clsOra.gcConn.BeginTransaction();
            Oracle.ManagedDataAccess.Client.OracleCommand checkCmd = clsOra.gcConn.CreateCommand();
            checkCmd.CommandType = CommandType.Text;
            checkCmd.Transaction = tnx;
            checkCmd.BindByName = true;
            int ChkResult = 0;
            int ChkResultdefault = 0;
            try
            {
                // Example: returncode "R1" with UserAction "D" gives
                // "Start,Actionmode=R1args=False".
                string sMsg = "Start,Actionmode=" + returncode + "args=" + ((UserAction == "U") ? "True" : ((UserAction == "AppEntry") ? "(none)" : "False"));
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BCLCUMMON", sMsg, 2295, "", "", "", 0, true);
                if (UserAction == "U")
                {
                    #region Check Option Id available or Not
                    Mysql = "";
                    Mysql = "SELECT count(0) FROM TBL_CHQRETURNSMASTER WHERE CFIRMNUMBER =:CFIRMNUMBER";
                    Mysql = Mysql + " AND ICCHQRETURNCODE=:ICCHQRETURNCODE";
                    checkCmd.CommandText = Mysql;
                    checkCmd.Parameters.Clear();
                    AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                    AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                    ChkResult = 0;
                    ChkResult = Convert.ToInt32((checkCmd).ExecuteScalar());
                    // The code must be new to this firm before the default-status check runs.
                    // Otherwise "Record Already Exists" is thrown.
                    if (ChkResult == 0)
                    {
                        ChkResultdefault = 0;
                        Mysql = "";
                        // Counts the firm's rows that already have the requested default value.
                        // The new code cannot be among them, because the check above found none.
                        Mysql = "SELECT COUNT(0) FROM TBL_CHQRETURNSMASTER WHERE";
                        Mysql = Mysql + " INDEFAULTSTATUS=:INDEFAULTSTATUS AND CFIRMNUMBER =:CFIRMNUMBER";
                        checkCmd.CommandText = Mysql;
                        checkCmd.Parameters.Clear();
                        AddParam(checkCmd, "INDEFAULTSTATUS", DefaultStatus);
                        AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                        ChkResultdefault = Convert.ToInt32(checkCmd.ExecuteScalar());
                        // Example: if DefaultStatus is 1 and no row has 1, the row is inserted
                        // with DEXECUTIONDATE set by SYSDATE. If one row already has 1, the count
                        // is 1 and control falls to the else branch.
                        if (ChkResultdefault == 0 && DefaultStatus == 1)
                        {
                            Mysql = "";
                            Mysql = "INSERT INTO TBL_CHQRETURNSMASTER";
                            Mysql = Mysql + "(CFIRMNUMBER,ICCHQRETURNCODE,DEXECUTIONDATE,INSTATUS1,INSTATUS2,INSTATUS3,INSTATUS4,INDEFAULTSTATUS)";
                            Mysql = Mysql + " VALUES (";
                            Mysql = Mysql + ":CFIRMNUMBER,";
                            Mysql = Mysql + ":ICCHQRETURNCODE,";
                            Mysql = Mysql + "SYSDATE,";
                            Mysql = Mysql + ":INSTATUS1,";
                            Mysql = Mysql + ":INSTATUS2,";
                            Mysql = Mysql + ":INSTATUS3,";
                            Mysql = Mysql + ":INSTATUS4,";
                            Mysql = Mysql + ":INDEFAULTSTATUS";
                            Mysql = Mysql + ")";
                            checkCmd.CommandText = Mysql;
                            checkCmd.Parameters.Clear();
                            AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                            AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                            AddParam(checkCmd, "INSTATUS1", statusI);
                            AddParam(checkCmd, "INSTATUS2", statusII);
                            AddParam(checkCmd, "INSTATUS3", statusIII);
                            AddParam(checkCmd, "INSTATUS4", Finalstatus);
                            AddParam(checkCmd, "INDEFAULTSTATUS", DefaultStatus);
                            int Result = checkCmd.ExecuteNonQuery();
                        }
                        else
                        {
                            // A non-default row (0) is inserted whatever the count is. Any value
                            // other than 0 reaching here is refused, so a request for 1 or 2 ends
                            // in the throw below.
                            if (DefaultStatus == 0)
                            {
                                Mysql = "";
                                Mysql = "INSERT INTO TBL_CHQRETURNSMASTER";
                                Mysql = Mysql + "(CFIRMNUMBER,ICCHQRETURNCODE,DEXECUTIONDATE,INSTATUS1,INSTATUS2,INSTATUS3,INSTATUS4,INDEFAULTSTATUS)";
                                Mysql = Mysql + " VALUES (";
                                Mysql = Mysql + ":CFIRMNUMBER,";
                                Mysql = Mysql + ":ICCHQRETURNCODE,";
                                Mysql = Mysql + "SYSDATE,";
                                Mysql = Mysql + ":INSTATUS1,";
                                Mysql = Mysql + ":INSTATUS2,";
                                Mysql = Mysql + ":INSTATUS3,";
                                Mysql = Mysql + ":INSTATUS4,";
                                Mysql = Mysql + ":INDEFAULTSTATUS";
                                Mysql = Mysql + ")";
                                checkCmd.CommandText = Mysql;
                                checkCmd.Parameters.Clear();
                                AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                                AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                                AddParam(checkCmd, "INSTATUS1", statusI);
                                AddParam(checkCmd, "INSTATUS2", statusII);
                                AddParam(checkCmd, "INSTATUS3", statusIII);
                                AddParam(checkCmd, "INSTATUS4", Finalstatus);
                                AddParam(checkCmd, "INDEFAULTSTATUS", DefaultStatus);
                                int Result = checkCmd.ExecuteNonQuery();
                            }
                            else
                            {
                                // Thrown when a second default row is requested. The catch block
                                // rolls back the transaction and passes this text through
                                // unchanged.
                                throw new Exception("Record Already Default exist");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Record Already Exists");
                    }
                    #endregion
                }
                // Update mode. The row must exist exactly once. It rewrites the four status
                // columns and the default flag but leaves DEXECUTIONDATE untouched.
                if (UserAction == "AppEntry")
                {
                    #region Check Option Id available or Not
                    Mysql = "";
                    Mysql = "SELECT count(0) FROM TBL_CHQRETURNSMASTER WHERE CFIRMNUMBER =:CFIRMNUMBER";
                    Mysql = Mysql + " AND ICCHQRETURNCODE=:ICCHQRETURNCODE";
                    checkCmd.CommandText = Mysql;
                    checkCmd.Parameters.Clear();
                    AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                    AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                    ChkResult = 0;
                    ChkResult = Convert.ToInt32(checkCmd.ExecuteScalar());
                    if (ChkResult == 1)
                    {
                        ChkResultdefault = 0;
                        Mysql = "";
                        Mysql = "SELECT COUNT(0) FROM TBL_CHQRETURNSMASTER WHERE";
                        Mysql = Mysql + " INDEFAULTSTATUS=:INDEFAULTSTATUS AND CFIRMNUMBER =:CFIRMNUMBER";
                        // Excludes the row being edited, so re-saving the current default row with
                        // 1 counts 0 and is allowed.
                        Mysql = Mysql + " AND ICCHQRETURNCODE<>:ICCHQRETURNCODE";
                        checkCmd.CommandText = Mysql;
                        checkCmd.Parameters.Clear();
                        AddParam(checkCmd, "INDEFAULTSTATUS", DefaultStatus);
                        AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                        AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                        ChkResultdefault = Convert.ToInt32(checkCmd.ExecuteScalar());
                        // Same default rule as on insert: 1 needs no default on another row, 0
                        // always passes, and any other value throws "Record Already Default exist".
                        if (ChkResultdefault == 0 && DefaultStatus == 1)
                        {
                            Mysql = "";
                            Mysql = "UPDATE TBL_CHQRETURNSMASTER SET ";
                            Mysql = Mysql + " INSTATUS1=:INSTATUS1,";
                            Mysql = Mysql + "INSTATUS2=:INSTATUS2,";
                            Mysql = Mysql + "INSTATUS3=:INSTATUS3,";
                            Mysql = Mysql + "INSTATUS4=:INSTATUS4,";
                            Mysql = Mysql + "INDEFAULTSTATUS=:INDEFAULTSTATUS";
                            Mysql = Mysql + " WHERE CFIRMNUMBER =:CFIRMNUMBER";
                            Mysql = Mysql + " AND ICCHQRETURNCODE=:ICCHQRETURNCODE";
                            checkCmd.CommandText = Mysql;
                            checkCmd.Parameters.Clear();
                            AddParam(checkCmd, "INSTATUS1", statusI);
                            AddParam(checkCmd, "INSTATUS2", statusII);
                            AddParam(checkCmd, "INSTATUS3", statusIII);
                            AddParam(checkCmd, "INSTATUS4", Finalstatus);
                            AddParam(checkCmd, "INDEFAULTSTATUS", DefaultStatus);
                            AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                            AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                            int Result = checkCmd.ExecuteNonQuery();
                        }
                        else
                        {
                            if (DefaultStatus == 0)
                            {
                                Mysql = "";
                                Mysql = "UPDATE TBL_CHQRETURNSMASTER SET ";
                                Mysql = Mysql + " INSTATUS1=:INSTATUS1,";
                                Mysql = Mysql + "INSTATUS2=:INSTATUS2,";
                                Mysql = Mysql + "INSTATUS3=:INSTATUS3,";
                                Mysql = Mysql + "INSTATUS4=:INSTATUS4,";
                                Mysql = Mysql + "INDEFAULTSTATUS=:INDEFAULTSTATUS";
                                Mysql = Mysql + " WHERE CFIRMNUMBER =:CFIRMNUMBER";
                                Mysql = Mysql + " AND ICCHQRETURNCODE=:ICCHQRETURNCODE";
                                checkCmd.CommandText = Mysql;
                                checkCmd.Parameters.Clear();
                                AddParam(checkCmd, "INSTATUS1", statusI);
                                AddParam(checkCmd, "INSTATUS2", statusII);
                                AddParam(checkCmd, "INSTATUS3", statusIII);
                                AddParam(checkCmd, "INSTATUS4", Finalstatus);
                                AddParam(checkCmd, "INDEFAULTSTATUS", DefaultStatus);
                                AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                                AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                                int Result = checkCmd.ExecuteNonQuery();
                            }
                            else
                            {
                                throw new Exception("Record Already Default exist");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Record Not found");
                    }
                    #endregion
                }
                // Deletes only when exactly one row matches, with no check on whether the row
                // being removed is the default.
                if (UserAction == "D")
                {
                    #region Check Option Id available or Not
                    Mysql = "";
                    Mysql = "SELECT count(0) FROM TBL_CHQRETURNSMASTER WHERE CFIRMNUMBER =:CFIRMNUMBER";
                    Mysql = Mysql + " AND ICCHQRETURNCODE=:ICCHQRETURNCODE";
                    checkCmd.CommandText = Mysql;
                    checkCmd.Parameters.Clear();
                    AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                    AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                    ChkResult = 0;
                    ChkResult = Convert.ToInt32(checkCmd.ExecuteScalar());
                    if (ChkResult == 1)
                    {
                        Mysql = "";
                        Mysql = "DELETE FROM TBL_CHQRETURNSMASTER";
                        Mysql = Mysql + " WHERE CFIRMNUMBER =:CFIRMNUMBER";
                        Mysql = Mysql + " AND ICCHQRETURNCODE=:ICCHQRETURNCODE";
                        checkCmd.CommandText = Mysql;
                        checkCmd.Parameters.Clear();
                        AddParam(checkCmd, "CFIRMNUMBER", CurrUserObj.FirmNumber);
                        AddParam(checkCmd, "ICCHQRETURNCODE", returncode);
                        int Result = checkCmd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("Record Not found");
                    }
                    #endregion
                }
                // Both the count queries and the write commit together. Any exception before this
                // point is rolled back in the catch block.
                tnx.Commit();
                checkCmd.Dispose();
                checkCmd = null;
                if (UserAction == "U" || UserAction == "AppEntry")
                    strResult = "SUCCESS";
                else
                    strResult = "DELETED";
            }
            catch (Exception ex)
            {
                tnx.Rollback();
                // The rollback and message mapping match InsertUpdateAppPerson. Only the generic
                // text for Oracle errors differs.
                if (ex.Message.StartsWith("ORA"))
                    throw new Exception("ERROR OCCURED WHILE UPDATING/DELETING CHEQUE RETURN MASTER CONFIGURATION");
                else
                    throw new Exception(ex.Message);
            }
            return strResult;
        }
        #region Category Method

        /// <summary>
        /// Sends the category fields to ACC_CATEGORYMASTER_PROC and passes them through as strings.
        /// Unlike the InsertUpdate methods, it never throws from the call itself: it returns
        /// "SUCCESS" or the caught exception's message.
        /// </summary>
        public string ExProcCategoryMast(Model.CategoryParam vGetProcCategoryParam, string UserAction)
        {
            string strResult = null;
            // Fetches the database again for this call, replacing the one set in the constructor.
            db = DBHelper.GetDatabase(CurrUserObj);
            System.Data.Common.DbCommand dbCmd = null;
            try
            {
                // Logs the category code and action before any database work, so the call is
                // recorded even when the procedure fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BCLCUMMON", @"ICCATEGORYCODE==" + vGetProcCategoryParam.iccategorycode + "==,UserAction===" + UserAction, 1934, "", "", "", 0, true);


                // The command is built only for U, AppEntry or D. UserAction itself is not sent to
                // the procedure; icuact from the parameter object is.
                if (UserAction == "U" || UserAction == "AppEntry" || UserAction == "D")
                {
                    dbCmd = db.GetStoredProcCommand("ACC_CATEGORYMASTER_PROC");
                    db.AddInParameter(dbCmd, "CFIRMNUMBER", DbType.String, vGetProcCategoryParam.icfirmnumber);
                    db.AddInParameter(dbCmd, "INFINANCIALYEAR", DbType.String, vGetProcCategoryParam.infinancialyear);
                    db.AddInParameter(dbCmd, "ICCATEGORYCODE", DbType.String, vGetProcCategoryParam.iccategorycode);
                    db.AddInParameter(dbCmd, "ICSUBCATEGORYCODE", DbType.String, vGetProcCategoryParam.icsubcategorycode);
                    db.AddInParameter(dbCmd, "ICSCHEME", DbType.String, vGetProcCategoryParam.icscheme);
                    db.AddInParameter(dbCmd, "ICCATEGORYDESCRIPTION", DbType.String, vGetProcCategoryParam.iccategorydescription);
                    db.AddInParameter(dbCmd, "ICUACT", DbType.String, vGetProcCategoryParam.icuact);

                }

                // The affected-row count is not checked. Any completed execution is reported as
                // "SUCCESS".
                int ExecCount = db.ExecuteNonQuery(dbCmd);
                strResult = "SUCCESS";
            }
            catch (Exception Ex)
            {

                // Errors become the return value. Callers must compare the result with "SUCCESS"
                // rather than rely on an exception.
                strResult = Ex.Message;
            }
            finally
            {
                // Disposes the command on both the success and the failure path. The null check
                // covers the case where no command was built.
                if (dbCmd != null) dbCmd.Dispose();
            }

            return strResult;
        }
        #endregion

    }
}
