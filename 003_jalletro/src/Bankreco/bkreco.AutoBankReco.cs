/*
 * Matches unreconciled cash/bank book rows for one account against entries from two transaction
 * tables, and returns both row sets with the matches marked. Autobankreco fills a results table
 * from Vr_cashbank and a second table from a union of tran311 and tran31, restricted to the firm
 * and financial year held in loLdcommon. For each results row it runs a cascade of
 * DataTable.Select filters over the second table, chosen by the sign of the amount and the
 * caller's flags. It stamps the first hit on both sides with the value date as a yyyyMMdd integer,
 * then rewrites Series in the second table as a slash-joined voucher key. The caller must open
 * loLdcommon.gcConn first; the method closes it on success and on exceptions, and it reports
 * through gcErrormessage, returning null when it fails.
 */
namespace Bankreco
{
    public partial class bkreco
    {
        /// <summary>
        /// Returns a DataSet with the transaction rows at index 0 and the cash/bank rows at index
        /// 1, or null when it fails. tcFilterrecords selects "Receipts", "Payments" or, for any
        /// other value, both directions. Each int flag is compared with 1 (and tnReceiptchq also
        /// with 0), so any other value acts as neither setting.
        /// </summary>
        public System.Data.DataSet Autobankreco(string tcCashbankcode, Ldcommon.ldclasslibrary loLdcommon, System.DateTime tdBankrecodate, string tcFilterrecords, int tnValuedate, int tnReceiptchq, int tnIncludedatecheck, int tnIgnorechqplusrecamount, int tnIncludereferencecheck)
        {
            // Holds the tran311/tran31 union rows that the cash/bank rows are matched against; the
            // first matching row receives isbankreco and dummy values, and it becomes Tables[0] of
            // the result.
            System.Data.DataTable loTable2 = new System.Data.DataTable();
            System.Data.DataSet loDataset = new System.Data.DataSet();
            string lcSqlcommand = string.Empty;
            int lnSummarydate = default(int);
            string lcDatecondition = null;
            // Holds the unreconciled Vr_cashbank rows that drive the matching loop; matched rows
            // get isbankreco and bankrecodate filled in, and it becomes Tables[1] of the result.
            System.Data.DataTable loResultstable = default(System.Data.DataTable);
            int loRecordindex = default(int);
            string lcMemovouchers = null;
            int loIndex2 = default(int);
            long lnChequenumber = default(long);
            long lnDummy = default(long);
            System.Data.DataRow[] loRows = default(System.Data.DataRow[]);
            string lcDatestring = null;
            string lcDatestring2 = null;
            string lcVoucher = null;
            string lcVoucherb = null;
            string lcVoucherc = null;
            string lcVoucherd = null;
            int loIndex = default(int);
            int DebugLineNum = default(int);
            try
            {
                // Precondition: the shared connection must already be open. This early exit leaves
                // the connection untouched and appends to any earlier message instead of replacing
                // it.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "Error reaching server";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is refused and the connection is closed; on a
                // 32-bit OS the check is skipped and processing continues.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please run report on X64 platform";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        return null;
                    }
                }

