/*
 * Exports settlement and non-settlement trade rows from the Multiclient table of an Oracle
 * database to a tilde-separated text file, and returns those rows as a DataTable.
 * getsettleclosedetails first checks that the shared connection on loLdcommon is open and that the
 * process is 64-bit on a 64-bit OS. It then validates each supplied book type through
 * loAldeRia.getSettlementmaster, makes sure the output folder exists and reads the export counter
 * from the exchange parameters. Next it builds one of two Oracle queries chosen by
 * tnAngleselection, binds named parameters, fills a table and writes the file. Status goes back to
 * the caller through loLdcommon.gcErrormessage, which starts with "OK" on success. After the first
 * check, every exit closes the shared connection if it is open.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Ldcommon;
using System.Data.OleDb;
using Oracle.ManagedDataAccess;
using System.Data.SqlClient;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.IO;
namespace genericfunctions
{
    public partial class genfunction
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, and
        /// turns null into an empty string; for example ab'c becomes ab''c. It is applied to the
        /// two values spliced into the exchange parameter query below.
        /// </summary>
        private static string QuoteLiteral(string tcValue)
        {
            return tcValue == null ? string.Empty : tcValue.Replace("'", "''");
        }
        /// <summary>
        /// Returns the filled export table on success and null on any failure, with the reason left
        /// in loLdcommon.gcErrormessage. tnAngleselection picks the query: 1 for the settlement
        /// query, 2 for the union of reversal, provisional, auction and close book types.
        /// tcMainstring is bound as the settlement number and tcSubstring as the from-date text in
        /// dd/mm/yyyy form. tcExportfile receives the written file path.
        /// </summary>
        public DataTable getsettleclosedetails(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend,
                                              string tcExchangecode, string tcBooktypecode, int tnVallan, string tcInternalcode,
                                              string tcReversalbooktypecode, int tnReversevallan, string tcProvisionalbooktypecode, int tnProvVallan,
                                              string tcAuctionbooktypecode, int tnAucvallan, string tcClosebooktypecode, int tnClosevallan,
                                              DateTime tdMarketdate, ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia,
                                              DateTime tdTransactiondate, string tcFilePath, out string tcExportfile, string tcOperation,
                                              int tnReconciliation, DateTime tdPayoutdate, int tnAuctionExch)
        {
            // Declared outside the try block so the catch handler can pass the SQL text that was
            // built to the error log.
            string lcsqlstring = string.Empty;
            // Starts as null so both the normal end and the catch handler can test it before
            // closing; it stays null on every exit that happens before the file is opened.
            StreamWriter loSw = null;
            // The out parameter must be assigned before any return, so it is set here and stays
            // null on every failure path; it is only replaced by the real path just before the
            // successful return.
            tcExportfile = null;
            int lnFillcount;
            int lnBcnt;
            string lcBtype;
            DataTable loExchparadt;

            string lcFilepath;
            string lcExch;
            string lcYear;

            string lcExportopttype;

            string lcLocalfilepath;
            string lcCounter;

            DataTable loExchangetypedt;

            int lnCnt;
            int lnSno;

            string lcFlag;

            string lcPayoutdate;

            DataTable loDataexportdt;


            try
            {
                //Check the database connection and proceed
                //-----------------------------------------
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The method never opens the connection itself; the caller must open
                    // loLdcommon.gcConn first. Here the connection is not open, so nothing needs
                    // closing before returning.
                    loLdcommon.gcErrormessage = "Client database not connected... ";
                    return null;
                }


                ///check 64 bit app running on 32 bit system and exit if needed

                if (Environment.Is64BitOperatingSystem)
                {
                    // On a 64-bit OS, a 32-bit process is refused. On a 32-bit OS the check is
                    // skipped and the export continues.
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "This export program is designed to run as a x64 process on x64 bit Windows  Please run as a x64 application "; ;


                        // Each early exit closes the shared connection, so a caller that retries
                        // must reopen it before the next call.
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }


                //Obtain required settlemet details and export data
                //--------------------------------------------
                loExchangetypedt = new DataTable();

                // The main book type is mandatory; a blank or whitespace-only value takes the else
                // branch and ends the export.
                if (tcBooktypecode.Trim().Length > 0)
                {
                    // The lookup works as a validation step: only the status message it leaves in
                    // gcErrormessage is checked, and the returned table is cleared before the next
                    // lookup.
                    loExchangetypedt = loAldeRia.getSettlementmaster(tnDatasessionid, 5, tcExchangecode, tcBooktypecode, tnVallan, DateTime.Now, loLdcommon);


                    // Success is detected by the first two characters of the shared message being
                    // "OK". Any other prefix aborts the export, and the message from
                    // getSettlementmaster is passed back to the caller unchanged.
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                }

                else
                {
                    loLdcommon.gcErrormessage = "You must have provide booktype as a mandatory parameter to run this  export program";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Empties the table left by the previous lookup; the next assignment replaces it
                // anyway when a later book type is supplied.
                loExchangetypedt.Clear();

                // The reversal, provisional, auction and close book types are optional here; a
                // blank code skips its lookup but not the binding of its parameter in query 2.
                if (tcReversalbooktypecode.Trim().Length > 0)
                {
                    loExchangetypedt = loAldeRia.getSettlementmaster(tnDatasessionid, 5, tcExchangecode, tcReversalbooktypecode, tnReversevallan, DateTime.Now, loLdcommon);


                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                }

                loExchangetypedt.Clear();

                // Same validation as above for the provisional book type with its own vallan
                // value.
                if (tcProvisionalbooktypecode.Trim().Length > 0)
                {
                    loExchangetypedt = loAldeRia.getSettlementmaster(tnDatasessionid, 5, tcExchangecode, tcProvisionalbooktypecode, tnProvVallan, DateTime.Now, loLdcommon);
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                loExchangetypedt.Clear();

                // Same validation for the auction book type.
                if (tcAuctionbooktypecode.Trim().Length > 0)
                {
                    loExchangetypedt = loAldeRia.getSettlementmaster(tnDatasessionid, 5, tcExchangecode, tcAuctionbooktypecode, tnAucvallan, DateTime.Now, loLdcommon);


                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                loExchangetypedt.Clear();

                // Same validation for the close book type; it is the last lookup before any file
                // work starts.
                if (tcClosebooktypecode.Trim().Length > 0)
                {
                    loExchangetypedt = loAldeRia.getSettlementmaster(tnDatasessionid, 5, tcExchangecode, tcClosebooktypecode, tnClosevallan, DateTime.Now, loLdcommon);


                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // A blank path falls back to the user's temporary folder; otherwise the trimmed
                // path is used as given.
                if (tcFilePath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilePath.Trim();
                }
                try
                {
                    // CreateDirectory creates any missing folders on the path and does nothing
                    // when the folder already exists, so only a real failure such as denied access
                    // reaches the catch.
                    DirectoryInfo di = Directory.CreateDirectory(lcFilepath);
                }
                catch (Exception loE)
                {
                    string tcerror = string.Empty;

                    if (Regex.IsMatch(loE.StackTrace,
                          @"(IL_)([A-Z0-9]){4}"))
                    {

                        if (Regex.Match(loE.StackTrace, @"(IL_)([A-Z0-9]){4}").Index > 0)
                        {
                            tcerror = System.Convert.ToString((loE.StackTrace.Substring(
                                                           (loE.StackTrace.IndexOf(" at ", 0) + 6)
                                                           )));
                        }
                    }


                    // A folder failure is reported as a permission problem and logged with the
                    // stack trace, with blank values for firm, exchange and SQL.
                    loLdcommon.gcErrormessage = "Permission denied for file open/creation in " + lcFilepath + " Please retry after giving acess to temp folder... ";
                    loLdcommon.WriteToErrorLog("genericfunctions.genfunction.getsettleclosedetails", loE.StackTrace, loLdcommon.gcErrormessage, "", "", "");
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                //Exchange param date caputre
                //----------------------------
                lcExch = "Select * from ExchParameter where"
                     + " Exchange='" + QuoteLiteral(tcExchangecode)
                     + "' and Finyear='" + QuoteLiteral(Convert.ToString(loLdcommon.gcFinancialyear)) + "'";

                // These four values are passed to getExchangeparameter together with the query
                // text, the backend name and the fixed "CHECKPROMSTR" tag. The exchange and
                // financial year are quoted with QuoteLiteral because they are spliced into the
                // query text.
                lnFillcount = 1;
                lnBcnt = 1;
                lcBtype = string.Empty;
                loExchparadt = loAldeRia.getExchangeparameter(lnFillcount, lnBcnt, lcExch, lcBtype, tcBackend, "CHECKPROMSTR", tcExchangecode, tcOperation, loLdcommon);
                // The exchange parameter lookup uses the same "OK" status rule as the book type
                // checks.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Reads the counter from the first returned row, so the lookup must return at
                // least one row. The value is trimmed and left-padded with zeros to four
                // characters; for example 7 becomes "0007". The same text is used in the file name
                // and as the Sno column in query 2.
                lcCounter = Convert.ToString(loExchparadt.Rows[0]["EXPCOUNTER"]).Trim().PadLeft(4, '0');
                loDataexportdt = new DataTable();

                lcExportopttype = string.Empty;

                // Whitespace-only or null internal codes add no filter. Otherwise an extra
                // "userdef_remark in (:internalcode)" condition is appended to every block of the
                // chosen query.
                if (!string.IsNullOrEmpty(tcInternalcode) && !string.IsNullOrWhiteSpace(tcInternalcode))
                {
                    lcExportopttype = " and userdef_remark in (:internalcode)";
                }

                lcsqlstring = string.Empty;
                // Only values 1 and 2 build SQL; any other value leaves lcsqlstring empty and
                // binds no parameters before the fill.
                switch (tnAngleselection)
                {
                    case 1:            //Settlement function
                        // Builds the bill number as Billno, a slash, then the serial number with
                        // each 0 replaced by GG. A zero serial gives a single space, so Billno 123
                        // with serial 10 gives "123/1GG", and with serial 0 gives "123/ ".
                        lcsqlstring = lcsqlstring + " Select  Exchange,Booktype,Billno||'/'||case when ltrim(to_char(serialno))='0' then ' ' else ltrim(replace(to_char(serialno),'0','GG')) end as Billno,";
                        // referenceno joins exchange, book type, bill number, the same serial
                        // encoding and settlement number with no separators.
                        lcsqlstring = lcsqlstring + "Exchange||''||Booktype||''||Billno||''||case when ltrim(to_char(serialno))='0' then ' ' else ltrim(replace(to_char(serialno),'0','GG')) end||''||Sett_no as referenceno,";
                        // The outer query sums the amounts of both union branches per bill group.
                        // nvl turns nulls into 0 so a missing side does not null out the sum.
                        lcsqlstring = lcsqlstring + "Branchcd,trandate,Scheme,Partycode,issummarycontract,sum(billamt) as billamt,sum(nvl(p_brokamt, 0)) as p_brokamt,sum(nvl(p_sebiamt, 0)) as p_sebiamt,sum(nvl(p_otheramt, 0)) as p_otheramt ,";
                        lcsqlstring = lcsqlstring + "sum(nvl(s_brokamt, 0)) as s_brokamt,sum(nvl(s_sebiamt, 0)) as s_sebiamt,sum(nvl(s_otheramt, 0)) as s_otheramt,Upldrefno6,";
                        // totalbrokerage is the sum of all six charge columns, and totturnover
                        // adds billamt to that same sum.
                        lcsqlstring = lcsqlstring + "sum(nvl(p_brokamt, 0))+sum(nvl(p_sebiamt, 0))+sum(nvl(p_otheramt, 0))+sum(nvl(s_brokamt, 0))+sum(nvl(s_sebiamt, 0))+sum(nvl(s_otheramt, 0)) ";
                        lcsqlstring = lcsqlstring + " as totalbrokerage,";
                        lcsqlstring = lcsqlstring + "sum(nvl(billamt, 0))+sum(nvl(p_brokamt, 0))+sum(nvl(p_sebiamt, 0))+sum(nvl(p_otheramt, 0))+sum(nvl(s_brokamt, 0))+sum(nvl(s_sebiamt, 0))";
                        lcsqlstring = lcsqlstring + " +sum(nvl(s_otheramt, 0)) as totturnover from";
                        // The first inner branch carries purchase-side brokerage as a negative
                        // amount with the sale-side charges at 0. The second branch carries the
                        // reverse, so the outer sums keep the two sides in separate columns.
                        lcsqlstring = lcsqlstring + " (Select a.exchange, a.segment, a.booktype, a.finyear, a.billno, a.memtype, a.partycode, a.subbroker,";
                        lcsqlstring = lcsqlstring + " a.sett_no, a.sett_type, a.scheme, a.trdate, a.sauda_date, a.scripcd, a.series, (Price*Qty) as billamt,a.ORDERREF6 as Upldrefno6, trunc(a.trdate) as trandate,";
                        // decode returns the bound firm number for rows whose p_s is 'P' and null
                        // for every other row, so Branchcd is set only on purchase rows.
                        lcsqlstring = lcsqlstring + (" decode(a.p_s,'P',:firmnumber) as Branchcd,issummarycontract,");
                        lcsqlstring = lcsqlstring + " p_s, party_code, sett_mode, current_mode_deli, dr_cr, ";
                        // sum(brokerage)*-1 flips the sign; for example a brokerage of 5 is stored
                        // as p_brokamt -5.
                        lcsqlstring = lcsqlstring + " val_perc, holding_days, sum(brokerage)*-1  as p_brokamt,sum(0) as p_sebiamt,sum(0) as p_otheramt, ";
                        lcsqlstring = lcsqlstring + " 0 as s_brokamt, 0 as s_sebiamt, 0 as s_otheramt,serialno,serialno2,Exmremark ";
                        lcsqlstring = lcsqlstring + " from Multiclient a where a.exchange=:exchange and ";
                        // Rows are limited to one exchange, settlement number, book type and
                        // vallan, to trade dates on or after the from-date, and to party codes not
                        // starting with BB.
                        lcsqlstring = lcsqlstring + "a.sett_no=:settno and a.trdate>=To_date(:fromdate,'dd/mm/yyyy') and a.booktype=:booktype ";
                        lcsqlstring = lcsqlstring + " and a.vallan=:vallan and a.party_code not like 'BB%'";
                        lcsqlstring = lcsqlstring + Environment.NewLine;
                        // The optional internal code filter is placed on its own line after the
                        // last fixed condition. When no code is given it adds only a blank line.
                        lcsqlstring = lcsqlstring + lcExportopttype + Environment.NewLine;
                        lcsqlstring = lcsqlstring + (" group by a.exchange, a.segment, a.booktype, a.finyear, a.billno, a.partycode, a.subbroker,");
                        lcsqlstring = lcsqlstring + " a.memtype, a.sett_no, a.sett_type, a.scheme, a.trdate, a.sauda_date, a.scripcd, a.series,Price*Qty,Serialno,Serialno2,p_s,issummarycontract,a.ORDERREF6,";
                        lcsqlstring = lcsqlstring + " party_code, sett_mode, current_mode_deli, dr_cr, ";
                        lcsqlstring = lcsqlstring + " val_perc, holding_days,Exmremark ";
                        // UNION, not UNION ALL, so a row that comes out identical from both
                        // branches is kept once before the outer grouping.
                        lcsqlstring = lcsqlstring + " union ";
                        lcsqlstring = lcsqlstring + " Select a.exchange, a.segment, a.booktype, a.finyear, a.billno, a.memtype, a.partycode, a.subbroker,";
                        lcsqlstring = lcsqlstring + " a.sett_no, a.sett_type, a.scheme, a.trdate, a.sauda_date, a.scripcd, a.series, sum(Price*Qty) as billamt,a.ORDERREF6 as Upldrefno6, trunc(a.trdate) as trandate,";
                        lcsqlstring = lcsqlstring + (" decode(a.p_s,'P',:firmnumber) as Branchcd,issummarycontract,");
                        lcsqlstring = lcsqlstring + " p_s, party_code, sett_mode, current_mode_deli, dr_cr, ";
                        lcsqlstring = lcsqlstring + " val_perc, holding_days, 0 as p_brokamt, 0 as p_sebiamt, 0 as p_otheramt, ";
                        // Sale-side brokerage, turnover tax and other charges keep their stored
                        // sign. The purchase columns are set to 0 in this branch.
                        lcsqlstring = lcsqlstring + " Sum(brokerage)*1 as s_brokamt,Sum(sebiturn_tax)*1  as s_sebiamt,sum(Other_chrg) as s_otheramt,serialno,serialno2,Exmremark ";
                        lcsqlstring = lcsqlstring + " from Multiclient  a where a.exchange=:exchange and ";
                        lcsqlstring = lcsqlstring + "a.sett_no=:settno and a.trdate>=To_date(:fromdate,'dd/mm/yyyy') and a.booktype=:booktype ";
                        lcsqlstring = lcsqlstring + " and a.vallan=:vallan and a.party_code not like 'BB%'";
                        lcsqlstring = lcsqlstring + Environment.NewLine;
                        lcsqlstring = lcsqlstring + lcExportopttype + Environment.NewLine;
                        lcsqlstring = lcsqlstring + (" group by a.exchange, a.segment, a.booktype, a.finyear, a.billno, a.partycode, a.subbroker,");
                        lcsqlstring = lcsqlstring + " a.memtype, a.sett_no, a.sett_type, a.scheme, a.trdate, a.sauda_date, a.scripcd, a.series,a.Price,Serialno,Serialno2,p_s,issummarycontract,a.ORDERREF6,";
                        lcsqlstring = lcsqlstring + " party_code, sett_mode, current_mode_deli, dr_cr, ";
                        // The outer query regroups by bill and the serial numbers and sorts by
                        // party, exchange, book type, bill and settlement type.
                        lcsqlstring = lcsqlstring + " val_perc, holding_days,Exmremark) group by Exchange,Booktype,Billno,Sett_no,Branchcd,trandate,Scheme,Partycode,issummarycontract,Upldrefno6,serialno,serialno2 order by Party_code,Exchange,Booktype,Billno,Sett_type";


                        break;
                    case 2:   //Non Settlement Function
                        // The flag is appended to the from-date to form Upldrefno2, for example a
                        // from-date text of 05/04/2020 becomes "05/04/2020-".
                        lcFlag = "-";
                        // Only PAYOUT runs put the payout date, formatted dd/MM/yyyy, into a
                        // Payoutdate column; other runs put an empty string there.
                        if (tcOperation.Trim() == "PAYOUT")
                        {
                            lcPayoutdate = ",'" + tdPayoutdate.ToString("dd/MM/yyyy") + "' as  Payoutdate";
                        }
                        else
                        {
                            lcPayoutdate = ",'' as Payoutdate";
                        }

                        // Each of the four union blocks uses this same outer column list, because
                        // a SQL union needs the same number and order of columns in every block.
                        lcsqlstring = lcsqlstring + "Select Serialno,Exchange,Segment,Booktype,Finyear,Billno,Trdate,Party_code,Scripcd,Series,Sno,";
                        lcsqlstring = lcsqlstring + "Srno6,descript,Domamt,Delidp,Branchcd,Subbroker,Insno,Upldrefno,Upldrefno2,Upldrefno3,Printtagging,Upldrefno6,Upldrefno5,Upldrefno4";


                        // Serialno here is the same key as referenceno in query 1: exchange, book
                        // type, bill, the encoded serial number and settlement number joined
                        // together.
                        lcsqlstring = lcsqlstring + " From (Select  a.Exchange||''||a.booktype||''||a.billno||''||case when ltrim(to_char(serialno))='0' then ' ' else ltrim(replace(to_char(serialno),'0','GG')) end||''||a.sett_no as Serialno,";

                        // The padded counter is inserted as a bare numeric literal, so "0007" is
                        // read by the database as 7 in the Sno column.
                        lcsqlstring = lcsqlstring + (" a.Exchange,a.Segment,a.Booktype,a.Finyear,a.Billno," + lcCounter + " as Sno,");
                        lcsqlstring = lcsqlstring + " 0 as Srno6,a.Trdate as Trdate,a.Party_code,a.Scripcd,a.Series,";
                        // Descript is the party code followed by NSE and the security's tax code.
                        // For settlement types C, W and M the tax code is left-padded to 20
                        // characters, with CM or WL used when it is null. L, SPL and every other
                        // type append it unpadded, with OL as the default.
                        lcsqlstring = lcsqlstring + " Decode(a.Sett_type,'C',a.Party_code||''||'NSE'||lpad(nvl(d.Security_tax,'CM'),20,' '),'L',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),'W',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'M',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'SPL',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL')) as Descript,0 as Domamt,'N' as Delidp,";
                        
                        // Branchcd gets the firm number on purchase rows and null on every other
                        // row, as in query 1.
                        lcsqlstring = lcsqlstring + (" decode(a.p_s,'P',:firmnumber) as Branchcd,");
                        lcsqlstring = lcsqlstring + " a.Subbroker as Subbroker,nvl(d.Insttype,'') as Insno,'34'||'P' as upldrefno,";
                        // :fromdate is used both as a filter and, with the flag appended, as the
                        // Upldrefno2 value.
                        lcsqlstring = lcsqlstring + ":fromdate||'" + lcFlag + "' " + "as Upldrefno2,'N' as Upldrefno3,'N' as Printtagging,";

                        // Both branches emit ORDERREF6 as UPLDREFNO6 and a fixed zero string as
                        // UPLDREFNO5, so PAYOUT and other runs get the same columns here.
                        if (tcOperation.Trim() == "PAYOUT")
                        {
                            lcsqlstring = lcsqlstring + " A.ORDERREF6 UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";
                        }
                        else
                        {
                            lcsqlstring = lcsqlstring + "A.ORDERREF6 AS UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";

                        }
                        lcsqlstring = lcsqlstring + "'00000000' AS UPLDREFNO4";
                        lcsqlstring = lcsqlstring + lcPayoutdate;

                        lcsqlstring = lcsqlstring + ",' ' as Issummarycontract";
                        // The inner join to securities on scrip code and series drops trades whose
                        // security has no matching row.
                        lcsqlstring = lcsqlstring + " From Multiclient a,securities d";
                        lcsqlstring = lcsqlstring + " Where a.Exchange=:exchange";
                        lcsqlstring = lcsqlstring + " And a.Scripcd=d.Scrip_cd";
                        lcsqlstring = lcsqlstring + " And a.Series=d.Series";
                        // The first block selects the reversal book type with its own vallan; the
                        // other filters match those of query 1.
                        lcsqlstring = lcsqlstring + " And a.Booktype=:revbooktype and ";
                        lcsqlstring = lcsqlstring + "a.sett_no=:settno and a.trdate>=To_date(:fromdate,'dd/mm/yyyy') ";
                        lcsqlstring = lcsqlstring + " and a.vallan=:revvallan and a.party_code not like 'BB%'";
                        lcsqlstring = lcsqlstring + Environment.NewLine;
                        lcsqlstring = lcsqlstring + lcExportopttype + Environment.NewLine;
                        lcsqlstring = lcsqlstring + ")";
                        // The four blocks are combined with UNION, so identical rows coming from
                        // different book types are written only once.
                        lcsqlstring = lcsqlstring + " union";
                        lcsqlstring = lcsqlstring + " Select Serialno,Exchange,Segment,Booktype,Finyear,Billno,Trdate,Party_code,Scripcd,Series,Sno,";
                        lcsqlstring = lcsqlstring + "Srno6,descript,Domamt,Delidp,Branchcd,Subbroker,Insno,Upldrefno,Upldrefno2,Upldrefno3,Printtagging,Upldrefno6,Upldrefno5,Upldrefno4";
                        lcsqlstring = lcsqlstring + " From (Select a.Exchange||''||a.booktype||''||a.billno||''||case when ltrim(to_char(serialno))='0' then ' ' else ltrim(replace(to_char(serialno),'0','GG')) end||''||a.sett_no as Serialno,";

                        lcsqlstring = lcsqlstring + (" a.Exchange,a.Segment,a.Booktype,a.Finyear,a.Billno," + lcCounter + " as Sno,");
                        lcsqlstring = lcsqlstring + " 0 as Srno6,a.Trdate as Trdate,a.Party_code,a.Scripcd,a.Series,";
                        lcsqlstring = lcsqlstring + " Decode(a.Sett_type,'C',a.Party_code||''||'NSE'||lpad(nvl(d.Security_tax,'CM'),20,' '),'L',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),'W',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'M',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'SPL',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL')) as Descript,0 as Domamt,'N' as Delidp,";
                       
                        lcsqlstring = lcsqlstring + (" decode(a.p_s,'P',:firmnumber) as Branchcd,");
                        lcsqlstring = lcsqlstring + " a.Subbroker as Subbroker,nvl(d.Insttype,'') as Insno,'34'||'P' as upldrefno,";
                        lcsqlstring = lcsqlstring + ":fromdate||'" + lcFlag + "' " + "as Upldrefno2,'N' as Upldrefno3,'N' as Printtagging,";

                        if (tcOperation.Trim() == "PAYOUT")
                        {
                             lcsqlstring = lcsqlstring + " A.ORDERREF6 UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";
                        }
                        else
                        {
                            lcsqlstring = lcsqlstring + "A.ORDERREF6 AS UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";

                        }
                        lcsqlstring = lcsqlstring + "'00000000' AS UPLDREFNO4";
                        lcsqlstring = lcsqlstring + lcPayoutdate;
                        lcsqlstring = lcsqlstring + ",' ' as Issummarycontract";
                        lcsqlstring = lcsqlstring + " From Multiclient a,securities d";
                        lcsqlstring = lcsqlstring + " Where a.Exchange=:exchange";
                        lcsqlstring = lcsqlstring + " And a.Scripcd=d.Scrip_cd";
                        lcsqlstring = lcsqlstring + " And a.Series=d.Series";
                        // The second block is the provisional book type, bound as :provbooktype
                        // and :provvallan.
                        lcsqlstring = lcsqlstring + " And a.Booktype=:provbooktype and ";
                        lcsqlstring = lcsqlstring + "a.sett_no=:settno and a.trdate>=To_date(:fromdate,'dd/mm/yyyy') ";
                        lcsqlstring = lcsqlstring + " and a.vallan=:provvallan and a.party_code not like 'BB%'";
                        lcsqlstring = lcsqlstring + Environment.NewLine;
                        lcsqlstring = lcsqlstring + lcExportopttype + Environment.NewLine;
                        lcsqlstring = lcsqlstring + ")";

                        lcsqlstring = lcsqlstring + " union";
                        lcsqlstring = lcsqlstring + " Select Serialno,Exchange,Segment,Booktype,Finyear,Billno,Trdate,Party_code,Scripcd,Series,Sno,";
                        lcsqlstring = lcsqlstring + "Srno6,descript,Domamt,Delidp,Branchcd,Subbroker,Insno,Upldrefno,Upldrefno2,Upldrefno3,Printtagging,Upldrefno6,Upldrefno5,Upldrefno4";
                        lcsqlstring = lcsqlstring + " From (Select a.Exchange||''||a.booktype||''||a.billno||''||case when ltrim(to_char(serialno))='0' then ' ' else ltrim(replace(to_char(serialno),'0','GG')) end||''||a.sett_no as Serialno,";

                        lcsqlstring = lcsqlstring + (" a.Exchange,a.Segment,a.Booktype,a.Finyear,a.Billno," + lcCounter + " as Sno,");
                        lcsqlstring = lcsqlstring + " 0 as Srno6,a.Trdate as Trdate,a.Party_code,a.Scripcd,a.Series,";
                        lcsqlstring = lcsqlstring + " Decode(a.Sett_type,'C',a.Party_code||''||'NSE'||lpad(nvl(d.Security_tax,'CM'),20,' '),'L',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),'W',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'M',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'SPL',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL')) as Descript,0 as Domamt,'N' as Delidp,";  
                       
                        lcsqlstring = lcsqlstring + (" decode(a.p_s,'P',:firmnumber) as Branchcd,");
                        lcsqlstring = lcsqlstring + " a.Subbroker as Subbroker,nvl(d.Insttype,'') as Insno,'34'||'P' as upldrefno,";
                        lcsqlstring = lcsqlstring + ":fromdate||'" + lcFlag + "' " + "as Upldrefno2,'N' as Upldrefno3,'N' as Printtagging,";

                        if (tcOperation.Trim() == "PAYOUT")
                        {
                            lcsqlstring = lcsqlstring + " A.ORDERREF6 UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";
                        }
                        else
                        {
                            lcsqlstring = lcsqlstring + "A.ORDERREF6 AS UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";

                        }
                        lcsqlstring = lcsqlstring + "'00000000' AS UPLDREFNO4";
                        lcsqlstring = lcsqlstring + lcPayoutdate;
                        lcsqlstring = lcsqlstring + ",' ' as Issummarycontract";
                        lcsqlstring = lcsqlstring + " From Multiclient a,securities d";
                        lcsqlstring = lcsqlstring + " Where a.Exchange=:exchange";
                        lcsqlstring = lcsqlstring + " And a.Scripcd=d.Scrip_cd";
                        lcsqlstring = lcsqlstring + " And a.Series=d.Series";
                        // The third block is the auction book type, bound as :aucbooktype and
                        // :aucvallan.
                        lcsqlstring = lcsqlstring + " And a.Booktype=:aucbooktype and ";
                        lcsqlstring = lcsqlstring + "a.sett_no=:settno and a.trdate>=To_date(:fromdate,'dd/mm/yyyy') ";
                        lcsqlstring = lcsqlstring + " and a.vallan=:aucvallan and a.party_code not like 'BB%'";
                        // Only the auction block also requires exmremark to equal the internal
                        // code, with both sides defaulting to a single space, and excludes remark 'A'. This
                        // is why :internalcode is always bound in this case.
                        lcsqlstring = lcsqlstring + " and nvl(exmremark,' ')=nvl(:internalcode,' ') and nvl(exmremark,' ')!='A'";
                        lcsqlstring = lcsqlstring + Environment.NewLine;
                        lcsqlstring = lcsqlstring + lcExportopttype + Environment.NewLine;
                        lcsqlstring = lcsqlstring + ")";

                        lcsqlstring = lcsqlstring + " union";
                        lcsqlstring = lcsqlstring + " Select Serialno,Exchange,Segment,Booktype,Finyear,Billno,Trdate,Party_code,Scripcd,Series,Sno,";
                        lcsqlstring = lcsqlstring + "Srno6,descript,Domamt,Delidp,Branchcd,Subbroker,Insno,Upldrefno,Upldrefno2,Upldrefno3,Printtagging,Upldrefno6,Upldrefno5,Upldrefno4";
                        lcsqlstring = lcsqlstring + " From (Select a.Exchange||''||a.booktype||''||a.billno||''||case when ltrim(to_char(serialno)) ='0' then ' ' else ltrim(replace(to_char(serialno),'0','GG')) end||''||a.sett_no as Serialno,";

                        lcsqlstring = lcsqlstring + (" a.Exchange,a.Segment,a.Booktype,a.Finyear,a.Billno," + lcCounter + " as Sno,");
                        lcsqlstring = lcsqlstring + " 0 as Srno6,a.Trdate as Trdate,a.Party_code,a.Scripcd,a.Series,";
                        lcsqlstring = lcsqlstring + " Decode(a.Sett_type,'C',a.Party_code||''||'NSE'||lpad(nvl(d.Security_tax,'CM'),20,' '),'L',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),'W',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'M',a.Party_code||''||'NSE'||lpad(nvl(d.security_tax,'WL'),20,' '),'SPL',a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL'),a.Party_code||''||'NSE'||''||NVL(d.security_tax,'OL')) as Descript,0 as Domamt,'N' as Delidp,";
                        
                        lcsqlstring = lcsqlstring + (" decode(a.p_s,'P',:firmnumber) as Branchcd,");
                        lcsqlstring = lcsqlstring + " a.Subbroker as Subbroker,nvl(d.Insttype,'') as Insno,'34'||'P' as upldrefno,";
                        lcsqlstring = lcsqlstring + ":fromdate||'" + lcFlag + "' " + "as Upldrefno2,'N' as Upldrefno3,'N' as Printtagging,";

                        if (tcOperation.Trim() == "PAYOUT")
                        {
                            lcsqlstring = lcsqlstring + " A.ORDERREF6 UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";
                        }
                        else
                        {
                            lcsqlstring = lcsqlstring + "A.ORDERREF6 AS UPLDREFNO6,";
                            lcsqlstring = lcsqlstring + "'0000000000' AS UPLDREFNO5,";

                        }
                        lcsqlstring = lcsqlstring + "'00000000' AS UPLDREFNO4";
                        lcsqlstring = lcsqlstring + lcPayoutdate;
                        lcsqlstring = lcsqlstring + ",' ' as Issummarycontract";
                        lcsqlstring = lcsqlstring + " From Multiclient a,securities d";
                        lcsqlstring = lcsqlstring + " Where a.Exchange=:exchange";
                        lcsqlstring = lcsqlstring + " And a.Scripcd=d.Scrip_cd";
                        lcsqlstring = lcsqlstring + " And a.Series=d.Series";
                        // The fourth block is the close book type. With a single bound value,
                        // in(:closebooktype) behaves like an equality test.
                        lcsqlstring = lcsqlstring + " And a.Booktype in(:closebooktype) and ";
                        lcsqlstring = lcsqlstring + "a.sett_no=:settno and a.trdate>=To_date(:fromdate,'dd/mm/yyyy') ";
                        lcsqlstring = lcsqlstring + " and a.vallan=:closevallan and a.party_code not like 'BB%'";
                        lcsqlstring = lcsqlstring + Environment.NewLine;
                        lcsqlstring = lcsqlstring + lcExportopttype + Environment.NewLine;
                        lcsqlstring = lcsqlstring + ")";




                        break;
                }

                // The query runs on the caller's shared Oracle connection, which must still be
                // open at this point.
                Oracle.ManagedDataAccess.Client.OracleDataAdapter loAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcsqlstring, loLdcommon.gcConn);
                // Binding by name lets :settno, :fromdate, :exchange and :firmnumber appear in
                // several places, or several blocks, and be bound once each. With positional
                // binding, the parameter order would have to match every placeholder in the text.
                loAdapter.SelectCommand.BindByName = true;
                // Null exchange, settlement and from-date values are sent as DBNull; the vallan
                // numbers are sent as strings.
                if (tnAngleselection == 1)
                {
                    loAdapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                    loAdapter.SelectCommand.Parameters.Add("exchange", (object)tcExchangecode ?? DBNull.Value);
                    loAdapter.SelectCommand.Parameters.Add("settno", (object)tcMainstring ?? DBNull.Value);
                    loAdapter.SelectCommand.Parameters.Add("fromdate", (object)tcSubstring ?? DBNull.Value);
                    loAdapter.SelectCommand.Parameters.Add("booktype", tcBooktypecode);
                    loAdapter.SelectCommand.Parameters.Add("vallan", tnVallan.ToString());
                    // Query 1 binds :internalcode only when the optional filter text was added, so
                    // the bound names always match the placeholders used.
                    if (lcExportopttype.Length > 0)
                    {
                        loAdapter.SelectCommand.Parameters.Add("internalcode", tcInternalcode);
                    }
                }
                else if (tnAngleselection == 2)
                {
                    // Query 2 binds the book type and vallan pairs for all four blocks, whether or
                    // not their codes were supplied.
                    loAdapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                    loAdapter.SelectCommand.Parameters.Add("exchange", (object)tcExchangecode ?? DBNull.Value);
                    loAdapter.SelectCommand.Parameters.Add("settno", (object)tcMainstring ?? DBNull.Value);
                    loAdapter.SelectCommand.Parameters.Add("fromdate", (object)tcSubstring ?? DBNull.Value);
                    loAdapter.SelectCommand.Parameters.Add("revbooktype", tcReversalbooktypecode);
                    loAdapter.SelectCommand.Parameters.Add("revvallan", tnReversevallan.ToString());
                    loAdapter.SelectCommand.Parameters.Add("provbooktype", tcProvisionalbooktypecode);
                    loAdapter.SelectCommand.Parameters.Add("provvallan", tnProvVallan.ToString());
                    loAdapter.SelectCommand.Parameters.Add("aucbooktype", tcAuctionbooktypecode);
                    loAdapter.SelectCommand.Parameters.Add("aucvallan", tnAucvallan.ToString());
                    loAdapter.SelectCommand.Parameters.Add("closebooktype", tcClosebooktypecode);
                    loAdapter.SelectCommand.Parameters.Add("closevallan", tnClosevallan.ToString());
                    // Query 2 always binds :internalcode because the auction block refers to it
                    // even without the optional filter; a null code is sent as DBNull.
                    loAdapter.SelectCommand.Parameters.Add("internalcode", (object)tcInternalcode ?? DBNull.Value);
                }
                // The adapter is stored on the shared library object before filling, so it stays
                // reachable from loLdcommon after this call.
                loLdcommon.moDataadapter = loAdapter;
                // Fill runs the query and loads all matching rows into the new table.
                lnFillcount = loLdcommon.moDataadapter.Fill(loDataexportdt);
                // An empty result ends the export before any file is created, so no empty export
                // file is left behind.
                if (loDataexportdt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Data found. Please check the Data Prerequisites";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                //Start the export here

                lcYear = string.Empty;

                // PAYOUT files are named by payout date only, for example EXPORTFILE_<payout
                // yyyyMMdd>.txt. Other runs use today's date plus the padded counter, giving
                // EXPORTFILE_<today yyyyMMdd>_0007.txt for counter 7.
                if (tcOperation.Trim() == "PAYOUT")
                {
                    lcYear = "EXPORTFILE_" + tdPayoutdate.ToString("yyyyMMdd") + ".txt";
                }
                else
                {
                    lcYear = "EXPORTFILE_" + System.DateTime.Today.ToString("yyyyMMdd") + "_" + lcCounter + ".txt";
                }

                // The file path is built by appending a backslash and the file name to the chosen
                // folder.
                lcLocalfilepath = lcFilepath + @"\" + lcYear;
                // This StreamWriter constructor overwrites an existing file of the same name, so a
                // second PAYOUT export for the same payout date replaces the first.
                loSw = new StreamWriter(lcLocalfilepath);
                if (tcOperation.Trim() == "PAYOUT")
                {
                    // The PAYOUT header carries the payout date and the row count padded to seven
                    // digits, for example 42 rows gives "0000042". Other runs write a bare H line.
                    loSw.WriteLine("H~" + tdPayoutdate.ToString("yyyyMMdd") + "~" + loDataexportdt.Rows.Count.ToString().PadLeft(7, '0'));
                }
                else
                {
                    loSw.WriteLine("H");
                }

                lnCnt = 0;
                // Walks every row by index, from 0 to Rows.Count-1.
                while (lnCnt <= loDataexportdt.Rows.Count - 1)
                {
                    // For query 1 the loop only rewrites p_otheramt and totalbrokerage in the
                    // returned table; no detail lines are written to the file.
                    if (tnAngleselection == 1)
                    {
                        if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"]) > 0)
                        {
                            // Positive bill amounts add purchase brokerage; for example billamt
                            // 1000 with p_brokamt -5 gives p_otheramt 995.
                            loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"]) + Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_brokamt"]);
                        }
                        else if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"]) < 0)
                        {
                            // Negative bill amounts add the sale-side other charges, then add
                            // negative purchase brokerage. For example billamt -1000, s_otheramt 3
                            // and p_brokamt -5 give -997, then -1002. A bill amount of exactly 0
                            // leaves p_otheramt as the query returned it.
                            loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"]) + Convert.ToDouble(loDataexportdt.Rows[lnCnt]["s_otheramt"]);
                            if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_brokamt"]) < 0)
                            {
                                loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_otheramt"]) + Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_brokamt"]);
                            }
                        }
                        //Service tax
                        if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["service_tax"]) != 0)
                        {
                            // Service tax, education cess, shecess and kkc are each added to
                            // p_otheramt only when nonzero.
                            loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_otheramt"]) + Convert.ToDouble(loDataexportdt.Rows[lnCnt]["service_tax"]);
                        }
                        //Education tax
                        if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["education_cess"]) != 0)
                        {
                            loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_otheramt"]) + Convert.ToDouble(loDataexportdt.Rows[lnCnt]["education_cess"]);
                        }
                        //Seceducation tax
                        if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["shecess"]) != 0)
                        {
                            loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_otheramt"]) + Convert.ToDouble(loDataexportdt.Rows[lnCnt]["shecess"]);
                        }
                        //KKc tax
                        if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["kkc"]) != 0)
                        {
                            loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_otheramt"]) + Convert.ToDouble(loDataexportdt.Rows[lnCnt]["kkc"]);
                        }
                        //SBC tax [only for CM]
                        if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["SBC_TAX"]) != 0)
                        {
                            // SBC_TAX is subtracted from p_otheramt rather than added.
                            loDataexportdt.Rows[lnCnt]["p_otheramt"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_otheramt"]) - Convert.ToDouble(loDataexportdt.Rows[lnCnt]["SBC_TAX"]);
                        }

                        // totalbrokerage is overwritten with p_otheramt multiplied by the bill
                        // amount; for example 995 times 1000 gives 995000.
                        loDataexportdt.Rows[lnCnt]["totalbrokerage"] = Convert.ToDouble(loDataexportdt.Rows[lnCnt]["p_otheramt"]) * Convert.ToDouble(loDataexportdt.Rows[lnCnt]["BILLAMT"]);
                    }
                        //for Nonsettlement export
                        //*************************
                    else if (tnAngleselection == 2)
                    {
                        // Sno starts from the export counter value carried in each row and may
                        // then be changed by the three rules below, applied in this order.
                        lnSno = Convert.ToInt32(loDataexportdt.Rows[lnCnt]["SNO"]);

                        // With reconciliation mode 3, rows with a positive DOMAMT take Sno 3; zero
                        // or negative DOMAMT keep the counter.
                        if (tnReconciliation == 3)
                        {
                            if (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["DOMAMT"]) > 0)
                            {
                                lnSno = tnReconciliation;
                            }
                        }

                        // For auction exchange runs, the absolute DOMAMT is folded into UPLDREFNO,
                        // DOMAMT is set to 0 and Sno becomes 0. For example UPLDREFNO -10 and
                        // DOMAMT 4 give 14, 0 and Sno 0.
                        if (tnAuctionExch == 1)
                        {
                            loDataexportdt.Rows[lnCnt]["UPLDREFNO"] = System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["UPLDREFNO"])) + System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["DOMAMT"]));
                            loDataexportdt.Rows[lnCnt]["DOMAMT"] = 0;
                            lnSno = 0;
                        }

                        // When an internal code is given, an Sno of 2 is written as 1; other
                        // values pass through unchanged.
                        if (!string.IsNullOrWhiteSpace(tcInternalcode))
                        {
                            if (lnSno == 2)
                            {
                                lnSno = 1;
                            }
                        }

                        // PAYOUT detail lines start with "D~"; otherwise the fields are the same.
                        // The side is P for a positive bill amount and S for zero or negative. The
                        // amount fields are absolute values, except DOMAMT, which keeps its sign.
                        if (tcOperation.Trim() == "PAYOUT")
                        {
                            loSw.WriteLine("D~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["SERIALNO"]) + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["BILLNO"])
                                      + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["SERIESID"]).Trim()
                                      + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["TRANSACTIONTYPE"]).Trim()
                                      + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["SCRIPCD"]).Trim()
                                      + "~" + (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"]) > 0 ? "P" : "S")
                                      + "~" + Convert.ToString(System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"])))
                                      + "~" + Convert.ToString(System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["UPLDREFNO"])) + System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["DELIVCHARGE"])))
                                      + "~" + Convert.ToString(System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["BROKERAGE"])) + System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["VATSTT"])))
                                      + "~" + Convert.ToString(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["DOMAMT"]))
                                      + "~" + Convert.ToString(lnSno));
                        }

                        else
                        {
                            // Same tilde-separated field order as the PAYOUT line, without the
                            // leading D marker.
                            loSw.WriteLine(Convert.ToString(loDataexportdt.Rows[lnCnt]["SERIALNO"]) + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["BILLNO"])
                                      + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["SERIESID"]).Trim()
                                      + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["TRANSACTIONTYPE"]).Trim()
                                      + "~" + Convert.ToString(loDataexportdt.Rows[lnCnt]["SCRIPCD"]).Trim()
                                      + "~" + (Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"]) > 0 ? "P" : "S")
                                      + "~" + Convert.ToString(System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["billamt"])))
                                      + "~" + Convert.ToString(System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["UPLDREFNO"])) + System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["DELIVCHARGE"])))
                                      + "~" + Convert.ToString(System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["BROKERAGE"])) + System.Math.Abs(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["VATSTT"])))
                                      + "~" + Convert.ToString(Convert.ToDouble(loDataexportdt.Rows[lnCnt]["DOMAMT"]))
                                      + "~" + Convert.ToString(lnSno));
                        }
                    }
                    // Advances to the next row; the loop ends after the last index.
                    lnCnt = lnCnt + 1;
                }

                // The writer is closed before the connection so the file is complete whatever
                // happens to the connection.
                if (loSw != null)
                {
                    loSw.Close();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The path is returned only after the file has been written and closed.
                tcExportfile = lcLocalfilepath;
                // The success message is "OK" followed by the row count, for example "OK42",
                // matching the "OK" prefix test used on other calls.
                loLdcommon.gcErrormessage = "OK" + loDataexportdt.Rows.Count.ToString();

                // The caller receives the filled table, including any amounts changed in the loop
                // above.
                return loDataexportdt;

            }
            catch (Exception loE)
            {
                // Any unexpected failure, including a column missing from the result, ends here
                // with a null result.
                string tcerror = string.Empty;

                // When the stack trace matches the pattern IL_ followed by four letters or digits
                // at a position after its start, the text from six characters past the first " at
                // " is kept for the message. For example, if " at " starts at index 3, the kept
                // text begins at index 9.
                if (Regex.IsMatch(loE.StackTrace,
                        @"(IL_)([A-Z0-9]){4}"))
                {

                    if (Regex.Match(loE.StackTrace, @"(IL_)([A-Z0-9]){4}").Index > 0)
                    {
                        tcerror = System.Convert.ToString((loE.StackTrace.Substring(
                                                       (loE.StackTrace.IndexOf(" at ", 0) + 6)
                                                       )));
                    }
                }

                // The message combines the exception text, the current method name and the stack
                // trace text kept above.
                loLdcommon.gcErrormessage = "Error in function " + loE.Message + Environment.NewLine + "Located at : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " for exporting to " + tcerror;
                // The log entry records the firm number, the fixed exchange label and the SQL text
                // built so far, so a failing query can be inspected.
                loLdcommon.WriteToErrorLog("genericfunctions.genfunction.getsettleclosedetails", loE.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "NSE", lcsqlstring);
                // The writer is closed if it was opened, which can leave a partly written file at
                // the export path.
                if (loSw != null)
                {
                    loSw.Close();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // As on every other failure path, tcExportfile stays null and the reason is left
                // in gcErrormessage.
                return null;
            }
        }
    }

}
