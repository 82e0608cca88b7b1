/*
 * Reads and writes SPAN shortfall master rows in TMTSPANSHORTFALLMASTER for the current firm. The
 * constructor creates the library object, resolves a database and initialises the library's
 * connection. The two readers wrap an inner SELECT in an outer SELECT that adds placeholder
 * columns, run it through Ld_Datatable, throw on a library error message, and call
 * DBConnection.Kill in a finally block whether or not the query failed. SetSpanshortper logs the
 * action, checks for a duplicate on add, then merges for A or T or updates for E inside one
 * transaction on the library's connection, returning a status string.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Data;
using Model;


namespace DAL
{
    public class dalSpanShortfallMasterDetails : DalDispose
    {
        /// <summary>
        /// Database resolved by DBHelper for the user passed to the constructor.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database DelDBObj;

        /// <summary>
        /// The Never state hides this field from the debugger's variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser mvarCurrUserObj;
        private string mvarCurrUserID;
        /// <summary>
        /// Library object that provides the firm number, the connection used for the transaction,
        /// Ld_Datatable and gcErrormessage. Each reader passes it to DBConnection.Kill when it
        /// finishes.
        /// </summary>
        ldclasslibrary mObjlib = null;

        /// <summary>
        /// CurrUserObj is set before GetDatabase and Initconnection, which both take it.
        /// Initconnection also receives mObjlib, whose connection the methods later use.
        /// </summary>
        public dalSpanShortfallMasterDetails(Model.modUser vCurrUserObj)
        {
            mObjlib = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DelDBObj = DBHelper.GetDatabase(CurrUserObj);
            var InitConnectString = DBConnection.Initconnection(CurrUserObj, mObjlib, "");
        }

        private Model.modUser CurrUserObj
        {
            get
            {
                return mvarCurrUserObj;
            }
            set
            {
                mvarCurrUserObj = value;
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, so O'NEIL becomes O''NEIL.
        /// Null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the firm's rows ordered by charge code. Oracle treats '' as NULL, so ACTION,
        /// Colordes and COUNT1 come back as DBNull columns for the caller to fill.
        /// </summary>
        public System.Data.DataTable Chargecodedet(string tcChargecode)
        {
            string lcsql = string.Empty, lccall_status;
            DataTable MyDataTable = new DataTable();
            try
            {
                lcsql = " SELECT '' AS ACTION, '' AS Colordes, CHARGECODE, CASHPERCENT, COLLATRALPERCENT, INCLUDEPOASTOCKS ";
                lcsql = lcsql + " , TO_CHAR(CREATED_DATE,'YYYY-MM-DD') AS CREATED_DATE, COMP_CODE, FIRMNUMBER , CREATED_BY , APPROVED_BY , ROWVERSION ";
                lcsql = lcsql + " , CRUD_FLAG, PK_UID, REC_ID, SALESREGIONCODE ,'' AS COUNT1 FROM (";
                lcsql = lcsql + @" SELECT CHARGECODE, CASHPERCENT, COLLATRALPERCENT, INCLUDEPOASTOCKS
                                 , CREATED_DATE, COMP_CODE, FIRMNUMBER , CREATED_BY , APPROVED_BY , ROWVERSION 
                                 , CRUD_FLAG, PK_UID, REC_ID, SALESREGIONCODE
                                 FROM TMTSPANSHORTFALLMASTER 
                                 WHERE (FIRMNUMBER = '" + mObjlib.gcFirmnumber + "' ";
                if (!string.IsNullOrEmpty(tcChargecode))
                {
                    // A % anywhere switches to LIKE, with both sides upper-cased. For example,
                    // "eq%" matches EQ01 and Eq02. Without a %, the match is still
                    // case-insensitive but exact.
                    if (tcChargecode.IndexOf("%") >= 0)

                        lcsql = lcsql + @" AND UPPER(CHARGECODE)  LIKE UPPER('" + SqlText(tcChargecode) + "')";
                    else
                        lcsql = lcsql + @" AND UPPER(CHARGECODE) = UPPER('" + SqlText(tcChargecode) + "')";
                }

                // The first parenthesis closes the group opened after WHERE; ORDER BY then sits
                // inside the subquery, which the final parenthesis closes.
                lcsql = lcsql + ") ORDER BY CHARGECODE)";

                MyDataTable = mObjlib.Ld_Datatable(lcsql);
                lccall_status = mObjlib.gcErrormessage;

                if (ErrorHelper.HasError(lccall_status)) throw new Exception(lccall_status);
            }
            finally { DBConnection.Kill(mObjlib); }

            return MyDataTable;
        }

        /// <summary>
        /// A blank or "%" charge code skips the charge-code filter. Any other value must match
        /// exactly, and case matters because UPPER is not applied here.
        /// </summary>
        public System.Data.DataTable GetDetail(string tcChargecode, double lnRecNo)
        {
            string lcsql = string.Empty, lccall_status;

            DataTable MyDataTable = new DataTable();

            try
            {
                lcsql = " SELECT '' AS ACTION, '' AS Colordes, CHARGECODE, CASHPERCENT, COLLATRALPERCENT, INCLUDEPOASTOCKS, ";
                lcsql = lcsql + " TO_CHAR(CREATED_DATE,'YYYY-MM-DD') AS CREATED_DATE, COMP_CODE, FIRMNUMBER , CREATED_BY , APPROVED_BY , ROWVERSION, ";
                lcsql = lcsql + " CRUD_FLAG, PK_UID, REC_ID, SALESREGIONCODE ,'' AS COUNT1 FROM (";
                lcsql = lcsql + @" SELECT CHARGECODE, CASHPERCENT, COLLATRALPERCENT, INCLUDEPOASTOCKS
                                  , CREATED_DATE, COMP_CODE, FIRMNUMBER , CREATED_BY , APPROVED_BY , ROWVERSION
                                  , CRUD_FLAG, PK_UID, REC_ID, SALESREGIONCODE 
                                  FROM TMTSPANSHORTFALLMASTER 
                                  WHERE FIRMNUMBER = '" + mObjlib.gcFirmnumber + "' ";
                if (!string.IsNullOrWhiteSpace(tcChargecode) && tcChargecode != "%")
                    lcsql = lcsql + " AND CHARGECODE = '" + SqlText(tcChargecode) + "'";
                // Only a positive record number filters on REC_ID; for example, 42 appends " and
                // REC_ID= 42".
                if (lnRecNo > 0)
                    lcsql = lcsql + " and REC_ID= " + lnRecNo.ToString() + "";
                lcsql = lcsql + ")";

                MyDataTable = mObjlib.Ld_Datatable(lcsql);
                lccall_status = mObjlib.gcErrormessage;

                if (ErrorHelper.HasError(lccall_status)) throw new Exception(lccall_status);
            }

            finally { DBConnection.Kill(mObjlib); }

            return MyDataTable;
        }

        /// <summary>
        /// The first letter of tcUseraction chooses the path: A adds, T also merges, E edits. The
        /// method returns "Parameter Already Exists" for a duplicate add, "SUCCESS" when the try
        /// completes, or the exception message after a rollback.
        /// </summary>
        public string SetSpanshortper(Model.ShortFallMasterSC _List, string tcUseraction)
        {
            string lcreturnval = string.Empty, lccmdtext = string.Empty;
            OracleTransaction vLoTrans = null;
            // The transaction begins before the try so the catch can roll it back. The command is
            // attached to it, so every statement runs inside it.
            vLoTrans = mObjlib.gcConn.BeginTransaction();
            OracleCommand vLoCmd = mObjlib.gcConn.CreateCommand();
            vLoCmd.CommandType = CommandType.Text;
            vLoCmd.Transaction = vLoTrans;
            string lnsqlquery = string.Empty;
            try
            {
                int lnmenu_id = 15;
                // History key is the charge code, a pipe, then A, T or E, with any other letter
                // recorded as E. For example, charge code EQ01 with action "Add" gives "EQ01|A".
                string action = (Convert.ToString(_List.cChargeCode) + '|' + (tcUseraction.Substring(0, 1) == "A" ? "A" : (tcUseraction.Substring(0, 1) == "T" ? "T" : "E")));

                // Logged before the duplicate check, so a rejected add still leaves a history
                // entry.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("TMTSPANSHORTFALLMASTER", action, lnmenu_id, "F9", "", "", 0, true, 1);

                // A and T both use the merge, but only A checks for an existing row first.
                if (tcUseraction.Substring(0, 1) == "A" || tcUseraction.Substring(0, 1) == "T")
                {
                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        lnsqlquery = "Select COUNT(*) FROM TMTSPANSHORTFALLMASTER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        lnsqlquery = lnsqlquery + " AND  ChargeCode = '" + SqlText(_List.cChargeCode) + "'";
                        vLoCmd.CommandText = lnsqlquery;
                        Int32 lnanotherID = Convert.ToInt32(vLoCmd.ExecuteScalar());

                        //Code for checking Duplicate add Start

                        if (lnanotherID > 0)
                        {
                            lcreturnval = "Parameter Already Exists";
                            return lcreturnval;
                        }

                        //Code for checking Duplicate add End
                    }

                    // The MERGE matches on firm and charge code. A matched row gets the three
                    // values only. A new row also gets SYSDATE, a NULL CRUD_FLAG, a SYS_GUID() key
                    // and REC_ID from the TMTSPANSHO_REC_ID sequence.
                    lccmdtext = "MERGE INTO TMTSPANSHORTFALLMASTER A USING (SELECT";
                    lccmdtext = lccmdtext + " '" + CurrUserObj.FirmNumber + "' AS FIRMNUMBER,";
                    lccmdtext = lccmdtext + " '" + SqlText(_List.cChargeCode) + "' AS CHARGECODE FROM DUAL) B";
                    lccmdtext = lccmdtext + " ON (A.FIRMNUMBER = B.FIRMNUMBER AND A.CHARGECODE = B.CHARGECODE)";
                    lccmdtext = lccmdtext + " WHEN MATCHED THEN";
                    lccmdtext = lccmdtext + " UPDATE";
                    lccmdtext = lccmdtext + " SET";
                    lccmdtext = lccmdtext + " CASHPERCENT = " + Convert.ToString(_List.nCashPercent) + ",";
                    lccmdtext = lccmdtext + " COLLATRALPERCENT = " + Convert.ToString(_List.nCollatralPercent) + ",";
                    lccmdtext = lccmdtext + " INCLUDEPOASTOCKS = " + Convert.ToString(_List.nIncludePOAStock) + "";
                    lccmdtext = lccmdtext + " WHEN NOT MATCHED THEN";
                    lccmdtext = lccmdtext + " INSERT";
                    lccmdtext = lccmdtext + " (FIRMNUMBER, CHARGECODE, CASHPERCENT, COLLATRALPERCENT, INCLUDEPOASTOCKS,";
                    lccmdtext = lccmdtext + " CREATED_DATE, CRUD_FLAG, PK_UID, REC_ID)";
                    lccmdtext = lccmdtext + " VALUES ('" + CurrUserObj.FirmNumber + "','" + SqlText(_List.cChargeCode) + "'," + _List.nCashPercent.ToString() + "," + _List.nCollatralPercent.ToString() + "," + _List.nIncludePOAStock.ToString() + ", SYSDATE, NULL, SYS_GUID(), TMTSPANSHO_REC_ID.NEXTVAL)";

                    vLoCmd.CommandText = lccmdtext;
                    Int32 idInt = vLoCmd.ExecuteNonQuery();
                    // The transaction variable is set to null after the commit so the catch cannot
                    // roll back committed work.
                    vLoTrans.Commit();
                    vLoCmd.Dispose();
                    vLoCmd = null;
                    vLoTrans.Dispose();
                    vLoTrans = null;
                    lcreturnval = "Parameter has been Created SUCCESSFULLY";
                }
                else if (tcUseraction.Substring(0, 1) == "E")
                {
                    // Edit counts the matching rows first. Only when a row exists does the command
                    // text become the UPDATE; otherwise the count text is what gets executed.
                    lnsqlquery = "Select COUNT(*) FROM TMTSPANSHORTFALLMASTER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    lnsqlquery = lnsqlquery + " AND  ChargeCode = '" + SqlText(_List.cChargeCode) + "'";
                    vLoCmd.CommandText = lnsqlquery;
                    Int32 lnanotherID = Convert.ToInt32(vLoCmd.ExecuteScalar());
                    if (lnanotherID > 0)
                    {
                        lnsqlquery = string.Empty;
                        lnsqlquery = "UPDATE TMTSPANSHORTFALLMASTER SET CASHPERCENT = :CASHPERCENT, COLLATRALPERCENT = :COLLATRALPERCENT, INCLUDEPOASTOCKS = :INCLUDEPOASTOCKS WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        lnsqlquery = lnsqlquery + " AND  ChargeCode = '" + SqlText(_List.cChargeCode) + "'";
                        vLoCmd.CommandText = lnsqlquery;
                        // BindByName is left at its default on this command, so ODP.NET binds
                        // these parameters by position. They must be added in the same order as
                        // their placeholders appear in the UPDATE.
                        vLoCmd.Parameters.Add("CASHPERCENT", _List.nCashPercent);
                        vLoCmd.Parameters.Add("COLLATRALPERCENT", _List.nCollatralPercent);
                        vLoCmd.Parameters.Add("INCLUDEPOASTOCKS", _List.nIncludePOAStock);
                    }
                    Int32 lnanotherID1 = vLoCmd.ExecuteNonQuery();

                    vLoTrans.Commit();
                    vLoCmd.Dispose();
                    vLoCmd = null;
                    vLoTrans.Dispose();
                    vLoTrans = null;
                    lcreturnval = "Parameter has been Modified SUCCESSFULLY";
                }
                // Every path that finishes the try returns SUCCESS here, replacing the message set
                // in each branch.
                lcreturnval = "SUCCESS";
            }
            catch (Exception ex)
            {

                // The rollback runs only while the transaction is still uncommitted. The exception
                // text is returned rather than rethrown.
                if (vLoTrans != null)
                {
                    vLoTrans.Rollback();
                }
                lcreturnval = ex.Message;
            }
            return lcreturnval;
        }
    }
}