                lnSummarydate = System.Convert.ToInt32(tdBankrecodate.ToString("yyyyMMdd"));
                lcDatecondition = string.Empty;
                // The switch compares exactly, so a value with extra spaces falls to default here,
                // whereas the subquery test further down trims first. A null tcFilterrecords also
                // goes to default, which leaves the direction unfiltered.
                switch (tcFilterrecords)
                {
                    case "Receipts":
                        {
                            lcDatecondition = " and a.SQ_RET = 1 and a.Amount >0 ";
                            break;
                        }

                    case "Payments":
                        {
                            lcDatecondition = " and a.SQ_RET = 1 and a.Amount <0 ";
                            break;
                        }

                    default:
                        {
                            lcDatecondition = string.Empty;
                            break;
                        }
                }
                // With tnValuedate == 1 only rows whose Bovchr_date is on or before the
                // reconciliation date and that have a value date are read. The date is written as
                // yyyy-MM-dd text and parsed back by Oracle's to_date with the matching mask.
                if (tnValuedate == 1)
                {
                    lcDatecondition = lcDatecondition + " and a.Bovchr_date <= to_date('" + tdBankrecodate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                    lcDatecondition = lcDatecondition + " and a.Valuedate is not null ";
                }
                loResultstable = new System.Data.DataTable();
                // Bankrecodate starts as an empty string and isbankreco as 0 for every row, so
                // every fetched row enters the matching loop as unmatched. srno is carried as
                // dummy so it can be copied onto the matched transaction row.
                lcSqlcommand = "select '' as Bankrecodate, ";
                lcSqlcommand = lcSqlcommand + "a.Trandate, ";
                lcSqlcommand = lcSqlcommand + "a.Valuedate, ";
                lcSqlcommand = lcSqlcommand + "a.Ccode, ";
                lcSqlcommand = lcSqlcommand + "Cc.Ccname, ";
                lcSqlcommand = lcSqlcommand + "a.Vrno amvono, ";
                lcSqlcommand = lcSqlcommand + "a.Bovchr_no, ";
                lcSqlcommand = lcSqlcommand + "a.Series, ";
                lcSqlcommand = lcSqlcommand + "a.Reference, ";
                lcSqlcommand = lcSqlcommand + "a.Chequeno, ";
                lcSqlcommand = lcSqlcommand + "a.Chequedate, ";
                lcSqlcommand = lcSqlcommand + "a.Amount, ";
                lcSqlcommand = lcSqlcommand + "'' as Amvouchers, a.cashbankcode|| '-' || cb.CASHBANKNAME as accountname,0 as isbankreco ,a.srno as dummy ,a.bankrecodate2 as bankrecodate4 ";
                lcSqlcommand = lcSqlcommand + " FROM Vr_cashbank a ";
                lcSqlcommand = lcSqlcommand + "Left Outer Join ";
                lcSqlcommand = lcSqlcommand + "    (Select Ccode,Ccname FROM Gl_acmast) Cc ";
                lcSqlcommand = lcSqlcommand + "on ";
                lcSqlcommand = lcSqlcommand + "    Upper(Trim(a.Ccode))=Upper(Trim(Cc.Ccode)) ";
                lcSqlcommand = lcSqlcommand + "left outer join ";
                // This join is on cheque number alone and is grouped by cheque number, so each
                // outer row appears once.
                lcSqlcommand = lcSqlcommand + "(Select Chequeno, max(Chequedate) Chequedate from Vr_cashbank group by Chequeno)cm on cm.chequeno=a.chequeno ";
                lcSqlcommand = lcSqlcommand + "left outer join (select ccode,ccname||' - '||city as cashbankname from gl_acmast) cb on cb.ccode=a.cashbankcode";
                // The SQL text is built before binding, so the placeholders :firmnumber and
                // :cashbankcode must stay in the same order as the parameters added below. The
                // Oracle managed provider binds by position unless BindByName is set.
                lcSqlcommand = lcSqlcommand + " where a.firmcode=:firmnumber ";
                lcSqlcommand = lcSqlcommand + " AND BANKRECONCILED = 0 AND a.Cashbankcode=:cashbankcode" + lcDatecondition;
                // The financial year is concatenated into the text as a number rather than bound,
                // so this clause must keep its leading and trailing spaces.
                lcSqlcommand = lcSqlcommand + " AND a.Finyear = " + loLdcommon.gnFinancialyear + " ";

                // The shared adapter on loLdcommon is replaced for each query, so after this
                // method it holds the last query built.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("cashbankcode", tcCashbankcode));
                // Fill adds the rows to loResultstable in query order; with no ORDER BY on this
                // query, Oracle decides that order.
                loLdcommon.moDataadapter.Fill(loResultstable);

