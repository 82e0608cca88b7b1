/*
 * Builds a payout table from a bank voucher file, two transfer-mode files, several Oracle queries
 * and a margin risk calculation, and returns it in a DataSet or returns null with
 * loLdcommon.gcErrormessage set. The voucher rows are checked first against the ranges that
 * getChqbook returns. Lookup tables are then filled through the shared loLdcommon adapter and
 * connection, and three statements run and commit in one transaction. After that, one of two
 * risk-factor methods supplies one row per MAINCODE and PRODUCTGROUP. Each of those rows gets
 * limits computed from its columns and either adds a row to loDTFundpaytypopt or is deleted. Each
 * return path closes loLdcommon.gcConn if it is open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text.RegularExpressions;
using System.Reflection;

namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// The caller must open loLdcommon.gcConn first, because the method checks the connection
        /// but never opens it. Most parameters pass straight into one of the two risk-factor calls.
        /// The method reads these itself: the three XML paths, tnProductgroup, tdStartdate,
        /// tnOnlyIntraday, tnIgnoreNriclient, tnIgnoremaxlogic, tnOssalesper, tnMembernetMargin,
        /// tnRtgsgeneratechequeno, tcRtgsseries and tcFirmnumber. Below, "column N" means the
        /// column whose name prtmsg(N) returns.
        /// </summary>
        public DataSet Paytoreleasenormal(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, Ldcommon.ldclasslibrary loLdcommon, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnRtgsgeneratechequeno, string tcBankvouchxmlfile, string tcRtgsseries, int tnExcludepoa, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, string tcPayxmlfile, string tcPaytrfxmlfile, int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludesuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnAboveage, int tnIgnoreNriclient, int tnIgnorePoavaluation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashvarmargin, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin)
        {
            // lcSql is declared outside the try so that the catch block can write the last SQL
            // text it held into the error log.
            string lcSql = string.Empty;
            DataTable loDtTotLedgerbalamt = new DataTable();
            DataSet loDstretval = new DataSet();
            DataTable loDtBMCheque = new DataTable();
            // loTrans stays null until BeginTransaction, so the catch block rolls back only when a
            // transaction was actually started.
            OracleTransaction loTrans = null;
            try
            {
                // No connection is opened here, so a closed or broken connection ends the call at
                // once and there is nothing to close.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = cls.loD.prtmsg(1315);
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused before any file or query work, and
                // the open connection is closed on the way out.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = cls.loD.prtmsg(1519);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // loDtbalmas supplies the PRVCODE, MINVALUE and MAXVALUE rows used to range-check
                // each voucher balance below.
                DataTable loDtbalmas = loLdmasters.getChqbook(1, 1, "02", "", "", loLdcommon);
                // A gcErrormessage that starts with "OK" means the previous call succeeded. Any
                // other prefix means getChqbook has already set the error text, so it is passed on
                // unchanged.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // The voucher table's column types come from whatever schema the XML file carries.
                // The rows are validated one by one, and the first bad row ends the whole call.
                loDtBMCheque.ReadXml(tcBankvouchxmlfile);

                // Each voucher row must have a non-empty column 539610, and its
                // SOURCE_LEDGERBALANCE must be nonzero and fit a range. A row passes only after
                // both checks, and then its balance is copied into column 540083.
                for (int i = 0; i <= loDtBMCheque.Rows.Count - 1; i++)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(loDtBMCheque.Rows[i][cls.loD.prtmsg(539610)])))
                    {
                        loLdcommon.gcErrormessage = cls.loD.prtmsg(539639);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }

                    if (Convert.ToInt64(loDtBMCheque.Rows[i]["SOURCE_LEDGERBALANCE"]) != 0)
                    {
                        // llMatch starts true, meaning no range has been found yet, and turns
                        // false at the first range that contains the balance. For example, with a
                        // balance of 5000 and ranges 0–1000 and 1000–10000, the second range
                        // matches and the row passes. If no loDtbalmas row has this PRVCODE, the
                        // row is rejected.
                        bool llMatch = true;
                        // Only cheque-book rows whose PRVCODE equals this voucher row's column
                        // 539778 are candidate ranges.
                        DataRow[] lorowbalcode = loDtbalmas.Select("PRVCODE='" + loDtBMCheque.Rows[i][cls.loD.prtmsg(539778)].ToString() + "'");
                        for (int bal = 0; bal <= lorowbalcode.Length - 1; bal++)
                        {
                            // Both bounds are inclusive, so a balance equal to MINVALUE or
                            // MAXVALUE counts as inside the range.
                            if (Convert.ToDouble(loDtBMCheque.Rows[i]["SOURCE_LEDGERBALANCE"]) >= Convert.ToDouble(lorowbalcode[bal]["MINVALUE"]) && Convert.ToDouble(loDtBMCheque.Rows[i]["SOURCE_LEDGERBALANCE"]) <= Convert.ToDouble(lorowbalcode[bal]["MAXVALUE"]))
                            {
                                llMatch = false;
                                break;
                            }
                        }
                        if (llMatch)
                        {
                            loLdcommon.gcErrormessage = cls.loD.prtmsg(539851);
                            if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                            return null;
                        }
                    }

                    else
                    {
                        // This branch is reached only when the balance converts to zero, so any
                        // zero-balance voucher row ends the method with the message from
                        // prtmsg(539976).
                        if (Convert.ToInt64(loDtBMCheque.Rows[i]["SOURCE_LEDGERBALANCE"]) == 0)
                        {
                            loLdcommon.gcErrormessage = cls.loD.prtmsg(539976);
                            if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                            return null;
                        }
                    }

                    loDtBMCheque.Rows[i][cls.loD.prtmsg(540083)] = loDtBMCheque.Rows[i]["SOURCE_LEDGERBALANCE"];
                }

                // The key on column 539778 lets Rows.Find match a child row's bank code later on.
                // If the voucher file repeats a value in that column, setting the key throws and
                // the catch block handles it.
                loDtBMCheque.PrimaryKey = new DataColumn[] { loDtBMCheque.Columns[cls.loD.prtmsg(539778)] };

                DataTable loDTUploadTran = new DataTable();
                XmlReadMode xmx = loDTUploadTran.ReadXml(tcPayxmlfile);

                // Exactly two rows are required because the transfer-mode logic reads row 0 and
                // row 1 by index. The actual row count is added to the error text.
                if (loDTUploadTran.Rows.Count != 2)
                {
                    loLdcommon.gcErrormessage = cls.loD.prtmsg(540116) + Convert.ToString(loDTUploadTran.Rows.Count);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                DataTable loDTvardt = new DataTable();

                // loDTvardt is matched twice later: by PRVCODE when picking a series, and by
                // column 539778 when forcing the formula to prtmsg(555856).
                loDTvardt.ReadXml(tcPaytrfxmlfile);

                DataTable loDTpam = new DataTable();

                // The query is built from text fragments, with loLdcommon.gcFirmnumber inserted
                // between quotes at several points. Its rows are filtered later by MAINCODE and
                // transfer type to pick a transfer mode for children that have no bank code.
                lcSql += cls.loD.prtmsg(540360);
                lcSql += cls.loD.prtmsg(540403);
                lcSql += cls.loD.prtmsg(540535);
                lcSql += cls.loD.prtmsg(540640);
                lcSql += cls.loD.prtmsg(540733);
                lcSql += cls.loD.prtmsg(386401) + loLdcommon.gcFirmnumber + "'";
                lcSql += cls.loD.prtmsg(540927);
                lcSql += cls.loD.prtmsg(541030);
                lcSql += cls.loD.prtmsg(541162);
                lcSql += cls.loD.prtmsg(541285);
                lcSql += cls.loD.prtmsg(541394);
                lcSql += cls.loD.prtmsg(541521);
                lcSql += cls.loD.prtmsg(541640);
                lcSql += cls.loD.prtmsg(541765);
                lcSql += cls.loD.prtmsg(541880);
                lcSql += cls.loD.prtmsg(541989);
                lcSql += cls.loD.prtmsg(542030);
                lcSql += cls.loD.prtmsg(542188);
                lcSql += cls.loD.prtmsg(542320);
                lcSql += cls.loD.prtmsg(542433);
                lcSql += cls.loD.prtmsg(542530);
                lcSql += cls.loD.prtmsg(542627);
                lcSql += cls.loD.prtmsg(542710);
                lcSql += cls.loD.prtmsg(542787) + loLdcommon.gcFirmnumber + "'";
                lcSql += cls.loD.prtmsg(542878);
                lcSql += cls.loD.prtmsg(543001);
                lcSql += cls.loD.prtmsg(543143);
                lcSql += cls.loD.prtmsg(543279);
                lcSql += cls.loD.prtmsg(543439);
                lcSql += cls.loD.prtmsg(543599);
                lcSql += cls.loD.prtmsg(543729);
                lcSql += cls.loD.prtmsg(543865);
                lcSql += cls.loD.prtmsg(544009);
                lcSql += cls.loD.prtmsg(544058);
                lcSql += cls.loD.prtmsg(544222);
                lcSql += cls.loD.prtmsg(544347);
                lcSql += cls.loD.prtmsg(544468);
                lcSql += cls.loD.prtmsg(544636);
                lcSql += cls.loD.prtmsg(544737);
                lcSql += cls.loD.prtmsg(544838);
                lcSql += cls.loD.prtmsg(544925);
                lcSql += cls.loD.prtmsg(545000) + loLdcommon.gcFirmnumber + "'";
                lcSql += cls.loD.prtmsg(545095);
                lcSql += cls.loD.prtmsg(545214);
                lcSql += cls.loD.prtmsg(545352);
                // The intraday fragment is added only when tnOnlyIntraday is 1. The same fragment
                // is used again in the detail query below.
                if (tnOnlyIntraday == 1)
                {
                    lcSql += cls.loD.prtmsg(545484);
                }
                lcSql += cls.loD.prtmsg(545565);
                lcSql += cls.loD.prtmsg(545721);
                lcSql += cls.loD.prtmsg(545877);
                lcSql += cls.loD.prtmsg(546002);
                lcSql += cls.loD.prtmsg(546134);
                lcSql += cls.loD.prtmsg(546354);
                lcSql += cls.loD.prtmsg(546445);
                lcSql += cls.loD.prtmsg(546536);
                lcSql += cls.loD.prtmsg(546633);
                lcSql += cls.loD.prtmsg(546730);
                lcSql += cls.loD.prtmsg(546817);
                lcSql += cls.loD.prtmsg(546914);
                lcSql += cls.loD.prtmsg(547019);
                lcSql += cls.loD.prtmsg(547151);
                lcSql += cls.loD.prtmsg(547188);
                lcSql += cls.loD.prtmsg(547269);
                lcSql += cls.loD.prtmsg(547362);
                lcSql += cls.loD.prtmsg(547473);
                lcSql += cls.loD.prtmsg(547584);
                lcSql += cls.loD.prtmsg(547625);
                lcSql += cls.loD.prtmsg(547775);
                lcSql += cls.loD.prtmsg(547844);
                lcSql += cls.loD.prtmsg(547891);
                lcSql += cls.loD.prtmsg(547996);
                lcSql += cls.loD.prtmsg(548069);
                lcSql += cls.loD.prtmsg(548150);
                lcSql += cls.loD.prtmsg(548284);
                lcSql += cls.loD.prtmsg(548428);
                lcSql += cls.loD.prtmsg(548547) + loLdcommon.gcFirmnumber + "'";
                // Each query replaces loLdcommon.moDataadapter, so after this method the shared
                // adapter holds only the last query run.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnDtpam = loLdcommon.moDataadapter.Fill(loDTpam);

                DataTable loDTFundpaytypopt = new DataTable();
                // loDTFundpaytypopt starts with this query's rows and receives one appended row
                // per kept ledger row. It must therefore have every column that is assigned to
                // loDtrow, or the assignment throws.
                lcSql = cls.loD.prtmsg(548644);
                lcSql += cls.loD.prtmsg(548717);
                lcSql += cls.loD.prtmsg(548788);
                lcSql += cls.loD.prtmsg(548851);
                lcSql += cls.loD.prtmsg(548926);
                lcSql += cls.loD.prtmsg(549001);
                lcSql += cls.loD.prtmsg(549074);
                lcSql += cls.loD.prtmsg(549149);
                lcSql += cls.loD.prtmsg(549228);
                lcSql += cls.loD.prtmsg(549305);
                lcSql += cls.loD.prtmsg(549380);
                lcSql += cls.loD.prtmsg(549445);
                lcSql += cls.loD.prtmsg(549512);
                lcSql += cls.loD.prtmsg(549591);
                lcSql += cls.loD.prtmsg(549642);
                lcSql += cls.loD.prtmsg(549715);
                lcSql += cls.loD.prtmsg(549788);
                lcSql += cls.loD.prtmsg(437657);
                lcSql += cls.loD.prtmsg(549835);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnDtfun = loLdcommon.moDataadapter.Fill(loDTFundpaytypopt);
                // The name "fundlbalamt" identifies this table in the returned DataSet.
                loDTFundpaytypopt.TableName = "fundlbalamt";

                DataTable loDtLDBAL = new DataTable();

                // The two forms differ in one middle fragment and in the tail. tnProductgroup
                // equal to 1 adds two closing fragments, while any other value adds one different
                // one.
                if (tnProductgroup == 1)
                {
                    lcSql = cls.loD.prtmsg(549901);
                    lcSql += cls.loD.prtmsg(549998);
                    lcSql += cls.loD.prtmsg(550115);
                    lcSql += cls.loD.prtmsg(550212);
                    lcSql += cls.loD.prtmsg(550275) + loLdcommon.gcFirmnumber + cls.loD.prtmsg(1995);
                    // The date is written with a day, abbreviated month name and four-digit year.
                    // The month name and the "/" separator follow the current culture.
                    lcSql += cls.loD.prtmsg(550350) + tdStartdate.ToString("dd/MMM/yyyy") + cls.loD.prtmsg(349175);
                    lcSql += cls.loD.prtmsg(8909);
                    lcSql += cls.loD.prtmsg(550443);
                    lcSql += cls.loD.prtmsg(550510);
                }
                else
                {
                    lcSql = cls.loD.prtmsg(549901);
                    lcSql += cls.loD.prtmsg(549998);
                    lcSql += cls.loD.prtmsg(550577);
                    lcSql += cls.loD.prtmsg(550212);
                    lcSql += cls.loD.prtmsg(550275) + loLdcommon.gcFirmnumber + cls.loD.prtmsg(1995);
                    lcSql += cls.loD.prtmsg(550350) + tdStartdate.ToString("dd/MMM/yyyy") + cls.loD.prtmsg(349175);
                    lcSql += cls.loD.prtmsg(8909);
                    lcSql += cls.loD.prtmsg(550626);
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDtLDBAL);
                // The composite key MAINCODE plus PRODUCTGROUP supports the Find in the main loop.
                // A repeated pair in the query result makes this assignment throw.
                loDtLDBAL.PrimaryKey = new DataColumn[] { loDtLDBAL.Columns["MAINCODE"], loDtLDBAL.Columns["PRODUCTGROUP"] };

                DataTable loDtPaodtls = new DataTable();

                // This detail query returns the child rows with SLIPNO, VDT, bank code, formula
                // and transfer type. These rows drive the transaction statements and the payout
                // rows.
                lcSql = cls.loD.prtmsg(550716);
                lcSql += cls.loD.prtmsg(550809);
                lcSql += cls.loD.prtmsg(550930);
                lcSql += cls.loD.prtmsg(551041);
                lcSql += cls.loD.prtmsg(551152);
                lcSql += cls.loD.prtmsg(551251);
                lcSql += cls.loD.prtmsg(551350);
                lcSql += cls.loD.prtmsg(551457);
                lcSql += cls.loD.prtmsg(551597);
                lcSql += cls.loD.prtmsg(551733);
                lcSql += cls.loD.prtmsg(551832);
                lcSql += cls.loD.prtmsg(551955);
                lcSql += cls.loD.prtmsg(552056);
                lcSql += cls.loD.prtmsg(552165);
                lcSql += cls.loD.prtmsg(552232);
                lcSql += cls.loD.prtmsg(552321) + loLdcommon.gcFirmnumber + "'";
                lcSql += cls.loD.prtmsg(552398);
                lcSql += cls.loD.prtmsg(552528);
                lcSql += cls.loD.prtmsg(552662);
                lcSql += cls.loD.prtmsg(552749);
                lcSql += cls.loD.prtmsg(552868);
                lcSql += cls.loD.prtmsg(552983);
                lcSql += cls.loD.prtmsg(553098);
                // The extra fragments are added only when tnIgnoreNriclient is 1. They carry their
                // own firm-number filter.
                if (tnIgnoreNriclient == 1)
                {
                    lcSql += cls.loD.prtmsg(553250);
                    lcSql += cls.loD.prtmsg(553311);
                    lcSql += cls.loD.prtmsg(553418);
                    lcSql += cls.loD.prtmsg(553521);
                    lcSql += cls.loD.prtmsg(553580);
                    lcSql += cls.loD.prtmsg(553681) + loLdcommon.gcFirmnumber + "'";
                    lcSql += cls.loD.prtmsg(553760);
                    lcSql += cls.loD.prtmsg(553890);
                }
                lcSql += cls.loD.prtmsg(554007) + loLdcommon.gcFirmnumber + "'";
                lcSql += cls.loD.prtmsg(554084);
                if (tnOnlyIntraday == 1)
                {
                    lcSql += cls.loD.prtmsg(545484);
                }
                lcSql += cls.loD.prtmsg(8909);
                lcSql += cls.loD.prtmsg(554179);
                lcSql += cls.loD.prtmsg(554246);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDtPaodtls);
                // The first key column is column 437753. The main loop looks it up with the totals
                // row's MAINCODE value, so the two must hold comparable values.
                loDtPaodtls.PrimaryKey = new DataColumn[] { loDtPaodtls.Columns[cls.loD.prtmsg(437753)], loDtPaodtls.Columns["PRODUCTGROUP"] };
                // lcAcempty, lnSlipNo and ldVdt are parallel lists with one entry per detail row
                // at the same index, so they can be array-bound together. lcAccs keeps each
                // distinct account once, in first-seen order.
                List<string> lcAcempty = new List<string>();
                List<long> lnSlipNo = new List<long>();
                List<DateTime> ldVdt = new List<DateTime>();
                List<string> lcAccs = new List<string>();
                for (int i = 0; i <= loDtPaodtls.Rows.Count - 1; i++)
                {
                    lcAcempty.Add(Convert.ToString(loDtPaodtls.Rows[i][cls.loD.prtmsg(437753)]));
                    lnSlipNo.Add(Convert.ToInt64(loDtPaodtls.Rows[i]["SLIPNO"]));
                    ldVdt.Add(Convert.ToDateTime(loDtPaodtls.Rows[i]["VDT"]));
                    int indexof = lcAccs.IndexOf(Convert.ToString(loDtPaodtls.Rows[i][cls.loD.prtmsg(437753)]));
                    if (indexof < 0)
                    {
                        lcAccs.Add(Convert.ToString(loDtPaodtls.Rows[i][cls.loD.prtmsg(437753)]));
                    }
                }

                // An empty detail result ends the call before a transaction is started, so nothing
                // has been written.
                if (lcAccs.Count() == 0)
                {
                    loLdcommon.gcErrormessage = cls.loD.prtmsg(554363);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                OracleCommand oraCmd = loLdcommon.gcConn.CreateCommand();
                oraCmd.CommandType = CommandType.Text;

                // The three statements that follow run inside this transaction and are committed
                // before the risk calculation. An exception before the commit reaches the rollback
                // in the catch block.
                loTrans = loLdcommon.gcConn.BeginTransaction();
                oraCmd.Transaction = loTrans;

                lcSql = cls.loD.prtmsg(554442);
                lcSql += cls.loD.prtmsg(554535) + loLdcommon.gcFirmnumber + "'";
                lcSql += cls.loD.prtmsg(554614);
                lcSql += cls.loD.prtmsg(554719);
                lcSql += cls.loD.prtmsg(554828);

                oraCmd.CommandText = lcSql;
                oraCmd.CommandType = CommandType.Text;
                oraCmd.BindByName = true;
                // With ArrayBindCount set to the number of detail rows, every parameter Value is
                // an array of that length. The statement then runs once per row, taking the i-th
                // element of each array. BindByName means the prtmsg parameter names must match
                // the placeholders in the SQL.
                oraCmd.ArrayBindCount = Convert.ToInt32(lcAcempty.Count());

                OracleParameter p1 = new OracleParameter(cls.loD.prtmsg(514251), OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter p2 = new OracleParameter(cls.loD.prtmsg(554937), OracleDbType.Double, 1, ParameterDirection.Input);
                OracleParameter p6a = new OracleParameter(cls.loD.prtmsg(554966), OracleDbType.Date);

                p1.Value = lcAcempty.ToArray();
                p2.Value = lnSlipNo.ToArray();
                p6a.Value = ldVdt.ToArray();
                oraCmd.Parameters.Clear();
                oraCmd.Parameters.Add(p1);
                oraCmd.Parameters.Add(p2);
                oraCmd.Parameters.Add(p6a);
                int ret = oraCmd.ExecuteNonQuery();

                // lcAccs cannot be empty here because the zero case already returned, so on every
                // successful path this block runs and commits.
                if (lcAccs.Count() != 0)
                {
                    OracleParameter p6 = new OracleParameter(cls.loD.prtmsg(514251), OracleDbType.Char, 10, ParameterDirection.Input);

                    lcSql = cls.loD.prtmsg(554995);

                    oraCmd.CommandText = lcSql;
                    oraCmd.CommandType = CommandType.Text;
                    oraCmd.BindByName = true;
                    // The second statement is bound once per distinct account rather than once per
                    // detail row. For example, four detail rows spread over two accounts run it
                    // twice.
                    oraCmd.ArrayBindCount = Convert.ToInt32(lcAccs.Count());
                    p6.Value = lcAccs.ToArray();
                    oraCmd.Parameters.Clear();
                    oraCmd.Parameters.Add(p6);
                    int ret2 = oraCmd.ExecuteNonQuery();

                    // The parameters are cleared and ArrayBindCount is reset to 0 so that the
                    // third statement runs once with no binds.
                    oraCmd.CommandText = cls.loD.prtmsg(555131);
                    oraCmd.Parameters.Clear();
                    oraCmd.ArrayBindCount = 0;
                    oraCmd.CommandType = CommandType.Text;
                    int ret1 = oraCmd.ExecuteNonQuery();
                    // The commit makes the three statements permanent before either risk-factor
                    // method runs. Any failure after this point cannot undo them.
                    loTrans.Commit();
                }

                // When tnIgnoremaxlogic is 1, MarginFundingriskfactor runs with the caller's
                // values, including tcFirmnumber. Otherwise RelMarginFundingriskfactor runs with
                // several fixed arguments and loLdcommon.gcFirmnumber.
                if (tnIgnoremaxlogic == 1)
                {
                    loDtTotLedgerbalamt = MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, loLdcommon, tnLoginfirm, 0, tnFuturereceipt, tnExcludesuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, true, tnIgnoreAdhoc, 0, false, "", tnIgnorecusaaccount, tnAboveage, tnIgnorePoavaluation, tnDeducttodayqty, tdPoadate, tnIgnoreCashvarmargin, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIgnoreFundedstocks, tnIntradaymargin, 1, 1, 1, 1);
                }

                else
                {
                    loDtTotLedgerbalamt = RelMarginFundingriskfactor("XXXX", 0, cls.loD.prtmsg(555242), tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, 1, tdCashpayindate, tdFopayindate, "", tcMainstring, false, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, "", "", loLdcommon.gcFirmnumber, tnBalancemargin, tnProductgroup, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, loLdcommon, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnExcludepoa, 0, tnLoginfirm, true, tnSpanchargecode, tnFuturereceipt, tdSpandate, "", tnIgnorecusaaccount, tnIgnorePoabenefitflag, tnAboveage, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin);
                }

                // The connection is closed here because everything after this point works only on
                // the tables already in memory.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Success from the risk-factor method is signalled by gcErrormessage starting with
                // "OP". Any other prefix returns null and keeps that method's message. A message
                // shorter than two characters makes Substring throw, which lands in the catch
                // block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OP")
                {
                    return null;
                }

                // The loop walks from the last row to the first, so deleting row i never moves a
                // row that has not been visited yet.
                for (int i = (loDtTotLedgerbalamt.Rows.Count - 1); i >= 0; i += -1)
                {
                    // Column 555255 is overwritten only when loDtLDBAL has the same MAINCODE and
                    // PRODUCTGROUP. Otherwise it keeps the value the risk method returned.
                    DataRow loFba = loDtLDBAL.Rows.Find(new object[] { loDtTotLedgerbalamt.Rows[i]["MAINCODE"], loDtTotLedgerbalamt.Rows[i]["PRODUCTGROUP"] });
                    if (loFba != null) { loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555255)] = loFba[cls.loD.prtmsg(555255)]; }

                    // loDrChild is null when no detail row matches. In that case the payout fields
                    // fall back to the prtmsg(10546) text or to 0.
                    DataRow loDrChild = loDtPaodtls.Rows.Find(new object[] { loDtTotLedgerbalamt.Rows[i]["MAINCODE"], loDtTotLedgerbalamt.Rows[i]["PRODUCTGROUP"] });
                    if (loDrChild != null)
                    {
                        loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555276)] = loDrChild[cls.loD.prtmsg(555299)];
                        loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555326)] = loDrChild[cls.loD.prtmsg(555326)];
                        loDtTotLedgerbalamt.Rows[i]["VDT"] = loDrChild["VDT"];
                    }

                    // lnRange scales column 555351 up by tnOssalesper percent. For example, 10000
                    // with 5 gives 10000 + 500 = 10500.
                    double lnRange = Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555351)]) + Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555351)]) * tnOssalesper / 100;

                    // Column 555368 is column 555389 minus lnRange minus column 555404. For
                    // example, 8000 − 10500 − 500 = −3000.
                    loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555368)] = Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555389)]) - lnRange - Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555404)]);

                    double olnpaylimit = 0.0;

                    // olnpaylimit changes only when columns 555427 and 555368 are both negative.
                    // It then takes the one closer to zero and adds column 555448. For example,
                    // −5000 and −3000 give −3000, and adding 1000 gives −2000, so column 555469
                    // becomes 2000. Otherwise olnpaylimit stays 0 and column 555469 is left as it
                    // was.
                    if (Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555427)]) < 0 && Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555368)]) < 0)
                    {
                        olnpaylimit = Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555427)]) < Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555368)]) ? Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555368)]) : Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555427)]);
                        olnpaylimit += Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555448)]);
                    }

                    if (olnpaylimit < 0)
                    {
                        loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555469)] = Math.Abs(olnpaylimit);
                    }

                    double RET = 0;
                    double lobmamtallow = 0;
                    // When tnMembernetMargin is 0, olnpaylimit is the smaller of columns 555276
                    // and 555469, and RET keeps that uncapped value. lobmamtallow is column 555494
                    // times column 555523 percent, reduced by column 555351 times the same percent
                    // when tnOssalesper is positive.
                    if (tnMembernetMargin == 0)
                    {
                        olnpaylimit = Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555276)]) < Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555469)]) ? Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555276)]) : Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555469)]);
                        lobmamtallow = Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555494)]) * Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555523)]) / 100;
                        if (tnOssalesper > 0)
                        {
                            lobmamtallow += -(Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555351)]) * Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555523)]) / 100);
                        }
                        RET = olnpaylimit;
                        // olnpaylimit is capped so that column 555554 minus the payout stays at
                        // least lobmamtallow. For example, 10000 − 7000 = 3000 is below 4000, so
                        // olnpaylimit becomes 10000 − 4000 = 6000. If column 555554 does not
                        // exceed lobmamtallow, the payout becomes 0.
                        if ((Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555554)]) - olnpaylimit) < lobmamtallow)
                        {
                            if (Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555554)]) > lobmamtallow)
                            {
                                olnpaylimit = Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555554)]) - lobmamtallow;
                            }
                            else
                            {
                                olnpaylimit = 0;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise olnpaylimit is the smallest of the negated column 555575 and
                        // columns 555602 and 555635, floored at 0, while RET and lobmamtallow stay
                        // 0. For example, −8000, 6000 and 7000 give 6000.
                        olnpaylimit = (Math.Min((Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555575)]) * -1), Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555602)])));
                        olnpaylimit = (Math.Min(olnpaylimit, Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555635)])));
                        olnpaylimit = (olnpaylimit < 0 ? 0 : olnpaylimit);
                    }
                    loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555668)] = olnpaylimit;

                    // RET is reduced by the same rule after adding column 555691. For example,
                    // 10000 + 500 − 7000 = 3500 is below 4000, so RET becomes 10500 − 4000 = 6500.
                    // When the sum is not below the allowance, a negative RET becomes 0 and a
                    // non-negative one gains column 555691.
                    if (Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555554)]) + Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555691)]) - RET < lobmamtallow)
                    {
                        if (Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555554)]) + Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555691)]) > lobmamtallow)
                        {
                            RET = Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555554)]) + Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555691)]) - lobmamtallow;
                        }
                        else
                        {
                            RET = 0;
                        }
                    }
                    else
                    {
                        RET = (RET >= 0 ? RET + Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555691)]) : 0);
                    }

                    loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555718)] = RET;

                    if (loDrChild != null)
                    {
                        loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555765)] = loDrChild[cls.loD.prtmsg(555804)];
                    }

                    // A row with a nonzero column 555276 produces one payout row. A zero value
                    // deletes the row, so it is missing from the returned totals table.
                    if (!(Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555276)]) == 0))
                    {
                        string lcremarks = string.Empty;
                        string lcrtgsseries = string.Empty;
                        string lctrfmode = string.Empty;
                        string lcformula;

                        if (loDrChild != null)
                        {
                            // Series handling is used for type 555843 or 555856. Types 555873 and
                            // 555882 use it only when tnRtgsgeneratechequeno is 1 and the computed
                            // limit is nonzero.
                            string lcTrftype = Convert.ToString(loDrChild[cls.loD.prtmsg(555765)]).Trim();
                            bool llUseSeries;
                            if (lcTrftype == cls.loD.prtmsg(555843) || lcTrftype == cls.loD.prtmsg(555856))
                                llUseSeries = true;
                            else
                                llUseSeries = (lcTrftype == cls.loD.prtmsg(555873) || lcTrftype == cls.loD.prtmsg(555882)) && tnRtgsgeneratechequeno == 1 && Convert.ToDouble(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555668)]) != 0;

                            if (llUseSeries)
                            {
                                // In that case tcRtgsseries wins when it is non-empty and the type
                                // is not 555843. Otherwise the first voucher row's series is used,
                                // and with no voucher rows the prtmsg(10546) text is used.
                                if ((lcTrftype == cls.loD.prtmsg(555873) || lcTrftype == cls.loD.prtmsg(555882) || lcTrftype == cls.loD.prtmsg(555856)) && !string.IsNullOrEmpty(tcRtgsseries))
                                {
                                    lcrtgsseries = tcRtgsseries;
                                }
                                else if (loDtBMCheque.Rows.Count != 0)
                                {
                                    lcrtgsseries = Convert.ToString(loDtBMCheque.Rows[0][cls.loD.prtmsg(539610)]);
                                }
                                else
                                {
                                    lcrtgsseries = cls.loD.prtmsg(10546);
                                }
                            }
                            else
                            {
                                // Without series handling, the series comes from the voucher row
                                // keyed by the child's bank code. It stays empty when no voucher
                                // row matches.
                                DataRow loDrBank = loDtBMCheque.Rows.Find(new object[] { loDrChild[cls.loD.prtmsg(555891)] });
                                if (loDrBank != null)
                                {
                                    lcrtgsseries = Convert.ToString(loDrBank[cls.loD.prtmsg(539610)]);
                                }
                            }

                            // A child with a blank bank code gets its transfer mode and series
                            // from this block, which replaces any series chosen above. Upload mode
                            // is used when loDTpam has no row for this MAINCODE and type, or when
                            // the type is 555882. Otherwise it is used only when the type is
                            // 555873.
                            if (string.IsNullOrEmpty(Convert.ToString(loDrChild[cls.loD.prtmsg(555891)])) || string.IsNullOrWhiteSpace(Convert.ToString(loDrChild[cls.loD.prtmsg(555891)])))
                            {
                                DataRow[] lodrbalmas = loDTpam.Select(cls.loD.prtmsg(555910) + Convert.ToString(loDtTotLedgerbalamt.Rows[i]["MAINCODE"]) + cls.loD.prtmsg(555937) + Convert.ToString(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555804)]) + "'");
                                string lcLedgerTrftype = Convert.ToString(loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555804)]).Trim();
                                bool llUploadMode;
                                if (lodrbalmas.Length != 0 && !(lcLedgerTrftype == cls.loD.prtmsg(555882)))
                                    llUploadMode = lcLedgerTrftype == cls.loD.prtmsg(555873);
                                else
                                    llUploadMode = true;

                                if (llUploadMode)
                                {
                                    // Types 555882 and 555873 take their mode and series from
                                    // upload row 0, and every other type takes them from row 1.
                                    // This is why the upload file must have exactly two rows.
                                    if (lcLedgerTrftype == cls.loD.prtmsg(555882) || lcLedgerTrftype == cls.loD.prtmsg(555873))
                                    {
                                        lctrfmode = Convert.ToString(loDTUploadTran.Rows[0][cls.loD.prtmsg(539778)]);
                                        lcrtgsseries = Convert.ToString(loDTUploadTran.Rows[0][cls.loD.prtmsg(555986)]);
                                    }
                                    else
                                    {
                                        lctrfmode = Convert.ToString(loDTUploadTran.Rows[1][cls.loD.prtmsg(539778)]);
                                        lcrtgsseries = Convert.ToString(loDTUploadTran.Rows[1][cls.loD.prtmsg(555986)]);
                                    }
                                }
                                else
                                {
                                    // The mode comes from the first matching loDTpam row. The
                                    // series comes from the loDTvardt row with that PRVCODE and
                                    // stays empty if none exists.
                                    lctrfmode = Convert.ToString(lodrbalmas[0][cls.loD.prtmsg(539778)]);
                                    DataRow[] lodrbalmas1 = loDTvardt.Select("PRVCODE='" + Convert.ToString(lodrbalmas[0][cls.loD.prtmsg(539778)]) + "'");
                                    if (lodrbalmas1.Length != 0)
                                    {
                                        lcrtgsseries = Convert.ToString(lodrbalmas1[0][cls.loD.prtmsg(555986)]);
                                    }
                                }
                            }
                        }

                        lcformula = string.Empty;

                        if (loDrChild != null)
                        {
                            // The formula starts as the child's column 556015. It becomes
                            // prtmsg(555856), also written into column 555765, when the child's
                            // column 539778 matches that of any loDTvardt row after trimming.
                            lcformula = Convert.ToString(loDrChild[cls.loD.prtmsg(556015)]);

                            for (int chq = 0; chq <= loDTvardt.Rows.Count - 1; chq++)
                            {
                                if (Convert.ToString(loDrChild[cls.loD.prtmsg(539778)]).Trim() == Convert.ToString(loDTvardt.Rows[chq][cls.loD.prtmsg(539778)]).Trim())
                                {
                                    loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(555765)] = cls.loD.prtmsg(555856);
                                    lcformula = cls.loD.prtmsg(555856);
                                    break;
                                }
                            }
                        }

                        DataRow loDtrow = loDTFundpaytypopt.NewRow();
                        loDtrow["MAINCODE"] = loDtTotLedgerbalamt.Rows[i]["MAINCODE"];
                        loDtrow[cls.loD.prtmsg(437787)] = loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(437787)];
                        loDtrow[cls.loD.prtmsg(556054)] = olnpaylimit;
                        // A child with a real bank code keeps that code as the mode and is flagged
                        // 1 in column 556112. Every other row uses lctrfmode, empty when no child
                        // exists, and is flagged 0.
                        if (loDrChild != null && !string.IsNullOrEmpty(Convert.ToString(loDrChild[cls.loD.prtmsg(555891)])) && !string.IsNullOrWhiteSpace(Convert.ToString(loDrChild[cls.loD.prtmsg(555891)])))
                        {
                            loDtrow[cls.loD.prtmsg(556085)] = loDrChild[cls.loD.prtmsg(555891)];
                            loDtrow[cls.loD.prtmsg(556112)] = 1;
                        }
                        else
                        {
                            loDtrow[cls.loD.prtmsg(556085)] = lctrfmode;
                            loDtrow[cls.loD.prtmsg(556112)] = 0;
                        }

                        // The formula switches on a 200000 threshold. For example, type 555882
                        // with a payout of 250000 becomes 555873, and type 555873 with 150000
                        // becomes 555882. Exactly 200000 leaves either type unchanged.
                        if (lcformula.Trim() == cls.loD.prtmsg(555882) && olnpaylimit > 200000)
                        {
                            lcformula = cls.loD.prtmsg(555873);
                        }
                        else if (lcformula.Trim() == cls.loD.prtmsg(555873) && olnpaylimit < 200000)
                        {
                            lcformula = cls.loD.prtmsg(555882);
                        }

                        // Column 556135 keeps the child's original formula, while column 556162
                        // receives the possibly switched lcformula.
                        loDtrow[cls.loD.prtmsg(556135)] = (loDrChild != null ? loDrChild[cls.loD.prtmsg(556015)] : cls.loD.prtmsg(10546));
                        loDtrow[cls.loD.prtmsg(556162)] = lcformula;
                        loDtrow[cls.loD.prtmsg(539610)] = lcrtgsseries;
                        loDtrow[cls.loD.prtmsg(556189)] = lcremarks;
                        loDtrow[cls.loD.prtmsg(556216)] = (loDrChild != null ? loDrChild[cls.loD.prtmsg(539778)] : cls.loD.prtmsg(10546));
                        loDtrow[cls.loD.prtmsg(556247)] = (loDrChild != null ? loDrChild[cls.loD.prtmsg(556276)] : cls.loD.prtmsg(10546));
                        loDtrow["SLIPNO"] = (loDrChild != null ? loDrChild["SLIPNO"] : 0);
                        loDtrow[cls.loD.prtmsg(556313)] = (loDrChild != null ? loDrChild[cls.loD.prtmsg(556313)] : cls.loD.prtmsg(10546));
                        // Column 556313 and SLIPNO are written into both the payout row and the
                        // totals row so that the two returned tables agree for the same MAINCODE.
                        loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(556313)] = (loDrChild != null ? loDrChild[cls.loD.prtmsg(556313)] : cls.loD.prtmsg(10546));
                        loDtTotLedgerbalamt.Rows[i]["SLIPNO"] = (loDrChild != null ? loDrChild["SLIPNO"] : 0);
                        // When lcremarks is empty, the totals row receives the prtmsg(10546) text
                        // instead.
                        loDtTotLedgerbalamt.Rows[i][cls.loD.prtmsg(556189)] = (string.IsNullOrEmpty(lcremarks) ? cls.loD.prtmsg(10546) : lcremarks);
                        loDtrow[cls.loD.prtmsg(556332)] = (loDrChild != null ? loDrChild[cls.loD.prtmsg(556332)] : cls.loD.prtmsg(10546));
                        loDtrow["PRODUCTGROUP"] = loDtTotLedgerbalamt.Rows[i]["PRODUCTGROUP"];
                        loDtrow[cls.loD.prtmsg(556363)] = (loDrChild != null ? loDrChild["VDT"] : cls.loD.prtmsg(10546));
                        loDTFundpaytypopt.Rows.Add(loDtrow);
                    }
                    else
                    {
                        loDtTotLedgerbalamt.Rows[i].Delete();
                    }
                }
                // AcceptChanges removes the deleted rows, so the row count in the success message
                // counts only the kept rows.
                loDtTotLedgerbalamt.AcceptChanges();
                // Each table must not already belong to another DataSet and must have a distinct
                // name, otherwise Add throws and the catch block returns null.
                loDstretval.Tables.Add(loDtTotLedgerbalamt);
                loDstretval.Tables.Add(loDTFundpaytypopt);
                loDstretval.Tables.Add(loDtBMCheque);
                // The success message is the prtmsg(10371) text followed by the number of kept
                // ledger rows.
                loLdcommon.gcErrormessage = cls.loD.prtmsg(10371) + loDtTotLedgerbalamt.Rows.Count;
                return loDstretval;
            }
            catch (Exception loEx)
            {
                string lcstacktrace = string.Empty;

                // The stack trace is shortened only when the prtmsg(10378) pattern matches after
                // position 0. It is then cut to start six characters past the first occurrence of
                // the prtmsg(10389) text, otherwise it stays empty.
                if (Regex.IsMatch(loEx.StackTrace, cls.loD.prtmsg(10378)))
                {
                    if (Regex.Match(loEx.StackTrace, cls.loD.prtmsg(10378)).Index > 0)
                    {
                        lcstacktrace = Convert.ToString(loEx.StackTrace.Substring((loEx.StackTrace.IndexOf(cls.loD.prtmsg(10389), 0)) + 6));
                    }
                }

                // The logged message joins a prefix, the exception message, the method name from
                // reflection and the shortened trace. The error log also receives lcSql, the last
                // SQL text built.
                loLdcommon.gcErrormessage = cls.loD.prtmsg(10402) + loEx.Message + Environment.NewLine + cls.loD.prtmsg(10449) + System.Reflection.MethodBase.GetCurrentMethod().Name + cls.loD.prtmsg(10468) + lcstacktrace;
                loLdcommon.WriteToErrorLog(cls.loD.prtmsg(539403), loEx.StackTrace, loLdcommon.gcErrormessage, tcFirmnumber, cls.loD.prtmsg(10546), lcSql);
                // The transaction is rolled back only if it was started and still reports a
                // connection, and then the connection is closed before returning null.
                if (loTrans != null && loTrans.Connection != null) { loTrans.Rollback(); }
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }
        }
    }
}
