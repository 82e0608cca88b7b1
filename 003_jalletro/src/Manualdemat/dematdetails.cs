/*
 * Builds and runs one query that lists demat-settlement trades for a settlement filter, an
 * inclusive date range, an optional client and scrip, a transaction type, a depository and a
 * method, and returns them as a DataTable. The shared loldclasslibrary object supplies the open
 * connection, the firm number, the branch arrays and the filter flags. It also receives the
 * outcome: gcErrormessage holds either a row-count message or the error text, and moDataadapter
 * keeps the adapter used. The connection must be open on entry, and every later exit closes it, so
 * a caller has to reopen it before each call. A null return always means failure, with the reason
 * in gcErrormessage.
 */
using System;
using System.Data;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;


namespace Manualdemat
{
   
    public partial class dematdetails
    {
        /// <summary>
        /// Builds the SQL text step by step from the arguments and shared settings, fills a table,
        /// and closes the connection on every path after the first check. tcDematsettlementfilter
        /// is appended verbatim right after the firm-number condition, so it has to carry its own
        /// leading " AND ..." text.
        /// </summary>
        public DataTable getDemattradesfordelete(int tnAngleselection, string tcDematsettlementfilter, Ldcommon.ldclasslibrary loldclasslibrary, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository)
        {
            string lcSqlstring = string.Empty;
            string lctrantype;
            string lcDepository;
            int lnMethod;
            int lnsubtype;
            DataTable loDatatable;
            string lcFilter1;
            string lcFilter2;
            int i;
            string lcClientfilter1;
            string lcscripfilter1;
            string lcsubfilter;
            int lnerrorline;    
            try
            {
                // A connection that is already not open is reported without a Close call; every
                // later return closes it first.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Tradeplus database connection has been closed. Please reconnect and try again";
                    return null;
                }
                // A 32-bit process on a 64-bit operating system is rejected before any query is
                // built.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage = "1 EvbeMex x86 for 64 bit Operating system is not suported use EvbeMex x64";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                        return null;
                    }
                }
                // Both a null and an empty settlement filter stop the call here, so the query
                // never runs without that condition.
                if (string.IsNullOrEmpty(tcDematsettlementfilter))
                {
                    loldclasslibrary.gcErrormessage = "No Form any settlement number found. please select settlement number from the list/enter settlement number";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                    return null;
                }
                // An unmatched tcTrantype leaves an empty letter. The join on tad_demat then
                // compares dmt_type with the depository letter alone, for example "Sell" with an
                // unknown depository gives dmt_type='H'.
                lctrantype = string.Empty;
                switch (tcTrantype)
                {
                    case "Buy":
                        lctrantype = "E";
                        break;
                    case "Sell":
                        lctrantype = "H";
                        break;
                    default:
                        break;
                }
                // Combined with the transaction letter, "Sell" and "CDSL" give dmt_type='HC', and
                // "Buy" and "NSDL" give 'EN'.
                lcDepository = string.Empty;

                switch (tcDepository)
                {                   
                    case "NSDL":
                        lcDepository = "N";
                        break;
                    case "CDSL":
                        lcDepository = "C";
                        break;  
                    default:
                        break;
                }

                // Each method label maps to a numeric dmt_method code, and an unmatched label
                // keeps 0. Only "Nirman File" also sets a subtype, -1, which is used by the Nirman
                // branch of the sub-filter below.
                lnMethod = 0;
                lnsubtype = 0;
                switch (tcMethod)
                {
                    case "Online Generation":
                        lnMethod = 2;
                        break;
                    case "Online List":
                        lnMethod = 3;
                        break;
                    case "Dispatch":
                        lnMethod = 4;
                        break;
                    case "Verification":
                        lnMethod = 5;
                        break;
                    case "Nirman File":
                        lnMethod = 1;
                        lnsubtype = -1;
                        break;
                    case "Export file":
                        lnMethod = 9;
                        break;
                    case "Export file Pml":
                        lnMethod = 10;
                        break;
                    case "Manual Pending":
                        lnMethod = 11;

                        break;

                    default:
                        break;
                }
              
                loDatatable = new DataTable();

                lcFilter1 = "";
                lcFilter2 = "";

