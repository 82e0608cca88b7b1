/*
 * Builds one Oracle query that unions three row sources for a client volume report: grouped trades
 * from V_TRADE_TRANS, rows from cl_fisec_stplc_t and rows from CLIENT_CASH_DVD_MAST. Each source
 * is filtered by firm, optional dates, optional exchanges, branch hierarchy and a client condition
 * from Inputstringsplitter. The firm and the exchanges are bound by name, while the other filters
 * are written into the SQL text. The query runs through the session's moDataadapter on its open
 * gcConn and reports status in gcErrormessage. Every path after the first check closes the
 * connection, so the caller must reopen it before the next call.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;

namespace clientdashboard
{
    public partial class clientdashboard
    {
        /// <summary>
        /// Returns the filled table, or null with the reason in gcErrormessage; failures inside the
        /// try are caught, logged and turned into null.
        /// </summary>
        public DataTable getInternetTradingvolume(int tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter,
        Ldcommon.ldclasslibrary loLdcommon, int tnStrikepriceplusprem, string tcClientcode)
        {
            DataTable loDatatable = new DataTable();
            // lcSql is declared outside the try so the catch can log the text built so far; it is
            // empty or partial when the failure came before the query ran.
            string lcSql = string.Empty;

            try
            {

                // A closed connection is the one failure that returns without closing anything,
                // leaving the connection as the caller had it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Db connection not opened";
                    return null;
                }

                // The architecture check runs only on a 64-bit OS: a 32-bit process there is
                // refused, while a 32-bit OS passes straight through.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Application architecture is not 64 bit [rpt_setclientandgetinternetvol]";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                // The client code is required because it feeds the three client conditions built
                // below.
                if (string.IsNullOrEmpty(tcClientcode))
                {
                    loLdcommon.gcErrormessage = "Could not proceed, input Clientcode cannot be null [rpt_setclientandgetinternetvol]";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // lcSubhoquery stays empty, and so adds no branch filter, unless the branch id
                // starts with "3" and differs from the one literal value tested next.
                string lcSubhoquery = "";

                // Substring(0, 1) throws on an empty gcBranchid; the catch then logs it and
                // returns null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "3")
                {
                    if (loLdcommon.gcBranchid != "@10.236.1.13")
                    {
                        // With gnSubho equal to 1 the filter is an OR list over the gaSubbranchho
                        // entries, stopping at the first blank entry that follows another.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int i;

                            lcSubhoquery = "and  ( ";
                            // Example: entries {"X", "Y", ""} give roughly "and ( A.branchho ='X'
                            // or A.branchho ='Y' )". X is followed by a non-blank entry, so " or"
                            // is added; Y is followed by a blank one, so the group closes and the
                            // loop stops. A single entry {"X"} closes right after X.
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcSubhoquery = lcSubhoquery + " A.branchho ='" + loLdcommon.gaSubbranchho[i] + "'";
                                if (((i + 1) <= (loLdcommon.gaSubbranchho.Length - 1)))
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                        lcSubhoquery = lcSubhoquery + "  or";
                                    else { lcSubhoquery = lcSubhoquery + " )"; break; }
                                }
                                else lcSubhoquery = lcSubhoquery + " )";
                            }
                        }
                        else
                        {
                            // Otherwise gcBranchcode must equal the branch of some active dealer
                            // in the tree walked down from the client's Client_Relationship_key
                            // through dealer_parent links. This text refers only to CO, which all
                            // three parts join, so the renaming done later leaves it unchanged.
                            lcSubhoquery = "and ( " + loLdcommon.gcBranchcode + " = any (select branch from msajag.dealer where active='Y' START WITH dealer_key=co.Client_Relationship_key CONNECT BY PRIOR dealer_key= dealer_parent ))";
                        }
                    }
                }

                // The three fragments come from Inputstringsplitter with selectors 1, 2 and 22.
                // They are pasted as SQL text after the other conditions of the first, second and
                // third part respectively.
                string lcClientCode = loLdcommon.Inputstringsplitter(tcClientcode, 1); ;
                string lcGroupCode = loLdcommon.Inputstringsplitter(tcClientcode, 2);
                string lcHouseCode = loLdcommon.Inputstringsplitter(tcClientcode, 22);

                // Each exchange becomes a placeholder: "('CME','KCBT')" splits into "CME" and
                // "KCBT", giving ":exch0,:exch1", and the same list is reused in all three parts.
                string[] laExchanges = string.IsNullOrEmpty(tcExchangefilter) ? new string[0] : splitExchangefilter(tcExchangefilter);
                string lcExchangelist = "";
                for (int j = 0; j < laExchanges.Length; j++)
                {
                    lcExchangelist = lcExchangelist + (j > 0 ? "," : "") + ":exch" + j.ToString();
                }

                // The outer select reads the union by position, so all three parts must keep the
                // same 17 columns in the same order. It joins YEAR and TRDM with a dash and
                // exposes voltoccdollar as nett_val1.
                lcSql = lcSql + " SELECT CL_CODE, LNAME, YEAR || '-' || TRDM,MKT,SYM1,exp_dte,pc_flag,mkt_pr,SBROKAGE_CHG,EXCHG_CHG,STAMP_CHG,GST_CHG,voltocc,entry_type,'' as datetime,'' as action,'Y' as etbcheck, voltoccdollar as nett_val1 ";
                // voltocc takes quantity per thousand times sizemulti: quantity 2500 with
                // sizemulti 2 gives 2.5 * 2 = 5; volcount multiplies quantity by unit, both
                // treated as 0 when null.
                lcSql = lcSql + " FROM ( SELECT CL_CODE,LNAME,YEAR,TRDM,MKT,SYM1,exp_dte,pc_flag,mkt_pr,SBROKAGE_CHG,GST_CHG,EXCHG_CHG,STAMP_CHG,SUM(NVL(quantity,0)*NVL(unit,0)) volcount,sum((nvl(quantity,0)/1000)*sizemulti) as voltocc,sum(nvl(premval_dollar,0)) as voltoccdollar,entry_type ";
                lcSql = lcSql + " FROM ( SELECT FIRM_CD,FIRM_NO,CL_CODE,LNAME,YEAR,TRDM,MKT,SYM1,nvl(EXP_DTE,'') AS EXP_DTE,pc_flag,mkt_pr,SBROKAGE,GST,nvl(EXCHG_TAX1,0)+nvl(EXCHG_TAX2,0)+nvl(EXCHG_TAX3,0)+nvl(EXCHG_TAX4,0)+nvl(EXCHG_TAX5,0)+nvl(GST,0) AS GST_CHG,nvl(EXCHG_TAX1,0)+nvl(EXCHG_TAX2,0)+nvl(EXCHG_TAX3,0)+nvl(EXCHG_TAX4,0)+nvl(EXCHG_TAX5,0) AS EXCHG_CHG,STAMP_DUTY AS STAMP_CHG,sum(qty) as quantity,sum(unit) as unit, strike,inst, ";
                lcSql = lcSql + " firm_adminho,adminho,firm_branchho,branchho,firm_branchcode,branchcode,/*firm_fprefix*/null as firm_fprefix,'-' as client_fprefix,'-' as ClientBranch,'-'as FBranch,sizemulti,premval_dollar, ";
                // entry_type takes instituted when no ebter_list row matched, since NVL turns the
                // missing name into '-', and 'Y' when one did.
                lcSql = lcSql + " ET.AUT,TERMI_ID,TERMI_BRANCH,terminal_branch,OPENCLOSE,instituted,TRUST_EXEMPT,fmly_code,dealer,TRANSNO,1 as flag,decode(nvl(LT.EBTER_NAME,'-'),'-',instituted,'Y') as entry_type,LSTATUS ";
                lcSql = lcSql + " from V_TRADE_TRANS ";
                lcSql = lcSql + " LEFT OUTER JOIN settlementdesk.terminal_auth_etbs ET ON                                    ";
                lcSql = lcSql + " V_TRADE_TRANS.AUTH_USER = ET.AUT ";
                lcSql = lcSql + " LEFT OUTER JOIN settlementdesk.ebter_list LT ON ";
                lcSql = lcSql + " ET.EBTER_NAME=LT.EBTER_NAME  ";
                // The (+) marks make E an outer join, so trades whose dealer has no matching
                // branch dealer row are kept.
                lcSql = lcSql + " ) A, MSAJAG.COMPANY CO,MSAJAG.FAMILY B,MSAJAG.SUBFAMILY C,MSAJAG.DEALER D, msajag.DEALER E ";
                lcSql = lcSql + " where A.cl_code=co.firm_key and B.F_KEY=A.FMLY_CODE and C.SB_KEY=DEALER AND A.dealer=D.DEALER_KEY AND E.DEALER_key(+)=D.Branch ";
                // :firmno appears in every part, and BindByName lets one parameter of that name
                // serve all of them.
                lcSql = lcSql + " and A.FIRM_NO = :firmno ";
                // Rows with LSTATUS 'D' are dropped, and so are rows whose LSTATUS is null, since
                // the comparison is then not true.
                lcSql = lcSql + " AND A.LSTATUS <> 'D' ";
                lcSql = lcSql + " " + lcSubhoquery;

                // With tnEntiredates 0 both ends of the range are inclusive; any other value means
                // no date filter. The dates go in as dd/MMM/yyyy text whose month abbreviation
                // follows the current culture, and the database converts them.
                if (tnEntiredates == 0)
                {
                    lcSql = lcSql + " and fss_date >= '" + tdStartdate.ToString("dd/MMM/yyyy") + "'";
                    lcSql = lcSql + " and fss_date <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
                }
                // The test uses tcExchangefilter itself, the same test that decided whether
                // laExchanges was filled, so the placeholders and this IN list appear together.
                if (!string.IsNullOrEmpty(tcExchangefilter)) //('CME','KCBT')
                {
                    lcSql = lcSql + " and mkt in (" + lcExchangelist + ")";
                }
                lcSql = lcSql + " " + lcClientCode + " ";
                lcSql = lcSql + " GROUP BY CL_CODE, LNAME, YEAR, TRDM, MKT, SYM1, exp_dte, pc_flag, mkt_pr, SBROKAGE_CHG, EXCHG_CHG, STAMP_CHG, GST_CHG,entry_type ";
                lcSql = lcSql + " UNION ALL ";
                // Second part: YEAR is 0, TRDM is 'TROTCLOUT' and the charge columns are 'N'.
                // voltocc is net position per thousand, and pc_indr '+' maps to 'C', '-' to 'P',
                // and anything else to null.
                lcSql = lcSql + " SELECT E.fssca_cls_cd as CL_CODE, CO.LNAME,0 as YEAR,'TROTCLOUT' as TRDM,E.FSSCA_MAR_ID as MKT, fix_sec_nme as SYM1,mat_ds as exp_dte,decode(pc_indr,'+','C','-','P') AS pc_flag,E.FSSCA_STRK_PR AS MKT_PR , 'N' as SBROKAGE_CHG,'N' as  GST_CHG,'N' as EXCHG_CHG,'N' as STAMP_CHG,sum(e.fssca_net_pos) as volcount,sum(e.fssca_net_pos/1000) as voltocc, ";
                // With tnStrikepriceplusprem 1 the dollar column is net position times strike,
                // with a missing strike counted as 0: 10 at strike 50 gives 500. Any other value
                // makes the column 0.
                if (tnStrikepriceplusprem == 1)
                {
                    lcSql = lcSql + " sum(e.fssca_net_pos*nvl(E.FSSCA_STRK_PR,0)) as voltoccdollar, ";
                }
                else
                {
                    lcSql = lcSql + " 0 as voltoccdollar, ";
                }
                lcSql = lcSql + " TB_PM_USR_NME as entry_type ";
                lcSql = lcSql + " FROM    MSAJAG.cl_fisec_stplc_t E, settlementdesk.TERMINAL_AUTH T ,MSAJAG.COMPANY CO,MSAJAG.FAMILY B,MSAJAG.SUBFAMILY C,MSAJAG.DEALER D, msajag.DEALER DD ";
                lcSql = lcSql + " where e.fssca_cls_cd=co.firm_key and E.FSSCA_FIRM=CO.FIRM_NO and B.F_KEY=CO.FMLY_CODE and C.SB_KEY=CO.DEALER AND CO.dealer=D.DEALER_KEY AND DD.DEALER_key(+)=D.Branch ";
                // Products whose id starts with either of the two listed five-character codes are
                // left out of this part.
                lcSql = lcSql + " AND substr(e.fssca_prdct_id,1,5) not in ('04LFU','04LFF') ";
                lcSql = lcSql + " and t.TB_PM_BRCH_CD = e.fssca_brch_cd and e.fssca_firm = t.tb_firm_no and e.fssca_user_id= t.tb_pm_usr_id ";
                lcSql = lcSql + " and E.FSSCA_FIRM = :firmno ";
                // The sub-head-office list is pointed at CO.BRANCHHO because this part has no A
                // alias.
                lcSql = lcSql + " " + lcSubhoquery.Replace("A.branchho", "CO.BRANCHHO");
                if (tnEntiredates == 0)
                {
                    lcSql = lcSql + " and e.fssca_trd_dt >= '" + tdStartdate.ToString("dd/MMM/yyyy") + "'";
                    lcSql = lcSql + " and e.fssca_trd_dt <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
                }
                if (!string.IsNullOrEmpty(tcExchangefilter)) //('CME','KCBT')
                {
                    lcSql = lcSql + " and E.FSSCA_MAR_ID in (" + lcExchangelist + ")";
                }
                lcSql = lcSql + " " + lcGroupCode + " ";
                lcSql = lcSql + "   Group by E.FSSCA_MAR_ID,fix_sec_nme,mat_ds,E.fssca_cls_cd,LNAME,fssca_strk_pr,pc_indr,TB_PM_USR_NME ";
                lcSql = lcSql + " UNION ALL ";
                // Third part: volcount and voltocc both sum the two amount columns, with missing
                // amounts counted as 0; pc_flag is fixed at 'F', entry_type at 'Y' and the dollar
                // column at 0.
                lcSql = lcSql + " select BPL_CPR_CD as CL_CODE, CO.LNAME,0 as YEAR,'TROTCLOUT' as TRDM,BPL_MARKET_ID as MKT,BPL_INST_CD as SYM1,'-'as exp_dte,'F' AS pc_flag,0 AS MKT_PR , 'N' as SBROKAGE_CHG,'N' as  GST_CHG,'N' as EXCHG_CHG,'N' as STAMP_CHG,sum(nvl(BPL_BC_CL_DV_AMT,0) + nvl(BPL_PC_CL_DV_AMT,0)) as volcount,sum(nvl(BPL_BC_CL_DV_AMT,0) + nvl(BPL_PC_CL_DV_AMT,0)) as voltocc,0 as voltoccdollar,'Y' as entry_type ";
                lcSql = lcSql + " from MSAJAG.CLIENT_CASH_DVD_MAST E,MSAJAG.COMPANY CO ,MSAJAG.FAMILY B ,DEALER D, DEALER DD ";
                lcSql = lcSql + " where E.BPL_CPR_CD=CO.FIRM_KEY and B.F_KEY=CO.FMLY_CODE and D.DEALER_KEY =CO.DEALER AND DD.DEALER_key(+)=D.Branch ";
                lcSql = lcSql + " and CO.FIRM_NO = :firmno ";
                // Replacing every "A." with "CO." points the branch list at the company row here.
                lcSql = lcSql + " " + lcSubhoquery.Replace("A.", "CO.");
                if (tnEntiredates == 0)
                {
                    lcSql = lcSql + " and BPL_TR_ST_DT >= '" + tdStartdate.ToString("dd/MMM/yyyy") + "'";
                    lcSql = lcSql + " and BPL_TR_ST_DT <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
                }
                if (!string.IsNullOrEmpty(tcExchangefilter)) //('CME','KCBT')
                {
                    lcSql = lcSql + " and BPL_MARKET_ID in (" + lcExchangelist + ")";
                }
                lcSql = lcSql + " " + lcHouseCode + " ";
                lcSql = lcSql + " Group by BPL_MARKET_ID,BPL_INST_CD,BPL_CPR_CD,LNAME ";
                // The parenthesis closes the union opened in the outer FROM, so the ordering by
                // client, market and symbol applies to the combined rows.
                lcSql = lcSql + " ) order by CL_CODE,MKT,SYM1";

                // The adapter is kept on the session in moDataadapter, replacing whatever an
                // earlier call left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                // One parameter per placeholder, named exch0, exch1 and so on, in step with the
                // list built earlier.
                for (int j = 0; j < laExchanges.Length; j++)
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("exch" + j.ToString(), laExchanges[j]);
                }
                loLdcommon.moDataadapter.Fill(loDatatable);

                // On success gcErrormessage carries the row count, so a caller reading it sees a
                // status line rather than an error text.
                loLdcommon.gcErrormessage = "Successfully retrieved records. Total returned rows :" + loDatatable.Rows.Count.ToString();

                // The connection is closed on success too, not only on failure.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return loDatatable;
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                // Takes a number from the stack trace text after the first "line"; lnLinenumber
                // stays 0 when nothing parses.
                if (Regex.IsMatch(ex.StackTrace, "line")) { if (Convert.ToInt32(Regex.Match(ex.StackTrace, "line").Index) > 0) { int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6), "^\\d+").Value, out lnLinenumber); } }

                loLdcommon.gcErrormessage = "Message" + ex.Message + System.Environment.NewLine + "MethodName" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line Number" + lnLinenumber;

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // The log gets the method name, stack trace, composed message, firm, user id
                // joined with the login IP, and the SQL text as far as it was built.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace,
                loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);

                return null;
            }
        }

        /// <summary>
        /// Splits on commas and trims spaces, double quotes, single quotes and parentheses from
        /// both ends of each item. Inner characters stay, and an empty item, as between the commas
        /// of "CME,,KCBT", stays an empty string.
        /// </summary>
        private static string[] splitExchangefilter(string tcExchangefilter)
        {
            string[] laItems = tcExchangefilter.Split(',');
            for (int i = 0; i < laItems.Length; i++)
            {
                laItems[i] = laItems[i].Trim(' ', '"', '\'', '(', ')');
            }
            return laItems;
        }
    }
}
