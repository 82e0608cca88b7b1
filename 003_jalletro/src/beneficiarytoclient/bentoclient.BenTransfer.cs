/*
 * Builds one Oracle SELECT against LNSTMS_F308_BENEFICIARYTOCLIENT from the caller's SQL
 * fragments, flags and dates, together with firm and branch settings read from the shared
 * loLdcommon session object. It runs the query through that object's open connection and returns
 * the rows as a DataTable. A branch XML file, keyed on BRANCHCODE, is loaded before the query and
 * used afterwards to clear SEBIMTF on rows whose branch has SEBIMTF set to 1. Failures come back
 * as null, with the reason in loLdcommon.gcErrormessage. Once the opening connection check has
 * passed, every exit closes the shared connection, so the caller must reopen it before the next
 * call.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Returns the filled table, or null when the connection is not open, when a 32-bit process
        /// runs on a 64-bit OS, when no rows match, or when anything throws. The string filters are
        /// concatenated into the WHERE clause exactly as given. Each one must therefore be a
        /// complete SQL fragment with its own connector. tcNodelfilter and tcBeneficiaryfromfilter
        /// are appended with no separating space, so they must start with one.
        /// </summary>
        public DataTable BentoBentransfer(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, Ldcommon.ldclasslibrary loLdcommon, string tcSettlementfilter, Ldcommon.ldclasslibrary loAldeRia, DateTime tdHoldingdate, DateTime tdPayoutdate, DateTime tdPoadate, int tnIncludeExpectpayout, string tcBeneficiaryfromfilter, int tnNbfceligiblescrips, string tcStatusfilter, string tcBentransfertofilter, int tnProductshortage, int tnNormalTransfer, string tcBranchxmlfile, DateTime tdTransactiondate, int tnSebimtfshortage, int tnSebimtfcredit, DateTime tdFinupto, int tnSebimtfdisapprovedscrips, int tnIgnoreelm, DateTime tdMarketdate, DateTime tdVardate, DateTime tdPledgedate, int tnDonotSquareoff)
        {
            // Declared outside the try block so the catch block can pass whatever SQL text was
            // built before the failure to the error log.
            string lcSqlstring = null;
            try
            {
                // The method never opens the connection itself. On this early exit the connection
                // is left as it was and is not closed.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection should be opened";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is refused before any work is done. This is the
                // first exit that closes the connection, so the caller has to reopen it before
                // trying again.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Application need to run in 64 Bit to use64 Bit Client";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // Receives the query result. The same instance is later edited in place and
                // returned.
                DataTable loDatatable = new DataTable();
                // These branch-scope strings stay empty when the branch id does not start with "*"
                // or equals "*A", so those sessions get no sub-branch list.
                string lcSubbranchcode = string.Empty;
                string lcSubbranchho = string.Empty;
                string lcSubbranchcodefami = string.Empty;
                var lcFilterexpr = string.Empty;
                var lcSubbranchcodesub = string.Empty;
                // Only branch ids whose first character is "*" build a branch list. Substring(0,
                // 1) throws if gcBranchid is empty, and that exception goes to the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "*")
                {
                    if (loLdcommon.gcBranchid != "*A")
                    {
                        // When gnSubho is 1 the lists come from the gaSubbranchho array. Otherwise
                        // each list holds the single code gcBranchcode with "*" in front of it.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int lnI;
                            // All four strings receive identical text: an opening parenthesis
                            // followed by quoted codes separated by commas.
                            lcSubbranchcode = "(";
                            lcSubbranchcodefami = "(";
                            lcSubbranchcodesub = "(";
                            lcSubbranchho = "(";
                            lnI = 0;
                            // Walks the array and stops at the first blank entry, so any codes
                            // after a gap are ignored. Example: {"B1","B2","","B4"} adds 'B1' and
                            // a comma, then adds 'B2'. Because the next entry is blank it closes
                            // the list and breaks, giving ('B1','B2').
                            for (lnI = 0; lnI <= loLdcommon.gaSubbranchho.Length - 1; lnI++)
                            {
                                lcSubbranchcode = lcSubbranchcode + "'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcSubbranchcodefami = lcSubbranchcodefami + "'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcSubbranchcodesub = lcSubbranchcodesub + "'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcSubbranchho = lcSubbranchho + "'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                // The last element has no successor to test, so a loop that
                                // reaches the end of the array leaves the lists without a closing
                                // parenthesis. The check after the loop adds it.
                                if (lnI + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnI + 1].Trim() != string.Empty)
                                    {
                                        lcSubbranchcode = lcSubbranchcode + ",";
                                        lcSubbranchcodefami = lcSubbranchcodefami + ",";
                                        lcSubbranchcodesub = lcSubbranchcodesub + ",";
                                        lcSubbranchho = lcSubbranchho + ",";
                                    }
                                    else
                                    {
                                        lcSubbranchcode = lcSubbranchcode + ")";
                                        lcSubbranchcodefami = lcSubbranchcodefami + ")";
                                        lcSubbranchcodesub = lcSubbranchcodesub + ")";
                                        lcSubbranchho = lcSubbranchho + ")";
                                        break;
                                    }
                                }
                            }
                            // Adds the missing ")" when the loop ran to the end of the array
                            // without finding a blank. One element {"B1"} gives ('B1'), and an
                            // empty array gives "()".
                            if (!lcSubbranchcode.EndsWith(")"))
                            {
                                lcSubbranchcode = lcSubbranchcode + ")";
                                lcSubbranchcodefami = lcSubbranchcodefami + ")";
                                lcSubbranchcodesub = lcSubbranchcodesub + ")";
                                lcSubbranchho = lcSubbranchho + ")";
                            }
                            // Runs only when at least one of the seven filter flags is 1. The
                            // first flag set, in the order family, sub-family, dealer, current
                            // dealer, team leader, introducer, chooses the prefix character used
                            // for every code. When only gnRelationshipfilter is set, the codes are
                            // quoted with no prefix.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lnI = 0;
                                lcFilterexpr = lcFilterexpr + "('";
                                // Uses the same rule as the loop above: entries are read from
                                // gaSubbranchcode, and the first blank entry after a code closes
                                // the expression with ")" and stops the loop.
                                for (lnI = 0; lnI <= loLdcommon.gaSubbranchcode.Length - 1; lnI++)
                                {
                                    if(loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcFilterexpr = lcFilterexpr + "'*" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcFilterexpr = lcFilterexpr + "'/" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcFilterexpr = lcFilterexpr + "'-" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcFilterexpr = lcFilterexpr + "'_" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcFilterexpr = lcFilterexpr + "'$" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcFilterexpr = lcFilterexpr + "';" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else
                                    {
                                        lcFilterexpr = lcFilterexpr + "'" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    if (lnI + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnI + 1].Trim() != string.Empty)
                                        {
                                            lcFilterexpr = lcFilterexpr + ",";
                                        }
                                        else 
                                        {
                                            lcFilterexpr = lcFilterexpr + ")";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With a single branch every list becomes a one-item list. For
                            // example, gcBranchcode "MUM" gives ('*MUM').
                            lcSubbranchcode = "('*" + loLdcommon.gcBranchcode + "'" + ")";
                            lcSubbranchcodefami = "('*" + loLdcommon.gcBranchcode + "'" + ")";
                            lcSubbranchcodesub = "('*" + loLdcommon.gcBranchcode + "'" + ")";
                            lcSubbranchho = "('*" + loLdcommon.gcBranchcode + "'" + ")";
                        }
                    }
                }
                // ReadXml runs before the query is built, so a missing or unreadable branch file
                // sends control to the catch block before any database call is made.
                DataTable loDtbranch = new DataTable();
                loDtbranch.ReadXml(tcBranchxmlfile);
                // Rows.Find in the loop after the fill needs this primary key. Setting the key
                // throws if the file holds duplicate BRANCHCODE values or has no BRANCHCODE
                // column.
                loDtbranch.PrimaryKey = new DataColumn[] { loDtbranch.Columns["BRANCHCODE"] };

                // lcSqlstring starts as null, and concatenating null with a string in C# yields
                // just the string, so the first append needs no special case.
                lcSqlstring = lcSqlstring + "Select Entityname, Entityid, Fname, Fnationality,";
                lcSqlstring = lcSqlstring + "Faddress1, Faddress2, Faddress3, Pincode, Fcountrycode,";
                lcSqlstring = lcSqlstring + "Fphoneno, Femail, Fmanager, Fictid, Fmanagergroup,";
                lcSqlstring = lcSqlstring + "Desccode, Desccode1, Desccode3, Desccode4, Desccode5, Desccode6, R14,";
                lcSqlstring = lcSqlstring + "Electrowni, Orgunitid, Soleprop, Entityemail, Century, Dividendbank, Isedprserialno,";
                lcSqlstring = lcSqlstring + "Electrowni, Orgunitid, Soleprop, Entityemail, Desccode2, Dematbankname,";
                lcSqlstring = lcSqlstring + "Fimmediatetransferid, Ficttransferid, Tnecessarycode, Tnecessaryerr, Rnnomine,";
                lcSqlstring = lcSqlstring + "R2Final, Clienttype, Inwardstatusallowed, Outwardstatusallowed, Forceallowflag,";
                lcSqlstring = lcSqlstring + "Insufficientallowflag, Issurancecode, Allowmappings, Creationdeletedate,AllClientAllowed,";
                lcSqlstring = lcSqlstring + "Basedonflag, Categorycode, Ucccode, Bestnseorgainsstartdate, Bestnseorgainsstopdate,";
                lcSqlstring = lcSqlstring + "Bestbsetype, Bestnsetype, Allowed_settlement, Allowed_series, System_series,";
                lcSqlstring = lcSqlstring + "Ldcheck_flag, Set_percentage, Dependonholding, Frozenaccount, Cpscode,";
                lcSqlstring = lcSqlstring + "Basicddpi, Cmoption, Cmstatus, Basicdds, Allowinsufficient,";
                lcSqlstring = lcSqlstring + "Hold_marginamt, Toleranceresveragepercent, Security_status, Backfrozencode, Nrivalue,";
                lcSqlstring = lcSqlstring + "Mf_flag, Obligationreversal, Mclrreference, Iinvestordesc,";
                lcSqlstring = lcSqlstring + "Allowspecialrights, Statustext, Allowcustodialtransactions,";
                lcSqlstring = lcSqlstring + "Allowintransfertransaction, Isincomingbank, Intransferlocked,";
                lcSqlstring = lcSqlstring + "Accountcode, Camscode, Afterdisposion, Bustransferid, steplflag, msteplflag, gsteplflag, dayincomemethod ";
                lcSqlstring = lcSqlstring + "from LNSTMS_F308_BENEFICIARYTOCLIENT where ";
                // The firm number is inserted without quotes, so gcFirmnumber must hold text that
                // Oracle reads as a number.
                lcSqlstring = lcSqlstring + "Firmnumber =" + loLdcommon.gcFirmnumber + "" + tcNodelfilter;
                lcSqlstring = lcSqlstring + " AND entityname NOT IN ('CDSL SETTLEMENT ACCOUNT') ";
                lcSqlstring = lcSqlstring + " and firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " " + tcSettlementfilter;
                lcSqlstring = lcSqlstring + " and enddate is null";
                lcSqlstring = lcSqlstring + " and BTT_over_flag = 1";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " " + tcPhysicalfilter;
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " " + tcPhysicalfilter;
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "" + tcDematfilter;
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "" + tcDematfilter;

                // When tnSebimtfcredit is 1, the query also requires matching financial-year
                // values. It further requires all eight balance columns to be zero or negative,
                // with nvl treating a null balance as 0.
                if (tnSebimtfcredit == 1)
                {
                    // Both sides are compared as zero-padded dd-mm-yyyy text. This ignores any
                    // time of day stored in finuptodate, and the invariant culture keeps the C#
                    // digits matching Oracle's to_char output.
                    lcSqlstring = lcSqlstring + " and to_char(finuptodate,'dd-mm-yyyy') = '" + tdFinupto.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) + "'";
                    lcSqlstring = lcSqlstring + " and fyear = " + loLdcommon.gnFinancialyear + "";
                    lcSqlstring = lcSqlstring + " and finymd <=" + lcSubbranchcode;
                    lcSqlstring = lcSqlstring + " and (nvl(curbal,0) <= 0 and nvl(excur,0) <= 0";
                    lcSqlstring = lcSqlstring + " and nvl(futbal,0) <= 0 and nvl(exfut,0) <= 0";
                    lcSqlstring = lcSqlstring + " and nvl(optbal,0) <= 0 and nvl(exopt,0) <= 0";
                    lcSqlstring = lcSqlstring + " and nvl(primbal,0) <= 0 and nvl(expri,0) <= 0)";
                }

                // An optional fragment: when it is null or empty the status condition is left out
                // entirely.
                if (!string.IsNullOrEmpty(tcStatusfilter))
                {
                    lcSqlstring = lcSqlstring + " " + tcStatusfilter;
                }

                // Keeps only rows whose Isedprserialno appears as an isincode in
                // LNSTBL710_REPOS_CDSLETF.
                if (tnNbfceligiblescrips == 1)
                {
                    lcSqlstring = lcSqlstring + " and Isedprserialno in (select isincode from LNSTBL710_REPOS_CDSLETF)";
                }

                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                // The holding date is matched as text in the same way as finuptodate, so only the
                // calendar day counts.
                lcSqlstring = lcSqlstring + " and to_char(holkingdatepara,'dd-mm-yyyy') = '" + tdHoldingdate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) + "'";
                lcSqlstring = lcSqlstring + tcBeneficiaryfromfilter;
                lcSqlstring = lcSqlstring + " and Entityname not in ('CDSL SETTLEMENT ACCOUNT')";
                lcSqlstring = lcSqlstring + " and firmnumber =" + loLdcommon.gcFirmnumber + "";
                // The POA date is also compared as dd-mm-yyyy text, so rows whose poadate falls on
                // a different day are excluded.
                lcSqlstring = lcSqlstring + " and to_char(poadate,'dd-mm-yyyy') = '" + tdPoadate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) + "'";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                // The payout date is formatted with the thread's current culture. The month
                // abbreviation must therefore be one that Oracle's DD-MON-YYYY format accepts.
                // TRUNC drops the time of day from EXECUTION_TIME before the comparison.
                lcSqlstring = lcSqlstring + " AND TRUNC(EXECUTION_TIME) = TO_DATE('" + tdPayoutdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                lcSqlstring = lcSqlstring + " and firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " " + tnDonotSquareoff + "";
                lcSqlstring = lcSqlstring + " AND TRUNC(EXECUTION_TIME) = TO_DATE('" + tdPayoutdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " '" + tdPledgedate.ToString("dd-MMM-yyyy") + "'";
                lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSqlstring = lcSqlstring + " '" + tdPledgedate.ToString("dd-MMM-yyyy") + "'";

                // tnNormalTransfer chooses the second SELECT that is unioned onto the first. A
                // value of 0 adds a branch filtered by tcBentransfertofilter. Any other value adds
                // one that also uses the var and market dates and, depending on the flags, the
                // transaction date and a flag filter. UNION drops duplicate rows across the two
                // halves, and both halves must list the same columns in the same order.
                if (tnNormalTransfer == 0)
                {
                    lcSqlstring = lcSqlstring + " union";
                    lcSqlstring = lcSqlstring + " (";
                    // The column list here must stay identical to the first SELECT. Adding a
                    // column in only one place makes the UNION fail at execution.
                    lcSqlstring = lcSqlstring + "Select Entityname, Entityid, Fname, Fnationality,";
                    lcSqlstring = lcSqlstring + "Faddress1, Faddress2, Faddress3, Pincode, Fcountrycode,";
                    lcSqlstring = lcSqlstring + "Fphoneno, Femail, Fmanager, Fictid, Fmanagergroup,";
                    lcSqlstring = lcSqlstring + "Desccode, Desccode1, Desccode3, Desccode4, Desccode5, Desccode6, R14,";
                    lcSqlstring = lcSqlstring + "Electrowni, Orgunitid, Soleprop, Entityemail, Century, Dividendbank, Isedprserialno,";
                    lcSqlstring = lcSqlstring + "Electrowni, Orgunitid, Soleprop, Entityemail, Desccode2, Dematbankname,";
                    lcSqlstring = lcSqlstring + "Fimmediatetransferid, Ficttransferid, Tnecessarycode, Tnecessaryerr, Rnnomine,";
                    lcSqlstring = lcSqlstring + "R2Final, Clienttype, Inwardstatusallowed, Outwardstatusallowed, Forceallowflag,";
                    lcSqlstring = lcSqlstring + "Insufficientallowflag, Issurancecode, Allowmappings, Creationdeletedate,AllClientAllowed,";
                    lcSqlstring = lcSqlstring + "Basedonflag, Categorycode, Ucccode, Bestnseorgainsstartdate, Bestnseorgainsstopdate,";
                    lcSqlstring = lcSqlstring + "Bestbsetype, Bestnsetype, Allowed_settlement, Allowed_series, System_series,";
                    lcSqlstring = lcSqlstring + "Ldcheck_flag, Set_percentage, Dependonholding, Frozenaccount, Cpscode,";
                    lcSqlstring = lcSqlstring + "Basicddpi, Cmoption, Cmstatus, Basicdds, Allowinsufficient,";
                    lcSqlstring = lcSqlstring + "Hold_marginamt, Toleranceresveragepercent, Security_status, Backfrozencode, Nrivalue,";
                    lcSqlstring = lcSqlstring + "Mf_flag, Obligationreversal, Mclrreference, Iinvestordesc,";
                    lcSqlstring = lcSqlstring + "Allowspecialrights, Statustext, Allowcustodialtransactions,";
                    lcSqlstring = lcSqlstring + "Allowintransfertransaction, Isincomingbank, Intransferlocked,";
                    lcSqlstring = lcSqlstring + "Accountcode, Camscode, Afterdisposion, Bustransferid, steplflag, msteplflag, gsteplflag, dayincomemethod ";
                    lcSqlstring = lcSqlstring + "from LNSTMS_F308_BENEFICIARYTOCLIENT where ";
                    lcSqlstring = lcSqlstring + "Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    // This fragment, like the others, is pasted in as given and must supply its
                    // own leading connector.
                    lcSqlstring = lcSqlstring + " " + tcBentransfertofilter;
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + ")";
                }
                else
                {
                    lcSqlstring = lcSqlstring + " union";
                    lcSqlstring = lcSqlstring + " (";
                    // This column list must stay in step with the first SELECT and with the list
                    // in the tnNormalTransfer == 0 branch.
                    lcSqlstring = lcSqlstring + "Select Entityname, Entityid, Fname, Fnationality,";
                    lcSqlstring = lcSqlstring + "Faddress1, Faddress2, Faddress3, Pincode, Fcountrycode,";
                    lcSqlstring = lcSqlstring + "Fphoneno, Femail, Fmanager, Fictid, Fmanagergroup,";
                    lcSqlstring = lcSqlstring + "Desccode, Desccode1, Desccode3, Desccode4, Desccode5, Desccode6, R14,";
                    lcSqlstring = lcSqlstring + "Electrowni, Orgunitid, Soleprop, Entityemail, Century, Dividendbank, Isedprserialno,";
                    lcSqlstring = lcSqlstring + "Electrowni, Orgunitid, Soleprop, Entityemail, Desccode2, Dematbankname,";
                    lcSqlstring = lcSqlstring + "Fimmediatetransferid, Ficttransferid, Tnecessarycode, Tnecessaryerr, Rnnomine,";
                    lcSqlstring = lcSqlstring + "R2Final, Clienttype, Inwardstatusallowed, Outwardstatusallowed, Forceallowflag,";
                    lcSqlstring = lcSqlstring + "Insufficientallowflag, Issurancecode, Allowmappings, Creationdeletedate,AllClientAllowed,";
                    lcSqlstring = lcSqlstring + "Basedonflag, Categorycode, Ucccode, Bestnseorgainsstartdate, Bestnseorgainsstopdate,";
                    lcSqlstring = lcSqlstring + "Bestbsetype, Bestnsetype, Allowed_settlement, Allowed_series, System_series,";
                    lcSqlstring = lcSqlstring + "Ldcheck_flag, Set_percentage, Dependonholding, Frozenaccount, Cpscode,";
                    lcSqlstring = lcSqlstring + "Basicddpi, Cmoption, Cmstatus, Basicdds, Allowinsufficient,";
                    lcSqlstring = lcSqlstring + "Hold_marginamt, Toleranceresveragepercent, Security_status, Backfrozencode, Nrivalue,";
                    lcSqlstring = lcSqlstring + "Mf_flag, Obligationreversal, Mclrreference, Iinvestordesc,";
                    lcSqlstring = lcSqlstring + "Allowspecialrights, Statustext, Allowcustodialtransactions,";
                    lcSqlstring = lcSqlstring + "Allowintransfertransaction, Isincomingbank, Intransferlocked,";
                    lcSqlstring = lcSqlstring + "Accountcode, Camscode, Afterdisposion, Bustransferid, steplflag, msteplflag, gsteplflag, dayincomemethod ";
                    lcSqlstring = lcSqlstring + "from LNSTMS_F308_BENEFICIARYTOCLIENT where ";
                    lcSqlstring = lcSqlstring + "Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " TO_DATE('" + tdVardate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " TO_DATE('" + tdMarketdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    // When tnSebimtfshortage is 1, the transaction date is added to the second
                    // branch. The date is formatted with the same culture-dependent month
                    // abbreviation as the payout date.
                    if (tnSebimtfshortage == 1)
                    {
                        lcSqlstring = lcSqlstring + " and firmnumber =" + loLdcommon.gcFirmnumber + "";
                        lcSqlstring = lcSqlstring + " TO_DATE('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                    }
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " " + tcBentransfertofilter;
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    lcSqlstring = lcSqlstring + " and Firmnumber =" + loLdcommon.gcFirmnumber + "";
                    // When tnSebimtfdisapprovedscrips is 1, the second branch is limited to rows
                    // whose flag column equals '8'. The condition does not affect the first
                    // SELECT.
                    if (tnSebimtfdisapprovedscrips == 1)
                    {
                        lcSqlstring = lcSqlstring + " and flag = '8'";
                    }
                    lcSqlstring = lcSqlstring + ")";
                }

                // The adapter is stored on the shared session object and replaces any adapter
                // already there. Fill uses the connection that is already open and leaves it open
                // afterwards.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatable);
                // An empty result is treated as a failure. The method returns null rather than an
                // empty table, sets the message and closes the connection.
                if (loDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Records not found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Looks up each result row's BRANCHCODE in the XML table. When that branch has
                // SEBIMTF 1, the row's own SEBIMTF is set to 0. Rows whose branch is not in the
                // file are left as they are. The result must contain BRANCHCODE and SEBIMTF
                // columns, or the indexer throws into the catch block.
                for (var I = 0; I <= loDatatable.Rows.Count - 1; I++)
                {
                    System.Data.DataRow dataRow = loDtbranch.Rows.Find(loDatatable.Rows[I]["BRANCHCODE"]);
                    if (dataRow != null)
                    {
                        // Convert.ToInt16 throws on a DBNull or non-numeric SEBIMTF value in the
                        // XML file, which also ends in the catch block.
                        if (System.Convert.ToInt16(dataRow["SEBIMTF"]) == 1)
                        {
                            // The change is made only in the in-memory table that is returned.
                            // Nothing is written back to the database.
                            loDatatable.Rows[I]["SEBIMTF"] = 0;
                        }
                    }
                }
                // The returned table is always named "bentobentransfer".
                loDatatable.TableName = "bentobentransfer";
                // On success gcErrormessage holds the row count, for example "Number of
                // records12". Callers must use the null return, not this field, to tell success
                // from failure.
                loLdcommon.gcErrormessage = "Number of records" + loDatatable.Rows.Count;
                // The connection is closed on success as well, in line with every other exit after
                // the opening check.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return loDatatable;
            }
            catch (Exception loEx)
            {
                // Stays empty unless the stack trace text mentions "line", so the logged message
                // may carry no trace excerpt.
                var lcXPath = string.Empty;

                if (Regex.IsMatch(loEx.StackTrace, "line"))
                {
                    // Takes the excerpt only when "line" does not sit at the very start of the
                    // trace.
                    if (Regex.Match(loEx.StackTrace, "line").Index > 0)
                    {
                        // Keeps the trace text from a fixed offset after the first "alderia". If
                        // that word is absent, IndexOf returns -1 and the excerpt starts at index
                        // 5.
                        lcXPath = Convert.ToString(loEx.StackTrace.Substring((loEx.StackTrace.IndexOf("alderia", 0) + 6)));
                    }
                }
                // Combines the exception message, the name of this method taken from reflection,
                // and the trace excerpt. This replaces any message set earlier.
                loLdcommon.gcErrormessage = "Error Message : " + loEx.Message + Environment.NewLine + "Source | Route : " + MethodBase.GetCurrentMethod().Name + " Stacktrace : " + lcXPath;
                // Passes the method name, the full stack trace, the composed message, two empty
                // strings and the SQL built so far. The SQL is still null if the failure happened
                // before the SELECT text was started.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loEx.StackTrace, loLdcommon.gcErrormessage, string.Empty, string.Empty, lcSqlstring);
                // Closes the connection on the error path too, so a caller that retries must
                // reopen it first.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
