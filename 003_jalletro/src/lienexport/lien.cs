/*
 * Exports lien receipts for one segment (HRRT, BOND or FUND). It first recalculates the CHARGELIEN
 * column of HSUBDET in a committed PL/SQL block, then selects the outstanding balances and writes
 * them to two text files. Branch and dealer filters built from the shared loLdcommon settings are
 * added to every select, so all segments get the same restriction. Each selected row gives one
 * fixed-width detail line in the debit file, between an SD header and a TR trailer, and one
 * comma-separated line in the receipt file, and its values are collected into parallel lists. The
 * receipt file is then copied to a server and, only if that succeeds, the lists are array-bound
 * into one insert into htrnstart under a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.IO;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace lienexport
{
  public partial class lien
    {
        /// <summary>
        /// Returns a copy of the selected rows, and the rows themselves through tblOutlien, or null
        /// on any failure with the reason in loLdcommon.gcErrormessage. The caller must pass an
        /// already open connection in loLdcommon.gcConn. Every exit after the first check closes
        /// that connection, so the caller has to reopen it before using it again.
        /// </summary>
        public DataTable Hrrtlien(string tcSegmenttype, DateTime tdFinancedate, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, DateTime tdTodaydate, string tcExchangecode, DateTime tdVoucherdate, string tcCashbankcode, string tcReceiptline1,
                                    string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcRecseries, out string tcReceiptfile, out string tcDebitfile, out DataTable tblOutlien, DateTime tdFinanceplusonedate, int tnPurpose)
        {
            // The out parameters must be assigned on every path, so tblOutlien starts null and
            // keeps that value on each early return.
            tblOutlien = null;

            string lcSql = null;

            StreamWriter loSW1 = null;
            StreamWriter loSW2 = null;

            // One command object is reused: first for the update blocks and later for the
            // array-bound insert, which is why its parameters and transaction are set only near
            // the end.
            OracleCommand loCmd = loLdcommon.gcConn.CreateCommand();
            // The transaction begins only just before the insert, so the rollbacks on earlier
            // failure paths find no transaction to undo.
            OracleTransaction loTrn = null;

            DataTable lnt;

            // The five lists are filled in step, one entry per exported row, because array binding
            // needs every parameter array to have the same length.
            List<string> custidList = new List<string>();
            List<string> sltypeList = new List<string>();
            List<string> sldateList = new List<string>();
            List<int> cashcodeList = new List<int>();
            List<double> solamountList = new List<double>();

            try
            {
                // No attempt is made to open the connection here; a closed connection just fails
                // the export, and the out file names are left empty.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection to the database is NOT open.";
                    tcReceiptfile = "";
                    tcDebitfile = "";

                    return null;
                }

                // A 32-bit process on a 64-bit system is refused. On a 32-bit system the check is
                // skipped.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "LD Core should be compiled for x64, amend this in the project options / the no-compile batch file and recompile.";

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        tcReceiptfile = "";
                        tcDebitfile = "";

                        return null;
                    }
                }

                if (String.IsNullOrWhiteSpace(tcReceiptline1) && String.IsNullOrWhiteSpace(tcReceiptline2) && String.IsNullOrWhiteSpace(tcReceiptline3) && String.IsNullOrWhiteSpace(tcReceiptline4))
                {
                    loLdcommon.gcErrormessage = "Lien Lines cannot all be Empty";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    tcReceiptfile = "";
                    tcDebitfile = "";

                    return null;
                }

                 custidList = new List<string>();
                 sltypeList = new List<string>();
                 sldateList = new List<string>();
                 cashcodeList = new List<int>();
                 solamountList = new List<double>();

                // Null lines become empty strings so that the PadRight and concatenation calls
                // further on can run on them.
                tcReceiptline1 = string.IsNullOrEmpty(tcReceiptline1) ? "" : tcReceiptline1;
                tcReceiptline2 = string.IsNullOrEmpty(tcReceiptline2) ? "" : tcReceiptline2;
                tcReceiptline3 = string.IsNullOrEmpty(tcReceiptline3) ? "" : tcReceiptline3;
                tcReceiptline4 = string.IsNullOrEmpty(tcReceiptline4) ? "" : tcReceiptline4;

                // Both clauses stay empty unless the branch id starts with "C" and is not "CPD",
                // in which case the selects carry no branch or dealer filter.
                String BranchCode = "";
                String nodealerclause = "";

                if (loLdcommon.gcBranchid.Substring(0, 1) == "C")
                {
                    if (loLdcommon.gcBranchid != "CPD")
                    {
                        // With gnSubho set to 1, the filter covers a list of head-office codes.
                        // Otherwise it is a single equality on gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                                // Example: gaSubbranchho {"H1","H2"," "} gives "   and b.branchho
                                // IN ('H1','H2')". The blank third entry closes the list and stops
                                // the loop.
                                BranchCode = "   and b.branchho IN (";

                               for (int i = 0; i <= loLdcommon.gaSubbranchho.Length-1; i++)
                                {
                                    BranchCode = BranchCode + "'" + loLdcommon.gaSubbranchho[i] + "'";

                                    // The ")" is added when a blank entry follows, or after the
                                    // loop when the array is full to the end.
                                    if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                        {
                                            BranchCode = BranchCode + ",";
                                        }
                                        else
                                        {
                                            BranchCode = BranchCode + ")";
                                            break;
                                        }
                                    }
                                }
                                if (!BranchCode.EndsWith(")")) { BranchCode = BranchCode + ")"; }

                                // The dealer list is built only when at least one of the seven
                                // filter flags is 1. It takes its codes from gaSubbranchcode with
                                // the same blank-terminated rule as the branch list.
                                if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                                   loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                                {
                                    nodealerclause = nodealerclause + " and c.dealer IN (";

                                    for (int i = 0; i <= loLdcommon.gaSubbranchcode.Length-1; i++)
                                    {
                                        // Every branch of this chain appends the same quoted
                                        // gaSubbranchcode entry, so the built list is the same
                                        // whichever flag is set.
                                        if (loLdcommon.gnFamilyfilter == 1)
                                        {
                                            nodealerclause = nodealerclause + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }
                                        else if (loLdcommon.gnSubFamilyfilter == 1)
                                        {
                                            nodealerclause = nodealerclause + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }
                                        else if (loLdcommon.gnDealerfilter == 1) { nodealerclause = nodealerclause + "'" + loLdcommon.gaSubbranchcode[i] + "'"; }
                                        else if (loLdcommon.gnCurDealerfilter == 1) { nodealerclause = nodealerclause + "'" + loLdcommon.gaSubbranchcode[i] + "'"; }
                                        else if (loLdcommon.gnTeamleaderfilter == 1) { nodealerclause = nodealerclause + "'" + loLdcommon.gaSubbranchcode[i] + "'"; }
                                        else if (loLdcommon.gnIntroducerfilter == 1) { nodealerclause = nodealerclause + "'" + loLdcommon.gaSubbranchcode[i] + "'"; }
                                        else {nodealerclause = nodealerclause + "'" + loLdcommon.gaSubbranchcode[i] + "'";}

                                        if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                        {
                                            if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                            {
                                                nodealerclause = nodealerclause + ",";
                                            }
                                            else
                                            {
                                                nodealerclause = nodealerclause + ")";
                                                break;
                                            }
                                        }

                                    }
                                    if (!nodealerclause.EndsWith(")")) { nodealerclause = nodealerclause + ")"; }
                                }
                        }
                        else
                        {
                            // The leading spaces keep the fragment apart from the preceding SQL
                            // text when it is concatenated into the selects.
                            BranchCode = "  and b.branchho='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }

                lnt = new DataTable();

                string Segmentheader = "";
                // Only "HRRT", "BOND" and "FUND" (after trimming) build any SQL or set
                // Segmentheader. The header is padded to 15 characters because it is a fixed-width
                // field of each DT line.
                switch (tcSegmenttype.Trim())
                {
                    case "HRRT":
                        Segmentheader = "Houses".PadRight(15,' ');

                        // The updates run first as one PL/SQL block, and the select is then built
                        // on its own for the data adapter.
                        lcSql = lcSql + " BEGIN";
                        // Rows with amtpaid above zero get their charge from the market value
                        // share, e.g. mktvalue 10, shares 50, nos 4 gives round(125, 2) = 125.
                        // This covers transactions up to today's date.
                        lcSql = lcSql + " update HSUBDET set CHARGELIEN=round(((mktvalue * shares) / nos)";
                        lcSql = lcSql + ",2) where firmnumber='"+loLdcommon.gcFirmnumber+"' and trnsdate<='" + tdTodaydate.ToString("dd-MMM-yyyy") + "'";
                        lcSql = lcSql + " and finyear='"+loLdcommon.gnFinancialyear;
                        lcSql = lcSql + "' and amtpaid>0;";
                        // Rows with nothing paid, up to the finance date, are capped at amtpaid: a
                        // lien of 80 with amtpaid 0 gives CHARGELIEN 0.
                        lcSql = lcSql + " update HSUBDET set CHARGELIEN=(case when nvl(lien,0) >amtpaid then amtpaid else nvl(lien,0) end)";
                        lcSql = lcSql + " where firmnumber='"+loLdcommon.gcFirmnumber+"' and trnsdate<='" + tdFinancedate.ToString("dd-MMM-yyyy") + "'";
                        lcSql = lcSql + " and finyear='"+loLdcommon.gnFinancialyear;
                        lcSql = lcSql + "' and amtpaid=0;";
                        // This statement must run after the first one, because it caps the
                        // market-value charge: a computed 125 with amtpaid 100 and lien 80 becomes
                        // least(80, 100) = 80.
                        lcSql = lcSql + " update HSUBDET set CHARGELIEN=least(lien,amtpaid) where chargelien>amtpaid";
                        lcSql = lcSql + " and firmnumber='"+loLdcommon.gcFirmnumber+"' and trnsdate<='" + tdFinanceplusonedate.ToString("dd-MMM-yyyy") + "'";
                        lcSql = lcSql + " and finyear='" + loLdcommon.gnFinancialyear;
                        lcSql = lcSql + "';";

                        // The commit inside the block makes these updates permanent at once, so a
                        // failure later in the export does not undo them.
                        lcSql = lcSql + " commit; END;";
                        loCmd.CommandText = lcSql;
                        loCmd.ExecuteNonQuery();
                        lcSql = "";

                        //begin houses
                        lcSql = lcSql + " SELECT a.custid,a.sltype,to_char(a.sldate,'dd/mm/yyyy') sldate,min(a.cashcode) cashcode,";
                        // The exported amount is the unpaid balance added minus amtpaid, with
                        // nulls counted as 0. Grouping takes min(cashcode), so each group gives
                        // one cash code.
                        lcSql = lcSql + " nvl(a.added,0)-nvl(a.amtpaid,0) solamount,a.firmnumber,e.name";
                        lcSql = lcSql + " FROM HSCHEMEDET a,HCDCLIENT b,";
                        lcSql = lcSql + "HLEDGACC e,HBILLING c WHERE a.firmnumber = '"+loLdcommon.gcFirmnumber+"'";
                        // Only rows with a positive balance, a positive cash code and a positive
                        // CHARGELIEN are selected, so the updates above decide which rows qualify.
                        lcSql = lcSql + " and (nvl(a.added, 0) - nvl(a.amtpaid, 0) > 0) and a.cashcode > 0 and a.chargelien>0";
                        // The .NET date format "dd-MMM-yyyy" gives an abbreviated month name,
                        // which the Oracle mask 'dd-mon-yyyy' reads back.
                        lcSql = lcSql + " and a.sldate<=to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') and a.finyear = " + loLdcommon.gnFinancialyear;
                        lcSql = lcSql + " and b.branchcode = c.branch  and b.billAccId = c.accid and b.billnumber = c.billnumber and a.firmnumber = c.firmnumber and b.schemecode = c.schemecode and b.finyear = c.finyear and a.custid = b.custid";
                        // The branch and dealer clauses refer to the aliases b and c, so they can
                        // only be added to selects that join HCDCLIENT as b and HBILLING as c.
                        lcSql = lcSql + " and a.firmnumber = b.firmnumber and a.schemecode = b.schemecode and a.finyear = b.finyear" + BranchCode + nodealerclause;
                        lcSql = lcSql + " and e.firmnumber = a.firmnumber and e.cashcode = a.cashcode  group by a.custid,a.sltype,a.sldate,a.added,a.amtpaid,a.firmnumber,e.name ";

                        // The second select leaves out the current financial year, whose rows
                        // the first select already returns, so no row is exported twice.
                        lcSql = lcSql + " UNION ALL";

                        lcSql = lcSql + " SELECT a.custid,a.sltype,to_char(a.sldate,'dd/mm/yyyy') sldate,min(a.cashcode) cashcode,";
                        lcSql = lcSql + " nvl(a.added,0)-nvl(a.amtpaid,0) solamount,a.firmnumber,e.name";
                        lcSql = lcSql + " FROM HSCHEMEDET a,HCDCLIENT b,HLEDGACC e,";
                        lcSql = lcSql + "HBILLING c WHERE a.firmnumber = '"+loLdcommon.gcFirmnumber+"'";
                        // The condition matches the first select except for finyear <> the current
                        // year, so each row falls into only one half of the UNION ALL.
                        lcSql = lcSql + " and  (nvl(a.added, 0) - nvl(a.amtpaid, 0) > 0)  and a.cashcode > 0  and a.chargelien>0 and a.sldate<=to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy') and a.finyear <> " + loLdcommon.gnFinancialyear;
                        lcSql = lcSql + " and b.branchcode = c.branch  and b.billAccId = c.accid and b.billnumber = c.billnumber and a.firmnumber = c.firmnumber ";
                        lcSql = lcSql + " and b.schemecode = c.schemecode and b.finyear = c.finyear and a.custid = b.custid and a.firmnumber = b.firmnumber";
                        lcSql = lcSql + " and a.schemecode = b.schemecode and a.finyear = b.finyear" + BranchCode + nodealerclause;
                        lcSql = lcSql + " and e.firmnumber = a.firmnumber and e.cashcode = a.cashcode";
                        // The second select adds the dated limit from hsubid for the rows of
                        // the other financial years.
                        lcSql = lcSql + " and a.sldate<=(select max(itenddate) from hsubid where firmnumber = '"+loLdcommon.gcFirmnumber+"'";
                        // The sub-select takes the latest itenddate for the row's subsid and head
                        // office, limited to stype 4, sltype 'B' and customers listed in
                        // hnomineeinv.
                        lcSql = lcSql + " and subsid=a.subsid and HO=b.branchho";
                        lcSql = lcSql + " and stype=4 and sltype='B' and custid in (select custid from hnomineeinv where firmnumber = '"+loLdcommon.gcFirmnumber+"'))";
                        lcSql = lcSql + " group by a.custid,a.sltype, a.sldate,a.added,a.amtpaid,a.firmnumber ,e.name ";
                        break;
                    case "BOND":
                    case "FUND":
                        // For bonds and funds the uncapped update runs for all sltypes up to the
                        // finance date. Only the capping update that follows is limited to 'F' or
                        // 'B'.
                        lcSql = lcSql + " BEGIN";
                        lcSql = lcSql + " update HSUBDET set CHARGELIEN=(case when nvl(lien,0) >amtpaid then amtpaid else nvl(lien,0) end)";
                        lcSql = lcSql + " where firmnumber='"+loLdcommon.gcFirmnumber+"' and trnsdate<='" + tdFinancedate.ToString("dd-MMM-yyyy") + "'";
                        lcSql = lcSql + " and finyear='" + loLdcommon.gnFinancialyear;
                        lcSql = lcSql + "';";

                        // The FUND or BOND choice sets both the sltype filter of the capping
                        // update and the header text written on each DT line.
                        if (tcSegmenttype.Trim() == "FUND")
                        {
                            lcSql = lcSql + " update HSUBDET set CHARGELIEN=least(lien,amtpaid) where chargelien>amtpaid and sltype='F'";
                            Segmentheader = "Funds".PadRight(15, ' ');
                        }
                        else
                        {
                            lcSql = lcSql + " update HSUBDET set CHARGELIEN=least(lien,amtpaid) where chargelien>amtpaid and sltype='B'";
                            Segmentheader = "Bonds".PadRight(15, ' ');
                        }

                        // This date limit completes the capping update. It is compared with
                        // today's date rather than the finance date.
                        lcSql = lcSql + " and firmnumber='"+loLdcommon.gcFirmnumber+"' and trnsdate<='" + tdTodaydate.ToString("dd-MMM-yyyy") + "';";
                        lcSql = lcSql + " commit; END;";
                        loCmd.CommandText = lcSql;
                        loCmd.ExecuteNonQuery();
                        lcSql = "";

                        // The same select is used as for houses, without the UNION, and restricted
                        // to a single sltype.
                        lcSql = lcSql + " SELECT a.custid,a.sltype,to_char(a.sldate,'dd/mm/yyyy') sldate,min(a.cashcode) cashcode,";
                        lcSql = lcSql + " nvl(a.added,0)-nvl(a.amtpaid,0) solamount,a.firmnumber,e.name";
                        lcSql = lcSql + " FROM HSCHEMEDET a,HCDCLIENT b,";
                        lcSql = lcSql + "HLEDGACC e,HBILLING c WHERE a.firmnumber = '"+loLdcommon.gcFirmnumber+"'";
                        lcSql = lcSql + " and (nvl(a.added,0)-nvl(a.amtpaid,0)>0) and a.cashcode>0";
                        lcSql = lcSql + " and a.chargelien>0 and a.sldate<=to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-mon-yyyy')";

                        if (tcSegmenttype.Trim() == "FUND")
                        {
                            lcSql = lcSql + " and a.sltype='F'";
                        }
                        else
                        {
                            lcSql = lcSql + " and a.sltype='B'";
                        }

                        lcSql = lcSql + " and b.branchcode = c.branch  and b.billAccId = c.accid and b.billnumber = c.billnumber and a.firmnumber = c.firmnumber and b.schemecode = c.schemecode ";
                        lcSql = lcSql + " and b.finyear = c.finyear and a.custid = b.custid and a.firmnumber = b.firmnumber and a.schemecode = b.schemecode and a.finyear = b.finyear" + BranchCode + nodealerclause;
                        lcSql = lcSql + " and e.firmnumber = a.firmnumber and e.cashcode = a.cashcode";
                        lcSql = lcSql + " group by a.custid,a.sltype,a.sldate,a.added,a.amtpaid,a.firmnumber,e.name ";
                        break;
                }

                // The adapter is stored in loLdcommon.moDataadapter and replaced on every later
                // query, so it always holds the latest one.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lnt);

                // No rows means nothing to export: the connection is closed and no file is
                // created, since the writers are opened only after this point.
                if (lnt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Lien Receipts File no records found" + "," + "Check Lien date in HLIENDET";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    tcReceiptfile = "";
                    tcDebitfile = "";

                    return null;
                }

                string lcPath;

                // A blank or whitespace path falls back to the user's temp directory.
                if (tcFilepath.Trim() == "")
                {
                    lcPath = Path.GetTempPath();
                }
                else
                {
                    lcPath = tcFilepath.Trim();
                }

                // A missing directory is created, including any missing parent directories. If
                // that fails, the error is logged together with the last SQL run and the export
                // stops before any file is opened.
                if (!Directory.Exists(lcPath))
                {
                    try
                    {
                        DirectoryInfo di = Directory.CreateDirectory(lcPath);
                    }
                    catch (Exception ex)
                    {
                        // ErrorLine is worked out here but not used in the message or the log call
                        // below.
                        string ErrorLine = string.Empty;
                        if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                        {
                            var match = Regex.Match(ex.StackTrace, @":line (\d+)$");
                            if (match.Index > 0)
                            {
                                ErrorLine = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6));
                            }
                        }
                        loLdcommon.gcErrormessage = "The process failed to create path as: " + lcPath + ".";
                        loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcSql);


                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        tcReceiptfile = "";
                        tcDebitfile = "";

                        return null;
                    }
                }

               // The receipt file gets a random name, so repeated runs never reuse one.
               string  fileName = "LN" + Path.GetRandomFileName() + ".txt";

                string Pathfilewithname = lcPath + @"\" + fileName;


                // The StreamWriter(path) constructor creates the file or overwrites an existing
                // one.
                loSW1 = new StreamWriter(Pathfilewithname);

                // The debit file is named after the segment and the current date, e.g. "HBonds_",
                // "HFund_" (first four letters of "Funds") or "HHouses_". A second run on the same
                // day therefore overwrites that day's file.
                switch (tcSegmenttype.Trim())
                {
                    case "BOND":
                        fileName = "H" + Segmentheader.Trim() + "_" + DateTime.Now.ToString("dd-MMM-yyyy") + ".txt";
                        break;

                    case "FUND":
                        fileName = "H" + Segmentheader.Trim().Substring(0, 4) + "_" + DateTime.Now.ToString("dd-MMM-yyyy") + ".txt";
                        break;

                    default:
                        fileName = "H" + Segmentheader.Trim() + "_" + DateTime.Now.ToString("dd-MMM-yyyy") + ".txt";
                        break;

                }

                string Pathfilewithname1 = lcPath + @"\" + fileName;

                loSW2 = new StreamWriter(Pathfilewithname1);
                // The header line is "SD" followed by the export date. The matching "TR" trailer
                // is written after the loop.
                loSW2.WriteLine("SD" + tdTodaydate.ToString("dd-MMM-yyyy"));

                // The output file paths are set before the loop, so the early returns inside the
                // loop hand back the paths of partly written files.
                tcReceiptfile = Pathfilewithname;
                tcDebitfile = Pathfilewithname1;

                DataTable lnt1 = new DataTable();

                String tcVoucher = "PV";
                int lnCount = 0;
                int i2 = 0;

                // Walks the selected rows by index. The select only returns positive balances, so
                // the amount check below keeps every row and lnCount ends equal to the row count.
                while (i2 <=  (lnt.Rows.Count) - 1)
                {

                    if (Convert.ToDouble(lnt.Rows[i2]["solamount"]) > 0)
                    {
                        lnCount = lnCount + 1;

                        lnt1 = new DataTable();
                        string lcSQN = string.Empty;

                        // The maximum voucher number is read again for each row. The inserts
                        // happen only after the loop, so every row of one run gets the same
                        // number.
                        lcSQN = " select max(voucherno) voucherno from htrnstart";

                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSQN, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(lnt1);

                        if (lnt1.Rows.Count == 0)
                        {
                            loLdcommon.gcErrormessage = "Voucher number could not be read from htrnstart";

                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            if (loSW2 != null) { loSW2.Close(); }

                            if (loSW1 != null) { loSW1.Close(); }

                            return null;
                        }


                        // An empty htrnstart yields a single row holding DBNull; converting that
                        // throws here, and the exception is handled by the catch block.
                        int lnvchno = Convert.ToInt32(lnt1.Rows[0]["voucherno"]);

                        //write to file
                        string lchomasterid = "";
                        // For STYPE 1 the id is SUBID plus the cash code, e.g. "S12" and 7 give
                        // "S127", padded to 15. Otherwise it is SUBID alone. PadRight only
                        // lengthens, so longer values shift the later fields.
                        if (Convert.ToInt16(lnt.Rows[i2]["STYPE"]) == 1) { lchomasterid = (Convert.ToString(lnt.Rows[i2]["SUBID"]).Trim() + Convert.ToString(lnt.Rows[i2]["cashcode"])).PadRight(15, ' '); }
                        else { lchomasterid = Convert.ToString(lnt.Rows[i2]["SUBID"]).PadRight(15, ' '); }

                        // The amount is written with two decimals and zero-padded to 25
                        // characters, e.g. 1234.5 gives 18 zeros then "1234.50". It is followed by
                        // a fixed account text and 35-character text fields, with the voucher
                        // number in the first and seventh fields.
                        loSW2.WriteLine("DT" + lchomasterid + Segmentheader + Convert.ToString(lnt.Rows[i2]["sldate"]) + Convert.ToString(lnt.Rows[i2]["custid"]) + Convert.ToString(lnt.Rows[i2]["sltype"]) + Convert.ToString(lnt.Rows[i2]["name"]) +
                                        Convert.ToString(lnt.Rows[i2]["branch"]) + Convert.ToString(lnt.Rows[i2]["dealer"]) +
                                        String.Format("{0:0.00}", Convert.ToDouble(lnt.Rows[i2]["solamount"])).PadLeft(25, '0') + "  000-5550100" + ("Receipt No:" + lnvchno.ToString()).PadRight(35, ' ') + tcReceiptline2.PadRight(35, ' ') + tcReceiptline3.PadRight(35, ' ') +
                                        tcReceiptline4.PadRight(35, ' ') + "".PadRight(35, ' ') + "".PadRight(35, ' ') + ("Receipt No:" + lnvchno.ToString()).PadRight(35, ' ') + "".PadRight(35, ' ') + "".PadRight(35, ' ') + "".PadRight(35, ' ') + "".PadRight(35, ' ') + "".PadRight(35, ' ') + tdTodaydate.ToString("dd-MMM-yyyy"));

                        //receipt series
                        DataTable loSeries = new DataTable();
                        // Only the series is bound as a parameter. The firm number, financial year
                        // and voucher type "PV" are placed in the SQL text.
                        lcSql = "select fn_get_receiptno('" + loLdcommon.gcFirmnumber + "','" + loLdcommon.gcFinancialyear + "',:recseries,";
                        lcSql = lcSql + "'" + tcVoucher + "') receiptno from dual";

                        OracleCommand loSeriescmd = new OracleCommand(lcSql, loLdcommon.gcConn);
                        loSeriescmd.Parameters.Add(new OracleParameter("recseries", tcRecseries));

                        loLdcommon.moDataadapter = new OracleDataAdapter(loSeriescmd);
                        loLdcommon.moDataadapter.Fill(loSeries);

                        if (loSeries.Rows.Count == 0)
                        {
                            if (loSW2 != null) { loSW2.Close(); }

                            if (loSW1 != null) { loSW1.Close(); }

                            loLdcommon.gcErrormessage = "Receipt series not found";

                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            return null;
                        }

                        // The serial is one less than the function's result, e.g. a result of 101
                        // gives 100.
                        int lnNextno = Convert.ToInt32(loSeries.Rows[0]["receiptno"]);
                        string lcSerial = (lnNextno - 1).ToString().Trim();
                        // With series "AB" and serial 100 this gives "PV" + "AB   " + "0000100" =
                        // "PVAB   0000100". The series is padded to 5 characters and the serial
                        // zero-filled to 7 digits.
                        string lcReceiptno = tcVoucher + tcRecseries.PadRight(5, ' ') + lcSerial.PadLeft(7, '0');

                        // These codes are written unchanged into every receipt line.
                        string lcMidcode = "N";
                        string lcSubvoucher = "0";
                        string lcPosted = "SUN";
                        string lcPrinted = "Y";
                        string lcColdrecord = "Y";

                        int lnCashcode = Convert.ToInt32(lnt.Rows[i2]["cashcode"]);
                        int lnEntries = 0;

                        string lcLine = string.Empty;
                        // The receipt line is comma-separated with fixed positions. Empty fields
                        // are kept as consecutive commas, and the line ends with a trailing comma
                        // after the purpose code.
                        lcLine = lcReceiptno + ",";
                        lcLine = lcLine + tdVoucherdate.ToString("dd-MMM-yyyy") + ",";
                        lcLine = lcLine + tcCashbankcode + ",";
                        lcLine = lcLine + tcExchangecode + ",";
                        lcLine = lcLine + lnt.Rows[i2]["mingle"].ToString() + ",";
                        lcLine = lcLine + ",";
                        // The balance appears twice, in the 7th and 11th fields.
                        lcLine = lcLine + Convert.ToString(Convert.ToDouble(lnt.Rows[i2]["solamount"])) + ",";
                        lcLine = lcLine + lcMidcode + ",";
                        lcLine = lcLine + lcSubvoucher + ",";
                        lcLine = lcLine + Convert.ToString(lnt.Rows[i2]["CUSTID"]) + ",";
                        lcLine = lcLine + Convert.ToString(Convert.ToDouble(lnt.Rows[i2]["solamount"])) + ",";
                        lcLine = lcLine + lcPosted + ",";
                        lcLine = lcLine + "Receipt No:" + lnvchno.ToString() + ",";
                        lcLine = lcLine + tcReceiptline2 + ",";
                        lcLine = lcLine + tcReceiptline3 + ",";
                        lcLine = lcLine + tcReceiptline4 + ",";
                        // The entry count is always written as 0.
                        lcLine = lcLine + Convert.ToString(lnEntries) + ",";
                        lcLine = lcLine + "N";
                        lcLine = lcLine + ",";
                        lcLine = lcLine + ",";
                        lcLine = lcLine + ",";
                        lcLine = lcLine + lnvchno.ToString().Trim() + ",";
                        lcLine = lcLine + lcPrinted + ",";
                        lcLine = lcLine + ",";
                        lcLine = lcLine + Convert.ToString(lnCashcode) + ",";
                        lcLine = lcLine + lcColdrecord + ",";
                        lcLine = lcLine + ",";
                        lcLine = lcLine + "N";
                        lcLine = lcLine + ",Y";
                        lcLine = lcLine + ",";
                        lcLine = lcLine + tnPurpose.ToString() + ",";

                        loSW1.WriteLine(lcLine);

                        // One entry per exported row goes into each list. The date list holds the
                        // export date and the type list holds the padded segment header, not the
                        // row's own sldate and sltype.
                        custidList.Add(Convert.ToString(lnt.Rows[i2]["CUSTID"]));
                        sltypeList.Add(Segmentheader);
                        sldateList.Add(tdTodaydate.ToString("dd-MMM-yyyy"));
                        solamountList.Add(Convert.ToDouble(lnt.Rows[i2]["solamount"]));
                        cashcodeList.Add(Convert.ToInt32(lnt.Rows[i2]["cashcode"]));
                    }

                    i2 = i2 + 1;
                }

                // The trailer carries the number of DT lines, zero-filled to 10 digits, e.g. 3
                // rows give "TR0000000003".
                loSW2.WriteLine("TR" + lnCount.ToString().Trim().PadLeft(10, '0'));

                // Both writers must be closed here, flushing their contents, before the receipt
                // file is copied.
                if (loSW2 != null) { loSW2.Close(); }

                if (loSW1 != null) { loSW1.Close(); }

                //copy file to server
                Boolean lnCopyresult = CopyFiletoServer(tdTodaydate, Pathfilewithname, string.Empty, loLdcommon);

                // Only the receipt file path is passed to the copy. When it reports failure,
                // nothing is inserted into htrnstart and null is returned, although both files
                // stay on disk.
                if (lnCopyresult == false)
                {
                    if (loTrn != null)
                    {
                        if (loTrn.Connection != null)
                        {
                            loTrn.Rollback();
                        }
                    }

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                if (custidList.Count > 0)
                {
                    loCmd.CommandType = CommandType.Text;

                    // The insert is the only statement run inside this transaction; the CHARGELIEN
                    // updates were already committed by their own block.
                    loTrn = loLdcommon.gcConn.BeginTransaction();

                    loCmd.Transaction = loTrn;

                    // With BindByName set, parameters are matched by name, so the order of the Add
                    // calls below does not matter.
                    loCmd.BindByName = true;

                    // ArrayBindCount makes the single ExecuteNonQuery insert one row per list
                    // element, e.g. 3 exported rows give 3 htrnstart rows.
                    loCmd.ArrayBindCount = custidList.Count();

                    loCmd.CommandText = "insert into htrnstart ";
                    // The firm number is written into the SQL text. The other columns are bound as
                    // :11 custid, :12 voucherdate, :13 midvoucher, :15 amount and :16 cashcode.
                    loCmd.CommandText = loCmd.CommandText + " (firmnumber,custid,voucherdate,midvoucher,amount,cashcode) values ('" + loLdcommon.gcFirmnumber + "'";
                    loCmd.CommandText = loCmd.CommandText + ",:11";
                    loCmd.CommandText = loCmd.CommandText + ",:12,:13";
                    loCmd.CommandText = loCmd.CommandText + ",:15";
                    loCmd.CommandText = loCmd.CommandText + ",:16)";

                    OracleParameter parameter1 = new OracleParameter("11", OracleDbType.Char);
                    OracleParameter parameter2 = new OracleParameter("12", OracleDbType.Char);
                    OracleParameter parameter3 = new OracleParameter("13", OracleDbType.Char);
                    OracleParameter parameter4 = new OracleParameter("15", OracleDbType.Double);
                    OracleParameter parameter5 = new OracleParameter("16", OracleDbType.Double);

                    #region "assign vales to parameters"

                    parameter1.Value = custidList.ToArray();
                    parameter2.Value = sldateList.ToArray();
                    parameter3.Value = sltypeList.ToArray();
                    parameter4.Value = solamountList.ToArray();
                    parameter5.Value = cashcodeList.ToArray();

                    #endregion   "assign vales to parameters"

                    // Parameters left over from earlier use of loCmd are removed before the array
                    // parameters are added.
                    loCmd.Parameters.Clear();
                    OracleParameter parameter30 = loCmd.Parameters.Add(parameter4);
                    OracleParameter parameter23 = loCmd.Parameters.Add(parameter1);
                    OracleParameter parameter22 = loCmd.Parameters.Add(parameter3);
                    OracleParameter parameter31 = loCmd.Parameters.Add(parameter5);
                    OracleParameter parameter24 = loCmd.Parameters.Add(parameter2);

                    loCmd.ExecuteNonQuery();

                    // The commit covers every array-bound row together, so either all rows are
                    // inserted or, through the catch block, none are.
                    loTrn.Commit();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The caller gets the filled table through tblOutlien and a separate copy as the
                // return value. DefaultView.ToTable creates a new table, and with no filter set it
                // holds every row.
                tblOutlien = lnt;
                return lnt.DefaultView.ToTable(); 
            }
            catch (Exception loEx)
            {
                string ErrorLine = string.Empty;
                if (Regex.IsMatch(loEx.StackTrace, @":line (\d+)$"))
                {
                    var match = Regex.Match(loEx.StackTrace, @":line (\d+)$");
                    if (match.Index > 0)
                    {
                        ErrorLine = Convert.ToString(loEx.StackTrace.Substring(loEx.StackTrace.IndexOf(@":line", 0) + 6));
                    }
                }

                // The message joins the exception text, the method name and the extracted line
                // text. The log call also records lcSql, which holds the last SQL that was built.
                loLdcommon.gcErrormessage = "Error - " + loEx.Message + Environment.NewLine + "Line No - " + MethodBase.GetCurrentMethod().Name + " " + ErrorLine;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loEx.StackTrace, loLdcommon.gcErrormessage, "", "", lcSql);

                // A rollback is tried only when the insert transaction was started and still has a
                // connection.
                if (loTrn != null && loTrn.Connection != null)
                {
                    loTrn.Rollback();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                if (loSW2 != null) { loSW2.Close(); }

                if (loSW1 != null) { loSW1.Close(); }

                // Unlike the early returns inside the loop, this path clears the file names, so
                // the caller gets no paths after an exception.
                tcReceiptfile = "";
                tcDebitfile = "";
                tblOutlien = null;

                return null;
            } 
        }


    }
}
