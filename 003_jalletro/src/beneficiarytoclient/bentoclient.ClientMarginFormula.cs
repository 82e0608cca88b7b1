/*
 * Allocates a per-code limit across the holding rows of an end-of-day XML file and records each
 * row's allocated quantity in its haircut column. The method first checks the open connection,
 * process bitness, product group and both XML files. It then loads the holdings table and a
 * request table keyed on PD_CODE plus holding_type, inserts the distinct codes into a database
 * work table trimmed to codes present in the basket table, and calls one of two risk routines to
 * get a limit row per code. With the connection closed, it walks the sorted holdings, using up
 * each code's limit row by row and honouring requested quantities, and writes the used quantity
 * back into the request table. It returns the holdings, requests and limit tables in a DataSet, or
 * null with gcErrormessage set on any failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Every failure path returns null and leaves the reason in
        /// loldclasslibrary.gcErrormessage, so callers must test for null before reading the
        /// DataSet. Only tcXmlFile, tcReqXmlfile, tlRequested and tnIgnoremaxlogic steer the logic
        /// in this method; most other arguments are passed on unchanged to the risk routine chosen
        /// below.
        /// </summary>
        public DataSet bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, ldclasslibrary loldclasslibrary, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile, bool tlRequested, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoavaluation, int tnDeducttodayqty, DateTime tdPoadate)
        {
            // lcCmd holds the last SQL text built here and is passed to the error log, so a
            // failure report shows which statement ran last (empty before the insert).
            var lcCmd = string.Empty;
            DataTable ldtbl_dealwise = new DataTable();
            DataSet ldsReturn = new DataSet();
            // lnLimit is the current code's allowed total amount, and lnProData is the amount
            // already allocated to that code; both are reset whenever the PD_CODE of the walked
            // rows changes.
            double lnLimit;
            double lnProData;
            // lcReqscrip remembers the PD_CODE of the group being allocated, so the limit lookup
            // happens once per group rather than once per row.
            string lcReqscrip;
            DataTable ldtbl_xml, ldtbl_reqxml;
            // lst_Red collects each distinct PD_CODE from the holdings XML, in first-seen order;
            // it feeds the array-bound insert below.
            List<string> lst_Red = new List<string>();
            int lnLoop, lnLoop2;
            DataRow ldr, ldr2;
            // lnReqscripors starts as the row's pr_ors (a per-unit amount) and, in the over-limit
            // branches, is reused to hold the whole quantity that still fits; lnLoop3 holds a
            // requested quantity, not a loop counter.
            double lnMaxAmount, lnRunningMax, lnReqscripors, lnOrsqty, lnQty, lnLoop3;
            riskdetails.riskinfo loobj_info = new riskdetails.riskinfo();
            // The command is created on the shared connection held by loldclasslibrary; this
            // method never opens that connection, so it must already be open, and each exit below
            // closes it.
            OracleCommand loCmd = loldclasslibrary.gcConn.CreateCommand();
            try
            {
                // A connection that is not already open is reported without being closed, since
                // there is nothing to close.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Unable to Open Database Connection";
                    return null;
                }
                // Only a 32-bit process on a 64-bit system is rejected; a 64-bit process, or any
                // process on a 32-bit system, passes this check.
                if (Environment.Is64BitOperatingSystem == true)
                    if (Environment.Is64BitProcess != true)
                    {
                        loldclasslibrary.gcErrormessage = "64 Bit Not Supported";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            loldclasslibrary.gcConn.Close();
                        return null;
                    }
                // Only product group 0 is accepted; any other value ends the call before any file
                // or database work is done.
                if (tnProductgroup != 0)
                {
                    loldclasslibrary.gcErrormessage = "We Have Not Implemented Applying Type.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // Both XML paths are checked up front so that a missing file produces a specific
                // message instead of an exception from ReadXml.
                if (!System.IO.File.Exists(tcXmlFile))
                {
                    loldclasslibrary.gcErrormessage = "Eod XML Does not exist " + tcXmlFile + ".";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                if (!System.IO.File.Exists(tcReqXmlfile))
                {
                    loldclasslibrary.gcErrormessage = "Eod XML Does not exist " + tcReqXmlfile + ".";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // DataTable.ReadXml into a table with no columns needs the XML to carry its own
                // schema; a file without one throws and is reported by the outer catch.
                ldtbl_xml = new DataTable();
                ldtbl_reqxml = new DataTable();
                // ldtbl_xml must provide PD_CODE, holding_type, haircut, STARTDATE, total, market,
                // ors_flag, pr_ors, view_max_args, added_mpi_args, liened_asonpositiondate and
                // ORG_CODE, because the sorts and the allocation read these columns by name.
                ldtbl_xml.ReadXml(tcXmlFile);
                lst_Red = new List<string>();
                // ldtbl_reqxml must provide PD_CODE, holding_type, ORS_FLAG, PR_ORS, REQ_FLAG,
                // REQ_QTY and haircutused, which the allocation reads and writes.
                ldtbl_reqxml.ReadXml(tcReqXmlfile);

                try
                {
                    // The request table is keyed on PD_CODE plus holding_type. Duplicate pairs or
                    // missing columns make this throw, which is reported as its own error. Later
                    // Find calls pass PD_CODE and holding_type in the same order.
                    ldtbl_reqxml.PrimaryKey = new DataColumn[] { ldtbl_reqxml.Columns["PD_CODE"], ldtbl_reqxml.Columns["holding_type"] };
                }
                catch (Exception loex)
                {
                    string start_no = string.Empty;
                    if (Regex.IsMatch(loex.StackTrace, @"\d+$"))
                    {
                        if (Regex.Match(loex.StackTrace, @"\d+$").Index > 0)
                            start_no = Convert.ToString(loex.StackTrace.Substring((loex.StackTrace.IndexOf("started by", 0) + 6)));
                    }
                    // Setting the primary key does not touch the database, so lcCmd is still empty
                    // when it is logged here.
                    loldclasslibrary.gcErrormessage = "Primary Key Can't Be Created For Reqxml";
                    loldclasslibrary.WriteToErrorLog("Calc Margin in Bentoclient", loex.StackTrace, loldclasslibrary.gcErrormessage, tcFirmnumber, "", lcCmd);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // This pass does two jobs: it zeroes haircut on every holding row, so any row the
                // allocation skips reports 0, and it gathers the distinct codes into lst_Red.
                for (lnLoop = 0; lnLoop <= ldtbl_xml.Rows.Count - 1; lnLoop++)
                {
                    ldtbl_xml.Rows[lnLoop]["haircut"] = 0;
                    // IndexOf on a List is a linear scan, so this de-duplication costs one scan
                    // per row; the list keeps first-seen order.
                    lnLoop2 = lst_Red.IndexOf(Convert.ToString(ldtbl_xml.Rows[lnLoop]["PD_CODE"]));
                    if (lnLoop2 < 0)
                        lst_Red.Add(Convert.ToString(ldtbl_xml.Rows[lnLoop]["PD_CODE"]));
                }
                // An empty holdings file yields no codes, which is treated as an error instead of
                // returning an empty result.
                if (lst_Red.Count() == 0)
                {
                    loldclasslibrary.gcErrormessage = "No Red Added";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // The sort fixes the order in which a code's rows consume its limit: rows are
                // grouped by PD_code, then by STARTDATE, then by ascending total and market. The
                // allocation relies on rows of one code being contiguous, because a change of
                // PD_CODE resets the running total.
                ldtbl_xml.DefaultView.Sort = "PD_code,STARTDATE,total Asc,market ASC";
                // ToTable materialises the sorted view as a new table, so the index-based loop
                // below sees rows in sorted order; the original unsorted table is dropped.
                ldtbl_xml = ldtbl_xml.DefaultView.ToTable();
                if (lst_Red.Count != 0)
                {
                    // Each code is bound as a Char of length 10, so codes are padded or limited to
                    // that width when inserted.
                    OracleParameter loInParam0 = new OracleParameter("RED_CODE",
                        OracleDbType.Char, 10,
                        ParameterDirection.Input);
                    // With array binding, this single-INTO statement runs once per element of the
                    // bound array, inserting one row per distinct code in one round trip.
                    lcCmd = "INSERT ALL \n"
                        + "    INTO LDCLIENT.TP_T_DYNAMIC_RES (RED_CODE) VALUES (:RED_CODE)\n"
                        + "SELECT * FROM dual";

                    // ArrayBindCount must equal the length of the array assigned to the parameter;
                    // both come from lst_Red here.
                    loCmd.CommandText = lcCmd; loCmd.CommandType = CommandType.Text; loCmd.BindByName = true; loCmd.ArrayBindCount = Convert.ToInt32(lst_Red.Count());
                    loInParam0.Value = lst_Red.ToArray();
                    loCmd.Parameters.Clear(); OracleParameter loParameter0 = loCmd.Parameters.Add(loInParam0);
                    int loResult = loCmd.ExecuteNonQuery();
                    // After the insert, codes absent from RESB_RED_CODE in the basket table are
                    // deleted, so only codes present in both the XML and the basket remain in the
                    // work table.
                    loCmd.CommandText = "DELETE LDCLIENT.TP_T_DYNAMIC_RES N WHERE N.RED_CODE NOT IN(SELECT RESB_RED_CODE FROM ELTALIO.DYNMARGINRISKBASKET)";
                    // ArrayBindCount is set back to 0 so that the parameterless DELETE runs once
                    // as a plain statement.
                    loCmd.Parameters.Clear(); loCmd.ArrayBindCount = 0;
                    loCmd.CommandType = CommandType.Text; int lnResult = loCmd.ExecuteNonQuery();
                }
                // tnIgnoremaxlogic selects both the risk routine and, later, the limit column: 1
                // uses MarginFundingriskfactor with its MAXAMOUNT column, and any other value uses
                // RelMarginFundingriskfactor with its BENTORISKAMOUNT column.
                if (tnIgnoremaxlogic == 1)
                {
                    ldtbl_dealwise = loobj_info.MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, loldclasslibrary, tnLoginfirm, 0, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, true,0,0,false,"", tnIgnorecusaaccount, tnAboveage, tnIgnorePoavaluation, tnDeducttodayqty, tdPoadate);
                }
                else
                {
                    // This call passes fixed values for the backend, alias and several flags, and
                    // uses loldclasslibrary.gcFirmnumber where the other branch uses tcFirmnumber.
                    ldtbl_dealwise = loobj_info.RelMarginFundingriskfactor("BENTOCLIENT_OPEN_RISK", 0, "TRADEPAK_LIVE", tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, 1, tdCashpayindate, tdFopayindate, "", tcMainstring, false, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, "", "", loldclasslibrary.gcFirmnumber, tnBalancemargin, tnProductgroup, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, loldclasslibrary, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnExcludepoa, 0, tnLoginfirm, true, tnSpanchargecode, tnFuturereceipt, tdSpandate, "", tnIgnorecusaaccount, tnIgnorePoabenefitflag, tnAboveage, tnDeducttodayqty,tdPoadate);
                }
                // The connection is closed right after the risk routine, so everything that
                // follows runs only on the in-memory tables.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The risk routine signals success through gcErrormessage starting with "OK". A
                // message shorter than two characters makes Substring throw, and that exception is
                // handled by the outer catch.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) == "OK")
                {
                    // The limit table is keyed on PD_CODE alone, so Rows.Find below returns at
                    // most one limit row per code; duplicate codes make this assignment throw into
                    // the outer catch.
                    ldtbl_dealwise.PrimaryKey = new DataColumn[] { ldtbl_dealwise.Columns["PD_CODE"] };
                    lcReqscrip = string.Empty;
                    lnLimit = 0;
                    lnProData = 0;
                    ldr = null;
                    // Worked example with a limit of 1000 for one code. Row 1 has view_max_args
                    // 10, added_mpi_args 2 and pr_ors 50: 8 units cost 400, which fits, so haircut
                    // is 8 and the running total is 400. Row 2 has 20 units free at pr_ors 40: 800
                    // would reach 1200, so the remaining 600 buys floor(600/40) = 15 units,
                    // haircut is 15 and the running total is pinned at 1000. Row 3 onward is
                    // skipped and keeps haircut 0.
                    for (lnLoop = 0; lnLoop <= ldtbl_xml.Rows.Count - 1; lnLoop++)
                    {
                        // Rows with an empty ors_flag or pr_ors are skipped entirely. Such rows
                        // neither start a new code group nor consume any limit.
                        if (!string.IsNullOrEmpty(Convert.ToString(ldtbl_xml.Rows[lnLoop]["ors_flag"])))
                        {
                            if (!string.IsNullOrEmpty(Convert.ToString(ldtbl_xml.Rows[lnLoop]["pr_ors"])))
                            {
                                // A new code group begins here: its limit is looked up once, and
                                // the running amount starts again from 0.
                                if (lcReqscrip != Convert.ToString(ldtbl_xml.Rows[lnLoop]["PD_CODE"]))
                                {
                                    lcReqscrip = Convert.ToString(ldtbl_xml.Rows[lnLoop]["PD_CODE"]);
                                    ldr = ldtbl_dealwise.Rows.Find(lcReqscrip);
                                    // A code with no row in the limit table gets a limit of 0, and
                                    // the lnProData < lnLimit test then skips all of its rows.
                                    if (ldr != null)
                                    {
                                        if (tnIgnoremaxlogic == 1)
                                        {
                                            lnLimit = Convert.ToDouble(ldr["MAXAMOUNT"]);
                                        }
                                        else
                                        {
                                            lnLimit = Convert.ToDouble(ldr["BENTORISKAMOUNT"]);
                                        }
                                    }
                                    else
                                    {
                                        lnLimit = 0;
                                    }
                                    lnProData = 0;
                                }
                                // tlRequested chooses how free quantity is measured. When false,
                                // it is view_max_args minus added_mpi_args. When true,
                                // liened_asonpositiondate is also subtracted, with a fallback
                                // further down for rows where that difference is not positive.
                                if (tlRequested == false)
                                {
                                    // Rows with no free quantity are skipped and do not change the
                                    // running amount.
                                    if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) > 0)
                                    {
                                        // Rows flagged "T" are excluded from allocation and keep
                                        // haircut 0.
                                        if (Convert.ToString(ldtbl_xml.Rows[lnLoop]["ors_flag"]) != "T")
                                        {
                                            // pr_ors is read here, before the request lookup can
                                            // overwrite it, so the amount added to lnProData below
                                            // uses the holding row's original per-unit value.
                                            lnReqscripors = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["pr_ors"]);
                                            // Once a group's running amount has reached the limit,
                                            // including after an over-limit row pins it there, its
                                            // remaining rows are not allocated.
                                            if (lnProData < lnLimit)
                                            {
                                                lnMaxAmount = (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"])) * lnReqscripors;
                                                lnRunningMax = lnProData + lnMaxAmount;
                                                // Both sides are rounded to 2 decimals, so small
                                                // floating-point residue such as 1000.0000001
                                                // against 1000 still counts as fitting.
                                                if (Math.Round(lnRunningMax, 2) <= Math.Round(lnLimit, 2))
                                                {
                                                    lnQty = 0;
                                                    // The request row is found by the same PD_CODE and
                                                    // holding_type pair used as the request table's key,
                                                    // in the same order.
                                                    ldr2 = ldtbl_reqxml.Rows.Find(new object[] { ldtbl_xml.Rows[lnLoop]["PD_CODE"], ldtbl_xml.Rows[lnLoop]["holding_type"] });
                                                    if (ldr2 != null)
                                                    {
                                                        // A request counts only when its ORS_FLAG is not "X"
                                                        // and its PR_ORS is positive. In that case, the
                                                        // holding row's ors_flag and pr_ors are overwritten
                                                        // with REQ_FLAG and REQ_QTY, so the returned
                                                        // holdings show the request values.
                                                        if (Convert.ToString(ldr2["ORS_FLAG"]) != "X")
                                                        {
                                                            if (Convert.ToDouble(ldr2["PR_ORS"]) > 0)
                                                            {
                                                                lnQty = Convert.ToDouble(ldr2["PR_ORS"]);
                                                                ldtbl_xml.Rows[lnLoop]["ors_flag"] = ldr2["REQ_FLAG"];
                                                                ldtbl_xml.Rows[lnLoop]["pr_ors"] = ldr2["REQ_QTY"];
                                                            }
                                                        }
                                                    }
                                                    // With a request, haircut is the smaller of the
                                                    // requested and free quantities. For example, a
                                                    // request of 5 against 8 free units gives 5, and a
                                                    // request of 12 gives 8. Without a request, the full
                                                    // free quantity is taken.
                                                    if (lnQty > 0)
                                                    {
                                                        if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) >= lnQty)
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = lnQty;
                                                        }
                                                        else
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ldtbl_xml.Rows[lnLoop]["haircut"] = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]);
                                                    }
                                                    // The allocated quantity is copied into the request
                                                    // row's haircutused, so the returned request table
                                                    // shows what each request received.
                                                    if (ldr2 != null)
                                                    {
                                                        ldr2["haircutused"] = ldtbl_xml.Rows[lnLoop]["haircut"];
                                                    }
                                                    // The running amount grows by allocated units times
                                                    // the original pr_ors, which can be less than
                                                    // lnMaxAmount when a request took fewer units than
                                                    // were free.
                                                    lnProData += (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["haircut"]) * lnReqscripors);
                                                }
                                                else
                                                {
                                                    // This row does not fit in full. The leftover amount
                                                    // is turned into whole units by flooring, and the
                                                    // running amount is pinned to the limit so the
                                                    // group's later rows are skipped. A pr_ors of 0
                                                    // never reaches this branch, because it adds nothing
                                                    // and passes the fit check above.
                                                    lnOrsqty = lnLimit - lnProData;
                                                    lnProData = lnLimit;
                                                    lnReqscripors = Math.Floor(lnOrsqty / lnReqscripors);
                                                    lnLoop3 = 0;
                                                    ldr2 = ldtbl_reqxml.Rows.Find(new object[] { ldtbl_xml.Rows[lnLoop]["PD_CODE"], ldtbl_xml.Rows[lnLoop]["holding_type"] });
                                                    if (ldr2 != null)
                                                    {
                                                        if (Convert.ToString(ldr2["ORS_FLAG"]) != "X")
                                                        {
                                                            if (Convert.ToDouble(ldr2["PR_ORS"]) > 0)
                                                            {
                                                                lnLoop3 = Convert.ToDouble(ldr2["PR_ORS"]);
                                                                ldtbl_xml.Rows[lnLoop]["ors_flag"] = ldr2["REQ_FLAG"];
                                                                ldtbl_xml.Rows[lnLoop]["pr_ors"] = ldr2["REQ_QTY"];
                                                            }
                                                        }
                                                    }
                                                    // In this over-limit branch, a request no larger
                                                    // than the free quantity is used as it stands, even
                                                    // if it exceeds the floored count. A larger request,
                                                    // or no request, falls back to the floored count
                                                    // held in lnReqscripors.
                                                    if (lnLoop3 > 0)
                                                    {
                                                        if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) >= lnLoop3)
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = lnLoop3;
                                                        }
                                                        else
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = lnReqscripors;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ldtbl_xml.Rows[lnLoop]["haircut"] = lnReqscripors;
                                                    }
                                                    if (ldr2 != null)
                                                    {
                                                        ldr2["haircutused"] = ldtbl_xml.Rows[lnLoop]["haircut"];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With tlRequested set, free quantity also excludes
                                    // liened_asonpositiondate. For example, 10 − 2 − 3 leaves 5
                                    // units, and both the amount check and the haircut use those
                                    // 5.
                                    if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["liened_asonpositiondate"]) > 0)
                                    {
                                        if (Convert.ToString(ldtbl_xml.Rows[lnLoop]["ors_flag"]) != "T")
                                        {
                                            lnReqscripors = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["pr_ors"]);
                                            if (lnProData < lnLimit)
                                            {
                                                // Same allocation as the unrequested case, except
                                                // that lnMaxAmount is priced on the quantity left
                                                // after the lien.
                                                lnMaxAmount = (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["liened_asonpositiondate"])) * lnReqscripors;
                                                lnRunningMax = lnProData + lnMaxAmount;
                                                if (Math.Round(lnRunningMax, 2) <= Math.Round(lnLimit, 2))
                                                {
                                                    lnQty = 0;
                                                    ldr2 = ldtbl_reqxml.Rows.Find(new object[] { ldtbl_xml.Rows[lnLoop]["PD_CODE"], ldtbl_xml.Rows[lnLoop]["holding_type"] });
                                                    if (ldr2 != null)
                                                    {
                                                        if (Convert.ToString(ldr2["ORS_FLAG"]) != "X")
                                                        {
                                                            if (Convert.ToDouble(ldr2["PR_ORS"]) > 0)
                                                            {
                                                                lnQty = Convert.ToDouble(ldr2["PR_ORS"]);
                                                                ldtbl_xml.Rows[lnLoop]["ors_flag"] = ldr2["REQ_FLAG"];
                                                                ldtbl_xml.Rows[lnLoop]["pr_ors"] = ldr2["REQ_QTY"];
                                                            }
                                                        }
                                                    }
                                                    if (lnQty > 0)
                                                    {
                                                        // The request is capped at the lien-reduced free
                                                        // quantity rather than the plain one.
                                                        if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["liened_asonpositiondate"]) >= lnQty)
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = lnQty;
                                                        }
                                                        else
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["liened_asonpositiondate"]);
                                                        }
                                                    }
                                                    else
                                                    {

                                                        ldtbl_xml.Rows[lnLoop]["haircut"] = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["liened_asonpositiondate"]);
                                                    }
                                                    if (ldr2 != null)
                                                    {
                                                        ldr2["haircutused"] = ldtbl_xml.Rows[lnLoop]["haircut"];
                                                    }
                                                    // The running amount again uses the pr_ors read
                                                    // before any request overwrite, multiplied by the
                                                    // units actually allocated.
                                                    lnProData += (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["haircut"]) * lnReqscripors);
                                                }
                                                else
                                                {
                                                    // The leftover amount is floored into whole units
                                                    // and the group's running amount is pinned to its
                                                    // limit, as in the unrequested over-limit branch.
                                                    lnOrsqty = lnLimit - lnProData;
                                                    lnProData = lnLimit;
                                                    lnReqscripors = Math.Floor(lnOrsqty / lnReqscripors);
                                                    lnLoop3 = 0;
                                                    ldr2 = ldtbl_reqxml.Rows.Find(new object[] { ldtbl_xml.Rows[lnLoop]["PD_CODE"], ldtbl_xml.Rows[lnLoop]["holding_type"] });
                                                    if (ldr2 != null)
                                                    {
                                                        if (Convert.ToString(ldr2["ORS_FLAG"]) != "X")
                                                        {
                                                            if (Convert.ToDouble(ldr2["PR_ORS"]) > 0)
                                                            {
                                                                lnLoop3 = Convert.ToDouble(ldr2["PR_ORS"]);
                                                                ldtbl_xml.Rows[lnLoop]["ors_flag"] = ldr2["REQ_FLAG"];
                                                                ldtbl_xml.Rows[lnLoop]["pr_ors"] = ldr2["REQ_QTY"];
                                                            }
                                                        }
                                                    }
                                                    if (lnLoop3 > 0)
                                                    {
                                                        // A request that fits within the lien-reduced free
                                                        // quantity is used as it stands; otherwise the
                                                        // floored count applies.
                                                        if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["liened_asonpositiondate"]) >= lnLoop3)
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = lnLoop3;
                                                        }
                                                        else
                                                        {
                                                            ldtbl_xml.Rows[lnLoop]["haircut"] = lnReqscripors;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ldtbl_xml.Rows[lnLoop]["haircut"] = lnReqscripors;
                                                    }
                                                    if (ldr2 != null)
                                                    {
                                                        ldr2["haircutused"] = ldtbl_xml.Rows[lnLoop]["haircut"];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This fallback covers rows where the lien uses up the
                                        // free quantity, such as 10 − 2 − 8 = 0. If plain free
                                        // quantity is still positive and the lien is positive,
                                        // allocation is measured on the plain free quantity (8
                                        // here) without subtracting the lien.
                                        if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) > 0)
                                        {
                                            // Rows with no lien whose plain free quantity is
                                            // positive always pass the lien-reduced test above, so
                                            // this branch only sees rows carrying a positive lien.
                                            if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["liened_asonpositiondate"]) > 0)
                                            {
                                                if (Convert.ToString(ldtbl_xml.Rows[lnLoop]["ors_flag"]) != "T")
                                                {
                                                    lnReqscripors = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["pr_ors"]);
                                                    if (lnProData < lnLimit)
                                                    {
                                                        // The amount and haircut in this fallback use
                                                        // view_max_args minus added_mpi_args, matching the
                                                        // unrequested case rather than the lien-reduced one.
                                                        lnMaxAmount = (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"])) * lnReqscripors;
                                                        lnRunningMax = lnProData + lnMaxAmount;
                                                        if (Math.Round(lnRunningMax, 2) <= Math.Round(lnLimit, 2))
                                                        {
                                                            lnQty = 0;
                                                            ldr2 = ldtbl_reqxml.Rows.Find(new object[] { ldtbl_xml.Rows[lnLoop]["PD_CODE"], ldtbl_xml.Rows[lnLoop]["holding_type"] });
                                                            if (ldr2 != null)
                                                            {
                                                                if (Convert.ToString(ldr2["ORS_FLAG"]) != "X")
                                                                {
                                                                    if (Convert.ToDouble(ldr2["PR_ORS"]) > 0)
                                                                    {
                                                                        lnQty = Convert.ToDouble(ldr2["PR_ORS"]);
                                                                        ldtbl_xml.Rows[lnLoop]["ors_flag"] = ldr2["REQ_FLAG"];
                                                                        ldtbl_xml.Rows[lnLoop]["pr_ors"] = ldr2["REQ_QTY"];
                                                                    }
                                                                }
                                                            }
                                                            if (lnQty > 0)
                                                            {
                                                                if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) >= lnQty)
                                                                {
                                                                    ldtbl_xml.Rows[lnLoop]["haircut"] = lnQty;
                                                                }
                                                                else
                                                                {
                                                                    ldtbl_xml.Rows[lnLoop]["haircut"] = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                ldtbl_xml.Rows[lnLoop]["haircut"] = Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]);
                                                            }
                                                            if (ldr2 != null)
                                                            {
                                                                ldr2["haircutused"] = ldtbl_xml.Rows[lnLoop]["haircut"];
                                                            }
                                                            // The running amount grows by allocated units times
                                                            // the original pr_ors, just as in the other fit
                                                            // branches.
                                                            lnProData += (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["haircut"]) * lnReqscripors);
                                                        }
                                                        else
                                                        {
                                                            // The leftover amount is floored into whole units
                                                            // and the running amount is pinned to the limit,
                                                            // ending allocation for the rest of this code group.
                                                            lnOrsqty = lnLimit - lnProData;
                                                            lnProData = lnLimit;
                                                            lnReqscripors = Math.Floor(lnOrsqty / lnReqscripors);
                                                            lnLoop3 = 0;
                                                            ldr2 = ldtbl_reqxml.Rows.Find(new object[] { ldtbl_xml.Rows[lnLoop]["PD_CODE"], ldtbl_xml.Rows[lnLoop]["holding_type"] });
                                                            if (ldr2 != null)
                                                            {
                                                                if (Convert.ToString(ldr2["ORS_FLAG"]) != "X")
                                                                {
                                                                    if (Convert.ToDouble(ldr2["PR_ORS"]) > 0)
                                                                    {
                                                                        lnLoop3 = Convert.ToDouble(ldr2["PR_ORS"]);
                                                                        ldtbl_xml.Rows[lnLoop]["ors_flag"] = ldr2["REQ_FLAG"];
                                                                        ldtbl_xml.Rows[lnLoop]["pr_ors"] = ldr2["REQ_QTY"];
                                                                    }
                                                                }
                                                            }
                                                            // A request no larger than the plain free quantity
                                                            // is used as it stands; otherwise the floored count
                                                            // applies.
                                                            if (lnLoop3 > 0)
                                                            {
                                                                if (Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["view_max_args"]) - Convert.ToDouble(ldtbl_xml.Rows[lnLoop]["added_mpi_args"]) >= lnLoop3)
                                                                {
                                                                    ldtbl_xml.Rows[lnLoop]["haircut"] = lnLoop3;
                                                                }
                                                                else
                                                                {
                                                                    ldtbl_xml.Rows[lnLoop]["haircut"] = lnReqscripors;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                ldtbl_xml.Rows[lnLoop]["haircut"] = lnReqscripors;
                                                            }
                                                            if (ldr2 != null)
                                                            {
                                                                ldr2["haircutused"] = ldtbl_xml.Rows[lnLoop]["haircut"];
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When the risk routine does not report OK, its own message stays in
                    // gcErrormessage for the caller; the connection was already closed above.
                    return null;
                }
                // Output rows are re-sorted by ORG_CODE, STARTDATE and PD_CODE; the PD_CODE-first
                // order was only needed while the limit was being allocated.
                ldtbl_xml.DefaultView.Sort = "ORG_CODE,STARTDATE,PD_CODE Asc";
                ldtbl_xml = ldtbl_xml.DefaultView.ToTable();
                // The table names samplas, samplareq and dealwise are the names callers use to
                // pick tables out of the returned DataSet.
                ldtbl_xml.TableName = "samplas";
                // The holdings and request tables are added as copies, while the limit table is
                // added as it stands.
                ldsReturn.Tables.Add(ldtbl_xml.Copy());
                ldtbl_reqxml.TableName = "samplareq";
                ldsReturn.Tables.Add(ldtbl_reqxml.Copy());
                ldtbl_dealwise.TableName = "dealwise";
                ldsReturn.Tables.Add(ldtbl_dealwise);
                // On success the message becomes "OK" followed by the number of limit rows, for
                // example "OK42", keeping the same "OK" prefix test used after the risk routine.
                loldclasslibrary.gcErrormessage = "OK" + ldtbl_dealwise.Rows.Count.ToString();
                return ldsReturn;
            }
            catch (Exception loEx)
            {
                string lcStart = string.Empty;
                // When the stack trace ends in digits, the text starting six characters past
                // "started by" is kept and reported as the "Started From" part of the message.
                if (Regex.IsMatch(loEx.StackTrace, @"\d+$"))
                {
                    if (Regex.Match(loEx.StackTrace, @"\d+$").Index > 0)
                        lcStart = Convert.ToString(loEx.StackTrace.Substring((loEx.StackTrace.IndexOf("started by", 0) + 6)));
                }
                // The message combines the exception text, this method's name from reflection, and
                // the extracted start text. It is also written to the error log together with the
                // last SQL in lcCmd.
                loldclasslibrary.gcErrormessage = "Error :" + loEx.Message + Environment.NewLine + " Called From :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Started From :" + lcStart;
                loldclasslibrary.WriteToErrorLog("Calc Margin in Bentoclient", loEx.StackTrace, loldclasslibrary.gcErrormessage, tcFirmnumber, "", lcCmd);
                // The connection is closed here as on every other exit, since an exception can
                // occur either before or after the normal close that follows the risk routine.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }
        }
    }
}
