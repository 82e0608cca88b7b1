/*
 * Loads client account rows for the current financial year from an Oracle database into
 * gcdatatable. The rows carry party, custode, category, rule amounts and percentages, primary
 * account, agent and tax number. The method checks that the shared connection on loLdcommon is
 * open and that the process matches a 64-bit OS. It then builds firm and periodicity WHERE
 * fragments, concatenates them into one SQL statement and fills a DataTable through a new
 * OracleDataAdapter. Failures are reported through loLdcommon.gcErrormessage and the error log
 * rather than thrown.
 */
using System;
using System.Data;
using Ldcommon;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace riskdetails
{
    public partial class riskinfo
    {
        public void Odclientzeromaster(string tcFirmFilter, ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcPeriodicityselected, int tnLoginFirm, int tnIgnoreinactiveclient, int tnIpaddressfile)
        {
            string lcSqlstatement = String.Empty;
            try
            {
                // The connection is only checked for being open, not used directly; the adapter
                // later connects from its connection string, and on this early return gcdatatable
                // keeps its previous value.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "getgainschedule-> " + "Database connection not found";
                    return;
                }
                if (Environment.Is64BitOperatingSystem == true)
                {
                    // On a 64-bit OS a 32-bit process stops here and also closes the shared
                    // connection, so the caller must reopen it.
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "getgainschedule-> " + "check IIS setting as 32 bit enabled equal to true";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return;
                    }

                }
                // Each fragment starts with " and ", so it can be appended after a "where 1=1"
                // clause; empty fragments leave that clause unchanged.
                string lcInvdatewhere = String.Empty;
                string lcPeriodicitywhere = String.Empty;
                string lcCreditinvdatewhere = String.Empty;
                string lcRuletype = String.Empty;
                //creating filter for firm
                if (!tcFirmFilter.Trim().Equals(string.Empty))
                {
                    // A login-firm value of 0 uses the caller's pipe-separated filter; any other
                    // value, or a blank filter, restricts to loLdcommon.gcFirmnumber.
                    if (tnLoginFirm == 0)
                    {
                        // Characters other than digits and pipes are stripped, then pipes become
                        // commas: "12|x5|7" becomes "12,5,7" for the IN list.
                        string lcFirmfilter = Regex.Replace(tcFirmFilter, @"[^0-9|]", string.Empty);
                        lcInvdatewhere += " and lde.firmnumber in (" + lcFirmfilter.Replace("|", ",") + ")";
                        lcCreditinvdatewhere += " and a.firmnumber in (" + lcFirmfilter.Replace("|", ",") + ")";
                        lcRuletype += " and lde.firmnumber in (" + lcFirmfilter.Replace("|", ",") + ")";
                    }
                    else
                    {
                        lcInvdatewhere += " and lde.firmnumber in (" + loLdcommon.gcFirmnumber + ")";
                        lcCreditinvdatewhere += " and a.firmnumber in (" + loLdcommon.gcFirmnumber + ")";
                        lcRuletype += " and lde.firmnumber in (" + loLdcommon.gcFirmnumber + ")";
                    }
                }
                else
                {
                    lcInvdatewhere += " and lde.firmnumber in (" + loLdcommon.gcFirmnumber + ")";
                    lcCreditinvdatewhere += " and a.firmnumber in (" + loLdcommon.gcFirmnumber + ")";
                    lcRuletype += " and lde.firmnumber in (" + loLdcommon.gcFirmnumber + ")";
                }
                if (!string.IsNullOrEmpty(tcPeriodicityselected))
                {
                    // Quotes are doubled and pipes split the values: "M|Q" gives " and
                    // a.periodicity in ('M','Q')".
                    lcPeriodicitywhere = " and a.periodicity in ('" + tcPeriodicityselected.Replace("'", "''").Replace("|", "','") + "')";
                }
                DataTable dt = new DataTable();
                lcSqlstatement = string.Empty;
                lcSqlstatement += "select lm.ldaaccountid PARTYCODE,";
                lcSqlstatement += "lm.accountname PARTYNAME,";
                lcSqlstatement += "lm.custodelongname CUSTODE,";
                lcSqlstatement += "lm.category as category,lm.subcategory as subcategory,";
                lcSqlstatement += "PLATINUMRULEPERCENT,PLATINUMRULEAMT,RENAMTPERC,RULE80AMT,";
                lcSqlstatement += "BRAVERULE5PERCENT,BRAVE50AMT,FRESHRULERTAMT,FRESHRULERESALEAMT,";
                lcSqlstatement += "BRAVERULE10PERCENT,BRAVE100AMT,pr10AMT,lb.primaryaccid primarycode,";
                lcSqlstatement += "lb.primaryaccname primaryname,";
                lcSqlstatement += "la.agentid agentcode,la.agname agentname,";
                lcSqlstatement += "lm.CTAXNO as GSTNO";
                lcSqlstatement += " FROM ldbhead lm,ldbdepml lde,";
                lcSqlstatement += "ldmstagent la,ldbhead lb ";
                // The (+) marks are Oracle outer joins, so an ldbdepml row is kept even without a
                // matching account head, agent or primary account; lb is ldbhead again, joined on
                // primaryaccid for the primary name.
                lcSqlstatement += " where lde.ldaid=lm.ldaaccountid(+)";
                lcSqlstatement += " and lm.custodeitemref(+)=lde.custodeitemref";
                lcSqlstatement += " and lde.agentaccountid=la.agentid(+)";
                lcSqlstatement += " and lm.primaryaccid=lb.ldaaccountid(+)";
                // The first subquery keeps accounts that have ldtrnfirm rows for the chosen firms
                // and periodicities.
                lcSqlstatement = lcSqlstatement + " and lde.ldaid in (select a.accountid from ldtrnfirm a where 1=1" + lcCreditinvdatewhere + "" + lcPeriodicitywhere;
                lcSqlstatement += ")";
                lcSqlstatement = lcSqlstatement + " and 1=1" + lcInvdatewhere + "";
                lcSqlstatement = lcSqlstatement + " and lde.finyear=" + loLdcommon.gnFinancialyear + "";
                lcSqlstatement = lcSqlstatement + " and 1=1" + lcRuletype;
                // The second subquery repeats the firm restriction without periodicity; with the
                // flag at 1 it drops accounts whose inactive value is non-zero, and nvl counts a
                // null as active.
                lcSqlstatement = lcSqlstatement + " and lde.ldaid in (select a.accountid from ldtrnfirm a where 1=1" + lcCreditinvdatewhere;
                if (tnIgnoreinactiveclient == 1)
                {
                    lcSqlstatement += " and a.accountid in";
                    lcSqlstatement += " (select ldaaccountid from ldbhead where nvl(inactive,0)=0)";
                }
                lcSqlstatement += ")";
                // A flag of 1 sorts by account name only; any other value groups rows by firm
                // first.
                if (tnIpaddressfile == 1)
                {
                    lcSqlstatement += " order by ";
                    lcSqlstatement += "lm.accountname";
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement += " order by ";
                    lcSqlstatement += "lde.firmnumber,lm.accountname";
                    lcSqlstatement += "";
                }
                // The password is appended to the stored connection string for the adapter's own
                // connection, and the adapter is kept on loLdcommon.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn.ConnectionString + ";Password=" + loLdcommon.gcPassword);
                int rowcount = loLdcommon.moDataadapter.Fill(dt);
                gcdatatable = dt;
                // The count follows the text with no separator, e.g. "total rows found42".
                loLdcommon.gcErrormessage = "total rows found" + dt.Rows.Count.ToString();
            }
            catch (Exception loException)
            {
                string lcLineNumber = String.Empty;
                // When the stack trace ends in digits, the text after ":line " is taken as the
                // line number; the +6 skips ":line" and its following space.
                if (Regex.IsMatch(loException.StackTrace, @"\d+$"))
                {
                    if (Regex.Match(loException.StackTrace, @"\d+$").Index > 0)
                    {
                        lcLineNumber = System.Convert.ToString(loException.StackTrace.Substring(loException.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "getriskdetails-> " + loException.Message + System.Environment.NewLine + "Method Name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line Number" + lcLineNumber;
                // The failing SQL text is logged with the stack trace, so the exact statement can
                // be inspected.
                loLdcommon.WriteToErrorLog("getriskdetails->", loException.StackTrace.ToString(), loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcSqlstatement);
                // The shared connection is closed on any error, so later calls fail the open-state
                // check until it is reopened.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }

        }
    }
}
