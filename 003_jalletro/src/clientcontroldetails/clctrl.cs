/*
 * Builds and runs a client-control breakup report for one client and branch against Oracle, and
 * returns a DataSet of three tables: breakup rows, angle rows and security span rows.
 * Clientcontrolbreakup checks the shared connection and process bitness first. It then turns the
 * firm filter into alias-specific SQL fragments and reads setup flags, the database clock and a
 * permission count, which decide the extra clauses of the main query. Every query runs through the
 * adapter and connection held by the Ldcommon object, and that object also carries the status
 * message back. The connection must be open on entry and is closed on every later exit.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace clientcontroldetails
{
    public partial class clctrl
    {
        /// <summary>
        /// Returns the filled DataSet and sets gcErrormessage to "OK" on success. On any failure it
        /// returns null and leaves a reason in gcErrormessage, so callers must test for null before
        /// reading tables. Dates, codes and numbers are written straight into SQL text. tdPoadate
        /// bounds the effective, start, end and process dates. tdMarketdate picks the market date,
        /// tdSpandate picks the angle and span process date, and tnAboveage splits share counts by
        /// ageing. tnProductgroup equal to 1 adds exchange-code columns and conditions throughout,
        /// and tnDatasessionid goes to the setup lookup.
        /// </summary>
        public DataSet Clientcontrolbreakup(string tcBackend, Int32 tnDatasessionid, Int32 tnAngleselection, 
            string tcMainstring, string tcSubstring, string tcFirmFilter, DateTime tdPoadate, Ldcommon.ldclasslibrary loLdcommon,
                Int32 tnProductgroup, string tcClientcode, string tcBranchcode, Int32 tnIgnorecusaaccount, Double tnAboveage, 
                    DateTime tdMarketdate, DateTime tdSpandate)
        {
            // Receives the main breakup rows; it is renamed later and becomes the first table of
            // the returned DataSet.
            DataTable loDt = new DataTable();

            // Declared outside the try so the catch block can log the last SQL text built. If the
            // failure comes before any query is built, nothing is logged here.
            string lcSql = string.Empty;

            try
            {
                // The method never opens the connection itself. It needs the caller's connection
                // already open, and otherwise returns null with a message, leaving the connection
                // as it was.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = ("Connection to database could not be established.");

                    return null;
                }

                // Only a 32-bit process on a 64-bit operating system is rejected. A 64-bit
                // process, or any process on a 32-bit system, passes. The rejection closes the
                // connection before returning null, as every later failure path also does.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = ("You are attempting to run the 64-bit compiled program under the 32-bit emulator. This is not allowed as there might be compatibility issues between the program and DLLs it uses. Please compile the program for x86 processor architecture and then run the program, or else run under the 64-bit architecture if your operating system is 64-bit.");

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }

                // Each fragment holds the same firm list, bound to a different alias and column
                // (branch, a.branch, pm.firm, a.firm, a.firmname and others), because each
                // subquery names its firm column differently. Each fragment starts empty and gets
                // exactly one clause in the filter block below.
                string lcTable1 = string.Empty;
                string lcTable2 = string.Empty;
                string lcTable4 = string.Empty;
                string lcTable5 = string.Empty;
                string lcTable6 = string.Empty;
                string lcTable7 = string.Empty;
                string lcTable9 = string.Empty;
                string lcTable10 = string.Empty;
                string lcTable11 = string.Empty;
                string lcNFselectfield7 = string.Empty;
                // Single quotes are doubled so a code that contains a quote stays inside its SQL
                // string literal; AB'C becomes AB''C. A null code becomes an empty string instead
                // of throwing.
                string lcBranchcode = (tcBranchcode ?? string.Empty).Replace("'", "''");
                // The escaped client code replaces the parameter, so every later use of
                // tcClientcode in SQL already has its quotes doubled.
                tcClientcode = (tcClientcode ?? string.Empty).Replace("'", "''");
                string lcNselectfield = string.Empty;
                string lcNselectfield5 = string.Empty;
                string lcTable12 = string.Empty;
                string lcTable3 = string.Empty;
                string lcNselectfield7 = string.Empty;

                // tcFirmFilter must already be a comma-separated list of quoted values, because it
                // is pasted between the parentheses of an IN clause. Line breaks are removed
                // first. For example, 'F01','F02' split over two lines becomes " and trim(branch)
                // in ('F01','F02')" in the first fragment. A null filter makes Trim throw, and the
                // catch block turns that into a null return.
                if (tcFirmFilter.Trim() != string.Empty)
                {
                    lcTable1 += " and trim(branch) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable2 += " and Trim(a.branch) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcNFselectfield7 += " and Trim(pm.firm) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable4 += " and a.firm in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable5 += " and Trim(pm.branch) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable6 += " and a.firm in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable7 += " and Trim(a.branch) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable9 += " and a.firm in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable10 += " and a.firmname in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable11 += " and a.firm in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable12 += " and Trim(branch) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcTable3 += " and a.firm in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcNselectfield7 += " and Trim(pm.branch) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcNselectfield5 += " and Trim(firm) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                    lcNselectfield += " and Trim(firm) in (" + tcFirmFilter.Replace(Environment.NewLine, "") + ")";
                }
                else
                {
                    // A blank filter is treated as a failure, not as "no filter", so the report
                    // never runs across all firms at once.
                    loLdcommon.gcErrormessage = ("Firm Filter could not be created.");

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                lcSql = string.Empty;
                Boolean llClientbranchmulticlient = false;

                // Loads the setup parameters for this data session; the second argument 5 is
                // passed as given. The library signals success by leaving gcErrormessage starting
                // with OK, which is checked next, and the returned table is only touched after
                // that check.
                DataTable loDtsetup = loLdcommon.getsetupparameters(tnDatasessionid, 5);

                // Any message that does not start with OK stops the method, keeping the library's
                // own message for the caller. A message shorter than two characters makes
                // Substring throw, and control goes to the catch block.
                if (!(loLdcommon.gcErrormessage.Substring(0, 2) == "OK"))
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // Only the exact value T turns the flag on. Any other value, including blank or
                // null, leaves it false, and a false flag adds stricter buycode conditions to the
                // productm subquery later. Only the first setup row is read; an empty table throws
                // and is caught.
                llClientbranchmulticlient = (Convert.ToString(loDtsetup.Rows[0]["clientbranchmulticlient"]) == "T" ? true : false);

                //* Maintenance Checking

                string lcUnderinterruption = string.Empty;
                DataTable loDtInterrupt = new DataTable();

                // The database clock, not the local machine clock, serves as "now" for the
                // maintenance-window test below.
                lcSql = "Select sysdate as currdate from dual";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnInterruptrecords = loLdcommon.moDataadapter.Fill(loDtInterrupt);

                // The window test needs both interruptiondate1 and interruptiontime1 filled in.
                // The window is open when the date is on or before now and the time plus 12 hours
                // is still at or after now. For example, a time of 09:00 with the database clock
                // at 20:00 passes, because 21:00 is later. The text built uses the current date,
                // not the interruption date, and ends with a space.
                if (!string.IsNullOrEmpty(Convert.ToString(loDtsetup.Rows[0]["interruptiondate1"]).Trim()))
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(loDtsetup.Rows[0]["interruptiontime1"]).Trim()))
                    {
                        if (Convert.ToDateTime(loDtsetup.Rows[0]["interruptiondate1"]) <= Convert.ToDateTime(loDtInterrupt.Rows[0]["currdate"]))
                        {
                            if (Convert.ToDateTime(loDtsetup.Rows[0]["interruptiontime1"]).AddHours(12) >= Convert.ToDateTime(loDtInterrupt.Rows[0]["currdate"]))
                            {
                                lcUnderinterruption = "Interruption Started from " + Convert.ToDateTime(loDtInterrupt.Rows[0]["currdate"]).ToString("dd/MM/yyyy") + " ";
                            }
                        }
                    }
                }

                //* Is wholesaleinkr9

                string lcWholesaleinkr9 = string.Empty;
                DataTable loDtwholesaleinkr9 = new DataTable();

                lcSql = string.Empty;
                // Counts client rows inside the a.firm fragment, but only when some client row has
                // clientpermission V. The EXISTS does not refer to the outer row, so either every
                // outer row yields 1 or every one yields null, and COUNT skips nulls. The result
                // is therefore either 0 or the number of client rows in the filter.
                lcSql += "Select COUNT (Case WHEN EXISTS (Select 'X' from systemfunctions.client where clientpermission = 'V')";
                lcSql += " THEN 1 ELSE null END) as wholesaleinkr6";
                lcSql = lcSql + " from systemfunctions.client a where 1 = 1 " + lcTable3;

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnwholesaleinkr6records = loLdcommon.moDataadapter.Fill(loDtwholesaleinkr9);

                // A nonzero count builds an extra Union branch, which is spliced into the productm
                // subquery later. With a zero count the string stays empty and the main query gets
                // no such branch.
                if (Convert.ToDouble(loDtwholesaleinkr9.Rows[0]["wholesaleinkr6"]) != 0)
                {
                    lcWholesaleinkr9 += " Union ";
                    lcWholesaleinkr9 += " Select 0 as rights";
                    // segment1 is '-/' when mem is S, and '-/F-' for any other mem value,
                    // including null, because a null comparison falls through to the ELSE.
                    lcWholesaleinkr9 += " ,'-/' || Case When pm.mem ='S' THEN '' ELSE 'F-' END as segment1";
                    lcWholesaleinkr9 += " ,pm.product";
                    lcWholesaleinkr9 += " ,pm.productname";
                    lcWholesaleinkr9 += " ,pm.channel";
                    lcWholesaleinkr9 += " ,'' as symbol";
                    lcWholesaleinkr9 += " ,pm.BUYSELL as BUYSELL1";
                    lcWholesaleinkr9 += " ,' ' as datatype";
                    lcWholesaleinkr9 += " ,pm.Settlementdays";
                    lcWholesaleinkr9 += " ,pm.orderno";
                    lcWholesaleinkr9 += " ,pm.exchangecode";

                    if (tnProductgroup == 1)
                    {
                        lcWholesaleinkr9 += " ,pm.exchangecode as exchangesegment";
                    }

                    // buycode is read as fixed-width parts: characters 1 to 7 become buycode1, 8
                    // to 19 become firm1, and 20 to 31 become acno1. A 31-character code therefore
                    // splits 7+12+12. The same layout is assumed for positioncode in the filter
                    // below.
                    lcWholesaleinkr9 += " ,SUBSTR(pm.buycode, 1, 7) As buycode1";
                    lcWholesaleinkr9 += " ,SUBSTR(pm.buycode, 8, 12) As firm1";
                    lcWholesaleinkr9 += " ,SUBSTR(pm.buycode, 20, 12) As acno1";
                    // Lot, share, choice and span columns are constant 0 here. This branch
                    // contributes only product identity, channel, position, dividend and option
                    // fields taken from pm and a.
                    lcWholesaleinkr9 += " ,0 as SlidingScale";
                    lcWholesaleinkr9 += " ,0 as Noofshares";
                    lcWholesaleinkr9 += " ,0 as quantity";
                    lcWholesaleinkr9 += " ,0 as percent";
                    lcWholesaleinkr9 += " ,0 as Minlot";
                    lcWholesaleinkr9 += " ,pm.mim";
                    lcWholesaleinkr9 += " ,0 as Minfull";
                    lcWholesaleinkr9 += " ,pm.ful";
                    lcWholesaleinkr9 += " ,0 as Noofshares";
                    lcWholesaleinkr9 += " ,0 as poacmaxcho";
                    lcWholesaleinkr9 += " ,0 as percent";
                    lcWholesaleinkr9 += " ,0 as Minlot";
                    lcWholesaleinkr9 += " ,pm.mim";
                    lcWholesaleinkr9 += " ,0 as Poacmincho";
                    lcWholesaleinkr9 += " ,pm.cho as poacchoice";
                    lcWholesaleinkr9 += " ,0 as poacchofrom";
                    lcWholesaleinkr9 += " ,0 as poacchoto";
                    lcWholesaleinkr9 += " ,0 as Poacdivideby";
                    lcWholesaleinkr9 += " ,0 as spanrate";
                    lcWholesaleinkr9 += " ,pm.def as niftydefault";
                    lcWholesaleinkr9 += " ,pm.positioncode";
                    lcWholesaleinkr9 += " ,pm.defunits";
                    lcWholesaleinkr9 += " ,' ' as optiontype";
                    lcWholesaleinkr9 += " ,0 as poacfixedamt";
                    lcWholesaleinkr9 += " ,pm.minseperate";
                    lcWholesaleinkr9 += " ,0 as poacchofix";
                    lcWholesaleinkr9 += " ,pm.dividend";
                    lcWholesaleinkr9 += " ,pm.dividendperiod";
                    lcWholesaleinkr9 += " ,pm.exercise";
                    lcWholesaleinkr9 += " ,pm.tender";
                    lcWholesaleinkr9 += " ,a.def as niftydefault";
                    lcWholesaleinkr9 += " ,pm.suspenqty";
                    lcWholesaleinkr9 += " ,' ' as exclude";
                    lcWholesaleinkr9 += " ,a.optiontype";
                    lcWholesaleinkr9 += " ,pm.oiposition";
                    lcWholesaleinkr9 += " ,pm.oiunits";
                    lcWholesaleinkr9 += " ,0 as contractvalue";
                    lcWholesaleinkr9 += " ,' ' as markettype";
                    lcWholesaleinkr9 += " ,0 as contractvaluespan";
                    lcWholesaleinkr9 += " ,pm.firmseg";
                    lcWholesaleinkr9 = lcWholesaleinkr9 + " from USERCONTROL.PRODUCTMST pm where 1 = 1" + lcTable1;
                    // Besides the firm fragment, a product row is kept only when its positioncode
                    // carries this client (characters 8 to 19, trimmed) and this branch
                    // (characters 1 to 7, trimmed), and the product is not hidden.
                    lcWholesaleinkr9 = lcWholesaleinkr9 + " and Trim(SUBSTR(pm.positioncode, 8, 12)) = '" + tcClientcode + "' and Trim(SUBSTR(pm.positioncode, 1, 7)) = '" + lcBranchcode + "'";
                    lcWholesaleinkr9 += " and pm.hiddenprod != 'T'";
                    lcWholesaleinkr9 += " )";
                    // Only non-item rows are kept. Under product group 1, the product's exchange
                    // code must also equal the exchange code of alias A in the surrounding query.
                    lcWholesaleinkr9 += " and pm.isitem = 'N'";

                    if (tnProductgroup == 1)
                    {
                        lcWholesaleinkr9 += " and pm.exchangecode = A.exchangecode";
                    }

                    lcWholesaleinkr9 += " ";
                }

                lcSql = string.Empty;
                // The main statement is one query wrapped in Select * from (...). It is a chain of
                // WITH subqueries (clientright, productm, lots, ageing) followed by a final join.
                // All of it is limited to the one client and branch, and the result is ordered by
                // rights and product at the very end.
                lcSql += " Select * from (";
                lcSql += " with clientright as ( ";
                // Every clientright row carries the same constant rights value, so the later
                // rights filters treat all of these rows alike.
                lcSql += " Select 527 as rights";
                lcSql += " ,'-/'|| CASE WHEN pm.mem = 'S' THEN '' ELSE 'F-' END as segment1";
                lcSql += " ,pm.product as product";
                lcSql += " ,pm.productname";
                lcSql += " ,pm.channel";
                lcSql += " from USERCONTROL.PRODUCTMST pm";
                // A product enters clientright only when a market-right row exists for it with
                // marketactive T and a firm inside the a.firm fragment (lcTable4).
                lcSql += " Inner Join USERCONTROL.CLIENTMARKETRIGHT A on A.product = pm.product";
                lcSql = lcSql + " and A.marketactive = 'T'" + lcTable4 + " ";
                lcSql += " Where pm.hiddenprod != 'T'";
                // The account part of buycode (characters 20 to 31) must match one of four things:
                // the right's client code, its branch, a blank value, or the buycode's own firm
                // part (characters 8 to 19). For a buycode whose firm and account parts hold the
                // same 12 characters, the last test alone admits the row.
                lcSql += " and (SUBSTR(pm.buycode, 20, 12) = A.clientcode";
                lcSql += " Or SUBSTR(pm.buycode, 20, 12) = A.branch";
                lcSql += " Or SUBSTR(pm.buycode, 20, 12) = ''";
                lcSql += " Or SUBSTR(pm.buycode, 8, 12) = SUBSTR(pm.buycode, 20, 12))";
                // Rights whose firm has no oldfirm in the client table are dropped. The scalar
                // subquery must find at most one client row per firm; if it finds several, Oracle
                // raises an error that surfaces in the catch block.
                lcSql += " and (Select oldfirm from systemfunctions.client where firm = A.firm) is not null";
                lcSql += " and A.effectivedate is not null";
                // Rights with no effective date, or one after tdPoadate, are left out. The date is
                // written as a dd/MM/yyyy string literal, and the database converts it for the
                // comparison. Every date comparison below uses the same form.
                lcSql = lcSql + " and A.effectivedate <= '" + tdPoadate.ToString("dd/MM/yyyy") + "'";
                lcSql = lcSql + lcNselectfield7 + " ";
                lcSql += " )";
                lcSql += " , productm as (";
                // productm selects the per-product columns that the lots and ageing subqueries
                // read later, so renaming or dropping a column here changes what those references
                // find.
                lcSql += " Select rights";
                lcSql += " ,segment1";
                lcSql += " ,product";
                lcSql += " ,productname";
                lcSql += " ,channel";
                lcSql += " ,symbol";
                lcSql += " ,buysell1";
                lcSql += " ,datatype";
                lcSql += " ,settlementdays";
                lcSql += " ,orderno";
                lcSql += " ,exchangecode";
                lcSql += " ,buycode1";

                if (tnProductgroup == 1)
                {
                    lcSql += " ,exchangecode as exchangesegment";
                }

                lcSql += " ,firm1";
                lcSql += " ,acno1";
                lcSql += " ,slidingscale";
                lcSql += " ,noofshares";
                lcSql += " ,quantity";
                lcSql += " ,percent";
                lcSql += " ,minlot";
                lcSql += " Union";
                lcSql += " ,minmi";
                lcSql += " ,minfull";
                lcSql += " ,ful";
                lcSql += " ,poac_maxcho";
                lcSql += " ,poac_mincho";
                lcSql += " ,cho";
                lcSql += " ,poac_chofrom";
                lcSql += " ,poac_choto";
                lcSql += " ,poac_divideby";
                lcSql += " ,spanrate";
                lcSql += " ,niftydefault";
                lcSql += " ,positioncode";
                lcSql += " ,defunits";
                lcSql += " ,optiontype";
                lcSql += " ,poacfixedamt";
                lcSql += " ,minseperate";
                lcSql += " ,poac_chofix";
                lcSql += " ,dividend";
                lcSql += " ,dividendperiod";
                lcSql += " ,exercise";
                lcSql += " ,tender";
                lcSql += " ,suspenqty";
                lcSql += " ,exclude";
                lcSql += " ,oiposition";
                lcSql += " ,oiunits";
                lcSql += " ,contractvalue";
                lcSql += " ,markettype";
                lcSql += " ,contractvaluespan";
                lcSql += " ,firmseg";
                lcSql += " ,netmargincalc";
                lcSql += " ,isitem";
                lcSql += " ,pooltype";
                lcSql += " ,poasettletype";
                lcSql += " ,cpm";
                lcSql += " ,dpm";
                lcSql += " ,xpm";
                lcSql += " ,a.datasource";
                lcSql += " ,isallowedcspc";
                lcSql += " ,iscombicode";
                lcSql += " ,isspread";
                lcSql += " ,issuspended";
                lcSql += " ,noofcontracts";
                lcSql += " ,pooltypeocx";
                lcSql += " ,bankname";
                lcSql += " ,brokername";
                lcSql += " ,brokername1";
                lcSql += " ,buycode";
                lcSql += " ,positionnetting";
                lcSql += " ,soldoption";
                lcSql += " ,soldkerb";
                lcSql += " ,t2mappice";
                lcSql += " ,attachment";
                lcSql += " ,actualunits";
                lcSql += " ,averagepon";
                lcSql += " ,amountpon";
                lcSql += " ,delright";
                lcSql += " ,delobligation";
                lcSql += " from clientright a";
                // Limits productm to the requested client (firm1) and branch (brokername1), after
                // the a.branch firm fragment.
                lcSql = lcSql + " " + lcTable2 + " and a.firm1 = '" + tcClientcode + "' and a.brokername1 = '" + lcBranchcode + "'";
                lcSql += " and a.rights <> 99";
                lcSql += " and a.issuspended = 'N'";
                // Rows with rights 99 and suspended rows are excluded. clientmessage must equal
                // the maintenance text worked out earlier, so during an open interruption window
                // only rows carrying that exact text remain.
                lcSql = lcSql + " and a.clientmessage = '" + lcUnderinterruption;
                lcSql += "'";

                // When clientbranchmulticlient is not T, each row must describe a single account:
                // firm1 equals acno1, and the stored parts equal the fixed-width segments of
                // buycode. For example, a buycode with branch part BR00001 and the same
                // 12-character code in both later segments passes. A buycode whose firm and
                // account segments differ is dropped.
                if (!llClientbranchmulticlient)
                {
                    lcSql += " and a.firm1 = a.acno1";
                    lcSql += " and a.buycode1 = SUBSTR(a.buycode, 1, 7)";
                    lcSql += " and a.firm1 = SUBSTR(a.buycode, 8, 12)";
                    lcSql += " and a.acno1 = SUBSTR(a.buycode, 20, 12)";
                }

                // Adds clientright rows with rights 0 whose buycode differs from positionnetting,
                // that are not items and that have both pool types set. Union All keeps duplicate
                // rows between the two parts.
                lcSql += " Union All";
                lcSql += " Select a.rights, a.segment1, a.product, a.productname";
                lcSql += " from clientright a where 1 = 1";

                if (tnProductgroup == 1)
                {
                    lcSql += " and a.exchangecode = a.exchangecode";
                }

                lcSql += " and a.rights = 0";
                lcSql += " and a.buycode <> a.positionnetting";
                lcSql += " and a.isitem = 'N'";
                lcSql += " and a.pooltype is not null";
                lcSql += " and a.pooltypeocx is not null";
                // The wholesale branch built earlier goes here. When the permission count was zero
                // the string is empty and nothing is added.
                lcSql = lcSql + " " + lcWholesaleinkr9;
                lcSql += " )";
                // lots renames most productm columns with a 2 suffix so they can sit beside the
                // unsuffixed names, and it adds the ignorecusa flag.
                lcSql += " , lots as (";
                lcSql += " Select b.rights";
                lcSql += " ,b.segment1";
                lcSql += " ,b.product as productgroup";
                lcSql += " ,b.productname as productname2";
                lcSql += " ,b.channel as channel2";
                lcSql += " ,b.symbol as symbol2";
                lcSql += " ,b.buysell1 as buysell2";
                lcSql += " ,b.datatype as datatype2";
                lcSql += " ,a.productname";
                lcSql += " ,b.settlementdays as settlementdays2";
                lcSql += " ,b.orderno as orderno2";

                if (tnProductgroup == 1)
                {
                    lcSql += " and b.exchangecode = a.exchangecode";
                }

                lcSql += " ,b.exchangecode as exchangecode2";
                lcSql += " ,b.buycode1 as buycode2";
                lcSql += " ,b.firm1 as firm2";
                lcSql += " ,b.product";
                lcSql += " ,b.acno1 as acno2";
                lcSql += " ,b.exchangecode";
                lcSql += " ,b.slidingscale as slidingscale2";
                lcSql += " ,b.noofshares as noofshares2";
                lcSql += " ,b.channel";
                lcSql += " ,b.symbol";
                lcSql += " ,b.quantity as quantity2";
                lcSql += " ,b.percent as percent2";
                lcSql += " ,b.product";
                lcSql += " ,b.slidingscale";
                lcSql += " ,b.noofshares";
                lcSql += " ,b.quantity";
                lcSql += " ,b.minlot as minlot2";
                lcSql += " ,b.buysell1";
                lcSql += " ,b.minmi as minmi2";
                lcSql += " ,b.percent";
                lcSql += " ,b.datatype";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.orderno";
                lcSql += " ,b.channel";
                lcSql += " ,b.buysell1";
                lcSql += " ,b.minfull as minfull2";
                lcSql += " ,b.ful as ful2";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.datatype";
                lcSql += " ,b.percent";
                lcSql += " ,b.orderno";
                lcSql += " ,b.poac_maxcho as poac_maxcho2";
                lcSql += " ,b.poac_mincho as poac_mincho2";
                lcSql += " ,b.product";
                lcSql += " ,b.slidingscale";
                lcSql += " ,b.noofshares";
                lcSql += " ,b.quantity";
                lcSql += " ,b.cho as cho2";
                lcSql += " ,b.poac_chofrom as poac_chofrom2";
                lcSql += " ,b.buysell1";
                lcSql += " ,b.poac_choto as poac_choto2";
                lcSql += " ,b.poac_divideby as poac_divideby2";
                lcSql += " ,b.datatype";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.orderno";
                lcSql += " ,b.channel";
                lcSql += " ,b.buysell1";
                lcSql += " ,b.spanrate as spanrate2";
                lcSql += " ,b.niftydefault as niftydefault2";
                lcSql += " ,b.positioncode as positioncode2";
                lcSql += " ,b.defunits as defunits2";
                lcSql += " ,b.optiontype as optiontype2";
                lcSql += " ,b.datatype";
                lcSql += " ,b.poacfixedamt as poacfixedamt2";
                lcSql += " ,b.minseperate as minseperate2";
                lcSql += " ,b.poac_chofix as poac_chofix2";
                lcSql += " ,b.dividend as dividend2";
                lcSql += " ,b.dividendperiod as dividendperiod2";
                lcSql += " ,b.exercise as exercise2";
                lcSql += " ,b.orderno";
                lcSql += " ,b.tender as tender2";
                lcSql += " ,b.product";
                lcSql += " ,b.buycode1";
                lcSql += " ,b.exchangecode";
                lcSql += " ,b.firm1";
                lcSql += " ,b.suspenqty as suspenqty2";
                lcSql += " ,b.acno1";
                lcSql += " ,b.channel";
                lcSql += " ,b.symbol";
                lcSql += " ,b.exclude as exclude2";
                lcSql += " ,b.oiposition as oiposition2";
                lcSql += " ,b.oiunits as oiunits2";
                lcSql += " ,b.product";
                lcSql += " ,b.buycode1";
                lcSql += " ,b.exchangecode";
                lcSql += " ,b.contractvalue as contractvalue2";
                lcSql += " ,b.markettype as markettype2";
                lcSql += " ,b.acno1";
                lcSql += " ,b.channel";
                lcSql += " ,b.symbol";
                lcSql += " ,b.contractvaluespan as contractvaluespan2";
                lcSql += " ,b.product";
                lcSql += " ,b.buycode1";
                lcSql += " ,b.exchangecode";
                lcSql += " ,b.firm1";
                // ignorecusa is 1 when the row's ignorecusa equals tnIgnorecusaaccount and 0
                // otherwise. With tnIgnorecusaaccount 1, a row holding 1 gets 1 and a row holding
                // 0 gets 0. The integer is written into the SQL text directly.
                lcSql = lcSql + " ,Case When b.ignorecusa = " + tnIgnorecusaaccount + " Then 1 Else 0 End as ignorecusa";
                lcSql += " ,b.acno1";
                lcSql += " ,b.channel";
                lcSql += " ,b.symbol";
                lcSql += " ,b.firmseg as firmseg2";
                lcSql += " ,b.netmargincalc as netmargincalc2";
                lcSql += " ,b.isitem as isitem2";
                lcSql += " ,b.pooltype as pooltype2";
                lcSql += " ,b.poasettletype as poasettletype2";
                lcSql += " ,b.cpm as cpm2";
                lcSql += " ,b.dpm as dpm2";
                lcSql += " ,b.xpm as xpm2";
                lcSql += " ,b.isallowedcspc as isallowedcspc2";
                lcSql += " ,b.iscombicode as iscombicode2";
                lcSql += " ,b.isspread as isspread2";
                lcSql += " ,b.issuspended as issuspended2";
                lcSql += " ,a.def as niftydefault";
                lcSql += " ,b.noofcontracts as noofcontracts2";
                lcSql += " ,b.pooltypeocx as pooltypeocx2";
                lcSql += " ,a.optiontype";
                lcSql += " ,b.bankname as bankname2";
                lcSql += " ,b.brokername as brokername2";
                lcSql += " ,b.clientmessage as clientmessage2";
                lcSql += " ,b.brokername1 as brokername12";
                lcSql += " ,b.buycode as buycode2";
                lcSql += " ,b.positionnetting as positionnetting2";
                lcSql += " ,b.soldoption as soldoption2";
                // lots keeps only rows inside the pm.branch fragment (lcTable5) whose firm,
                // account and buycode parts are all present, that belong to the client, and whose
                // product is not hidden.
                lcSql = lcSql + " from productm b where 1 = 1 " + lcTable5 + " and b.firm1 is not null";
                lcSql += " and b.acno1 is not null";
                lcSql += " and b.buycode1 is not null";
                lcSql = lcSql + " and b.clientcode = '" + tcClientcode + "'";
                lcSql += " and b.hiddenprod != 'T'";
                lcSql += " )";
                lcSql += " Select a.*";
                lcSql += " and a.marketactive = 'T'";

                if (tnProductgroup == 1)
                {
                    lcSql += " and a.exchangecode = '0'";
                }

                lcSql += " from lots a";
                // lots rows other than rights 99 are matched to PRODUCTMST on client code and data
                // source, against product rows with rights 1 that are not hidden.
                lcSql += " where a.rights <> 99";
                lcSql += " and a.buybrokercode = pm.buycode";
                lcSql += " Left Join USERCONTROL.PRODUCTMST pm";
                lcSql += " on a.clientcode = pm.clientcode";
                lcSql += " and a.datasource = pm.datasource";
                lcSql += " Where";
                lcSql += " pm.rights = 1";
                lcSql += " and pm.hiddenprod != 'T' Union";
                // Each following Union branch reads PRODUCTMST directly for one more way a product
                // can reach the client. Columns are renamed to line up with the subquery rows:
                // getdaysfrom becomes settlementdays, buybrokercode becomes buycode1, firm becomes
                // firm1, and clientcode becomes acno1.
                lcSql += " Select a.rights";
                lcSql += " ,'-/'||Case When a.mem ='S' THEN '' ELSE 'F-' END as segment1";
                lcSql += " ,a.product";
                lcSql += " ,a.productname as productname1";
                lcSql += " ,a.channel";
                lcSql += " ,a.symbol";
                lcSql += " ,a.datatype";
                lcSql += " ,a.getdaysfrom as settlementdays";

                if (tnProductgroup == 1)
                {
                    lcSql += " ,a.exchangecode as exchangesegment";
                }

                lcSql += " ,a.orderno";
                lcSql += " ,a.exchangecode";
                lcSql += " ,a.buybrokercode as buycode1";
                lcSql += " ,a.firm as firm1";
                lcSql += " ,a.clientcode as acno1";
                lcSql += " ,a.sliding_scale as slidingscale";
                lcSql += " ,a.noofshares";
                lcSql += " ,a.quantity";
                lcSql += " ,a.percent";
                lcSql += " ,a.minlot as minlot";
                lcSql += " ,a.mim as minmi1";
                lcSql += " ,a.minfull";
                lcSql += " ,a.ful";
                lcSql += " ,a.poac_maxcho";
                lcSql += " ,a.poac_mincho";
                lcSql += " ,a.cho";
                lcSql += " ,a.poac_chofrom";
                lcSql += " ,a.poac_choto";
                lcSql += " ,a.poac_divideby";
                lcSql += " ,0 as spanrate";
                lcSql += " ,a.def as niftydefault";
                lcSql += " ,a.positioncode";
                lcSql += " ,a.defunits";
                lcSql += " ,a.optiontype";
                lcSql += " ,a.poac_fixedamt as poacfixedamt";
                lcSql += " ,a.minseperate";
                lcSql += " ,a.dividend";
                lcSql += " ,a.dividendperiod";
                lcSql += " ,a.exercise";
                lcSql += " ,a.tender";
                // Takes products with an effective date on or before tdPoadate, held under the
                // client code, inside the a.firm fragment (lcTable6), and not suspended.
                lcSql = lcSql + " from USERCONTROL.PRODUCTMST a where a.effectivedate <= '" + tdPoadate.ToString("dd/MM/yyyy") + "'";
                lcSql = lcSql + " and a.clientcode = '" + tcClientcode + "'";
                lcSql = lcSql + " " + lcTable6 + " ";
                lcSql += " and a.issuspended = 'N'";
                lcSql += " )";
                lcSql += " Union";
                // Each rights value from 2 to 5 pairs a CLIENTMARKETRIGHT lookup with the product
                // rows of that rights value. The lookup matches on product, buybrokercode, client
                // code and data source, with marketactive T.
                lcSql += " Select a.rights from USERCONTROL.CLIENTMARKETRIGHT a";

                if (tnProductgroup == 1)
                {
                    lcSql += " and a.exchangecode = pm.exchangecode and a.product_group = 1";
                }

                lcSql += " and a.marketactive = 'T'";
                lcSql += " and a.product = pm.product";
                lcSql += " and a.buybrokercode = pm.buycode";
                lcSql += " Inner Join USERCONTROL.CLIENTMARKETRIGHT a";
                lcSql += " on a.clientcode = pm.clientcode";
                lcSql += " and a.datasource = pm.datasource";
                lcSql += " Where";
                lcSql += " pm.rights = 2";
                lcSql += " and pm.hiddenprod != 'T' Union All";
                lcSql += " Select a.rights";
                lcSql += " ,'-/'||Case When a.mem ='S' THEN '' ELSE 'F-' END as segment1";
                lcSql += " ,a.product";
                lcSql += " ,a.productname as productname1";
                lcSql += " ,a.channel";
                lcSql += " ,a.symbol";
                lcSql += " ,a.datatype";
                lcSql += " ,a.getdaysfrom as settlementdays";

                if (tnProductgroup == 1)
                {
                    lcSql += " ,a.exchangecode as exchangecode1";
                }

                lcSql += " ,a.orderno";
                lcSql += " ,a.exchangecode";
                lcSql += " ,a.buybrokercode as buycode1";
                lcSql += " ,a.firm as firm1";
                lcSql += " ,a.clientcode as acno1";
                lcSql += " ,a.sliding_scale as slidingscale";
                lcSql += " ,a.noofshares";
                lcSql += " ,a.quantity";
                lcSql += " ,a.percent";
                lcSql += " ,a.minlot as minlot1";
                lcSql += " ,a.mim as minmi";
                lcSql += " ,a.minfull";
                lcSql += " ,a.ful";
                lcSql += " ,a.poac_maxcho";
                lcSql += " ,a.poac_mincho";
                lcSql += " ,a.cho";
                lcSql += " ,a.poac_chofrom as poac_chofrom1";
                lcSql += " ,a.poac_choto";
                lcSql += " ,a.poac_divideby as poac_divideby1";
                lcSql += " ,0 as spanrate1";
                lcSql += " ,a.def as niftydefault";
                lcSql += " ,a.positioncode as positioncode1";
                lcSql += " ,a.defunits as defunits1";
                lcSql += " ,a.optiontype";
                lcSql += " ,a.poac_fixedamt as poacfixedamt1";
                lcSql += " ,a.minseperate as minseperate1";
                lcSql += " ,a.dividend";
                lcSql += " ,a.dividendperiod as dividendperiod1";
                lcSql += " ,a.exercise";
                lcSql += " ,a.tender as tender1";
                // The rights 2 route uses relationcode. It keeps products that started on or
                // before tdPoadate and are related to the client, inside the a.branch fragment
                // (lcTable7).
                lcSql = lcSql + " from USERCONTROL.PRODUCTMST a where a.startdate <= '" + tdPoadate.ToString("dd/MM/yyyy") + "'";
                lcSql = lcSql + " and a.relationcode = '" + tcClientcode + "'";
                lcSql = lcSql + " " + lcTable7 + " ";
                lcSql += " )";
                lcSql += " Union";
                lcSql += " Select a.rights from USERCONTROL.CLIENTMARKETRIGHT b";

                if (tnProductgroup == 1)
                {
                    lcSql += " and b.exchangecode = pm.exchangecode";
                }

                lcSql += " and a.marketactive = 'T'";
                lcSql += " and a.product = pm.product";
                lcSql += " and a.buybrokercode = pm.buycode";
                lcSql += " Inner Join USERCONTROL.CLIENTMARKETRIGHT a";
                lcSql += " on a.clientcode = pm.clientcode";
                lcSql += " and a.datasource = pm.datasource";
                lcSql += " Where";
                lcSql += " pm.rights = 3";
                lcSql += " and pm.hiddenprod != 'T' Union Select";
                lcSql += " Select a.rights";
                lcSql += " ,'-/'||Case When a.mem ='S' THEN '' ELSE 'F-' END as segment1";
                lcSql += " ,a.product";
                lcSql += " ,a.productname as productname1";
                lcSql += " ,a.channel";
                lcSql += " ,a.symbol";
                lcSql += " ,a.datatype";
                lcSql += " ,a.getdaysfrom as settlementdays";

                if (tnProductgroup == 1)
                {
                    lcSql += " ,a.exchangecode as exchangecode3";
                }

                lcSql += " ,a.orderno";
                lcSql += " ,a.exchangecode";
                lcSql += " ,a.buybrokercode as buycode1";
                lcSql += " ,a.firm as firm1";
                lcSql += " ,a.clientcode as acno1";
                lcSql += " ,a.sliding_scale as slidingscale";
                lcSql += " ,a.noofshares";
                lcSql += " ,a.quantity";
                lcSql += " ,a.percent";
                lcSql += " ,a.ful";
                lcSql += " ,a.minlot as minlot3";
                lcSql += " ,a.mim as minmi";
                lcSql += " ,a.minfull";
                lcSql += " ,a.poac_maxcho";
                lcSql += " ,a.poac_mincho";
                lcSql += " ,a.cho";
                lcSql += " ,a.poac_chofrom as poac_chofrom3";
                lcSql += " ,a.poac_choto";
                lcSql += " ,a.poac_divideby as poac_divideby3";
                lcSql += " ,0 as spanrate3";
                lcSql += " ,a.def as niftydefault";
                lcSql += " ,a.positioncode as positioncode3";
                lcSql += " ,a.defunits as defunits3";
                lcSql += " ,a.optiontype";
                lcSql += " ,a.poac_fixedamt as poacfixedamt3";
                lcSql += " ,a.minseperate as minseperate3";
                lcSql += " ,a.dividend";
                lcSql += " ,a.dividendperiod as dividendperiod3";
                lcSql += " ,a.exercise";
                lcSql += " ,a.tender as tender3";
                // The rights 3 route uses parentcode and keeps products whose end date is on or
                // after tdPoadate. The a.firm fragment is reused with its alias switched, so " and
                // a.firm in ('F01')" becomes " and b.firm in ('F01')".
                lcSql = lcSql + " from USERCONTROL.PRODUCTMST a where a.enddate >= '" + tdPoadate.ToString("dd/MM/yyyy") + "'";
                lcSql = lcSql + " and a.parentcode = '" + tcClientcode + "'";
                lcSql = lcSql + " " + lcTable6.Replace("a.firm", "b.firm") + " ";
                lcSql += " and b.issuspended = 'N'";
                lcSql += " )";
                lcSql += " Union";
                lcSql += " Select a.rights from USERCONTROL.CLIENTMARKETRIGHT c";

                if (tnProductgroup == 1)
                {
                    lcSql += " and c.exchangecode = pm.exchangecode";
                }

                lcSql += " and a.marketactive = 'T'";
                lcSql += " and a.product = pm.product";
                lcSql += " and a.buybrokercode = pm.buycode";
                lcSql += " Inner Join USERCONTROL.CLIENTMARKETRIGHT a";
                lcSql += " on a.clientcode = pm.clientcode";
                lcSql += " and a.datasource = pm.datasource";
                lcSql += " Where";
                lcSql += " pm.rights = 4";
                lcSql += " and pm.hiddenprod != 'T' Union All Select";
                lcSql += " Select a.rights";
                lcSql += " ,'-/'||Case When a.mem ='S' THEN '' ELSE 'F-' END as segment1";
                lcSql += " ,a.product";
                lcSql += " ,a.productname as productname1";
                lcSql += " ,a.channel";
                lcSql += " ,a.symbol";
                lcSql += " ,a.datatype";
                lcSql += " ,a.getdaysfrom as settlementdays";

                if (tnProductgroup == 1)
                {
                    lcSql += " and a.exchangecode = pm.exchangecode";
                }

                lcSql += " ,a.orderno";
                lcSql += " ,a.exchangecode";
                lcSql += " ,a.buybrokercode as buycode1";
                lcSql += " ,a.firm as firm1";
                lcSql += " ,a.clientcode as acno1";
                lcSql += " ,a.sliding_scale as slidingscale";
                lcSql += " ,a.noofshares";
                lcSql += " ,a.quantity";
                lcSql += " ,a.percent";
                lcSql += " ,a.minlot as minlot4";
                lcSql += " ,a.mim as minmi";
                lcSql += " ,a.minfull";
                lcSql += " ,a.ful";
                lcSql += " ,a.poac_maxcho";
                lcSql += " ,a.poac_mincho";
                lcSql += " ,a.cho";
                lcSql += " ,a.poac_chofrom as poac_chofrom4";
                lcSql += " ,pm.minseperate";
                lcSql += " ,a.poac_choto as poac_choto4";
                lcSql += " ,a.poac_divideby as poac_divideby4";
                lcSql += " ,a.def as niftydefault";
                lcSql += " ,a.positioncode as positioncode4";
                lcSql += " ,a.defunits as defunits4";
                lcSql += " ,a.optiontype";
                lcSql += " ,a.poac_fixedamt as poacfixedamt4";
                lcSql += " ,a.poac_chofix as poac_chofix4";
                lcSql += " ,a.dividend";
                lcSql += " ,a.dividendperiod as dividendperiod4";
                lcSql += " ,a.exercise";
                lcSql += " ,a.tender as tender4";
                // The rights 4 route uses firmclient and keeps products processed on or before
                // tdPoadate, inside lcTable9, excluding items.
                lcSql = lcSql + " from USERCONTROL.PRODUCTMST a where a.processdate <= '" + tdPoadate.ToString("dd/MM/yyyy") + "'";
                lcSql = lcSql + " and a.firmclient = '" + tcClientcode + "'";
                lcSql = lcSql + " " + lcTable9 + " ";
                lcSql += " and a.isitem = 'N'";
                lcSql += " )";
                lcSql += " Union";
                lcSql += " Select a.rights from USERCONTROL.CLIENTMARKETRIGHT d";
                lcSql += " and a.marketactive = 'T'";
                lcSql += " and a.product = pm.product";
                lcSql += " and a.buybrokercode = pm.buycode";
                lcSql += " Inner Join USERCONTROL.CLIENTMARKETRIGHT a";
                lcSql += " on a.clientcode = pm.clientcode";
                lcSql += " and a.datasource = pm.datasource";
                lcSql += " Where";
                lcSql += " pm.rights = 5";
                lcSql += " and pm.hiddenprod != 'T' Union Select Distinct";
                // The rights 5 route uses Distinct. It also exposes the fixed-width segments of
                // buycode and positioncode (characters 1 to 7, 8 to 19 and 20 to 31) as separate
                // columns.
                lcSql += " Select Distinct a.rights";
                lcSql += " ,a.buycode";
                lcSql += " ,a.positionnetting as positionnetting5";
                lcSql += " ,a.brokername1 as brokername15";
                lcSql += " ,a.soldoption as soldoption5";
                lcSql += " Select a.rights";
                lcSql += " ,'-/'||Case When a.mem ='S' THEN '' ELSE 'F-' END as segment1";
                lcSql += " ,a.product";
                lcSql += " ,a.productname as productname1";
                lcSql += " ,a.channel";
                lcSql += " ,a.productname";
                lcSql += " ,a.datatype";
                lcSql += " ,a.getdaysfrom as settlementdays";

                if (tnProductgroup == 1)
                {
                    lcSql += " and a.exchangecode = pm.exchangecode";
                }

                lcSql += " ,a.orderno";
                lcSql += " ,a.exchangecode";
                lcSql += " ,a.buycode1";
                lcSql += " ,a.firm as firm1";
                lcSql += " ,a.clientcode as acno1";
                lcSql += " ,a.buybrokercode";
                lcSql += " ,SUBSTR(a.buycode, 1, 7)";
                lcSql += " ,SUBSTR(a.buycode, 8, 12)";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.datatype";
                lcSql += " ,SUBSTR(a.buycode, 20, 12)";
                lcSql += " ,a.positionnetting as positionnetting1";
                lcSql += " ,a.positionnetting";
                lcSql += " ,SUBSTR(a.buycode, 8, 12)";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.datatype";
                lcSql += " ,SUBSTR(a.buycode, 20, 12)";
                lcSql += " ,SUBSTR(a.positioncode, 1, 7)";
                lcSql += " ,a.buycode";
                lcSql += " ,a.positioncode";
                lcSql += " ,a.sliding_scale";
                lcSql += " ,a.noofshares";
                lcSql += " ,a.buybrokercode";
                lcSql += " ,SUBSTR(a.buycode, 1, 7)";
                lcSql += " ,SUBSTR(a.positioncode, 8, 12)";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.datatype";
                lcSql += " ,SUBSTR(a.positioncode, 20, 12)";
                lcSql += " ,a.positioncode as positioncode5";
                lcSql += " ,a.positionnetting";
                lcSql += " ,SUBSTR(a.positioncode, 8, 12)";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.datatype";
                lcSql += " ,SUBSTR(a.positioncode, 20, 12)";
                lcSql += " ,SUBSTR(a.positioncode, 1, 7)";
                lcSql += " ,a.buycode";
                lcSql += " ,a.positioncode";
                lcSql += " ,a.quantity as quantity5";
                lcSql += " ,a.percent";
                lcSql += " ,a.minlot";
                lcSql += " ,a.mim as minmi";
                lcSql += " ,a.minfull as minfull5";
                lcSql += " ,a.ful";
                lcSql += " ,a.poac_maxcho";
                lcSql += " ,a.poac_mincho";
                lcSql += " ,a.cho as cho5";
                lcSql += " ,a.poac_chofrom as poac_chofrom5";
                lcSql += " ,pm.minseperate";
                lcSql += " ,a.poac_choto as poac_choto5";
                lcSql += " ,a.poac_divideby as poac_divideby5";
                lcSql += " ,a.def as niftydefault";
                lcSql += " ,a.defunits as defunits5";
                lcSql += " ,a.optiontype as optiontype5";
                lcSql += " ,a.poac_fixedamt as poacfixedamt5";
                lcSql += " ,a.poac_chofix as poac_chofix5";
                lcSql += " ,b.channel";
                lcSql += " ,a.dividend as dividend5";
                lcSql += " ,a.dividendperiod as dividendperiod5";
                lcSql += " ,a.optiontype";
                lcSql += " ,a.exercise as exercise5";
                lcSql += " ,a.optiontype as optiontype5";
                lcSql += " ,a.poac_fixedamt as poacfixedamt5";
                lcSql += " ,a.poac_chofix as poac_chofix5";
                lcSql += " ,b.channel";
                lcSql += " ,a.dividend as dividend5";
                lcSql += " ,a.tender as tender5";
                lcSql += " ,a.exercise";
                lcSql += " ,a.suspenqty as suspenqty5";
                lcSql += " ,a.dividend";
                lcSql += " ,a.exclude as exclude5";
                // Rights 5 rows need both clientcode and relationcode equal to the client. The
                // firm fragment here is matched against a.firmname instead of a.firm.
                lcSql = lcSql + " from USERCONTROL.PRODUCTMST a where 1 = 1" + lcTable10;
                lcSql = lcSql + " and a.clientcode = '" + tcClientcode + "' and a.relationcode = '" + tcClientcode + "')";
                lcSql += " )";
                // This block joins PRODUCTMST to PRODMST on product, limited to non-hidden
                // products. It then joins CLIENTMARKETRIGHT on product and buybrokercode, and
                // clients with status Active on client code, data source and firm.
                lcSql += " from USERCONTROL.PRODUCTMST a";
                lcSql += " Inner Join USERCONTROL.PRODMST pm";
                lcSql += " on pm.product = a.product";
                lcSql += " and pm.hiddenprod != 'T'";
                lcSql += " Inner Join USERCONTROL.CLIENTMARKETRIGHT c";
                lcSql += " on c.product = a.product";
                lcSql += " and c.buybrokercode = a.buybrokercode";
                lcSql += " Inner Join systemfunctions.client cl";
                lcSql += " and a.product = pm.product";
                lcSql += " on cl.clientcode = c.clientcode";
                lcSql += " and cl.status = 'Active'";
                lcSql += " on a.clientcode = pm.clientcode";
                lcSql += " and a.datasource = pm.datasource";
                lcSql += " on";
                lcSql += " a.clientcode = cl.clientcode";
                lcSql += " and a.datasource = cl.datasource";
                lcSql += " and a.firm = cl.firm";
                lcSql += " and a.marketactive = 'T'";
                // Only rows inside lcTable11 for the market date tdMarketdate are kept.
                lcSql = lcSql + " Where 1 = 1" + lcTable11 + " ";
                lcSql = lcSql + " and a.marketdate = '" + tdMarketdate.ToString("dd/MM/yyyy") + "'";
                lcSql += " Union All";
                // A Union All branch adds a relation name from linkaddons.linkcodes. It uses rows
                // with linkcode LINK and param1 PRODUCT, for this client, within the pm.firm
                // fragment.
                lcSql += " Select Distinct b.rights";
                lcSql += " on";
                lcSql += " ,la.name as relationname";
                lcSql += " ,b.firm1 as clientname";
                lcSql += " from systemfunctions.client cl";
                lcSql += " ,linkaddons.linkcodes la";
                lcSql += " where la.linkcode = 'LINK'";
                // If the fragment were blank, a neutral "and 1 = 1" would stand in, so the next
                // "and" clause still follows a complete condition.
                lcSql = lcSql + lcNFselectfield7 + (lcNFselectfield7.Trim() == string.Empty ? " and 1 = 1" : " ");
                lcSql = lcSql + " and cl.clientcode = '" + tcClientcode + "' and la.param1 = 'PRODUCT'";
                lcSql += " )";
                // ageing regroups productm rows and splits noofshares by age against tnAboveage.
                // With tnAboveage 30, a row with ageing 45 falls in the above-age expression, and
                // a row with ageing 30 or less falls in agedshares.
                lcSql += " , ageing as (";
                lcSql += " Select b.product";
                lcSql += " ,b.firm1";
                lcSql += " ,b.acno1";
                lcSql += " ,b.buycode1";
                lcSql += " ,b.exchangecode";

                if (tnProductgroup == 1)
                {
                    lcSql += " and b.exchangecode = pm.exchangecode";
                }

                lcSql += " ,b.ageing";
                lcSql += " ,b.rights";
                lcSql += " ,b.securityid";
                lcSql += " from USERCONTROL.PRODUCTMST a";
                lcSql += " ,b.channel as channel1";
                lcSql += " ,b.symbol as symbol1";
                lcSql += " ,b.cpm";
                lcSql += " ,b.dpm";
                lcSql += " ,b.xpm";
                lcSql += " ,b.issuspended";
                lcSql += " ,b.minlot";
                lcSql += " ,b.minmi";
                // tnAboveage is written into the SQL with its default string conversion, so a
                // whole value such as 30 appears as 30. Each row gives its noofshares to exactly
                // one of the two CASE expressions and 0 to the other.
                lcSql = lcSql + " ,Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " ,b.segment1";
                lcSql += " ,b.productname";
                lcSql += " ,b.defunits";
                lcSql += " ,b.optiontype";
                lcSql += " ,b.settlementdays";
                lcSql += " ,b.orderno";
                lcSql += " ,b.buysell1";
                lcSql += " ,b.datatype";
                lcSql += " ,b.minlot";
                lcSql += " ,b.minmi";
                lcSql += " ,b.minfull";
                lcSql += " ,b.slidingscale";
                lcSql += " ,b.quantity";
                lcSql += " ,b.ful";
                lcSql += " ,b.poac_maxcho";
                lcSql += " ,b.poac_mincho";
                lcSql += " ,b.cho";
                lcSql += " ,b.poac_chofrom";
                lcSql += " ,b.poac_choto";
                lcSql += " ,b.poac_divideby";
                lcSql += " ,a.symbol";
                lcSql += " ,b.spanrate";
                // Sum totals each side of the threshold. Rows aged 10 with 100 shares and aged 45
                // with 40 shares give 40 above a threshold of 30 and 100 for agedshares.
                lcSql = lcSql + " ,Sum(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Sum(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " ,b.percent";
                lcSql += " ,b.poacfixedamt";
                lcSql += " ,b.minseperate";
                lcSql += " ,b.poac_chofix";
                lcSql += " ,b.dividend";
                lcSql += " ,b.positioncode";
                lcSql += " ,b.spanrate";
                lcSql += " ,b.dividendperiod";
                lcSql += " ,b.exercise";
                lcSql += " ,b.clientmessage";
                lcSql += " ,b.tender";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.isallowedcspc";
                lcSql += " ,b.iscombicode";
                lcSql += " ,b.isspread";
                lcSql += " ,a.productname";
                lcSql += " ,b.symbol";
                lcSql = lcSql + " ,Count(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Count(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " ,b.suspenqty";
                lcSql += " ,b.exclude";
                lcSql += " ,b.oiposition";
                lcSql += " ,b.oiunits";
                lcSql += " ,b.contractvalue";
                lcSql += " ,b.markettype";
                lcSql += " ,b.contractvaluespan";
                lcSql += " ,b.channel";
                lcSql += " ,b.symbol";
                lcSql += " ,b.firmseg";
                lcSql += " ,b.bankname";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.netmargincalc";
                lcSql += " ,b.relationname";
                lcSql += " ,b.relationcode";
                lcSql += " ,b.oldfirm";
                lcSql += " ,b.firmname";
                lcSql += " ,b.branchcode";
                lcSql += " ,b.branchname";
                lcSql += " ,b.clientname";
                lcSql += " ,b.clientgroup";
                lcSql += " ,b.clientcategory";
                lcSql += " ,b.bankname1";
                lcSql += " ,b.dealercode";
                lcSql += " ,b.brokername2";
                lcSql += " ,b.dealername";
                lcSql += " ,b.relationname";
                lcSql += " ,b.relationtype";
                lcSql += " ,b.relationgroup";
                lcSql += " ,b.relationcategory";
                lcSql += " ,b.regioncode";
                lcSql += " ,b.regionname";
                lcSql += " ,b.zonecode";
                lcSql += " ,b.clientname";
                lcSql += " ,b.zonename";
                lcSql += " ,b.statecode";
                lcSql += " ,b.bankname1";
                lcSql += " ,b.positioncode";
                lcSql += " ,b.brokername2";
                lcSql += " ,b.statename";
                lcSql += " ,b.citycode";
                lcSql += " ,b.ful";
                lcSql += " ,b.poac_maxcho";
                lcSql += " ,b.poac_mincho";
                lcSql += " ,b.cho";
                lcSql += " ,b.poac_chofrom";
                lcSql += " ,b.poac_choto";
                lcSql += " ,b.cityname";
                lcSql += " ,a.symbol";
                lcSql += " ,b.niftydefault";
                lcSql = lcSql + " ,Sum(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                // Max and Min take the largest or smallest value per row, and rows on the other
                // side of the threshold count as 0. In the same example, Max on the aged side
                // gives 100 and Min gives 0.
                lcSql = lcSql + " ,Max(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " from productm b";
                lcSql += " ,b.brokername1";
                lcSql += " ,b.t2mapacno as t2mapacno1";
                lcSql += " ,b.attachment";
                lcSql += " ,b.actualunits";
                lcSql += " ,b.averagepon";
                lcSql += " Union";
                lcSql += " Select";
                lcSql += " b.amountpon as amountpon1";
                lcSql += " ,b.bankname";
                lcSql += " ,b.clientmessage";
                lcSql += " ,b.soldpremium";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.dpm";
                lcSql += " ,b.xpm";
                lcSql += " ,b.isspread";
                lcSql += " ,a.productname";
                lcSql += " ,b.symbol";
                lcSql = lcSql + " ,Count(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                // This pair names its at-or-below-threshold column unagedshares instead of
                // agedshares.
                lcSql = lcSql + " ,Min(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as unagedshares";
                lcSql += " from productm b1";
                lcSql += " ,b.brokername1";
                lcSql += " ,b.buycode";
                lcSql += " ,b.positionnetting";
                lcSql += " ,b.soldoption";
                lcSql += " ,b.soldkerb";
                lcSql += " ,b.region";
                lcSql += " ,b.net";
                // The further Union Select branches bring more productm columns into the ageing
                // set: brokers, t2map codes, maturity, attachment and contract fields.
                lcSql += " Union";
                lcSql += " Select";
                lcSql += " b.amountpon";
                lcSql += " ,b.brokername";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.firm2";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.dpm";
                lcSql += " ,b.xpm";
                lcSql += " ,b.poac_divideby";
                lcSql += " ,a.productname";
                lcSql += " ,b.niftydefault";
                lcSql = lcSql + " ,Sum(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Max(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " from productm b";
                lcSql += " ,b.t2mappice";
                lcSql += " ,b.t2mapbrokercode";
                lcSql += " ,b.t2mapfirm";
                lcSql += " ,b.t2mapacno";
                lcSql += " ,b.attachment";
                lcSql += " ,b.actualunits";
                lcSql += " ,b.parentproduct";
                lcSql += " ,b.isavailable";
                lcSql += " ,b.maturityinweeks";
                lcSql += " Union";
                lcSql += " Select";
                lcSql += " b.delright";
                lcSql += " ,b.noofcontracts";
                lcSql += " ,b.rights1";
                lcSql += " ,b.product1";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.isallowedcspc";
                lcSql += " ,b.iscombicode";
                lcSql += " ,b.isspread";
                lcSql += " ,a.productname";
                lcSql += " ,b.symbol";
                lcSql = lcSql + " ,Count(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Min(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " from productm b1";
                lcSql += " ,b.t2mappice";
                lcSql += " ,b.t2mapbrokercode";
                lcSql += " ,b.t2mapfirm";
                lcSql += " ,b.t2mapacno";
                lcSql += " ,b.positionnetting";
                lcSql += " ,b.soldoption";
                lcSql += " ,b.soldkerb";
                lcSql += " ,b.maturityinmonths";
                lcSql += " ,b.info_mem";
                lcSql += " ,b.soldkerb";
                lcSql += " ,b.divisionpermitted";
                lcSql += " ,b.manuallyadded";
                lcSql += " Union";
                lcSql += " Select";
                lcSql += " b.delobligation";
                lcSql += " ,b.noofcontracts";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.rightsall";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.isallowedcspc";
                lcSql += " ,b.iscombicode";
                lcSql += " ,b.issuspended";
                lcSql += " ,a.productname";
                lcSql += " ,b.minmi";
                lcSql = lcSql + " ,Count(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Count(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " ,b.spanscenario";
                lcSql += " ,b.noofcontracts";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.iscalendarspread";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.dpm";
                lcSql += " ,b.xpm";
                lcSql += " ,b.isspread";
                lcSql += " ,a.productname";
                lcSql += " ,b.symbol";
                lcSql = lcSql + " ,Count(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Min(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                // percentvalue and angledetail have the same names as the columns of the Angles
                // query run after the main one.
                lcSql += " ,b.percentvalue";
                lcSql += " ,b.angledetail";
                lcSql += " ,b.noofcontracts";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.long";
                lcSql += " ,b.isitem";
                lcSql += " ,b.oiqty";
                lcSql += " ,b.color";
                lcSql += " ,b.maincategory";
                lcSql += " ,b.processdate";
                lcSql += " ,b.securityid";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.effectivedate";
                lcSql += " ,b.isitem";
                lcSql += " ,b.numberoflots";
                lcSql += " ,b.rankno";
                lcSql += " ,b.maincategory";
                lcSql += " ,b.rowno";
                lcSql += " ,b.securityid";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.tagname";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.dpm";
                lcSql += " ,b.xpm";
                lcSql += " ,b.isspread";
                lcSql += " ,a.productname";
                lcSql += " ,b.symbol";
                lcSql = lcSql + " ,Count(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Min(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as unagedshares";
                lcSql += " from productm b1";
                lcSql += " ,b.brokername1";
                lcSql += " ,b.buycode";
                lcSql += " ,b.positionnetting";
                lcSql += " ,b.temptype";
                lcSql += " ,b.hiddenprod";
                lcSql += " ,b.averagepon";
                lcSql += " Union";
                lcSql += " Select";
                lcSql += " b.amountpon";
                lcSql += " ,b.brokername";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.mem";
                lcSql += " ,b.isitem";
                lcSql += " ,b.pooltype";
                lcSql += " ,b.poasettletype";
                lcSql += " ,b.cpm";
                lcSql += " ,b.isallowedcspc";
                lcSql += " ,b.iscombicode";
                lcSql += " ,b.isspread";
                lcSql += " ,a.productname";
                lcSql += " ,b.symbol";
                lcSql = lcSql + " ,Count(Case When b.ageing > " + tnAboveage + " Then b.noofshares Else 0 End";
                lcSql = lcSql + " ,Min(Case When b.ageing <= " + tnAboveage + " Then b.noofshares Else 0 End as agedshares";
                lcSql += " from productm b1";
                lcSql += " ,b.t2mappice";
                lcSql += " ,b.t2mapbrokercode";
                lcSql += " ,b.t2mapfirm";
                lcSql += " ,b.t2mapacno";
                lcSql += " ,b.positionnetting";
                lcSql += " ,b.temptype";
                lcSql += " ,b.subcategory";
                lcSql += " ,b.maturityinmonths";
                lcSql += " ,b.futureindicator";
                lcSql += " ,b.subcategory";
                lcSql += " ,b.maturityinweeks";
                lcSql += " Union";
                lcSql += " Select";
                lcSql += " b.delobligation";
                lcSql += " ,b.noofcontracts";
                lcSql += " ,b.pooltypeocx";
                lcSql += " ,b.option_type";
                lcSql += " ,b.future_indicator";
                lcSql += " ,b.getdaysfrom";
                lcSql += " ,b.firmm_bi_1";
                lcSql += " ,b.buysell";
                lcSql += " ,b.charges";
                lcSql += " ,b.sliding_scale";
                lcSql += " ,b.clientcode";
                lcSql += " ,b.product_group";
                lcSql += " )";
                lcSql += " ,b.couponrate";
                // The final select keeps each lots row once and adds b.ageing. Under product group
                // 1 it also adds the ageing exchange code as exchangegroup.
                lcSql += " Select Distinct a.*, b.ageing";

                if (tnProductgroup == 1)
                {
                    lcSql += " , b.exchangecode as exchangegroup";
                }

                lcSql += " from lots a";
                // The left outer join keeps lots rows that have no ageing match, leaving their
                // ageing columns null. A match needs product, firm1 and acno1 all equal.
                lcSql += " left outer join ageing b";
                lcSql += " ,b.couponrate as couponrate1";
                lcSql += " on b.product = a.product";
                lcSql += " and b.firm1 = a.firm1";
                lcSql += " and b.acno1 = a.acno1";
                lcSql += " from USERCONTROL.PRODUCTMST a";
                // Reads b columns such as isinnumber, settlementbenchmarkdays, instrument and debt
                // types, issue and maturity dates, facevalue, yieldvalue, ratingvalue and the
                // issuer fields.
                lcSql += " ,b.isinnumber";
                lcSql += " ,b.settlementbenchmarkdays";
                lcSql += " ,b.marketsegment";
                lcSql += " ,b.instrumenttype";
                lcSql += " ,b.defunits";
                lcSql += " ,b.optiontype";
                lcSql += " ,b.debtinstrumenttype";
                lcSql += " ,b.issuedate";
                lcSql += " ,b.gsecmaturitytype";
                lcSql += " ,b.exposuremargin";
                lcSql += " ,b.minlot";
                lcSql += " ,b.minmi";
                lcSql += " ,b.minfull";
                lcSql += " ,b.maturitydate";
                lcSql += " ,b.facevalue";
                lcSql += " from USERCONTROL.PRODUCTMST a";
                lcSql += " ,b.isinnumber";
                lcSql += " ,b.settlementbenchmarkdays";
                lcSql += " ,b.couponfrequency";
                lcSql += " ,b.defunits";
                lcSql += " ,b.optiontype";
                lcSql += " ,b.debtinstrumenttype";
                lcSql += " ,b.redemptiondate";
                lcSql += " ,b.minmi";
                lcSql += " ,b.minlot";
                lcSql += " ,b.gsecmaturitytype";
                lcSql += " ,b.exposuremargin";
                lcSql += " ,b.yieldvalue";
                lcSql += " ,b.ratingvalue";
                lcSql += " ,";
                lcSql += " b.issuername";
                lcSql += " ,";
                lcSql += " b.issuertype";
                lcSql += " ,";
                lcSql += " b.listingdate";
                lcSql += " ) a";
                lcSql += " ,b.couponrate";
                // Ordering by rights and then product gives the breakup table a fixed row order.
                lcSql += " order by a.rights, a.product";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // The shared adapter on the library object is replaced for each query, and Fill
                // adds the rows to loDt.
                int lnRecords = loLdcommon.moDataadapter.Fill(loDt);
                DataSet loDsReturn = new DataSet();
                // The three tables are added in this order: Retrundetail, Angles, Securityspan.
                // These names, spelled as given, are how each table is found in the returned
                // DataSet.
                loDt.TableName = "Retrundetail";
                loDsReturn.Tables.Add(loDt);

                DataTable loDtAngles = new DataTable();

                lcSql = string.Empty;
                // Reads angle rows for the client on the span date tdSpandate, within the plain
                // firm fragment (lcNselectfield5). Rows must be active (status A), have a non-null
                // angle detail, a percent value above zero and an active market, and are ordered
                // by product.
                lcSql += "Select";
                lcSql += " percentvalue";
                lcSql += " ,angledetail";
                lcSql += " ,a.buycode1";
                lcSql += " ,spanrate";
                lcSql += " ,long";

                // Under product group 1 the exchange code is added, so angle rows can be told
                // apart by exchange as well as by product and security.
                if (tnProductgroup == 1)
                {
                    lcSql += " ,a.exchangecode";
                }

                lcSql += " ,product";
                lcSql += " ,securityid";
                lcSql += " ,a.datasource";
                lcSql += " from usercontrol.anglesmaster a";
                lcSql += " where 1 = 1";
                lcSql = lcSql + " and processdate = '" + tdSpandate.ToString("dd/MM/yyyy") + "'" + lcNselectfield5;
                lcSql = lcSql + " and clientcode = '" + tcClientcode + "'";
                lcSql += " and status = 'A'";
                lcSql += " and angledetail is not null";
                lcSql += " and percentvalue > 0";
                lcSql += " and a.marketactive = 'T'";
                lcSql += " order by product";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnRecords1 = loLdcommon.moDataadapter.Fill(loDtAngles);
                loDtAngles.TableName = "Angles";
                loDsReturn.Tables.Add(loDtAngles);

                DataTable loDtSecuritySpan = new DataTable();

                lcSql = string.Empty;
                // Reads span rates per product and security for the client on tdSpandate, within
                // lcNselectfield, with status A and a rate present. Rows are ordered by product
                // and then security id. Under product group 1 the exchange code is added as a
                // column and also required to be present.
                lcSql += "Select";
                lcSql += " product";

                if (tnProductgroup == 1)
                {
                    lcSql += " ,exchangecode";
                }

                lcSql += " ,securityid";
                lcSql += " ,spanscenario";
                lcSql += " ,iscalendarspread";
                lcSql += " ,spanrate";
                lcSql += " from systemfunctions.securityspanratedetail";
                lcSql = lcSql + " where processdate = '" + tdSpandate.ToString("dd/MM/yyyy") + "'" + lcNselectfield;
                lcSql = lcSql + " and clientcode = '" + tcClientcode + "'";
                lcSql += " and status = 'A'";
                lcSql += " and spanrate is not null";

                if (tnProductgroup == 1)
                {
                    lcSql += " and exchangecode is not null";
                }

                lcSql += " order by product, securityid";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnRecords2 = loLdcommon.moDataadapter.Fill(loDtSecuritySpan);
                loDtSecuritySpan.TableName = "Securityspan";
                loDsReturn.Tables.Add(loDtSecuritySpan);

                // The connection is closed on success too, so the caller must reopen it before
                // calling this library object again.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // OK marks success, and it is the status callers read after a non-null return.
                loLdcommon.gcErrormessage = "OK";

                return loDsReturn;
            }
            catch (Exception ex)
            {
                string lcLinenumber = string.Empty;

                if (Regex.IsMatch(ex.StackTrace, ":line"))
                {
                    if (Regex.Match(ex.StackTrace, ":line").Index > 0)
                    {
                        lcLinenumber = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }

                // Combines the exception text, the method name from MethodBase.GetCurrentMethod
                // (Clientcontrolbreakup) and the extracted line text into the status the caller
                // receives.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method Name : " + MethodBase.GetCurrentMethod().Name + " Line Number : " + lcLinenumber;

                // The log entry gets the class name, the full stack trace, the composed message,
                // two single-space placeholders and lcSql. lcSql holds whichever statement was
                // being built or run when the exception was thrown.
                loLdcommon.WriteToErrorLog("clctrl", ex.StackTrace, loLdcommon.gcErrormessage, " ", " ", lcSql);

                // The connection is closed here as well, so every exit after the first state check
                // leaves it closed before null is returned.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return null;
            }
        }
    }
}
