/*
 * Runs the price-discovery collateral export. It first rejects bad input, then reads a lender XML
 * file and a trade XML file, replaces the day's PD trade rows in tblbm_trade with the trade file's
 * rows, and checks that the lender values sum to the funds required. It then loads exchange and
 * instrument data keyed by ISIN and queries collateral trades, price, finance and fixed-deposit
 * figures. From these it writes comma-separated report files: one COLLATEX file when tcOperation
 * is "LD", three COLLATEC files otherwise. Each path goes into the returned table and
 * setUserImportFilesstat; on failure gcErrormessage holds the reason, the connection is closed and
 * null is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.IO;
using System.Reflection;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {

        /// <summary>
        /// Takes the open connection and firm context from loLdcommon and the exchange parameter
        /// source from loAldeRia. Returns the ldmaster rows with an extra actionreport_path column
        /// plus one row per report file, or null on failure. tdTransactiondate dates the stored
        /// trades and report lines, tdMarketdate bounds the collateral query, tdFinancedate selects
        /// finance rows and tdFinanceplusdate becomes the stored value_date. The out tables return
        /// collateral trades, finance rows and lien-marked fixed deposits.
        /// </summary>
        public DataTable Sebimtfexport(Ldcommon.ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
                                                            string tcOperation, string tcLenderxmlfile, string tcSebimtfxmlfile, double tnTotalfundsrequired,
                                                            string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcFilepath, Ldcommon.ldclasslibrary loAldeRia, DateTime tdMarketdate,
                                                            int tnApplyelmrate, int tnNewformat, DateTime tdFinancedate, out DataTable tblCollatexport,
                                                            out DataTable tblFinexport, out DataTable tblFdrcollatexport, DateTime tdFinanceplusdate)

        {
            // Holds the last SQL text built here; the catch logs it, so after a failure the log
            // shows the most recent query assembled through this variable, while statements set
            // straight on objOraclecmd.CommandText don't pass through it.
            string lcCmdtext = string.Empty;
            DataTable ldTable = new DataTable();
            // One command object serves the delete, the bulk insert and both tblbm_master updates,
            // so each step clears Parameters and resets CommandText, and ArrayBindCount must be
            // set again before every execute.
            OracleCommand objOraclecmd = loLdcommon.gcConn.CreateCommand();
            OracleTransaction objOracletranaction = null;
            // Declared outside the try so the catch can close whichever report file is open when
            // an exception is thrown.
            StreamWriter loFile = null;

            // The out tables are created up front so callers get empty tables, never null, on an
            // early return; only tblCollatexport is replaced on success, while the finance and
            // fixed-deposit tables are filled in place by the queries below.
            tblCollatexport = new DataTable();
            tblFinexport = new DataTable();
            tblFdrcollatexport = new DataTable();
            try
            {


                // Nothing runs on a connection that isn't open, and this is the one exit that
                // doesn't try to close gcConn, since it isn't open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "File import fail because Unable to connect Database server.";
                    return null;
                }

                // On a 64-bit operating system a 32-bit process is refused; a 32-bit operating
                // system passes this check untouched.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Process Type is 32 bit Please restart OLTP";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // Zero is refused; the value later filters the collateral, price, finance and
                // fixed-deposit queries.
                if (tnProductcode == 0)
                {
                    loLdcommon.gcErrormessage = "Product code Can't be Zero.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The comparison uses the trimmed text and is case-sensitive, so "ld" is refused;
                // a null tcProducttype throws and ends in the catch.
                if (tcProducttype.Trim() != "LD")
                {
                    loLdcommon.gcErrormessage = "Export allowed only for Price Discovery deals.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                // Both XML files are checked before any database change, so a missing file leaves
                // tblbm_trade untouched.
                if (!File.Exists(tcSebimtfxmlfile))
                {
                    loLdcommon.gcErrormessage = "Sebimtf Xmlfile doesn't exist on the path.[" + tcSebimtfxmlfile + "].";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                if (!File.Exists(tcLenderxmlfile))
                {
                    loLdcommon.gcErrormessage = "Lender Xmlfile doesn't exist on the path.[" + tcLenderxmlfile + "].";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }



                // ldLdtemp receives the lender file; ldTempdata becomes the returned table,
                // holding every ldmaster row and, later, one row per written report path.
                DataTable ldLdtemp = new DataTable();
                DataTable ldTempdata = new DataTable();
                // The select has no where clause, so every ldmaster row is copied into the result;
                // LTRIM and RTRIM make the identifier columns come back without surrounding
                // spaces.
                lcCmdtext = "SELECT LTRIM(RTRIM(Brokerpan)),Typeofbond,LTRIM(RTRIM(Holdingcode)),LTRIM(RTRIM(Holdingtype)),BankcmCode,Financialoption,Primarybank,Primarybankname,Bankname,";
                lcCmdtext = lcCmdtext + "CmCode,Actofindemnity,CountryofissueCode,CountryofissueName,fcnrrckf,fcnrrckfcountry from ldmaster";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                int inRowaffect = loLdcommon.moDataadapter.Fill(ldTempdata);
                // Rows loaded from ldmaster leave actionreport_path as DBNull; only the rows added
                // after each report file is created carry a path.
                ldTempdata.Columns.Add("actionreport_path", typeof(string));

                XmlReadMode mode1;
                // When the file carries no schema, ReadXml infers its columns as strings, which is
                // why every numeric field goes through Convert below; a column absent from the
                // file throws when first indexed.
                mode1 = ldLdtemp.ReadXml(tcLenderxmlfile);
                XmlReadMode mode2;
                mode2 = ldTable.ReadXml(tcSebimtfxmlfile);

                // Parallel lists for Oracle array binding: element i of every list forms the i-th
                // inserted row, so all must have equal length, which the single loop below
                // guarantees.
                List<string> lcFirm = new List<string>();
                List<string> lcExchange = new List<string>();
                List<DateTime> ldDate1 = new List<DateTime>();
                List<string> lcInst = new List<string>();
                List<string> lcIsin = new List<string>();
                List<double> lnInitialvalue = new List<double>();
                List<double> lnLoanamount = new List<double>();
                List<double> lnYield = new List<double>();
                List<double> lnCovered = new List<double>();
                List<double> lnPostedcollat = new List<double>();
                List<double> lnRecallcollat = new List<double>();
                List<double> lnBrokerage = new List<double>();
                List<double> lnInterestcollected = new List<double>();
                List<double> lnInterestloan = new List<double>();
                List<DateTime> ldDate5 = new List<DateTime>();

                Int32 lnRow;
                for (lnRow = 0; lnRow <= ldTable.Rows.Count - 1; lnRow++)
                {
                    lcFirm.Add(loLdcommon.gcFirmnumber);
                    lcExchange.Add(tcBuyExchangecode);
                    ldDate1.Add(tdTransactiondate);
                    // The file's ISIN goes into lcInst and its Symbol into lcIsin; the insert
                    // binds them so ISIN lands in instrument_code_leg1 and Symbol in
                    // instrument_code_leg2. DataTable column lookups fall back to a
                    // case-insensitive match, so "Symbol" and the later "symbol" name the same
                    // column.
                    lcInst.Add(Convert.ToString(ldTable.Rows[lnRow]["ISIN"]));
                    lcIsin.Add(Convert.ToString(ldTable.Rows[lnRow]["Symbol"]));
                    lnInitialvalue.Add(Convert.ToDouble(ldTable.Rows[lnRow]["Quantity"]));
                    lnLoanamount.Add(Convert.ToDouble(ldTable.Rows[lnRow]["Bid_Price"]));
                    lnYield.Add(Convert.ToDouble(ldTable.Rows[lnRow]["Tradeterm"]));
                    lnCovered.Add(Convert.ToDouble(ldTable.Rows[lnRow]["original_trade_value"]));
                    lnPostedcollat.Add(Convert.ToDouble(ldTable.Rows[lnRow]["post_collateral_value"]));
                    lnRecallcollat.Add(Convert.ToDouble(ldTable.Rows[lnRow]["Collateral_Recalled"]));
                    lnBrokerage.Add(Convert.ToDouble(ldTable.Rows[lnRow]["Brokerage_amount"]));
                    lnInterestcollected.Add(Convert.ToDouble(ldTable.Rows[lnRow]["Collateral_Accrued_interest"]));
                    lnInterestloan.Add(Convert.ToDouble(ldTable.Rows[lnRow]["Loan_Accrued_Interest"]));
                    ldDate5.Add(tdFinanceplusdate);
                }

                objOraclecmd.CommandType = CommandType.Text;
                // The delete and the bulk insert share one transaction. Re-running the same firm,
                // exchange and date therefore replaces the trades this export stored for that day
                // instead of duplicating them.
                objOracletranaction = loLdcommon.gcConn.BeginTransaction();
                objOraclecmd.Transaction = objOracletranaction;
                // The delete's constants match those the insert writes (trade_source PD, class IC,
                // action D, market W, tblmarketdate set to the transaction date), so it removes
                // the rows a previous run stored for this firm, exchange and date, plus any other
                // rows with the same values.
                objOraclecmd.CommandText = "delete from tblbm_trade where firm_number=:pcFirm and exchange_code=:pcExchange ";
                objOraclecmd.CommandText = objOraclecmd.CommandText + "and tblmarketdate=:pdMarketdate and trade_source='PD' and instrument_class_type='IC' and settlement_action='D' and mkt_type='W'";
                objOraclecmd.Parameters.Clear();
                objOraclecmd.Parameters.Add("pcFirm", loLdcommon.gcFirmnumber);
                // Padding to four characters gives the delete the same width as the Char(4)
                // exchange value bound in the insert, so "AB" is compared as "AB  ".
                objOraclecmd.Parameters.Add("pcExchange", tcBuyExchangecode.PadRight(4, ' '));
                objOraclecmd.Parameters.Add("pdMarketdate", tdTransactiondate);
                int lnExnonquery = objOraclecmd.ExecuteNonQuery();


                lcCmdtext = string.Empty;
                lcCmdtext = lcCmdtext + "INSERT INTO tblbm_trade (firm_number,importdt,exchange_code,trade_source,tradeno1,tradeno2,trade_date,internal_number,";
                lcCmdtext = lcCmdtext + "instrument_code_leg1,instrument_code_leg2,quantity_leg2,price,tradeterm,amount,post_collateral,recall_collateral,brokerage,";
                lcCmdtext = lcCmdtext + "collateral_interest,loan_interest,value_date,instrument_class_type,settlement_action,mkt_type,tblmarketdate)";

                // importdt takes the database clock through sysdate, tradeno1, tradeno2 and
                // internal_number get fixed '0' text, and :pdDate appears twice, filling both
                // trade_date and tblmarketdate.
                lcCmdtext = lcCmdtext + "VALUES (:pcFirm,sysdate,:pcExchange,'PD','0','0',:pdDate,'0',";
                lcCmdtext = lcCmdtext + ":pcInst,:pcIsin,:pnInitialvalue,:pnLoanamount,:pnYield,:pnCovered,:pnPostedcollat,:pnRecallcollat,:pnBrokerage,";
                lcCmdtext = lcCmdtext + ":pnInterestcollected,:pnInterestloan,:pcTblmaturity,'IC','D','W',:pdDate)";

                objOraclecmd.CommandText = lcCmdtext;
                objOraclecmd.CommandType = CommandType.Text;
                // Binding by name is needed because :pdDate is used twice and the parameters are
                // added in a different order from their placeholders; positional binding would
                // misalign them.
                objOraclecmd.BindByName = true;
                // With ArrayBindCount set to the row count, one ExecuteNonQuery inserts every
                // trade row, taking element i of each parameter array for row i; for 3 trade rows
                // each array holds 3 values.
                objOraclecmd.ArrayBindCount = Convert.ToInt32(lcFirm.Count());

                // The Char sizes fix the bound widths: 10 for the firm, 4 for the exchange and 12
                // for the ISIN and Symbol values.
                var pcFirmnumber = new OracleParameter("pcFirm", OracleDbType.Char, 10, ParameterDirection.Input);
                var pcExchange = new OracleParameter("pcExchange", OracleDbType.Char, 4, ParameterDirection.Input);
                var pdDate = new OracleParameter("pdDate", OracleDbType.Date);

                var pcIsin = new OracleParameter("pcIsin", OracleDbType.Char, 12, ParameterDirection.Input);
                var pcInst = new OracleParameter("pcInst", OracleDbType.Char, 12, ParameterDirection.Input);
                var pnInitialvalue = new OracleParameter("pnInitialvalue", OracleDbType.Double);
                var pnLoanamount = new OracleParameter("pnLoanamount", OracleDbType.Double);
                var pnYield = new OracleParameter("pnYield", OracleDbType.Double);
                var pnCovered = new OracleParameter("pnCovered", OracleDbType.Double);
                var pnPostedcollat = new OracleParameter("pnPostedcollat", OracleDbType.Double);
                var pnRecallcollat = new OracleParameter("pnRecallcollat", OracleDbType.Double);
                var pnBrokerage = new OracleParameter("pnBrokerage", OracleDbType.Double);
                var pnInterestcollected = new OracleParameter("pnInterestcollected", OracleDbType.Double);
                var pnInterestloan = new OracleParameter("pnInterestloan", OracleDbType.Double);
                // Named pcVersion here but bound as :pcTblmaturity, it carries tdFinanceplusdate
                // into value_date for every inserted row.
                var pcVersion = new OracleParameter("pcTblmaturity", OracleDbType.Date);


                pcFirmnumber.Value = lcFirm.ToArray();
                pcExchange.Value = lcExchange.ToArray();
                pdDate.Value = ldDate1.ToArray();

                pcIsin.Value = lcIsin.ToArray();
                pcInst.Value = lcInst.ToArray();
                pnInitialvalue.Value = lnInitialvalue.ToArray();
                pnLoanamount.Value = lnLoanamount.ToArray();
                pnYield.Value = lnYield.ToArray();
                pnCovered.Value = lnCovered.ToArray();
                pnPostedcollat.Value = lnPostedcollat.ToArray();
                pnRecallcollat.Value = lnRecallcollat.ToArray();
                pnBrokerage.Value = lnBrokerage.ToArray();
                pnInterestcollected.Value = lnInterestcollected.ToArray();
                pnInterestloan.Value = lnInterestloan.ToArray();

                pcVersion.Value = ldDate5.ToArray();

                // Clearing drops the three scalar parameters of the delete before the array
                // parameters are attached.
                objOraclecmd.Parameters.Clear();
                objOraclecmd.Parameters.Add(pcFirmnumber);
                objOraclecmd.Parameters.Add(pcExchange);
                objOraclecmd.Parameters.Add(pdDate);

                objOraclecmd.Parameters.Add(pcIsin);
                objOraclecmd.Parameters.Add(pcInst);
                objOraclecmd.Parameters.Add(pnInitialvalue);
                objOraclecmd.Parameters.Add(pnLoanamount);
                objOraclecmd.Parameters.Add(pnYield);
                objOraclecmd.Parameters.Add(pnCovered);
                objOraclecmd.Parameters.Add(pnPostedcollat);
                objOraclecmd.Parameters.Add(pnRecallcollat);
                objOraclecmd.Parameters.Add(pnBrokerage);
                objOraclecmd.Parameters.Add(pnInterestcollected);
                objOraclecmd.Parameters.Add(pnInterestloan);
                objOraclecmd.Parameters.Add(pcVersion);

                lnExnonquery = objOraclecmd.ExecuteNonQuery();

                // Committing ends the transaction, so the stored trades persist even if a later
                // check below returns null.
                objOracletranaction.Commit();

                // The lender values are summed twice: the double feeds the H header line, the
                // decimal feeds the exact comparison with tnTotalfundsrequired.
                double lnTotalCollateralValue = 0;
                decimal lnTotalCollateralDecimal = 0;

                for (lnRow = 0; lnRow <= ldLdtemp.Rows.Count - 1; lnRow++)
                {
                    // Each lender row needs a non-empty symbol and a current_trade_value of zero
                    // or more; the first row failing either test ends the export with its message,
                    // and zero is accepted.
                    if ((string.IsNullOrEmpty(Convert.ToString(ldLdtemp.Rows[lnRow]["symbol"]))))
                    {
                        loLdcommon.gcErrormessage = "Isin Can't be empty.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                    if (Convert.ToDouble(ldLdtemp.Rows[lnRow]["current_trade_value"]) < 0)
                    {
                        loLdcommon.gcErrormessage = "Loanamount can't be negative value.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                    // A non-numeric current_trade_value has already thrown at the sign check
                    // above, so only parseable values reach these totals.
                    lnTotalCollateralValue += Convert.ToDouble(ldLdtemp.Rows[lnRow]["current_trade_value"]);
                    lnTotalCollateralDecimal += Convert.ToDecimal(ldLdtemp.Rows[lnRow]["current_trade_value"]);
                }



                // The lender values must add up exactly to the funds required. They are summed as
                // decimals, so for example 100000.10 + 50000.20 matches 150000.30 passed in.
                if (lnTotalCollateralDecimal != Convert.ToDecimal(tnTotalfundsrequired))
                {
                    loLdcommon.gcErrormessage = "Exchange trade value and total funds required not matching.So it's unable to update the risk Order.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }



                DataTable ldAlderia;
                ldAlderia = new DataTable();
                // getExchangeparameter signals success by leaving gcErrormessage starting with "OK",
                // CompanyForExchange_Booktype with "00". Any other prefix ends the export.
                ldAlderia = loAldeRia.getExchangeparameter(1, 0, string.Empty, string.Empty, "SEBIMTF", string.Empty, tcBuyExchangecode, tcOperation, loLdcommon);
                // The callee's message stays as the reported reason; a message shorter than two
                // characters makes Substring throw, which ends in the catch instead.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                DataTable ldAlderia1;
                ldAlderia1 = new DataTable();
                // For tcOperation "LD" the lookup adds the filter " and trade_month is not null "
                // and passes 19 as its last argument, otherwise no filter and 16; the table
                // supplies Comp_code, Instrid and Batch_number per ISIN.
                ldAlderia1 = loLdcommon.CompanyForExchange_Booktype(tcBuyExchangecode, "", 0, string.Empty, 1, 1, (tcOperation.Trim() == "LD" ? " and trade_month is not null " : ""), (tcOperation.Trim() == "LD" ? 19 : 16));
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Keying on Isin lets Rows.Find look instruments up by ISIN below; setting the key
                // throws, ending the export in the catch, if Isin holds duplicate or null values.
                ldAlderia1.PrimaryKey = new DataColumn[] { ldAlderia1.Columns["Isin"] };

                string lcFilepath = string.Empty;
                //Create Actionreport directory
                bool llFlag = loLdcommon.Createdirectory(tcFilepath);

                // Report names are appended straight to this folder, so a non-empty tcFilepath
                // needs its own trailing separator; GetTempPath already ends with one.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }



                // Collects each distinct Symbol once, keeping first-seen order; for symbols A, B,
                // A the list is A, B.
                List<string> lcSebiscriptorLoanno = new List<string>();
                Int32 lnPscripRow;
                for (lnPscripRow = 0; lnPscripRow <= ldTable.Rows.Count - 1; lnPscripRow++)
                {
                    var lnIndex = lcSebiscriptorLoanno.IndexOf(Convert.ToString(ldTable.Rows[lnPscripRow]["Symbol"]));
                    if (lnIndex < 0)
                    {
                        lcSebiscriptorLoanno.Add(Convert.ToString(ldTable.Rows[lnPscripRow]["Symbol"]));
                    }
                }

                // With no trade rows both tblbm_master updates are skipped.
                if (lcSebiscriptorLoanno.Count != 0)
                {
                    var pcIsin1 = new OracleParameter("pcIsin", OracleDbType.Char, 12, ParameterDirection.Input);
                    objOraclecmd.CommandText = "update tblbm_master set dummy_instrument_scripno=declconc_no where firm_number=:pcFirm";
                    objOraclecmd.Parameters.Clear();
                    objOraclecmd.Parameters.Add("pcFirm", loLdcommon.gcFirmnumber);
                    // ArrayBindCount is reset to 0 so this plain update runs once. It copies
                    // declconc_no into every row of tblbm_master for the firm.
                    objOraclecmd.ArrayBindCount = 0;
                    objOraclecmd.CommandType = CommandType.Text;
                    objOraclecmd.ExecuteNonQuery();
                    lcCmdtext = "update tblbm_master t1 set t1.dummy_instrument_scripno=' ' where t1.instrument_code_leg1=:pcIsin";
                    objOraclecmd.CommandText = lcCmdtext;
                    objOraclecmd.CommandType = CommandType.Text;
                    objOraclecmd.BindByName = true;
                    // The second statement runs once per distinct symbol and blanks
                    // dummy_instrument_scripno for it.
                    objOraclecmd.ArrayBindCount = Convert.ToInt32(lcSebiscriptorLoanno.Count());

                    // Each distinct Symbol is bound as :pcIsin and compared with
                    // instrument_code_leg1.
                    pcIsin1.Value = lcSebiscriptorLoanno.ToArray();



                    objOraclecmd.Parameters.Clear();
                    objOraclecmd.Parameters.Add(pcIsin1);

                    lnExnonquery = objOraclecmd.ExecuteNonQuery();
                }

                //  **   collateral trades of the day
                DataTable ldCollatdata = new DataTable();

                // Builds the collateral trades as four union-all branches over tblbm_trade, each
                // with price columns chosen by tnApplyelmrate, then filters by client and
                // instrument and sums Nominal_Amount per group. Every branch needs trade_source
                // PD, an allocation_flag of A or null, tblmarketdate on or after tdMarketdate and
                // value_date after it.
                lcCmdtext = string.Empty;
                lcCmdtext = lcCmdtext + "select symbol,ISIN,scripno,Client_code,lending_date,bid_price,sum(Nominal_Amount) Nominal_Amount from ";
                lcCmdtext = lcCmdtext + "(select tblbrkact.symbol symbol,tblbrkact.instrument_code_leg1 ISIN,tblbrkact.batch_number scripno,";
                lcCmdtext = lcCmdtext + "tblbrkact.cm_code Client_code,TO_CHAR(tblbrkact.execution_time,'dd/mm/yyyy hh24:mi:ss') lending_date,";
                // With tnApplyelmrate 1 the price is raised by tblbm_cmmkt.factor_value percent:
                // price 200, factor 5 and quantity 10 give bid_price 210.0000 and Nominal_Amount
                // 2100.00. Without a matching tblbm_cmmkt row nvl makes the factor 0; any other
                // tnApplyelmrate gives 200 and 2000.00.
                if (tnApplyelmrate == 1)
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),4) bid_price,";
                    lcCmdtext = lcCmdtext + "round(tblbrkact.quantity_leg2*tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),2) Nominal_Amount ";
                }
                else
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price,4) bid_price,round(tblbrkact.quantity_leg2*tblbrkact.price,2) Nominal_Amount ";
                }
                lcCmdtext = lcCmdtext + "from tblbm_trade tblbrkact ";
                lcCmdtext = lcCmdtext + "left join tblbm_cmmkt on tblbrkact.cm_code=tblbm_cmmkt.cm_code and tblbrkact.exchange_code=tblbm_cmmkt.exchange_code ";
                // First branch: settlement B in market M with ledger code NA and the product code;
                // when tcOperation is "LD" it also needs trade_type TR.
                lcCmdtext = lcCmdtext + "where tblbrkact.instrument_class_type='IC' and tblbrkact.settlement_action='B' and tblbrkact.mkt_type='M' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.tblmarketdate>='" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and nvl(tblbrkact.allocation_flag,'A')='A' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.value_date>'" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.ledger_account_code='NA' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.trade_source='PD' ";
                if (tcOperation.Trim() == "LD")
                {
                    lcCmdtext = lcCmdtext + "and tblbrkact.trade_type='TR' ";
                }
                lcCmdtext = lcCmdtext + "and tblbrkact.product_code=" + tnProductcode + " ";

                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select tblbrkact.symbol symbol,tblbrkact.instrument_code_leg1 ISIN,tblbrkact.batch_number scripno,";
                lcCmdtext = lcCmdtext + "tblbrkact.cm_code Client_code,TO_CHAR(tblbrkact.execution_time,'dd/mm/yyyy hh24:mi:ss') lending_date,";
                if (tnApplyelmrate == 1)
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),4) bid_price,";
                    lcCmdtext = lcCmdtext + "round(tblbrkact.quantity_leg2*tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),2) Nominal_Amount ";
                }
                else
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price,4) bid_price,round(tblbrkact.quantity_leg2*tblbrkact.price,2) Nominal_Amount ";
                }
                lcCmdtext = lcCmdtext + "from tblbm_trade tblbrkact ";
                lcCmdtext = lcCmdtext + "left join tblbm_cmmkt on tblbrkact.cm_code=tblbm_cmmkt.cm_code and tblbrkact.exchange_code=tblbm_cmmkt.exchange_code ";
                // Second branch: settlement D in market W with ledger code NA and the product
                // code, the same class, action and market values the insert above writes.
                lcCmdtext = lcCmdtext + "where tblbrkact.instrument_class_type='IC' and tblbrkact.settlement_action='D' and tblbrkact.mkt_type='W' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.tblmarketdate>='" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and nvl(tblbrkact.allocation_flag,'A')='A' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.value_date>'" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.ledger_account_code='NA' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.trade_source='PD' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.product_code=" + tnProductcode + " ";

                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select tblbrkact.symbol symbol,tblbrkact.instrument_code_leg1 ISIN,tblbrkact.batch_number scripno,";
                lcCmdtext = lcCmdtext + "tblbrkact.cm_code Client_code,TO_CHAR(tblbrkact.execution_time,'dd/mm/yyyy hh24:mi:ss') lending_date,";
                if (tnApplyelmrate == 1)
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),4) bid_price,";
                    lcCmdtext = lcCmdtext + "round(tblbrkact.quantity_leg2*tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),2) Nominal_Amount ";
                }
                else
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price,4) bid_price,round(tblbrkact.quantity_leg2*tblbrkact.price,2) Nominal_Amount ";
                }
                lcCmdtext = lcCmdtext + "from tblbm_trade tblbrkact ";
                lcCmdtext = lcCmdtext + "left join tblbm_cmmkt on tblbrkact.cm_code=tblbm_cmmkt.cm_code and tblbrkact.exchange_code=tblbm_cmmkt.exchange_code ";
                // Third branch: settlement D in market C with the product code and no ledger
                // filter.
                lcCmdtext = lcCmdtext + "where tblbrkact.instrument_class_type='IC' and tblbrkact.settlement_action='D' and tblbrkact.mkt_type='C' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.tblmarketdate>='" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and nvl(tblbrkact.allocation_flag,'A')='A' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.value_date>'" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.trade_source='PD' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.product_code=" + tnProductcode + " ";

                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select tblbrkact.symbol symbol,tblbrkact.instrument_code_leg1 ISIN,tblbrkact.batch_number scripno,";
                lcCmdtext = lcCmdtext + "tblbrkact.cm_code Client_code,TO_CHAR(tblbrkact.execution_time,'dd/mm/yyyy hh24:mi:ss') lending_date,";
                if (tnApplyelmrate == 1)
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),4) bid_price,";
                    lcCmdtext = lcCmdtext + "round(tblbrkact.quantity_leg2*tblbrkact.price*(1+nvl(tblbm_cmmkt.factor_value,0)/100),2) Nominal_Amount ";
                }
                else
                {
                    lcCmdtext = lcCmdtext + "round(tblbrkact.price,4) bid_price,round(tblbrkact.quantity_leg2*tblbrkact.price,2) Nominal_Amount ";
                }
                lcCmdtext = lcCmdtext + "from tblbm_trade tblbrkact ";
                lcCmdtext = lcCmdtext + "left join tblbm_cmmkt on tblbrkact.cm_code=tblbm_cmmkt.cm_code and tblbrkact.exchange_code=tblbm_cmmkt.exchange_code ";
                // Fourth branch: settlement C in any market, with neither a ledger nor a
                // product-code filter.
                lcCmdtext = lcCmdtext + "where tblbrkact.instrument_class_type='IC' and tblbrkact.settlement_action='C' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.tblmarketdate>='" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and nvl(tblbrkact.allocation_flag,'A')='A' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.value_date>'" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and tblbrkact.trade_source='PD' ";

                lcCmdtext = lcCmdtext + ") mcss ";
                // A kept row needs a client code from tblbm_client whose attribute isn't CO (null
                // counts as NA) or from tblbm_cmmkt with a non-zero factor (null counts as 1, and
                // for "LD" a non-null exchange code), and an ISIN present in the firm's
                // tblbm_master.
                lcCmdtext = lcCmdtext + "where mcss.Client_code in (select cm_code from tblbm_client where firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and nvl(client_attribute,'NA')<>'CO' ";
                lcCmdtext = lcCmdtext + "union select cm_code from tblbm_cmmkt where firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and nvl(factor_value,1)<>0 ";
                if (tcOperation.Trim() == "LD")
                {
                    lcCmdtext = lcCmdtext + "and exchange_code is not null ";
                }
                lcCmdtext = lcCmdtext + ") and mcss.ISIN in (select instrument_code_leg1 from tblbm_master ";
                lcCmdtext = lcCmdtext + "where firm_number='" + loLdcommon.gcFirmnumber + "') ";
                // Grouping sums Nominal_Amount over rows sharing symbol, ISIN, scrip number,
                // client, timestamp and bid price, so two identical rows of 1000.00 become one row
                // of 2000.00; results are ordered by ISIN, then scrip number.
                lcCmdtext = lcCmdtext + "group by symbol,ISIN,scripno,Client_code,lending_date,bid_price ";
                lcCmdtext = lcCmdtext + "order by ISIN,scripno";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                inRowaffect = loLdcommon.moDataadapter.Fill(ldCollatdata);

                //  **   price of the day
                DataTable ldPricedata = new DataTable();

                // Returns one row with the sum of tblbm_tday prices for tdFinancedate, or 0 when
                // none match, since nvl wraps an aggregate with no group by. Current-year rows
                // need tdate no later than the transaction date and a band from tblbm_bizmrkt or
                // tblbm_role.
                lcCmdtext = string.Empty;
                lcCmdtext = lcCmdtext + "select nvl(sum(price),0) price from ";
                lcCmdtext = lcCmdtext + "(select nvl(b.price,0) price from tblbm_tday b ";
                lcCmdtext = lcCmdtext + "where b.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and b.tdate<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and b.band_number in (select coalesce(band_number,band_code) from tblbm_bizmrkt where firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "union select band_number from tblbm_role where firm_number='" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and b.product_code=" + tnProductcode + " ";
                lcCmdtext = lcCmdtext + "and b.fin_year=" + loLdcommon.gnFinancialyear + " ";
                lcCmdtext = lcCmdtext + "and b.Mdate='" + tdFinancedate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select nvl(b.price,0) price from tblbm_tday b ";
                lcCmdtext = lcCmdtext + "where b.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and b.band_number in (select band_number from tblbm_role where firm_number='" + loLdcommon.gcFirmnumber + "') ";
                // Rows from gnFinancialyear - 1 count only for tblbm_role bands, and only when no
                // row for the same band, product and Mdate exists in another financial year, so a
                // band with such a row drops its previous-year price.
                lcCmdtext = lcCmdtext + "and b.fin_year=" + (loLdcommon.gnFinancialyear - 1) + " ";
                lcCmdtext = lcCmdtext + "and b.product_code=" + tnProductcode + " ";
                lcCmdtext = lcCmdtext + "and b.Mdate='" + tdFinancedate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from tblbm_tday c ";
                lcCmdtext = lcCmdtext + "where c.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and c.band_number=b.band_number ";
                lcCmdtext = lcCmdtext + "and c.band_number in (select band_number from tblbm_role where firm_number='" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and c.product_code=b.product_code and c.Mdate=b.Mdate and c.fin_year<>b.fin_year))";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ldPricedata);

                //  **   finance details
                lcCmdtext = string.Empty;
                // Same two row sources as the price sum, but returned row by row with band,
                // product, year, Mdate, price and amount, ordered by band and Mdate, into the
                // tblFinexport out table.
                lcCmdtext = lcCmdtext + "select b.band_number,b.product_code,b.fin_year,b.Mdate,nvl(b.price,0) price,nvl(b.amount,0) amount from ";
                lcCmdtext = lcCmdtext + "(select b.* from tblbm_tday b ";
                lcCmdtext = lcCmdtext + "where b.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and b.tdate<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and b.band_number in (select coalesce(band_number,band_code) from tblbm_bizmrkt where firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "union select band_number from tblbm_role where firm_number='" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and b.fin_year=" + loLdcommon.gnFinancialyear + " ";
                lcCmdtext = lcCmdtext + "and b.product_code=" + tnProductcode + " ";
                lcCmdtext = lcCmdtext + "and b.Mdate='" + tdFinancedate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "union all ";
                lcCmdtext = lcCmdtext + "select b.* from tblbm_tday b ";
                lcCmdtext = lcCmdtext + "where b.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and b.band_number in (select band_number from tblbm_role where firm_number='" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and b.product_code=" + tnProductcode + " ";
                lcCmdtext = lcCmdtext + "and b.fin_year=" + (loLdcommon.gnFinancialyear - 1) + " ";
                lcCmdtext = lcCmdtext + "and b.Mdate='" + tdFinancedate.ToString("dd-MMM-yyyy") + "' ";
                lcCmdtext = lcCmdtext + "and not exists (select 1 from tblbm_tday c ";
                lcCmdtext = lcCmdtext + "where c.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and c.band_number=b.band_number ";
                lcCmdtext = lcCmdtext + "and c.band_number in (select band_number from tblbm_role where firm_number='" + loLdcommon.gcFirmnumber + "') ";
                lcCmdtext = lcCmdtext + "and c.product_code=b.product_code and c.Mdate=b.Mdate and c.fin_year<>b.fin_year)) b ";
                lcCmdtext = lcCmdtext + "order by b.band_number,b.Mdate";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblFinexport);

                //  **   fixed deposit collateral value
                DataTable ldFdrdata = new DataTable();

                // Adds up fdr_amount of deposits that are active (status A or null), have lien
                // flag Y, match the product and are live on the transaction date: issued on or
                // before it and maturing after it. nvl makes the single row read 0 when none
                // match.
                lcCmdtext = string.Empty;
                lcCmdtext = lcCmdtext + "select nvl(sum(t.fdr_amount),0) fdr_value ";
                lcCmdtext = lcCmdtext + "from tblbm_fdr t ";
                lcCmdtext = lcCmdtext + "where t.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and nvl(t.status,'A')='A' ";
                lcCmdtext = lcCmdtext + "and t.product_code=" + tnProductcode + " ";
                lcCmdtext = lcCmdtext + "and t.issue_date<=to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') ";
                lcCmdtext = lcCmdtext + "and t.maturity_date>to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') ";
                lcCmdtext = lcCmdtext + "and nvl(t.lien_flag,'N')='Y'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                inRowaffect = loLdcommon.moDataadapter.Fill(ldFdrdata);

                lcCmdtext = string.Empty;
                // Lists the same deposits one per row, earliest maturity first, into the
                // tblFdrcollatexport out table.
                lcCmdtext = lcCmdtext + "select t.fdr_number,t.bank_code,t.fdr_amount,t.issue_date,t.maturity_date ";
                lcCmdtext = lcCmdtext + "from tblbm_fdr t ";
                lcCmdtext = lcCmdtext + "where t.firm_number='" + loLdcommon.gcFirmnumber + "' ";
                lcCmdtext = lcCmdtext + "and nvl(t.status,'A')='A' ";
                lcCmdtext = lcCmdtext + "and t.product_code=" + tnProductcode + " ";
                lcCmdtext = lcCmdtext + "and t.issue_date<=to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') ";
                lcCmdtext = lcCmdtext + "and t.maturity_date>to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') ";
                lcCmdtext = lcCmdtext + "and nvl(t.lien_flag,'N')='Y' ";
                lcCmdtext = lcCmdtext + "order by t.maturity_date";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCmdtext, loLdcommon.gcConn);
                inRowaffect = loLdcommon.moDataadapter.Fill(tblFdrcollatexport);

                string lcLine;
                string lcStatus;

                // tcOperation picks the output: "LD" writes one COLLATEX file; any other value
                // writes the COLLATEC trade file, its per-ISIN summary and the lender finance
                // file.
                if (tcOperation.Trim() == "LD")
                {
                    // The name takes its date from the clock as ddMMyyyy, not from
                    // tdTransactiondate, so two runs on one clock day with the same folder write
                    // to the same path.
                    string lcActionpath = lcFilepath + "COLLATEX" + DateTime.Now.ToString("ddMMyyyy") + "_DETAILS";
                    // lnTotalcount counts lenders, trades, the header and collateral rows, and
                    // grows by one for the B5 line; lnProcesscount starts at 1 for the header and
                    // rises per line written. With 2 lenders, 3 trades and 4 collateral rows in
                    // the new format both reach 11.
                    long lnTotalcount = ldLdtemp.Rows.Count + ldTable.Rows.Count + 1 + ldCollatdata.Rows.Count;
                    long lnProcesscount = 1;

                    // Records this report's path as an extra row of the returned table.
                    DataRow loLddatarow = ldTempdata.NewRow();
                    loLddatarow["actionreport_path"] = lcActionpath;
                    ldTempdata.Rows.Add(loLddatarow);

                    // new StreamWriter(path) creates the file or overwrites an existing one.
                    loFile = new StreamWriter(lcActionpath);
                    int lnLendercount = ldLdtemp.Rows.Count;
                    int lnTradecount = ldTable.Rows.Count;

                    // Header line H: Entity_code from the first exchange-parameter row (an empty
                    // table throws here), the transaction date as ddMMyyyy, fixed 000 and 0000,
                    // lender count, trade count and the double collateral total.
                    loFile.WriteLine("H," + Convert.ToString(ldAlderia.Rows[0]["Entity_code"]).Trim() + "," + tdTransactiondate.ToString("ddMMyyyy") + ",000,0000," + lnLendercount.ToString() + "," + lnTradecount.ToString() + "," + lnTotalCollateralValue.ToString());

                    Int32 loRow;
                    //Finance
                    for (loRow = 0; loRow <= ldLdtemp.Rows.Count - 1; loRow++)
                    {
                        // Carriage returns are stripped so a value can't break the record onto a
                        // new line.
                        lcLine = Convert.ToString(ldLdtemp.Rows[loRow]["symbol"]).Trim().Replace(Constants.vbCr, "");
                        string lcType = Convert.ToString(ldLdtemp.Rows[loRow]["Symbol"]).Trim();
                        // B1 line per lender: symbol, a code mapped from the trimmed Symbol text
                        // (Debentures to 3, EQUITY to 1, FRN to 2, anything else written as is,
                        // matched case-sensitively) and current_trade_value.
                        loFile.WriteLine("B1," + lcLine + "," + (lcType == "Debentures" ? "3" : (lcType == "EQUITY" ? "1" : (lcType == "FRN" ? "2" : lcType))) + "," + Convert.ToString(ldLdtemp.Rows[loRow]["current_trade_value"]).Trim());
                        lnProcesscount++;
                    }

                    Int32 loRows;
                    //Trade Data
                    for (loRows = 0; loRows <= ldTable.Rows.Count - 1; loRows++)
                    {
                        lcLine = Convert.ToString(ldTable.Rows[loRows]["symbol"]).Trim().Replace(Constants.vbCr, "");
                        string lcCompcode = string.Empty;
                        string lcInstrid = string.Empty;
                        // An ISIN missing from the instrument table leaves Comp_code and Instrid
                        // empty, giving two adjacent commas instead of failing.
                        DataRow loFound = ldAlderia1.Rows.Find(new object[] { ldTable.Rows[loRows]["ISIN"] });
                        if (loFound != null)
                        {
                            lcCompcode = Convert.ToString(loFound["Comp_code"]);
                            lcInstrid = Convert.ToString(loFound["Instrid"]);
                        }
                        // B7 line per trade. The second field is scripno in the new format and
                        // Client_code otherwise. The ninth is the absolute sum of NA_percentage
                        // and PER_110, so -3.5 and 1.0 give 2.5; brokerage is written unsigned and
                        // loan interest rounded to two places, 12.3456 to 12.35. The new format
                        // appends ,N.
                        loFile.WriteLine("B7," + lcLine + "," +
                            (tnNewformat == 1 ? Convert.ToString(ldTable.Rows[loRows]["scripno"]) : Convert.ToString(ldTable.Rows[loRows]["Client_code"])) + "," +
                            lcCompcode + "," + lcInstrid + "," +
                            Convert.ToString(ldTable.Rows[loRows]["Quantity"]) + "," +
                            Convert.ToString(ldTable.Rows[loRows]["Bid_Price"]) + "," +
                            Convert.ToString(ldTable.Rows[loRows]["Tradeterm"]) + "," +
                            Convert.ToString(ldTable.Rows[loRows]["original_trade_value"]) + "," +
                            Convert.ToString(Math.Abs(Convert.ToDouble(ldTable.Rows[loRows]["NA_percentage"]) + Convert.ToDouble(ldTable.Rows[loRows]["PER_110"]))) + "," +
                            Convert.ToString(Math.Abs(Convert.ToDouble(ldTable.Rows[loRows]["Brokerage_amount"]))) + "," +
                            Convert.ToString(ldTable.Rows[loRows]["Collateral_Accrued_interest"]) + "," +
                            Convert.ToString(Math.Round(Convert.ToDouble(ldTable.Rows[loRows]["Loan_Accrued_Interest"]), 2)) +
                            (tnNewformat == 1 ? "," : "") +
                            (tnNewformat == 1 ? "N" : ""));
                        lnProcesscount++;
                    }

                    // Only the new format writes the B5 totals, the B6 collateral lines and the T
                    // trailer; otherwise the file ends after the B7 lines.
                    if (tnNewformat == 1)
                    {
                        double lnNominaltotal = 0;
                        Int32 lnCollrow;
                        for (lnCollrow = 0; lnCollrow <= ldCollatdata.Rows.Count - 1; lnCollrow++)
                        {
                            lnNominaltotal += Convert.ToDouble(ldCollatdata.Rows[lnCollrow]["Nominal_Amount"]);
                        }
                        // Rounding after summing keeps the total at two decimals despite double
                        // addition error, so 0.1 + 0.2 is written as 0.3.
                        lnNominaltotal = Math.Round(lnNominaltotal, 2);

                        double lnPrice = 0;
                        // Both lookups fall back to 0 when their table has no rows.
                        if (ldPricedata.Rows.Count != 0)
                        {
                            lnPrice = Convert.ToDouble(ldPricedata.Rows[0]["price"]);
                        }

                        double lnFdrvalue = 0;
                        if (ldFdrdata.Rows.Count != 0)
                        {
                            lnFdrvalue = Convert.ToDouble(ldFdrdata.Rows[0]["fdr_value"]);
                        }

                        // B5 line: the tday price sum, the lien fixed-deposit total and the
                        // rounded collateral nominal total.
                        loFile.WriteLine("B5," + Convert.ToString(lnPrice) + "," + Convert.ToString(lnFdrvalue) + "," + Convert.ToString(lnNominaltotal));
                        lnProcesscount++;
                        // The B5 line isn't part of the initial total, so it is added to both
                        // counters here.
                        lnTotalcount++;

                        for (lnCollrow = 0; lnCollrow <= ldCollatdata.Rows.Count - 1; lnCollrow++)
                        {
                            lcLine = Convert.ToString(ldCollatdata.Rows[lnCollrow]["symbol"]).Trim().Replace(Constants.vbCr, "");
                            string lcCompcode = string.Empty;
                            string lcInstrid = string.Empty;
                            DataRow loFound = ldAlderia1.Rows.Find(new object[] { ldCollatdata.Rows[lnCollrow]["ISIN"] });
                            if (loFound != null)
                            {
                                lcCompcode = Convert.ToString(loFound["Comp_code"]);
                                lcInstrid = Convert.ToString(loFound["Instrid"]);
                            }
                            // B6 line per collateral row: symbol, trimmed scrip number, Comp_code
                            // and Instrid (empty when the ISIN isn't found), bid_price,
                            // Nominal_Amount and the fixed text CASH.
                            loFile.WriteLine("B6," + lcLine + "," + Convert.ToString(ldCollatdata.Rows[lnCollrow]["scripno"]).Trim() + "," + lcCompcode + "," + lcInstrid + "," + Convert.ToString(ldCollatdata.Rows[lnCollrow]["bid_price"]) + "," + Convert.ToString(ldCollatdata.Rows[lnCollrow]["Nominal_Amount"]) + ",CASH");
                            lnProcesscount++;
                        }
                        // The T trailer is counted in neither lnTotalcount nor lnProcesscount.
                        loFile.WriteLine("T");
                    }
                    // Closing flushes the writer first, so the FileInfo length and write time
                    // passed to setUserImportFilesstat describe the finished file.
                    loFile.Close();
                    lcStatus = loLdcommon.setUserImportFilesstat(tdTransactiondate, "SebiMTF", lcActionpath, tcBuyExchangecode, " ", 0, lnTotalcount, lnProcesscount, new FileInfo(lcActionpath).Length, File.GetLastWriteTime(lcActionpath));
                }
                else
                {
                    // Here the date part is yyyyMMdd from the clock, and lnProcesscount starts at
                    // 0 because this file has no header line.
                    string lcActionpath = lcFilepath + "COLLATEC" + DateTime.Now.ToString("yyyyMMdd") + "_DETAILS";
                    long lnTotalcount = ldTable.Rows.Count + ldCollatdata.Rows.Count;
                    long lnProcesscount = 0;

                    DataRow loLddatarow = ldTempdata.NewRow();
                    loLddatarow["actionreport_path"] = lcActionpath;
                    ldTempdata.Rows.Add(loLddatarow);

                    loFile = new StreamWriter(lcActionpath);

                    Int32 loRows;
                    for (loRows = 0; loRows <= ldTable.Rows.Count - 1; loRows++)
                    {
                        lcLine = Convert.ToString(ldTable.Rows[loRows]["symbol"]).Trim().Replace(Constants.vbCr, "");
                        string lcBatchno = string.Empty;
                        DataRow loFound = ldAlderia1.Rows.Find(new object[] { ldTable.Rows[loRows]["ISIN"] });
                        if (loFound != null)
                        {
                            lcBatchno = Convert.ToString(loFound["Batch_number"]);
                        }
                        // W line per trade: entity, client, symbol, scrip number, W, Batch_number
                        // (empty if the ISIN is unknown), lending_date, collateral interest and
                        // (Bid_Price + original_trade_value + Brokerage_amount) / 100000 at two
                        // decimals; 200000, 300000 and 50000 give 5.50.
                        loFile.WriteLine(Convert.ToString(ldAlderia.Rows[0]["Entity_code"]).Trim() + "," +
                            Convert.ToString(ldTable.Rows[loRows]["Client_code"]).Trim() + "," +
                            lcLine + "," +
                            Convert.ToString(ldTable.Rows[loRows]["scripno"]).Trim() + ",W," +
                            lcBatchno + "," +
                            Convert.ToString(ldTable.Rows[loRows]["lending_date"]) + "," +
                            Convert.ToString(ldTable.Rows[loRows]["Collateral_Accrued_interest"]) + "," +
                            String.Format("{0:0.00}", (Convert.ToDouble(ldTable.Rows[loRows]["Bid_Price"]) + Convert.ToDouble(ldTable.Rows[loRows]["original_trade_value"]) + Convert.ToDouble(ldTable.Rows[loRows]["Brokerage_amount"])) / 100000));
                        lnProcesscount++;
                    }

                    Int32 lnCollrow;
                    for (lnCollrow = 0; lnCollrow <= ldCollatdata.Rows.Count - 1; lnCollrow++)
                    {
                        lcLine = Convert.ToString(ldCollatdata.Rows[lnCollrow]["symbol"]).Trim().Replace(Constants.vbCr, "");
                        string lcBatchno = string.Empty;
                        DataRow loFound = ldAlderia1.Rows.Find(new object[] { ldCollatdata.Rows[lnCollrow]["ISIN"] });
                        if (loFound != null)
                        {
                            lcBatchno = Convert.ToString(loFound["Batch_number"]);
                        }
                        // C line per collateral row with the same layout, but carrying bid_price
                        // and Nominal_Amount / 100000 unformatted, so 123450 is written as 1.2345.
                        loFile.WriteLine(Convert.ToString(ldAlderia.Rows[0]["Entity_code"]).Trim() + "," +
                            Convert.ToString(ldCollatdata.Rows[lnCollrow]["Client_code"]).Trim() + "," +
                            lcLine + "," +
                            Convert.ToString(ldCollatdata.Rows[lnCollrow]["scripno"]).Trim() + ",C," +
                            lcBatchno + "," +
                            Convert.ToString(ldCollatdata.Rows[lnCollrow]["lending_date"]) + "," +
                            Convert.ToString(ldCollatdata.Rows[lnCollrow]["bid_price"]) + "," +
                            Convert.ToString(Convert.ToDouble(ldCollatdata.Rows[lnCollrow]["Nominal_Amount"]) / 100000));
                        lnProcesscount++;
                    }
                    loFile.Close();
                    lcStatus = loLdcommon.setUserImportFilesstat(tdTransactiondate, "SebiMTF", lcActionpath, tcBuyExchangecode, " ", 0, lnTotalcount, lnProcesscount, new FileInfo(lcActionpath).Length, File.GetLastWriteTime(lcActionpath));

                    //  **   summary per isin
                    lcActionpath = lcFilepath + "COLLATEC_ISIN" + DateTime.Now.ToString("yyyyMMdd") + "_DETAILS";
                    loLddatarow = ldTempdata.NewRow();
                    loLddatarow["actionreport_path"] = lcActionpath;
                    ldTempdata.Rows.Add(loLddatarow);

                    // DefaultView.ToTable replaces ldTable with a copy sorted by ISIN, so rows of
                    // one ISIN sit next to each other for the grouping loop below.
                    ldTable.DefaultView.Sort = "ISIN";
                    ldTable = ldTable.DefaultView.ToTable();
                    lnTotalcount = ldTable.Rows.Count;
                    loFile = new StreamWriter(lcActionpath);

                    Int32 lnIsinrow = 0;
                    // The inner loop sums one ISIN's rows and stops on the first row of the next
                    // ISIN; the decrement and the closing increment cancel, leaving lnIsinrow on
                    // that row. For ISINs X, X, Y: group X covers rows 0 and 1, the inner loop
                    // stops at 2, and the next pass starts at row 2.
                    while (lnIsinrow <= ldTable.Rows.Count - 1)
                    {
                        lcLine = Convert.ToString(ldTable.Rows[lnIsinrow]["symbol"]).Trim().Replace(Constants.vbCr, "");
                        string lcBatchno = string.Empty;
                        DataRow loFound = ldAlderia1.Rows.Find(new object[] { ldTable.Rows[lnIsinrow]["ISIN"] });
                        if (loFound != null)
                        {
                            lcBatchno = Convert.ToString(loFound["Batch_number"]);
                        }

                        string lcCurrentisin = Convert.ToString(ldTable.Rows[lnIsinrow]["ISIN"]);
                        double lnBidtotal = 0;
                        double lnTradetotal = 0;
                        double lnBrokeragetotal = 0;
                        while (lnIsinrow <= ldTable.Rows.Count - 1 && lcCurrentisin == Convert.ToString(ldTable.Rows[lnIsinrow]["ISIN"]))
                        {
                            lnBidtotal += Convert.ToDouble(ldTable.Rows[lnIsinrow]["Bid_Price"]);
                            lnTradetotal += Convert.ToDouble(ldTable.Rows[lnIsinrow]["original_trade_value"]);
                            lnBrokeragetotal += Convert.ToDouble(ldTable.Rows[lnIsinrow]["Brokerage_amount"]);
                            lnIsinrow++;
                        }
                        lnIsinrow--;

                        // One line per ISIN: transaction date as dd-MMM-yyyy, entity,
                        // Batch_number, bid total, trade total, absolute brokerage total and the
                        // signed sum, each divided by 100000. Totals 100000, 200000 and -10000
                        // give 1, 2, 0.1 and 2.9.
                        loFile.WriteLine(tdTransactiondate.ToString("dd-MMM-yyyy") + "," +
                            Convert.ToString(ldAlderia.Rows[0]["Entity_code"]).Trim() + "," +
                            lcBatchno + "," +
                            Convert.ToString(lnBidtotal / 100000) + "," +
                            Convert.ToString(lnTradetotal / 100000) + "," +
                            Convert.ToString(Convert.ToDouble(Math.Abs(lnBrokeragetotal)) / 100000) + "," +
                            Convert.ToString((lnBidtotal + lnTradetotal + lnBrokeragetotal) / 100000));
                        // lnProcesscount isn't reset between the COLLATEC files, so each later
                        // stat call gets the running count of lines written so far in this run.
                        lnProcesscount++;
                        lnIsinrow++;
                    }
                    loFile.Close();
                    lcStatus = loLdcommon.setUserImportFilesstat(tdTransactiondate, "SebiMTF", lcActionpath, tcBuyExchangecode, " ", 0, lnTotalcount, lnProcesscount, new FileInfo(lcActionpath).Length, File.GetLastWriteTime(lcActionpath));

                    //  **   lender finance values
                    lcActionpath = lcFilepath + "COLLATEC_FIN" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    loLddatarow = ldTempdata.NewRow();
                    loLddatarow["actionreport_path"] = lcActionpath;
                    ldTempdata.Rows.Add(loLddatarow);

                    lnTotalcount = ldTable.Rows.Count;
                    loFile = new StreamWriter(lcActionpath);

                    Int32 loRow;
                    for (loRow = 0; loRow <= ldLdtemp.Rows.Count - 1; loRow++)
                    {
                        lcLine = Convert.ToString(ldLdtemp.Rows[loRow]["symbol"]).Trim().Replace(Constants.vbCr, "");
                        // One line per lender: transaction date, entity, symbol and
                        // current_trade_value divided by 100000, so 250000 becomes 2.5.
                        loFile.WriteLine(tdTransactiondate.ToString("dd-MMM-yyyy") + "," +
                            Convert.ToString(ldAlderia.Rows[0]["Entity_code"]).Trim() + "," +
                            lcLine + "," +
                            Convert.ToString(Convert.ToDouble(ldLdtemp.Rows[loRow]["current_trade_value"]) / 100000).Trim());
                        lnProcesscount++;
                    }
                    loFile.Close();
                    lcStatus = loLdcommon.setUserImportFilesstat(tdTransactiondate, "SebiMTF", lcActionpath, tcBuyExchangecode, " ", 0, lnTotalcount, lnProcesscount, new FileInfo(lcActionpath).Length, File.GetLastWriteTime(lcActionpath));
                }

                // On success the shared connection is closed before returning, as on the failure
                // paths.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The collateral rows go out through tblCollatexport only here, so an early return
                // leaves the empty table set at the start.
                tblCollatexport = ldCollatdata;
                return ldTempdata;
            }
            catch (Exception exc1)
            {
                // Takes the text after the first ":line " marker in the stack trace as the line
                // number; it stays 0 when the trace carries no line information.
                var lnLineno = 0;
                if (Regex.IsMatch(exc1.StackTrace, @":line"))
                {
                    if (Conversion.Val(Regex.Match(exc1.StackTrace, @":line").Index) > 0)
                    {
                        lnLineno = Convert.ToInt32(exc1.StackTrace.Substring(exc1.StackTrace.IndexOf(@":line", 0) + 6));

                    }

                }
                // The method name from reflection fills the File name field of the message.
                loLdcommon.gcErrormessage = "Error in " + exc1.Message + Environment.NewLine + @"File name : " + MethodBase.GetCurrentMethod().Name + @". Line No : " + lnLineno;
                // Closing the open report file releases its handle before the error is logged.
                if (loFile != null)
                {
                    loFile.Close();
                }

                // Rollback is attempted only when a transaction was begun and it still reports a
                // connection; a failure before BeginTransaction skips it.
                if (objOracletranaction != null && objOracletranaction.Connection != null)
                {
                    objOracletranaction.Rollback();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Logs the method name, stack trace, composed message, firm, user id joined with
                // login IP address, and lcCmdtext, the last SQL built.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, exc1.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcCmdtext);

                // Null tells the caller to read gcErrormessage for the reason.
                return null;
            }
        }
    }
}
