/*
 * Reads per-client brokerage and notification settings from an Oracle database through the shared
 * connection held by the ldclasslibrary object passed in. Each of the five methods follows the
 * same path: it checks that the connection is open, refuses to run in a 32-bit process on a 64-bit
 * OS, builds a query filtered by the library's firm number and the given client code, and fills a
 * new DataTable through an adapter stored on the library object. Outcomes are reported through
 * gcErrormessage rather than thrown. Null is returned for a closed connection, a bitness mismatch,
 * no rows or any exception, and the message text tells these cases apart. The caller must open
 * gcConn beforehand and must check for null, because an empty result or a bitness mismatch closes
 * the connection, while a successful read or an exception leaves it open.
 */
using System;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class ldbackofficeclass
    {


        /// <summary>
        /// Returns the turnover slabs for one client of the current firm: the turnover_fr and
        /// turnover_to bounds, the brokerage percentage, the effective dates and four SMS category
        /// flags. It returns null when there is no row or the read fails, with the reason in
        /// gcErrormessage.
        /// </summary>
        public System.Data.DataTable getTurnOverBrokerage(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {


            string lcquery;
            System.Data.DataTable ldt;

            // The connection is never opened here. A closed connection returns null at once, and
            // the only state it changes is the message.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {

                loldclasslibrary.gcErrormessage = "Cannot connect the database.";

                return null;

            }


            // This is true only for a 32-bit process on a 64-bit OS. That case reports "Error" and
            // also closes the shared connection, so the caller has to reopen it before any further
            // call.
            if (System.Environment.Is64BitOperatingSystem && System.Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Error";


                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {

                    loldclasslibrary.gcConn.Close();

                }


                return null;
            }



            try
            {

                // A fresh table is made on each call, so rows from an earlier call are never mixed
                // into this result.
                lcquery = string.Empty; ldt = new System.Data.DataTable();

                lcquery = "select a.client_code, ";

                lcquery = lcquery + " a.turnover_fr, ";

                lcquery = lcquery + " a.turnover_to, ";

                lcquery = lcquery + " a.brokerage_percentage, ";

                lcquery = lcquery + " a.eff_from , ";

                lcquery = lcquery + " a.eff_to , ";

                // nvl turns a null flag into 'F', so the four flag columns are never null in the
                // result. Callers read them under the aliases fire_stp, fire_ltp, fire_chg and
                // fire_vol, not under the column names.
                lcquery = lcquery + " nvl(a.SMSCAT_FIRE_STP,'F') fire_stp ,  ";

                lcquery = lcquery + " nvl(a.SMSCAT_FIRE_LTP,'F') fire_ltp ,  ";

                lcquery = lcquery + " nvl(a.SMSCAT_FIRE_CHG,'F') fire_chg ,  ";

                lcquery = lcquery + " nvl(a.SMSCAT_FIRE_VOLUME,'F') fire_vol  ";

                // The firm filter comes from gcFirmnumber on the library object, not from an
                // argument. Every query here is scoped to whichever firm that object holds.
                lcquery = lcquery + " from client_turnover3_mst a  WHERE  a.firmnumber = :firmnumber ";

                lcquery = lcquery + " and a.client_code = :clientcode ";

                OracleCommand locommand = new OracleCommand(lcquery, loldclasslibrary.gcConn);
                // ODP.NET binds parameters by position unless this is set. With it set, values are
                // matched to :firmnumber and :clientcode by name, so the order of the Add calls
                // does not matter.
                locommand.BindByName = true;
                locommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                // A null client code is sent as DBNull. An SQL equality against NULL is never
                // true, so a null code yields zero rows and ends in the empty branch below.
                locommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                // The adapter is kept on the shared library object and replaces any adapter left
                // by an earlier call. Fill leaves an already open connection open.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                loldclasslibrary.moDataadapter.Fill(ldt);


                // An empty result returns null, not an empty table, and closes the shared
                // connection. Any later call on the same library object then fails the open check
                // until the caller reopens gcConn.
                if (ldt.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {

                        loldclasslibrary.gcConn.Close();

                    }

                    loldclasslibrary.gcErrormessage = "No Matching Records found.";

                    return null;

                }

                else
                {

                    // The count is appended with no separator, so 3 rows give "Matching Records
                    // found.3". The connection stays open on this path.
                    loldclasslibrary.gcErrormessage = "Matching Records found." + ldt.Rows.Count.ToString();

                    return ldt;


                }


            }

            catch (Exception e)
            {

                int liline = 0;

                if (Regex.IsMatch(e.StackTrace, @":line [0-9]+"))
                {
                    if (Regex.Match(e.StackTrace, @":line [0-9]+").Index > 0)
                    {
                        liline = Convert.ToInt32(Regex.Match(e.StackTrace, @":line ([0-9]+)").Groups[1].Value);
                    }
                }


                // Only the exception message is kept. The connection is not closed on this path,
                // so it stays in whatever state the failure left it.
                loldclasslibrary.gcErrormessage = e.Message;

                return null;

            }


        }


        /// <summary>
        /// Returns the client's user-defined brokerage entries that are active today. The columns
        /// and date window match getUserDefine, but this query has no ORDER BY, so no row order is
        /// guaranteed.
        /// </summary>
        public System.Data.DataTable getUserDefineDetailsII(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {


            string lcquery;
            System.Data.DataTable ldt;

            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {

                loldclasslibrary.gcErrormessage = "Cannot connect the database.";

                return null;

            }


            if (System.Environment.Is64BitOperatingSystem && System.Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Error";


                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {

                    loldclasslibrary.gcConn.Close();

                }


                return null;
            }



            try
            {

                lcquery = string.Empty; ldt = new System.Data.DataTable();

                // TIME_STAMP is formatted to text in SQL as 'DD-MON-YY HH24:MI:SS', so callers
                // receive a string column named TIME_STAMPTIME, not a date.
                lcquery = "SELECT USER_DEFINE_STDATE,USER_DEFINE_END_DATE,A.USERDEFINED_SCRIPT,A.CLIENT_CODE,TO_CHAR(A.TIME_STAMP, 'DD-MON-YY HH24:MI:SS') TIME_STAMPTIME,  ";

                lcquery = lcquery + "a.USER_DEFINE_TIMING, a.USER_DEFINE_TIMING_END ,USER_DEFINE_DAYS ";

                lcquery = lcquery + "FROM CLIENT_USER_DEFINED_BROK_03 A WHERE FIRMNUMBER  = :firmnumber  ";

                // TRUNC drops the time of day, so the window is compared by calendar day. A start
                // of yesterday 15:00 with a null end date passes both tests, because NVL
                // substitutes today for the null end. An end date of yesterday fails the second
                // test.
                lcquery = lcquery + "AND TRUNC(A.USER_DEFINE_STDATE) <= TRUNC(SYSDATE) ";

                lcquery = lcquery + "AND TRUNC(NVL(A.USER_DEFINE_END_DATE, TRUNC(SYSDATE))) >= TRUNC(SYSDATE) and A.CLIENT_CODE = :clientcode";


                OracleCommand locommand = new OracleCommand(lcquery, loldclasslibrary.gcConn);
                locommand.BindByName = true;
                locommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                locommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                loldclasslibrary.moDataadapter.Fill(ldt);


                // As in getTurnOverBrokerage, an empty result closes the shared connection before
                // returning null.
                if (ldt.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {

                        loldclasslibrary.gcConn.Close();

                    }

                    loldclasslibrary.gcErrormessage = "No Matching Records found.";

                    return null;

                }

                else
                {

                    // On success the row count goes into the message and the connection is left
                    // open for the next call.
                    loldclasslibrary.gcErrormessage = "Matching Records found." + ldt.Rows.Count.ToString();

                    return ldt;


                }


            }

            catch (Exception e)
            {

                int liline = 0;

                if (Regex.IsMatch(e.StackTrace, @":line [0-9]+"))
                {
                    if (Regex.Match(e.StackTrace, @":line [0-9]+").Index > 0)
                    {
                        // This is the same stack-trace line extraction as in getTurnOverBrokerage.
                        liline = Convert.ToInt32(Regex.Match(e.StackTrace, @":line ([0-9]+)").Groups[1].Value);
                    }
                }


                loldclasslibrary.gcErrormessage = e.Message;

                return null;

            }


        }


        /// <summary>
        /// Same columns, firm and client filters and active-today window as getUserDefineDetailsII.
        /// The only difference is that the rows are sorted by USER_DEFINE_TIMING.
        /// </summary>
        public System.Data.DataTable getUserDefine(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {


            string lcquery;
            System.Data.DataTable ldt;

            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {

                loldclasslibrary.gcErrormessage = "Cannot connect the database.";

                return null;

            }


            if (System.Environment.Is64BitOperatingSystem && System.Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Error";


                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {

                    loldclasslibrary.gcConn.Close();

                }


                return null;
            }



            try
            {

                lcquery = string.Empty; ldt = new System.Data.DataTable();

                lcquery = "SELECT USER_DEFINE_STDATE,USER_DEFINE_END_DATE,A.USERDEFINED_SCRIPT,A.CLIENT_CODE,TO_CHAR(A.TIME_STAMP, 'DD-MON-YY HH24:MI:SS') TIME_STAMPTIME,  ";

                lcquery = lcquery + "a.USER_DEFINE_TIMING, a.USER_DEFINE_TIMING_END,USER_DEFINE_DAYS ";

                lcquery = lcquery + "FROM CLIENT_USER_DEFINED_BROK_03 A WHERE FIRMNUMBER  = :firmnumber  ";

                lcquery = lcquery + "AND TRUNC(A.USER_DEFINE_STDATE) <= TRUNC(SYSDATE) ";

                lcquery = lcquery + "AND TRUNC(NVL(A.USER_DEFINE_END_DATE, TRUNC(SYSDATE))) >= TRUNC(SYSDATE) and A.CLIENT_CODE = :clientcode ";

                // Ascending order on the timing column. Oracle places null timings last by default
                // in ascending sorts.
                lcquery = lcquery + "ORDER BY USER_DEFINE_TIMING ";


                OracleCommand locommand = new OracleCommand(lcquery, loldclasslibrary.gcConn);
                locommand.BindByName = true;
                locommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                locommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                loldclasslibrary.moDataadapter.Fill(ldt);


                // No rows closes the connection and returns null, so callers cannot tell "no
                // active entries" from a failure except through gcErrormessage.
                if (ldt.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {

                        loldclasslibrary.gcConn.Close();

                    }

                    loldclasslibrary.gcErrormessage = "No Matching Records found.";

                    return null;

                }

                else
                {

                    // Sets the success message with the row count and returns the table with the
                    // connection still open.
                    loldclasslibrary.gcErrormessage = "Matching Records found." + ldt.Rows.Count.ToString();

                    return ldt;


                }


            }

            catch (Exception e)
            {

                int liline = 0;

                if (Regex.IsMatch(e.StackTrace, @":line [0-9]+"))
                {
                    if (Regex.Match(e.StackTrace, @":line [0-9]+").Index > 0)
                    {
                        liline = Convert.ToInt32(Regex.Match(e.StackTrace, @":line ([0-9]+)").Groups[1].Value);
                    }
                }


                loldclasslibrary.gcErrormessage = e.Message;

                return null;

            }


        }


        /// <summary>
        /// Returns the active-today user-defined entries in a shape for display. USER_DEFINE_DAYS
        /// is not selected, and dummy1 and dummy2 from CLIENT1 are added.
        /// </summary>
        public System.Data.DataTable getUserDefineGrid(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {


            string lcquery;
            System.Data.DataTable ldt;

            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {

                loldclasslibrary.gcErrormessage = "Cannot connect the database.";

                return null;

            }


            if (System.Environment.Is64BitOperatingSystem && System.Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Error";


                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {

                    loldclasslibrary.gcConn.Close();

                }


                return null;
            }



            try
            {

                lcquery = string.Empty; ldt = new System.Data.DataTable();

                lcquery = "Select USER_DEFINE_STDATE, USER_DEFINE_END_DATE,A.USERDEFINED_SCRIPT,A.CLIENT_CODE, TO_CHAR(A.TIME_STAMP, 'DD-MON-YY HH24:MI:SS') TIME_STAMPTIME, ";

                // The firm, client and date conditions below are written against alias A only.
                // dummy1 and dummy2 are read from CLIENT1 under alias B.
                lcquery = lcquery + "a.USER_DEFINE_TIMING, a.USER_DEFINE_TIMING_END,b.dummy1,b.dummy2 from CLIENT_USER_DEFINED_BROK_03 A , CLIENT1 B WHERE A.FIRMNUMBER  = :firmnumber  ";

                lcquery = lcquery + "AND TRUNC(A.USER_DEFINE_STDATE) <= TRUNC(SYSDATE) ";

                // Uses the same calendar-day window as the other user-defined queries, in which a
                // null end date counts as today.
                lcquery = lcquery + "AND TRUNC(NVL(A.USER_DEFINE_END_DATE, TRUNC(SYSDATE))) >= TRUNC(SYSDATE) and A.CLIENT_CODE = :clientcode ";


                OracleCommand locommand = new OracleCommand(lcquery, loldclasslibrary.gcConn);
                locommand.BindByName = true;
                locommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                locommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                loldclasslibrary.moDataadapter.Fill(ldt);


                // Empty results follow the shared pattern: the connection is closed, the message
                // is set and null is returned.
                if (ldt.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {

                        loldclasslibrary.gcConn.Close();

                    }

                    loldclasslibrary.gcErrormessage = "No Matching Records found.";

                    return null;

                }

                else
                {

                    // A non-empty table is returned as filled, with the count appended to the
                    // message.
                    loldclasslibrary.gcErrormessage = "Matching Records found." + ldt.Rows.Count.ToString();

                    return ldt;


                }


            }

            catch (Exception e)
            {

                int liline = 0;

                if (Regex.IsMatch(e.StackTrace, @":line [0-9]+"))
                {
                    if (Regex.Match(e.StackTrace, @":line [0-9]+").Index > 0)
                    {
                        liline = Convert.ToInt32(Regex.Match(e.StackTrace, @":line ([0-9]+)").Groups[1].Value);
                    }
                }


                // Keeps only e.Message and returns null without closing the connection.
                loldclasslibrary.gcErrormessage = e.Message;

                return null;

            }


        }

        /// <summary>
        /// Returns the client's notification targets: eight SMS number columns and eight email
        /// columns from CLIENT_OTHER_INFO, plus saudaid from client2.
        /// </summary>
        public System.Data.DataTable getSmsInformation(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {


            string lcquery;
            System.Data.DataTable ldt;

            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {

                loldclasslibrary.gcErrormessage = "Cannot connect the database.";

                return null;

            }


            if (System.Environment.Is64BitOperatingSystem && System.Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Error";


                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {

                    loldclasslibrary.gcConn.Close();

                }


                return null;
            }



            try
            {

                lcquery = string.Empty; ldt = new System.Data.DataTable();

                // lcquery starts as an empty string, so this first concatenation acts the same as
                // a plain assignment.
                lcquery = lcquery + "SELECT b.saudaid,a.client_code, ";

                lcquery = lcquery + " a.sms_to_no1, ";

                lcquery = lcquery + " a.sms_to_no2, ";

                lcquery = lcquery + " a.sms_to_no3, ";

                lcquery = lcquery + " a.sms_to_no4, ";

                lcquery = lcquery + " a.sms_to_no5, ";

                lcquery = lcquery + " a.sms_to_no6, ";

                lcquery = lcquery + " a.sms_to_no7, ";

                lcquery = lcquery + " a.sms_to_no8, ";

                lcquery = lcquery + " a.email_to1, ";

                lcquery = lcquery + " a.email_to2, ";

                lcquery = lcquery + " a.email_to3, ";

                lcquery = lcquery + " a.email_to4, ";

                lcquery = lcquery + " a.email_to5, ";

                lcquery = lcquery + " a.email_to6, ";

                lcquery = lcquery + " a.email_to7, ";

                lcquery = lcquery + " a.email_to8 ";

                // This is an inner join, so a CLIENT_OTHER_INFO row appears only if client2 has a
                // row with the same firmnumber and a party_code equal to its client_code. Several
                // such client2 rows would repeat the contact columns once per saudaid.
                lcquery = lcquery + "FROM CLIENT_OTHER_INFO a inner join client2 b on ";

                lcquery = lcquery + " a.firmnumber=b.firmnumber AND a.client_code=b.party_code ";

                // The firm is filtered on a's firmnumber. The join condition already forces b to
                // the same firm.
                lcquery = lcquery + "WHERE a.firmnumber = :firmnumber ";

                lcquery = lcquery + "and a.client_code = :clientcode ";


                OracleCommand locommand = new OracleCommand(lcquery, loldclasslibrary.gcConn);
                locommand.BindByName = true;
                locommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                locommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);

                loldclasslibrary.moDataadapter.Fill(ldt);


                // A client with no contacts, or with no client2 match, lands here. The shared
                // connection is closed, just as in the other methods.
                if (ldt.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {

                        loldclasslibrary.gcConn.Close();

                    }

                    loldclasslibrary.gcErrormessage = "No Matching Records found.";

                    return null;

                }

                else
                {

                    // The message follows the same format as elsewhere, for example "Matching
                    // Records found.1" for a single client2 match.
                    loldclasslibrary.gcErrormessage = "Matching Records found." + ldt.Rows.Count.ToString();

                    return ldt;


                }


            }

            catch (Exception e)
            {

                int liline = 0;

                if (Regex.IsMatch(e.StackTrace, @":line [0-9]+"))
                {
                    if (Regex.Match(e.StackTrace, @":line [0-9]+").Index > 0)
                    {
                        liline = Convert.ToInt32(Regex.Match(e.StackTrace, @":line ([0-9]+)").Groups[1].Value);
                    }
                }


                // As in the other methods, the exception text is kept and null is returned with
                // the connection left as it was.
                loldclasslibrary.gcErrormessage = e.Message;

                return null;

            }


        }


    }




}
