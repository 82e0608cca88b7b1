/*
 * Reads and maintains per-firm instrument charge settings in Oracle tables whose names end with
 * the current user's firm number. The constructor takes the user and resolves a Database from it,
 * which the two read methods use to build SQL text, attach two cursor parameters and return a
 * DataSet. Saving goes through an Ldcommon.ldclasslibrary connection instead. It logs the action
 * through dalLDClassLibrary.OptionHistory, checks for an existing row on add, and then runs a
 * MERGE for add or edit or a DELETE. Text values placed inside SQL literals pass through SqlText
 * first.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalInstrumentCharges
    {
        /// <summary>
        /// Resolved once in the constructor from CurrUserObj; only the two read methods use it.
        /// </summary>
        Database Db;
        /// <summary>
        /// Supplies FirmNumber, which is appended to every table name, so firm number 101 reads
        /// LDSYSSETINSTRUMENTCHARGES101.
        /// </summary>
        private modUser CurrUserObj;

        public dalInstrumentCharges(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            Db = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Rows with 'D' in CSTATUSINDI are always excluded. AllRecords true returns all other
        /// rows, sorted. Otherwise a null vRecordnumber caps the result at 25 rows (ROWNUM&lt;26),
        /// sorted the same way. A value n caps it at n rows with no ORDER BY, so 10 gives at most
        /// 10 rows. Count is set to 0 before any query runs.
        /// </summary>
        public DataSet GetInstrumentCharges(int? vRecordnumber, Boolean AllRecords, out int Count)
        {
            DataSet DsResult = new DataSet();
            DbCommand dbCmd = null;
            string vSelect = String.Empty;

            try
            {
                Count = 0;

                if (AllRecords == true)
                {
                    vSelect = "SELECT CEXCHCODE,CINTSTRUMENTTYPE,CINTSTRUMENT,NEXCHRATE,NCOURIER,NPOSTAGECHARGES,NHANDLING,NEXCHCHARGES,NSTAMPCHARGE,"
                            + " NIDCERTIFICATE,NMISCCHARGE,NDEPEPCHARGES,NCHEQUECOLLCHARGES,NINSURANCECHARGES,NINSPECTIONCHARGES,LSERVICECHARGES,LPCCHARGES,"
                            + " LODDLOT,LTRADCURR,CCHARGECODE FROM LDSYSSETINSTRUMENTCHARGES" + CurrUserObj.FirmNumber + " ";
                    vSelect += " WHERE CSTATUSINDI<>'D'";
                    // The sort key is the two codes concatenated, so exchange "AB" with type "XY"
                    // sorts as "ABXY".
                    vSelect = DBHelper.QueryCreator(new String[] { vSelect, " ORDER BY CEXCHCODE||CINTSTRUMENTTYPE" });
                }
                else
                {
                    vSelect = "SELECT CEXCHCODE,CINTSTRUMENTTYPE,CINTSTRUMENT,NEXCHRATE,NCOURIER,NPOSTAGECHARGES,NHANDLING,NEXCHCHARGES,NSTAMPCHARGE,"
                            + " NIDCERTIFICATE,NMISCCHARGE,NDEPEPCHARGES,NCHEQUECOLLCHARGES,NINSURANCECHARGES,NINSPECTIONCHARGES,LSERVICECHARGES,LPCCHARGES,"
                            + " LODDLOT,LTRADCURR,CCHARGECODE FROM LDSYSSETINSTRUMENTCHARGES" + CurrUserObj.FirmNumber + " ";
                    if (vRecordnumber == null)
                    {
                        vSelect += " WHERE CSTATUSINDI<>'D'";
                        if (AllRecords == false)
                        {
                            vSelect += " AND ROWNUM<26 ";
                        }
                        vSelect = DBHelper.QueryCreator(new String[] { vSelect, " ORDER BY CEXCHCODE||CINTSTRUMENTTYPE" });

                    }
                    else
                    {
                        vSelect += " WHERE  CSTATUSINDI<>'D' AND ROWNUM<=" + vRecordnumber;
                    }
                }
                dbCmd = Db.GetSqlStringCommand(vSelect);
                DBHelper.AddCursor(ref dbCmd, "pByUser");
                DBHelper.AddCursor(ref dbCmd, "pOutputTable");

                DsResult = Db.ExecuteDataSet(dbCmd);
            }
            finally
            {
                // The command is disposed whether or not the query throws; the exception still
                // reaches the caller.
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return DsResult;
        }

        /// <summary>
        /// Returns one column, EXCHINSTYPE, holding exchange code joined to instrument type, drawn
        /// from both the exchange-instrument table and the charges table. UNION removes
        /// combinations found in both, so each comes back once. The access is recorded through
        /// OptionHistory only after the query succeeds.
        /// </summary>
        public DataSet LoadExchInstr()
        {
            DataSet DsResult = new DataSet();
            DbCommand dbCmd = null;

            string vSelect = string.Empty;

            try
            {
                vSelect = "SELECT CEXCHANGE||CINTRUMENTTYPE EXCHINSTYPE";
                vSelect += " FROM ";
                vSelect = vSelect + "LDSYSSETEXCHANGEINSTRUMENT" + CurrUserObj.FirmNumber + " UNION ";
                vSelect += "SELECT DISTINCT CEXCHCODE||CINTSTRUMENTTYPE EXCHINSTYPE";
                vSelect = DBHelper.QueryCreator(new String[] { vSelect, " FROM LDSYSSETINSTRUMENTCHARGES" + CurrUserObj.FirmNumber + " " });
                dbCmd = Db.GetSqlStringCommand(vSelect);
                DBHelper.AddCursor(ref dbCmd, "pByUser");
                DBHelper.AddCursor(ref dbCmd, "pOutputTable");
                DsResult = Db.ExecuteDataSet(dbCmd);

                var vWorkID = "LDSYSSETEXCHANGEINSTRUMENT";
                Int16 vUserAction = 5555;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Masters", vWorkID, vUserAction, "2205", "", "", 0, true);
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return DsResult;
        }

        /// <summary>
        /// Returns "1898" on success. UserAction "A" adds, "E" edits and "D" deletes, and the
        /// history text labels any other value as Delete. Errors that ErrorHelper.HasError
        /// recognises are rethrown with its message. Any other exception is swallowed and the
        /// method returns null.
        /// </summary>
        public string SaveIntrumentCharges(modInstruChargesParam modInstruCharge, String UserAction)
        {
            string vResult = null;
            string vSelect = string.Empty;
            DbCommand dbCmd = null;
            string vQuery = string.Empty;

            Ldcommon.ldclasslibrary ld = new Ldcommon.ldclasslibrary();
            try
            {
                String vOtherInfo = "Exchange Code : " + modInstruCharge.cExchcode + ", Insurment Type : " + modInstruCharge.cIntstrumentType
                    +",  Charge Code :" + modInstruCharge.CHARGECODE + ", Action : " + ((UserAction == "A")?"Add":((UserAction == "E") ? "Update" : "Delete" )) + "." ;
                string vWorkID = "Masters";
                int vAction = 2417;
                // The history entry is written before any check or change, so it is recorded even
                // when the add is refused or the statement fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(vWorkID, vOtherInfo, vAction, "2205", "", "", 0, true);
                vSelect = null;

                if (UserAction == "A" | UserAction == "E")
                {
                    if (UserAction == "A") //Only Add
                    {
                        vQuery = string.Empty;
                        // The duplicate test uses the same four columns the MERGE matches on:
                        // exchange code, instrument type, start date and charge code.
                        vQuery = vQuery + " SELECT COUNT(*) FROM LDINSTRUCHARGESDETAIL" + CurrUserObj.FirmNumber + " WHERE CEXCHCODE='" + SqlText(modInstruCharge.cExchcode)
                        + "' AND CINTSTRUMENTTYPE='" + SqlText(modInstruCharge.cIntstrumentType)
                        + "' AND DSTARTDATE=TO_DATE('" + modInstruCharge.dStartDate.ToString("dd-MMM-yyyy")
                        + "') AND CCHARGECODE='" + SqlText(modInstruCharge.CHARGECODE)
                        + "'";
                        DBConnection.Initconnection(CurrUserObj, ld, "");
                        var vIsExist = ld.Ld_Datatable(vQuery);
                        // Only a count of exactly 1 raises "1577", and that text then goes through
                        // the catch below.
                        if (Convert.ToInt16(vIsExist.Rows[0].ItemArray[0]) == 1)
                        {
                            throw new Exception("1577");
                        }
                    }

                    // Keyed on exchange code, instrument type, charge code and start date. A new
                    // key inserts a row with status 'E' and SYSDATE. An existing key overwrites
                    // percentage and end date and resets status and input date. An edit that
                    // changes the start date therefore inserts a new row and leaves the old one in
                    // place.
                    vSelect = "MERGE INTO ";
                    vSelect = vSelect + "LDINSTRUCHARGESDETAIL" + CurrUserObj.FirmNumber + " A USING (SELECT ";
                    vSelect = vSelect + "'" + SqlText(modInstruCharge.cExchcode) + "' CEXCHCODE,";
                    vSelect = vSelect + "'" + SqlText(modInstruCharge.cIntstrumentType) + "' CINTSTRUMENTTYPE,";
                    vSelect = vSelect + "'" + SqlText(modInstruCharge.CHARGECODE) + "' CCHARGECODE,";
                    // Dates are written as day, culture month abbreviation and four-digit year,
                    // and TO_DATE reads them back with the matching mask.
                    vSelect = vSelect + "TO_DATE('" + modInstruCharge.dStartDate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy') DSTARTDATE,";
                    vSelect = vSelect + "TO_DATE('" + modInstruCharge.dEndDate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy') DENDDATE,";
                    vSelect = vSelect + "'" + SqlText(Convert.ToString(modInstruCharge.nPercentage)) + "' NPERCENTAGE FROM DUAL) B";
                    vSelect += " ON (A.CEXCHCODE=B.CEXCHCODE AND A.CINTSTRUMENTTYPE=B.CINTSTRUMENTTYPE";
                    vSelect += " AND A.CCHARGECODE=B.CCHARGECODE AND A.DSTARTDATE=B.DSTARTDATE)";
                    vSelect += " WHEN NOT MATCHED THEN INSERT";
                    vSelect += " (CEXCHCODE,CINTSTRUMENTTYPE,CCHARGECODE,DSTARTDATE,DENDDATE,NPERCENTAGE,CSTATUSINDI,DINPUTDATE)";
                    vSelect += " VALUES";
                    vSelect += " (B.CEXCHCODE,B.CINTSTRUMENTTYPE,B.CCHARGECODE,B.DSTARTDATE,B.DENDDATE,B.NPERCENTAGE,'E',SYSDATE)";
                    vSelect += " WHEN MATCHED THEN UPDATE SET ";
                    vSelect = vSelect + "NPERCENTAGE='" + SqlText(Convert.ToString(modInstruCharge.nPercentage)) + "',";
                    vSelect = vSelect + "DENDDATE=TO_DATE('" + modInstruCharge.dEndDate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy'),";
                    vSelect += "CSTATUSINDI='E',";
                    vSelect += "DINPUTDATE=SYSDATE";
                }
                else if (UserAction == "D")
                {
                    // Exchange code and instrument type are compared with the rows dstring2table
                    // returns for each value. Charge code, start date and end date must match
                    // exactly.
                    vSelect = "";
                    vSelect = vSelect + "DELETE FROM LDINSTRUCHARGESDETAIL" + CurrUserObj.FirmNumber + ""
                    + " WHERE "
                    + " CEXCHCODE IN (SELECT COLUMN_VALUE FROM table(dstring2table('" + SqlText(modInstruCharge.cExchcode) + "')))"
                    + " AND CINTSTRUMENTTYPE IN (SELECT COLUMN_VALUE FROM table(dstring2table('" + SqlText(modInstruCharge.cIntstrumentType) + "')))"
                    + " AND CCHARGECODE='" + SqlText(modInstruCharge.CHARGECODE) + "'"
                    + " AND DSTARTDATE=TO_DATE('" + modInstruCharge.dStartDate.ToString("dd-MMM-yyyy") + "')"
                    + " AND DENDDATE=TO_DATE('" + modInstruCharge.dEndDate.ToString("dd-MMM-yyyy") + "')";
                }

                DBConnection.Initconnection(CurrUserObj, ld, "");
                var vResultData = ld.Ld_Datatable(vSelect);
                string vError = string.Empty;
                // Database failures are reported in ld.gcErrormessage rather than thrown, so they
                // are turned into an exception here.
                if (ErrorHelper.HasError(ld.gcErrormessage, out vError))
                {
                    throw new Exception(vError);
                }
                vResult = "1898";
            }
            catch (Exception ex)
            {
                string vError = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out vError))
                {
                    throw new Exception(vError);
                }
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return vResult;
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside a quoted SQL literal, so AB'C
        /// becomes AB''C. A null value stays null and concatenates as empty text.
        /// </summary>
        private static string SqlText(string vValue)
        {
            return vValue == null ? null : vValue.Replace("'", "''");
        }
    }
}
