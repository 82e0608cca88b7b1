/*
 * Reads and writes SPAN shortfall master rows in VW_LDD_SPAN_SHORTFALL_MASTER. Each row holds a
 * charge code, a cash percentage, a collateral percentage and a holdings flag, and every statement
 * is limited to one firm number. The constructor creates the shared library object and initialises
 * its connection, and every method depends on that object. Chargecodedet and GetDetail build
 * SELECT text, run it through Ld_Datatable and turn a non-empty library error message into an
 * exception. SetSpanshortper runs one transaction on the library's connection: it logs the action,
 * checks for a duplicate on add, then merges or deletes and commits.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Model;


namespace DAL
{
    public class dalSpanShortfallMasterDetails
    {
        /// <summary>
        /// Database resolved by DBHelper for the user passed to the constructor.
        /// </summary>
        Database mySpandb;
        string mspstrConnectionString;
        Model.modUser _CurrUserObj;
        /// <summary>
        /// Shared library object. It supplies the firm number used in the read queries, the
        /// connection that SetSpanshortper opens its transaction on, Ld_Datatable for queries and
        /// gcErrormessage for the last query error.
        /// </summary>
        Ldcommon.ldclasslibrary _objLdclasslibrary = null;
        /// <summary>
        /// CurrUserObj is assigned first because both GetDatabase and Initconnection receive it.
        /// Initconnection is also given the library object whose connection the later methods use.
        /// </summary>
        public dalSpanShortfallMasterDetails(Model.modUser vCurrUserObj)
        {

            _objLdclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            mySpandb = DBHelper.GetDatabase(CurrUserObj);

            //we initialise the connection
            var x = DBConnection.Initconnection(CurrUserObj, _objLdclasslibrary, "");
        }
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
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, so O'NEIL
        /// becomes O''NEIL. Null is returned as null.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
        /// <summary>
        /// Splits on semicolons or commas, trims spaces and surrounding quotes from each item,
        /// drops empty items and quotes the rest. For example, "A1; 'B2',," yields 'A1','B2'. If no
        /// item survives it returns NULL, so the IN clause stays valid SQL and matches no row.
        /// </summary>
        private static string SqlInList(string tcValues)
        {
            var laItems = new System.Collections.Generic.List<string>();
            foreach (string lcItem in tcValues.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string lcCode = lcItem.Trim().Trim('\'').Trim();
                if (lcCode.Length > 0)
                {
                    laItems.Add("'" + SqlText(lcCode) + "'");
                }
            }
            return laItems.Count == 0 ? "NULL" : string.Join(",", laItems);
        }
        /// <summary>
        /// Returns the firm's master rows with the dates formatted as DD-MON-YYYY, ordered by
        /// charge code. A null or empty charge code applies no charge-code filter.
        /// </summary>
        public DataTable Chargecodedet(string tcChargecode)
        {
            string lcQuery = String.Empty;
            string lcErrMsg = String.Empty;
            DataTable lcChargecodedt = new DataTable();
            lcQuery = lcQuery + "SELECT SPAN_CHARGECODE,TO_CHAR(SPAN_EFFDATE,'DD-MON-YYYY') EFFECTIVE_DATE,SPAN_CASH_PERCENTAGE CASH_PER,";
            lcQuery = lcQuery + "SPAN_COLLATERAL_PERCENTAGE COLLATERAL_PER,SPAN_INCLUDEPOA_BLOCKED HOLDINGS,SPAN_CREATEDBY CREATEDBY  ,TO_CHAR(SPAN_CREATEDT,'DD-MON-YYYY') CREATEDATE,";
            lcQuery = lcQuery + "SPAN_UPDATEDBY UPDATEDBY, TO_CHAR(SPAN_UPDATEDT,'DD-MON-YYYY') UPDATEDATE,SPAN_FIRMNUMBER,SPAN_REC_NO";

            lcQuery = lcQuery + " FROM VW_LDD_SPAN_SHORTFALL_MASTER  " + "  WHERE SPAN_FIRMNUMBER ='" + _objLdclasslibrary.gcFirmnumber + "'";
            if (!string.IsNullOrEmpty(tcChargecode))
            {
                // A semicolon after the first character selects the IN-list form, so "A1;B2"
                // becomes IN ('A1','B2'). "A1,B2" has no semicolon and is compared as the single
                // value A1,B2.
                if (tcChargecode.IndexOf(";") > 0)
                {
                    lcQuery = lcQuery + " AND SPAN_CHARGECODE IN (" + SqlInList(tcChargecode) + ")";
                }
                else
                {

                    lcQuery = lcQuery + " AND SPAN_CHARGECODE='" + SqlText(tcChargecode) + "'";
                }
            }

            lcQuery = lcQuery + "  ORDER BY SPAN_CHARGECODE";
            // Ld_Datatable reports failure through gcErrormessage instead of throwing, so the
            // message is checked straight after the call.
            lcChargecodedt = _objLdclasslibrary.Ld_Datatable(lcQuery);
            lcErrMsg = _objLdclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrMsg)) { throw new Exception(lcErrMsg); }
            return lcChargecodedt;
        }
        /// <summary>
        /// Same columns as Chargecodedet, with the charge code returned under the name
        /// SETTLEMENTROUNDING and an extra CANEDIT flag.
        /// </summary>
        public DataTable GetDetail(string tcChargecode, double lnRecNo)
        {
            string lcQuery = String.Empty;
            string lcErrMsg = String.Empty;
            DataTable lcChargecodedt = new DataTable();
            lcQuery = lcQuery + "SELECT  SPAN_CHARGECODE AS SETTLEMENTROUNDING,TO_CHAR(SPAN_EFFDATE,'DD-MON-YYYY') EFFECTIVE_DATE,SPAN_CASH_PERCENTAGE CASH_PER,";
            lcQuery = lcQuery + "SPAN_COLLATERAL_PERCENTAGE COLLATERAL_PER,SPAN_INCLUDEPOA_BLOCKED HOLDINGS,SPAN_CREATEDBY CREATEDBY  ,TO_CHAR(SPAN_CREATEDT,'DD-MON-YYYY') CREATEDATE,";
            lcQuery = lcQuery + "SPAN_UPDATEDBY UPDATEDBY, TO_CHAR(SPAN_UPDATEDT,'DD-MON-YYYY') UPDATEDATE,SPAN_FIRMNUMBER,SPAN_REC_NO";
            // CANEDIT is 'TRUE' only when the effective date is later than today's midnight. A row
            // effective today or earlier gives 'FALSE'.
            lcQuery = lcQuery + ",CASE WHEN SPAN_EFFDATE > TRUNC(SYSDATE) THEN 'TRUE' ELSE 'FALSE' END AS CANEDIT";
            lcQuery = lcQuery + " FROM VW_LDD_SPAN_SHORTFALL_MASTER  " + "  WHERE SPAN_FIRMNUMBER ='" + _objLdclasslibrary.gcFirmnumber + "'";
            // A null, blank or "ALL" charge code skips the charge-code filter.
            if (!string.IsNullOrWhiteSpace(tcChargecode) && tcChargecode != "ALL")
                lcQuery = lcQuery + " AND SPAN_CHARGECODE='" + SqlText(tcChargecode) + "'";
            // Only a positive record number adds the SPAN_REC_NO filter; 0 or a negative value
            // returns every row that matches the other filters.
            if (lnRecNo > 0)
            {
                lcQuery = lcQuery + " AND SPAN_REC_NO=" + lnRecNo + " ";
            }
            lcQuery = lcQuery + "  ORDER BY SPAN_CHARGECODE";
            lcChargecodedt = _objLdclasslibrary.Ld_Datatable(lcQuery);

            lcErrMsg = _objLdclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrMsg)) { throw new Exception(lcErrMsg); }
            return lcChargecodedt;

        }
        /// <summary>
        /// The first letter of tcUseraction chooses the path: A adds, E edits, D deletes. The
        /// method returns "ChargeCode Already Exisits !" for a duplicate add, "Success" when the
        /// try completes, or the exception message after a rollback.
        /// </summary>
        public String SetSpanshortper(ShortFallMasterSC _List, String tcUseraction)
        {
            String lcOutput = String.Empty;
            OracleTransaction lcTransaction = null;
            // The transaction begins before the try so the catch can roll it back. The command is
            // bound to it, so every statement below runs inside it.
            lcTransaction = _objLdclasslibrary.gcConn.BeginTransaction();
            OracleCommand cmd = _objLdclasslibrary.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = lcTransaction;
            // Binding by name lets the single FIRMNUMBER and CHARGECODE parameters serve every
            // placeholder of that name in the count, merge and delete text.
            cmd.BindByName = true;
            string lcQuery = string.Empty;

            try
            {
                int lnErrorType = 15;
                // Any first letter other than A or E is described as Deleted in the history text.
                string newUserAction = "SPAN ShortFall Add for the Chargecode:" + _List.cChargeCode + " " + (tcUseraction.Substring(0, 1) == "A" ? "Added" : tcUseraction.Substring(0, 1) == "E" ? "Editted" : "Deleted");
                dalLDClassLibrary _dalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the duplicate check, so a rejected add is
                // still logged.
                _dalLDClassLibrary.OptionHistory("SettlementHistory", newUserAction, lnErrorType, "", "", "", 0, true);

                // A null firm number or charge code is sent as DBNull.
                cmd.Parameters.Add("FIRMNUMBER", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                cmd.Parameters.Add("CHARGECODE", (object)_List.cChargeCode ?? DBNull.Value);

                if ((tcUseraction.Substring(0, 1).Equals("A") || tcUseraction.Substring(0, 1).Equals("E")))
                {
                    #region Validating the Edit and add. !
                    // Only an add checks for an existing row; an edit goes straight to the merge.
                    if (tcUseraction.Substring(0, 1).Equals("A"))//For Adding we need to make sure we are not adding a duplicate. !
                    {
                        lcQuery = "SELECT COUNT(*) AS COUNT FROM VW_LDD_SPAN_SHORTFALL_MASTER WHERE SPAN_FIRMNUMBER=:FIRMNUMBER ";
                        lcQuery = lcQuery + " AND SPAN_CHARGECODE=:CHARGECODE";
                        cmd.CommandText = lcQuery;
                        Int32 lcCOUNT = Convert.ToInt32(cmd.ExecuteScalar());
                        if (lcCOUNT > 0)
                        {
                            return lcOutput = "ChargeCode Already Exisits !";
                        }
                    }
                    #endregion

                    // The MERGE is keyed on firm number and charge code. A matched row gets the
                    // three values plus SPAN_UPDATEDBY and SPAN_UPDATEDT from the database USER
                    // and SYSDATE. Otherwise a row is inserted with the created-by and
                    // created-date stamps.
                    lcQuery = " MERGE INTO VW_LDD_SPAN_SHORTFALL_MASTER DEST ";
                    lcQuery = lcQuery + "\n USING(SELECT :FIRMNUMBER AS SPAN_FIRMNUMBER FROM DUAL ) SRC ";
                    lcQuery = lcQuery + "\n ON (DEST.SPAN_FIRMNUMBER=SRC.SPAN_FIRMNUMBER AND DEST.SPAN_CHARGECODE=:CHARGECODE)";
                    lcQuery = lcQuery + "\n WHEN MATCHED THEN UPDATE SET ";
                    lcQuery = lcQuery + "\n SPAN_UPDATEDBY=USER,";
                    lcQuery = lcQuery + "\n SPAN_UPDATEDT=SYSDATE";
                    lcQuery = lcQuery + ",";
                    lcQuery = lcQuery + "\n SPAN_CASH_PERCENTAGE=" + Convert.ToString(_List.nCashPercent) + ",";
                    lcQuery = lcQuery + "\n SPAN_COLLATERAL_PERCENTAGE=" + Convert.ToString(_List.nCollatralPercent) + ",";
                    lcQuery = lcQuery + "\n SPAN_INCLUDEPOA_BLOCKED=" + Convert.ToString(_List.nIncludePOAStock) + " ";
                    lcQuery = lcQuery + "\n WHEN NOT MATCHED THEN INSERT ";
                    lcQuery = lcQuery + "(";
                    lcQuery = lcQuery + " SPAN_FIRMNUMBER, SPAN_CHARGECODE, SPAN_CASH_PERCENTAGE, SPAN_COLLATERAL_PERCENTAGE,SPAN_INCLUDEPOA_BLOCKED, SPAN_CREATEDBY, SPAN_CREATEDT)";
                    lcQuery = lcQuery + "\n VALUES(";
                    lcQuery = lcQuery + " :FIRMNUMBER, :CHARGECODE," + _List.nCashPercent + "," + _List.nCollatralPercent + "," + _List.nIncludePOAStock + ", USER, SYSDATE)";

                    cmd.CommandText = lcQuery;
                    Int32 affectedRowCount = cmd.ExecuteNonQuery();

                    // Setting the transaction variable to null after the commit stops the catch
                    // from rolling back work that is already committed.
                    lcTransaction.Commit();
                    cmd.Dispose();
                    cmd = null;
                    lcTransaction.Dispose();
                    lcTransaction = null;

                    lcOutput = "Success";

                }
                else
                {
                    // The DELETE text is set only when the count finds a row; the execute, commit
                    // and Success result follow either way.
                    if (tcUseraction.Substring(0, 1).Equals("D"))
                    {
                        lcQuery = "SELECT COUNT(*) AS COUNT FROM VW_LDD_SPAN_SHORTFALL_MASTER WHERE SPAN_FIRMNUMBER=:FIRMNUMBER ";
                        lcQuery = lcQuery + " AND SPAN_CHARGECODE=:CHARGECODE";
                        cmd.CommandText = lcQuery;
                        Int32 lcCOUNT = Convert.ToInt32(cmd.ExecuteScalar());
                        if (lcCOUNT > 0)
                        {
                            lcQuery = string.Empty;
                            lcQuery = lcQuery + "DELETE FROM VW_LDD_SPAN_SHORTFALL_MASTER WHERE SPAN_FIRMNUMBER=:FIRMNUMBER ";
                            lcQuery = lcQuery + " AND SPAN_CHARGECODE=:CHARGECODE";
                            cmd.CommandText = lcQuery;
                        }
                        cmd.ExecuteNonQuery();
                        lcTransaction.Commit();
                        cmd.Dispose();
                        cmd = null;
                        lcTransaction.Dispose();
                        lcTransaction = null;
                        lcOutput = "Success";
                    }


                }
                // Any action letter other than A, E or D reaches this line with no statement run
                // and still returns Success.
                lcOutput = "Success";



            }
            catch (Exception ex)
            {
                // The rollback runs only if the transaction was not already committed. The
                // exception message is returned to the caller rather than rethrown.
                if (lcTransaction != null)
                {
                    lcTransaction.Rollback();
                }
                lcOutput = ex.Message;
            }

            return lcOutput;

        }


    }

}