                // The branch restriction applies only when gcBranchid starts with "S" and is not
                // the one excluded id. In every other case both filters stay empty and the WHERE
                // clause gets no branch condition.
                if (loldclasslibrary.gcBranchid.Substring(0, 1) == "S" && loldclasslibrary.gcBranchid != "S00010")
                {
                    // With gnSubho at 1, this builds an IN list from gaSubbranchho and stops at
                    // the first blank entry. For example, {"B1","B2",""} traces to 'B1' plus a
                    // comma, then 'B2' plus ")" and a break, giving tr_branchcd in ('B1','B2').
                    if (loldclasslibrary.gnSubho == 1)
                    {
                        lcFilter1 = "tr_branchcd in (";
                        for (i = 0; i <= loldclasslibrary.gaSubbranchho.Length - 1; i++)
                        {
                            lcFilter1 = lcFilter1 + "'" + loldclasslibrary.gaSubbranchho[i] + "'";
                            if (((i + 1) <= loldclasslibrary.gaSubbranchho.Length - 1))
                            {
                                if (!(loldclasslibrary.gaSubbranchho[i + 1].Trim() == string.Empty))
                                {
                                    lcFilter1 = lcFilter1 + ",";
                                }
                                else
                                {
                                    lcFilter1 = lcFilter1 + ")";
                                    break;
                                }
                            }
                            else
                            {
                                lcFilter1 = lcFilter1 + ")";
                            }
                        }
                        // Only one column is used for all codes. It is picked in a fixed priority:
                        // family, subfamily, dealer, current dealer, team leader, introducer, and
                        // relshipmgr otherwise. That order differs from the order of the flags in
                        // this condition. This client sub-filter is built only on the gnSubho
                        // path.
                        if ((loldclasslibrary.gnFamilyfilter == 1 || loldclasslibrary.gnSubFamilyfilter == 1 || loldclasslibrary.gnDealerfilter == 1 || loldclasslibrary.gnTeamleaderfilter == 1 || loldclasslibrary.gnIntroducerfilter == 1 || loldclasslibrary.gnRelationshipfilter == 1 || loldclasslibrary.gnCurDealerfilter == 1))
                        {
                            lcFilter2 = lcFilter2 + " AND poa_clientcd in (select acct_cd from reg_mast where ";
                            for (i = 0; i <= loldclasslibrary.gaSubbranchcode.Length - 1; i++)
                            {
                                if ((loldclasslibrary.gnFamilyfilter == 1))
                                {
                                    lcFilter2 = lcFilter2 + " family_cd=" + "'" + loldclasslibrary.gaSubbranchcode[i] + "'";
                                }
                                else if ((loldclasslibrary.gnSubFamilyfilter == 1))
                                {                                  
                                    lcFilter2 = lcFilter2 + " subfamily_cd=" + "'" + loldclasslibrary.gaSubbranchcode[i] + "'";
                                }
                                else if ((loldclasslibrary.gnDealerfilter == 1))
                                {
                                    lcFilter2 = lcFilter2 + " introducer=" + "'" + loldclasslibrary.gaSubbranchcode[i] + "'";
                                }
                                else if ((loldclasslibrary.gnCurDealerfilter == 1))
                                {
                                    lcFilter2 = lcFilter2 + " clientcd_currintro=" + "'" + loldclasslibrary.gaSubbranchcode[i] + "'";
                                }
                                else if ((loldclasslibrary.gnTeamleaderfilter == 1))
                                {
                                    lcFilter2 = lcFilter2 + " teamleader_cd=" + "'" + loldclasslibrary.gaSubbranchcode[i] + "'";
                                }
                                else if ((loldclasslibrary.gnIntroducerfilter == 1))
                                {
                                    lcFilter2 = lcFilter2 + " intro_desk=" + "'" + loldclasslibrary.gaSubbranchcode[i] + "'";
                                }
                                else
                                {
                                    lcFilter2 = lcFilter2 + " relshipmgr=" + "'" + loldclasslibrary.gaSubbranchcode[i] + "'";
                                }
                                // Codes are joined with " or ", and the list closes at the end or
                                // at the first blank code. For example, the family flag with
                                // {"F1","F2"} gives " AND poa_clientcd in (select acct_cd from
                                // reg_mast where  family_cd='F1' or  family_cd='F2')".
                                if (((i + 1) <= loldclasslibrary.gaSubbranchcode.Length - 1))
                                {
                                    if ((loldclasslibrary.gaSubbranchcode[i + 1].Trim() != string.Empty))
                                    {
                                        lcFilter2 = lcFilter2 + " or ";
                                    }
                                    else
                                    {
                                        lcFilter2 = lcFilter2 + ")";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcFilter2 = lcFilter2 + ")";
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without the sub-branch setting, the restriction is a single equality on
                        // gcBranchcode, and the client sub-filter stays empty.
                        lcFilter1 = "tr_branchcd='" + loldclasslibrary.gcBranchcode + "'";
                    }
                }

                lcClientfilter1 = "";
                // Single quotes are doubled, so an apostrophe in the client code stays inside the
                // SQL literal instead of ending it.
                if ((tcClientfilter != string.Empty))
                {
                    lcClientfilter1 = lcClientfilter1 + " AND tr_client1=" + "'" + tcClientfilter.Replace("'", "''") + "'" + "";
                }

                lcscripfilter1 = "";
                if ((tcScripfilter != string.Empty))
                {
                    // The scrip code gets the same quote doubling. It is compared with TR_CO_NAME,
                    // which the inner query exposes as tr_scripcd.
                    lcscripfilter1 = lcscripfilter1 + " AND tr_scripcd=" + "'" + tcScripfilter.Replace("'", "''") + "'" + "";
                }
                lcsubfilter = "";
                // "Export file" adds no method condition, so any tad_demat row of the matching
                // type can join. "Nirman File" uses nvl, so a null method or subtype counts as 0
                // and does not match 1 and -1. These conditions sit in a left outer join's ON
                // clause, so they decide which demat rows attach, not which trades are returned.
                if ((tcMethod.Trim() != "Export file"))
                {
                    if (tcMethod.Trim() == "Nirman File")
                    {
                        lcsubfilter = " AND nvl(dmt.dmt_method,0)=" + lnMethod + " AND nvl(dmt.dmt_subtype,0)=" + lnsubtype + " ";
                    }
                    else
                    {
                        lcsubfilter = " AND dmt.dmt_method=" + lnMethod + " ";
                    }
                }

                lcSqlstring = "";
                // The outer select renames and reorders the inner columns. It repeats HolderName
                // as three columns and nets the rate against brokerage: tr_rate 100 with a null
                // Brokerage_rate stays 100, and with 2.5 it becomes 97.5.
                lcSqlstring = "select folio_no,dp_id,acct_no,HolderName HolderName_1,HolderName HolderName_2,HolderName HolderName_3,tr_segment,tr_sett_type,tr_sett_no,tr_client1,";
                lcSqlstring = lcSqlstring + "tr_bdpid,tr_bcltdpid,tr_scripcd,tr_isin,tr_qty,tr_df4 df4,scripname,tr_branchcd,introname,tr_tradedt,dp_type,depository,";
                lcSqlstring = lcSqlstring + "MCN,family_cd,curintrod_name,rel_mgrname,teamlead_name,subfamily_cd,";
                lcSqlstring = lcSqlstring + "city,dp_addr1,dp_addr2,dptype rs_dptype,tr_dptype,exhan_desc,np_brcode,(tr_rate-nvl(Brokerage_rate,0))tr_rate,df3,df2,mapin_id,np_cashac, TR_SERIES tr_series, abbreviations, tr_ticket_nos, add6,ISIN_10,nri_val,nri_fund,DesignatedBankAccno,DesignatedBankAcctype,DesignatedBankMICRCD,BenAccno,BenAcctype,BenMICRCD from (  ";
                lcSqlstring = lcSqlstring + "SELECT DISTINCT br_folio as folio_no, tr.tr_bdpid AS dp_id,tr.tr_bcltdpid AS acct_no,dp_mast.dp_name as HolderName,";
                lcSqlstring = lcSqlstring + "tr.tr_segment,tr.tr_sett_type,tr.tr_sett_no,";
                lcSqlstring = lcSqlstring + "tr.tr_client1,tr.tr_bdpid,tr.tr_bcltdpid,TR_CO_NAME as tr_scripcd, ";
                // The quantity is the sum of five amount columns from the detail row, such as
                // 10+0+5+0+0 giving 15.
                lcSqlstring = lcSqlstring + "TR.DR_VALUE+TR.NORM_1+TR.NORM_2+TR.NORM_3+TR.RISKLESS_LEVY qty,tr_df4,'' as df1,'' as df2,DR1_VALUE as df3,";
                lcSqlstring = lcSqlstring + "nvl(scr.co_Name, TR_CO_NAME)  scripname,tr.tr_branchcd ,poa_name as introname,tr.tr_tradedt,";
                // When the depo join finds no dp_type, it falls back to the first reg_acct row for
                // the same client code (rownum=1).
                lcSqlstring = lcSqlstring + "NVL(d.dp_type, (select dp_type from reg_acct where ucc_code=tr.tr_client1 and  rownum=1)) AS dp_type,TR_CO_SHORT_NAME as tr_isin,tr_rate, ";
                lcSqlstring = lcSqlstring + "d.depository AS depository,MULTICLIENTCD AS MCN,family_cd,curintrod_name,rel_mgrname,teamlead_name,subfamily_cd,";
                lcSqlstring = lcSqlstring + "b.city,d.dp_addr1,d.dp_addr2, dp_mast.dp_type rs_dptype, d.dp_type tr_dptype,exhan_desc,d.dp_name np_brcode,tr.tr_dptype,mapin_id,np_cashac, tr.TR_SERIES, scr.abbreviations, tr_ticket_nos,tr.dr1_value add6, ISIN_10,nri_val,nri_fund,a.DesignatedBankAccno,a.DesignatedBankAcctype,a.DesignatedBankMICRCD,tr.BenAccno,tr.BenAcctype,tr.BenMICRCD ";
                // The inner derived table tr joins TRA_TRAN and TRA_DETAIL on settlement number.
                // It keeps rows with a zero or null dmt_desmat, deleted_ind not 1, settlement type
                // 'D', billflag 0 and this firm, and then applies the caller's settlement, scrip
                // and client filters.
                lcSqlstring = lcSqlstring + "FROM (SELECT tr_branchcd, tr_client1, tr_segment, tr_sett_type, tr_sett_no, tr_clienttype, tr2.tr_clientname, tr_bdpid, tr_bcltdpid, tr_no, nri_val, nri_fund,";
                lcSqlstring = lcSqlstring + "tr_tradedt, tr_dptype1, tr_dptype, tr_settchrg, tr_rate, tr_brokper, tr_scripcd, TR_CO_NAME,TR_CO_SHORT_NAME, TR_SERIES, tr.cert_no, tr_ticket_nos, tr.dr_value, tr.dr1_value, tr.norm_1, tr.norm_2, tr.norm_3,tr.RISKLESS_LEVY, tr_df4, tr.tr_cpbdpid, tr.tr_cpbcltdpid,";
                // AA takes the depository's dp_type for multiclient rows marked 'S', and the row's
                // own client type for all others.
                lcSqlstring = lcSqlstring + "(CASE WHEN tr_multiclient='S' Then d.dp_type ELSE tr_clienttype End) AA,TR2.BenAccno,TR2.BenAcctype,TR2.BenMICRCD FROM TRADE.TRA_TRAN tr2,TRADE.TRA_DETAIL tr WHERE ";
                lcSqlstring = lcSqlstring + "tr.tr_sett_no=tr2.tr_sett_no AND nvl(tr2.dmt_desmat,0)=0 AND deleted_ind<>1 ";
                lcSqlstring = lcSqlstring + "AND tr.tr_sett_type='D' AND tr_billflag=0 ";
                lcSqlstring = lcSqlstring + "AND tr2.tr_firmnumber='" + loldclasslibrary.gcFirmnumber + "'" + tcDematsettlementfilter;
                lcSqlstring = lcSqlstring + " " + lcscripfilter1 + " " + lcClientfilter1;
                // Both dates are written as day/month/year text and parsed with the matching mask,
                // so only their date parts bound tr_tradedt, with both ends inclusive.
                lcSqlstring = lcSqlstring + " AND tr.tr_tradedt >= to_date ('" + tdStartdate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                lcSqlstring = lcSqlstring + "AND tr.tr_tradedt <= to_date ('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                lcSqlstring = lcSqlstring + ") tr ";
                lcSqlstring = lcSqlstring + "left outer join reg_mast r on r.acct_cd = tr.tr_client1 left outer join reg_acct a on a.ucc_code = tr.tr_client1 ";
                // The two mapped letters are concatenated into dmt_type, and the method sub-filter
                // follows directly inside the same ON clause.
                lcSqlstring = lcSqlstring + "left outer join tad_demat dmt on dmt.tr_no=tr.tr_no and dmt.dmt_type='" + lctrantype + lcDepository + "'" + lcsubfilter + " ";
                lcSqlstring = lcSqlstring + "left outer join dp_acct ON a.dp_type = dp_mast.dp_type and ";
                lcSqlstring = lcSqlstring + "a.dp_id = dp_mast.dp_id and a.bo_ac_no=dp_mast.bo_ac_no and b_client_code=dp_mast.client_id ";
                lcSqlstring = lcSqlstring + "left outer join branch b on tr.tr_branchcd=b.branch_cd ";
                lcSqlstring = lcSqlstring + "left outer join introducer i on tr.tr_branchcd=i.exhange_code ";
                lcSqlstring = lcSqlstring + "left outer join exhatable exha on exha.exhange_code=tr.tr_branchcd left outer join intermst intr on ";
                lcSqlstring = lcSqlstring + "tr.tr_branchcd=intr.exhange_code left outer join client6 c on r.acct_cd=c.party_code ";
                lcSqlstring = lcSqlstring + "left outer join depo d on tr.tr_bdpid=d.dp_id ";
                // This joins the outgoing ('O') detail rows of the same settlement whose
                // counterparty DP and client ids equal the depository's boid and bval.
                lcSqlstring = lcSqlstring + "left outer join ( select tr_cpbdpid, tr_cpbcltdpid, tr_sett_no from tra_detail where tr_inout='O' ) z on z.tr_cpbdpid=d.boid and z.tr_cpbcltdpid=d.bval and tr.tr_sett_no=z.tr_sett_no ";
                lcSqlstring = lcSqlstring + "left outer join introrel on (CASE WHEN nvl(party_code,tr.tr_client1)<>tr.tr_client1 Then tr.tr_client1 ELSE party_code End)=tr.tr_client1 ";
                lcSqlstring = lcSqlstring + "left outer join ( select client_cd1 , ACCT_REF from SLAVE_lnk  minus (select client_cd1 , ACCT_REF  from slave_lnk where slave_cd not in (select distinct(bo_ac_no) from tad_demat where tr_no=tra.tr_no) )) z1 on  z1.client_cd1=tr_client1 ";
                // A scrip matches only when both its expiry and deactivation dates are null, and
                // only for the fixed exchange and series values, so retired scrips produce no
                // name. scripname then falls back to TR_CO_NAME.
                lcSqlstring = lcSqlstring + "left outer join scrip scr on scr.co_short_name = tr.tr_isin and EXCHANGE_ID='NC' AND SERIES='EQ' and EXPIRY_DATE IS NULL and DEACTIVATION_DATE IS NULL ";
                // "1=1" lets the branch filter be prefixed with AND or left out entirely.
                // lcFilter2 already starts with " AND", so it is appended as it is.
                lcSqlstring = lcSqlstring + "left outer join demataddr on r.acct_cd=Ucc_code where 1=1 " + (lcFilter1 != "" ? "AND " + lcFilter1 + " " : "") + lcFilter2;
                lcSqlstring = lcSqlstring + ") ";

                // The adapter is stored on the shared object, so it is still reachable after this
                // method returns.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSqlstring, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDatatable);
                // On success gcErrormessage carries the row count, not an error, so callers tell
                // the outcomes apart by the null return. Zero rows still return an empty table.
                loldclasslibrary.gcErrormessage = "Total records found : " + Convert.ToString(loDatatable.Rows.Count);
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                return loDatatable;
            }
            catch (Exception ex)
            {
                lnerrorline = 0;
                if (Regex.IsMatch(ex.StackTrace, ":line"))
                {
                    if (Regex.Match(ex.StackTrace, ":line").Index > 0)
                    {
                        string lcLinetext = ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6);
                        Match loLinematch = Regex.Match(lcLinetext, @"^\d+");
                        if (loLinematch.Success) lnerrorline = Convert.ToInt32(loLinematch.Value);
                    }
                }
                // The message combines the exception text, this method's name and the parsed line
                // number.
                loldclasslibrary.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method : " + MethodBase.GetCurrentMethod().Name + " Line no : " + lnerrorline;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                // The log receives the SQL text built so far. That text is empty if the failure
                // came before the query string was assembled. The user id and login IP are passed
                // concatenated as one argument.
                loldclasslibrary.WriteToErrorLog("dematdetails." + MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcSqlstring);
                return null;
            }
        }
    }
}