                // The second query uses its own direction filter on the union's debit and credit
                // columns, so the condition is rebuilt here instead of reused.
                lcDatecondition = string.Empty;
                switch (tcFilterrecords)
                {
                    case "Receipts":
                        {
                            lcDatecondition = " and a.Debit > 0 ";
                            break;
                        }

                    case "Payments":
                        {
                            lcDatecondition = " and a.Credit > 0 ";
                            break;
                        }

                    default:
                        {
                            lcDatecondition = string.Empty;
                            break;
                        }
                }
                lcSqlcommand = string.Empty;
                // The union takes the same column list from tran311 (alias a) and tran31 (alias
                // x), so the two halves must keep matching column order and types. The outer alias
                // a then wraps the whole union for the filters that follow.
                lcSqlcommand = lcSqlcommand + "select * from ((select ";
                lcSqlcommand = lcSqlcommand + "a.full_refno bankrecodate,";
                lcSqlcommand = lcSqlcommand + "a.full_refno2 bankrecodate2,";
                lcSqlcommand = lcSqlcommand + "a.vrdate trandate,";
                lcSqlcommand = lcSqlcommand + "a.vdt valuedate,";
                lcSqlcommand = lcSqlcommand + "a.Debit,";
                lcSqlcommand = lcSqlcommand + "a.Credit,";
                // isbankreco here is 0 when tran_cd is null or 0 and 1 otherwise. The tran31 half
                // also yields 0 when id is 0.
                lcSqlcommand = lcSqlcommand + "(case when a.tran_cd is null or a.tran_cd=0 then 0 else 1 end) isbankreco ,";
                // For trantype up to '7' the key is location-tran_cd; for other types it is the
                // row id (iid in the tran31 half). The NOT IN subquery below compares this value
                // with tran31 ids.
                lcSqlcommand = lcSqlcommand + "(case when a.trantype <='7' then a.location||'-'||a.tran_cd else id end) vrnoorid ,";
                lcSqlcommand = lcSqlcommand + "(case when a.trantype <='7' then a.location||'-'||a.vrno else '0' end)  vrno ,";
                lcSqlcommand = lcSqlcommand + "(case when a.trantype <='7' then a.Trantype||'-'||a.location else '' end) voucherinitial ,";
                lcSqlcommand = lcSqlcommand + "(case when a.trantype <='7' then a.series else '0' end) series, ";
                lcSqlcommand = lcSqlcommand + "(case when a.trantype <='7' then a.tran_cd else 0 end) vouchernumber,";
                lcSqlcommand = lcSqlcommand + "a.party_cd Ccode,";
                lcSqlcommand = lcSqlcommand + "d.Ccname,";
                lcSqlcommand = lcSqlcommand + "a.reference,";
                lcSqlcommand = lcSqlcommand + "a.chequeno,";
                // Every union row starts with dummy 1, and the final loop uses that value to pick
                // the formatting overload. A match overwrites it with the cash/bank row's srno.
                lcSqlcommand = lcSqlcommand + "1 as dummy,";
                // tran311 rows have no settlement data, so ddno and trnref are constants here. The
                // tran31 half fills them from the settlement join on ddno = id.
                lcSqlcommand = lcSqlcommand + "'0' as ddno,'' as trnref,";
                lcSqlcommand = lcSqlcommand + "a.firmcode,a.drcr,a.input_mode,a.trantype,a.AMEND,a.finyear from tran311 a";
                lcSqlcommand = lcSqlcommand + " Left Outer Join ac_mast d";
                lcSqlcommand = lcSqlcommand + " on d.firmcode=a.firmcode and Upper(Trim(d.Ccode))=Upper(Trim(a.party_cd)))";
                lcSqlcommand = lcSqlcommand + " union all";
                lcSqlcommand = lcSqlcommand + " (select ";
                lcSqlcommand = lcSqlcommand + "x.full_refno bankrecodate,";
                lcSqlcommand = lcSqlcommand + "x.full_refno2 bankrecodate2,";
                lcSqlcommand = lcSqlcommand + "x.vrdate trandate,";
                lcSqlcommand = lcSqlcommand + "x.vdt valuedate,";
                lcSqlcommand = lcSqlcommand + "x.Debit,";
                lcSqlcommand = lcSqlcommand + "x.Credit,";
                lcSqlcommand = lcSqlcommand + "(case when x.tran_cd is null or x.tran_cd=0 or x.id=0 then 0 else 1 end) isbankreco ,";
                lcSqlcommand = lcSqlcommand + "(case when x.trantype <='7' then x.location||'-'||x.tran_cd else iid end) vrnoorid ,";
                lcSqlcommand = lcSqlcommand + "(case when x.trantype <='7' then x.location||'-'||x.vrno else '0' end) vrno ,";
                lcSqlcommand = lcSqlcommand + "(case when x.trantype <='7' then x.Trantype||'-'||x.location else '' end) voucherinitial ,";
                lcSqlcommand = lcSqlcommand + "(case when x.trantype <='7' then x.series else '0' end) series, ";
                lcSqlcommand = lcSqlcommand + "(case when x.trantype <='7' then x.tran_cd else 0 end)vouchernumber,";
                lcSqlcommand = lcSqlcommand + "x.party_cd Ccode,";
                lcSqlcommand = lcSqlcommand + "d.Ccname,";
                lcSqlcommand = lcSqlcommand + "x.reference,";
                lcSqlcommand = lcSqlcommand + "x.chequeno,";
                lcSqlcommand = lcSqlcommand + "1 as dummy,";
                lcSqlcommand = lcSqlcommand + "xset.doc_no as ddno,xset.trn_ref trnref,";
                lcSqlcommand = lcSqlcommand + "x.firmcode,x.drcr,x.input_mode,x.trantype,x.AMEND,x.finyear from tran31 x";
                lcSqlcommand = lcSqlcommand + " Left join settlement xset on xset.firmcode=x.firmcode and xset.ddno=x.id";
                lcSqlcommand = lcSqlcommand + " Left Join ac_mast d on d.firmcode=x.firmcode and d.ccode=x.party_cd)) a";
                lcSqlcommand = lcSqlcommand + " where a.firmcode=:firmnumber1 ";
                // Only non-zero input modes are kept. Trantype '7' and below, 8 to 49, 80 to 89,
                // and the codes 15, 45 and 85 are accepted, with AMEND not '1'.
                lcSqlcommand = lcSqlcommand + " and a.input_mode <> 0";
                lcSqlcommand = lcSqlcommand + " and(a.trantype <= '7'";
                lcSqlcommand = lcSqlcommand + " or(a.trantype > 7 and a.trantype < 50)";
                lcSqlcommand = lcSqlcommand + " or(a.trantype >= 80 and a.trantype < 90)";
                lcSqlcommand = lcSqlcommand + " or a.trantype in('15','45','85'))";
                // In the union, Ccode is party_cd, so this keeps transactions whose party is the
                // chosen cash/bank account.
                lcSqlcommand = lcSqlcommand + " and a.Ccode=:cashbankcode1";
                lcSqlcommand = lcSqlcommand + " and a.AMEND <> '1' ";
                lcSqlcommand = lcSqlcommand + " and finyear = " + loLdcommon.gnFinancialyear + " ";
                // Excludes any union row whose vrnoorid equals the id of an amended tran31 row
                // with the same drcr, firm, party and a trantype up to 7. The optional Debit or
                // Credit test narrows that amended set.
                lcSqlcommand = lcSqlcommand + " and a.vrnoorid not in(";
                lcSqlcommand = lcSqlcommand + "select x.id from tran31 x";
                lcSqlcommand = lcSqlcommand + " where x.AMEND = '1'";
                lcSqlcommand = lcSqlcommand + " and x.drcr=a.drcr";
                lcSqlcommand = lcSqlcommand + " and x.firmcode=:firmnumber2";
                lcSqlcommand = lcSqlcommand + " and x.party_cd=:cashbankcode2";
                lcSqlcommand = lcSqlcommand + " and x.trantype<=7";
                lcSqlcommand = lcSqlcommand + " and x.id <> 0";
                // Unlike the switch above, this test trims tcFilterrecords and treats null as
                // empty before comparing.
                if ((tcFilterrecords ?? string.Empty).Trim() == "Receipts")
                {
                    lcSqlcommand = lcSqlcommand + " and x.Debit > 0";
                }
                else if ((tcFilterrecords ?? string.Empty).Trim() == "Payments")
                {
                    lcSqlcommand = lcSqlcommand + " and x.Credit > 0";
                }
                lcSqlcommand = lcSqlcommand + " and finyear = " + loLdcommon.gnFinancialyear + " ";
                // The direction condition is appended inside the NOT IN subquery, so its alias a
                // refers to the outer union row, in the same way as x.drcr=a.drcr above.
                lcSqlcommand = lcSqlcommand + lcDatecondition + " ";
                lcSqlcommand = lcSqlcommand + ")";
                // Rows arrive in trandate order. DataTable.Select without a sort returns rows in
                // the order they were added when no primary key is set, so loRows[0] below is the
                // earliest-dated candidate.
                lcSqlcommand = lcSqlcommand + " order by ";
                lcSqlcommand = lcSqlcommand + "trandate";

