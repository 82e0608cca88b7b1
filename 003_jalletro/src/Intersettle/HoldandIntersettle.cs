/*
 * Fetches confirmed, unreleased pledge or freeze instruction rows for one execution date from an
 * Oracle interface table so that they can be offered for cancellation. The caller passes an open
 * connection and its session state in an ldclasslibrary object. The method validates the process
 * bitness, the connection, the execution date against setup limits, the depository and the serial
 * range. It then builds a branch or hierarchy filter from that object, assembles one of two SELECT
 * statements and fills a DataTable. Every exit reports its outcome through gcErrormessage and
 * closes the connection if it is still open, so each call needs a freshly opened connection.
 */
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using System.Data;
using System.Data.OleDb;
using System;
using System.Security;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Ldcommon;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Reflection;
using System.Diagnostics;


namespace Intersettle {
    public partial class HoldandIntersettle
    {
        #region gf_change_inprocessstatus

        /// <summary>
        /// Returns the matching rows, or null on any validation failure, empty result or exception.
        /// tnPledgeinstruction equal to 1 selects pledge rows and any other value selects freeze
        /// rows. tnEntireserialno equal to 0 limits rows to the tnStartserialno..tnEndserialno
        /// range.
        /// </summary>
        public System.Data.DataTable ChangeInprocessstatus(int tnDatasessionid, string tcDepository, int tnEntireserialno, long tnStartserialno,long tnEndserialno, DateTime tdOldExecutiondate, ldclasslibrary loLdcommon, int tnPledgeinstruction)
        {
            // On a 64-bit operating system a 32-bit process is rejected with code ldg0205, before
            // any database work is attempted.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "ldg0205";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }
            }
            // The method never opens the connection itself. A closed or broken connection fails at
            // once with ldg0001, and nothing is closed on this path.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "ldg0001";
                return null;
            }

            System.Data.DataTable loSettings = new System.Data.DataTable();
            System.Data.DataTable loPlegedInstructData = new System.Data.DataTable();
            string lcSql = string.Empty;
            List<OracleParameter> loParameters = new List<OracleParameter>();

