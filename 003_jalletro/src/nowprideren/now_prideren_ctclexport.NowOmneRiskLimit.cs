/*
 * Builds and runs one of two Oracle queries over the client tables, writes the rows it returns as
 * a comma-separated limits file, and records statistics for that file. NowomneRisklimit first
 * checks that the shared connection on loLdcommon is open, that a 64-bit OS is running a 64-bit
 * process, and that the end date falls after the transaction date. It then resolves and creates
 * the output folder and builds an optional branch filter with bind parameters. tlbRMSlimit chooses
 * between the RMS query and the standard query. Results are reported through
 * loLdcommon.gcErrormessage: on success the method returns the query rows and sets tblExport to a
 * one-row table holding the file path, and on failure it returns null. The exits after the first
 * check close the connection, so a caller must reopen it before the next call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using Ldcommon;

using System.Reflection;

namespace nowprideren
{
    public partial class now_prideren_ctclexport
    {
        public DataTable NowomneRisklimit(string tcFilepath ,String tcFilename,ldclasslibrary loLdcommon,
                                            int tnUserdefined1,int tnUserdefined2,int tnUserdefined3,
                                            int tnUserdefined4,System.DateTime tdTransactiondate,
                                           System.DateTime tdEnddate, string tcVersioncontrol,string tcBackend ,bool tlPriderenfile,int tnIgnoreprovider,
                                           int tnUserdefined8, bool tlbRMSlimit, out DataTable tblExport, int tnUnrecoamountinadhoc,
                                           int tnIgnorezeroTransaction, int tnCashcomcombined,int tnOnlyActiveclients)
        {
            // Set first so that each early return leaves the out table null. It is assigned only
            // once the file has been written.
            tblExport = null;
            // The connection must already be open on entry, because this method contains no Open
            // call. Nothing is closed on this path since the connection is not open.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "ERROR101 : Could not open database connection";
                return null;
            }

            // Only the combination of a 64-bit OS and a 32-bit process is rejected. A 32-bit OS
            // passes this check whatever the process bitness.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "ERROR205 : Please configure the Runtime library according to what you selected in security coverage form";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }

            // Declared outside the try so that the catch block can close a writer that was opened
            // before the failure.
            StreamWriter objStreamWriter = null;

            // larrDataTable receives the query rows and is the return value. tbl receives the
            // file-name row and becomes tblExport.
            DataTable larrDataTable = new DataTable();
            DataTable tbl = new DataTable();

            // Declared before the try so that the catch block can log the last SQL text built. It
            // is still empty if the failure happens before the query is assembled.
            String strsql = String.Empty;

            try
            {
                  
                // Equal dates are rejected as well, so the end date must be strictly later than
                // the transaction date.
                if (tdEnddate <= tdTransactiondate)
                {
                    loLdcommon.gcErrormessage = "ERROR12104728 : End date cannot be less than or equal to transaction date";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                  
                }

                String tcFilepath1;
                // A blank or whitespace-only path falls back to the user's temp folder. A null
                // tcFilepath throws on Trim, and the outer catch handles it.
                if (tcFilepath.Trim() == "") //If Filepath is blank or empty
                {
                    tcFilepath1 = Path.GetTempPath();
                }
                else
                {
                    tcFilepath1 = tcFilepath.Trim();
                }

                // Directory.CreateDirectory also creates any missing parent folders. A failure,
                // such as missing permissions, ends the call with the connection closed.
                if (!Directory.Exists(tcFilepath1))
                {
                    try
                    {
                        Directory.CreateDirectory(tcFilepath1);
                    }
                    catch (Exception ex)
                    {
                        loLdcommon.gcErrormessage = "ERROR443002 : Please provide the technical team with read and write privileges for the ' " + tcFilepath1 + "' directory in application path";
                        // strsql is still empty at this point, so the log entry carries no query
                        // text.
                        loLdcommon.WriteToErrorLog("ERROR12103706", ex.StackTrace, loLdcommon.gcErrormessage, "", " ", strsql);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;

                    }
                }

                strsql = String.Empty;
                // The 1 = 2 condition returns no rows, so Fill only gives tbl its schema: a single
                // text column. Oracle returns the unquoted alias as FILENAME, and the later lookup
                // by "filename" still finds it because DataTable falls back to a case-insensitive
                // column match.
                strsql = "Select Cast(Null as varchar2(500)) filename From dual Where 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(strsql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tbl);

                // Both strings are spliced into whichever query is built. They stay empty when no
                // branch filter applies, which leaves only spaces in the SQL.
                String lcBranchframe = String.Empty;
                String llOrcond = String.Empty;
                List<OracleParameter> larrParameters = new List<OracleParameter>();

                // The filter applies only when the branch id starts with "A" and is not exactly
                // "ALL". For example, "ALL" or "B01" queries every branch. An empty gcBranchid
                // makes Substring throw, and the outer catch handles it.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "A" && loLdcommon.gcBranchid != "ALL")
                {

                    if (loLdcommon.gnSubho == 1)
                    {
                        int lnCount = 1;
                        lcBranchframe = "and (";



                        // Builds an OR group with one bind parameter per sub-branch, closing it at
                        // the first blank entry. Example: entries "A1","A2","" give "and (
                        // a.Branchcode = :branchho0 or  a.Branchcode = :branchho1)" with two
                        // parameters. At index 0 the next entry "A2" is non-blank, so " or " is
                        // added. At index 1 the next entry is blank, so ")" is added and the loop
                        // breaks.
                        for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchho.Length - 1; lnCount++)
                        {
                            lcBranchframe += " a.Branchcode  = :branchho" + lnCount;
                            // The cast to object lets a null entry be bound as DBNull.Value rather
                            // than as a null parameter value.
                            larrParameters.Add(new OracleParameter("branchho" + lnCount, (object)loLdcommon.gaSubbranchho[lnCount] ?? DBNull.Value));
                            if (lnCount + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if (loLdcommon.gaSubbranchho[lnCount + 1].Trim() != String.Empty)
                                {
                                    lcBranchframe += " or ";
                                }
                                else
                                {
                                    lcBranchframe += ")";
                                    break;
                                }
                            }
                        }

                        // The second OR group is built only in sub-HO mode and only when one of
                        // these filter flags is 1. Its values come from gaSubbranchcode and follow
                        // the same stop-at-first-blank rule as the branch group.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter==1)
                        {
                            lnCount = 0;
                           
                            llOrcond += "and (";
                            for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchcode.Length - 1; lnCount++)
                            {
                                // The first set flag chooses the column for every entry, in the
                                // order family, sfamily, bdealer, cdealer, bteamleader,
                                // bintroducer. cdealer is tested before bteamleader here. The
                                // final else can be reached only through the relationship flag,
                                // because the outer condition requires at least one flag.
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    llOrcond += " A.family  = :subbranch" + lnCount;
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    llOrcond += " A.sfamily  = :subbranch" + lnCount;
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    llOrcond += " A.bdealer  = :subbranch" + lnCount;
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    llOrcond += " A.cdealer  = :subbranch" + lnCount;
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    llOrcond += " A.bteamleader  = :subbranch" + lnCount;
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    llOrcond += " A.bintroducer  = :subbranch" + lnCount;
                                }
                                else
                                {
                                    llOrcond += " A.brelationship  = :subbranch" + lnCount;
                                }
                                // The "subbranch" prefix keeps these names distinct from the
                                // "branchho" parameters, which matters because binding is by name.
                                larrParameters.Add(new OracleParameter("subbranch" + lnCount, (object)loLdcommon.gaSubbranchcode[lnCount] ?? DBNull.Value));

                                if (lnCount + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[lnCount + 1].Trim() != String.Empty)
                                    {
                                        llOrcond += " or ";
                                    }
                                    else
                                    {
                                        llOrcond += ")";
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        
                        // Outside sub-HO mode the filter is a single equality on the user's own
                        // branch code.
                        lcBranchframe = lcBranchframe + " and a.branchcode  = :branchcode";
                        larrParameters.Add(new OracleParameter("branchcode", (object)loLdcommon.gcBranchcode ?? DBNull.Value));

                    }


                }


                strsql = String.Empty;
                // RMS mode selects the segment, exchange and collateral columns used by the RMS
                // record layout. The else branch selects compensation, balance and user-defined
                // columns for the standard layout.
                if (tlbRMSlimit) //*****Prideren RMS limit*****
                {
                    // The outer select reads from the derived table G built below. All of its bare
                    // column names refer to G's columns, not to the base tables.
                    strsql += " SELECT TXNSEQNO,TRUNC(CREATEDON) CREATEDON,CLIENTCODE,CLIENTTYPE,CASHSEGMENT,CASHCOMPENSATION,";
                    strsql += "FOSEGMENT,FOCOMPENSATION, ";
                    // The reversal columns keep only the negative part of the ECCS totals. For
                    // example, a CASHECCSTOTAL of -20 gives -20 here and adds 0 to ENDCASHSEGMENT,
                    // while a total of 30 gives 0 here and adds 30 there.
                    strsql += "CASE WHEN CASHECCSTOTAL < 0 THEN CASHECCSTOTAL ELSE 0 END CASHECCSREVERSEL,";
                    strsql += "CASE WHEN FOECCSTOTAL < 0 THEN FOECCSTOTAL ELSE 0 END FOECCSREVERSEL, ";
                    // These scalar subqueries are not tied to the row's client, so every row
                    // repeats the same firm-wide total for that date. The date is inlined as
                    // dd-MMM-yy text, and the database converts it to compare it with
                    // transactiondate.
                    strsql = strsql + "NVL((select SUM(endbalance) from ldapp0003 where transactiondate = '" + tdTransactiondate.ToString("dd-MMM-yy") + "' and alterationtype = 'CASHCREDIT'),0) ";
                    strsql += "CASHCOMPENSATIONOUST, ";
                    strsql = strsql + "NVL((select SUM(endbalance) cashcompensation from ldapp0003 where transactiondate = '" + tdTransactiondate.ToString("dd-MMM-yy") + "' and alterationtype = 'FOCREDIT'),0) FOCOMPENSATIONOUST, ";
                    strsql = strsql + "NVL((select SUM(endbalance) endcompensation from ldapp0003 where transactiondate = '" + tdEnddate.ToString("dd-MMM-yy") + "' and alterationtype = 'CASHCREDIT'),0) ";
                    strsql += "ENDCASHCOMPENSATIONOUST, ";
                    // The output CASHUNSETTLED keeps only a negative balance. A positive one is
                    // instead subtracted inside ENDCASHSEGMENT, which reads G's unclamped value.
                    strsql += "CASE WHEN CASHUNSETTLED < 0 THEN CASHUNSETTLED ELSE 0 END CASHUNSETTLED, ";
                    if (tnCashcomcombined == 0)
                    {
                        // ENDCASHSEGMENT is not clamped. Example: billing 500, refund 100,
                        // unsettled 50 and ECCS -20 give 500 - 100 - 50 + 0 = 350.
                        strsql += "((case when CASHBILLING is null then 0 else CASHBILLING end) ";
                        strsql += "- (case when REFUND is null then 0 else REFUND End) ";
                        strsql += "- (case when ";
                        strsql += "CASHUNSETTLED > 0 then CASHUNSETTLED else 0 end) ";
                        strsql += "+ (CASE WHEN ";
                        strsql += "CASHECCSTOTAL > 0 THEN CASHECCSTOTAL ELSE 0 END)) ENDCASHSEGMENT, ";
                        // ENDFOSEGMENT is floored at zero. Example: FO billing 100, refund 30,
                        // ECCS 20 and unsettled 150 give -60, so the result is 0. With unsettled
                        // 50 the same inputs give 40.
                        strsql += "Case When ((case when FOBILLING is null then 0 else FOBILLING end) - (case when FOREFUND is null then 0 else FOREFUND End) ";
                        strsql += "+ (CASE WHEN ";
                        strsql += "FOECCSTOTAL > 0 THEN FOECCSTOTAL ELSE 0 END) ";
                        strsql += "- (case when ";
                        strsql += "FOUNSETTLED > 0 then FOUNSETTLED else 0 end)) <= 0 then 0 else (0 ";
                        strsql += "+ (CASE WHEN ";
                        strsql += "FOECCSTOTAL > 0 THEN FOECCSTOTAL ELSE 0 END)";
                        strsql += "- (case when ";
                        strsql += "FOUNSETTLED > 0 then FOUNSETTLED else 0 end) ";
                        strsql += "+ (case when FOBILLING is null then 0 else FOBILLING end) ";
                        strsql += "- (case when FOREFUND is null then 0 else FOREFUND End)) ";
                        strsql += "end ";
                        strsql += "ENDFOSEGMENT";
                        strsql += ", ";
                    }
                    else
                    {
                        // In combined mode both end segments are plain signed sums with no
                        // clamping, and they include compensation, which the separate mode leaves
                        // out.
                        strsql += "(CASHBILLING + CASHECCSTOTAL + CASHCOMPENSATION + CASHUNSETTLED) ENDCASHSEGMENT, (FOBILLING + FOECCSTOTAL + FOCOMPENSATION + FOUNSETTLED) ENDFOSEGMENT, ";
                    }
                    strsql += "SESSPROPRI_SHORTNAME,SEGMENT,SEGMENTTYPE,EXCH_CM_EX_CCPID,FOARGUE, ";
                    strsql += "CASHBILLING,REFUND,FOBILLING,FOREFUND,CASHECCSTOTAL,FOECCSTOTAL, ";
                    strsql += "MTFINTEREST,COLLATERALHELD,EXCESSBACKOUT,ADJUSTMENTS,ADJUSTMENTSFO,NET_NBUPLPSLB,NET_NBUPLPSLBFO ";
                    strsql += "FROM (Select A.TXNSEQNO,A.CREATEDON,A.CLIENTCODE,A.CLIENTTYPE,NVL(A.CASH_SEGM,0) CASHSEGMENT,NVL(A.FO_SEGM,0) FOSEGMENT, ";
                    // FOARGUE carries the same value as FOCOMPENSATION under a second name. The
                    // file writer reads it as the FO amount.
                    strsql += "NVL(Y.CASHCOMPENSATION,0) CASHCOMPENSATION,NVL(Y.FOCOMPENSATION,0) FOCOMPENSATION,NVL(Y.FOCOMPENSATION,0) FOARGUE, ";
                    strsql += "NVL(Y.CASHBILLING,0) CASHBILLING,NVL(Y.FOBILLING,0) FOBILLING,NVL(Y.REFUND,0) REFUND,NVL(Y.FOREFUND,0) FOREFUND, ";
                    strsql += "NVL(ECCS.CASHECCSTOTAL,0) CASHECCSTOTAL,NVL(ECCS.FOECCSTOTAL,0) FOECCSTOTAL,NVL(U.CASHUNSETTLEDTOTAL,0) CASHUNSETTLED,NVL(U.FOUNSETTLEDTOTAL,0) FOUNSETTLED, ";
                    strsql += "SG.SESSPROPRI_SHORTNAME,SG.SEGMENT,SG.SEGMENTTYPE,EX.EXCH_CM_EX_CCPID,MTF.MTFINTEREST,H.COLLATERALHELD,S.EXCESSBACKOUT,T.ADJUSTMENTS,T.ADJUSTMENTSFO,NB.NET_NBUPLPSLB,D.NET_NBUPLPSLBFO ";
                    // :firmnumber appears here and again in the trade subquery. With BindByName
                    // one parameter fills both places.
                    strsql += "FROM (Select * From ldapp0001 Where Firmnumber = :firmnumber";
                    // The financial year is inlined as a number rather than bound.
                    strsql = strsql + " and Financialyear = " + loLdcommon.gnFinancialyear + " ";
                    // Keeps client rows with no termination date or one after the end date.
                    strsql = strsql + "and (Termdate is null or Termdate > '" + tdEnddate.ToString("dd-MMM-yy") + "')) A ";
                    if (tnCashcomcombined == 0)
                    {
                        // Y collapses ldapp0003 to one row per client, counting only visible rows,
                        // so the LEFT JOIN adds at most one row per client and never drops clients
                        // without entries.
                        strsql += "LEFT OUTER JOIN (Select Clientcode, ";
                        strsql += "SUM(NVL(Cashbilling,0)) CASHBILLING, ";
                        strsql += "SUM(NVL(Fobilling,0)) FOBILLING, ";
                        strsql += "SUM(case when Alterationtype = 'CASHCREDIT' ";
                        strsql += "then Endbalance else 0 end) ";
                        strsql += "CASHCOMPENSATION, SUM(case when Alterationtype = 'FOCREDIT' ";
                        strsql += "then Endbalance Else 0 End) ";
                        strsql += "FOCOMPENSATION, ";
                        strsql += "SUM(case when Alterationtype = 'REFUND' ";
                        strsql += "and Segment = 'CASH' ";
                        strsql += "then Endbalance Else 0 End) ";
                        strsql += "REFUND, SUM(case when Alterationtype = 'REFUND' and Segment = 'FO' ";
                        strsql += "then Endbalance else 0 end) ";
                        strsql += "FOREFUND, SUM(case when Alterationtype = 'CASHUNSETTLED' ";
                        strsql += "then Endbalance Else 0 End) ";
                        strsql += "CASHUNSETTLED, SUM(case when Alterationtype = 'FOUNSETTLED' ";
                        strsql += "then Endbalance else 0 end) ";
                        strsql += "FOUNSETTLED ";
                        strsql += "From ldapp0003 ";
                        strsql += "Where Visible = 'Y' ";
                        strsql += "Group by Clientcode ";
                        strsql += ") Y ";
                        strsql += "on Y.Clientcode = A.Clientcode ";
                    }
                    else
                    {
                        strsql += "LEFT OUTER JOIN (Select Clientcode, ";
                        // Combined mode folds the CASH and FO billing and compensation into the
                        // CASH columns and fixes the FO and refund columns at 0. Unlike the
                        // separate branch, this subquery has no Visible filter.
                        strsql += "SUM(NVL(Cashbilling,0) + NVL(Fobilling,0)) CASHBILLING, 0 FOBILLING, SUM(NVL(Cashcompensation,0) + NVL(Focompensation,0)) CASHCOMPENSATION, 0 FOCOMPENSATION, 0 REFUND, 0 FOREFUND From ldapp0003 Group by Clientcode ";
                        strsql += ") Y on Y.Clientcode = A.Clientcode ";
                    }
                    // ECCS totals come from ldapp0002, grouped per client under the alias
                    // ECCSCLIENT so that the join column is unambiguous.
                    strsql += "LEFT OUTER JOIN (Select Clientcode ECCSCLIENT, ";
                    strsql += "SUM(case when Alterationtype = 'CASHECCS' then Endbalance else 0 end) CASHECCSTOTAL, ";
                    if (tnCashcomcombined == 0)
                    {
                        strsql += "SUM(case when Alterationtype = 'FOECCS' then Endbalance else 0 end) FOECCSTOTAL, ";
                        strsql += "SUM(case when Alterationtype = 'CASHECCS' and Endbalance < 0 then Endbalance else 0 end) CASHECCSDEBIT, ";
                        strsql += "SUM(case when Alterationtype = 'FOECCS' and Endbalance < 0 then Endbalance else 0 end) FOECCSDEBIT, ";
                        strsql += "SUM(case when Alterationtype = 'CASHPAYIN' ";
                        strsql += "then Endbalance else 0 end) CASHPAYIN, ";
                        strsql += "SUM(case when Alterationtype = 'FOPAYIN' ";
                        strsql += "then Endbalance else 0 end) FOPAYIN, ";
                        strsql += "SUM(case when Alterationtype = 'CASHADHOCDEBIT' ";
                        strsql += "then Endbalance else 0 end) CASHADHOCDEBIT, ";
                        strsql += "SUM(case when Alterationtype = 'FOADHOCDEBIT' ";
                        strsql += "then Endbalance else 0 end) FOADHOCDEBIT, ";
                        strsql += "SUM(case when Alterationtype = 'CASHADHOCCREDIT' ";
                        strsql += "then Endbalance else 0 end) CASHADHOCCREDIT, ";
                        strsql += "SUM(case when Alterationtype = 'FOADHOCCREDIT' ";
                        strsql += "then Endbalance else 0 end) FOADHOCCREDIT ";
                        strsql += "From ldapp0002 ";
                        strsql += "Group by Clientcode) ECCS ";
                    }
                    else
                    {
                        strsql += "SUM(case when Alterationtype = 'FOECCS' then Endbalance else 0 end) FOECCSTOTAL From ldapp0002 Group by Clientcode) ECCS ";
                    }
                    strsql += "on ECCS.ECCSCLIENT = A.Clientcode ";
                    // The MTF, collateral, excess and adjustment joins each group by client, so
                    // each adds at most one row per client. Clients without entries get nulls.
                    strsql += "LEFT OUTER JOIN (Select Clientcode MTFCLIENT, SUM(NVL(Rate,0)) MTFINTEREST ";
                    strsql += "From ldapp0059 Where Intracompanytransfer_yn = 0 Group by Clientcode) MTF on MTF.MTFCLIENT = A.Clientcode ";
                    strsql += "LEFT OUTER JOIN (Select Clientcode COLLCLIENT, SUM(NVL(Collateralheld,0)) COLLATERALHELD ";
                    strsql += "From ldapp0073 ";
                    strsql += "Group by Clientcode) H on H.COLLCLIENT = A.Clientcode ";
                    strsql += "LEFT OUTER JOIN (Select Clientcode EXCESSCLIENT, SUM(NVL(Excess,0)) EXCESSBACKOUT ";
                    strsql += "From ldapp0034 Group by Clientcode) S on S.EXCESSCLIENT = A.Clientcode ";
                    // Adjustments are split by Segment, with CASH rows going to ADJUSTMENTS and FO
                    // rows to ADJUSTMENTSFO.
                    strsql += "LEFT OUTER JOIN (Select Clientcode ADJCLIENT, SUM(case when Segment = 'CASH' then Balancearamount else 0 end) ADJUSTMENTS, ";
                    strsql += "SUM(case when Segment = 'FO' then Balancearamount else 0 end) ADJUSTMENTSFO ";
                    strsql += "From ldapp0004 Group by Clientcode) T on T.ADJCLIENT = A.Clientcode ";
                    // Unsettled totals come from ldview099 rows with Trans_cat 'O', summed by
                    // segment and limited to NSE and BSE. They feed CASHUNSETTLED and FOUNSETTLED
                    // in G.
                    strsql += "LEFT OUTER JOIN (Select Cp UNSCLIENT, ";
                    if (tnCashcomcombined == 0)
                    {
                        strsql += "SUM(case when Trans_cat = 'O' ";
                        strsql += "and Seg = 'CASH' then Totalamt else 0 end) CASHUNSETTLEDTOTAL, ";
                        strsql += "SUM(case when Trans_cat = 'O' and Seg = 'FO' then Totalamt else 0 end) FOUNSETTLEDTOTAL, ";
                        strsql += "SUM(case when Trans_cat = 'V' ";
                        strsql += "and Seg = 'CASH' then Totalamt else 0 end) CASHSETTLEDTOTAL, ";
                        strsql += "SUM(case when Trans_cat = 'V' and Seg = 'FO' ";
                        strsql += "then Totalamt else 0 end) FOSETTLEDTOTAL, ";
                        strsql += "SUM(case when Seg = 'CASH' then NVL(Profitboth,0) else 0 end) ";
                        strsql += "CASHPROFIT, ";
                        strsql += "SUM(case when Seg = 'FO' then NVL(Profitboth,0) else 0 end) ";
                        strsql += "FOPROFIT, ";
                        strsql += "SUM(case when Seg = 'CASH' then NVL(Settallow,0) else 0 end) ";
                        strsql += "CASHSETTALLOW, ";
                        strsql += "SUM(case when Seg = 'FO' then NVL(Settallow,0) else 0 end) ";
                        strsql += "FOSETTALLOW ";
                        strsql += "From ldview099 ";
                        strsql += "Where ";
                        strsql += "Exch IN ('NSE','BSE') ";
                        strsql += "Group by Cp) U on U.UNSCLIENT = A.Clientcode ";
                    }
                    else
                    {
                        // Combined mode puts CASH and FO unsettled amounts into one column and has
                        // no exchange filter.
                        strsql += "SUM(case when Trans_cat = 'O' ";
                        strsql += "and Seg IN ('CASH','FO') then Totalamt else 0 end) CASHUNSETTLEDTOTAL, 0 FOUNSETTLEDTOTAL ";
                        strsql += "From ldview099 Group by Cp) U on U.UNSCLIENT = A.Clientcode ";
                    }
                    strsql += "LEFT OUTER JOIN (Select Cust_code, ";
                    // Sell rows count negatively. For example, a buy of 100 and a sell of 40 net
                    // to 60. NB covers items whose Commodityitem does not start with F, and D
                    // covers those that do.
                    strsql += "SUM(NVL(Nbuplpslb,0) * case when Sell_buy = 'S' then -1 else 1 end) NET_NBUPLPSLB ";
                    strsql += "From cospf01 ";
                    strsql += "Where Substr(Commodityitem,1,1) <> 'F' ";
                    strsql += "Group by Cust_code) NB on NB.Cust_code = A.Clientcode ";
                    strsql += "LEFT OUTER JOIN (Select Cust_code FOCUSTCODE, ";
                    strsql += "SUM(NVL(Nbuplpslb,0) * case when Sell_buy = 'S' then -1 else 1 end) NET_NBUPLPSLBFO ";
                    strsql += "From cospf01 Where Substr(Commodityitem,1,1) = 'F' ";
                    strsql += "Group by Cust_code) D on D.FOCUSTCODE = A.Clientcode ";
                    strsql += "LEFT OUTER JOIN (Select Clientcode PLEDGECLIENT, SUM(NVL(Balance,0)) PLEDGEBALANCE ";
                    strsql += "From ldapp0073 Where Main_counter Like '%ELTALIO' ";
                    strsql += "Group by Clientcode) J on J.PLEDGECLIENT = A.Clientcode ";
                    // Unlike the grouped joins, EX and SG are not aggregated. A client with
                    // several matching rows in ldapp0066 or ldapp0072 therefore appears once per
                    // match, and those rows stay adjacent after the final sort by client.
                    strsql += "LEFT OUTER JOIN (Select Clientcode EXCLIENTCODE, Exch_cm_ex_ccpid ";
                    strsql += "From ldapp0066 ";
                    strsql += "Where Exch_cm_ex_ccpid is not null ";
                    strsql += "and ";
                    strsql = strsql + "Userdefined8 = " + tnUserdefined8;
                    strsql += ") EX on EX.EXCLIENTCODE = A.Clientcode ";
                    strsql += "LEFT OUTER JOIN (Select Clientcode SEGCLIENT, Segment, Segmenttype, Sesspropri_shortname ";
                    strsql += "From ldapp0072 ";
                    strsql += "Where Segment is not null ";
                    strsql += ") SG on SG.SEGCLIENT = A.Clientcode ";
                    // Base client filters: an allowed transaction status, saved, with a code and
                    // type, active, and visible.
                    strsql += "Where A.Trans_Status Not In ('DH','MH','DY') ";
                    strsql += "and (A.Savedon is not null";
                    strsql += ") ";
                    strsql += "and A.Clientcode ";
                    strsql += "is not ";
                    strsql += "null ";
                    strsql += "and A.Clienttype is not null ";
                    strsql += "and A.Active = 1 ";
                    strsql += "and A.Visible = 'Y' ";
                    // The sum of the client's segment, billing, ECCS and cash unsettled amounts
                    // decides whether zero-activity clients are kept.
                    strsql += "and NVL(A.Cash_segm,0) ";
                    strsql += "+ NVL(A.Fo_segm,0) ";
                    strsql += "+ NVL(Y.CASHBILLING,0) ";
                    strsql += "+ NVL(Y.FOBILLING,0) ";
                    strsql += "+ NVL(ECCS.CASHECCSTOTAL,0) ";
                    strsql += "+ NVL(ECCS.FOECCSTOTAL,0) ";
                    strsql += "+ NVL(U.CASHUNSETTLEDTOTAL,0) ";
                    // With tnIgnorezeroTransaction 0 the threshold keeps practically every client,
                    // because the NVLs make the sum non-null. Any other value keeps only clients
                    // whose sum is non-zero.
                    if (tnIgnorezeroTransaction == 0)
                    {
                        strsql += ">= -999999999999 ";
                    }
                    else
                    {
                        strsql += "<> 0 ";
                    }
                    // A client must have a saved OL SEGMENTSTATUS entry in ldapp0002 effective by
                    // its save date. It must also have at least one visible NSE or BSE capital or
                    // derivative trade in ldapp0004 that passes the listed exclusions for this
                    // firm.
                    strsql += "and A.Clientcode in (Select Distinct Clientcode From ldapp0002 ";
                    strsql += "Where Savedon is not null ";
                    strsql += "and Ldmoduleidentifier = 'OL' ";
                    strsql += "and Alterationtype = 'SEGMENTSTATUS' ";
                    strsql += "and Savedon >= Altereffectivedate ";
                    strsql += "and Savedon >= Brancheffectivedate ";
                    strsql += "and Clientcode in (Select Clientcode ";
                    strsql += "From ldapp0004 ";
                    strsql += "Where Visible = 'Y' ";
                    strsql += "and Exchange IN ('NSE','BSE') ";
                    strsql += "and Segment IN ('CAPITAL','DERIVATIVE') ";
                    strsql += "and Instrument is not null ";
                    strsql += "and Companycode is not null ";
                    strsql += "and Quantity1 not like '%TM' ";
                    strsql += "and Quantity1 not like '%ML' ";
                    strsql += "and Clientcode not in ('99999') ";
                    strsql += "and Trdsetflag IN ('D','S') ";
                    strsql += "and Trans_type <> 'MR' ";
                    strsql += "and Brokerage <> -111 ";
                    strsql += "and Uni_ssi_indicator NOT IN ('AS','AW') ";
                    strsql += "and Autoupload_yn = 0 ";
                    strsql += "and Intracompanytransfer_yn = 0 ";
                    strsql += "and Vouchvisible = 'Y' ";
                    strsql += "and Companycode <> ' ' ";
                    strsql += "and Exchange <> ' ' ";
                    strsql += "and Firmnumber = :firmnumber" + ")) ";
                    // This is where the branch and sub-branch fragments built above are appended.
                    strsql = strsql + "and A.Clientcode is not null " + lcBranchframe + " " + llOrcond + " ";
                    strsql += "and A.Trans_Status is not null ";
                    // With tnOnlyActiveclients 1 only clients with no termination date are kept.
                    // Otherwise a termination date on or after creation is allowed, and a non-null
                    // Createdon is required only when zero-activity clients are kept.
                    if (tnOnlyActiveclients == 1)
                    {
                        strsql += "and A.Termdate is null ";
                    }
                    else
                    {
                        strsql += "and (A.Termdate is null or A.Termdate >= A.Createdon) ";
                        if (tnIgnorezeroTransaction == 0)
                        {
                            strsql += "and A.Createdon is not null ";
                        }
                    }
                    // NVL makes a null Userdefined8 count as 0, so with tnUserdefined8 0 such
                    // clients pass this filter. The EX join above uses plain equality, so those
                    // null rows supply no exchange id.
                    strsql += "and A.Clientcode in (Select Clientcode From ldapp0066 Where ";
                    strsql = strsql + "NVL(Userdefined8,0) = " + tnUserdefined8 + ") ";
                    // The tlPriderenfile flag takes precedence. With the flag false and
                    // tnIgnoreprovider non-zero, there is no provider filter at all.
                    if (tlPriderenfile)
                    {
                        strsql += "and A.Clientcode in (Select Clientcode From ldapp0066 Where Prideren_yn = 1) ";
                    }
                    else if (tnIgnoreprovider == 0)
                    {
                        strsql += "and A.Clientcode in (Select Clientcode From ldapp0066 Where Provider is not null) ";
                    }
                    // Closes the derived table G. Rows with a null client code are dropped and the
                    // rest are ordered by client.
                    strsql += ") G ";
                    strsql += "Where G.CLIENTCODE is not null ";
                    strsql += "Order by G.CLIENTCODE";
                }
                else
                {
                    // The standard query selects the fields the standard record layout writes,
                    // plus the balance and status columns used in the WHERE below.
                    strsql += "SELECT TXNSEQNO,CLIENTCODE,CLIENTTYPE,SESSPROPRI_SHORTNAME,CASHCOMPENSATION,CASHUNSETTLED,FOARGUE, ";
                    if (tnCashcomcombined == 0)
                    {
                        // The separate-mode end segments are not clamped here, unlike the FO
                        // segment in RMS mode. Example: billing 200, refund 50, unsettled -10 and
                        // ECCS 30 give 200 - 50 - 0 + 30 = 180.
                        strsql += "(NVL(CASHBILLING,0) ";
                        strsql += "- NVL(REFUND,0) ";
                        strsql += "- (case when CASHUNSETTLED > 0 then CASHUNSETTLED else 0 end) ";
                        strsql += "+ (case when CASHECCSTOTAL > 0 then CASHECCSTOTAL else 0 end)) ";
                        strsql += "ENDCASHSEGMENT, ";
                        strsql += "(NVL(FOBILLING,0) ";
                        strsql += "- NVL(FOREFUND,0) ";
                        strsql += "- (case when FOUNSETTLED > 0 then FOUNSETTLED else 0 end) ";
                        strsql += "+ (case when FOECCSTOTAL > 0 then FOECCSTOTAL else 0 end)) ";
                        strsql += "ENDFOSEGMENT, ";
                        strsql += "USERDEFINED1, USERDEFINED2, ";
                        strsql += "USERDEFINED3, ";
                        strsql += "USERDEFINED4";
                        strsql += ", ";
                    }
                    else
                    {
                        // In combined mode the outer select has no USERDEFINED1 to USERDEFINED4
                        // columns, although G still computes them.
                        strsql += "(CASHBILLING + CASHECCSTOTAL + CASHCOMPENSATION + CASHUNSETTLED) ENDCASHSEGMENT, (FOBILLING + FOECCSTOTAL + FOCOMPENSATION + FOUNSETTLED) ENDFOSEGMENT, ";
                    }
                    strsql += "CLIENTSTATUS ";
                    strsql += "FROM (Select A.TXNSEQNO, A.CLIENTCODE, A.CLIENTTYPE, A.SESSPROPRI_SHORTNAME, ";
                    strsql += "NVL(Y.CASHCOMPENSATION,0) CASHCOMPENSATION, ";
                    strsql += "NVL(Y.CASHUNSETTLED,0) CASHUNSETTLED, ";
                    strsql += "NVL(Y.FOCOMPENSATION,0) FOARGUE, ";
                    strsql += "NVL(Y.CASHBILLING,0) CASHBILLING, NVL(Y.FOBILLING,0) FOBILLING, ";
                    strsql += "NVL(Y.REFUND,0) REFUND, ";
                    strsql += "NVL(Y.FOREFUND,0) FOREFUND, ";
                    strsql += "NVL(Y.FOUNSETTLED,0) FOUNSETTLED, ";
                    strsql += "NVL(Y.CASHECCSTOTAL,0) CASHECCSTOTAL, ";
                    strsql += "NVL(Y.FOECCSTOTAL,0) FOECCSTOTAL";
                    strsql += ", ";
                    // Each user-defined column is returned only when its flag is exactly 1. Any
                    // other value, such as 0 or 2, yields null.
                    strsql = strsql + "Case When 1 = " + tnUserdefined1 + " ";
                    strsql += "Then A.Userdefined1 Else Null End USERDEFINED1, ";
                    strsql = strsql + "Case When 1 = " + tnUserdefined2 + " ";
                    strsql += "Then A.Userdefined2 Else Null End USERDEFINED2, ";
                    strsql = strsql + "Case When 1 = " + tnUserdefined3 + " ";
                    strsql += "Then A.Userdefined3 Else Null End USERDEFINED3, ";
                    strsql = strsql + "Case When 1 = " + tnUserdefined4 + " ";
                    strsql += "Then ";
                    strsql += "A.Userdefined4 ";
                    strsql += "Else Null End USERDEFINED4, ";
                    // Status is judged against the database's current date at run time, not
                    // against tdEnddate.
                    strsql += "Case When A.Termdate is null ";
                    strsql += "or A.Termdate > sysdate ";
                    strsql += "Then 'ACTIVE' Else 'INACTIVE' End CLIENTSTATUS, ";
                    strsql += "Case When A.Modifiedon is null ";
                    strsql += "Then ";
                    strsql += "A.Createdon ";
                    strsql += "Else A.Modifiedon End LASTMODIFIED, ";
                    strsql += "NVL(";
                    // OPENINGBALANCE sums the client's ldapp0003 rows dated exactly on the
                    // transaction date. PERIODBALANCE uses BETWEEN, so both the start and end
                    // dates are included.
                    strsql = strsql + "(select SUM(Endbalance) from ldapp0003 Where Clientcode = A.Clientcode and Transactiondate = '" + tdTransactiondate.ToString("dd-MMM-yy") + "'),0) ";
                    strsql += "OPENINGBALANCE, ";
                    strsql = strsql + "NVL((select SUM(Endbalance) from ldapp0003 Where Clientcode = A.Clientcode and Transactiondate between '" + tdTransactiondate.ToString("dd-MMM-yy") + "' ";
                    strsql = strsql + "and '" + tdEnddate.ToString("dd-MMM-yy") + "'),0) ";
                    strsql += "PERIODBALANCE ";
                    strsql += "FROM ldapp0001 A ";
                    // This Y takes billing and refund amounts from Alterationtype values rather
                    // than from the Cashbilling and Fobilling columns used in RMS mode.
                    strsql += "LEFT OUTER JOIN (Select Clientcode, ";
                    strsql += "SUM(case when Alterationtype = 'CASHCREDIT' then Endbalance else 0 end) CASHCOMPENSATION, ";
                    strsql += "SUM(case when Alterationtype = 'FOCREDIT' then Endbalance else 0 end) FOCOMPENSATION, ";
                    strsql += "SUM(case when Alterationtype = 'CASHUNSETTLED' then Endbalance else 0 end) CASHUNSETTLED, ";
                    strsql += "SUM(case when Alterationtype = 'FOUNSETTLED' then Endbalance else 0 end) FOUNSETTLED, ";
                    strsql += "SUM(case when Alterationtype = 'CASHBILLING' then Endbalance else 0 end) CASHBILLING, ";
                    strsql += "SUM(case when Alterationtype = 'FOBILLING' then Endbalance else 0 end) FOBILLING, ";
                    strsql += "SUM(case when Alterationtype = 'REFUND' then Endbalance else 0 end) REFUND, ";
                    strsql += "SUM(case when Alterationtype = 'FOREFUND' then Endbalance else 0 end) FOREFUND, ";
                    strsql += "SUM(case when Alterationtype = 'CASHECCS' then Endbalance else 0 end) CASHECCSTOTAL, ";
                    strsql += "SUM(case when Alterationtype = 'FOECCS' then Endbalance else 0 end) FOECCSTOTAL ";
                    strsql += "From ldapp0003 Group by Clientcode) Y on Y.Clientcode = A.Clientcode ";
                    strsql += "Where A.Savedon is not null ";
                    // Applies the same provider rule as in RMS mode.
                    if (tlPriderenfile)
                    {
                        strsql += "and A.Clientcode in (Select Clientcode From ldapp0066 Where Prideren_yn = 1) ";
                    }
                    else if (tnIgnoreprovider == 0)
                    {
                        strsql += "and A.Clientcode in (Select Clientcode From ldapp0066 Where Provider is not null) ";
                    }
                    strsql += "and A.Trans_Status Not In ('DH','MH','DY') ";
                    strsql += "and A.Txnseqno is not null ";
                    strsql += "and A.Clientcode is not null ";
                    strsql += "and A.Firmnumber = :firmnumber ";
                    strsql = strsql + "and A.Active = 1 " + lcBranchframe + " " + llOrcond + " ";
                    strsql = strsql + "and A.Financialyear = " + loLdcommon.gnFinancialyear + " ";
                    strsql = strsql + "and (A.Termdate is null or A.Termdate > '" + tdEnddate.ToString("dd-MMM-yy") + "') ";
                    strsql += ") G ";
                    // In separate mode a client is kept if any amount or balance is non-zero, or
                    // if its status is ACTIVE.
                    if (tnCashcomcombined == 0)
                    {
                        strsql += "Where NVL(CASHCOMPENSATION,0) + NVL(FOARGUE,0) <> 0 or COALESCE(";
                        strsql += "CASHUNSETTLED";
                        strsql += ", 0";
                        strsql += ", ";
                        strsql += "FOUNSETTLED) <> 0 ";
                        strsql += "or NVL(CASHBILLING,0) <> 0 ";
                        strsql += "or NVL(FOBILLING,0) <> 0 ";
                        strsql += "or NVL(REFUND,0) <> 0 ";
                        strsql += "or NVL(FOREFUND,0) <> 0 ";
                        strsql += "or NVL(CASHECCSTOTAL,0) <> 0 ";
                        strsql += "or NVL(FOECCSTOTAL,0) <> 0 ";
                        strsql += "or NVL(OPENINGBALANCE,0) <> 0 ";
                        strsql += "or NVL(PERIODBALANCE,0) <> 0 ";
                        strsql += "or CLIENTSTATUS ";
                        strsql += "= 'ACTIVE' ";
                        strsql += "or 1 = 0 ";
                    }
                    else
                    {
                        // In combined mode only non-zero compensation or cash unsettled amounts
                        // keep a client. Being ACTIVE alone does not.
                        strsql += "Where NVL(CASHCOMPENSATION,0) + NVL(FOARGUE,0) <> 0 or COALESCE(";
                        strsql += "CASHUNSETTLED, 0) <> 0 ";
                    }
                    strsql += "Order by ";
                    strsql += "CLIENTCODE";
                }

                // The firm number is added last and bound as DBNull when null. Its position in the
                // list does not matter because of the by-name binding below.
                larrParameters.Add(new OracleParameter("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));
                OracleCommand loCommand = new OracleCommand(strsql, loLdcommon.gcConn);
                // Without BindByName, ODP.NET binds by position. That would misalign these
                // parameters with the SQL, and the repeated :firmnumber in the RMS query would
                // need two entries.
                loCommand.BindByName = true;
                loCommand.Parameters.AddRange(larrParameters.ToArray());
                // Replaces the adapter held on the shared loLdcommon object, so the object keeps
                // the one used for this query.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(larrDataTable);

                // With no rows, no file is created and tblExport stays null.
                if (larrDataTable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "ERROR620293 : No records found to generate because no client has trigger any transaction  on date : " + tdTransactiondate.ToString("dd-MMM-yy");
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                string lcFileName = String.Empty;
                // The name combines the folder, the transaction date as yyyyMMdd, and a fixed
                // suffix, so a rerun for the same date writes to the same path.
                lcFileName = tcFilepath1 + "\\" + tdTransactiondate.ToString("yyyyMMdd") + "_0F04_Limits.csv";

                // This StreamWriter constructor overwrites an existing file instead of appending
                // to it.
                objStreamWriter = new StreamWriter(lcFileName);
                objStreamWriter.WriteLine("#RT_RECTYPE,member_tmmcode,sesspropri_shortname,prcd_code,date");

                // The file name is recorded before any rows are written. tbl reaches the caller
                // only if the whole loop succeeds.
                DataRow larrNewRow = tbl.NewRow();
                larrNewRow["filename"] = lcFileName;
                tbl.Rows.Add(larrNewRow);
                // The counter is incremented for every row looped over, including RMS rows that
                // are not written, so it ends equal to the row count.
                int lnTotalcount = 0;
                bool lvWriteline = true;

                for (int i = 0; i <= larrDataTable.Rows.Count - 1; i++)
                {
                    // Standard layout: txnseqno, MBR plus the short name unless it is "F", "F" in
                    // its own field when it is, the negated cash compensation, the client type,
                    // and the negated FO amount, separated by fixed quoted text fields. For
                    // example, a cash compensation of 250 is written as -250.
                    if (!tlbRMSlimit)
                    {
                        // With tnUnrecoamountinadhoc 1, the cash unsettled amount follows the
                        // first fixed text and the last field ends with a quote character instead
                        // of the negated FOARGUE.
                        objStreamWriter.WriteLine(Convert.ToString(larrDataTable.Rows[i]["txnseqno"]).Trim() + ",MBR" +
                           (Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() != "F" ? Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() : "") + "," +
                            (Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() == "F" ? Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() : "") + "," +
                            System.Convert.ToString(Convert.ToDouble(larrDataTable.Rows[i]["cashcompensation"]) * -1) + ",\"PPCXCG" +
                            (tnUnrecoamountinadhoc == 1 ? Convert.ToDouble(larrDataTable.Rows[i]["cashunsettled"]).ToString() : "") + ",MBR" +
                            System.Convert.ToString(larrDataTable.Rows[i]["clienttype"]).Trim() + ",\"PPNZEJ" +
                            (tnUnrecoamountinadhoc == 1 ? "\"" : System.Convert.ToString(Convert.ToDouble(larrDataTable.Rows[i]["foargue"]) * -1))
                            );
                    }
                    else if (Convert.ToString(larrDataTable.Rows[i]["SESSPROPRI_SHORTNAME"]).Trim() == "CASH" &&
                        Convert.ToString(larrDataTable.Rows[i]["segment"]) != "\"" ||
                        Convert.ToString(larrDataTable.Rows[i]["SESSPROPRI_SHORTNAME"]).Trim() != "CASH")
                    {
                        // The else-if above is reached when the short name is not CASH, or when it
                        // is CASH and the segment is not exactly one double-quote character,
                        // because && binds before ||. A null short name reads as "" and takes the
                        // non-CASH path.
                        string clientrec = string.Empty;

                        // A CASH row is skipped only when it has a blank exchange id and both
                        // FOARGUE and cash compensation are 0. Otherwise its record key is
                        // txnseqno followed directly by the segment.
                        if (Convert.ToString(larrDataTable.Rows[i]["SESSPROPRI_SHORTNAME"]).Trim() == "CASH")
                        {
                            lvWriteline = true;
                            if (string.IsNullOrWhiteSpace(larrDataTable.Rows[i]["exch_cm_ex_ccpid"].ToString().Trim()))
                            {
                                if (Convert.ToDouble(larrDataTable.Rows[i]["foargue"]) == 0)
                                {
                                    if (Convert.ToDouble(larrDataTable.Rows[i]["cashcompensation"]) == 0)
                                    {
                                        lvWriteline = false;
                                    }
                                }
                            }
                            if (lvWriteline)
                            {
                                // There is no separator between the two parts. For example,
                                // txnseqno "1024" with segment S gives "1024S".
                                clientrec = Convert.ToString(larrDataTable.Rows[i]["txnseqno"]).Trim() + Convert.ToString(larrDataTable.Rows[i]["segment"]);
                            }
                        }
                        else
                        {
                            // Non-CASH rows always write, keyed by txnseqno alone.
                            clientrec = Convert.ToString(larrDataTable.Rows[i]["txnseqno"]).Trim();
                            lvWriteline = true;
                        }

                        
                        if (lvWriteline)
                        {
                            // For FO-type rows with this one segment code, both amount fields are
                            // replaced by a single quote character.
                            bool llBlankamount = Convert.ToString(larrDataTable.Rows[i]["segmenttype"]) == "FO" &&
                                Convert.ToString(larrDataTable.Rows[i]["segment"]) == "PPNZEF";
                            // RMS layout: key, the same MBR and "F" short-name fields as the
                            // standard layout, the negated cash compensation, the exchange id,
                            // then fixed text and the negated FOARGUE. For example, a FOARGUE of
                            // -40 is written as 40.
                            objStreamWriter.WriteLine(clientrec + ",MBR" +
                            (Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() != "F" ? Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() : "") + "," +
                            (Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() == "F" ? Convert.ToString(larrDataTable.Rows[i]["sesspropri_shortname"]).Trim() : "") + "," +
                            (llBlankamount ? "\"" : System.Convert.ToString(Convert.ToDouble(larrDataTable.Rows[i]["cashcompensation"]) * -1)) + "," +
                            Convert.ToString(larrDataTable.Rows[i]["exch_cm_ex_ccpid"]).Trim() + ",\"PPNZEJ" +
                            (llBlankamount ? "\"" : System.Convert.ToString(Convert.ToDouble(larrDataTable.Rows[i]["foargue"]) * -1))
                            );
                        }
                        

                    }

                    lnTotalcount++;
                }
                // Closing before the statistics call flushes the buffer, so the file length and
                // last write time passed on below are final.
                if (objStreamWriter != null)
                {
                    objStreamWriter.Close();
                }
                // tlPriderenfile only chooses the label stored with the file statistics; both
                // branches record the same counts.
                if (tlPriderenfile)
                {
                    // Both the rows read and the rows counted passed here equal the query row
                    // count.
                    string lcSaveFileStats = loLdcommon.setUserImportFilesstat(System.DateTime.Now, "ELTALIO : Risk limit", lcFileName.Trim() + " ",
                " ",
                " ", 0, larrDataTable.Rows.Count, lnTotalcount, new FileInfo(lcFileName).Length, System.IO.File.GetLastWriteTime(lcFileName));
                }
                else
                {
                    loLdcommon.setUserImportFilesstat(System.DateTime.Now, "Download Txn : Risk limit", lcFileName.Trim() + " ",
                " ",
                " ", 0, larrDataTable.Rows.Count, lnTotalcount, new FileInfo(lcFileName).Length, System.IO.File.GetLastWriteTime(lcFileName));
                }
                // Only this success path hands the one-row file-name table to the caller.
                tblExport = tbl;

                // The success message reports the number of rows queried, which includes RMS rows
                // that were skipped in the file.
                loLdcommon.gcErrormessage = "SUCCESS : Total no. of records downloaded - " + larrDataTable.Rows.Count.ToString();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return larrDataTable;
           
            }
            catch (Exception e)
            {

                // Stays 0 unless the stack trace ends with a ":line N" marker, which the runtime
                // adds only when debug symbols are available.
                int lineNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @":line ([0-9]+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @":line ([0-9]+)$").Index > 0)
                    {
                        lineNumber = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.LastIndexOf(":line") + 6));
                    }
                }
                loLdcommon.gcErrormessage = "ERROR444004 : Error : " + e.Message + Environment.NewLine + "ERROR Code : " + MethodBase.GetCurrentMethod().Name +
                    "\nat Line Number : " + lineNumber;

                // The log receives strsql as it stood at the failure, which is the full query if
                // the failure came during Fill or file writing.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, strsql);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // A file that was already started stays on disk with the rows written before the
                // failure, and tblExport remains null.
                if (objStreamWriter != null)
                {
                    objStreamWriter.Close();
                }
                return null;

            }
        }
  
    }
}
