/*
 * Builds and runs a margin pledge register query against Oracle and returns the rows as a
 * DataTable, or null after recording a message on the shared ldclasslibrary object. Filter
 * fragments for branch, scrip, client and record type are built first; each user-supplied value is
 * added to one OracleCommand as a named bind, and its placeholder is spliced into the SQL text.
 * The query is one of two near-identical three-part UNION ALL statements, chosen by
 * tnAngleselection, which differ mainly in using party_code1/series or party_code2/grp. The method
 * relies on the caller's open connection and always closes it before returning once that check
 * passes, so a caller must reopen it before the next call. Errors are reported through
 * gcErrormessage and WriteToErrorLog rather than thrown.
 */
using System;
using System.Data;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;


namespace commonregister
{
    public partial class Register
    {
        /// <summary>
        /// Returns detail rows (ord '1'), per-party-per-scrip totals (ord '2') and per-party totals
        /// (ord '3') in one table. tnAngleselection 1 selects the party_code1/series variant and
        /// any other value the party_code2/grp variant. tcScripfilter and tcClientfilter are
        /// comma-separated lists, and an empty or null list adds no condition. tdStartdate and
        /// tdEnddate are only used when tlIgnoredate is false. tcRecordtype narrows ref_flag, and
        /// an unrecognised value narrows nothing.
        /// </summary>
        public DataTable getMarginPledgeregister(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcScripfilter, string tcClientfilter, bool tlIgnoredate, string tcRecordtype)
        {
            // Declared outside the try so the catch block can pass whatever SQL had been built so
            // far to the error log.
            string SQLQuery = System.String.Empty;
            DataTable loDt = new DataTable();
            OracleCommand loCmd = new OracleCommand();
            // Binding by name lets one placeholder, such as the firm number bind, appear many
            // times in the text while being supplied only once. Positional binding would instead
            // need one parameter per occurrence, in order.
            loCmd.BindByName = true;

            string lcBranchfilter, lcPartyfilter;
            int lnLoop;
            string lcTempFilter, lcQuerypart;
            try
            {
                // The connection is not opened here. A closed connection ends the call at once
                // with a message and a null result, and nothing is bound or run.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database connection is closed.";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused before any query is built. This is
                // the only early exit that also closes the connection.
                if (Environment.Is64BitOperatingSystem & !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Please Set the project property compile tab Platform target property to AnyCPU";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }



                /********************* BRANCH FILTER  *************************/
                string lcFirmbind = AddBind(loCmd, "firmnumber", loLdcommon.gcFirmnumber);
                // The firm bind above is the first parameter added, so AddBind names it
                // firmnumber0. Both filter strings start empty, so callers outside the branch rule
                // below get no branch restriction.
                lcBranchfilter = "";
                lcPartyfilter = "";
                // Only branch ids whose first character is "2", other than "2000" itself, are
                // restricted. An empty gcBranchid makes Substring throw, which lands in the catch
                // and yields null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "2" & loLdcommon.gcBranchid != "2000")
                {
                    // gnSubho of 1 restricts to a list of sub-branches, and any other value
                    // restricts to the user's single branch code.
                    if (loLdcommon.gnSubho == 1)
                    {
                        lnLoop = 1;
                        lcBranchfilter = " and l.subbroker in ( ";
                        // Builds the IN list from gaSubbranchho and stops at the first blank entry
                        // after the first. For example, with {"A","B",""} and one parameter
                        // already bound, the loop emits :subbranch1, then a comma because "B" is
                        // not blank, then :subbranch2, then ") " because the next entry is blank,
                        // and the loop breaks.
                        for (lnLoop = 0; lnLoop <= loLdcommon.gaSubbranchho.Length - 1; lnLoop++)
                        {
                            lcBranchfilter = lcBranchfilter + " " + AddBind(loCmd, "subbranch", loLdcommon.gaSubbranchho[lnLoop]) + " ";
                            if (lnLoop + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if (loLdcommon.gaSubbranchho[lnLoop + 1].Trim() != string.Empty)
                                {
                                    lcBranchfilter = lcBranchfilter + ",";
                                }
                                else
                                {
                                    lcBranchfilter = lcBranchfilter + ") ";
                                    break;
                                }
                            }
                        }
                        // When the array has no blank entry the loop ends without a closing
                        // bracket, so one is added here. When the loop already closed the list,
                        // this check stops a second bracket from being added.
                        if (!lcBranchfilter.EndsWith(") "))
                        {
                            lcBranchfilter = lcBranchfilter + ") ";
                        }
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1
                        || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1
                        || loLdcommon.gnCrossdealerfilter == 1)
                        {
                            lnLoop = 0;
                            lcPartyfilter = lcPartyfilter + " and l.sett_no in (";
                            for (lnLoop = 0; lnLoop <= loLdcommon.gaSubbranchcode.Length - 1; lnLoop++)
                            {
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }
                                else if (loLdcommon.gnCrossdealerfilter == 1)
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' " + " and l.sett_no <> " + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }
                                else
                                {
                                    lcPartyfilter = lcPartyfilter + " '" + loLdcommon.gaSubbranchcode[lnLoop] + "' ";
                                }

                                if (lnLoop + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[lnLoop + 1].Trim() != string.Empty)
                                    {
                                        lcPartyfilter = lcPartyfilter + ",";
                                    }
                                    else
                                    {
                                        lcPartyfilter = lcPartyfilter + ") ";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A single bind on gcBranchcode. The name is branchcode1 because the firm
                        // bind already occupies index 0.
                        lcBranchfilter = " and l.subbroker = " + AddBind(loCmd, "branchcode", loLdcommon.gcBranchcode);
                    }
                }

                /******************** SCRIP FILTER  *************************/
                lcTempFilter = "";
                // The scrip and client fragments go into lcTempFilter, which is appended to the
                // ord '1' and ord '2' parts but not to the ord '3' part.
                if (!string.IsNullOrEmpty(tcScripfilter))
                {
                    // Angle 1 filters the series column, and the other angle filters grp, matching
                    // the column each variant reports as series.
                    if (tnAngleselection == 1)
                    {
                        // Each comma-separated entry becomes its own bind. For example, "ABC,XYZ"
                        // after one earlier parameter yields ":scrip1,:scrip2", which gives
                        // "series in (:scrip1,:scrip2)".
                        lcTempFilter = lcTempFilter + " and series in (" + AddBindList(loCmd, "scrip", tcScripfilter) + ")";
                    }
                    else
                    {
                        lcTempFilter = lcTempFilter + " and grp in (" + AddBindList(loCmd, "scrip", tcScripfilter) + ")";
                    }
                }

                // Client codes are matched against party_code1 or party_code2 to match the party
                // column the chosen variant reports.
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    if (tnAngleselection == 1)
                    {
                        lcTempFilter = lcTempFilter + " and party_code1 in (" + AddBindList(loCmd, "client", tcClientfilter) + ")";
                    }
                    else
                    {
                        lcTempFilter = lcTempFilter + " and party_code2 in (" + AddBindList(loCmd, "client", tcClientfilter) + ")";
                    }
                }

                /********************  Generic Filter  *************************/
                SQLQuery = string.Empty;
                if (tnAngleselection == 1)
                {
                    // Record type is trimmed and upper-cased here, so the match ignores case. A
                    // type not listed adds no ref_flag condition, which returns every flag.
                    switch (tcRecordtype.Trim().ToUpper())
                    {
                        case "PO":
                            lcTempFilter = lcTempFilter + " and ref_flag = 'PO' ";
                            break;

                        case "SOLD":
                            lcTempFilter = lcTempFilter + " and ref_flag = 'OS' ";
                            break;

                        case "UNSOLD":
                            lcTempFilter = lcTempFilter + " and ref_flag in ('SR','AL')";
                            break;

                        // These three types share the same ref_flag condition. TRANSFERREDIN and
                        // COLLATERALIN are told apart only by the repoflag condition added to the
                        // ord '3' part further down.
                        case "RELEASED":
                        case "TRANSFERREDIN":
                        case "COLLATERALIN":
                            lcTempFilter = lcTempFilter + " and ref_flag = 'ST' ";
                            break;
                    }

                    // The ord '1' part returns one row per pledge receipt. It is wrapped in an
                    // outer SELECT DISTINCT that trims the sebiregno text when it starts with NSE.
                    // Because it does not join the repo transaction table, its repo columns are
                    // constants or empty strings. The outer join to the bbranch subquery keeps
                    // rows that have no client_brok_details match, with ubbranch left null. A
                    // missing party close-out date is treated as far in the future, so such
                    // parties are kept.
                    SQLQuery = " select distinct ord,sett_no,sett_type,party_code,party_name,celldate,celltime,scrip_name,scrip_code,series,quantity,orignquantity, " +
                        " srate,groupsett_no,batchno,ref_flag,ppcode,delivery_no,branch_code as subbroker,ubbranch,firm_id,firmname as firmname, " +
                        " selfdate,CASE WHEN (sebiregno LIKE 'NSE%') THEN SUBSTR(sebiregno,12,LENGTH(sebiregno) - 11) ELSE sebiregno END AS sebiregno, " +
                        " noncblrestriction,crossmarginflag,scripisin,tscode,tslot,selftransfercode,tradedate,lastupdateddate,clientid,isreponame,settlementtype,buytype, " +
                        " repoflag,repotransstatusdisp,currname,exchangerate,branchsebibpid " +
                        " from ( " +
                        " select '1' ord,sett_no, sett_type, trim(party_code1) party_code, " +
                        " trim(party_name) party_name, celldate, celltime, scrip_name, " +
                        " scrip_code, series, quantity, orignquantity, srate, groupsett_no, " +
                        " batchno, ref_flag, ppcode, delivery_no,decode(ref_flag,'PO',branch_code,b.subbroker) branch_code,c.firm_id,c.firmname," +
                        " nvl(pledgepreferenceids,0) as pledgepreferenceids, case when c.sebiregno in('PMS/INB/E/2014','MSM/INB000004339') " +
                        " then ( SELECT DECODE(SEBIREGNO,'PMS/INB/E/2014','PMS/INB/E02/2014','MSM/INB/B02/11') " +
                        " FROM AXISADMIN.FIRMMST WHERE FIRMNUMBER = c.firmnumber " +
                        " and REPLACE(SEBIREGEFFECTFROM,'-') = REPLACE((SELECT max(SEBIREGEFFECTFROM) SEBIREGEFFECTFROM " +
                        " FROM AXISADMIN.FIRMMST WHERE FIRMNUMBER = c.firmnumber),'-'))" +
                        " else c.sebiregno end as sebiregno, " +
                        " b.settdatetime as selfdate,0 as noncblrestriction,0 as crossmarginflag,scripisin,tscode,tslot,f.dpid as selftransfercode, " +
                        " '' as tradedate,'' as lastupdateddate , '' as clientid,'H' as isreponame,'' as repoflag,'' as settlementtype,'' as buytype, " +
                        " 'Successfull' as repotransstatusdisp ,currency_name as currname ,1 as exchangerate,g.dpid as branchsebibpid ,g.SEBIBPID as branchsebibpid, " +
                        " bbranch.branch_code1 as ubbranch " +
                        " from conts2day.pledgereceipt_log@rlnksett a,conts2day.soflist@rlnksett b,axisadmin.firmmst@rlnksett c,conts2day.clients@rlnksett d, " +
                        " mpoker.parties@rlnkden e,depositorymast f,axisadmin.currency_mast @acmlnk g, " +
                        " ( select branch_code as ubbranch,branch_code1  from msajag.client_brok_details where sett_no = " + lcFirmbind + " " +
                        " and sett_type = 'N' ) bbranch " +
                        " where a.delivery_no = b.doc_line_no   and a.scrip_code = b.scripcode and   a.series = b.scripgroup and   a.receipt_rl_vb = 'RL' " +
                        " and c.firmnumber = b.firmnumber and d.cltcode = b.sett_no and d.cltype = 'CLT' and d.rltoken ='F' and e.party_code1 = b.sett_no " +
                        " and e.institutional_flag  in ('I','K','T') and e.corpcode = f.participantid and e.depositorycode = f.status " +
                        " and nvl(e.closeoutdate,'31-DEC-2099') >= sysdate and e.currency_id = g.currency_code and b.subbroker = bbranch.ubbranch(+) " + lcTempFilter + lcBranchfilter;

                    // Dates are sent as dd-MMM-yyyy literals and compared with celldate, so Oracle
                    // converts them using the session's date settings. The month abbreviation
                    // comes from the current thread culture.
                    if (!tlIgnoredate)
                    {
                        SQLQuery = SQLQuery + " and celldate between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' and '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    }

                    // This bracket closes the inner select, so DISTINCT applies to the ord '1'
                    // rows only. UNION ALL then appends the total rows without removing
                    // duplicates.
                    SQLQuery = SQLQuery + " ) " + " union all ";

                    // The ord '2' part totals quantities per party and scrip. srate is a weighted
                    // average that ignores negative original quantities. For example, rows (srate
                    // 10, qty 100), (20, 300) and (50, -5) give (1000+6000+0)/400 = 17.5. When
                    // every weight is zero or negative, DECODE makes the divisor 1 and the result
                    // is 0, so division by zero cannot occur. The inner join to eqrepotrans on
                    // sebiorderid means only receipts with a repo transaction contribute. This
                    // part also accepts institutional flag 'O', which the ord '1' part does not.
                    SQLQuery = SQLQuery + " select '2' ord, ' ' as sett_no, '**' as sett_type, trim(party_code1) party_code,trim(party_name) party_name, " +
                    " to_date(null,'dd-mm-yyyy') as celldate, ' ' as celltime, scrip_name,scrip_code, series, round(sum(nvl(quantity,0)),0) quantity, " +
                    " round(sum(nvl(orignquantity,0)),0) as orignquantity, round((sum(srate * greatest(orignquantity,0))) /(decode(sum(greatest(" +
                    " orignquantity,0)),0,1,sum(greatest(orignquantity,0)))),2) as srate ,' ' groupsett_no,' ' batchno, ref_flag,ppcode ," +
                    " '1' delivery_no, decode(ref_flag,'PO',branch_code,b.subbroker) subbroker,bbranch.branch_code1 as ubbranch,axisadmin.fn_getfirmid(b.firmnumber) as firm_id,axisadmin.fn_getfirmname(b.firmnumber) as firmname ," +
                    " c.settlementdate as selfdate ,axisadmin.fn_getsebiregno(b.firmnumber) as sebiregno,noncblrestriction,crossmarginflag,scripisin,tscode, " +
                    " tslot,f.dpid as selftransfercode,(select to_char(max(tradedate),'dd-mm-yyyy') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid ) as tradedate, " +
                    " (select to_char(max(lastupdateddate),'dd-mm-yyyy hh24:mi:ss') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid ) as lastupdateddate,e.clientid as clientid, " +
                    " isreponame as isreponame, c.repoflag as repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end as settlementtype,ref_flag as buytype, " +
                    " y.repotransstatusdisp as repotransstatusdisp,currency_name as currname, 1 as exchangerate,g.dpid as branchsebibpid,g.SEBIBPID as branchsebibpid " +
                    " from conts2day.pledgereceipt_log@rlnksett a,conts2day.soflist@rlnksett b,axisadmin.firmmst@rlnksett c,conts2day.clients@rlnksett d, " +
                    " mpoker.parties@rlnkden e,depositorymast f,axisadmin.currency_mast @acmlnk g,reposettlement.eqrepotrans y, " +
                    " ( select branch_code as ubbranch,branch_code1  from msajag.client_brok_details where sett_no = " + lcFirmbind + " " +
                    " and sett_type = 'N' ) bbranch " +
                    " where a.delivery_no = b.doc_line_no and a.scrip_code = b.scripcode and a.series = b.scripgroup and a.receipt_rl_vb = 'RL' " +
                    " and c.firmnumber = b.firmnumber and d.cltcode = b.sett_no and d.cltype = 'CLT' and d.rltoken ='F' and e.party_code1 = b.sett_no  " +
                    " and e.institutional_flag  in ('I','O','K','T') and e.corpcode = f.participantid and e.depositorycode = f.status " +
                    " and nvl(e.closeoutdate,'31-DEC-2099') >= sysdate and e.currency_id = g.currency_code and y.cellexchorderid = c.sebiorderid and b.subbroker = bbranch.ubbranch(+) " + lcTempFilter + lcBranchfilter;

                    // The same date window is applied before grouping, so the totals cover only
                    // receipts inside the range.
                    if (!tlIgnoredate)
                    {
                        SQLQuery = SQLQuery + " and celldate between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' and '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    }

                    // celldate and celltime are in the grouping even though the select shows them
                    // as null. One ord '2' row is therefore produced per party, scrip, cell date
                    // and time, and the other grouped fields. UNION ALL matches columns by
                    // position, so a column change in one part has to be mirrored in all three
                    // parts.
                    SQLQuery = SQLQuery + " group by party_code1,party_name,ref_flag,scrip_name,scrip_code,series,ppcode,branch_code,b.subbroker,axisadmin.fn_getfirmid(b.firmnumber) ," +
                    " axisadmin.fn_getfirmname(b.firmnumber),celldate,celltime, b.firmnumber,c.settlementdate,noncblrestriction,crossmarginflag," +
                    " scripisin,tscode,tslot,f.dpid,c.sebiorderid,e.clientid,c.repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end," +
                    " y.repotransstatusdisp,currency_name,g.dpid,isreponame,g.SEBIBPID,bbranch.branch_code1 " +
                    " union all ";

                    // The ord '3' part totals per party across all scrips, with blank scrip
                    // columns, using the same weighted-average rate. It applies none of
                    // lcTempFilter, lcBranchfilter or the date window. It is restricted only by
                    // the joins, the firm number bind on both b and y, and the repoflag condition
                    // below.
                    SQLQuery = SQLQuery + " select '3' ord, ' ' as sett_no, '**' as sett_type, trim(party_code1) party_code,trim(party_name) party_name, " +
                    " to_date(null,'dd-mm-yyyy') as celldate, ' ' as celltime, ' ' as scrip_name,' ' as scrip_code, ' ' as series, round(sum(nvl(quantity,0)),0) quantity, " +
                    " round(sum(nvl(orignquantity,0)),0) as orignquantity, round((sum(srate * greatest(orignquantity,0))) /(decode(sum(greatest(" +
                    " orignquantity,0)),0,1,sum(greatest(orignquantity,0)))),2) as srate ,' ' groupsett_no,' ' batchno, ref_flag,' ' ppcode ," +
                    " '1' delivery_no, decode(ref_flag,'PO',branch_code,b.subbroker) subbroker,bbranch.branch_code1 as ubbranch,axisadmin.fn_getfirmid(b.firmnumber) as firm_id,axisadmin.fn_getfirmname(b.firmnumber) as firmname ," +
                    "c.settlementdate  as selfdate ,axisadmin.fn_getsebiregno(b.firmnumber) as sebiregno,noncblrestriction,crossmarginflag,scripisin,tscode, " +
                    " tslot,f.dpid as selftransfercode,(select to_char(max(tradedate),'dd-mm-yyyy') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid) as tradedate,  " +
                    " (select to_char(max(lastupdateddate),'dd-mm-yyyy hh24:mi:ss') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid  ) as lastupdateddate,e.clientid as clientid, " +
                    " isreponame as isreponame,c.repoflag as repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end as settlementtype,' ' as buytype, " +
                    " y.repotransstatusdisp as repotransstatusdisp, currency_name as currname, 1 as exchangerate,g.dpid as branchsebibpid,g.SEBIBPID as branchsebibpid " +
                    " from conts2day.pledgereceipt_log@rlnksett a,conts2day.soflist@rlnksett b,axisadmin.firmmst@rlnksett c,conts2day.clients@rlnksett d, " +
                    " mpoker.parties@rlnkden e,depositorymast f,axisadmin.currency_mast@acmlnk g,reposettlement.eqrepotrans y, " +
                    " ( select branch_code as ubbranch,branch_code1  from msajag.client_brok_details where sett_no = " + lcFirmbind + " " +
                    " and sett_type = 'N' ) bbranch " +
                    " where a.delivery_no = b.doc_line_no and a.scrip_code = b.scripcode and a.series = b.scripgroup and a.receipt_rl_vb = 'RL'  " +
                    " and c.firmnumber = b.firmnumber and d.cltcode = b.sett_no and d.cltype = 'CLT' and d.rltoken ='F' and e.party_code1 = b.sett_no  " +
                    " and e.institutional_flag  in ('I','O','K','T') and e.corpcode = f.participantid and e.depositorycode = f.status " +
                    " and nvl(e.closeoutdate,'31-DEC-2099') >= sysdate and e.currency_id = g.currency_code and y.cellexchorderid = c.sebiorderid and b.subbroker = bbranch.ubbranch(+) " +
                    " and b.firmnumber = " + lcFirmbind + " " +
                    " and y.firmnumber = " + lcFirmbind + " ";

                    // This comparison trims but does not upper-case, unlike the switch above. So
                    // only the exact upper-case spelling adds the repoflag condition, while any
                    // casing still adds the ref_flag condition to the other parts.
                    if (tcRecordtype.Trim() == "TRANSFERREDIN")
                    {
                        SQLQuery = SQLQuery + " and c.repoflag = 'T' ";
                    }
                    else if (tcRecordtype.Trim() == "COLLATERALIN")
                    {
                        SQLQuery = SQLQuery + " and c.repoflag = 'C' ";
                    }

                    // Scrip columns and cell date and time are dropped from this grouping, which
                    // collapses a party's scrips into one row per remaining grouped field.
                    SQLQuery = SQLQuery + " group by party_code1,party_name,ref_flag,branch_code,b.subbroker,axisadmin.fn_getfirmid(b.firmnumber) ," +
                    " axisadmin.fn_getfirmname(b.firmnumber),b.firmnumber,c.settlementdate,noncblrestriction,crossmarginflag," +
                    " scripisin,tscode,tslot,f.dpid,c.sebiorderid,e.clientid,c.repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end," +
                    " y.repotransstatusdisp,currency_name,g.dpid,isreponame,g.SEBIBPID,bbranch.branch_code1 ";
                }
                else
                {
                    // The angle-2 variant uses the same record-type mapping, so both angles treat
                    // each record type the same way.
                    switch (tcRecordtype.Trim().ToUpper())
                    {
                        case "PO":
                            lcTempFilter = lcTempFilter + " and ref_flag = 'PO' ";
                            break;

                        case "SOLD":
                            lcTempFilter = lcTempFilter + " and ref_flag = 'OS' ";
                            break;

                        case "UNSOLD":
                            lcTempFilter = lcTempFilter + " and ref_flag in ('SR','AL')";
                            break;

                        case "RELEASED":
                        case "TRANSFERREDIN":
                        case "COLLATERALIN":
                            lcTempFilter = lcTempFilter + " and ref_flag = 'ST' ";
                            break;
                    }

                    // This mirrors the angle-1 ord '1' part, except that it joins and reports
                    // party_code2, reports grp as series and reads pledgepreferenceid. The bind
                    // placeholders and their order of creation are unchanged, so the parameter
                    // names match the other variant.
                    SQLQuery = " select distinct ord,sett_no,sett_type,party_code,party_name,celldate,celltime,scrip_name,scrip_code,series,quantity,orignquantity, " +
                        " srate,groupsett_no,batchno,ref_flag,ppcode,delivery_no,branch_code as subbroker,ubbranch,firm_id,firmname as firmname, " +
                        " selfdate,CASE WHEN (sebiregno LIKE 'NSE%') THEN SUBSTR(sebiregno,12,LENGTH(sebiregno) - 11) ELSE sebiregno END AS sebiregno, " +
                        " noncblrestriction,crossmarginflag,scripisin,tscode,tslot,selftransfercode,tradedate,lastupdateddate,clientid,isreponame,settlementtype,buytype, " +
                        " repoflag,repotransstatusdisp,currname,exchangerate,branchsebibpid " +
                        " from ( " +
                        " select '1' ord,sett_no, sett_type, trim(party_code2) party_code, " +
                        " trim(party_name) party_name, celldate, celltime, scrip_name, " +
                        " scrip_code, grp series, quantity, orignquantity, srate, groupsett_no, " +
                        " batchno, ref_flag, ppcode, delivery_no,decode(ref_flag,'PO',branch_code,b.subbroker) branch_code,c.firm_id,c.firmname, " +
                        " nvl(pledgepreferenceid,0) as pledgepreferenceids , case when c.sebiregno in('PMS/INB/E/2014','MSM/INB000004339') " +
                        " then ( SELECT DECODE(SEBIREGNO,'PMS/INB/E/2014','PMS/INB/E02/2014','MSM/INB/B02/11') " +
                        " FROM AXISADMIN.FIRMMST WHERE FIRMNUMBER = c.firmnumber and REPLACE(SEBIREGEFFECTFROM,'-') = REPLACE ( " +
                        " (SELECT max(SEBIREGEFFECTFROM) SEBIREGEFFECTFROM FROM AXISADMIN.FIRMMST WHERE FIRMNUMBER = c.firmnumber),'-') " +
                        " ) else c.sebiregno end as sebiregno,b.settdatetime as selfdate,0 as noncblrestriction,0 as crossmarginflag,b.scripisin,tscode,tslot,f.dpid as selftransfercode, " +
                        " '' as tradedate,'' as lastupdateddate , '' as clientid,'H' as isreponame,'' as repoflag,'' as settlementtype, " +
                        " '' as buytype , 'Successfull' as repotransstatusdisp  ,currency_name as currname ,1 as exchangerate,g.dpid as branchsebibpid,g.SEBIBPID as branchsebibpid, " +
                        " bbranch.branch_code1 as ubbranch " +
                        " from conts2day.pledgereceipt_log@rlnksett a,conts2day.soflist@rlnksett b,axisadmin.firmmst@rlnksett c,conts2day.clients@rlnksett d, " +
                        " mpoker.parties@rlnkden e,depositorymast f,axisadmin.currency_mast @acmlnk g, " +
                        " ( select branch_code as ubbranch,branch_code1  from msajag.client_brok_details where sett_no = " + lcFirmbind + " " +
                        " and sett_type = 'N' ) bbranch " +
                        " where a.delivery_no = b.doc_line_no   and a.scrip_code = b.scripcode and   a.series = b.scripgroup and   a.receipt_rl_vb = 'RL' " +
                        " and c.firmnumber = b.firmnumber and d.cltcode = b.sett_no and d.cltype = 'CLT' and d.rltoken ='F' and e.party_code2 = b.sett_no " +
                        " and e.institutional_flag  in ('I','K','T') and e.corpcode = f.participantid and e.depositorycode = f.status " +
                        " and nvl(e.closeoutdate,'31-DEC-2099') >= sysdate and e.currency_id = g.currency_code and b.subbroker = bbranch.ubbranch(+) " + lcTempFilter + lcBranchfilter;

                    // The date window is spliced in here exactly as in the angle-1 variant.
                    if (!tlIgnoredate)
                    {
                        SQLQuery = SQLQuery + " and celldate between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' and '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    }

                    // As in angle 1, the bracket ends the DISTINCT subquery before the total rows
                    // are appended.
                    SQLQuery = SQLQuery + " ) " + " union all ";

                    // Angle-2 per-party-per-scrip totals, with the same weighted-average rate and
                    // repo join as the angle-1 ord '2' part, keyed on party_code2 and grp. buytype
                    // is blank here, whereas the angle-1 version fills it from ref_flag.
                    SQLQuery = SQLQuery + " select '2' ord, ' ' as sett_no, '**' as sett_type, trim(party_code2) party_code,trim(party_name) party_name, " +
                    " to_date(null,'dd-mm-yyyy') as celldate, ' ' as celltime, scrip_name,scrip_code, grp series, round(sum(nvl(quantity,0)),0) quantity, " +
                    " round(sum(nvl(orignquantity,0)),0) as orignquantity, round((sum(srate * greatest(orignquantity,0))) /(decode(sum(greatest(" +
                    " orignquantity,0)),0,1,sum(greatest(orignquantity,0)))),2) as srate ,' ' groupsett_no,' ' batchno, ref_flag,ppcode ," +
                    " '1' delivery_no, decode(ref_flag,'PO',branch_code,b.subbroker) subbroker,bbranch.branch_code1 as ubbranch,axisadmin.fn_getfirmid(b.firmnumber) as firm_id,axisadmin.fn_getfirmname(b.firmnumber) as firmname ," +
                    " settlementdate as selfdate ,axisadmin.fn_getsebiregno(b.firmnumber) as sebiregno,noncblrestriction,crossmarginflag,scripisin,tscode, " +
                    " tslot,f.dpid as selftransfercode,(select to_char(max(tradedate),'dd-mm-yyyy') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid ) as tradedate, " +
                    " (select to_char(max(lastupdateddate),'dd-mm-yyyy hh24:mi:ss') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid  ) as lastupdateddate,e.clientid as clientid, " +
                    " isreponame as isreponame, c.repoflag as repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end as settlementtype,' ' as buytype, " +
                    " y.repotransstatusdisp as repotransstatusdisp ,currency_name as currname, 1 as exchangerate,g.dpid as branchsebibpid,g.SEBIBPID as branchsebibpid " +
                    " from conts2day.pledgereceipt_log@rlnksett a,conts2day.soflist@rlnksett b,axisadmin.firmmst@rlnksett c,conts2day.clients@rlnksett d, " +
                    " mpoker.parties@rlnkden e,depositorymast f,axisadmin.currency_mast@acmlnk g,reposettlement.eqrepotrans y, " +
                    " ( select branch_code as ubbranch,branch_code1  from msajag.client_brok_details where sett_no = " + lcFirmbind + " " +
                    " and sett_type = 'N' ) bbranch " +
                    " where a.delivery_no = b.doc_line_no and a.scrip_code = b.scripcode and a.series = b.scripgroup and a.receipt_rl_vb = 'RL'  " +
                    " and c.firmnumber = b.firmnumber and d.cltcode = b.sett_no and d.cltype = 'CLT' and d.rltoken ='F' and e.party_code2 = b.sett_no  " +
                    " and e.institutional_flag  in ('I','O','K','T') and e.corpcode = f.participantid and e.depositorycode = f.status " +
                    " and nvl(e.closeoutdate,'31-DEC-2099') >= sysdate and e.currency_id = g.currency_code and y.cellexchorderid = c.sebiorderid and b.subbroker = bbranch.ubbranch(+) " + lcTempFilter + lcBranchfilter;

                    // The date condition has to come before GROUP BY, because the text appended
                    // next starts the grouping.
                    if (!tlIgnoredate)
                    {
                        SQLQuery = SQLQuery + " and celldate between '" + tdStartdate.ToString("dd-MMM-yyyy") + "' and '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    }

                    // The grouping uses party_code2 and grp in place of party_code1 and series.
                    // Otherwise it matches the angle-1 grouping, so each variant yields rows at
                    // the same level of detail.
                    SQLQuery = SQLQuery + " group by party_code2,party_name,ref_flag,scrip_name,scrip_code,grp,ppcode,branch_code,b.subbroker,axisadmin.fn_getfirmid(b.firmnumber) ," +
                    " axisadmin.fn_getfirmname(b.firmnumber),celldate,celltime, b.firmnumber,settlementdate,noncblrestriction,crossmarginflag," +
                    " scripisin,tscode,tslot,f.dpid,c.sebiorderid,e.clientid,c.repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end," +
                    " y.repotransstatusdisp,currency_name,g.dpid,isreponame,g.SEBIBPID,bbranch.branch_code1 " +
                    " union all ";

                    // Angle-2 per-party totals. Like its angle-1 counterpart, it ignores the
                    // scrip, client, branch, record-type and date filters and relies on the firm
                    // bind and repoflag.
                    SQLQuery = SQLQuery + " select '3' ord, ' ' as sett_no, '**' as sett_type, trim(party_code2) party_code,trim(party_name) party_name, " +
                    " to_date(null,'dd-mm-yyyy') as celldate, ' ' as celltime, ' ' as scrip_name,' ' as scrip_code, ' ' as series, round(sum(nvl(quantity,0)),0) quantity, " +
                    " round(sum(nvl(orignquantity,0)),0) as orignquantity, round((sum(srate * greatest(orignquantity,0))) /(decode(sum(greatest(" +
                    " orignquantity,0)),0,1,sum(greatest(orignquantity,0)))),2) as srate ,' ' groupsett_no,' ' batchno, ref_flag,' ' ppcode ," +
                    " '1' delivery_no, decode(ref_flag,'PO',branch_code,b.subbroker)  subbroker,bbranch.branch_code1 as ubbranch,axisadmin.fn_getfirmid(b.firmnumber) as firm_id,axisadmin.fn_getfirmname(b.firmnumber) as firmname ," +
                    "c.settlementdate  as selfdate ,axisadmin.fn_getsebiregno(b.firmnumber) as sebiregno,noncblrestriction,crossmarginflag,scripisin,tscode, " +
                    " tslot,f.dpid as selftransfercode,(select to_char(max(tradedate),'dd-mm-yyyy') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid) as tradedate,  " +
                    " (select to_char(max(lastupdateddate),'dd-mm-yyyy hh24:mi:ss') from reposettlement.eqrepocellstatus where cellexchorderid = c.sebiorderid  ) as lastupdateddate,e.clientid as clientid, " +
                    " isreponame  as isreponame,c.repoflag as repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end as settlementtype,' ' as buytype," +
                    " y.repotransstatusdisp as repotransstatusdisp, currency_name as currname, 1 as exchangerate,g.dpid as branchsebibpid,g.SEBIBPID as branchsebibpid " +
                    " from conts2day.pledgereceipt_log@rlnksett a,conts2day.soflist@rlnksett b,axisadmin.firmmst@rlnksett c,conts2day.clients@rlnksett d, " +
                    " mpoker.parties@rlnkden e,depositorymast f,axisadmin.currency_mast@acmlnk g ,reposettlement.eqrepotrans y, " +
                    " ( select branch_code as ubbranch,branch_code1  from msajag.client_brok_details where sett_no = " + lcFirmbind + " " +
                    " and sett_type = 'N' ) bbranch " +
                    " where a.delivery_no = b.doc_line_no and a.scrip_code = b.scripcode and a.series = b.scripgroup and a.receipt_rl_vb = 'RL'  " +
                    " and c.firmnumber = b.firmnumber and d.cltcode = b.sett_no and d.cltype = 'CLT' and d.rltoken ='F' and e.party_code2 = b.sett_no " +
                    " and e.institutional_flag  in ('I','O','K','T') and e.corpcode = f.participantid and e.depositorycode = f.status  " +
                    " and nvl(e.closeoutdate,'31-DEC-2099') >= sysdate and e.currency_id = g.currency_code and y.cellexchorderid = c.sebiorderid and b.subbroker = bbranch.ubbranch(+) " +
                    " and b.firmnumber = " + lcFirmbind + " " +
                    " and y.firmnumber = " + lcFirmbind + " ";

                    // This is case-sensitive in the same way as the angle-1 check.
                    if (tcRecordtype.Trim() == "TRANSFERREDIN")
                    {
                        SQLQuery = SQLQuery + " and c.repoflag = 'T' ";
                    }
                    else if (tcRecordtype.Trim() == "COLLATERALIN")
                    {
                        SQLQuery = SQLQuery + " and c.repoflag = 'C' ";
                    }

                    // The GROUP BY ends the statement. Nothing is appended after it, so no ORDER
                    // BY is applied and callers must sort on ord themselves if they need totals
                    // after details.
                    SQLQuery = SQLQuery + " group by party_code2,party_name,ref_flag,branch_code,b.subbroker,axisadmin.fn_getfirmid(b.firmnumber) ," +
                    " axisadmin.fn_getfirmname(b.firmnumber),b.firmnumber,c.settlementdate,noncblrestriction,crossmarginflag," +
                    " scripisin,tscode,tslot,f.dpid,c.sebiorderid,e.clientid,c.repoflag,case when c.repomatstatus = 'P' then 'Repay Process' else y.settlementtype end," +
                    " y.repotransstatusdisp,currency_name,g.dpid,isreponame,g.SEBIBPID,bbranch.branch_code1 ";
                }

                // Every placeholder in the text already has its parameter on loCmd, because
                // AddBind adds the parameter and returns the placeholder in a single step.
                loCmd.CommandText = SQLQuery;
                loCmd.Connection = loLdcommon.gcConn;
                // The adapter is stored on the shared loLdcommon object, so it stays reachable
                // after this call returns.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCmd);
                // Fill runs the command on the caller's connection and loads all result rows into
                // loDt.
                loLdcommon.moDataadapter.Fill(loDt);


                // The connection is closed after a successful fill, which leaves it closed for the
                // caller.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // gcErrormessage is also used on success to report the row count, so callers
                // cannot treat a non-empty message as a failure by itself.
                loLdcommon.gcErrormessage = "Total Number of Records : " + loDt.Rows.Count;

                return loDt;
            }
            catch (Exception ex)
            {
                // lcQuerypart stays empty unless the stack trace contains the marker text
                // somewhere after position 0. When it does, the part taken starts six characters
                // after where the match begins.
                lcQuerypart = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "BRANCH_ID ="))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "BRANCH_ID =").Index > 0)
                    {
                        lcQuerypart = ex.StackTrace.Substring(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "BRANCH_ID =").Index + 6);
                    }
                }
                // The message combines the exception text, this method's name from reflection, and
                // any extracted query part.
                loLdcommon.gcErrormessage = "Error Message: " + ex.Message + System.Environment.NewLine + "Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                              + " Query :" + lcQuerypart;
                // The connection is closed on failure too, so every path that gets past the
                // open-connection check leaves it closed.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The log entry carries the stack trace, the composed message, the firm number,
                // user id and login IP joined together, and the full SQL built so far.
                loLdcommon.WriteToErrorLog("PledgeDepositoryGateway",
                    ex.StackTrace,
                    loLdcommon.gcErrormessage,
                    loLdcommon.gcFirmnumber,
                    loLdcommon.gcUserid + loLdcommon.gcLoginipaddress,
                    SQLQuery);

                // Failure is signalled by a null result, never by a thrown exception, so callers
                // must check for null before using the table.
                return null;
            }
        }