                // Four placeholders appear in the text in the order firmnumber1, cashbankcode1,
                // firmnumber2, cashbankcode2. The parameters are added in that same order because
                // binding is positional.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firmnumber1", loLdcommon.gcFirmnumber));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("cashbankcode1", tcCashbankcode));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firmnumber2", loLdcommon.gcFirmnumber));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("cashbankcode2", tcCashbankcode));
                loLdcommon.moDataadapter.Fill(loTable2);
                // Every chequeno in the second table is passed through the one-argument
                // RemovingSpeicalCharsAndLeadingZeroes before matching. Later Chequeno filters
                // compare against the value it returns, not the raw database text.
                for (loRecordindex = 0; loRecordindex <= loTable2.Rows.Count - 1; loRecordindex++)
                {
                    loTable2.Rows[loRecordindex]["chequeno"] = RemovingSpeicalCharsAndLeadingZeroes(System.Convert.ToString(loTable2.Rows[loRecordindex]["chequeno"]));
                }
                // AcceptChanges marks the rewritten cheque numbers as unchanged, so the table's
                // row states do not show these edits.
                loTable2.AcceptChanges();
                lcMemovouchers = string.Empty;
                // When tnIgnorechqplusrecamount is 1, lcMemovouchers is appended to several Select
                // filters and adds Trn_type<>8 to them; otherwise it appends nothing.
                if (tnIgnorechqplusrecamount == 1)
                {
                    lcMemovouchers = " and Trn_type<>8";
                }
                // Each cash/bank row is tried once, top to bottom. A row whose isbankreco is not 0
                // is skipped.
                for (loIndex2 = 0; loIndex2 <= loResultstable.Rows.Count - 1; loIndex2++)
                {
                    if (System.Convert.ToInt32(loResultstable.Rows[loIndex2]["isbankreco"]) == 0)
                    {
                        // With tnIgnorechqplusrecamount == 0 every row goes on to matching. With
                        // 1, a row is tried only if its Trn_type is 1 or its Bankrecodate is
                        // non-empty.
                        if (tnIgnorechqplusrecamount == 0 || (System.Convert.ToInt32(loResultstable.Rows[loIndex2]["Trn_type"]) == 1 || !string.IsNullOrEmpty(System.Convert.ToString(loResultstable.Rows[loIndex2]["Bankrecodate"]))))
                        {
                            lnChequenumber = 0L;
                            // A cheque number that does not parse as a long leaves lnChequenumber
                            // at 0. For example, "CHQ12" gives 0 while "001234" gives 1234.
                            if (long.TryParse(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]), out lnDummy))
                            {
                                lnChequenumber = System.Convert.ToInt64(loResultstable.Rows[loIndex2]["Chequeno"]);
                            }
                            // Clearing loRows keeps a match from the previous row from being
                            // applied to this row when no filter below runs.
                            loRows = null;
                            // The numeric path runs for every row when tnReceiptchq is 0. When
                            // tnReceiptchq is 1, it runs only for a non-zero numeric cheque
                            // number. With tnReceiptchq 1 and cheque "CHQ12", lnChequenumber is 0,
                            // so control passes to the else-if below.
                            if ((lnChequenumber != 0L & tnReceiptchq == 1) | tnReceiptchq == 0)
                            {
                                // A positive amount takes this branch. Zero and negative amounts
                                // take the two branches that follow, so an amount of 0 is matched
                                // with the non-positive filters.
                                if (System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) > 0)
                                {
                                    // With the date check on, the value date is added to every
                                    // filter in this block. Without it, only the cheque date and
                                    // the amount constrain the first attempt.
                                    if (tnIncludedatecheck == 1)
                                    {
                                        // Chequedate must be non-blank and not the literal text
                                        // NULL before it can be used as a filter value; otherwise
                                        // only the SRNO-based filter is tried.
                                        if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                        {
                                            // The first attempt requires SQ_RET = 1, Bovchr_date
                                            // equal to the cheque date, the same value date and
                                            // amount, a null SRNO, and amvono without AS. The
                                            // value date is turned into filter text with the
                                            // current culture's default DateTime format.
                                            loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO is null and amvono not like '%AS%'");

                                            // The fallback drops the cheque date and instead
                                            // requires SRNO to equal the parsed cheque number.
                                            if (loRows.Length == 0)
                                            {
                                                loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + lnChequenumber.ToString().Trim() + "'");
                                            }
                                        }
                                        else
                                        {
                                            loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + lnChequenumber.ToString().Trim() + "'");
                                        }
                                    }
                                    else
                                    {
                                        // This is the same two-step search as above, without the
                                        // value-date term.
                                        if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                        {
                                            loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO is null and amvono not like '%AS%'");
                                            if (loRows.Length == 0)
                                            {
                                                loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + lnChequenumber.ToString().Trim() + "'");
                                            }
                                        }
                                        else
                                        {
                                            loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + lnChequenumber.ToString().Trim() + "'");
                                        }
                                    }
                                }
                                else if (tnIncludedatecheck == 1)
                                {
                                    if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                    {
                                        loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                        if (loRows.Length == 0)
                                        {
                                            // With tnReceiptchq 0, a row is first tried against
                                            // Bankrecodate4 equal to this row's Bankrecodate, then
                                            // against value date and amount alone.
                                            if (tnReceiptchq == 0)
                                            {
                                                loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Bankrecodate4 = '" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Bankrecodate"]) + "'");
                                                if (loRows.Length == 0)
                                                {
                                                    loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                                }
                                            }
                                            else
                                            {
                                                // Reference is used with like and no wildcards, so
                                                // it matches the text as a pattern. Any % or _ in
                                                // the reference acts as a wildcard.
                                                if (tnIncludereferencecheck == 1)
                                                {
                                                    loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "' and Reference like '" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Reference"]) + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Bankrecodate"]) + "'");
                                                }
                                                // The cheque-number filters run when the reference
                                                // check is off or found nothing. They try with SRNO
                                                // equal to Bankrecodate first, then without it.
                                                if (tnIncludereferencecheck == 0 || loRows == null || loRows.Length == 0)
                                                {
                                                    loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Bankrecodate"]) + "'");
                                                    if (loRows.Length == 0)
                                                    {
                                                        loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "'" + lcMemovouchers);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // No usable cheque date: with tnReceiptchq 0, the amount
                                        // and value date alone decide the match.
                                        if (tnReceiptchq == 0)
                                        {
                                            loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                        }
                                        else
                                        {
                                            if (tnIncludereferencecheck == 1)
                                            {
                                                // Here the reference is wrapped in % on both sides,
                                                // so any transaction reference that contains it can
                                                // match, unlike the exact-pattern test used when a
                                                // cheque date is present.
                                                loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Reference like '%" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Reference"]) + "%' and Chequeno='" + lnChequenumber.ToString().Trim() + "'" + lcMemovouchers);
                                            }
                                            if (tnIncludereferencecheck == 0 || loRows == null || loRows.Length == 0)
                                            {
                                                loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "'" + lcMemovouchers);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                    {
                                        loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                        if (loRows.Length == 0)
                                        {
                                            loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Bankrecodate"]) + "'");
                                            if (loRows.Length == 0)
                                            {
                                                loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "'" + lcMemovouchers);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // As above, the reference filter is tried first only when
                                        // tnIncludereferencecheck is 1, and the cheque-number
                                        // filters run if it found nothing.
                                        if (tnIncludereferencecheck == 1)
                                        {
                                            loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "' and Reference like '" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Reference"]) + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Bankrecodate"]) + "'");
                                        }
                                        if (tnIncludereferencecheck == 0 || loRows == null || loRows.Length == 0)
                                        {
                                            loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Bankrecodate"]) + "'");
                                            if (loRows == null || loRows.Length == 0)
                                            {
                                                loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + lnChequenumber.ToString().Trim() + "'" + lcMemovouchers);
                                            }
                                        }
                                    }
                                }

                                // Only the first row returned by the last successful filter is
                                // taken; any further candidates are left as they are.
                                if (loRows != null && loRows.Length > 0)
                                {
                                    // The value date becomes an integer in yyyyMMdd form, so later
                                    // and earlier dates compare as larger and smaller numbers.
                                    // That integer replaces the 0/1 isbankreco on both rows.
                                    lcDatestring = (System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"])).ToString("yyyyMMdd");
                                    lnSummarydate = System.Convert.ToInt32(lcDatestring);
                                    loRows[0]["isbankreco"] = lnSummarydate;
                                    // The cash/bank row's dummy (its srno) replaces the constant 1
                                    // on the matched transaction row. This decides which
                                    // formatting branch the final loop uses for that row.
                                    loRows[0]["dummy"] = System.Convert.ToInt32(loResultstable.Rows[loIndex2]["dummy"]);

                                    loResultstable.Rows[loIndex2]["isbankreco"] = lnSummarydate;
                                    // The transaction row's bankrecodate (full_refno) is copied
                                    // onto the cash/bank row, replacing the empty string the query
                                    // started with.
                                    loResultstable.Rows[loIndex2]["bankrecodate"] = loRows[0]["bankrecodate"];
                                }
                            }
                            else if ((System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]).Length > 0 && System.Char.IsLetter(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])[0]) || !string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL") && tnReceiptchq == 1 || tnReceiptchq == 0)
                            {
                                if (System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) > 0)
                                {
                                    if (tnIncludedatecheck == 1)
                                    {
                                        if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                        {
                                            loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO is null and amvono not like '%AS%'");
                                            // Here lnChequenumber is 0, so the raw Chequeno text
                                            // is used in the SRNO and Chequeno filters. Each
                                            // fallback is guarded so that a blank or NULL cheque
                                            // number is never put into a filter.
                                            if (loRows.Length == 0 && !string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                            {
                                                loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'");
                                            }
                                        }
                                        else if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                        {
                                            // No cheque date: only the SRNO filter on the raw
                                            // cheque text is tried. With no cheque number either,
                                            // loRows stays null and the row is left unmatched.
                                            loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'");
                                        }
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                        {
                                            loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO is null and amvono not like '%AS%'");
                                            if (loRows.Length == 0 && !string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                            {
                                                loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'");
                                            }
                                        }
                                        else if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                        {
                                            loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and SRNO ='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'");
                                        }
                                    }
                                }
                                else if (tnIncludedatecheck == 1)
                                {
                                    if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                    {
                                        loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                        if (loRows.Length == 0)
                                        {
                                            if (tnReceiptchq == 0)
                                            {
                                                loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                            }
                                            else if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                            {
                                                loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'" + lcMemovouchers);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (tnReceiptchq == 0)
                                        {
                                            loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                        }
                                        else if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                        {
                                            loRows = loTable2.Select("Valuedate= '" + System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'" + lcMemovouchers);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) != "NULL")
                                    {
                                        loRows = loTable2.Select("SQ_RET = 1 and Bovchr_date='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequedate"]) + "' and Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' " + lcMemovouchers);
                                        if (loRows.Length == 0 && !string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                        {
                                            loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'" + lcMemovouchers);
                                        }
                                    }
                                    else if (!string.IsNullOrWhiteSpace(System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"])) && System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) != "NULL")
                                    {
                                        loRows = loTable2.Select("Amount='" + System.Convert.ToDouble(loResultstable.Rows[loIndex2]["Amount"]) + "' and Chequeno='" + System.Convert.ToString(loResultstable.Rows[loIndex2]["Chequeno"]) + "'" + lcMemovouchers);
                                    }
                                }
                                // This applies a match in the same way as the numeric path: the
                                // yyyyMMdd value date goes on both rows and dummy and bankrecodate
                                // are copied.
                                if (loRows != null && loRows.Length > 0)
                                {
                                    lcDatestring2 = (System.Convert.ToDateTime(loResultstable.Rows[loIndex2]["Valuedate"])).ToString("yyyyMMdd");
                                    lnSummarydate = System.Convert.ToInt32(lcDatestring2);
                                    loRows[0]["isbankreco"] = lnSummarydate;
                                    loRows[0]["dummy"] = System.Convert.ToInt32(loResultstable.Rows[loIndex2]["dummy"]);

                                    loResultstable.Rows[loIndex2]["isbankreco"] = lnSummarydate;
                                    loResultstable.Rows[loIndex2]["bankrecodate"] = loRows[0]["bankrecodate"];
                                }
                            }
                        }
                    }
                }
                // Every transaction row, matched or not, has Series rewritten as
                // series/vouchernumber/voucherinitial/vrno. This must run after matching because
                // the helper columns are removed afterwards.
                for (loIndex = 0; loIndex <= loTable2.Rows.Count - 1; loIndex++)
                {
                    lcVoucher = string.Empty;
                    lcVoucherb = string.Empty;
                    lcVoucherc = string.Empty;
                    lcVoucherd = string.Empty;
                    // dummy is still 1 for unmatched rows and for rows matched to a cash/bank row
                    // whose srno is 1. Those rows pass each part through the three-argument
                    // RemovingSpeicalCharsAndLeadingZeroes; all other rows keep the raw text.
                    if (System.Convert.ToDouble(loTable2.Rows[loIndex]["dummy"]) == 1)
                    {
                        lcVoucher = RemovingSpeicalCharsAndLeadingZeroes(System.Convert.ToString(loTable2.Rows[loIndex]["Series"]), 1, loLdcommon);
                        lcVoucherb = RemovingSpeicalCharsAndLeadingZeroes(System.Convert.ToString(loTable2.Rows[loIndex]["vouchernumber"]), 1, loLdcommon);
                        lcVoucherc = RemovingSpeicalCharsAndLeadingZeroes(System.Convert.ToString(loTable2.Rows[loIndex]["voucherinitial"]), 1, loLdcommon);
                        lcVoucherd = RemovingSpeicalCharsAndLeadingZeroes(System.Convert.ToString(loTable2.Rows[loIndex]["vrno"]), 1, loLdcommon);
                    }
                    else
                    {
                        lcVoucher = System.Convert.ToString(loTable2.Rows[loIndex]["Series"]);
                        lcVoucherb = System.Convert.ToString(loTable2.Rows[loIndex]["vouchernumber"]);
                        lcVoucherc = System.Convert.ToString(loTable2.Rows[loIndex]["voucherinitial"]);
                        lcVoucherd = System.Convert.ToString(loTable2.Rows[loIndex]["vrno"]);
                    }
                    // For example, a raw row with series "A", vouchernumber 12, voucherinitial
                    // "3-L" and vrno "L-7" gets Series "A/12/3-L/L-7". Non-voucher types give
                    // "0/0//0" from the SQL constants.
                    loTable2.Rows[loIndex]["Series"] = lcVoucher.Trim() + "/" + lcVoucherb.Trim() + "/" + lcVoucherc.Trim() + "/" + lcVoucherd.Trim();
                }
                // These columns are removed only after the loop above has folded their values into
                // Series, so callers see only the combined key.
                loTable2.Columns.Remove("vouchernumber");
                loTable2.Columns.Remove("voucherinitial");
                loTable2.Columns.Remove("vrno");
                // On success the message holds the number of transaction rows returned, not the
                // number of matches.
                loLdcommon.gcErrormessage = "Records fetched :" + loTable2.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // Callers rely on position: transaction rows are added first, at index 0, and the
                // cash/bank rows second, at index 1.
                loDataset.Tables.Add(loTable2);
                loDataset.Tables.Add(loResultstable);

                return loDataset;
            }
            catch (System.Exception ex)
            {
                // The line number is taken from the first "line" in the stack trace and parsed as
                // an optional sign and digits. If nothing parses, or the text starts at position
                // 0, DebugLineNum stays 0.
                DebugLineNum = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6), "^\\s*-?\\d+").Value, out DebugLineNum);
                }
                // This message replaces any earlier text in gcErrormessage and names the current
                // method as reported by reflection.
                loLdcommon.gcErrormessage = "Error in execution --> " + ex.Message + System.Environment.NewLine + "--Error in " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line #" + DebugLineNum;
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // lcSqlcommand is logged as it stood when the exception occurred, so the log shows
                // whichever query text was built last.
                loLdcommon.WriteToErrorLog("SaveBankreco", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlcommand);
                // Any exception ends in null, the same as the connection and platform checks, so
                // callers cannot tell failures apart except by gcErrormessage.
                return null;
            }
        }
    }
}
