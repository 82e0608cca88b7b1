/*
 * Returns report tables for a firm and a date range. getTransactiondate lists distinct settlement
 * dates, each with any matching holiday. getOutSourceStatic runs a turnover check query and calls
 * dalvezo.rel.Outsourcestatic only when that query returns rows. getOutSourceStaticwithnewformat
 * records the enquiry and hands the work straight to a builder chosen by format and commodity. The
 * constructor opens the connection and fetches the Database that the SQL methods share, and every
 * public method calls DBConnection.Kill with the shared cLDExceptions in a finally block.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web;
using AldeRia;
using RetData;
using CommonHelper;
using System.Globalization;


namespace DAL
{
    public class DALOutSourceStatic
    {
        /// <summary>
        /// Fetched once in the constructor for the current user. Every SQL text command in this
        /// class runs through it, including after getOutSourceStatic reinitializes the connection
        /// for another firm.
        /// </summary>
        private Database ldDB;

        /// <summary>
        /// Shared error carrier that is passed to connection setup, to Kill and to the dalvezo.rel
        /// builders. The builders report failures through its gcErrormessage, which the methods
        /// then test with ErrorHelper.HasError.
        /// </summary>
        private Ldcommon.ldclasslibrary cLDExceptions = null;
        private Model.modUser cModLDUsers = null;
        /// <summary>
        /// Created once per object and passed to every dalvezo.rel builder call in this class.
        /// </summary>
        private Ldcommon.ldclasslibrary refOutwardBrokerage = null;
        /// <summary>
        /// Initializes the connection for the user's firm and then fetches the Database. The value
        /// returned by Initconnection is not used.
        /// </summary>
        public DALOutSourceStatic(Model.modUser currUser)
        {
            cLDExceptions = new Ldcommon.ldclasslibrary();
            cModLDUsers = currUser;
            var connResult = DBConnection.Initconnection(currUser, cLDExceptions);
            ldDB = DBHelper.GetDatabase(cModLDUsers);
            refOutwardBrokerage = new Ldcommon.ldclasslibrary();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
        /// AB'C becomes AB''C. A null input returns null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns distinct settlement dates on or after tdfromdate for the firm as dd/mm/yyyy
        /// text, each paired with a WHL_HOLIDAY description found by an outer join on the date.
        /// </summary>
        public DataTable getTransactiondate(string tcfirmnumber, DateTime tdfromdate)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable objDT = new DataTable();
                DbCommand cmd = null;
                var vError = cLDExceptions.gcErrormessage; objDT = null;
                try
                {
                    var strSql = string.Empty;
                    try
                    {
                       
                            // Round-trips the date through yyyy-MM-dd text to drop the time of
                            // day, so a value with a time becomes midnight of the same day before
                            // it is formatted as dd/MM/yyyy.
                            DateTime dtfrmdate = DateTime.ParseExact(tdfromdate.ToString("yyyy-MM-dd"), "yyyy-MM-dd", new CultureInfo("en-US"));
                            strSql = strSql + " select distinct to_char(d.taktdate, 'dd/mm/yyyy') taktdate, b.tcholidaydescription from scrip1 a, WHL_HOLIDAY b ";
                            strSql = strSql + " , sett1 d  where a.tcisin = d.tcisin  and b.tcholidaydescription !=  'Settlement Holidays' ";
                            strSql = strSql + " and d.tcfirmnumber = '" + EscapeSqlText(tcfirmnumber) + "' and d.taktdate >= '" + dtfrmdate.ToString("dd/MM/yyyy") + "' ";
                            // The (+) on the holiday date keeps settlement dates that have no
                            // holiday row. The ORDER BY parses the dd/mm/yyyy text back to a date
                            // so rows sort by day rather than as strings.
                            strSql = strSql + " and b.tdholidaydate(+) = d.taktdate order by to_date(taktdate,'dd/mm/yyyy')";

                        cmd = ldDB.GetSqlStringCommand(strSql);
                        // Registers the cursor parameter named by SQLCommonGeneral.CURSOR on the
                        // command before it executes.
                        DBHelper.AddCursor(ref cmd, SQLCommonGeneral.CURSOR);
                        ds = ldDB.ExecuteDataSet(cmd);
                        objDT = ds.Tables[0];
                    }
                    catch (Exception ex)
                    {
                        // Rethrows with only the message, so the caller does not receive the
                        // original exception type or stack trace.
                        throw new Exception(ex.Message);
                    }
                    return objDT;
                }
                finally { cmd?.Dispose(); }
            }
            finally
            {
                // Runs after the inner finally has disposed the command, on both the success and
                // the failure path.
                DBConnection.Kill(cLDExceptions);
            }

        }

        /// <summary>
        /// Records the enquiry and reconnects under the requested firm when it differs from the
        /// user's. It then runs a check query across not-processed and processed turnover, and only
        /// when that query returns rows does it build the real result with Outsourcestatic.
        /// </summary>
        public DataTable getOutSourceStatic(string tcfirmnumber, DateTime tdfromdate, DateTime tdtodate, int tnDatasessionid, int tncommodity, string tcImportClientList)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable objDT = new DataTable();
                DataTable objDT1 = new DataTable();
                DbCommand cmd = null;
                var vError = cLDExceptions.gcErrormessage; objDT = null; objDT1 = null;

                // The history buffer is the two dates joined by a pipe, in the form
                // yyyy-MM-dd|yyyy-MM-dd. The same option 2076 is used by
                // getOutSourceStaticwithnewformat.
                var strBuffer = tdfromdate.ToString("yyyy-MM-dd") + "|" + tdtodate.ToString("yyyy-MM-dd") + "";
                new dalLDClassLibrary(cModLDUsers).OptionHistory(SQLCommonGeneral.REFENQUIRY, strBuffer, 2076, SQLCommonGeneral.REFSYSTEM, "", "");

                dalvezo.rel relOutSource = new dalvezo.rel();
                // Both sides are trimmed before comparing, so 'F01 ' matches 'F01'. FirmNumber is
                // switched to the requested firm only for the Initconnection call and is set back
                // in finally, even if Initconnection throws.
                if (tcfirmnumber.Trim() != cModLDUsers.FirmNumber.Trim())
                {
                    var modLDUserss = cModLDUsers;
                    var lcOrigFirmNumber = modLDUserss.FirmNumber;
                    modLDUserss.FirmNumber = tcfirmnumber;                    
                    try { var connResult = DBConnection.Initconnection(modLDUserss, cLDExceptions); }
                    finally { modLDUserss.FirmNumber = lcOrigFirmNumber; }
                }
                // These dd/MM/yyyy strings go into the table-function calls below. The to date
                // feeds the not-processed function and the from date feeds the processed one.
                var sFromDate = tdfromdate.ToString("dd/MM/yyyy");
                var sToDate = tdtodate.ToString("dd/MM/yyyy");

                try
                {
                    var strSql = string.Empty;
                    // The SQL is COMMONSELECT, then NONDELSELECT over FNBRKTURNOVER_NOTPROCESSED,
                    // then COMMONSELECT again, then NONDELSELECT over FNBRKTURNOVER, all joined
                    // with UNION ALL. The (+) joins make FIN1 optional and attach only its rows
                    // with received-paid '1' and remisier type 'P'.
                    strSql = SQLCommonGeneral.COMMONSELECT;
                    strSql += " UNION ALL" + SQLCommonGeneral.NONDELSELECT;
                    strSql += " FROM TABLE (BLINNER.FNBRKTURNOVER_NOTPROCESSED ('" + sToDate + "', ";
                    strSql += "'" + EscapeSqlText(tcfirmnumber) + "'))A, " + SQLCommonGeneral.CONTRACT + " B," + SQLCommonGeneral.SCRIP1 + " C, FIN1 D, " + SQLCommonGeneral.CLIENT2 + " E WHERE A.TCBRANCHCODE=E.TCBRANCHCODE AND A.TCBILLFLAG=B.TCBILLFLAG AND A.TCNORMAL=B.TCNORMAL AND B.TCOLDCONTRACTNO=D.VC2CONTRACTREFERENCE(+) AND A.TCFIRMNUMBER=D.TCFIRMNUMBER(+) AND D.TCRECEIVEDPAID(+)='1' AND D.TCREMISIERTYPE(+)='P'";
                    // When tncommodity is 0 the not-processed branch takes segments '0000' and
                    // '7777'; any other value takes '7777' only.
                    if (tncommodity == 0)
                    {
                        strSql += " AND A.TCSEGMENTCODE in('0000','7777')";
                    }
                    else
                    {
                        strSql += " AND A.TCSEGMENTCODE ='7777'";
                    }
                    strSql += "  UNION ALL ";
                    strSql += SQLCommonGeneral.COMMONSELECT;
                    strSql += " UNION ALL" + SQLCommonGeneral.NONDELSELECT;
                    strSql += " FROM TABLE (BLINNER.FNBRKTURNOVER ('" + sFromDate + "', ";
                    strSql += "'" + EscapeSqlText(tcfirmnumber) + "'))A, " + SQLCommonGeneral.CONTRACT + " B," + SQLCommonGeneral.SCRIP1 + " C, FIN1 D, " + SQLCommonGeneral.CLIENT2 + " E WHERE A.TCBRANCHCODE=E.TCBRANCHCODE AND A.TCBILLFLAG=B.TCBILLFLAG AND A.TCNORMAL=B.TCNORMAL AND B.TCOLDCONTRACTNO=D.VC2CONTRACTREFERENCE(+) AND A.TCFIRMNUMBER=D.TCFIRMNUMBER(+) AND D.TCRECEIVEDPAID(+)='1' AND D.TCREMISIERTYPE(+)='P'";
                    // The processed branch uses '0000' alone when tncommodity is 0 and '7777'
                    // otherwise. COMMONORDER is appended only here, after the last UNION ALL
                    // branch, so it orders the whole result.
                    if (tncommodity == 0)
                    {
                        strSql += " AND A.TCSEGMENTCODE ='0000'" + SQLCommonGeneral.COMMONORDER;
                    }
                    else
                    {
                        strSql += " AND A.TCSEGMENTCODE ='7777'" + SQLCommonGeneral.COMMONORDER;
                    }

                    cmd = ldDB.GetSqlStringCommand(strSql);
                    DBHelper.AddCursor(ref cmd, SQLCommonGeneral.CURSOR);
                    ds = ldDB.ExecuteDataSet(cmd);
                    objDT1 = ds.Tables[0];

                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                // The check query's rows are never returned on their own; they only decide whether
                // Outsourcestatic runs. When there are no rows, the empty check table is returned
                // instead.
                if (objDT1.Rows.Count > 0)
                {
                    // The builder receives the original DateTime values rather than the formatted
                    // strings and reports errors through cLDExceptions, which are tested
                    // immediately afterwards.
                    objDT = relOutSource.Outsourcestatic(tdfromdate, tdtodate, cLDExceptions, tnDatasessionid, tcImportClientList, refOutwardBrokerage);
                    vError = cLDExceptions.gcErrormessage;
                    if (ErrorHelper.HasError(vError))
                        throw new Exception(vError);

                    return objDT;
                }
                else
                {
                    return objDT1;
                }
            }
            finally
            {
                DBConnection.Kill(cLDExceptions);
            }

        }



        /// <summary>
        /// Runs no SQL of its own and does not switch firms; it calls DBConnection.Kill when done. It
        /// records the enquiry with the file format and a New marker, then picks a builder.
        /// </summary>
        public DataTable getOutSourceStaticwithnewformat(string tcfirmnumber, DateTime tdfromdate, DateTime tdtodate, int tnDatasessionid, int tncommodity, string tcImportClientList, int tnBounceContract, string FileFormat)
        {
            try
            {
            DataTable objDT = new DataTable();
            dalvezo.rel relOutSource = new dalvezo.rel();
            

            // The buffer adds the file format and a literal New after the two dates, giving for
            // example yyyy-MM-dd|yyyy-MM-dd|SS3|New.
            var strBuffer = tdfromdate.ToString("yyyy-MM-dd") + "|" + tdtodate.ToString("yyyy-MM-dd") + "|" + FileFormat + "|New";
            new dalLDClassLibrary(cModLDUsers).OptionHistory(SQLCommonGeneral.REFENQUIRY, strBuffer, 2076, SQLCommonGeneral.REFSYSTEM, "", "");

            // Only tncommodity 1 uses the commodity builders: SS3, matched case-sensitively, picks
            // the _gst variant and any other format picks the plain one. Any other tncommodity
            // uses Outsourcestaticwithnewformat whatever FileFormat is.
            if (tncommodity == 1)
            {
                if (FileFormat == "SS3")
                    objDT = relOutSource.CommodityOutsourcestaticwithnewformat_gst(tdfromdate, tdtodate, cLDExceptions, tnDatasessionid, tcImportClientList, refOutwardBrokerage, tnBounceContract);
                else
                    objDT = relOutSource.CommodityOutsourcestaticwithnewformat(tdfromdate, tdtodate, cLDExceptions, tnDatasessionid, tcImportClientList, refOutwardBrokerage, tnBounceContract);
            }
            else
            {
                objDT = relOutSource.Outsourcestaticwithnewformat(tdfromdate, tdtodate, cLDExceptions, tnDatasessionid, tcImportClientList, refOutwardBrokerage, tnBounceContract);
            }
            // The builders return errors in gcErrormessage rather than throwing them, so this
            // check is what turns a builder error into an exception.
            var vErr = cLDExceptions.gcErrormessage;
            if (ErrorHelper.HasError(vErr))
                throw new Exception(vErr);

            return objDT;
            }
            finally
            {
                DBConnection.Kill(cLDExceptions);
            }
        }
    }
}
