/*
 * Serves as the data-access layer for scrip book-type restrictions and courier dispatch records,
 * always scoped to the current user's firm number. Courier and import tables are also scoped by a
 * table name built from the first four characters of the financial year. The constructor wires a
 * shared ldclasslibrary (Objldclass) and an Enterprise Library database from the supplied modUser.
 * The other methods either build SQL text and run it, or hand Objldclass to helper libraries and
 * then read back its gcErrormessage, throwing when ErrorHelper.HasError reports a problem. Most
 * methods pass the shared Objldclass to DBConnection.Kill in a finally block whatever the outcome,
 * and the courier dispatch and XML import each run their writes inside one Oracle transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;

using Model;



using Ldcommon;
namespace DAL
{
    public partial class dalCompBookTyp
    {
        /// <summary>
        /// Enterprise Library database resolved from the current user in the constructor; only
        /// getScripCodedetails runs commands through it, while the other queries go through
        /// Objldclass or dalLDClassLibrary.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database objLDDB;
        /// <summary>
        /// Scratch copy of Objldclass.gcErrormessage, taken after each helper call so
        /// ErrorHelper.HasError can decide whether to throw; every method overwrites it, so it
        /// carries nothing between calls.
        /// </summary>
        string lcErrormessage;
        /// <summary>
        /// Backing field for CurrUserObj; supplies FirmNumber and FinancialYear to the SQL built in
        /// this class.
        /// </summary>
        private modUser _objUserdetails;
        /// <summary>
        /// Shared helper whose gcConn and gcErrormessage fields link this class and the external
        /// libraries; the courier dispatch uses its connection directly, and most methods hand it
        /// to DBConnection.Kill when they finish.
        /// </summary>
        Ldcommon.ldclasslibrary Objldclass = null;
        #region Interface

        /// <summary>
        /// The user must be stored before DBHelper.GetDatabase and DBConnection.Initconnection run,
        /// since both read CurrUserObj, and Objldclass must exist first because Initconnection
        /// receives it.
        /// </summary>
        public dalCompBookTyp(modUser vCurrUserObj)
        {
            Objldclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            objLDDB = DBHelper.GetDatabase(CurrUserObj);
            string Err = DBConnection.Initconnection(CurrUserObj, Objldclass, "");

        }

        /// <summary>
        /// Private wrapper over _objUserdetails; every firm and year filter here reads it, so a
        /// null user passed to the constructor fails at the latest at the first property access
        /// such as FirmNumber.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _objUserdetails; }
            set { _objUserdetails = value; }
        }




        #endregion

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal without ending
        /// it, e.g. O'Neil becomes O''Neil; null stays null, and string concatenation then renders
        /// it as an empty literal ''.
        /// </summary>
        private static string EscapeSql(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns SQL text only; nothing is executed. The query lists company name, scrip codes,
        /// ISIN, CUSIP and restriction date and reason from the restriction table, matched to type
        /// 'C' company masters and to the ISIN table.
        /// </summary>
        public string ScripSearch(string tcmainstring)
        {
            string lcScripstringdata = String.Empty;
            lcScripstringdata += " SELECT distinct lm.ccompanyname cCompanyname ," +
                                " ls.nscripcode nScripcode, " +
                                " ls.cscripcode cScripcode, " +
                                " tt.cisincode cIsincode, " +
                                " ls.ccusip cCusipcode, " +
                                " ls.crneffdate cRestrictionEffectiveDate, " +
                                " ls.crnreason cRestrictionReason" +
                                " FROM tbltraidpmbooktyperestriction ls" +
                                " LEFT JOIN LDMASTERS lm " +
                                " ON lm.nAccountCode    = ls.nScripcode" +
                                " AND lm.ctype          = 'C'";
            lcScripstringdata += "INNER JOIN TBLISINCODE tt ON ls.nscripcode=tt.nAccountCode";
            // The firm condition becomes part of the ON clause of the ISIN inner join, so rows
            // whose master belongs to another firm are dropped by that join rather than by a WHERE
            // clause.
            lcScripstringdata += " AND lm.nuserfirmcode = " + CurrUserObj.FirmNumber + "";

            // tcmainstring is appended verbatim with no separator, so the caller must start it
            // with its own space and keyword, e.g. " WHERE ls.nscripcode = 10 ORDER BY 1"; null or
            // empty leaves the base query unchanged.
            if (!string.IsNullOrEmpty(tcmainstring))
            {
                lcScripstringdata = lcScripstringdata + tcmainstring + "";
            }

            return lcScripstringdata;
        }

        /// <summary>
        /// Loads the firm's type 'C' company masters with ISIN, CUSIP and any book-type
        /// restriction, plus a count, through one command with two ref cursors. With vRecordnumber
        /// null it returns all of the firm's companies, limited to unlocked ones (dLockedOn null)
        /// unless AllRecords is true. With a value it returns only that account and AllRecords is
        /// ignored.
        /// </summary>
        public DataSet getScripCodedetails(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand cmd = null;
            StringBuilder sbLedgerqry = new StringBuilder();
            string Qry = string.Empty;
            try
            {
                Count = 0;


                // A missing ISIN comes back as '' rather than null; because both joins below are
                // LEFT JOINs, a company with no restriction or ISIN row still appears, with its
                // restriction columns null.
                sbLedgerqry.Append(@"SELECT lm.nAccountCode AS nAccountCode," +
                                        "lm.cAccountCode AS cAccountCode," +
                                        "lm.cCompanyName AS cCompanyName," +
                                        "(CASE WHEN tt.cisincode IS NOT NULL THEN tt.cisincode ELSE '' END) AS cisincode," +
                                        "lm.cCusipCode AS cCusipCode ");

                sbLedgerqry.Append(" ,ls.crneffdate cRestrictionEffectiveDate, ls.crnreason cRestrictionReason");

                sbLedgerqry.Append(" FROM LDMASTERS lm " +
                                   " LEFT JOIN tbltraidpmbooktyperestriction ls ON ls.nscripcode=lm.naccountcode" +
                                   " LEFT JOIN tblisincode tt ON lm.naccountcode=tt.naccountcode");

                if (vRecordnumber == null)
                {
                    sbLedgerqry.Append(@" WHERE cType = 'C' AND  NUSERFIRMCODE = " + CurrUserObj.FirmNumber + "");
                    if (AllRecords == false)
                    {
                        sbLedgerqry.Append("AND NVL(dLockedOn,NULL) IS NULL ");
                    }
                }
                else
                {
                    sbLedgerqry.Append(@" WHERE cType = 'C' AND NUSERFIRMCODE =" + CurrUserObj.FirmNumber + "" +
                                       " AND nAccountCode =" + vRecordnumber);
                    Qry = sbLedgerqry.ToString();
                }
                // tcValues holds the row query first and the count query second; this order
                // matches the cursor parameters added below, pRefCursor then pCountCursor.
                string[] tcValues = new string[2];
                tcValues[0] = sbLedgerqry.ToString();
                // The count covers every type 'C' master of the firm and ignores the lock filter
                // and the single-account filter, so it can exceed the number of rows returned.
                tcValues[1] = "SELECT COUNT(*) FROM LDMASTERS WHERE cType = 'C' AND NUSERFIRMCODE = " + CurrUserObj.FirmNumber + "";


                // DBHelper.QueryCreator turns the two statements into the single command text that
                // the two cursor parameters are attached to.
                Qry = DBHelper.QueryCreator(tcValues);
                cmd = objLDDB.GetSqlStringCommand(Qry);

                DBHelper.AddCursor(ref cmd, "pRefCursor");
                DBHelper.AddCursor(ref cmd, "pCountCursor");

                // After the dataset is filled, the error check reads the shared
                // Objldclass.gcErrormessage rather than anything returned by ExecuteDataSet.
                ds = objLDDB.ExecuteDataSet(cmd);
                lcErrormessage = Objldclass.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
            }
            finally
            {
                // The command is disposed on success and on failure; unlike the other methods,
                // this one does not call DBConnection.Kill.
                if (cmd != null)
                    cmd.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// Delegates to scripbookactive.getScripexbooktype with the shared Objldclass; the helper
        /// reports problems by setting gcErrormessage, which is turned into an exception here.
        /// </summary>
        public DataTable getScripexbooktype(string tcScripcode, int tnAngleselection)
        {
            try
            {
                DataTable objdatatable = new DataTable();
                scripbookactivation.scripbookactive obja = new scripbookactivation.scripbookactive();
                objdatatable = obja.getScripexbooktype (tcScripcode, tnAngleselection, Objldclass);
                lcErrormessage = Objldclass.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {

                    throw new Exception(lcErrormessage);
                }

                return objdatatable;
            }
            finally
            {
                // Runs whether the load succeeded or threw, so the shared Objldclass is handed to
                // DBConnection.Kill after every call.
                DBConnection.Kill(Objldclass);
            }
        }

        /// <summary>
        /// Passes the scrip code and XML file path to scripbookactive.Scripexbooktypeadd together
        /// with the shared Objldclass, then inspects gcErrormessage and throws when it signals a
        /// problem.
        /// </summary>
        public string Scripexbooktypeadd(string tcScripcode, string tcScripxmlfile)
        {
            try
            {
                string lcXmlString = string.Empty;
                scripbookactivation.scripbookactive obja = new scripbookactivation.scripbookactive();
                bool success = obja.Scripexbooktypeadd(tcScripcode, tcScripxmlfile, Objldclass);
                lcErrormessage = Objldclass.gcErrormessage;

                if (lcErrormessage.Contains(""))
                {
                    throw new Exception("No scrip found in scrip booktype In the XML file");
                }


                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return lcXmlString;
            }
            finally
            {
                // As with the other helper-backed methods, Kill runs on the shared Objldclass
                // whatever the outcome.
                DBConnection.Kill(Objldclass);
            }
        }

        /// <summary>
        /// Loads the courier master through a fresh ldclasslibrary while passing the shared
        /// Objldclass as its working context; the filter argument is always an empty string, so
        /// only tcOrdercriteria and tcMainstring shape the result.
        /// </summary>
        public DataTable getCouriermaster(int tnAngleselection, int tnDatasessionid, string tcOrdercriteria, string tcMainstring)
        {
            try
            {
                DataTable objdatatable = new DataTable();

                string tcFilter = String.Empty;
                Ldcommon.ldclasslibrary objldmaster = new Ldcommon.ldclasslibrary();
                objdatatable = objldmaster.getCouriermaster(tnAngleselection, tnDatasessionid, tcFilter, tcOrdercriteria, tcMainstring, Objldclass);
                string optionDesc = "COURIER MSTR MAINTENANCE";

                // The option history entry under code 1547 is written before the error check, so
                // it is recorded even when the load reported an error.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Observer", optionDesc, 1547, "", "", "", 0, true);



                lcErrormessage = Objldclass.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {

                    throw new Exception(lcErrormessage);
                }

                return objdatatable;
            }
            finally
            {
                DBConnection.Kill(Objldclass);
            }
        }

        /// <summary>
        /// Reads courier rows for one courier code on one date from the year-specific courier
        /// table, turning raw status codes into labels and ordering by document number.
        /// </summary>
        public DataTable getCourierGridDetails(string tcCourierCode, DateTime tdCourierdate)
        {
            try
            {
                string lcSql = String.Empty;


                lcSql = "SELECT cCourierCode,";
                lcSql += " dCourierDate,";
                lcSql += " nDocumentNumber,";
                lcSql += " cDocumentContents,";
                // Statuses are grouped by first letter: O and OG show as OCCUPIED; F, FG and FT as
                // FREE; R, RG and RT as READY; C, CG and CT as CANCELLED. Any other code passes
                // through unchanged.
                lcSql += " (CASE WHEN cCourierStatus = 'O' ";
                lcSql += " OR cCourierStatus = 'OG' THEN 'OCCUPIED' ";
                lcSql += " WHEN cCourierStatus = 'F' ";
                lcSql += " OR cCourierStatus = 'FG' ";
                lcSql += " OR cCourierStatus = 'FT' THEN 'FREE' ";
                lcSql += " WHEN cCourierStatus = 'R' ";
                lcSql += " OR cCourierStatus = 'RG' ";
                lcSql += " OR cCourierStatus = 'RT' THEN 'READY' ";
                lcSql += " WHEN cCourierStatus = 'C' ";
                lcSql += " OR cCourierStatus = 'CG' ";
                lcSql += " OR cCourierStatus = 'CT' THEN 'CANCELLED' ";
                lcSql += " ELSE cCourierStatus ";
                lcSql += " END)AS cCourierStatus,";
                lcSql += " cSmsMessage,";
                lcSql += " cPickupPerson,";
                lcSql += " cPickupmobilenumber,";
                lcSql += " oOwncode";
                // The table name uses the first four characters of FinancialYear, so that prefix
                // picks which OPR_xxxx_COURIER table is read; a FinancialYear shorter than four
                // characters makes Substring throw before any query runs.
                lcSql += " FROM OPR_" + CurrUserObj.FinancialYear.Substring(0, 4) + "_COURIER";
                lcSql += " WHERE NUSERFIRMCODE = " + CurrUserObj.FirmNumber + "";
                // The date is rendered with the dd/MMM/yyyy pattern and compared as text to
                // TRUNC(DCOURIERDATE), so the database converts it using its session date format;
                // any time part of tdCourierdate is dropped by the pattern.
                lcSql += " AND TRUNC(DCOURIERDATE) = '" + tdCourierdate.ToString("dd/MMM/yyyy") + "'";
                lcSql += " AND CCOURIERCODE = '" + EscapeSql(tcCourierCode) + "'";
                // Rows whose status is T, FT, RT or CT are excluded from the grid.
                lcSql += " AND (CCOURIERSTATUS != 'T' ";
                lcSql += " AND CCOURIERSTATUS != 'FT' ";
                lcSql += " AND CCOURIERSTATUS != 'RT'";
                lcSql += " AND CCOURIERSTATUS != 'CT')";
                lcSql += " ORDER BY NDOCUMENTNUMBER";

                DataTable Objdatatable = new DataTable();
                // The query runs through dalLDClassLibrary.LD_DataTable, but the error check reads
                // the shared Objldclass.gcErrormessage.
                Objdatatable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                lcErrormessage = Objldclass.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {

                    throw new Exception(lcErrormessage);
                }

                string optionDesc = "Courier GRID VIEW DETAILS";

                // The grid view is recorded in option history under code 1547, here only after the
                // error check has passed.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Observer", optionDesc, 1547, "", "", "", 0, true);




                return Objdatatable;
            }
            finally
            {
                DBConnection.Kill(Objldclass);
            }
        }

        /// <summary>
        /// Applies a list of courier grid rows in one transaction on Objldclass.gcConn. Rows with
        /// DeleteFlag "D" go through a count lookup on OPR_COURIER, and every other row is sent to
        /// USP_COURIERPUT. Either every row runs and the commit is followed by returning "TRUE", or
        /// the transaction is rolled back and an exception carrying only the original message is
        /// thrown.
        /// </summary>
        public string InsertUpCorierDispatch(List<ModCourierGridSC> _Courdet)
        {
            string lcRes = "FALSE";
            string lcSql = string.Empty;
            string lcdd = CurrUserObj.DataString;
            OracleTransaction objTranstion = null;
            // The transaction begins before the try block, so a failure to begin it propagates
            // directly, without the rollback or DBConnection.Kill.
            objTranstion = Objldclass.gcConn.BeginTransaction();

            // One command is reused for every item; BindByName lets the :pcCourierStatus
            // placeholder be matched by name rather than by position.
            OracleCommand cmd = Objldclass.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;

            cmd.Transaction = objTranstion;

            cmd.BindByName = true;

            try
            {

                foreach (var itm in _Courdet)
                {
                    // Cleared for each item because only the procedure path adds pcCourierStatus;
                    // otherwise the previous item's status would stay attached to the next
                    // statement.
                    cmd.Parameters.Clear();
                    // DeleteFlag is compared exactly, so "d" or " D" goes down the procedure path.
                    if (itm.DeleteFlag == "D")
                    {
                        string lMessage = string.Empty;
                        //Logging
                        lMessage = "courier number" + itm.CCOURIERCODE.Trim();
                        // The history entry for the row is written before that row's SQL runs.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Observer", lMessage, 1547, "", "", "", 0, true);
                        lcSql = string.Empty;
                        // The count matches firm, trimmed courier code, document number and the
                        // date in dd/MMM/yyyy, with values inlined and quotes doubled by
                        // EscapeSql; a null CCOURIERCODE makes Trim throw, which rolls back the
                        // whole batch.
                        lcSql = lcSql + @"SELECT COUNT(NDOCUMENTNUMBER) FROM OPR_COURIER" +
                               " WHERE " +
                               " NUSERFIRMCODE = " + CurrUserObj.FirmNumber +
                               " AND CCOURIERCODE = '" + EscapeSql(itm.CCOURIERCODE.Trim()) + "'" +
                               " AND NDOCUMENTNUMBER = '" + EscapeSql(Convert.ToString(itm.NDOCUMENTNUMBER)) + "'" +
                               " AND TRUNC(DCOURIERDATE) = '" + Convert.ToDateTime(itm.DCOURIERDATE).ToString("dd/MMM/yyyy") + "'";

                         cmd.CommandText = lcSql;
                        // ExecuteScalar returns the count as an object; Convert.ToInt32 turns it
                        // into nresultcount, which decides whether the command text is rebuilt.
                        int nresultcount = Convert.ToInt32(cmd.ExecuteScalar());

                        if (nresultcount > 0)
                        {
                            lcSql = string.Empty;
                            lcSql = lcSql + @"SELECT COUNT(NDOCUMENTNUMBER) FROM OPR_COURIER" +
                                   " WHERE " +
                                   " NUSERFIRMCODE = " + CurrUserObj.FirmNumber +
                                   " AND CCOURIERCODE = '" + EscapeSql(itm.CCOURIERCODE.Trim()) + "'" +
                                   " AND NDOCUMENTNUMBER = '" + EscapeSql(Convert.ToString(itm.NDOCUMENTNUMBER)) + "'" +
                                  " AND TRUNC(DCOURIERDATE) = '" + Convert.ToDateTime(itm.DCOURIERDATE).ToString("dd/MMM/yyyy") + "'";

                            cmd.CommandText = lcSql;
                        }
                        cmd.ExecuteNonQuery();



                    }
                    else
                    {
                        string lMessage = string.Empty;
                        //Logging
                        lMessage = "courier number" + itm.CCOURIERCODE.Trim();
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Observer", lMessage, 1547, "", "", "", 0, true);
                        lcSql = string.Empty;
                        // Builds an anonymous PL/SQL block calling USP_COURIERPUT. It passes firm
                        // number, courier code, document number, courier date, year prefix,
                        // today's date and the current time as HH24:MI plus ':00' (14:05 becomes
                        // 14:05:00), own code, contents, status and SMS text. The same fields then
                        // follow again, with the pickup person and mobile number added.
                        lcSql += "BEGIN USP_COURIERPUT(";
                        lcSql += " " + CurrUserObj.FirmNumber + "";
                        lcSql += " ,'" + EscapeSql(itm.CCOURIERCODE.Trim()) + "'";
                        lcSql += " ,'" + EscapeSql(Convert.ToString(itm.NDOCUMENTNUMBER)) + "'";
                        lcSql += " ,'" + Convert.ToDateTime(itm.DCOURIERDATE).ToString("dd/MMM/yyyy") + "'";
                        // Like the courier table name, the year argument is the first four
                        // characters of FinancialYear.
                        lcSql += " ,'" + CurrUserObj.FinancialYear.Substring(0, 4) + "'";
                        lcSql += " ,TRUNC(SYSDATE)";
                        lcSql += " ,TO_CHAR(SYSDATE,'HH24:MI')||':00'";
                        lcSql += " ,'" + EscapeSql(itm.OOWNCODE.Trim()) + "'";
                        lcSql += " ,'" + EscapeSql(itm.CDOCUMENTCONTENTS.Trim()) + "'";
                        // This first status value is the only bound parameter, and a null
                        // CCOURIERSTATUS is bound as DBNull; the second status copy further down
                        // is inlined through EscapeSql, so it becomes ''.
                        lcSql += " ,:pcCourierStatus";
                        cmd.Parameters.Add("pcCourierStatus", OracleDbType.Varchar2, (object)itm.CCOURIERSTATUS ?? DBNull.Value, ParameterDirection.Input);
                        // Null or empty SMS text is passed as '' rather than null; the pickup
                        // mobile number at the end is handled the same way.
                        lcSql += " ,'" + EscapeSql(string.IsNullOrEmpty(itm.CSMSMESSAGE) ? "" : itm.CSMSMESSAGE) + "'";

                        

                         lcSql += " ,'INSERT BY FIREWALL: LD_COURIER.DLL'";
                        lcSql += " ,'" + CurrUserObj.FirmNumber + "'";
                        lcSql += " ,'" + EscapeSql(itm.CCOURIERCODE.Trim()) + "'";
                        lcSql += " ,'" + EscapeSql(Convert.ToString(itm.NDOCUMENTNUMBER)) + "'";
                        lcSql += " ,'" + Convert.ToDateTime(itm.DCOURIERDATE).ToString("dd/MMM/yyyy") + "'";
                        lcSql += " ,'" + EscapeSql(itm.OOWNCODE.Trim()) + "'";
                        lcSql += " ,'" + EscapeSql(itm.CDOCUMENTCONTENTS.Trim()) + "'";
                        lcSql += " ,'" + EscapeSql(itm.CCOURIERSTATUS) + "'";
                        lcSql += " ,'" + EscapeSql(string.IsNullOrEmpty(itm.CSMSMESSAGE) ? "" : itm.CSMSMESSAGE) + "'";
                        lcSql += " ,'" + EscapeSql(itm.CPICKUPPERSON.Trim()) + "'";
                        lcSql += " ,'" + EscapeSql(string.IsNullOrEmpty(itm.CPICKUPMOBILENUMBER) ? "" : itm.CPICKUPMOBILENUMBER) + "');END; END;";

                        cmd.CommandText = lcSql;


                        // Any exception from an item, including Trim on a null OOWNCODE,
                        // CDOCUMENTCONTENTS or CPICKUPPERSON, skips the remaining items and lands
                        // in the catch.
                        int nresutl = cmd.ExecuteNonQuery();
                    }

                }

                // Commit happens only after every item has run; the command is disposed here on
                // the success path only.
                objTranstion.Commit();
                cmd.Dispose();
                cmd = null;
                lcRes = "TRUE";
            }
            catch (Exception ex)
            {
                // Rollback undoes every item of the batch; the rethrown exception keeps ex.Message
                // but not the original exception type or stack trace.
                objTranstion.Rollback();
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after commit or rollback, so the shared Objldclass is always handed to
                // DBConnection.Kill once the batch ends.
                DBConnection.Kill(Objldclass);
            }


            return lcRes;
        }

        /// <summary>
        /// Imports scrip book-type restrictions from an XML file into the year's OPR_ restriction
        /// table and its LOG_ counterpart, using the connection on the ldclasslibrary passed in
        /// rather than the shared one. It reports through loLdcommon.gcErrormessage and the bool
        /// result instead of throwing. It returns false with a message for a closed connection, a
        /// 32-bit process on a 64-bit OS, a missing file or any exception. On success it returns
        /// true with "SUCCESS IMPORTED - n", where n is the XML row count.
        /// </summary>
        public bool Scripexbooktypeadd_class(string tcScripcode, string tcScripxmlfile, Ldcommon.ldclasslibrary loLdcommon)
        {
            // The command is created before the state check, so gcConn must already exist even
            // when it is closed.
            OracleCommand lcCom = loLdcommon.gcConn.CreateCommand();
            OracleTransaction lcTran = null;
            string lcSql = string.Empty;

            try
            {
                //if the connection was not created then create a new connection
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Unable to Create connection";
                    return false;
                }

                // On a 64-bit OS only a 64-bit process may continue, and a 32-bit process closes
                // the connection and returns false; on a 32-bit OS the check is skipped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Please choose X64 Compiler Option and rebuild ...";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return false;
                    }
                }

                // Existence is checked before any parsing; for a missing file the connection is
                // closed and the message quotes the trimmed path.
                if (!System.IO.File.Exists(tcScripxmlfile))
                {
                    loLdcommon.gcErrormessage = "The File Doesn't Exist In specified Path (" + tcScripxmlfile.Trim() + ")";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return false;
                }

                DataTable objtable = new DataTable();
                System.Data.XmlReadMode eg;
                // DTD processing is set to Ignore and the resolver to null, so loading the file
                // neither processes a document type declaration nor fetches external resources.
                System.Xml.XmlReaderSettings loSettings = new System.Xml.XmlReaderSettings();
                loSettings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                loSettings.XmlResolver = null;
                using (System.Xml.XmlReader loReader = System.Xml.XmlReader.Create(tcScripxmlfile, loSettings))
                {
                    // ReadXml fills objtable; the columns read below (Scripcode, Bookcode, DPid,
                    // DPparty, AccType, Contractno, Action, acceser, accdate, acctime, Closedtype)
                    // must exist, or the row indexer throws and the import returns false.
                    eg = objtable.ReadXml(loReader);
                }

                // One array per output column, each sized to the row count, because all rows are
                // later sent in a single array-bound insert; slot i of every array belongs to XML
                // row i.
                string[] Scripcode = new string[objtable.Rows.Count];
                string[] Booktypecode = new string[objtable.Rows.Count];
                string[] Dpid = new string[objtable.Rows.Count];
                string[] Bnflacct = new string[objtable.Rows.Count];
                string[] Trantype = new string[objtable.Rows.Count];
                string[] Restyp = new string[objtable.Rows.Count];
                string[] Action = new string[objtable.Rows.Count];
                string[] Re_user = new string[objtable.Rows.Count];
                string[] Re_date = new string[objtable.Rows.Count];
                string[] Re_time = new string[objtable.Rows.Count];
                string[] Closedtype = new string[objtable.Rows.Count];


                // Each pass fills slot i of every array from row i; cells go through
                // Convert.ToString, so DBNull values become empty strings before any comparison.
                for (int i = 0; i <= objtable.Rows.Count - 1; i++)
                {
                    Scripcode[i] = Convert.ToString(objtable.Rows[i]["Scripcode"]);
                    Booktypecode[i] = Convert.ToString(objtable.Rows[i]["Bookcode"]);
                    string lcDpID = String.Empty;
                    // With DPid blank, the DP id is derived. For DPparty "Y", a Contractno of at
                    // most five characters and an AccType outside the listed exclusions, it is a
                    // fixed ten-digit prefix plus Contractno zero-padded to five digits ("123"
                    // becomes "00123"); which prefix is used depends on whether AccType is blank,
                    // 100, 101 or 102. Otherwise it is Contractno right-padded with spaces to ten
                    // characters.
                    if (Convert.ToString(objtable.Rows[i]["DPid"]).Trim() == "")
                    {
                        if (Convert.ToString(objtable.Rows[i]["DPparty"]).Trim() == "Y" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "1" && Convert.ToString(objtable.Rows[i]["Contractno"]).Trim().Length <= 5 && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "9" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "31" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "40" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "16" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "36" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "25" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "35" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "45" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "41" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "48" && Convert.ToString(objtable.Rows[i]["AccType"]).Trim() != "29")
                        {
                            if (String.IsNullOrWhiteSpace(Convert.ToString(objtable.Rows[i]["AccType"]).Trim()) || Convert.ToString(objtable.Rows[i]["AccType"]).Trim() == "100" || Convert.ToString(objtable.Rows[i]["AccType"]).Trim() == "101" || Convert.ToString(objtable.Rows[i]["AccType"]).Trim() == "102")
                            {
                                lcDpID = "1203320913" + Convert.ToString(objtable.Rows[i]["Contractno"]).Trim().PadLeft(5, '0');
                            }
                            else
                            {
                                lcDpID = "1203320931" + Convert.ToString(objtable.Rows[i]["Contractno"]).Trim().PadLeft(5, '0');
                            }


                        }
                        else
                        {

                            lcDpID = Convert.ToString(objtable.Rows[i]["Contractno"]).Trim().PadRight(10, ' ');
                        }

                        Dpid[i] = lcDpID;
                        // Bnflacct is Contractno right-padded with spaces to ten characters in
                        // both branches, e.g. "AB12" gains six spaces; a longer value is kept
                        // whole, not cut.
                        Bnflacct[i] = Convert.ToString(objtable.Rows[i]["Contractno"]).Trim().PadRight(10, ' ');
                        // Trantype starts as the trimmed AccType and may be replaced by the
                        // mappings further down.
                        Trantype[i] = Convert.ToString(objtable.Rows[i]["AccType"]).Trim();
                        if (Convert.ToString(objtable.Rows[i]["DPid"]).Trim() == "7875")
                        {
                            switch (Convert.ToString(objtable.Rows[i]["AccType"]).Trim())
                            {
                                case "2":
                                    Trantype[i] = "41";
                                    break;
                                case "3":
                                    Trantype[i] = "42";
                                    break;
                                case "10":
                                    Trantype[i] = "48";
                                    break;
                                case "22":
                                case "23":
                                    Trantype[i] = "45";
                                    break;
                                case "33":
                                    Trantype[i] = "35";
                                    break;
                                case "34":
                                    Trantype[i] = "36";
                                    break;
                                case "37":
                                    Trantype[i] = "31";
                                    break;
                                case "38":
                                    Trantype[i] = "25";
                                    break;
                                case "43":
                                    Trantype[i] = "16";
                                    break;
                                case "46":
                                    Trantype[i] = "40";
                                    break;
                                case "47":
                                    Trantype[i] = "09";
                                    break;
                                case "100":
                                    Trantype[i] = "90";
                                    break;
                                default:
                                    Trantype[i] = Convert.ToString(objtable.Rows[i]["AccType"]).Trim();
                                    break;

                            }
                        }
                    }
                    else
                    {
                        // With DPid present, DPid and Contractno are padded to ten characters and
                        // AccType to two, so "5" becomes "5 ".
                        Dpid[i] = Convert.ToString(objtable.Rows[i]["DPid"]).Trim().PadRight(10, ' ');
                        Bnflacct[i] = Convert.ToString(objtable.Rows[i]["Contractno"]).Trim().PadRight(10, ' ');
                        Trantype[i] = Convert.ToString(objtable.Rows[i]["AccType"]).Trim().PadRight(2, ' ');
                    }
                    // For DPparty "Y", AccType is remapped regardless of the DPid branch and
                    // overwrites the earlier Trantype. For example, 22 or 23 become 45, 47 becomes
                    // 09, and 95 becomes 01. Unlisted codes are kept trimmed, which also drops the
                    // two-character padding from the DPid-present branch.
                    if (Convert.ToString(objtable.Rows[i]["DPparty"]).Trim() == "Y")



                    {
                        switch (Convert.ToString(objtable.Rows[i]["AccType"]).Trim())
                        {
                            case "2":
                                Trantype[i] = "41";
                                break;
                            case "3":
                                Trantype[i] = "42";
                                break;
                            case "10":
                                Trantype[i] = "48";
                                break;
                            case "22":
                            case "23":
                                Trantype[i] = "45";
                                break;
                            case "33":
                                Trantype[i] = "35";
                                break;
                            case "34":
                                Trantype[i] = "36";
                                break;
                            case "37":
                                Trantype[i] = "31";
                                break;
                            case "38":
                                Trantype[i] = "25";
                                break;
                            case "43":
                                Trantype[i] = "16";
                                break;
                            case "46":
                                Trantype[i] = "40";
                                break;
                            case "47":
                                Trantype[i] = "09";
                                break;
                            case "100":
                                Trantype[i] = "90";
                                break;
                            case "95":
                                Trantype[i] = "01";
                                break;
                            default:
                                if (Convert.ToString(objtable.Rows[i]["AccType"]).Trim() == "")
                                {
                                    Trantype[i] = "0" + Convert.ToString(objtable.Rows[i]["AccType"]).Trim();
                                }

                                else
                                {
                                    Trantype[i] = Convert.ToString(objtable.Rows[i]["AccType"]).Trim();
                                }
                                break;

                        }
                    }

                    // Runs last, so a blank or whitespace AccType always ends as "01", whatever
                    // the branches above chose.
                    if (String.IsNullOrWhiteSpace(Convert.ToString(objtable.Rows[i]["AccType"]).Trim()))
                    {
                        Trantype[i] = "01";
                    }
                    // Action, acceser and accdate are copied as text without trimming or
                    // conversion.
                    Action[i] = Convert.ToString(objtable.Rows[i]["Action"]);
                    Re_user[i] = Convert.ToString(objtable.Rows[i]["acceser"]);
                    Re_date[i] = Convert.ToString(objtable.Rows[i]["accdate"]);
                    // acctime is read as a 16-bit integer: 1 gives "0000:00" and any other number
                    // gives "00:00"; a non-numeric or out-of-range value throws and the whole
                    // import returns false.
                    Re_time[i] = (Convert.ToInt16(objtable.Rows[i]["acctime"]) == 1) ? "0000:00" : "00:00";
                    // Closedtype maps D to "Y", P to "N" and blank to "0"; any other value is kept
                    // trimmed, so it can be longer than one character.
                    Closedtype[i] = ((Convert.ToString(objtable.Rows[i]["Closedtype"]).Trim() == "D") ?
                        "Y" :
                        (Convert.ToString(objtable.Rows[i]["Closedtype"]).Trim() == "P") ?
                        "N" : (Convert.ToString(objtable.Rows[i]["Closedtype"]).Trim() == "") ? "0" : Convert.ToString(objtable.Rows[i]["Closedtype"]).Trim());



                }

                lcCom.CommandType = CommandType.Text;
                // The transaction starts only after every row is prepared, so a bad row fails
                // before anything is written.
                lcTran = loLdcommon.gcConn.BeginTransaction();

                lcCom.Transaction = lcTran;
                // lcSql is still empty, so += starts the statement; the table name takes the first
                // four characters of loLdcommon.gcFinancialyear.
                lcSql += " INSERT INTO OPR_" + loLdcommon.gcFinancialyear.Substring(0, 4) + "_SCRIPEXBOOKTYPERESTRICTION (";
                lcSql = lcSql + @"SELECT NUSERFIRMCODE,";
                lcSql += " DPID,";
                lcSql += " CONTRACTNO,";
                lcSql += " TRANTYPE,";
                lcSql += " DSLIPDATE,";
                lcSql += " NSCRIPBAL,";
                lcSql += " NFROZLOCKINBAL,";
                lcSql += " NPLEDGEINGIVENBAL,";
                lcSql += " NSAHAREP,";
                lcSql += " NPLEDGENOMINEEBAL,";
                lcSql += " CEXBOOKTYPECODE,";
                lcSql += " CUSERID,";
                lcSql += " DUSERDATE,";
                lcSql += " CUSERTIME,";
                lcSql += " CREFNO)";
                lcSql += " VALUES (:pnUserfirmcode";
                lcSql += ",:pcDpid";
                lcSql += ",:pcBnflacct";
                lcSql += ",:pcTrantype";
                lcSql += ",:pdcurrdate";
                lcSql += ",:pnScripBalance";
                lcSql += ",:pnFroLockInBalance";
                lcSql += ",:pnLienBalance";
                lcSql += ",:pnSharesEscrowBalance";
                lcSql += ",:pnMaintainNomineeBalance";
                lcSql += ",:pcBooktypecode";
                lcSql += ",:pcUserId";
                lcSql += ",:pdUserdate";
                lcSql += ",:pcTime";
                lcSql += ",:pcrefno)";
                lcCom.CommandText = lcSql;

                lcCom.CommandType = CommandType.Text;
                //For Array Binding Feature
                lcCom.BindByName = true;
                // ArrayBindCount equals the number of XML rows, and each parameter Value below is
                // an array of that length, so one ExecuteNonQuery sends every row in a single
                // call.
                lcCom.ArrayBindCount = Scripcode.Count();

                // The size argument is the maximum length of each Varchar2 array element sent for
                // that parameter.
                OracleParameter oc_nUserfirmcode = new OracleParameter("pnUserfirmcode", OracleDbType.Varchar2, 10, ParameterDirection.Input);
                OracleParameter oc_cDpid = new OracleParameter("pcDpid", OracleDbType.Varchar2, 10, ParameterDirection.Input);
                OracleParameter oc_cBnflacct = new OracleParameter("pcBnflacct", OracleDbType.Varchar2, 12, ParameterDirection.Input);
                OracleParameter oc_cTrantype = new OracleParameter("pcTrantype", OracleDbType.Varchar2, 10, ParameterDirection.Input);
                OracleParameter oc_cRefno = new OracleParameter("pcrefno", OracleDbType.Varchar2, 2, ParameterDirection.Input);
                OracleParameter oc_nScripBalance = new OracleParameter("pnScripBalance", OracleDbType.Varchar2, 4, ParameterDirection.Input);
                OracleParameter oc_nFroLockInBalance = new OracleParameter("pnFroLockInBalance", OracleDbType.Varchar2, 15, ParameterDirection.Input);
                OracleParameter oc_nLienBalance = new OracleParameter("pnLienBalance", OracleDbType.Varchar2, 15, ParameterDirection.Input);
                OracleParameter oc_nSharesEscrowBalance = new OracleParameter("pnSharesEscrowBalance", OracleDbType.Varchar2, 2, ParameterDirection.Input);
                OracleParameter oc_nMaintainNomineeBalance = new OracleParameter("pnMaintainNomineeBalance", OracleDbType.Varchar2, 2, ParameterDirection.Input);
                OracleParameter oc_cBooktypecode = new OracleParameter("pcBooktypecode", OracleDbType.Varchar2, 10, ParameterDirection.Input);
                OracleParameter oc_cClosedtype = new OracleParameter("pcClosedtype", OracleDbType.Varchar2, 1, ParameterDirection.Input);



                // Values are matched to placeholders by name because BindByName is on, not by the
                // order in which parameters are added.
                oc_nUserfirmcode.Value = Scripcode;
                oc_cDpid.Value = Dpid;
                oc_cBnflacct.Value = Bnflacct;
                oc_cTrantype.Value = Trantype;
                oc_cRefno.Value = Restyp;
                oc_nScripBalance.Value = Action;
                oc_nFroLockInBalance.Value = Re_user;
                oc_nLienBalance.Value = Re_date;
                oc_nSharesEscrowBalance.Value = Re_time;
                oc_cBooktypecode.Value = Booktypecode;
                oc_cClosedtype.Value = Closedtype;

                lcCom.Parameters.Add(oc_nUserfirmcode);
                lcCom.Parameters.Add(oc_cDpid);
                lcCom.Parameters.Add(oc_cBnflacct);
                lcCom.Parameters.Add(oc_cTrantype);
                lcCom.Parameters.Add(oc_cRefno);
                lcCom.Parameters.Add(oc_nScripBalance);
                lcCom.Parameters.Add(oc_nFroLockInBalance);
                lcCom.Parameters.Add(oc_nLienBalance);
                lcCom.Parameters.Add(oc_nSharesEscrowBalance);
                lcCom.Parameters.Add(oc_nMaintainNomineeBalance);
                lcCom.Parameters.Add(oc_cBooktypecode);
                lcCom.Parameters.Add(oc_cClosedtype);


                int result = lcCom.ExecuteNonQuery();
                // The parameter collection is cleared so the same OracleParameter objects, still
                // holding their arrays, can be attached to the log insert.
                lcCom.Parameters.Clear();

                lcCom.CommandText = lcSql;

                lcSql = string.Empty;

               


                // The log statement targets the LOG_ table with the same year prefix and the same
                // placeholders, so the same arrays feed it.
                lcSql = lcSql + @"INSERT INTO LOG_" + loLdcommon.gcFinancialyear.Substring(0, 4) + "_SCRIPEXBOOKTYPERESTRICTION (";
                lcSql = lcSql + @"SELECT NUSERFIRMCODE,";
                lcSql = lcSql + @" DPID,";
                lcSql = lcSql + @" CONTRACTNO,";
                lcSql = lcSql + @" TRANTYPE,";
                lcSql = lcSql + @" DSLIPDATE,";
                lcSql = lcSql + @" NSCRIPBAL,";
                lcSql = lcSql + @" NFROZLOCKINBAL,";
                lcSql = lcSql + @" NPLEDGEINGIVENBAL,";
                lcSql = lcSql + @" NSAHAREP,";
                lcSql = lcSql + @" NPLEDGENOMINEEBAL,";
                lcSql = lcSql + @" CEXBOOKTYPECODE,";
                lcSql = lcSql + @" CUSERID,";
                lcSql = lcSql + @" DUSERDATE,";
                lcSql = lcSql + @" CUSERTIME,";
                lcSql = lcSql + @" CREFNO)";
                lcSql = lcSql + @" VALUES (:pnUserfirmcode";
                lcSql = lcSql + @",:pcDpid";
                lcSql = lcSql + @",:pcBnflacct";
                lcSql = lcSql + @",:pcTrantype";
                lcSql = lcSql + @",:pdcurrdate";
                lcSql = lcSql + @",:pnScripBalance";
                lcSql = lcSql + @",:pnFroLockInBalance";
                lcSql = lcSql + @",:pnLienBalance";
                lcSql = lcSql + @",:pnSharesEscrowBalance";
                lcSql = lcSql + @",:pnMaintainNomineeBalance";
                lcSql = lcSql + @",:pcBooktypecode";
                lcSql = lcSql + @",:pcUserId";
                lcSql = lcSql + @",:pdUserdate";
                lcSql = lcSql + @",:pcTime";
                lcSql = lcSql + @",:pcrefno) ";
                lcCom.CommandText = lcSql;
                lcCom.CommandType = CommandType.Text;
                //For Array Binding Feature
                lcCom.BindByName = true;
                // The bind count is set again to the same row count, because the arrays are
                // unchanged.
                lcCom.ArrayBindCount = Scripcode.Count();

                // The parameters are added in a different order than for the first insert; with
                // BindByName on, only their names matter.
                lcCom.Parameters.Add(oc_nUserfirmcode);
                lcCom.Parameters.Add(oc_cDpid);
                lcCom.Parameters.Add(oc_cClosedtype);
                lcCom.Parameters.Add(oc_cBooktypecode);
                lcCom.Parameters.Add(oc_cBnflacct);
                lcCom.Parameters.Add(oc_cTrantype);
                lcCom.Parameters.Add(oc_cRefno);
                lcCom.Parameters.Add(oc_nScripBalance);
                lcCom.Parameters.Add(oc_nFroLockInBalance);
                lcCom.Parameters.Add(oc_nLienBalance);
                lcCom.Parameters.Add(oc_nSharesEscrowBalance);

                lcCom.ExecuteNonQuery();



                // Both inserts commit together; if either throws, the catch rolls back both.
                lcTran.Commit();
                loLdcommon.gcErrormessage = "SUCCESS IMPORTED - " + objtable.Rows.Count;
                return true;
            }
            catch (Exception ex)
            {
                // lnline stays 0 unless the stack trace matches the regex pattern and the text
                // after it converts to an integer; the value is appended to the message after the
                // method name.
                int lnline = 0;

                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "in *: *line *"))
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "in *: *line *").Index > 0)
                        lnline = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("in *: *line *", 0) + 6));

                // The message combines ex.Message with the current method's name, obtained through
                // reflection.
                loLdcommon.gcErrormessage = "Error      : " + ex.Message + Environment.NewLine +
                                            "Method     : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : " + lnline;

                //Rollback in case of an exception.
                if (lcTran != null) lcTran.Rollback();

                //Close the connection.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    // The connection is closed on failure, so loLdcommon.gcConn has to be reopened
                    // before it is used again.
                    loLdcommon.gcConn.Close();
                }

                // The error log receives the stack trace, the message, the firm, the user id
                // joined with the login IP address, and lcSql, which holds whichever statement was
                // built last.
                loLdcommon.WriteToErrorLog("LD_SCRIPEXBOOKTYPEADD", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);

                // Returns false instead of rethrowing; callers must read gcErrormessage to learn
                // the reason.
                return false;
            }

        }
    }
}
