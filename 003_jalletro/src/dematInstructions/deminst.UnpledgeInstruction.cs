/*
 * Fetches unpledge instruction rows for one execution date by building an SQL statement from the
 * session's resource strings and running it through an OracleDataAdapter on the session's
 * connection. The session object carries the connection, the user's branch, sub-branch codes and
 * filter flags, the firm number and the error message. The method builds an optional branch clause
 * and an optional serial range clause, then splices both into a fixed sequence of fragments. The
 * connection must be open on entry, and every later exit closes it, so callers reopen it before
 * the next query. Any failure returns null with the reason in gcErrormessage.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace dematInstructions
{
    public partial class deminst
    {
        public DataTable UnPledgeInstruction(ldclasslibrary loldclasslibrary, int tnEntireserial, int tnStartserialno, int tnEndserialno, DateTime tdExecutiondate)
        {
            // Declared before the try so the catch block can log whatever part of the statement
            // was built before the failure.
            string lcSqlstatement = string.Empty;
            DataTable lohdsloaddetails = new DataTable();
            try
            {
                //    -************************************************************************
                //    -* This function is used to fetch BSE Unpledge instruction              *
                //    -************************************************************************
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    // This exit leaves the connection as it found it; every later exit closes the
                    // connection.
                    loldclasslibrary.gcErrormessage = loldclasslibrary.GetResfValue(1);
                    // Null is also the result for no rows and for exceptions, so callers must read
                    // gcErrormessage to know which case occurred.
                    return null;
                }
                //    -************************************************************************
                //    -* A 32 bit process on a 64 bit operating system is not supported      *
                //    -************************************************************************
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    // The connection is closed before returning, unlike the closed-connection exit
                    // above.
                    loldclasslibrary.gcErrormessage = loldclasslibrary.GetResfValue(205);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                //    -***************************************************************************
                //    -* Build the branch filter criteria                                        *
                //    -***************************************************************************
                string lcWherebranchid = string.Empty;
                // The branch clause is built only when the first character of gcBranchid equals
                // resource 24442 and gcBranchid differs from resource 24445; otherwise
                // lcWherebranchid stays empty and an empty string is spliced into the statement.
                // An empty gcBranchid makes Substring throw, which the catch turns into a null
                // result.
                if (loldclasslibrary.gcBranchid.Substring(0, 1) == loldclasslibrary.GetResfValue(24442))
                {
                    if (loldclasslibrary.gcBranchid != loldclasslibrary.GetResfValue(24445))
                    {
                        if (loldclasslibrary.gnSubho == 1)
                        {
                            // The sub-branch clause starts with resource 24456, and each
                            // gaSubbranchho entry is then wrapped between resource 446363 and
                            // resource 8864.
                            lcWherebranchid = loldclasslibrary.GetResfValue(24456);
                            for (int lnCount = 0; lnCount <= loldclasslibrary.gaSubbranchho.Length - 1; lnCount++)
                            {
                                lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(446363) + loldclasslibrary.gaSubbranchho[lnCount] + loldclasslibrary.GetResfValue(8864);
                                // Between entries, resource 24611 is appended when the next entry
                                // is non-blank. At the first blank entry resource 24620 is
                                // appended and the loop stops. For {"A","B"," "} the result is
                                // 24456, A wrapped, 24611, B wrapped, 24620. For {"A","B"} nothing
                                // is appended after B, because the last index has no successor. An
                                // empty array leaves only resource 24456.
                                if (lnCount + 1 <= loldclasslibrary.gaSubbranchho.Length - 1)
                                {
                                    if (loldclasslibrary.gaSubbranchho[lnCount + 1].Trim() != string.Empty)
                                    {
                                        lcWherebranchid += loldclasslibrary.GetResfValue(24611);
                                    }
                                    else
                                    {
                                        lcWherebranchid += loldclasslibrary.GetResfValue(24620);
                                        break;
                                    }
                                }
                            }
                            // This condition tests seven flags, but the chain below checks
                            // CurDealer before Teamleader and has no test of its own for
                            // Relationship. The final else is therefore reached only when
                            // gnRelationshipfilter is the only flag set.
                            if (loldclasslibrary.gnFamilyfilter == 1 || loldclasslibrary.gnSubFamilyfilter == 1 || loldclasslibrary.gnDealerfilter == 1 || loldclasslibrary.gnTeamleaderfilter == 1 || loldclasslibrary.gnIntroducerfilter == 1 || loldclasslibrary.gnRelationshipfilter == 1 || loldclasslibrary.gnCurDealerfilter == 1)
                            {
                                // The code clause follows the sub-branch clause, so it is added
                                // only when gnSubho is 1.
                                lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25546);
                                int lnCodecount = 0;
                                while (lnCodecount <= loldclasslibrary.gaSubbranchcode.Length - 1)
                                {
                                    // The first set flag in this order picks the prefix resource
                                    // for every code; when Family and Dealer are both set, all
                                    // codes use the Family prefix.
                                    if (loldclasslibrary.gnFamilyfilter == 1)
                                    {
                                        lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25559) + loldclasslibrary.gaSubbranchcode[lnCodecount] + loldclasslibrary.GetResfValue(8864);
                                    }
                                    else if (loldclasslibrary.gnSubFamilyfilter == 1)
                                    {
                                        lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25592) + loldclasslibrary.gaSubbranchcode[lnCodecount] + loldclasslibrary.GetResfValue(8864);
                                    }
                                    else if (loldclasslibrary.gnDealerfilter == 1)
                                    {
                                        lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25631) + loldclasslibrary.gaSubbranchcode[lnCodecount] + loldclasslibrary.GetResfValue(8864);
                                    }
                                    else if (loldclasslibrary.gnCurDealerfilter == 1)
                                    {
                                        lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25672) + loldclasslibrary.gaSubbranchcode[lnCodecount] + loldclasslibrary.GetResfValue(8864);
                                    }
                                    else if (loldclasslibrary.gnTeamleaderfilter == 1)
                                    {
                                        lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25721) + loldclasslibrary.gaSubbranchcode[lnCodecount] + loldclasslibrary.GetResfValue(8864);
                                    }
                                    else if (loldclasslibrary.gnIntroducerfilter == 1)
                                    {
                                        lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25764) + loldclasslibrary.gaSubbranchcode[lnCodecount] + loldclasslibrary.GetResfValue(8864);
                                    }
                                    else
                                    {
                                        lcWherebranchid = lcWherebranchid + loldclasslibrary.GetResfValue(25815) + loldclasslibrary.gaSubbranchcode[lnCodecount] + loldclasslibrary.GetResfValue(8864);
                                    }
                                    // The separator and stop rule match the sub-branch loop: a
                                    // blank next code appends resource 24620 and ends the loop,
                                    // and the last code gets nothing after it.
                                    if (lnCodecount + 1 <= loldclasslibrary.gaSubbranchcode.Length - 1)
                                    {
                                        if (loldclasslibrary.gaSubbranchcode[lnCodecount + 1].Trim() != string.Empty)
                                        {
                                            lcWherebranchid += loldclasslibrary.GetResfValue(24611);
                                        }
                                        else
                                        {
                                            lcWherebranchid += loldclasslibrary.GetResfValue(24620);
                                            break;
                                        }
                                    }
                                    lnCodecount += 1;
                                }
                            }
                        }
                        else
                        {
                            // When gnSubho is not 1, the clause is the single gcBranchcode wrapped
                            // between resource 446570 and resource 8864.
                            lcWherebranchid = loldclasslibrary.GetResfValue(446570) + loldclasslibrary.gcBranchcode + loldclasslibrary.GetResfValue(8864);
                        }
                    }
                }

                string lcSerialwhere = string.Empty;
                // Only tnEntireserial == 1 means every serial; any other value, including 0, adds
                // a range. For example, start 5 and end 20 give resource 7644743, then 5, resource
                // 7644844, then 20.
                if (tnEntireserial != 1)
                {
                    lcSerialwhere = loldclasslibrary.GetResfValue(7644743) + tnStartserialno + loldclasslibrary.GetResfValue(7644844) + tnEndserialno;
                }
                // get unpledge instruction details
                lcSqlstatement = loldclasslibrary.GetResfValue(7639837);
                // The fragments are concatenated in a fixed order with no separators added, so
                // each must carry its own spacing, and moving one changes the statement.
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7639944);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640063);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640158);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640253);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640348);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640427);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640510);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640601);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640712);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(4509196);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7640833);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(4399995);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(4508978);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7644947);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7641078);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(4509414);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(4509535);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7641203);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7645089);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(4510066);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7645229);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7645322);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7641615);
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7645494);
                // The session's firm number is spliced in here and again further down, so both
                // places filter on the same firm.
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7645640) + loldclasslibrary.GetResfValue(2113227) + loldclasslibrary.gcFirmnumber + loldclasslibrary.GetResfValue(8864);
                // The execution date is formatted with the format string from resource 1989.
                lcSqlstatement = lcSqlstatement + loldclasslibrary.GetResfValue(7645784) + tdExecutiondate.ToString(loldclasslibrary.GetResfValue(1989)) + loldclasslibrary.GetResfValue(27717);
                // The serial range clause goes here; when it is empty, the surrounding fragments
                // are joined directly.
                lcSqlstatement += loldclasslibrary.GetResfValue(7642076) + loldclasslibrary.GetResfValue(4510864) + lcSerialwhere + loldclasslibrary.GetResfValue(5262);
                lcSqlstatement += loldclasslibrary.GetResfValue(7645907);
                lcSqlstatement += loldclasslibrary.GetResfValue(7646047) + loldclasslibrary.GetResfValue(7646172) + loldclasslibrary.gcFirmnumber + loldclasslibrary.GetResfValue(8864);
                lcSqlstatement += loldclasslibrary.GetResfValue(7646273);
                lcSqlstatement += loldclasslibrary.GetResfValue(7646445);
                lcSqlstatement += loldclasslibrary.GetResfValue(7646613);
                lcSqlstatement += loldclasslibrary.GetResfValue(7642603);
                lcSqlstatement += loldclasslibrary.GetResfValue(7642747);
                lcSqlstatement += loldclasslibrary.GetResfValue(7642877);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643025);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643163);
                // The branch clause built above is inserted between resource 4510991 and resource
                // 33794.
                lcSqlstatement += loldclasslibrary.GetResfValue(7643309) + loldclasslibrary.GetResfValue(4510991) + lcWherebranchid + loldclasslibrary.GetResfValue(33794);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643441);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643532);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643627);
                lcSqlstatement += loldclasslibrary.GetResfValue(1813649);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643722);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643823);
                lcSqlstatement += loldclasslibrary.GetResfValue(7643916);
                lcSqlstatement += loldclasslibrary.GetResfValue(7644013);
                lcSqlstatement += loldclasslibrary.GetResfValue(7644116);
                lcSqlstatement += loldclasslibrary.GetResfValue(7644221);
                lcSqlstatement += loldclasslibrary.GetResfValue(7644320);
                lcSqlstatement += loldclasslibrary.GetResfValue(7646793);
                lcSqlstatement += loldclasslibrary.GetResfValue(7646866);
                lcSqlstatement += loldclasslibrary.GetResfValue(952330);
                lcSqlstatement += loldclasslibrary.GetResfValue(7644506);
                lcSqlstatement += loldclasslibrary.GetResfValue(6397900);

                // The adapter is stored on the session and replaces any adapter a previous call
                // left there.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSqlstatement, loldclasslibrary.gcConn);
                // Because the connection is already open, Fill leaves it open, so the close calls
                // below are still needed.
                int lnrecordcount = loldclasslibrary.moDataadapter.Fill(lohdsloaddetails);
                // A query that returns no rows is treated as a failure, with the resource 7644607
                // message set, rather than returning an empty table.
                if (lohdsloaddetails.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = loldclasslibrary.GetResfValue(7644607);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return lohdsloaddetails;
            }
            catch (Exception ex)
            {
                //   **********************************************************************
                //   * capture error ***
                //   **********************************************************************
                int lnLinenumber = 0;
                // The source line is parsed only when the pattern from resource 23252 matches the
                // stack trace at a position after index 0. The text from the first occurrence of
                // resource 23263 is then cut out, and its first run of digits is parsed;
                // lnLinenumber stays 0 when either step finds nothing.
                if (Regex.IsMatch(ex.StackTrace, loldclasslibrary.GetResfValue(23252)))
                {
                    if (Regex.Match(ex.StackTrace, loldclasslibrary.GetResfValue(23252)).Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(loldclasslibrary.GetResfValue(23263), 0)), @"\d+").Value, out lnLinenumber);
                    }
                }
                // The message joins the exception text, the method name and the parsed line
                // number, and it stays in gcErrormessage for the caller after null is returned.
                loldclasslibrary.gcErrormessage = loldclasslibrary.GetResfValue(23276) + ex.Message + Environment.NewLine + loldclasslibrary.GetResfValue(23323) + System.Reflection.MethodBase.GetCurrentMethod().Name + loldclasslibrary.GetResfValue(218294) + lnLinenumber;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // The log receives the user id and login IP address concatenated, plus the SQL
                // built so far, which is empty or partial when the failure happened before the
                // statement was finished.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcSqlstatement);
                return null;
            }
        }
    }
}