            try
            {

                // Reads setup group 5 for the session. Only its first row is used below, for the
                // gdexecutionmin and gdexecutionmax limits.
                loSettings  = loLdcommon.getsetupparameters(tnDatasessionid, 5);
                // getsetupparameters signals success with a message starting "OK". Any other
                // prefix is treated as a failure and is passed on unchanged.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // The requested date must lie within the inclusive setup window. The
                // non-short-circuit | evaluates both comparisons, which changes nothing here
                // because neither has side effects. On failure the message carries both limits.
                if (tdOldExecutiondate < Convert.ToDateTime(loSettings.Rows[0]["gdexecutionmin"]) | tdOldExecutiondate > Convert.ToDateTime(loSettings.Rows[0]["gdexecutionmax"]))
                {
                    loLdcommon.gcErrormessage = "ld943000I ̫۷ؿ֪ͤ § §· " + Convert.ToString(Convert.ToDateTime(loSettings.Rows[0]["gdexecutionmin"])) + " " + Convert.ToString(Convert.ToDateTime(loSettings.Rows[0]["gdexecutionmax"]));
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }


               // Only NSD, SAEBL and Points469 pass this check, compared after trimming. Points469
               // passes, but the query below adds no depository condition for it, so its rows are
               // not narrowed by depository.
               if (tcDepository.Trim() != "NSD")
                {
                    if (tcDepository.Trim() != "SAEBL")
                        if (tcDepository.Trim() != "Points469")
                    {
                        loLdcommon.gcErrormessage = "Pledge Instruction cancellation not available. Select a different depository or contact software reseller for a free demo of this function";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                // The range check runs even when tnEntireserialno is nonzero and the range is not
                // used. An inverted range such as start 50, end 10 is therefore rejected in every
                // mode.
                if(tnEndserialno < tnStartserialno)
                {
                    loLdcommon.gcErrormessage = "};supporterr糧i§)h᷎ mٌa) -֝ »ؿ֪]೷ ࠽ؿ֌ı̈· ക—Ц ±Creo· ش֧}۷۝";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // A branch id that starts with "*" but is not exactly "**" restricts rows to the
                // user's scope. "**", or any id that does not start with "*", adds no branch
                // condition at all.
                string lcBranches = string.Empty;
                if (loLdcommon.gcBranchid.Substring(0, 1) == "*")
                {
                    if (loLdcommon.gcBranchid != "**")
                    {
                        if(loLdcommon.gnSubho == 1)
                        {
                            lcBranches = " branchho in (";
                            // Builds a named-parameter IN list and stops at the first blank entry.
                            // For gaSubbranchho {"A","B",""} the trace is :pho0, then "," because
                            // "B" is not blank, then :pho1, then ")" and break. The result is "
                            // branchho in (:pho0,:pho1)".
                            for (int I = 0; I <= loLdcommon.gaSubbranchho.Length - 1; I++)
                            {
                                lcBranches += ":pho" + I;
                                loParameters.Add(new OracleParameter("pho" + I, loLdcommon.gaSubbranchho[I] ?? string.Empty));
                                if (I + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[I + 1].Trim() != string.Empty)
                                    {
                                        lcBranches = lcBranches + ",";
                                    }
                                    else
                                    {
                                        lcBranches = lcBranches + ")";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcBranches = lcBranches + ")";
                                }
                            }
                            // When any hierarchy filter flag is set, an OR group over
                            // gaSubbranchcode is ANDed onto the branch list. Like the IN list, it
                            // is closed by the first blank entry or by the end of the array.
                            if (loLdcommon.gnFamilyfilter == 1 | loLdcommon.gnSubFamilyfilter == 1 | loLdcommon.gnDealerfilter == 1 | loLdcommon.gnTeamleaderfilter == 1 | loLdcommon.gnIntroducerfilter == 1 | loLdcommon.gnRelationshipfilter == 1 | loLdcommon.gnCurDealerfilter == 1)
                            {
                                int I = 0;
                                lcBranches = lcBranches + " and (";
                                for (I = 0; I <= loLdcommon.gaSubbranchcode.Length - 1; I++)
                                {
                                    // Only one column is used for the whole group, chosen by flag
                                    // priority: family, subfamily, dealer, current dealer, team
                                    // leader, introducer. The accttype column is reached only when
                                    // the relationship filter is the sole flag set.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcBranches = lcBranches + " branch=" + ":pcode" + I;
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcBranches = lcBranches + " subfamily=" + ":pcode" + I;
                                    }
                                    else if ((loLdcommon.gnDealerfilter == 1))
                                    {
                                        lcBranches = lcBranches + " trader=" + ":pcode" + I;
                                    }
                                    else if ((loLdcommon.gnCurDealerfilter == 1))
                                    {
                                        lcBranches = lcBranches + " curunittrust_dealeragent=" + ":pcode" + I;
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcBranches = lcBranches + " teamleader=" + ":pcode" + I;
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcBranches = lcBranches + " introducer=" + ":pcode" + I;
                                    }
                                    else
                                    {
                                        lcBranches = lcBranches + " accttype=" + ":pcode" + I;
                                    }
                                    loParameters.Add(new OracleParameter("pcode" + I, loLdcommon.gaSubbranchcode[I] ?? string.Empty));
                                    if (I + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[I + 1].Trim() != string.Empty)
                                        {
                                            lcBranches = lcBranches + " or";
                                        }
                                        else
                                        {
                                            lcBranches = lcBranches + ")";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcBranches = lcBranches + ")";
                                    }

                                }
                            }
                        }
                        else
                        {
                            // Without sub-head-office mode, the scope is the user's single branch
                            // code, matched against branchho.
                            lcBranches = " branchho=" + ":pbranch";
                            loParameters.Add(new OracleParameter("pbranch", loLdcommon.gcBranchcode ?? string.Empty));
                        }
                    }
                }

                // The firm number is added after the branch parameters even though :pfirm comes
                // first in the SQL. This only works because parameters are bound by name.
                loParameters.Add(new OracleParameter("pfirm", loLdcommon.gcFirmnumber ?? string.Empty));

                // Both queries share the action type, firm, branch, serial and confirm/release
                // conditions. They differ in holding code, date column and depository column.
                if (tnPledgeinstruction == 1)
                {

                lcSql = lcSql + "select ";
                lcSql = lcSql + " account,";
                lcSql = lcSql + " contractdate,";
                lcSql = lcSql + " statementdate,";
                lcSql = lcSql + " actiontype,";
                lcSql = lcSql + " confirmstatus,";
                lcSql = lcSql + " valuedate,";
                lcSql = lcSql + " instructionref,";
                lcSql = lcSql + " keyfield,";
                lcSql = lcSql + " issuedate,";
                lcSql = lcSql + " rejectdate,";
                lcSql = lcSql + " holdingcode,";
                lcSql = lcSql + " holdingdelivered,";
                lcSql = lcSql + " releasedate,";
                lcSql = lcSql + " releastype,";
                lcSql = lcSql + " assetcode,";
                lcSql = lcSql + " assetgrouping,";
                lcSql = lcSql + " assetquanity,";
                lcSql = lcSql + " assetprice,";
                lcSql = lcSql + " assetexpires,";
                lcSql = lcSql + " assetupdateprice,";
                lcSql = lcSql + " assettype,";
                lcSql = lcSql + " assetsubtype,";
                lcSql = lcSql + " executiondate,";
                lcSql = lcSql + " exchangevalue,";
                lcSql = lcSql + " pledgegroup,";
                lcSql = lcSql + " referencegroup,";
                lcSql = lcSql + " releaseinstruction,";
                lcSql = lcSql + " rejectcode,";
                lcSql = lcSql + " roworder,";
                lcSql = lcSql + " memoline,";
                lcSql = lcSql + " ownerid,";
                lcSql = lcSql + " syscreatedate,";
                lcSql = lcSql + " syscreatetime,";
                lcSql = lcSql + " syschange,";
                lcSql = lcSql + " sysdelete";
                lcSql = lcSql + " FROM";
                lcSql = lcSql + " AMCCDATA.INTERFACETBL_500 " ;
                lcSql = lcSql + " where";
                lcSql = lcSql + " actiontype like '200' and";
                lcSql = lcSql + " holdingcode like 'PLEDGENSD' and";
                // The branch fragment starts with a space, so prefixing " and" yields valid SQL.
                // An empty fragment leaves only the firm condition.
                lcSql = lcSql + " assetcode=:pfirm" + (lcBranches != string.Empty ? " and" + lcBranches : string.Empty) + " and";
                // The date is embedded as an ISO yyyy-MM-dd literal, so only the calendar day of
                // tdOldExecutiondate takes part in the match.
                lcSql = lcSql + " valuedate = to_date('" + tdOldExecutiondate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD')" + " and" ;
                // Pledge rows are told apart by depository through the fixed memoline text.
                if (tcDepository == "NSD")
                {
                lcSql = lcSql + " memoline ='Pledge Instruction NSD C/N' and" ;
                }
                else if (tcDepository == "SAEBL")
                {
                lcSql = lcSql + " memoline ='Pledge Instruction SAEBL Code' and" ;
                }

                   // The serial is the part of instructionref before the first "/". For start 5
                   // and end 20 the clause becomes between '5' and '20', with both bounds written
                   // as quoted literals.
                   if (tnEntireserialno == 0)
                   {
                       lcSql = lcSql + " REGEXP_SUBSTR (INSTRUCTIONREF, '[^/]+',1,1) " + " between " + "'" + tnStartserialno + "' and '" + tnEndserialno + "'" + " and";
                   }

                // Only confirmed rows whose release type is N or NOCONFIRMED are returned, newest
                // instruction reference first.
                lcSql = lcSql + " confirmstatus ='C' and" ;
                lcSql = lcSql + " (releastype = 'N' or releastype='NOCONFIRMED') " ;
                lcSql = lcSql + " order by instructionref desc";

                }
                else
                {
                // The freeze query also selects isinassetcode, which this branch uses to store the
                // depository.
                lcSql = lcSql + "select ";
                lcSql = lcSql + " account,";
                lcSql = lcSql + " contractdate,";
                lcSql = lcSql + " statementdate,";
                lcSql = lcSql + " actiontype,";
                lcSql = lcSql + " confirmstatus,";
                lcSql = lcSql + " valuedate,";
                lcSql = lcSql + " instructionref,";
                lcSql = lcSql + " keyfield,";
                lcSql = lcSql + " issuedate,";
                lcSql = lcSql + " rejectdate,";
                lcSql = lcSql + " holdingcode,";
                lcSql = lcSql + " holdingdelivered,";
                lcSql = lcSql + " releasedate,";
                lcSql = lcSql + " releastype,";
                lcSql = lcSql + " assetcode,";
                lcSql = lcSql + " assetgrouping,";
                lcSql = lcSql + " assetquanity,";
                lcSql = lcSql + " assetprice,";
                lcSql = lcSql + " assetexpires,";
                lcSql = lcSql + " assetupdateprice,";
                lcSql = lcSql + " assettype,";
                lcSql = lcSql + " assetsubtype,";
                lcSql = lcSql + " executiondate,";
                lcSql = lcSql + " exchangevalue,";
                lcSql = lcSql + " pledgegroup,";
                lcSql = lcSql + " referencegroup,";
                lcSql = lcSql + " releaseinstruction,";
                lcSql = lcSql + " rejectcode,";
                lcSql = lcSql + " roworder,";
                lcSql = lcSql + " memoline,";
                lcSql = lcSql + " ownerid,";
                lcSql = lcSql + " syscreatedate,";
                lcSql = lcSql + " syscreatetime,";
                lcSql = lcSql + " syschange,";
                lcSql = lcSql + " isinassetcode, ";
                lcSql = lcSql + " sysdelete";
                lcSql = lcSql + " FROM";
                lcSql = lcSql + " AMCCDATA.INTERFACETBL_500 ";
                lcSql = lcSql + " where";
                lcSql = lcSql + " actiontype like '200' and";
                lcSql = lcSql + " holdingcode like 'FREEZE' and";
                lcSql = lcSql + " assetcode=:pfirm" + (lcBranches != string.Empty ? " and" + lcBranches : string.Empty) + " and";
                // Freeze rows are matched on executiondate, whereas pledge rows are matched on
                // valuedate.
                lcSql = lcSql + " executiondate = to_date('" + tdOldExecutiondate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD')";
                lcSql = lcSql + " and";
                if (tcDepository == "NSD")
                {
                    lcSql = lcSql + " isinassetcode ='NSD' and";
                }
                else if (tcDepository == "SAEBL")
                {
                    lcSql = lcSql + " isinassetcode ='SAEBL' and";
                }

                if (tnEntireserialno == 0)
                {
                    lcSql = lcSql + " REGEXP_SUBSTR (INSTRUCTIONREF, '[^/]+',1,1) " + " between " + "'" + tnStartserialno + "' and '" + tnEndserialno + "'" + " and";
                }

                lcSql = lcSql + " confirmstatus ='C' and";
                lcSql = lcSql + " (releastype = 'N' or releastype='NOCONFIRMED') ";
                lcSql = lcSql + " order by instructionref desc" ;

                }

                // The adapter is stored on loLdcommon, so it replaces any adapter a previous call
                // left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql,loLdcommon.gcConn);
                OracleCommand loCommand = loLdcommon.moDataadapter.SelectCommand;
                // Binding by name lets each placeholder take the value of the parameter with the
                // same name, whatever order the list was filled in.
                loCommand.BindByName = true;
                foreach (OracleParameter loParameter in loParameters)
                {
                    loCommand.Parameters.Add(loParameter);
                }
                loLdcommon.moDataadapter.Fill(loPlegedInstructData);
                // An empty result is reported as a failure and returns null rather than an empty
                // table. This single message covers both no matching rows and a branch scope that
                // hides them.
                if (loPlegedInstructData.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    loLdcommon.gcErrormessage = "No data or access not available.";
                    return null;
                }
                // On success the message holds the row count, for example "Row data fetched :-3"
                // for three rows.
                loLdcommon.gcErrormessage = "Row data fetched :-" + loPlegedInstructData.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return loPlegedInstructData;

            }
            catch (System.Exception exc)
            {
                int lnError = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(exc.StackTrace, @":line\s\d*"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(exc.StackTrace, @":line\s\d*").Index > 0)
                    {
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(exc.StackTrace, @":line\s(\d+)").Groups[1].Value, out lnError);
                    }

                }
                // The %prg%, %error% and %function% tokens are left in the text unchanged, and the
                // method name and line number are appended.
                loLdcommon.gcErrormessage = "MMS004,Program=%prg% :" + exc.Message + System.Environment.NewLine + "error=%error%;%function%:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "[lnnerror]:" + lnError;
                // The SQL text built so far is logged with the stack trace, so the log shows how
                // far the query had been assembled when the exception occurred.
                loLdcommon.WriteToErrorLog("%error%", exc.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;
            }
        }

        #endregion
}
}
