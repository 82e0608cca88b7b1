/*
 * Builds and runs one large Oracle query that lists commodity positions per client and stock,
 * valued in report currency, for a reporting date, and returns the rows as a DataTable. The public
 * method first checks the shared connection and process bitness. It then turns the caller's branch
 * and sub-branch access settings into SQL filter text, assembles a chain of WITH subqueries whose
 * parts depend on several integer flags, and fills the table through the shared data adapter.
 * Every exit path closes the shared connection. Every failure returns null and leaves a message in
 * loLdcommon.gcErrormessage. The private helper doubles single quotes in each text value before it
 * is pasted into the SQL.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;


namespace jalletro
{
   
   
    public partial class Sebienreport
    {
        /// <summary>
        /// Returns the filled table, or null when the connection is not open, the process is 32-bit
        /// on a 64-bit OS, tcOperation is blank, or any step throws. The int flags are pasted into
        /// the SQL as numbers and tested there, mostly in the form "(flag = 1 or ...)" or "(flag =
        /// 0 or ...)". This means 0 and 1 are the values the predicates are written for. All dates
        /// are formatted as yyyyMMdd, either compared as eight-character strings or passed through
        /// to_date.
        /// </summary>
        public DataTable CommodityClientFunds(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcOperation,int tnRecomade,int tnCheckSegmentactivation, string tcReportingexchangecode,
            int tnIncludecashcollateral,int tnExcludecustodian,int tnIncludebentopoolstk,DateTime tdBentopoolstartdate,DateTime tdBentopoolenddate)
        {
            // Set before the try so the catch block can log whatever SQL text was built before a
            // failure. It stays empty if the failure happens before the query is assembled.
            string lcsqlcmd = string.Empty;

            // lcBranch and lcsubbranch hold parenthesised OR lists, or stay empty when no filter
            // applies. lcOperation holds a quoted IN list.
            string lcBranch, lcsubbranch, lcOperation, lcFirmnumber;
            // Shared loop index for both filter-building loops.
            int lnXr;

            DataTable loClientfunds;

            try
            {

                #region CONNECT CHECK
                // The method never opens the connection itself. The caller must pass loLdcommon
                // with gcConn already open. This error path appends to any earlier message instead
                // of replacing it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "Fail to connect backoffice!" + Constants.vbCrLf;
                    return null;
                }
                // Only a 32-bit process on a 64-bit OS is rejected. A 32-bit OS is allowed
                // through.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "THIS IS 32 BIT APP ON 64 BIT OPERATING SYSTEM";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                #endregion


                #region CHECK BRANCH FILTER
                // A null tcOperation makes Trim throw, which the catch turns into a null result. A
                // blank one returns here with a message.
                if (string.IsNullOrEmpty(tcOperation.Trim()))
                {
                    loLdcommon.gcErrormessage = "Able to user operation";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Empty strings mean "no filter". The query builder tests each one with
                // IsNullOrEmpty before adding an "and" clause. Branch ids that do not start with
                // H, and the exact id "HO", leave both filters empty, so all branches are
                // reported.
                lcBranch = string.Empty;
                lcsubbranch = string.Empty;
                // Substring(0, 1) throws on an empty gcBranchid, and the catch then returns null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H" && (loLdcommon.gcBranchid != "HO"))
                {
                    if (loLdcommon.gnSubho == 1)
                    {
                        //HO access
                        lcBranch = "(";
                        // Builds "(t2.branchcode='A'  or t2.branchcode='B' )" from {"A","B"} or
                        // {"A","B",""}. The first blank entry after index 0, or the end of the
                        // list, closes the parenthesis; entries after a blank one are ignored.
                        for (lnXr = 0; lnXr <= loLdcommon.gaSubbranchho.Length - 1; lnXr++)
                        {
                            // Each code is escaped before it is quoted, so a code such as O'X
                            // becomes 'O''X' in the SQL.
                            lcBranch = lcBranch + "t2.branchcode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchho[lnXr]) + "'" + " ";
                            // Looks ahead one entry to decide between joining with " or " and
                            // closing the parenthesis. The last entry closes it without a break.
                            if (lnXr + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if (loLdcommon.gaSubbranchho[Convert.ToInt32(lnXr + 1)].Trim() != string.Empty)
                                {
                                    lcBranch = lcBranch + " or ";
                                }
                                else
                                {
                                    lcBranch = lcBranch + ")";
                                    break;
                                }
                            }
                            else
                            {
                                lcBranch = lcBranch + ")";
                            }
                        }

                        // The OR list below is built from gaSubbranchcode only when at least one
                        // of these seven filter flags is 1.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                        loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                        {
                            //HO FILTER ACCESS
                            lcsubbranch = "(";
                            // Same closing rules as the branch loop: stops at the first blank
                            // entry after index 0, or at the end of the array.
                            for (lnXr = 0; lnXr <= loLdcommon.gaSubbranchcode.Length - 1; lnXr++)
                            {
                                // Only one column is used for every entry, picked by the first
                                // flag set in this order: family, sub-family, dealer, current
                                // dealer, team leader, introducer. When none of these is set, the
                                // relationship column is used. For example, with both
                                // gnDealerfilter and gnIntroducerfilter at 1, every entry becomes
                                // a t3.dealercode test.
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    lcsubbranch = lcsubbranch + "t3.familycode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnXr]) + "'" + " ";
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    lcsubbranch = lcsubbranch + "t3.subfamilycode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnXr]) + "'" + " ";
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    lcsubbranch = lcsubbranch + "t3.dealercode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnXr]) + "'" + " ";
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    lcsubbranch = lcsubbranch + "t3.curdealercode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnXr]) + "'" + " ";
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    lcsubbranch = lcsubbranch + "t3.teamleadercode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnXr]) + "'" + " ";
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    lcsubbranch = lcsubbranch + "t3.introducercode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnXr]) + "'" + " ";
                                }
                                else
                                {
                                    lcsubbranch = lcsubbranch + "t3.relationshipcode='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnXr]) + "'" + " ";
                                }
                                // Look-ahead identical to the branch loop.
                                if (lnXr + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[lnXr + 1].Trim() != string.Empty)
                                    {
                                        lcsubbranch = lcsubbranch + " or ";
                                    }
                                    else
                                    {
                                        lcsubbranch = lcsubbranch + ")";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcsubbranch = lcsubbranch + ")";
                                }
                            }
                        }
                    }
                    else
                    {
                        // With gnSubho not 1, the filter is the single branch in gcBranchcode, not
                        // the gaSubbranchho list, and no sub-branch filter is built.
                        lcBranch = "(t2.branchcode='" + EscapeSqlLiteral(loLdcommon.gcBranchcode) + "')" + " ";
                    }
                }
                #endregion

                #region QUERY COMMODITY COLLATE FUND
                // Turns a comma-separated operation list into a quoted IN list. For example, "A,B"
                // becomes "'A','B'". Escaping runs first, so "O'X,Y" becomes "'O''X','Y'". Spaces
                // around commas are kept inside the quotes.
                lcOperation = "'" + EscapeSqlLiteral(tcOperation).Replace(",", "','") + "'";
                // Escaped once here and reused wherever the firm number appears in the SQL,
                // including as the exchange code and account bank code.
                lcFirmnumber = EscapeSqlLiteral(loLdcommon.gcFirmnumber);
                loClientfunds = new DataTable();
                lcsqlcmd = string.Empty;
                // Opens the outer select over subquery x, which holds the whole WITH chain. t1
                // collects commodity positions with a non-zero balance or margin amount. The three
                // foreign-exchange values are converted only when t3.commodityissec = '1' and are
                // 0 otherwise. Segment '05' clients are dropped unless tnIncludemarginaccount is
                // 1. Trade dates are compared as yyyyMMdd strings, which order correctly because
                // both sides have a fixed width.
                lcsqlcmd += " select x.*, g1.username as branchusername, g2.username as dealerusername, k.shortdescription as sectordescription from ( with t1 as (" +
                            " select distinct t1.dateupdate, t1.stockcode, t1.stockexchg, t1.stocktype, t1.clientcode, t3.reportpresentation as reportype," +
                            " t1.osbalance as marketvaluesc, t1.osmargincollament as marketvaluepm, t6.currencycode," +
                            " to_number_default(sb_fn_convertcurrency_group(t1.stocktype, t1.price, t6.currencycode, t3.reportcurrcode, t4.commodityprcdec, '" + lcFirmnumber + "' " +
                            "),1) as exchg_value_sc_price," +
                            " case when t3.commodityissec = '1' then to_number_default(sb_fn_convertcurrencyfg_group(t1.stocktype, t1.lb * t1.osbalance, t6.currencycode, t3.reportcurrcode, t4.commodityprcdec, '" + lcFirmnumber + "' " +
                            "),1) else 0 end as exchg_value_bs," +
                            " case when t3.commodityissec = '1' then to_number_default(sb_fn_convertcurrencyfg_group(t1.stocktype, t1.lb * t1.osmargincollament, t6.currencycode, t3.reportcurrcode, t4.commodityprcdec, '" + lcFirmnumber + "' " +
                            "),1) else 0 end as exchg_value_bm," +
                            " case when t3.commodityissec = '1' then to_number_default(sb_fn_convertcurrencyfg_group(t1.stocktype, t1.osbalance * t1.forexrate, t6.currencycode, t3.reportcurrcode, t4.commodityprcdec, '" + lcFirmnumber + "' " +
                            "),1) else 0 end as exchg_value_sc," +
                            " t3.companyname, t3.cu_salutation, t3.reportcurrcode, t1.regopencode," +
                            " to_number(sb_fn_questbenpool(t7.bentopool,0)) as bentopool, trim(sb_fn_questbenpool(t7.bentopool,2)) as bentopoolexpired," +
                            " nvl(decode(nvl(t12.trustacccode,'-'),'-',0,1),0) as trust_flag, t10.denomination as retailunit, t10.industrycode as sic" +
                            " from cstms_commodity_zisk t1, cmnt_clientcode t3, cmfs_fin_control t4," +
                            " (select * from cttbm_commodity_bal where (islatestbal = 1 or hasmaintransact = 1) and ssborsl = 'S') t7," +
                            " (select distinct stockcode, currencycode, denomination, industrycode, bankcode from cstm_stock_contract_lampiran where colb = '005') t10," +
                            " (select distinct a.* from cstms_currency a, cstms_commodity b where b.currencycode = a.currencycode) t6," +
                            " (select * from cstbm_exchange_client where exchgpositionclosing in (0,2,3) and exchgclosingdate is null) t5," +
                            " (select * from cstm_second_tag_bo where registerdate is not null and releasedate is null) t12" +
                            " where t1.clientcode = t3.clientcode and t1.stockexchg = t4.exchangecode" +
                            " and t1.stockexchg = t5.exchgcode and t1.clientcode = t5.clientcode" +
                            " and t1.stockcode = t6.stockcode and t1.stockcode = t10.stockcode(+)" +
                            " and t1.stockcode = t7.scripcode(+) and t1.stockexchg = t7.exchgcode(+) and t1.regopencode = t7.regagentcode(+) and t1.clientcode = t7.clientcode(+) and t3.bankaccno1 = t12.trustacccode(+)" +
                            " and t1.operationcode in (" + lcOperation + ")" +
                            " and (t1.osbalance <> 0 or t1.osmargincollament <> 0) and t5.exchgclosingdate is null and t1.stocktype <> 3" +
                            " and (" + tnIncludemarginaccount + " = 1 or t1.clientcode not in (select distinct clientcode from cstms_client_segment where segmentcode = '05'))" +
                            " and t4.exchangecode = '" + lcFirmnumber + "' " +
                            " and t4.financialyear = " + loLdcommon.gnFinancialyear + " " +
                            " and t1.tradedate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' ";
                // t5 already admits closing codes 0, 2 and 3. This narrows it to 0 and 2 unless
                // tnIncludebenmarginaccount is 1. t11 applies a matching client-level exclusion
                // for code 3.
                if (tnIncludebenmarginaccount != 1)
                {
                    lcsqlcmd += " and t5.exchgpositionclosing in (0,2) ";
                }
                // Closes t1 and starts the remaining subqueries. Each appended subquery ends with
                // a comma so the next one can follow. s1 nets ratecode times stockqty per client,
                // exchange and stock. With tnRecomade = 0, the first two predicates are true for
                // every row. With tnReconciledbalanceonly = 1, only reconflag = 0 rows are kept.
                // t9 maps clients to branches and applies the built branch and sub-branch filters.
                // Branch codes starting with "S-" count as active whatever their branchstatus is.
                lcsqlcmd += ")," +
                            " s1 as (select x1.clientcode, x1.exchgcode, x1.stockcode, sum(x1.ratecode * x1.stockqty) as bsosbalance from cstms_security_position x1" +
                            " where (" + tnRecomade + " = 0 or x1.recomade = 1)" +
                            " and (" + tnRecomade + " = 0 or x1.settledstatus = 1)" +
                            " and (" + tnReconciledbalanceonly + " = 0 or (" + tnReconciledbalanceonly + " = 1 and x1.reconflag = 0))" +
                            " group by x1.clientcode, x1.exchgcode, x1.stockcode)," +
                            " t9 as (select distinct t3.clientcode, t3.familycode, t3.subfamilycode, t3.dealercode, t3.curdealercode," +
                            " t3.teamleadercode, t3.introducercode, t3.relationshipcode, t2.branchcode, t2.branchname" +
                            " from cmnt_clientcode t3, cstms_branch t2 where t3.branchcode = t2.branchcode" +
                            " and ((case when t2.branchcode like 'S-%' then 1 else t2.branchstatus end) = 1)" +
                            " and t2.firmnumber = '" + lcFirmnumber + "' " +
                            " and t3.clientcode in (select clientcode from t1)" +
                            " " + (string.IsNullOrEmpty(lcBranch) ? string.Empty : " and " + lcBranch) + " " + (string.IsNullOrEmpty(lcsubbranch) ? string.Empty : " and " + lcsubbranch) +
                            ")," +
                            " t8 as (select t1.*, t9.branchcode, t9.branchname, t9.dealercode, s1.bsosbalance from t1, t9, s1" +
                            " where t1.clientcode = t9.clientcode and s1.clientcode(+) = t1.clientcode and s1.exchgcode(+) = t1.stockexchg and s1.stockcode(+) = t1.stockcode" +
                            " and t1.stockexchg = '" + lcFirmnumber + "' " +
                            " and nvl(s1.bsosbalance, 0) >= 0)," +
                            " t11 as (select t8.*," +
                            " case when (select count(distinct clientcode) from cstms_client_segment where clientcode = t8.clientcode and segmentcode = '05') <> 0 then 'PERSONAL'" +
                            " when (select count(distinct clientcode) from cstms_client_segment where clientcode = t8.clientcode and segmentcode = '54') <> 0 then 'CUSTODIAN'" +
                            " when t8.trust_flag = 1 then 'TRUST' else 'NON TRUST' end as event," +
                            " (select nvl(sum(x2.stockqty),0) from cstms_contra_clients x2 where x2.clientcode = t8.clientcode and x2.scripcode = t8.stockcode and x2.accountcode = 'C001' and x2.ibaflag = 'B') as collatqty," +
                            " (select nvl(sum(x3.deliverqty),0) from cstms_scripless_clients x3 where x3.clientcode = t8.clientcode and x3.stockcode = t8.stockcode and x3.documenttype in ('18')) as qtydo18," +
                            " (select nvl(sum(x2.stockqty * nvl(x2.sign,1)),0) from cstms_contra_clients x2 where x2.clientcode = t8.clientcode and x2.scripcode = t8.stockcode and x2.accountcode = 'C002' and x2.ibaflag = 'B') as creditborrow," +
                            " (select nvl(sum(x3.deliverqty),0) from cstms_scripless_clients x3 where x3.clientcode = t8.clientcode and x3.stockcode = t8.stockcode and x3.documenttype in ('75')) as qtydo75" +
                            " from t8 where t8.clientcode not in (select distinct clientcode from cstms_client_segment where segmentcode = '99')" +
                            " and t8.stocktype <> 3 and nvl(t8.marketvaluesc, 0) + nvl(t8.marketvaluepm, 0) <> 0" +
                            " and t8.reportype <> 1" +
                            " and ((" + tnIncludebenmarginaccount + " = 1) or t8.clientcode not in (select clientcode from cstbm_exchange_client where exchgpositionclosing = 3))" +
                            " and t8.stockcode is not null and t8.stockexchg is not null)," +
                            " t12 as (select t11.*, t13.closing as closingprice from t11," +
                            " (select y1.stockexchg, y1.stockcode, y1.closing from cstms_stock_price y1," +
                            " (select stockexchg, stockcode, max(tradedate) as tradedate from cstms_stock_price where spotprice <> 0" +
                            " and stockexchg = '" + lcFirmnumber + "' " +
                            " and tradedate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " group by stockexchg, stockcode) y2 where y1.stockexchg = y2.stockexchg and y1.stockcode = y2.stockcode and y1.tradedate = y2.tradedate) t13" +
                            " where t13.stockexchg(+) = t11.stockexchg and t13.stockcode(+) = t11.stockcode " + (string.IsNullOrEmpty(lcBranch) ? string.Empty : " and " + lcBranch.Replace("t2.", "t11.")) +
                            " and t11.clientcode is not null and nvl(t11.bsosbalance, 0) >= 0 and t11.event is not null" +
                            ")" +
                            ",";
                // t15 and t16 are appended only when tnIncludebentopoolstk is 1. t16 keeps pool
                // records for DELIVERY scrips with a non-zero pool amount, an effective date on or
                // before tdBentopoolstartdate and an expiry after tdBentopoolenddate. A pool
                // record is skipped when the same client, scrip and exchange has a zero-pool
                // record effective by the transaction date. The trailing comma keeps the list
                // valid, because t17 always follows.
                if (tnIncludebentopoolstk == 1)
                {
                    lcsqlcmd += " t15 as (select t8.*, bp.clientcode as benpoolcode, bp.scripcode as benpoolstockcode from t11 t8, cstms_commodity_bentopool bp" +
                                " where t8.clientcode not in (select distinct clientcode from cstms_client_segment where segmentcode = '99')" +
                                " and bp.clientcode(+) = t8.clientcode and bp.scripcode(+) = t8.stockcode" +
                                " and nvl(t8.marketvaluesc, 0) + nvl(t8.marketvaluepm, 0) <> 0" +
                                " and t8.stockcode is not null and t8.stockexchg is not null)," +
                                " t16 as (select t11.*, t13.bentopool as benqty, t13.effectivedate, t13.expirydate from t15 t11," +
                                " (select x1.clientcode, x1.exchgcode as stockexchg, x1.scripcode as stockcode, x1.bentopool, x1.effectivedate, x1.expirydate," +
                                " rank() over (partition by x1.clientcode, x1.scripcode order by x1.effectivedate desc) as rnk" +
                                " from cstms_commodity_bentopool x1 inner join cstms_commodity_scripstock x2 on x1.exchgcode = x2.exchgcode and x1.scripcode = x2.usersscripcode" +
                                " where x2.conversiontype = 'DELIVERY'" +
                                " and x1.exchgcode = '" + lcFirmnumber + "' " +
                                " and x1.bentopool <> 0" +
                                " and x1.effectivedate <= to_date('" + tdBentopoolstartdate.ToString("yyyyMMdd") + "','YYYYMMDD')" +
                                " and x1.expirydate > to_date('" + tdBentopoolenddate.ToString("yyyyMMdd") + "','YYYYMMDD')" +
                                " and not exists (select 1 from cstms_commodity_bentopool x4 where x4.clientcode = x1.clientcode and x4.scripcode = x1.scripcode and x4.exchgcode = x1.exchgcode and x4.bentopool = 0" +
                                " and x4.effectivedate <= to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','YYYYMMDD')" +
                                ")) t13" +
                                " where t13.stockexchg(+) = t11.stockexchg and t13.stockcode(+) = t11.stockcode " + (string.IsNullOrEmpty(lcBranch) ? string.Empty : " and " + lcBranch.Replace("t2.", "t11.")) +
                                " and t11.clientcode is not null and nvl(t11.bsosbalance, 0) >= 0 and t11.event is not null" +
                                ")" +
                                ",";
                }
                // t17 nets contra quantities per client, account and stock. C001 rows keep their
                // sign and C002 rows are negated. Grouping keeps accountcode, so one client and
                // stock can yield a separate C001 row and C002 row. With tnExcludecustodian = 1,
                // clients that have a custodian linkage code are left out. Any other value makes
                // "1 <> flag" true and turns the filter off.
                lcsqlcmd += " t17 as (select v.clientcode, v.accountcode, v.stockcode, sum(v.stockqty) as stockqty from (" +
                            " select x1.clientcode, x1.accountcode, x1.scripcode as stockcode, nvl(x1.stockqty * x1.sign, 0) as stockqty from cstms_contra_clients x1" +
                            " where x1.accountcode = 'C001' and x1.ibaflag = 'B'" +
                            " and x1.accountbankcode = '" + lcFirmnumber + "' " +
                            " and nvl(x1.excgclsflag, 0) = 0 and x1.xisactdonenterby <> 'console'" +
                            " and (x1.clientcode not in (select clientcode from cmnt_clientcode where custodianlinkagecode is not null) or 1 <> " + tnExcludecustodian + " " +
                            ") and x1.regdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " union all" +
                            " select x1.clientcode, x1.accountcode, x1.scripcode as stockcode, nvl(x1.stockqty * x1.sign, 0) * -1 as stockqty from cstms_contra_clients x1" +
                            " where x1.accountcode = 'C002' and x1.ibaflag = 'B'" +
                            " and x1.accountbankcode = '" + lcFirmnumber + "' " +
                            " and nvl(x1.excgclsflag, 0) = 0 and x1.xisactdonenterby <> 'console'" +
                            " and (x1.clientcode not in (select clientcode from cmnt_clientcode where custodianlinkagecode is not null) or 1 <> " + tnExcludecustodian + " " +
                            ") and x1.regdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            ") v group by v.clientcode, v.accountcode, v.stockcode),";
                // t18 stacks four row sets by position under the first branch's column names. The
                // first two are the spot price and the closing price at each stock's latest
                // non-zero date on or before the transaction date. The last two are C001 and C002
                // contra sums, where accountbankcode, scripcode, the quantity sum and accountcode
                // fill stockexchg, stockcode, price and tradedate. A stock can therefore match
                // several t18 rows in the joins that use it.
                lcsqlcmd += " t18 as (select t1.stockexchg, t1.stockcode, t1.spotprice as price, t1.tradedate from cstms_stock_price t1," +
                            " (select stockexchg, stockcode, max(tradedate) tradedate from cstms_stock_price where spotprice <> 0" +
                            " and stockexchg = '" + lcFirmnumber + "' " +
                            " and tradedate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " group by stockexchg, stockcode) t2 where t1.stockexchg = t2.stockexchg and t1.stockcode = t2.stockcode and t1.tradedate = t2.tradedate" +
                            " union all" +
                            " select t1.stockexchg, t1.stockcode, t1.closing as price, t1.tradedate from cstms_stock_price t1," +
                            " (select stockexchg, stockcode, max(tradedate) tradedate from cstms_stock_price where closing <> 0" +
                            " and stockexchg = '" + lcFirmnumber + "' " +
                            " and tradedate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " group by stockexchg, stockcode) t2 where t1.stockexchg = t2.stockexchg and t1.stockcode = t2.stockcode and t1.tradedate = t2.tradedate" +
                            " union all" +
                            " select x1.accountbankcode, x1.scripcode, sum(x1.stockqty), x1.accountcode from cstms_contra_clients x1 where x1.accountcode = 'C001'" +
                            " and (x1.accountbankcode = '" + lcFirmnumber + "' " +
                            ") and x1.regdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " group by x1.accountbankcode, x1.scripcode, x1.accountcode" +
                            " union all" +
                            " select x1.accountbankcode, x1.scripcode, sum(x1.stockqty), x1.accountcode from cstms_contra_clients x1 where x1.accountcode = 'C002'" +
                            " and (x1.accountbankcode = '" + lcFirmnumber + "' " +
                            ") and x1.regdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " group by x1.accountbankcode, x1.scripcode, x1.accountcode" +
                            "),";
                // t19 sums delivered quantities from two sources. Scripless STKMT documents of
                // type 18 or 75 dated strictly before the transaction date. Contract rows with
                // recomade 6, 7 or 8 dated on or before it. UNION rather than UNION ALL removes
                // identical rows across the two sources.
                lcsqlcmd += " t19 as (select x1.clientcode, x1.stockexchg, x1.stockcode, sum(x1.deliverqty) as qtydo from cstms_scripless_clients x1 where x1.source = 'STKMT' and x1.documenttype in ('18','75')" +
                            " and x1.docdate < '" + tdTransactiondate.ToString("yyyyMMdd") + "' group by x1.clientcode, x1.stockexchg, x1.stockcode" +
                            " union" +
                            " select x2.clientcode, x2.stockexchg, x2.stockcode, sum(x2.sestqty) as qtydo from cstm_gahadirika_tookcommodity x2 where x2.recomade in (6,7,8)" +
                            " and x2.contractdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' group by x2.clientcode, x2.stockexchg, x2.stockcode" +
                            "),";
                // t20 keeps each client's accompanying branch and dealer from the relationship row
                // with the latest effective date on or before the transaction date. The firm
                // number is checked only inside the max subquery. t20 is the last subquery with no
                // trailing comma, which is why t21 starts with ", ".
                lcsqlcmd += " t20 as (select x3.clientcode, x3.accompanybranchcode, x3.accompanydealercode from cstm_clientaccess_relationship x3" +
                            " where x3.effectivedate = (select max(x4.effectivedate) from cstm_clientaccess_relationship x4 where x4.clientcode = x3.clientcode" +
                            " and x4.firmnumber = '" + lcFirmnumber + "' " +
                            " and x4.effectivedate <= to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','YYYYMMDD')))";
                // t21 builds one report row per position. exchg_value_scdo is qtydo times the
                // per-unit converted price, so 100 delivered at 2.5 gives 250. closingprice
                // prefers t18's price and falls back to t12's. exchg_value_report converts
                // exchg_value_sc at tdMarketdate rather than the transaction date. Segment '05'
                // clients are dropped unless tnIncludecashcollateral is 1.
                lcsqlcmd += ", t21 as (select t12.event, t12.clientcode, t12.companyname, t12.cu_salutation as totalsec, t12.reportcurrcode, t12.stockexchg as exchgcode, t12.stockcode, t12.retailunit, t12.sic," +
                            " t12.branchcode as linhabr, t12.branchname as linhabrname, t12.dealercode as linhadc, t20.accompanybranchcode as linhabr1, t20.accompanydealercode as linhadc1," +
                            " t12.marketvaluesc, t12.marketvaluepm, t12.exchg_value_sc, t12.exchg_value_bs, t12.exchg_value_bm, t12.exchg_value_sc_price," +
                            " t12.trust_flag, t12.bentopool, t12.bentopoolexpired, t12.bsosbalance, t12.collatqty, t12.creditborrow," +
                            " nvl(t19.qtydo, 0) as qtydo, nvl(t19.qtydo, 0) * nvl(t12.exchg_value_sc_price, 0) as exchg_value_scdo," +
                            " nvl(t17.stockqty, 0) as stockqty, nvl(t18.price, t12.closingprice) as closingprice, t12.dateupdate," +
                            " t12.retailunit as evennum, t12.retailunit as tagrebnum, t12.reportype," +
                            " sb_fn_convertcurrency(t12.exchg_value_sc, t12.currencycode, t12.reportcurrcode, to_date('" + tdMarketdate.ToString("yyyyMMdd") + "','YYYYMMDD')" +
                            ", '" + lcFirmnumber + "' " +
                            ") as exchg_value_report" +
                            " from t12, t17, t18, t19, t20" +
                            " where t17.clientcode(+) = t12.clientcode and t17.stockcode(+) = t12.stockcode" +
                            " and t18.stockexchg(+) = t12.stockexchg and t18.stockcode(+) = t12.stockcode" +
                            " and t19.clientcode(+) = t12.clientcode and t19.stockexchg(+) = t12.stockexchg and t19.stockcode(+) = t12.stockcode" +
                            " and t20.clientcode(+) = t12.clientcode" +
                            " and t12.stockexchg = '" + lcFirmnumber + "' " +
                            " and t12.clientcode is not null" +
                            " and t12.dateupdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " and (t18.tradedate is null or t18.tradedate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            ")" +
                            " and (" + tnIncludecashcollateral + " = 1 or t12.clientcode not in (select distinct clientcode from cstms_client_segment where segmentcode = '05'))";
                // Appends branch-level summary rows. UNION ALL matches columns by position, so
                // each select must list the same columns in the same order as the t21 select
                // above. Any column added there must be added to all three selects here. C001
                // fills exchg_value_sc and exchg_value_bs, C002 fills exchg_value_bm, and CA2L
                // fills exchg_value_sc under the BURSA COLLATERAL label. A missing price counts as
                // 1, so 500 units with no price add 500. Rows are grouped by regdate, giving one
                // row per date, branch, exchange and scrip, with the branch code standing in the
                // clientcode column.
                lcsqlcmd += " union all" +
                            " select 'BURSA COST MARGIN' as event, x1.branchcode as clientcode, '' as companyname, '' as totalsec, '' as reportcurrcode, x1.accountbankcode as exchgcode, x1.scripcode as stockcode, 0 as retailunit, '' as sic," +
                            " x1.branchcode as linhabr, '' as linhabrname, '' as linhadc, '' as linhabr1, '' as linhadc1," +
                            " 0 as marketvaluesc, 0 as marketvaluepm, sum(nvl(x1.stockqty * nvl(t18.price, 1), 0)) as exchg_value_sc, sum(nvl(x1.stockqty * nvl(t18.price, 1), 0)) as exchg_value_bs, 0 as exchg_value_bm, 0 as exchg_value_sc_price," +
                            " 0 as trust_flag, 0 as bentopool, '' as bentopoolexpired, 0 as bsosbalance, 0 as collatqty, 0 as creditborrow, 0 as qtydo, 0 as exchg_value_scdo, sum(x1.stockqty) as stockqty, 0 as closingprice, x1.regdate as dateupdate, 0 as evennum, 0 as tagrebnum, 0 as reportype, 0 as exchg_value_report" +
                            " from cstms_contra_clients x1, t18 where t18.stockexchg(+) = x1.accountbankcode and t18.stockcode(+) = x1.scripcode and x1.accountcode = 'C001'" +
                            " and x1.accountbankcode = '" + lcFirmnumber + "' " +
                            " and x1.regdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " and x1.ibaflag = 'B' and nvl(x1.excgclsflag, 0) = 0 group by x1.regdate, x1.branchcode, x1.accountbankcode, x1.scripcode" +
                            " union all" +
                            " select 'BURSA COST MARGIN' as event, x1.branchcode as clientcode, '' as companyname, '' as totalsec, '' as reportcurrcode, x1.accountbankcode as exchgcode, x1.scripcode as stockcode, 0 as retailunit, '' as sic," +
                            " x1.branchcode as linhabr, '' as linhabrname, '' as linhadc, '' as linhabr1, '' as linhadc1," +
                            " 0 as marketvaluesc, 0 as marketvaluepm, 0 as exchg_value_sc, 0 as exchg_value_bs, sum(nvl(x1.stockqty * nvl(t18.price, 1), 0)) as exchg_value_bm, 0 as exchg_value_sc_price," +
                            " 0 as trust_flag, 0 as bentopool, '' as bentopoolexpired, 0 as bsosbalance, 0 as collatqty, 0 as creditborrow, 0 as qtydo, 0 as exchg_value_scdo, sum(x1.stockqty) as stockqty, 0 as closingprice, x1.regdate as dateupdate, 0 as evennum, 0 as tagrebnum, 0 as reportype, 0 as exchg_value_report" +
                            " from cstms_contra_clients x1, t18 where t18.stockexchg(+) = x1.accountbankcode and t18.stockcode(+) = x1.scripcode and x1.accountcode = 'C002'" +
                            " and x1.accountbankcode = '" + lcFirmnumber + "' " +
                            " and x1.regdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " and x1.ibaflag = 'B' and nvl(x1.excgclsflag, 0) = 0 group by x1.regdate, x1.branchcode, x1.accountbankcode, x1.scripcode" +
                            " union all" +
                            " select 'BURSA COLLATERAL' as event, x1.branchcode as clientcode, '' as companyname, '' as totalsec, '' as reportcurrcode, x1.accountbankcode as exchgcode, x1.scripcode as stockcode, 0 as retailunit, '' as sic," +
                            " x1.branchcode as linhabr, '' as linhabrname, '' as linhadc, '' as linhabr1, '' as linhadc1," +
                            " 0 as marketvaluesc, 0 as marketvaluepm, sum(nvl(x1.stockqty * nvl(t18.price, 1), 0)) as exchg_value_sc, 0 as exchg_value_bs, 0 as exchg_value_bm, 0 as exchg_value_sc_price," +
                            " 0 as trust_flag, 0 as bentopool, '' as bentopoolexpired, 0 as bsosbalance, 0 as collatqty, 0 as creditborrow, 0 as qtydo, 0 as exchg_value_scdo, sum(x1.stockqty) as stockqty, 0 as closingprice, x1.regdate as dateupdate, 0 as evennum, 0 as tagrebnum, 0 as reportype, 0 as exchg_value_report" +
                            " from cstms_contra_clients x1, t18 where t18.stockexchg(+) = x1.accountbankcode and t18.stockcode(+) = x1.scripcode and x1.accountcode = 'CA2L'" +
                            " and x1.accountbankcode = '" + lcFirmnumber + "' " +
                            " and x1.regdate <= '" + tdTransactiondate.ToString("yyyyMMdd") + "' " +
                            " and x1.ibaflag = 'B' and nvl(x1.excgclsflag, 0) = 0 group by x1.regdate, x1.branchcode, x1.accountbankcode, x1.scripcode" +
                            ")";
                // Closes t21 and selects from it. It adds the aliases linhac, share_code,
                // company_name and event1 that the outer ORDER BY uses. lastdoneprice comes from
                // C001 holdings at each scrip's latest todate on or before the transaction date,
                // compared as yyyyMMdd strings, and defaults to 0. Financial-institution clients
                // and null client codes are removed.
                lcsqlcmd += " select v.clientcode as linhac, v.totalsec as share_code, v.companyname as company_name, v.event as event1, v.*," +
                            " nvl(sfd.pd, 0) as lastdoneprice" +
                            " from t21 v left join (select cs.exchgcode, cs.scripcode, nvl(to_number_default(cs.closing, 0), 0) as pd from cstms_scripholding cs" +
                            " where cs.accountcode = 'C001' and to_char(cs.todate, 'YYYYMMDD') = (select max(to_char(x.todate, 'YYYYMMDD')) from cstms_scripholding x where x.exchgcode = cs.exchgcode and x.scripcode = cs.scripcode and to_char(x.todate, 'YYYYMMDD') <= '" + tdTransactiondate.ToString("yyyyMMdd") + "')" +
                            ") sfd on sfd.exchgcode = v.exchgcode and sfd.scripcode = v.stockcode" +
                            " where v.exchgcode = '" + lcFirmnumber + "' " +
                            " and v.clientcode not in (select clientcode from cstms_financialinstitution where firmnumber = '" + lcFirmnumber + "' " +
                            ") and v.clientcode is not null";
                // With tnCheckSegmentactivation = 1, the client must have at least one active
                // segment and the stock must be an active exchange commodity. The exchange must
                // also equal tcReportingexchangecode. Because v.exchgcode is already required to
                // equal the firm number, rows remain only when both codes are the same.
                if (tnCheckSegmentactivation == 1)
                {
                    lcsqlcmd += " and v.clientcode in (select distinct s.clientcode from cstms_client_segment s where s.activationflag = 1)" +
                                " and v.stockcode in (select c.commoditycode from cstms_exchange_commodity c where c.activationflag = 1)" +
                                " and v.exchgcode = '" + EscapeSqlLiteral(tcReportingexchangecode) + "' ";
                }
                // Closes subquery x. It looks up display names for the branch (linhabr) and dealer
                // (linhadc) and the sector description via the sic column. Left joins keep rows
                // that have no match. The final order groups rows by branch, dealer, client and
                // event.
                lcsqlcmd += ") x" +
                            " left join (select userid, username from cstms_user_groups where groupid = 'BRANCH' and firmnumber = '" + lcFirmnumber + "' " +
                            ") g1 on g1.userid = x.linhabr" +
                            " left join (select userid, username from cstms_user_groups where groupid = 'DEALER' and firmnumber = '" + lcFirmnumber + "' " +
                            ") g2 on g2.userid = x.linhadc" +
                            " left join (select stockcode, stockexchg, shortdescription from cstms_stock_industry where industrytype = 1 and stockexchg = '" + lcFirmnumber + "' " +
                            ") k on k.stockcode = x.sic and k.stockexchg = x.exchgcode" +
                            " order by x.linhabr, x.linhadc, x.linhac, x.event1, x.share_code, x.stockcode ";
                #endregion

                #region CONNECT TO DATABASE
                // The adapter is kept on the shared loLdcommon object, replacing any adapter
                // stored there earlier. The whole query runs in one Fill call.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcsqlcmd, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loClientfunds);
                // A successful run clears any message left by earlier calls.
                loLdcommon.gcErrormessage = string.Empty;
                // The connection is closed even on success. A caller that runs another report on
                // the same loLdcommon must reopen it first, or the check at the top returns null.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return loClientfunds;
                #endregion
            }
            catch (Exception loEra)
            {
                // Stays 0 when the stack trace carries no line information.
                int lnLineno;
                lnLineno = 0;
                if ((Regex.IsMatch(loEra.StackTrace, @":\w+\s\d+")) && (Regex.Match(loEra.StackTrace, @":\w+\s\d+").Index > 0))
                {
                    lnLineno = Convert.ToInt32(Regex.Match(Regex.Match(loEra.StackTrace, @":\w+\s\d+").Value, @"\d+$").Value);
                }
                // Overwrites any earlier message with the exception text, the method name and the
                // parsed line number.
                loLdcommon.gcErrormessage = "Error : " + loEra.Message + Environment.NewLine + "Procedure Name : " + MethodBase.GetCurrentMethod().Name + " Line No : " + lnLineno;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Logs under the "KSEF" tag with the user id and login IP joined without a
                // separator. It also logs the SQL text as far as it was built, which is partial
                // when the failure happened during assembly.
                loLdcommon.WriteToErrorLog("KSEF", loEra.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcsqlcmd);
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. Null becomes an empty string, so callers get '' rather than an
        /// exception. Only single quotes are changed.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

    }
}
