/*
 * Data access for instrument charge setups: reads charge rows by joining INSTRUMENTCHARGES with
 * INSTRUCHARGEANNEXURE, lists exchange transaction types, and inserts or deletes charge records.
 * Queries are built as SQL text with the current user's firm number appended, so every read and
 * write is scoped to that firm. Reads run through the Enterprise Library Database from DBHelper
 * and return DataSets. Saves send several semicolon-separated statements in one batch through an
 * ldclasslibrary instance that DBConnection.Initconnection prepares. Every save first writes an
 * option-history entry through dalLDClassLibrary.
 */
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalInstrumentCharges : DalDispose
    {
        /// <summary>
        /// Obtained once in the constructor from the user object and used by both read methods; the
        /// save method does not use it and runs its own connection.
        /// </summary>
        private Database _gobjDatabase;

        #region Constructor

        /// <summary>
        /// CurrUserObj must be set before DBHelper.GetDatabase is called, because both the database
        /// choice and every later FIRMID filter come from this user.
        /// </summary>
        public dalInstrumentCharges(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _gobjDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Supplies FirmNumber, which every query in this class concatenates into its FIRMID
        /// conditions.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        #endregion Constructor

        #region Public Functions

        /// <summary>
        /// Returns one column, TSCODE, per row: the annexure fields joined with '~' in a fixed
        /// order, so callers split on '~' by position. Count is set to zero on entry.
        /// </summary>
        public DataSet GetInstrumentCharges(int? vRecordnumber, bool AllRecords, out int Count)
        {
            var objDataSet = new DataSet();
            DbCommand dbCommand = null;
            var SqlStr = string.Empty;

            try
            {
                Count = 0;

                // The AllRecords path adds no freeze filter and no row cap, so it returns every
                // joined row for the firm.
                if (AllRecords)
                {
                    SqlStr = "SELECT A.CEXCHCODE|| '~'|| A.CINSTRUMENTTYPE|| '~'||  A.CCHARGECODE|| '~'||";
                    SqlStr += "TO_CHAR(a.dstartdate,'dd/mm/yyyy')|| '~'||A.CDEBITACCOUNTCODE || '~'||TO_CHAR(A.NPERCENTAGE) || '~'||";
                    SqlStr += "TO_CHAR(a.dEnddate,'dd/mm/yyyy')|| '~'||";
                    SqlStr += "A.CCREDITACCOUNTCODE || '~' || A.CDEBITACCOUNTCODE1 || '~' || A.CCREDITACCOUNTCODE1 || '~' ||";
                    SqlStr += "NVL(A.CMEMORANDUMACCOUNTCODE,' ') ||'~'||TO_CHAR(A.NAMOUNT) ||'~'|| TO_CHAR(A.nHigh) ||'~'|| Trim(To_char(A.NMINIMUM))||'~'||";
                    // NVL fills null common fields and settlement type with '0' and a null
                    // memorandum account with a space, so a null doesn't break the '~' chain;
                    // cSpecialSett is appended without NVL.
                    SqlStr += "NVL(a.CCommon1,'0')||'~'||NVL(a.CCommon2,'0')||'~'||NVL(a.CCommon3,'0')||'~'||NVL(a.CCommon4,'0')||'~'||NVL(a.CCommon5,'0')||'~'|| NVL(a.exchgSettlType,'0')||'~'|| a.cSpecialSett TSCODE  ";
                    SqlStr += @" from INSTRUCHARGEANNEXURE  A,INSTRUMENTCHARGES  B";
                    SqlStr += @" WHERE  A.CEXCHCODE=B.CEXCHCODE AND B.CINSTRUMENTTYPE=A.CINSTRUMENTTYPE AND B.CCHARGECODE=A.CCHARGECODE AND B.DSTARTDATE=A.DSTARTDATE";
                    // Only A is filtered by firm here; the matching B.FIRMID condition is handed
                    // to DBHelper.QueryCreator together with the query text.
                    SqlStr = SqlStr + " AND A.FIRMID='" + CurrUserObj.FirmNumber + "'";
                    SqlStr = DBHelper.QueryCreator(new[] { SqlStr, "  B.FIRMID='" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                    SqlStr = "SELECT A.CEXCHCODE||'~'||A.CINSTRUMENTTYPE||'~'||  A.CCHARGECODE||'~'||";
                    SqlStr += "TO_CHAR(a.dstartdate,'dd/mm/yyyy')|| '~'||A.CDEBITACCOUNTCODE || '~'||TO_CHAR(A.NPERCENTAGE) || '~'||";
                    SqlStr += "TO_CHAR(a.dEnddate,'dd/mm/yyyy')|| '~'||";
                    SqlStr += "A.CCREDITACCOUNTCODE || '~' || A.CDEBITACCOUNTCODE1 || '~' || A.CCREDITACCOUNTCODE1 || '~' ||";
                    SqlStr += "NVL(A.CMEMORANDUMACCOUNTCODE,' ') ||'~'||TO_CHAR(A.NAMOUNT) ||'~'|| TO_CHAR(A.nHigh) ||'~'|| Trim(To_char(A.NMINIMUM))||'~'||";
                    SqlStr += "NVL(a.CCommon1,'0')||'~'||NVL(a.CCommon2,'0')||'~'||NVL(a.CCommon3,'0')||'~'||NVL(a.CCommon4,'0')||'~'||NVL(a.CCommon5,'0')||'~'|| NVL(a.exchgSettlType,'0')||'~'|| a.cSpecialSett TSCODE  ";
                    SqlStr += @" from INSTRUCHARGEANNEXURE  A,INSTRUMENTCHARGES  B";
                    SqlStr += @" WHERE  A.CEXCHCODE=B.CEXCHCODE AND B.CINSTRUMENTTYPE=A.CINSTRUMENTTYPE AND B.CCHARGECODE=A.CCHARGECODE AND B.DSTARTDATE=A.DSTARTDATE";

                    // With no record number, the query keeps only rows where freezereqexe is 0 and
                    // caps the result at 50 rows. With a record number, for example 10, it appends
                    // ROWNUM<=10 instead, drops the freeze filter and skips QueryCreator.
                    if (vRecordnumber == null)
                    {
                        SqlStr = SqlStr + " AND A.FIRMID='" + CurrUserObj.FirmNumber + "'";
                        SqlStr += "   and A.freezereqexe=0";
                        // This sits inside the branch taken only when AllRecords is false, so the
                        // 50-row cap is always added on this path.
                        if (!AllRecords)
                        {
                            SqlStr += "   and ROWNUM<=50";
                        }
                        SqlStr = DBHelper.QueryCreator(new[] { SqlStr, "  B.FIRMID='" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        SqlStr = SqlStr + " AND A.FIRMID='" + CurrUserObj.FirmNumber + "'";
                        SqlStr = SqlStr + " and ROWNUM<=" + vRecordnumber;
                    }
                }

                // Adds a default cursor parameter and then one named vrCursor before executing.
                // The command is disposed in finally whether or not execution throws.
                dbCommand = _gobjDatabase.GetSqlStringCommand(SqlStr);
                DBHelper.AddCursor(ref dbCommand);
                DBHelper.AddCursor(ref dbCommand, "vrCursor");
                objDataSet = _gobjDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return objDataSet;
        }

        /// <summary>
        /// Returns the distinct exchange code, transaction type and description rows, leaving out
        /// types 22, 39 and 62, then records an option-history entry.
        /// </summary>
        public DataSet LoadExchInstr()
        {
            var objDataSet = new DataSet();
            DbCommand dbCommand = null;
            var SqlStr = string.Empty;

            try
            {
                SqlStr = "SELECT DISTINCT EXCHANGETOTRANSACTIONTYPE.CEXCHCODE CEXCHCODE,";
                SqlStr += "EXCHANGETOTRANSACTIONTYPE.CTRANTYPE CTRANTYPE,";
                // The table is read through the Oracle database link named by the firm number
                // (table@link syntax), and a FIRMID condition is also passed to QueryCreator.
                SqlStr = SqlStr + "EXCHANGETOTRANSACTIONTYPE.CTRANTYPEDESCRIPTION CTRANTYPEDESCRIPTION FROM EXCHANGETOTRANSACTIONTYPE@" + CurrUserObj.FirmNumber + " ";
                SqlStr += "WHERE EXCHANGETOTRANSACTIONTYPE.CTRANTYPE NOT IN ('22','39','62')";
                SqlStr = DBHelper.QueryCreator(new[] { SqlStr, "  FIRMID='" + CurrUserObj.FirmNumber + "'" });
                dbCommand = _gobjDatabase.GetSqlStringCommand(SqlStr);
                DBHelper.AddCursor(ref dbCommand);
                DBHelper.AddCursor(ref dbCommand, "vrCursor");
                objDataSet = _gobjDatabase.ExecuteDataSet(dbCommand);
                // Option History
                string SomeString = "SELECT * FROM EXCHANGETOTRANSACTIONTYPE WHERE CTRANTYPE NOT IN ('22','39','62')";
                short Messageno = 5555;
                var objldclass = new dalLDClassLibrary(CurrUserObj);
                objldclass.OptionHistory("LN0004", SomeString, Messageno);
            }
            finally
            {
                if (dbCommand != null)
                dbCommand.Dispose();
            }
            return objDataSet;
        }

        /// <summary>
        /// UserAction "I" inserts one row into each table. "D" deletes and "M" both delete the rows
        /// for the given exchange, instrument type, charge code and start date, then reopen earlier
        /// periods. "M" inserts nothing itself. The method returns "S" on success.
        /// </summary>
        public string SaveIntrumentCharges(modInstruChargesParam modInstruCharge, string UserAction)
        {
            string functionReturnValue = null;
            var SqlStr = string.Empty;
            DbCommand dbCommand = null;
            var strsql = string.Empty;
            var objLdCommon = new ldclasslibrary();

            try
            {
                #region Insert Option History
                // FOR OPTION HISTORY
                string SomeString = "INSTRUMENTCHARGES WHERE CEXCHCODE='" + modInstruCharge.cExchcode
                                    + "' AND CINSTRUMENTTYPE='" + modInstruCharge.cIntstrumentType + "' AND CCHARGECODE='"
                                    + modInstruCharge.CHARGECODE + "' "
                                    + (UserAction == "D" ? "DELETED" : UserAction == "M" ? "MODIFIED" : "INSERTED");
                // The history entry is written before any check or change, so it is recorded even
                // if the delete is then refused or the batch fails.
                short Messageno = 2417;
                var objldclass = new dalLDClassLibrary(CurrUserObj);
                objldclass.OptionHistory("", SomeString, Messageno);
                #endregion Insert Option History

                SqlStr = null;
                // The non-short-circuit | is harmless here because both operands are plain string
                // comparisons.
                if (UserAction == "D" | UserAction == "M")
                {
                    // Only a delete is blocked when the charge already has rows in
                    // InstrumentCharteasyDetails; a modify skips this check.
                    if (UserAction == "D")
                    {
                        strsql = string.Empty;
                        strsql = strsql + "Select count(*) from InstrumentCharteasyDetails";
                        strsql += @" where CEXCHCODE='" + SqlQuote(modInstruCharge.cExchcode);
                        strsql += @"' and cInstrumenttype='" + SqlQuote(modInstruCharge.cIntstrumentType);
                        // The .NET "dd/MMM/yyyy" month abbreviation must match what Oracle's
                        // 'dd/mon/yyyy' accepts, and every date in this method uses the same
                        // pairing.
                        strsql += @"' and StartDate=to_date('" + modInstruCharge.dStartDate.ToString("dd/MMM/yyyy");
                        strsql += @"','dd/mon/yyyy') and cChargecode='" + SqlQuote(modInstruCharge.CHARGECODE);
                        strsql += @"' and Firmid='" + CurrUserObj.FirmNumber + "'";
                        // Initconnection is given objLdCommon before Ld_Datatable runs on it; the
                        // returned string is not used afterward.
                        string istrConnectionStr = DBConnection.Initconnection(CurrUserObj, objLdCommon);
                        DataTable tmpLdDataTable = objLdCommon.Ld_Datatable(strsql);
                        if (tmpLdDataTable != null)
                        {
                            if (tmpLdDataTable.Rows.Count > 0)
                            {
                                // The first column of the first row holds the count(*). Any value
                                // above zero aborts the delete before the batch is built.
                                if (Convert.ToInt32(tmpLdDataTable.Rows[0].ItemArray[0]) > 0)
                                {
                                    throw new Exception("Changes are not possible as Charges are already have been processed in EasyDetails Screen ");
                                }
                            }
                        }
                    }
                    SqlStr = "DELETE FROM INSTRUMENTCHARGES WHERE CEXCHCODE='" + SqlQuote(modInstruCharge.cExchcode) + "' AND  CINSTRUMENTTYPE='" + SqlQuote(modInstruCharge.cIntstrumentType);
                    SqlStr += "' AND DSTARTDATE=TO_DATE('" + modInstruCharge.dStartDate.ToString("dd/MMM/yyyy") + "','DD/MON/yyyy') AND   CCHARGECODE='" + SqlQuote(modInstruCharge.CHARGECODE) + "' AND FIRMID='" + CurrUserObj.FirmNumber + "';";

                    //' DELETE THE DATA FOR THE SPECIFIED DATE
                    SqlStr += " DELETE FROM INSTRUCHARGEANNEXURE WHERE CEXCHCODE='" + SqlQuote(modInstruCharge.cExchcode) + "' AND  CINSTRUMENTTYPE='" + SqlQuote(modInstruCharge.cIntstrumentType);
                    SqlStr += "' AND DSTARTDATE=TO_DATE('" + modInstruCharge.dStartDate.ToString("dd/MMM/yyyy") + "','DD/MON/yyyy') AND   CCHARGECODE='" + SqlQuote(modInstruCharge.CHARGECODE) + "' AND FIRMID='" + CurrUserObj.FirmNumber + "'";
                    // Annexure rows are removed only when the end date and percentage also match
                    // the supplied values, which is stricter than the INSTRUMENTCHARGES delete.
                    SqlStr = SqlStr + " AND dEndDate=TO_DATE('" + modInstruCharge.dEndDate.ToString("dd/MMM/yyyy") + "','DD/MON/yyyy') AND   NPERCENTAGE='" + modInstruCharge.nPercentage + "';";

                    //' PREVIOUS DATE CHANGED TO
                    SqlStr += "UPDATE INSTRUCHARGEANNEXURE SET DENDDATE=";
                    SqlStr += "NVL((SELECT MAX(DSTARTDATE) FROM INSTRUCHARGEANNEXURE WHERE CEXCHCODE='" + SqlQuote(modInstruCharge.cExchcode) + "' AND CINSTRUMENTTYPE='" + SqlQuote(modInstruCharge.cIntstrumentType);
                    // The new end date is the latest start date before the deleted one minus one
                    // day. For example, if the latest earlier start is day X, the open-ended
                    // earlier rows end on X-1. If there is no earlier start, NVL gives 31/DEC/9999
                    // minus one day.
                    SqlStr += "' AND DSTARTDATE<TO_DATE('" + modInstruCharge.dStartDate.ToString("dd/MMM/yyyy") + "','DD-MON-YYYY') and cChargeCode='" + SqlQuote(modInstruCharge.CHARGECODE) + "'), TO_DATE('" + "31/DEC/9999" + "', 'DD/MON/YYYY'))-1 WHERE CEXCHCODE='" + SqlQuote(modInstruCharge.cExchcode);
                    SqlStr += "' AND CINSTRUMENTTYPE='" + SqlQuote(modInstruCharge.cIntstrumentType) + "' AND CCHARGECODE='" + SqlQuote(modInstruCharge.CHARGECODE) + "'";
                    // Only earlier rows that are still open, with an end date of 31/DEC/9999 or
                    // null, are changed; rows that already have a real end date are left alone.
                    SqlStr = SqlStr + " AND DSTARTDATE<TO_DATE('" + modInstruCharge.dStartDate.ToString("dd/MMM/yyyy") + "','DD/MON/YYYY') AND  (DENDDATE=TO_DATE('" + "31/DEC/9999"+ "','DD/MON/YYYY') OR DENDDATE IS NULL) AND FIRMID='" + CurrUserObj.FirmNumber + "';";
                }
                else if (UserAction == "I")
                {
                    SqlStr = "INSERT INTO INSTRUMENTCHARGES  (CEXCHCODE,CINSTRUMENTTYPE,CCHARGECODE,DSTARTDATE,	CDEBITACCOUNTCODE,NPERCENTAGE,dEndDate,";
                    SqlStr += "CCREDITACCOUNTCODE,CDEBITACCOUNTCODE1, CCREDITACCOUNTCODE1, CMEMORANDUMACCOUNTCODE,NAMOUNT,NHIGH,NMINIMUM,CCOMMON1,CCOMMON2,CCOMMON3,CCOMMON4,CCOMMON5,FIRMID,exchgSettlType)  ";
                    SqlStr += "Values ('" + SqlQuote(modInstruCharge.cExchcode)  + "','" + SqlQuote(modInstruCharge.cIntstrumentType) + "',";
                    // The INSTRUMENTCHARGES row is written with placeholder accounts '000' and
                    // '00' and a percentage of 0. The real percentage goes only into the annexure
                    // row below.
                    SqlStr += "'" + SqlQuote(modInstruCharge.CHARGECODE) + "',TO_DATE('" + modInstruCharge.dStartDate.ToString("dd/MMM/yyyy") + "','DD/MON/YYYY'),'" + "000" +  "','" + 0;
                    SqlStr = SqlStr + "',TO_DATE('" + modInstruCharge.dEndDate.ToString("dd/MMM/yyyy") + "','DD/MON/YYYY'),'" + "000" +  "','00','','',0,0,0,'0','0','0','0','0','" + CurrUserObj.FirmNumber + "',NULL);";

                    SqlStr += "INSERT INTO INSTRUCHARGEANNEXURE  (CEXCHCODE,CINSTRUMENTTYPE,CCHARGECODE,DSTARTDATE,	CDEBITACCOUNTCODE,NPERCENTAGE,dEndDate,";
                    SqlStr += "CCREDITACCOUNTCODE,CDEBITACCOUNTCODE1,CCREDITACCOUNTCODE1,CMEMORANDUMACCOUNTCODE,NAMOUNT,NHIGH,NMINIMUM,CCOMMON1,CCOMMON2,CCOMMON3,CCOMMON4,CCOMMON5,FIRMID,exchgSettlType)  ";
                    SqlStr += "Values ('" + SqlQuote(modInstruCharge.cExchcode) + "','" + SqlQuote(modInstruCharge.cIntstrumentType) + "',";
                    SqlStr += "'" + SqlQuote(modInstruCharge.CHARGECODE)  + "',TO_DATE('" + modInstruCharge.dStartDate.ToString("dd/MMM/yyyy") + "','DD/MON/YYYY'),'" + "000";
                    // nPercentage is written unquoted, and the end date is written as a plain
                    // dd/MMM/yyyy string rather than through TO_DATE.
                    SqlStr += "','" + 0 + "'," + modInstruCharge.nPercentage + ",'" + modInstruCharge.dEndDate.ToString("dd/MMM/yyyy") + "'";
                    SqlStr += ",'" + "000";
                    SqlStr += "','" + "000";
                    SqlStr += "','" + "";
                    SqlStr += "'," + "0 ";
                    SqlStr += "," + "0 ";
                    SqlStr += "," + "0 ";
                    SqlStr += ",'0','0','0','0','0'" + ",'" + CurrUserObj.FirmNumber + "'" + ", NULL" + ");";
                }

                string cConnectionstr = DBConnection.Initconnection(CurrUserObj, objLdCommon);
                DataTable tmpLddatatable = objLdCommon.Ld_Datatable(SqlStr);
                string cErrormsg = string.Empty;
                // Ld_Datatable reports problems through gcErrormessage rather than by throwing, so
                // that message is checked and turned into an exception.
                if (ErrorHelper.HasError(objLdCommon.gcErrormessage, out cErrormsg))
                    throw new Exception(cErrormsg);
                functionReturnValue = "S";
            }
            catch (Exception ex)
            {
                // The caught message is rethrown only when ErrorHelper.HasError reports an error
                // for it; otherwise execution continues and the method returns null instead of
                // "S".
                string cErrormsg = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out cErrormsg))
                    throw new Exception(cErrormsg);
            }
            finally
            {
                if (dbCommand != null)
                dbCommand.Dispose();
            }
            return functionReturnValue;
        }

        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Doubles each apostrophe so the value stays inside its quoted SQL literal; for example
        /// A'B becomes A''B. A null input returns null, which string concatenation treats as empty.
        /// </summary>
        private static string SqlQuote(string vValue)
        {
            return vValue == null ? null : vValue.Replace("'", "''");
        }

        #endregion Private Functions
    }
}
