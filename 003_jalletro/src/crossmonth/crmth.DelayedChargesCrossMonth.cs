/*
 * Builds one Oracle query text for delayed-charge interest rows and runs it on the session's open
 * connection. The query joins two legs with UNION ALL: the requested date range in the current
 * financial year, and the same range shifted back twelve months in the prior year. The second leg
 * is limited to customers whose lloa total is zero. Every exit after the first check closes the
 * connection, so the caller must reopen it before each call. Failure returns null with the reason
 * in gcErrormessage. Success returns the rows and puts their count in gcErrormessage.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Data;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace crossmonth
{
    public partial class crmth
    {
        /// <summary>
        /// For each tnEntire flag, zero means "restrict to the matching filter string" and any
        /// other value means no restriction. The filter strings are pasted into the SQL text as
        /// comma-separated lists.
        /// </summary>
        public DataTable getdelayaedchargescrossmonth(int tnEntireexchange, String tcExchangecode, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnPreviousyear, int tnEntireZone,
            string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, String tcFirmFilter, Ldcommon.ldclasslibrary loLdcommon, String tcProductFilter)
        {
            // Receives the adapter's rows; it is only returned through the copy made at the end.
            DataTable loResult = new DataTable();
            String lcMainSql = ""; string lcfirmcondition = ""; string lcbranchcondition = ""; string lczone = ""; string lcregion = ""; string lcbranch = ""; string lcexchange = "";
            string lcfirmfilter = ""; string lcproductcondition = "";
            string lcSubbranches = ""; string lcSubbrcondn = "";
            int lnloop; int lnfrom;
            try
            {
                // This is the only early exit that leaves the connection alone, because it is not
                // open here.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database Connection Error - Couldn't Connect to the database";
                    return null;
                }

                // Rejects a 32-bit process on a 64-bit OS. A 64-bit process, or any process on a
                // 32-bit OS, passes this check.
                if (Environment.Is64BitOperatingSystem)
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Please Use 64 Bit Version of LD.exe";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                        return null;
                    }

                // Equal start and end dates pass, which gives a one-day range in the first leg.
                if (tdStartdate > tdEnddate)
                {
                    loLdcommon.gcErrormessage = "Start Date should be Less than or Equal to End Date";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                lcfirmcondition = ""; lcbranchcondition = ""; lcfirmfilter = ""; lcproductcondition = "";
                // Builds two forms of the firm filter: one qualified with firm for the main legs,
                // and one unqualified for the customer subquery. All apostrophes are removed, so
                // '01','02' becomes " and firm.firmnumber in (01,02)". tcFirmFilter is only read
                // when tnIgnorefirmnumber is zero.
                if (tnIgnorefirmnumber == 0)
                {
                    lcfirmcondition = lcfirmcondition + " and firm.firmnumber in (" + tcFirmFilter.Replace("'", "") + ")";
                    lcfirmfilter = lcfirmfilter + " and firmnumber in (" + tcFirmFilter.Replace("'", "") + ")";
                }

                if (tnEntirebranch == 0)
                {
                    lcbranchcondition = lcbranchcondition + " and lead.branch in (" + tcBranchfilter.Replace("'", "'") + ")";
                }
                // Trim() runs before the emptiness test. A null tcProductFilter therefore throws,
                // and the catch block turns that into a null return. A blank one adds no product
                // condition.
                if (!string.IsNullOrEmpty(tcProductFilter.Trim()))
                {
                    lcproductcondition = lcproductcondition + " and lead.pmcode IN(" + tcProductFilter.Replace("'", "") + ")";
                }
                lczone = string.Empty; lcregion = string.Empty;
                // The zone, region and unqualified branch conditions are used only inside the
                // customer subquery of the second leg, never in the two main legs.
                if (tnEntireZone == 0)
                {
                    lczone = " and zonemaster.zonecode in (" + tcZonefilter.Replace("'", "'") + ")";
                }
                if (tnEntireregion == 0)
                {
                    lcregion = " and regionmaster.regioncode in (" + tcRegionfilter.Replace("'", "'") + ")";
                }

                lcbranch = string.Empty;
                if (tnEntirebranch == 0)
                {
                    lcbranch = lcbranch + " and branchcode in (" + tcBranchfilter.Replace("'", "'") + ")";
                }

                lcexchange = (tnEntireexchange == 0) ? " and exchangecode in (" + tcExchangecode.Replace("'", "'") + ")" : "";

                lcSubbranches = ""; lcSubbrcondn = "";

                // Sub-branch restrictions apply only when gcBranchid starts with "T". An empty
                // gcBranchid makes Substring throw, which ends in the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "T")
                {
                    if (loLdcommon.gcBranchid != "S")
                    {

                        if (loLdcommon.gnSubho == 1)
                        {
                            lnfrom = 1;
                            // With 75 or fewer sub-branches, or an individual login, the codes are
                            // listed inline; otherwise they come from a subquery. The blank check
                            // only looks at the next element, so element 0 is always written. For
                            // {"B1","B2",""}: 'B1' is written, then " , " because B2 is not blank.
                            // Then 'B2' is written, and " )" follows with a break because the next
                            // element is blank. The result is " and branch.areacode in ( 'B1'  ,
                            // 'B2'  )".
                            if ((loLdcommon.gaSubbranchho.Length <= 75) || (loLdcommon.gnIndividuallogin == 1))
                            {
                                lcSubbranches = " and branch.areacode in (";
                                lnfrom = 0;
                                for (lnloop = lnfrom; lnloop <= loLdcommon.gaSubbranchho.Length - 1; lnloop++)
                                {
                                    lcSubbranches = lcSubbranches + " '" + loLdcommon.gaSubbranchho[lnloop].Replace("'", "''") + "' ";
                                    if (lnloop + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[lnloop + 1].Trim() != string.Empty)
                                        {
                                            lcSubbranches += " , ";
                                        }
                                        else
                                        {
                                            lcSubbranches += " )";
                                            break;
                                        }
                                    }
                                }
                                // Closes the list when the loop ran to the end without meeting a
                                // blank entry. For {"B1"} this gives "in ( 'B1'  )", and for an
                                // empty array "in ( )".
                                if (!lcSubbranches.TrimEnd().EndsWith(")"))
                                {
                                    lcSubbranches += " )";
                                }
                            }
                            else
                            {
                                // Picks the HO reference codes for this firm and user, excluding
                                // rows where refcode equals areacode. Apostrophes in the firm
                                // number and user id are doubled so they stay inside the SQL
                                // literals.
                                lcSubbranches = " and branch.areacode in (select refcode from (select refcode from ddreference where rfcode='HO' and custcode1 ='" + loLdcommon.gcFirmnumber.Replace("'", "''") + "' and custcode2 ='" + loLdcommon.gcUserid.Replace("'", "''") + "' ";
                                lcSubbranches += " and refcode!=areacode order by custcode9)) ";
                            }

                            // Any one of these seven session flags makes the code build
                            // lcSubbrcondn from gaSubbranchcode, using the same list-and-close
                            // rules as the loop above. It is used only in the second leg's
                            // subquery.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) ||
                                (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) ||
                                (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) ||
                                (loLdcommon.gnCurDealerfilter == 1))
                            {
                                lnfrom = 0;
                                lcSubbrcondn += " and branch.areacode in (";
                                lnfrom = 0;
                                for (lnloop = lnfrom; lnloop <= loLdcommon.gaSubbranchcode.Length - 1; lnloop++)
                                {
                                    // Every branch of this chain appends the code in the same way,
                                    // so which flag is set does not change the text produced.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcSubbrcondn = lcSubbrcondn + " '" + loLdcommon.gaSubbranchcode[lnloop].Replace("'", "''") + "' ";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcSubbrcondn = lcSubbrcondn + " '" + loLdcommon.gaSubbranchcode[lnloop].Replace("'", "''") + "' ";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcSubbrcondn = lcSubbrcondn + " '" + loLdcommon.gaSubbranchcode[lnloop].Replace("'", "''") + "' ";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcSubbrcondn = lcSubbrcondn + " '" + loLdcommon.gaSubbranchcode[lnloop].Replace("'", "''") + "' ";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcSubbrcondn = lcSubbrcondn + " '" + loLdcommon.gaSubbranchcode[lnloop].Replace("'", "''") + "' ";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcSubbrcondn = lcSubbrcondn + " '" + loLdcommon.gaSubbranchcode[lnloop].Replace("'", "''") + "' ";
                                    }
                                    else
                                    {
                                        lcSubbrcondn = lcSubbrcondn + " '" + loLdcommon.gaSubbranchcode[lnloop].Replace("'", "''") + "' ";
                                    }

                                    if (lnloop + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnloop + 1].Trim() != string.Empty)
                                        {
                                            lcSubbrcondn = lcSubbrcondn + " , ";
                                        }
                                        else
                                        {
                                            lcSubbrcondn = lcSubbrcondn + " )";
                                            break;
                                        }
                                    }
                                }
                                if (!lcSubbrcondn.TrimEnd().EndsWith(")"))
                                {
                                    lcSubbrcondn += " )";
                                }
                            }
                        }
                        else
                        {
                            // A non-sub-HO user is limited to the single branch code held in
                            // gcBranchcode.
                            lcSubbranches = "And  branch.areacode =  '" + loLdcommon.gcBranchcode.Replace("'", "''") + "' ";
                        }
                    }
                }

                lcMainSql += "Select ";
                lcMainSql = lcMainSql + "firm.firmname as \"Firm Name\", ";
                lcMainSql = lcMainSql + "branch.areaname as \"Branch Name\", ";
                lcMainSql = lcMainSql + "customer.custcode as \"Client Code\", ";
                lcMainSql = lcMainSql + "customer.custname as \"Client Name\", ";
                lcMainSql = lcMainSql + "lead.lacref as chequenumber, ";
                // With tnAngleselection 1, localbranch comes from lead.branch and no
                // lead-to-branch equality is added. Any other value takes branch.areacode and adds
                // "lead.branch = branch.areacode" further down.
                if (tnAngleselection == 1)
                {
                    lcMainSql = lcMainSql + "lead.branch localbranch,  lead.barccode barcode, ";
                }
                else
                {
                    lcMainSql = lcMainSql + "branch.areacode localbranch,  lead.barccode barcode, ";
                }
                lcMainSql = lcMainSql + "aed.auxcode as auxcode, aed.auxcodedesc as buckets, ";
                lcMainSql = lcMainSql + "psdcheque.chequeno as chequeno, psdcheque.chequedate as chequedate, ";
                lcMainSql = lcMainSql + "clrgoutcode.reasoncode as reasoncode,clrgoutcode.reasondesc as reasondesc, ";
                lcMainSql = lcMainSql + "auxsetdtls.auxcode as auxcode1, ";
                lcMainSql = lcMainSql + "principal as Charges, simplelateinterest as interest, penalinterest as penalty ";
                lcMainSql = lcMainSql + " from interest ";
                // The dates are written as yyyy-MM-dd text and read back by TO_DATE with the
                // matching mask. Both ends are inclusive, and the time part of the DateTime values
                // is dropped.
                lcMainSql = lcMainSql + " Where interest.intdate >= TO_DATE('" + tdStartdate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcMainSql = lcMainSql + " and interest.intdate <= TO_DATE('" + tdEnddate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') " + lcfirmcondition + " ";
                lcMainSql += " and interest.cledgbal = 0 ";
                // The first leg is tied to the session's current financial year, and it keeps only
                // rows with cledgbal zero, inttype 'D' and salenonsale 'N'.
                lcMainSql += " And lead.finyear = " + loLdcommon.gnFinancialyear + " ";
                lcMainSql += " and inttype = 'D' ";
                lcMainSql = lcMainSql + " " + lcbranchcondition + lcproductcondition + " ";
                lcMainSql += lcexchange + lcSubbranches;
                lcMainSql += " and lead.salenonsale = 'N' ";
                if (tnAngleselection != 1)
                {
                    lcMainSql += " and lead.branch = branch.areacode ";
                }

                //'Crossmonth Query
                lcMainSql += " union all Select ";
                lcMainSql = lcMainSql + "firm.firmname as \"Firm Name\", ";
                lcMainSql = lcMainSql + "branch.areaname as \"Branch Name\", ";
                lcMainSql = lcMainSql + "customer.custcode as \"Client Code\", ";
                lcMainSql = lcMainSql + "customer.custname as \"Client Name\", ";
                lcMainSql = lcMainSql + "lead.lacref as chequenumber, ";
                if (tnAngleselection == 1)
                {
                    lcMainSql = lcMainSql + "lead.branch localbranch,  lead.barccode barcode, ";
                }
                else
                {
                    lcMainSql = lcMainSql + "branch.areacode localbranch,  lead.barccode barcode, ";
                }
                lcMainSql = lcMainSql + "aed.auxcode as auxcode, aed.auxcodedesc as buckets, ";
                lcMainSql = lcMainSql + "psdcheque.chequeno as chequeno, psdcheque.chequedate as chequedate, ";
                lcMainSql = lcMainSql + "clrgoutcode.reasoncode as reasoncode,clrgoutcode.reasondesc as reasondesc, ";
                lcMainSql = lcMainSql + "auxsetdtls.auxcode as auxcode1, ";
                lcMainSql = lcMainSql + "principal as Charges, simplelateinterest as interest, penalinterest as penalty ";
                lcMainSql = lcMainSql + " from interest ";
                // Shifts both ends back twelve months. AddMonths clamps to the last valid day when
                // that day does not exist in the earlier month.
                lcMainSql = lcMainSql + " Where interest.intdate >= TO_DATE('" + tdStartdate.AddMonths(-12).ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcMainSql = lcMainSql + " and interest.intdate <= TO_DATE('" + tdEnddate.AddMonths(-12).ToString("yyyy-MM-dd") + "','YYYY-MM-DD') " + lcfirmcondition + " ";
                // Both this condition and the tnPreviousyear condition below apply to
                // lead.finyear. The second leg therefore returns rows only when tnPreviousyear
                // equals gnFinancialyear minus one.
                lcMainSql += " And lead.finyear = " + (loLdcommon.gnFinancialyear - 1) + " ";
                lcMainSql += " and interest.cledgbal = 0 ";
                lcMainSql = lcMainSql + " " + lcbranchcondition + lcproductcondition + " ";
                lcMainSql += lcexchange + lcSubbranches;
                lcMainSql = lcMainSql + "   and lead.finyear = " + tnPreviousyear;
                lcMainSql += " and inttype = 'D' ";
                lcMainSql += " and lead.salenonsale = 'N' ";
                if (tnAngleselection != 1)
                {
                    lcMainSql += " and lead.branch = branch.areacode ";
                }
                // Keeps only customers whose lloa values, counting null as 0, sum to zero across
                // the lead rows that pass the zone, region, branch, sub-branch and firm filters.
                // Leads with pmcode W020 or W017 are excluded from that sum.
                lcMainSql = lcMainSql + "   and lead.custcode in (select lead.custcode ";
                lcMainSql = lcMainSql + "   from lead ";
                lcMainSql = lcMainSql + "   where lead.branch=lead.branch ";
                lcMainSql = lcMainSql + " and lead.pmcode not in ('W020','W017') " + lczone + lcregion + lcbranch + lcSubbrcondn + lcfirmfilter;
                lcMainSql = lcMainSql + "   group by custcode ";
                lcMainSql = lcMainSql + "   having sum(COALESCE(lead.lloa,0))=0 ";
                lcMainSql = lcMainSql + ") ";

                // The adapter is kept on the session object, so it replaces any adapter an earlier
                // call left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcMainSql, loLdcommon.gcConn);

                // Fill returns the number of rows added, and the loop counter is reused to hold
                // it.
                lnloop = loLdcommon.moDataadapter.Fill(loResult);

                loResult.TableName = "resulttable";
                // On success gcErrormessage carries the row count as text, for example "12", and
                // never stays empty. Callers read the count from it rather than treating it as an
                // error.
                loLdcommon.gcErrormessage = "" + loResult.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                // DefaultView.ToTable() returns a new table built from the default view, which has
                // no filter or sort set here.
                return loResult.DefaultView.ToTable();

            }
            catch (Exception ex)
            {
                lnloop = 0;
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @"line\s+(\d+)").Groups[1].Value, out lnloop);
                    }
                }
                loLdcommon.gcErrormessage = "Error in function ddgenerateDelayCharges " + ex.Message + Environment.NewLine + "  Error occured in function  : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "  Line in Function  : " + lnloop + "";

                // The generated SQL text is logged with the stack trace, firm number and user id.
                // If the failure came before any SQL was built, lcMainSql is still empty.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcMainSql);

                // Every failure after the first check closes the connection and returns null,
                // leaving the reason in gcErrormessage.
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;

            }
        }
    }
}
