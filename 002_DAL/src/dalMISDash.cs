/*
 * Serves the management dashboard's data access. It builds one shared Ldcommon library object with
 * a database connection per user, and each public call then works through that object.
 * getCallMethod maps a dashboard label to one query on mgmtdashboard.dashdetails and returns its
 * DataTable. UpdateReportgenstats logs report-generation statistics under a sequence number and
 * returns that number. Both public calls read the library's gcErrormessage afterwards, turn a
 * non-empty one into an exception, and always end with DBConnection.Kill on the shared library
 * object.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalMISDash
    {
        #region Variables Declaration

        /// <summary>
        /// Shared with every query call made by this instance; its gcErrormessage field is how
        /// callee failures reach this class.
        /// </summary>
        private Ldcommon.ldclasslibrary mcLdclasslib = null;
        /// <summary>
        /// Holds the last error text copied from mcLdclasslib, so it keeps the error from the most
        /// recent call.
        /// </summary>
        private string mcErrormsg = string.Empty;
        #endregion Variables Declaration

        #region Constructors

        /// <summary>
        /// This method is used for initializing the class in calling program.
        /// Please pass the attribute of logged in user detail in parameter.
        /// </summary>
        /// 
        public dalMISDash(Model.modUser vCurrUserObj)
        {
            // Kept so that cases needing trading-date lookups can build a dalLDClassLibrary for
            // the same user.
            _CurrentUser = vCurrUserObj;
            mcLdclasslib = new Ldcommon.ldclasslibrary();
            // Opens the connection on the library object that every later call in this class
            // passes down.
            DBConnection.Initconnection(_CurrentUser, mcLdclasslib, "");
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This method defines the property for Current user object to set or get the value.
        /// </summary>
        private Model.modUser _CurrentUser { get; set; }

        #endregion Properties

        #region FrondOfficeReports
        /// <summary>
        /// Returns the sequence number that statistics were logged under. Pass tlFirsttime true to
        /// draw a new number, then pass the returned value back as tnSequencenumber with
        /// tlFirsttime false to log further rows under the same number.
        /// </summary>
        public int UpdateReportgenstats(bool tlFirsttime, string tcUser, DateTime tdTransactiondt, long tnTotalrecords, long tnSucessrecords, long tnFailurerecords, int tnSequencenumber, string tcReporttype)
        {
            mgmtdashboard.dashdetails dashdetailsobj = new mgmtdashboard.dashdetails();
            int toSequenceNumber = 0;
            try
            {
                bool LocalMethod = false;
                if (LocalMethod)
                {
                    toSequenceNumber = UpdateReportgenstats(mcLdclasslib, tlFirsttime, tcUser, tdTransactiondt, tnTotalrecords, tnSucessrecords, tnFailurerecords, tnSequencenumber, tcReporttype);
                }
                else
                    toSequenceNumber = dashdetailsobj.UpdateReportgenstats(mcLdclasslib, tlFirsttime, tcUser, tdTransactiondt, tnTotalrecords, tnSucessrecords, tnFailurerecords, tnSequencenumber, tcReporttype);

                // The callee reports failure by returning 0 and setting gcErrormessage rather than
                // throwing, so the message is checked here and turned into an exception.
                mcErrormsg = mcLdclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg)) throw new Exception(mcErrormsg);
            }
            finally { DBConnection.Kill(mcLdclasslib); dashdetailsobj = null; }

            // Reached only when no error was flagged, so a 0 here cannot come from a reported
            // failure.
            return toSequenceNumber;
        }

        /// <summary>
        /// Returns the table for the dashboard label in lcSelection, queried for tdTransactiondate.
        /// Labels are matched exactly and are case-sensitive. An unknown or null label falls to the
        /// default case and returns the empty table created below without running a query.
        /// </summary>
        public DataTable getCallMethod(DateTime tdTransactiondate, string lcSelection)
        {
            mgmtdashboard.dashdetails dsobj = new mgmtdashboard.dashdetails();
            DataTable dtdashabrd = new DataTable();

            try
            {
                    String lcLastTradingDate = string.Empty;
                    // Used only by the cases that shift the date to an adjacent trading day; other
                    // cases ignore it.
                    DateTime lcLTradingDate = System.DateTime.Now;
                    switch (lcSelection)
                    {
                        case "Transaction Details":
                            {
                                dtdashabrd = dsobj.Transactiondetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "PS-03 Probable Credits":
                            {
                                dtdashabrd = dsobj.Ps03details(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Probable Credits Upon Unpledge":
                            {
                                dtdashabrd = dsobj.Unpledgedetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "MG13 Details":
                            {
                                dtdashabrd = dsobj.Mg13details(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Bill Process Details":
                            {
                                dtdashabrd = dsobj.Billprocessdetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Stamp Duty Details":
                            {
                                dtdashabrd = dsobj.Stampdetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Securities Transaction Tax":
                            {
                                dtdashabrd = dsobj.Sttdetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Securities Transaction Tax Diff":
                            {
                                dtdashabrd = dsobj.Sttdifference(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Probable Shortage Deliveries":
                            {
                                // The transaction date is passed twice. The T-1 case below passes
                                // the previous trading date first and keeps this original date as
                                // the third argument.
                                dtdashabrd = dsobj.ProbableShortagedeliveries(tdTransactiondate, mcLdclasslib, tdTransactiondate);
                                break;
                            }
                        case "Contract Details":
                            {
                                dtdashabrd = dsobj.Contractdetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Product Markup":
                            {
                                dtdashabrd = dsobj.ProductMarkup(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Source Markup":
                            {
                                dtdashabrd = dsobj.SourceMarkup(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "MTF Markup":
                            {
                                dtdashabrd = dsobj.MtfMarkup(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Stamp Duty Diff":
                            {
                                dtdashabrd = dsobj.Stampdifference(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Masterdata Details":
                            {
                                dtdashabrd = dsobj.Masterdatadetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "POA Details":
                            {
                                dtdashabrd = dsobj.Poadetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Pledge Details":
                            {
                                dtdashabrd = dsobj.Pledgedetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Probable Shortage Deliveries T-1":
                            {
                                // Gets the trading date one trading day before the transaction
                                // date, returned as a string.
                                lcLastTradingDate = new dalLDClassLibrary(_CurrentUser).LastTradedDate(tdTransactiondate, 1);
                                // The string must match "dd/MMM/yyyy" with fr-FR month names.
                                // Otherwise ParseExact throws a FormatException, which leaves this
                                // method after the finally block has run.
                                lcLTradingDate = DateTime.ParseExact(lcLastTradingDate, "dd/MMM/yyyy", new System.Globalization.CultureInfo("fr-FR"));
                                dtdashabrd = dsobj.ProbableShortagedeliveries(lcLTradingDate, mcLdclasslib, tdTransactiondate);
                                break;
                            }
                        case "FT/FE Details":
                            {
                                dtdashabrd = dsobj.Institutiondetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Logical Stock":
                            {
                                dtdashabrd = dsobj.LogicalStockdetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Report Statistics":
                            {
                                dtdashabrd = dsobj.Reportstatsdetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Global Margin":
                            {
                                dtdashabrd = dsobj.Globalmargin(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Logical Limit":
                            {
                                dtdashabrd = dsobj.LogicalLimitdetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Segregation Status":
                            {
                                dtdashabrd = dsobj.Segregationstatus(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Probable Early Pay-in deliveries":
                            {
                                dtdashabrd = dsobj.EarlyPayindeliveries(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Obligation Tally TW Returns Sec":
                            {
                                dtdashabrd = dsobj.ObligationTally(tdTransactiondate, mcLdclasslib, 1);
                                break;
                            }
                        case "Payment Release Details":
                            {
                                dtdashabrd = dsobj.PaymentReleasedetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Top 100 -Payment Details":
                            {
                                dtdashabrd = dsobj.Top100payment(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Top 100 -Receipt Details":
                            {
                                dtdashabrd = dsobj.Top100receipt(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Top 100 -Manual Credit Details":
                            {
                                dtdashabrd = dsobj.Top100manualcredit(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Client Opening":
                            {
                                dtdashabrd = dsobj.Clientopening(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        case "Client Dormant":
                            {
                                // Unlike the T-1 case, this uses the next trading date after the
                                // transaction date, and only that shifted date is passed on.
                                lcLastTradingDate = new dalLDClassLibrary(_CurrentUser).NextTradedDate(tdTransactiondate, 1);
                                lcLTradingDate = DateTime.ParseExact(lcLastTradingDate, "dd/MMM/yyyy", new System.Globalization.CultureInfo("fr-FR"));
                                dtdashabrd = dsobj.Clientdormant(lcLTradingDate, mcLdclasslib);
                                break;
                            }

                        case "Non Settlement Master - Details":
                            {
                                dtdashabrd = dsobj.Masternonsettledatadetails(tdTransactiondate, mcLdclasslib);
                                break;
                            }
                        // No query runs here, so gcErrormessage still holds whatever the library
                        // object carried in, and the check below still applies to it.
                        default:
                            {
                                break;
                            }
                    } //switch
                // Any dashdetails method can flag an error through the shared library object
                // instead of throwing, so it is checked once after the switch for every case.
                mcErrormsg = mcLdclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg)) throw new Exception(mcErrormsg);
            }
            finally { DBConnection.Kill(mcLdclasslib); dsobj = null; }

            // An empty table is returned both for an unknown label and for a query that returned
            // no rows.
            return dtdashabrd;
        }

        #endregion FrondOfficeReports

        #region Common Methods


        /// <summary>
        /// This method is used to record the report generation statistics and returns the sequence number
        /// </summary>
        /// <returns></returns>
        public int UpdateReportgenstats(Ldcommon.ldclasslibrary loLdcommon, bool tlFirsttime, string tcUser, DateTime tdTransactiondt, long tnTotalrecords, long tnSucessrecords, long tnFailurerecords, int tnSequencenumber, string tcReporttype)
        {
            // Reused for the number lookup and then for the insert text.
            string lcQuery = string.Empty;
            // Created before the try block, so a null connection on loLdcommon throws here
            // uncaught instead of producing the 0 return.
            OracleCommand Orcmd = loLdcommon.gcConn.CreateCommand();
            OracleTransaction Ortrn = null;
            try
            {
                // Each early exit returns 0 and sets gcErrormessage. A 0 return therefore always
                // means failure, since a drawn number of 0 is rejected below.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection Establishment failed!.Please login again.";
                    return 0;
                }
                // Refuses to run when a 32-bit process is on a 64-bit operating system, and closes
                // the connection before returning.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "This Branch does not support this Transaction.Please log out and in using the NX64BIT entry ";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return 0;
                }

                int lnTurnnumber = 0;

                // The number lookup, the counter update and the insert share this transaction, so
                // they commit or roll back together.
                Ortrn = loLdcommon.gcConn.BeginTransaction();
                Orcmd.Transaction = Ortrn;

                if (tlFirsttime)
                {
                    System.Data.DataTable tbTranothers_table;
                    tbTranothers_table = new System.Data.DataTable();
                    // The "for update" clause locks the counter row until commit or rollback.
                    lcQuery = "select lastnumber from wscript.wtablenumber where TABLENAME = 'REPORTGENSTATS' for update ";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.SelectCommand.Transaction = Ortrn;
                    loLdcommon.moDataadapter.Fill(tbTranothers_table);
                    // The "for update" row lock on the wtablenumber row is held until the
                    // transaction opened above ends, so concurrent callers wait for the number
                    // to be advanced.
                    lnTurnnumber = Convert.ToInt32(tbTranothers_table.Rows[0]["lastnumber"]);
                    if (lnTurnnumber == 0)
                    {
                        loLdcommon.gcErrormessage = "Table Number is not Available";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return 0;
                    }
                    // The returned number is the value read before this increment. For example, a
                    // stored lastnumber of 41 logs this row as 41, leaves 42 for the next caller,
                    // and returns 41.
                    Orcmd.CommandText = "update wscript.wtablenumber set lastnumber = lastnumber + 1 where TABLENAME = 'REPORTGENSTATS' ";
                    Orcmd.ExecuteNonQuery();
                    tbTranothers_table?.Rows.Clear();
                    tbTranothers_table?.Dispose();
                    tbTranothers_table = null;
                }
                else
                {
                    // Reuses the caller's number without checking it against the counter table.
                    lnTurnnumber = tnSequencenumber;
                }

                lcQuery = "insert into mis.reportgenstats( ";
                // The values built below are matched to these 28 columns by position. A column
                // added or moved here needs the value at the same position, and failures are
                // listed before successes here, unlike in the parameter list.
                lcQuery = lcQuery + "firmnumber" + ", transactiondate" + ", reporttype" + ", sequencenumber" + ", userid" + ", totalrecords" + ", totalfailurerecords" + ", totalsucessrecords" + ", upcbase" + ", partcode" + ", generateby" + ", generatedate" + ", generatetime" + ", remarks" + ", transactiontime" + ", nosettflag" + ", passwordvalue" + ", reporttypedescription" + ", protectpassword" + ", path" + ", passwordenable" + ", activeflag" + ", constraintname" + ", constrainstartdate" + ", constrainnumberrenewal" + ", obreporttype" + ", significantlongflag" + ", export" ;
                lcQuery = lcQuery + ")values(";
                // The date is formatted as text for to_date, while the report type and user are
                // bound. Firm number, sequence number and counts are numeric and are concatenated
                // directly. Three columns take the database sysdate rather than a client time.
                lcQuery = lcQuery + "" + loLdcommon.gcFirmnumber + ", to_date('" + tdTransactiondt.ToString("dd/MMM/yyyy") + "','DD/MON/YYYY')" + ", :tcReporttype" + ", " + lnTurnnumber.ToString() + ", :tcUser" + ", " + tnTotalrecords.ToString() + ", " + tnFailurerecords.ToString() + ", " + tnSucessrecords.ToString() + ", ' '" + ", ' '" + ", :tcUser" + ", " + " sysdate " + ", " + " sysdate " + ", ' '" + ", " + " sysdate ";
                // Fills the 13 remaining columns with fixed zero or single-space defaults.
                lcQuery = lcQuery + ", 0" + ",' '" + ", ' '" + ", 0" + ", ' '" + ", 0" + ", 0" + ", ' '"+    ", 0"+", 0"+", 0"+", 0"+", 0";

                lcQuery = lcQuery + ")";

                Orcmd.Parameters.Clear();
                // Padded to 30 characters, so "MTF" is stored as "MTF" followed by 27 spaces. A
                // null report type throws here and ends in the catch block with 0.
                Orcmd.Parameters.Add("tcReporttype", OracleDbType.Varchar2).Value = tcReporttype.PadRight(30, ' ');
                // A null user is stored as database NULL in both userid and generateby.
                Orcmd.Parameters.Add("tcUser", OracleDbType.Varchar2).Value = (object)tcUser ?? DBNull.Value;
                Orcmd.CommandType = CommandType.Text;
                Orcmd.CommandText = lcQuery;
                Orcmd.ArrayBindCount = 0;
                // Binding by name lets the single :tcUser parameter fill both placeholders that
                // use it; positional binding would expect three separate parameters.
                Orcmd.BindByName = true;
                Orcmd.ExecuteNonQuery();

                // Commit also releases the counter-row lock taken by the select above.
                Ortrn.Commit();

                ((System.ComponentModel.Component)(Orcmd))?.Dispose();
                Orcmd = null;
                Ortrn?.Dispose();
                Ortrn = null;

                // The finally block still runs after this return, disposing the adapter and
                // connection.
                return lnTurnnumber;
            }
            catch (Exception Ex)
            {

                int lnLineno = 0;
                // Undoes the counter increment and the insert together, so a failed call does not
                // use up a sequence number.
                if (Ortrn != null) { Ortrn.Rollback(); }

                // Only looks for a line number when the stack trace carries file and line
                // information; otherwise it reports 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, @".cs:line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, @".cs:line").Index > 0)
                    {
                        // Takes the text after the first ":line " marker, which belongs to the
                        // innermost frame listed.
                        lnLineno = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(@":line ", 0) + 6));
                    }
                }

                // Callers receive only 0, so this message, the method name and the line are the
                // only failure detail they see.
                loLdcommon.gcErrormessage = "Error in executing Query." + Ex.Message + Environment.NewLine + "Method Name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line Number :" + lnLineno.ToString();
                // Logs the full stack trace along with the firm and user from the library object.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");

                // Closes the connection so a failed call does not leave it open before the finally
                // block disposes it.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return 0;
            }
            finally
            {
                ((System.ComponentModel.Component)(loLdcommon.moDataadapter))?.Dispose();
                // Runs on every path, including the early returns. The library object is left
                // without an adapter or connection, so it needs a fresh connection before any
                // further use.
                loLdcommon.moDataadapter = null;
                ((System.ComponentModel.Component)(loLdcommon.gcConn))?.Dispose();
                loLdcommon.gcConn = null;
            }
        }
        #endregion Common Methods
    }
}