        /// <summary>
        /// Adds one Varchar2 parameter to toCmd and returns its placeholder for splicing into SQL.
        /// Each call has to be made on the same command that later runs the SQL.
        /// </summary>
        private static string AddBind(OracleCommand toCmd, string tcPrefix, string tcValue)
        {
            // The name is the prefix plus the current parameter count, which grows by one with
            // each add. Names therefore stay unique within a command even when the prefix repeats,
            // for example scrip1, scrip2, client3.
            string lcName = tcPrefix + toCmd.Parameters.Count;
            // A null value is stored as DBNull.Value so the provider sends SQL NULL.
            toCmd.Parameters.Add(lcName, OracleDbType.Varchar2).Value = (object)tcValue ?? DBNull.Value;
            // The leading colon is Oracle's bind marker syntax.
            return ":" + lcName;
        }

        /// <summary>
        /// Turns a comma-separated string into a comma-separated list of placeholders, one bind per
        /// entry, in the order given.
        /// </summary>
        private static string AddBindList(OracleCommand toCmd, string tcPrefix, string tcValues)
        {
            // Entries are not trimmed, and empty entries are kept. For example, "A, B" binds "A"
            // and " B", and "A,,B" creates three binds, one of them empty. A null tcValues would
            // throw here, which the callers avoid by checking IsNullOrEmpty first.
            string[] laValues = tcValues.Split(',');
            for (int lnIndex = 0; lnIndex < laValues.Length; lnIndex++)
            {
                // Each entry is replaced in place by its placeholder, so the array ends up holding
                // bind names rather than values.
                laValues[lnIndex] = AddBind(toCmd, tcPrefix, laValues[lnIndex]);
            }
            // The result goes inside the caller's IN brackets. For example, two entries after
            // three existing parameters give ":client3,:client4".
            return string.Join(",", laValues);
        }
    }
}
