/*
 * Writes a batch of per-client rows for one trade context (exchange, group, tnvallan, scrip,
 * buy/sell, tdSaudadate) to Oracle inside a single transaction. The caller passes one array per
 * column, all indexed by row. tbCashsegment picks a cash path or a derivatives path, which differ
 * in statement text and in the strike price and option type that only the derivatives insert
 * binds. On either path, when tcOperation and tcSaudatype match set values, transaction numbers
 * already stored for tcOldClientid and tnOldInstmrk are read first and several statements run on
 * them before the new rows are array-inserted. The cash path then runs two statements over the
 * distinct client codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace DAL
{
    public partial class dalInstitutionalsummary : DalDispose
    {
        /// <summary>
        /// Every array argument is a column of the same batch, so row r is tcclientcode[r],
        /// tnQuantity[r], tnTransaction[r] and so on. tcclientcode.Count() sets how many rows each
        /// insert writes, so every array bound beside it must hold at least that many entries. The
        /// scalar arguments are spliced into the statement text rather than bound. The method
        /// returns the success text from WStrings when the transaction commits, or the
        /// OracleException message when it rolls back. Any other exception is rethrown after
        /// rollback and close.
        /// </summary>
        public string ExecutenonQuery(string[] tcclientcode, string[] tcClientname, string[] tcordernumber, string[] tcorderdate, int[] tnQuantity, long[] tnTransaction, long[] tnSubTransaction, double[] tnMarket, double[] tnNetrate, string[] tcSpecialind, string[] tcBranch, string[] tcTerminalid, int[] tninstmark, double[] tnBroncont, string[] tcTradenumber, string[] tcTradedatetime, string tcExchcode, string tcgroupcode, int tnvallan, System.DateTime tdSaudadate, string tcScripcode, string tcScripname, string tcBuysell, string tcSaudatype, string tcOperation, int[] tnProduct, int tnSubProduct, string tcOldClientid, int[] tnInstlot, string[] tcCtclordernumber, string[] tcELTALIOTerminalid, int tnBlockdeal, double[] tnStrikeprice, string[] tcOptiontype, bool tbCashsegment, int tnAllturnbrokY, List<OrderTradeDet> mCashrest, int tnOldInstmrk, bool tbRunTurnoverBrokerage, bool tbTurnAutoreinitialize, string tcClearexchcode, string tcClearbooktypecode, string tcClearbooktype, int tnClearvallan, int tnClearingmethod)
        {
            // Holds the returned status. Only the commit path and the OracleException catch set
            // it, and the general catch rethrows instead of returning.
            string busyDesc = string.Empty;
            // The comparison is ordinal and case-sensitive. Only an exact match is swapped for the
            // second text. Every later test of tcSaudatype and every statement that splices it
            // sees the swapped value.
            if (tcSaudatype == WStrings.Get(1417011))
            {
                tcSaudatype = WStrings.Get(86781);
            }
            // The connection string is built by DBHelper from this object's CurrUserObj, so each
            // call opens its own connection under the current user's settings.
            string myConnection = string.Empty;
            myConnection = DBHelper.GetMyconn(this.CurrUserObj);
            // Open runs before the try block. An error while opening leaves the method straight
            // away, and neither catch below runs.
            OracleConnection dbConn = new OracleConnection(myConnection);
            dbConn.Open();
            // Stays null until BeginTransaction succeeds. For that reason the general catch calls
            // Rollback with ?. while the commit path does not.
            OracleTransaction mTrans = null;
            try
            {
                // One text buffer is reassigned for every statement, so each block must start from
                // a fresh value and not from leftover text.
                string ccomand = string.Empty;
                // These parameters are created once and reused by many statements. Before each
                // ExecuteNonQuery the code clears command.Parameters, sets Value on the ones it
                // needs and adds them again. The size given here applies to each element when a
                // whole array is bound.
                OracleParameter oPCClientcode = new OracleParameter(WStrings.Get(1417016), OracleDbType.Char, 25, ParameterDirection.Input);
                OracleParameter oPCQty = new OracleParameter(WStrings.Get(1417035), OracleDbType.NChar, 13, ParameterDirection.Input);
                OracleParameter oPCTransaction = new OracleParameter(WStrings.Get(514187), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter oPCOrgtransaction = new OracleParameter(WStrings.Get(1417048), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter oPCSubtransaction = new OracleParameter(WStrings.Get(514216), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter oPCMarket = new OracleParameter(WStrings.Get(1417083), OracleDbType.Double, 12, ParameterDirection.Input);
                OracleParameter oPCNetrate = new OracleParameter(WStrings.Get(1417102), OracleDbType.Double, 12, ParameterDirection.Input);
                OracleParameter oPCSpecialind = new OracleParameter(WStrings.Get(1417123), OracleDbType.Char, 3, ParameterDirection.Input);
                OracleParameter oPCTerminalid = new OracleParameter(WStrings.Get(1417150), OracleDbType.Char, 16, ParameterDirection.Input);
                OracleParameter oPCBranch = new OracleParameter(WStrings.Get(1417177), OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter oPCBroncont = new OracleParameter(WStrings.Get(1417196), OracleDbType.Double, 12, ParameterDirection.Input);
                OracleParameter oPCInstmark = new OracleParameter(WStrings.Get(1417219), OracleDbType.NChar, 2, ParameterDirection.Input);
                OracleParameter oPCTranlist = new OracleParameter(WStrings.Get(1417242), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter oPCSubtranlist = new OracleParameter(WStrings.Get(1417263), OracleDbType.NChar, 10, ParameterDirection.Input);
                // These three carry no size, so the provider takes the length from the values
                // bound at run time.
                OracleParameter oPCOrdernumber = new OracleParameter(WStrings.Get(1417315), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oPCTradenumber = new OracleParameter(WStrings.Get(1372595), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oPCProduct = new OracleParameter(WStrings.Get(514372), OracleDbType.Double, ParameterDirection.Input);
                // Collects the numbers read back by the lookup query. Its count controls the
                // per-number loop and the ArrayBindCount of the three statements that follow it.
                List<long> llTransactionchk = new List<long>();
                List<long> llSubTransactionchk = new List<long>();
                List<string> lcExchcodechk = new List<string>();
                List<string> lcGroupCodechk = new List<string>();
                List<string> lcScripCodechk = new List<string>();
                List<int> lnVallanchk = new List<int>();
                // Receives each client code the first time it appears in the batch, so it becomes
                // a list of distinct clients for the first follow-up statement.
                List<string> lcClientordtchk = new List<string>();
                List<string> lclookupchk = new List<string>();
                // A seen-set of joined keys, checked with IndexOf. IndexOf scans the list, so n
                // rows cost up to n(n-1)/2 string comparisons.
                List<string> lcClidordtran = new List<string>();
                // Same idea as lcClientordtchk but keyed on client, scrip and lookup together. It
                // feeds the second follow-up statement.
                List<string> lcclientordchk = new List<string>();
                List<string> lcscriplookupchk = new List<string>();
                List<string> lcclientscriporigchk = new List<string>();
                List<string> lcClidscripordtran = new List<string>();
                // The command is created before the transaction begins. ODP.NET runs every command
                // on dbConn inside the connection's open transaction, so every write below commits
                // or rolls back as one unit.
                OracleCommand command = dbConn.CreateCommand();
                mTrans = dbConn.BeginTransaction();
                // With BindByName on, parameters are matched to the placeholders by name, so the
                // order of the Add calls below does not matter.
                command.BindByName = true;
                command.CommandType = CommandType.Text;
                // Shared scratch table for both the lookup query and the per-number query. Each
                // use clears it and then fills it again.
                DataTable dttemp = new DataTable();
                //Cash

                if (tbCashsegment)
                {
                    // When tcgroupcode equals any one of three set codes, lclookup gets the first
                    // text, and any other group gets the second. The value is the same for the
                    // whole call, and it is spliced unescaped into the follow-up statements
                    // because it comes only from WStrings.
                    string lclookup = (tcgroupcode == WStrings.Get(1373532) || tcgroupcode == WStrings.Get(1373537) || tcgroupcode == WStrings.Get(1373542)) ? WStrings.Get(329649) : WStrings.Get(332724);
                    lcExchcodechk.Add(tcExchcode);
                    lcGroupCodechk.Add(tcgroupcode);
                    lcScripCodechk.Add(tcScripcode);
                    lnVallanchk.Add(tnvallan);

                    // Count() on an array gives its Length. An empty tcclientcode skips the loop
                    // and leaves both lists empty, so both follow-up statements are skipped.
                    // Example: clients A, B, A give lcClientordtchk = [A, B], because the second A
                    // builds a key that is already in lcClidordtran.
                    for (int i = 0; i <= tcclientcode.Count() - 1; i++)
                    {

                        // The key joins the client code and lclookup with a fixed separator.
                        // Because lclookup does not change during the call, this amounts to a test
                        // on the client code alone.
                        if (lcClidordtran.IndexOf(tcclientcode[i] + WStrings.Get(334269) + lclookup) < 0)
                        {
                            lcClidordtran.Add(tcclientcode[i] + WStrings.Get(334269) + lclookup);
                            lcClientordtchk.Add(tcclientcode[i]);
                            lclookupchk.Add(lclookup);
                        }
                        // Adds the scrip code to the key. tcScripcode is also fixed for the call,
                        // so lcclientordchk ends up with the same distinct clients in the same
                        // order as lcClientordtchk.
                        if (lcClidscripordtran.IndexOf(tcclientcode[i] + WStrings.Get(334269) + tcScripcode + WStrings.Get(334269) + lclookup) < 0)
                        {
                            lcClidscripordtran.Add(tcclientcode[i] + WStrings.Get(334269) + tcScripcode + WStrings.Get(334269) + lclookup);
                            lcclientordchk.Add(tcclientcode[i]);
                            lcscriplookupchk.Add(lclookup);
                            lcclientscriporigchk.Add(tcScripcode);
                        }
                    }

                    // With tnClearingmethod 0, the block needs both the tcOperation and the
                    // tcSaudatype match. With 1, the tcSaudatype match alone is enough. Examples:
                    // method 1 with a matching type enters whatever tcOperation is. Method 0 with
                    // a different operation goes to the else branch. Method 2 always goes to the
                    // else branch and there takes the non-zero insert.
                    if ((tnClearingmethod == 0 && (tcOperation == WStrings.Get(1362309) && tcSaudatype == WStrings.Get(332724))) ||
                           (tnClearingmethod == 1 && tcSaudatype == WStrings.Get(332724)))
                    {
                        // Clear removes rows but keeps columns. A fill into the same table then
                        // adds its rows under the columns that are already there.
                        dttemp.Clear();
                        // The two variants use different fixed text pieces but splice the same
                        // values in the same order: firm number, exchange, group, tnvallan, scrip,
                        // old client, old inst mark, buy/sell.
                        if (tnClearingmethod == 0)
                        {
                            ccomand = WStrings.Get(1417495);
                            // Replace doubles each single quote, so the value stays inside a SQL
                            // string literal. A null tcExchcode throws NullReferenceException
                            // here, and the general catch turns that into a rollback and rethrow.
                            ccomand = ccomand + WStrings.Get(1417633) + CommFields.gcFirmnumber + WStrings.Get(1417724) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1417769) + tcgroupcode.Replace("'", "''") + WStrings.Get(1390464) + tnvallan.ToString() + WStrings.Get(291954);
                            // Appending "" turns a null tcOldClientid into an empty string before
                            // Replace, so a missing old client id splices empty text instead of
                            // throwing.
                            ccomand = ccomand + WStrings.Get(1417818) + tcScripcode.Replace("'", "''") + WStrings.Get(1417871) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1417916) + tnOldInstmrk.ToString() + WStrings.Get(1417991);
                            ccomand = ccomand + WStrings.Get(1418040) + tcBuysell.Replace("'", "''") + WStrings.Get(15714);
                        }
                        else
                        {
                            ccomand = WStrings.Get(1417495);
                            ccomand = ccomand + WStrings.Get(1417633) + CommFields.gcFirmnumber + WStrings.Get(1418091) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1418148) + tcgroupcode.Replace("'", "''") + WStrings.Get(1418221) + tnvallan.ToString() + WStrings.Get(291954);
                            ccomand = ccomand + WStrings.Get(1417818) + tcScripcode.Replace("'", "''") + WStrings.Get(1417871) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1417916) + tnOldInstmrk.ToString() + WStrings.Get(1417991);
                            ccomand = ccomand + WStrings.Get(1418040) + tcBuysell.Replace("'", "''") + WStrings.Get(15714);
                        }

                        // Fill runs the query on dbConn, so it sees this transaction's state. The
                        // adapter is stored in CommFields.moDataadapter, which replaces whatever
                        // adapter that field held.
                        CommFields.moDataadapter = new OracleDataAdapter(ccomand, dbConn);
                        CommFields.moDataadapter.Fill(dttemp);
                        if (dttemp.Rows.Count > 0)
                        {
                            // Each row gives one number from a single named column. A database
                            // null there makes Convert.ToInt64 throw InvalidCastException, which
                            // the general catch handles.
                            for (int j = 0; j <= dttemp.Rows.Count - 1; j++)
                            {
                                llTransactionchk.Add(Convert.ToInt64(dttemp.Rows[j][WStrings.Get(1373109)]));
                            }
                        }

                        // When the lookup finds nothing, the per-number statements and the three
                        // array statements are all skipped and only the insert runs.
                        if (llTransactionchk.Count > 0)
                        {
                            // Runs three statements per found number. ArrayBindCount is still at
                            // its default here, so each ExecuteNonQuery runs once with the scalar
                            // values bound.
                            for (int i = 0; i <= llTransactionchk.Count() - 1; i++)
                            {
                                // This query takes no values from the call and runs again on every
                                // pass. Two columns of its first row are spliced into the next
                                // statements. An empty result makes Rows[0] throw
                                // IndexOutOfRangeException.
                                dttemp.Clear();
                                ccomand = WStrings.Get(1418272);
                                CommFields.moDataadapter = new OracleDataAdapter(ccomand, dbConn);
                                CommFields.moDataadapter.Fill(dttemp);
                                ccomand = WStrings.Get(1418478);
                                ccomand += WStrings.Get(1418529);
                                ccomand += WStrings.Get(1418677);
                                ccomand += WStrings.Get(1418841);
                                ccomand += WStrings.Get(1418987);
                                ccomand += WStrings.Get(1419209);
                                // A database null comes back as DBNull, whose ToString is empty,
                                // so an empty piece is spliced. The ?. guards only against a null
                                // reference.
                                ccomand = ccomand + WStrings.Get(1419294) + dttemp.Rows[0][WStrings.Get(1419349)]?.ToString() + WStrings.Get(1419360) + dttemp.Rows[0][WStrings.Get(1419399)]?.ToString() + WStrings.Get(1419416);
                                ccomand += WStrings.Get(1419515);
                                ccomand += WStrings.Get(1418841);
                                ccomand += WStrings.Get(1419689);
                                ccomand += WStrings.Get(1419911);
                                ccomand += WStrings.Get(1420045);
                                // Clearing first stops the parameters of the previous statement
                                // from being bound into this one.
                                command.CommandText = ccomand;
                                command.Parameters.Clear();
                                // Logs the count of found numbers and the lengths of tninstmark
                                // and tnNetrate, joined by a separator, before they are indexed
                                // together.
                                bllBase.FileWrite(WStrings.Get(1420112), llTransactionchk.Count.ToString() + WStrings.Get(389941) + tninstmark.Length.ToString() + WStrings.Get(389941) + tnNetrate.Length.ToString());
                                // Index i comes from the found-number list but also indexes
                                // tninstmark and tnNetrate. Both arrays need more than i entries,
                                // or an IndexOutOfRangeException goes to the general catch.
                                // tnNetrate[i] is bound under two names.
                                command.Parameters.Add(WStrings.Get(1417242), llTransactionchk[i]);
                                command.Parameters.Add(WStrings.Get(1417219), tninstmark[i]);
                                command.Parameters.Add(WStrings.Get(1417083), tnNetrate[i]);
                                command.Parameters.Add(WStrings.Get(1420129), tnNetrate[i]);
                                // The affected-row count that ExecuteNonQuery returns is not used.
                                // Only an exception changes the flow.
                                command.ExecuteNonQuery();

                                // Only the first spliced column of the per-number row goes into
                                // this statement, and the found number is its only bound value.
                                ccomand = WStrings.Get(1396130);
                                ccomand += WStrings.Get(1381336);
                                ccomand += WStrings.Get(1420154);
                                ccomand = ccomand + WStrings.Get(1420312) + dttemp.Rows[0][WStrings.Get(1419349)]?.ToString() + WStrings.Get(1420353);
                                ccomand += WStrings.Get(1420458);
                                ccomand += WStrings.Get(1420656);
                                command.CommandText = ccomand;
                                command.Parameters.Clear();
                                command.Parameters.Add(WStrings.Get(1417242), llTransactionchk[i]);
                                command.ExecuteNonQuery();

                                // Uses the same four bound values as the first per-number
                                // statement but different text, including both spliced columns.
                                ccomand = WStrings.Get(1392568);
                                ccomand += WStrings.Get(1420725);
                                ccomand += WStrings.Get(1420923);
                                ccomand += WStrings.Get(1419209);
                                ccomand = ccomand + WStrings.Get(1421223) + dttemp.Rows[0][WStrings.Get(1419349)]?.ToString() + WStrings.Get(1419360) + dttemp.Rows[0][WStrings.Get(1419399)]?.ToString() + WStrings.Get(1421264);
                                ccomand += WStrings.Get(1421339);
                                ccomand += WStrings.Get(1421609);
                                ccomand += WStrings.Get(1421783);
                                ccomand += WStrings.Get(1421890);
                                command.CommandText = ccomand;
                                command.Parameters.Clear();
                                command.Parameters.Add(WStrings.Get(1417242), llTransactionchk[i]);
                                command.Parameters.Add(WStrings.Get(1417219), tninstmark[i]);
                                command.Parameters.Add(WStrings.Get(1417083), tnNetrate[i]);
                                command.Parameters.Add(WStrings.Get(1420129), tnNetrate[i]);
                                command.ExecuteNonQuery();
                            }
                            // After the loop, three statements run once each over the whole list
                            // of found numbers by array binding. Method 0 and other methods choose
                            // different fixed text pieces.
                            if (tnClearingmethod == 0)
                            {
                                ccomand = WStrings.Get(1421973);
                                ccomand = ccomand + WStrings.Get(1422028) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422083) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422134) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422181) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1422228);
                                ccomand = ccomand + WStrings.Get(1422305) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            }
                            else
                            {
                                ccomand = WStrings.Get(1421973);
                                ccomand = ccomand + WStrings.Get(1422028) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422356) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422419) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422490) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1422228);
                                ccomand = ccomand + WStrings.Get(1422305) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            }
                            command.CommandText = ccomand;
                            command.BindByName = true;
                            // ArrayBindCount makes the provider run the statement once per element
                            // of the bound arrays. Convert.ToInt16 throws OverflowException once
                            // the list passes 32767 numbers.
                            command.ArrayBindCount = Convert.ToInt16(llTransactionchk.Count());
                            command.Parameters.Clear();
                            // Binds the whole found-number list as one array under the list
                            // parameter's name.
                            oPCTranlist.Value = llTransactionchk.ToArray();
                            command.Parameters.Add(oPCTranlist);
                            command.ExecuteNonQuery();

                            if (tnClearingmethod == 0)
                            {
                                ccomand = WStrings.Get(1422549);
                                ccomand = ccomand + WStrings.Get(1422612) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422671) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422726) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422777) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1422828);
                                ccomand += WStrings.Get(1422909);
                            }
                            else
                            {
                                ccomand = WStrings.Get(1422549);
                                ccomand = ccomand + WStrings.Get(1422612) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1422988) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423055) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423130) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1422828);
                                ccomand += WStrings.Get(1422909);
                            }
                            // Second array statement. ArrayBindCount is set again because the same
                            // command object carries its earlier setting forward.
                            command.CommandText = ccomand;
                            command.ArrayBindCount = Convert.ToInt16(llTransactionchk.Count());
                            command.Parameters.Clear();
                            oPCTranlist.Value = llTransactionchk.ToArray();
                            oPCSubtranlist.Value = llSubTransactionchk.ToArray();
                            command.Parameters.Add(oPCTranlist);
                            command.Parameters.Add(oPCSubtranlist);
                            command.ExecuteNonQuery();

                            if (tnClearingmethod == 0)
                            {
                                ccomand = WStrings.Get(1423193);
                                ccomand = ccomand + WStrings.Get(1423296) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423375) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423458) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423541) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1423632);
                            }
                            else
                            {
                                ccomand = WStrings.Get(1423193);
                                ccomand = ccomand + WStrings.Get(1423296) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423739) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423824) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1423917) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1423632);
                            }
                            // Third array statement over the same found numbers.
                            command.CommandText = ccomand;
                            command.ArrayBindCount = Convert.ToInt16(llTransactionchk.Count());
                            command.Parameters.Clear();
                            oPCTransaction.Value = llTransactionchk.ToArray();
                            command.Parameters.Add(oPCTranlist);
                            command.ExecuteNonQuery();
                        }
                        // Builds the cash insert for the batch. Method 0 splices exchange, group
                        // and tnvallan as scalar values. The other variant adds extra fixed pieces
                        // with the firm number and splices fewer context values.
                        if (tnClearingmethod == 0)
                        {
                            ccomand = WStrings.Get(1423998);
                            ccomand = ccomand + WStrings.Get(1424047) + CommFields.gcFirmnumber + WStrings.Get(1424221);
                            ccomand += WStrings.Get(1424302);
                            ccomand += WStrings.Get(1424612);
                            ccomand += WStrings.Get(1424822);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1425116);
                            ccomand += WStrings.Get(1425195);
                            ccomand += WStrings.Get(1425268);
                            ccomand += WStrings.Get(1425377);
                            ccomand += WStrings.Get(1425452);
                            ccomand += WStrings.Get(1425535);
                            ccomand += WStrings.Get(1425630);
                            ccomand += WStrings.Get(1425739);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1426082);
                            ccomand += WStrings.Get(1426352);
                            // Every context value here is spliced as text and is the same for
                            // every row of the batch. Only the bound parameters change per row.
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(291570) + tcExchcode.Replace("'", "''") + WStrings.Get(488217) + tnvallan.ToString() + WStrings.Get(488030);
                            // tdSaudadate is formatted with a format string from WStrings. It is
                            // not bound as a date parameter, so the text must match what the
                            // statement expects.
                            ccomand = ccomand + WStrings.Get(520646) + tcgroupcode.Replace("'", "''") + WStrings.Get(1426523) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            // Appending "" turns a null tcSaudatype into empty text before its
                            // quotes are doubled.
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1426661);
                            // Values for the clearing side are spliced here as well.
                            // tcClearexchcode and tcClearbooktypecode must not be null, or Replace
                            // throws.
                            ccomand = ccomand + WStrings.Get(1426776) + tnSubProduct.ToString() + WStrings.Get(489110) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(95167);
                        }
                        else
                        {
                            // Variant for methods other than 0. It adds the firm number a second
                            // time and drops the exchange, group and tnvallan values from the
                            // selection.
                            ccomand = WStrings.Get(1423998);
                            ccomand = ccomand + WStrings.Get(1424047) + CommFields.gcFirmnumber + WStrings.Get(1424221);
                            ccomand += WStrings.Get(1424302);
                            ccomand += WStrings.Get(1426889);
                            ccomand = ccomand + WStrings.Get(1427225) + CommFields.gcFirmnumber + WStrings.Get(15714);
                            ccomand += WStrings.Get(1427497);
                            ccomand += WStrings.Get(1424822);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1425116);
                            ccomand += WStrings.Get(1425195);
                            ccomand += WStrings.Get(1425268);
                            ccomand += WStrings.Get(1425377);
                            ccomand += WStrings.Get(1425452);
                            ccomand += WStrings.Get(1425535);
                            ccomand += WStrings.Get(1425630);
                            ccomand += WStrings.Get(1425739);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1426082);
                            ccomand += WStrings.Get(1426352);
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(1427839);
                            ccomand = ccomand + WStrings.Get(1427922) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1426661);
                            ccomand = ccomand + WStrings.Get(1426776) + tnSubProduct.ToString() + WStrings.Get(489110) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(95167);
                        }
                        command.CommandText = ccomand;
                        // ArrayBindCount equals the number of client codes, so the insert runs
                        // once per batch row. Every array bound below must hold at least that many
                        // entries.
                        command.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                        command.Parameters.Clear();
                        // Each Value gets a whole caller array. Element r of every array goes into
                        // the same inserted row.
                        oPCTransaction.Value = tnTransaction;
                        oPCSubtransaction.Value = tnSubTransaction;
                        oPCClientcode.Value = tcclientcode;
                        oPCQty.Value = tnQuantity;
                        oPCInstmark.Value = tninstmark;
                        oPCMarket.Value = tnMarket;
                        oPCNetrate.Value = tnNetrate;
                        oPCBroncont.Value = tnBroncont;
                        oPCSpecialind.Value = tcSpecialind;
                        oPCTerminalid.Value = tcTerminalid;
                        oPCBranch.Value = tcBranch;
                        oPCProduct.Value = tnProduct;
                        oPCOrdernumber.Value = tcordernumber;
                        oPCTradenumber.Value = tcTradenumber;
                        // tnTransaction is bound a second time under the original-transaction
                        // name, so both placeholders get the same number in each row.
                        oPCOrgtransaction.Value = tnTransaction;
                        command.Parameters.Add(oPCTransaction);
                        command.Parameters.Add(oPCSubtransaction);
                        command.Parameters.Add(oPCClientcode);
                        command.Parameters.Add(oPCQty);
                        command.Parameters.Add(oPCInstmark);
                        command.Parameters.Add(oPCMarket);
                        command.Parameters.Add(oPCNetrate);
                        command.Parameters.Add(oPCBroncont);
                        command.Parameters.Add(oPCSpecialind);
                        command.Parameters.Add(oPCTerminalid);
                        command.Parameters.Add(oPCBranch);
                        command.Parameters.Add(oPCProduct);
                        // In this branch both clearing methods bind order number, trade number and
                        // original transaction, which makes 15 parameters in all.
                        command.Parameters.Add(oPCOrdernumber);
                        command.Parameters.Add(oPCTradenumber);
                        command.Parameters.Add(oPCOrgtransaction);
                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        // Runs when the lookup conditions above are not met, so there is no lookup
                        // and no per-number work, only the insert. Method 0 binds 12 parameters,
                        // without order number, trade number or original transaction.
                        if (tnClearingmethod == 0)
                        {
                            ccomand = WStrings.Get(1423998);
                            ccomand = ccomand + WStrings.Get(1424047) + CommFields.gcFirmnumber + WStrings.Get(1424221);
                            ccomand += WStrings.Get(1424302);
                            // Differs from the matching-branch text in this piece and in a later
                            // one, while the rest of the statement is assembled the same way.
                            ccomand += WStrings.Get(1427991);
                            ccomand += WStrings.Get(1424822);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1425116);
                            ccomand += WStrings.Get(1425195);
                            ccomand += WStrings.Get(1425268);
                            ccomand += WStrings.Get(1425377);
                            ccomand += WStrings.Get(1425452);
                            ccomand += WStrings.Get(1425535);
                            ccomand += WStrings.Get(1425630);
                            ccomand += WStrings.Get(1428197);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1426082);
                            ccomand += WStrings.Get(1426352);
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(291570) + tcExchcode.Replace("'", "''") + WStrings.Get(488217) + tnvallan.ToString() + WStrings.Get(488030);
                            ccomand = ccomand + WStrings.Get(520646) + tcgroupcode.Replace("'", "''") + WStrings.Get(1426523) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1426661);
                            ccomand = ccomand + WStrings.Get(1428296) + tnSubProduct.ToString() + WStrings.Get(489110) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(95167);
                            command.CommandText = ccomand;
                            command.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                            command.Parameters.Clear();
                            oPCTransaction.Value = tnTransaction;
                            oPCSubtransaction.Value = tnSubTransaction;
                            oPCClientcode.Value = tcclientcode;
                            oPCQty.Value = tnQuantity;
                            oPCInstmark.Value = tninstmark;
                            oPCMarket.Value = tnMarket;
                            oPCNetrate.Value = tnNetrate;
                            oPCBroncont.Value = tnBroncont;
                            oPCSpecialind.Value = tcSpecialind;
                            oPCTerminalid.Value = tcTerminalid;
                            oPCBranch.Value = tcBranch;
                            oPCProduct.Value = tnProduct;
                            command.Parameters.Add(oPCTransaction);
                            command.Parameters.Add(oPCSubtransaction);
                            command.Parameters.Add(oPCClientcode);
                            command.Parameters.Add(oPCQty);
                            command.Parameters.Add(oPCInstmark);
                            command.Parameters.Add(oPCMarket);
                            command.Parameters.Add(oPCNetrate);
                            command.Parameters.Add(oPCBroncont);
                            command.Parameters.Add(oPCSpecialind);
                            command.Parameters.Add(oPCTerminalid);
                            command.Parameters.Add(oPCBranch);
                            command.Parameters.Add(oPCProduct);
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            // The non-zero variant of the plain insert. Like the matching branch,
                            // it also binds order number, trade number and original transaction,
                            // 15 parameters in all.
                            ccomand = WStrings.Get(1423998);
                            ccomand = ccomand + WStrings.Get(1424047) + CommFields.gcFirmnumber + WStrings.Get(1424221);
                            ccomand += WStrings.Get(1424302);
                            ccomand += WStrings.Get(1428407);
                            ccomand = ccomand + WStrings.Get(1427225) + CommFields.gcFirmnumber + WStrings.Get(15714);
                            ccomand += WStrings.Get(1428739);
                            ccomand += WStrings.Get(1424822);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1425116);
                            ccomand += WStrings.Get(1425195);
                            ccomand += WStrings.Get(1425268);
                            ccomand += WStrings.Get(1425377);
                            ccomand += WStrings.Get(1425452);
                            ccomand += WStrings.Get(1425535);
                            ccomand += WStrings.Get(1425630);
                            ccomand += WStrings.Get(1428197);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1426082);
                            ccomand += WStrings.Get(1426352);
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(1427839);
                            ccomand = ccomand + WStrings.Get(1427922) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1426661);
                            ccomand = ccomand + WStrings.Get(1428296) + tnSubProduct.ToString() + WStrings.Get(489110) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(95167);
                            command.CommandText = ccomand;
                            command.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                            command.Parameters.Clear();
                            oPCTransaction.Value = tnTransaction;
                            oPCSubtransaction.Value = tnSubTransaction;
                            oPCClientcode.Value = tcclientcode;
                            oPCQty.Value = tnQuantity;
                            oPCInstmark.Value = tninstmark;
                            oPCMarket.Value = tnMarket;
                            oPCNetrate.Value = tnNetrate;
                            oPCBroncont.Value = tnBroncont;
                            oPCSpecialind.Value = tcSpecialind;
                            oPCTerminalid.Value = tcTerminalid;
                            oPCBranch.Value = tcBranch;
                            oPCProduct.Value = tnProduct;
                            oPCOrdernumber.Value = tcordernumber;
                            oPCTradenumber.Value = tcTradenumber;
                            oPCOrgtransaction.Value = tnTransaction;
                            command.Parameters.Add(oPCTransaction);
                            command.Parameters.Add(oPCSubtransaction);
                            command.Parameters.Add(oPCClientcode);
                            command.Parameters.Add(oPCQty);
                            command.Parameters.Add(oPCInstmark);
                            command.Parameters.Add(oPCMarket);
                            command.Parameters.Add(oPCNetrate);
                            command.Parameters.Add(oPCBroncont);
                            command.Parameters.Add(oPCSpecialind);
                            command.Parameters.Add(oPCTerminalid);
                            command.Parameters.Add(oPCBranch);
                            command.Parameters.Add(oPCProduct);
                            command.Parameters.Add(oPCOrdernumber);
                            command.Parameters.Add(oPCTradenumber);
                            command.Parameters.Add(oPCOrgtransaction);
                            command.ExecuteNonQuery();
                        }
                    }

                    // Runs once per distinct client in the batch. The firm number and lclookup are
                    // spliced in and only the client code is bound. ArrayBindCount here is an int
                    // set from the list count.
                    if (lcClientordtchk.Count > 0)
                    {
                        ccomand = WStrings.Get(1401754);
                        ccomand = ccomand + WStrings.Get(1401813) + CommFields.gcFirmnumber + WStrings.Get(1429083) + lclookup + WStrings.Get(1429172);
                        ccomand += WStrings.Get(1402018);
                        ccomand += WStrings.Get(1402216);
                        ccomand += WStrings.Get(1402265);
                        ccomand += WStrings.Get(1402288);
                        ccomand += WStrings.Get(1402401);
                        ccomand += WStrings.Get(1402424);
                        command.CommandText = ccomand;
                        command.ArrayBindCount = lcClientordtchk.Count();
                        command.Parameters.Clear();
                        // Assigning the array replaces the Value left on oPCClientcode by the
                        // insert, so the insert's per-row client codes are not reused.
                        oPCClientcode.Value = lcClientordtchk.ToArray();
                        command.Parameters.Add(oPCClientcode);
                        command.ExecuteNonQuery();
                    }
                    // Same pattern as the previous statement, but the text also splices the
                    // quote-doubled scrip code, keyed on client and scrip.
                    if (lcclientordchk.Count > 0)
                    {
                        ccomand = WStrings.Get(1402539);
                        ccomand = ccomand + WStrings.Get(1402608) + CommFields.gcFirmnumber + WStrings.Get(1429083) + tcScripcode.Replace("'", "''") + WStrings.Get(1429231) + lclookup + WStrings.Get(1429172);
                        ccomand += WStrings.Get(1402867);
                        ccomand += WStrings.Get(1402216);
                        ccomand += WStrings.Get(1402265);
                        ccomand += WStrings.Get(1403129);
                        ccomand += WStrings.Get(1402401);
                        ccomand += WStrings.Get(1403238);
                        command.CommandText = ccomand;
                        command.ArrayBindCount = lcclientordchk.Count();
                        command.Parameters.Clear();
                        oPCClientcode.Value = lcclientordchk.ToArray();
                        command.Parameters.Add(oPCClientcode);
                        command.ExecuteNonQuery();
                    }
                }

                // Derivaties
                else
                {

                    // Unlike the cash test, tnClearingmethod plays no part here. Every method
                    // needs both the tcOperation and tcSaudatype matches to run the lookup, so
                    // method 1 with another operation goes straight to the plain insert.
                    if (tcOperation == WStrings.Get(1362309) && tcSaudatype == WStrings.Get(332724))
                    {
                        dttemp.Clear();
                        if (tnClearingmethod == 0)
                        {
                            // Same spliced values in the same order as the cash lookup, but with
                            // derivatives text. Method 0 and other methods again differ only in
                            // fixed pieces.
                            ccomand = WStrings.Get(1429264);
                            ccomand = ccomand + WStrings.Get(1429410) + CommFields.gcFirmnumber + WStrings.Get(1429509) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1429558) + tcgroupcode.Replace("'", "''") + WStrings.Get(1429611) + tnvallan.ToString() + WStrings.Get(291954);
                            ccomand = ccomand + WStrings.Get(1429654) + tcScripcode.Replace("'", "''") + WStrings.Get(1429711) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1429760) + tnOldInstmrk.ToString() + WStrings.Get(1429839);
                            ccomand = ccomand + WStrings.Get(1429892) + tcBuysell.Replace("'", "''") + WStrings.Get(15714);
                        }
                        else
                        {
                            ccomand = WStrings.Get(1429264);
                            ccomand = ccomand + WStrings.Get(1429410) + CommFields.gcFirmnumber + WStrings.Get(1429947) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1430008) + tcgroupcode.Replace("'", "''") + WStrings.Get(1430085) + tnvallan.ToString() + WStrings.Get(291954);
                            ccomand = ccomand + WStrings.Get(1429654) + tcScripcode.Replace("'", "''") + WStrings.Get(1429711) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            ccomand = ccomand + WStrings.Get(1429760) + tnOldInstmrk.ToString() + WStrings.Get(1429839);
                            ccomand = ccomand + WStrings.Get(1429892) + tcBuysell.Replace("'", "''") + WStrings.Get(15714);
                        }
                        // Found numbers are appended to llTransactionchk, which is empty here
                        // because the cash path did not run.
                        CommFields.moDataadapter = new OracleDataAdapter(ccomand, dbConn);
                        CommFields.moDataadapter.Fill(dttemp);
                        if (dttemp.Rows.Count > 0)
                        {
                            for (int k = 0; k <= dttemp.Rows.Count - 1; k++)
                            {
                                llTransactionchk.Add(Convert.ToInt64(dttemp.Rows[k][WStrings.Get(1373109)]));
                            }
                        }
                        if (llTransactionchk.Count > 0)
                        {
                            // Same three-statement pattern per found number as on the cash path.
                            // The Add order differs, but binding by name makes that irrelevant,
                            // and ArrayBindCount is still at its default so each statement runs
                            // once.
                            for (int i = 0; i <= llTransactionchk.Count() - 1; i++)
                            {
                                dttemp.Clear();
                                ccomand = WStrings.Get(1418272);
                                CommFields.moDataadapter = new OracleDataAdapter(ccomand, dbConn);
                                CommFields.moDataadapter.Fill(dttemp);
                                // Two columns from the first row of the shared per-number query
                                // are spliced here. tninstmark and tnNetrate are indexed by i
                                // under the same length rule as on the cash path.
                                ccomand = WStrings.Get(1430140);
                                ccomand += WStrings.Get(1418529);
                                ccomand += WStrings.Get(1425904);
                                ccomand += WStrings.Get(1425987);
                                ccomand += WStrings.Get(1418841);
                                ccomand += WStrings.Get(1430199);
                                ccomand = ccomand + WStrings.Get(1430469) + dttemp.Rows[0][WStrings.Get(1419349)]?.ToString() + WStrings.Get(1419360) + dttemp.Rows[0][WStrings.Get(1419399)]?.ToString() + WStrings.Get(1430528);
                                ccomand += WStrings.Get(1419515);
                                ccomand += WStrings.Get(1418841);
                                ccomand += WStrings.Get(1430625);
                                ccomand += WStrings.Get(1430925);
                                ccomand += WStrings.Get(1430956);
                                command.CommandText = ccomand;
                                command.Parameters.Clear();
                                command.Parameters.Add(WStrings.Get(1417083), tnNetrate[i]);
                                command.Parameters.Add(WStrings.Get(1420129), tnNetrate[i]);
                                command.Parameters.Add(WStrings.Get(1417242), llTransactionchk[i]);
                                command.Parameters.Add(WStrings.Get(1417219), tninstmark[i]);
                                command.ExecuteNonQuery();

                                // Binds only the found number, with the first spliced column in
                                // the text.
                                ccomand = WStrings.Get(1431033);
                                ccomand += WStrings.Get(1431090);
                                ccomand += WStrings.Get(1431318);
                                ccomand = ccomand + WStrings.Get(1431500) + dttemp.Rows[0][WStrings.Get(1419349)]?.ToString() + WStrings.Get(1431543);
                                ccomand += WStrings.Get(1431745);
                                ccomand += WStrings.Get(1431935);
                                ccomand += WStrings.Get(1420656);
                                command.CommandText = ccomand;
                                command.Parameters.Clear();
                                command.Parameters.Add(WStrings.Get(1417242), llTransactionchk[i]);
                                command.ExecuteNonQuery();

                                // Repeats the four bound values of the first per-number statement
                                // with different text.
                                ccomand = WStrings.Get(1377463);
                                ccomand += WStrings.Get(1431982);
                                ccomand += WStrings.Get(1432204);
                                ccomand += WStrings.Get(1432460);
                                ccomand = ccomand + WStrings.Get(1421223) + dttemp.Rows[0][WStrings.Get(1419349)]?.ToString() + WStrings.Get(1419360) + dttemp.Rows[0][WStrings.Get(1419399)]?.ToString() + WStrings.Get(1432596);
                                ccomand += WStrings.Get(1432772);
                                ccomand += WStrings.Get(1433052);
                                ccomand += WStrings.Get(1433286);
                                ccomand += WStrings.Get(1433323);
                                command.CommandText = ccomand;
                                command.Parameters.Clear();
                                command.Parameters.Add(WStrings.Get(1417083), tnNetrate[i]);
                                command.Parameters.Add(WStrings.Get(1420129), tnNetrate[i]);
                                command.Parameters.Add(WStrings.Get(1417242), llTransactionchk[i]);
                                command.Parameters.Add(WStrings.Get(1417219), tninstmark[i]);
                                command.ExecuteNonQuery();
                            }
                            // First array statement over all found numbers. Convert.ToInt16 limits
                            // the list to 32767 numbers.
                            if (tnClearingmethod == 0)
                            {
                                ccomand = WStrings.Get(1433406);
                                ccomand = ccomand + WStrings.Get(1433469) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1433528) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1433583) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1433634) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1433685);
                                ccomand = ccomand + WStrings.Get(1433766) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            }
                            else
                            {
                                ccomand = WStrings.Get(1433406);
                                ccomand = ccomand + WStrings.Get(1433469) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1433821) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1433892) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1433967) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1433685);
                                ccomand = ccomand + WStrings.Get(1433766) + (tcOldClientid + "").Replace("'", "''") + WStrings.Get(15714);
                            }
                            command.CommandText = ccomand;
                            command.ArrayBindCount = Convert.ToInt16(llTransactionchk.Count());
                            command.Parameters.Clear();
                            oPCTranlist.Value = llTransactionchk.ToArray();
                            oPCSubtranlist.Value = llSubTransactionchk.ToArray();
                            command.Parameters.Add(oPCTranlist);
                            command.Parameters.Add(oPCSubtranlist);
                            command.ExecuteNonQuery();

                            // Second array statement, run once per found number by array binding.
                            if (tnClearingmethod == 0)
                            {
                                ccomand = WStrings.Get(1434030);
                                ccomand = ccomand + WStrings.Get(1434101) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434164) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434223) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434278) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1434333);
                            }
                            else
                            {
                                ccomand = WStrings.Get(1434030);
                                ccomand = ccomand + WStrings.Get(1434101) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434420) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434491) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434570) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1434333);
                            }
                            command.CommandText = ccomand;
                            command.ArrayBindCount = Convert.ToInt16(llTransactionchk.Count());
                            command.Parameters.Clear();
                            oPCTransaction.Value = llTransactionchk.ToArray();
                            command.Parameters.Add(oPCTransaction);
                            command.ExecuteNonQuery();

                            // Third array statement, with the same binding as the second.
                            if (tnClearingmethod == 0)
                            {
                                ccomand = WStrings.Get(1434637);
                                ccomand = ccomand + WStrings.Get(1434732) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434807) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434886) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1434965) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1435052);
                            }
                            else
                            {
                                ccomand = WStrings.Get(1434637);
                                ccomand = ccomand + WStrings.Get(1434732) + CommFields.gcFirmnumber + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1435155) + tcExchcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1435236) + tcgroupcode.Replace("'", "''") + WStrings.Get(15714);
                                ccomand = ccomand + WStrings.Get(1435325) + tnvallan.ToString() + WStrings.Get(15714);
                                ccomand += WStrings.Get(1435052);
                            }
                            command.CommandText = ccomand;
                            command.ArrayBindCount = Convert.ToInt16(llTransactionchk.Count());
                            command.Parameters.Clear();
                            oPCTransaction.Value = llTransactionchk.ToArray();
                            command.Parameters.Add(oPCTransaction);
                            command.ExecuteNonQuery();
                        }
                        // Builds the derivatives insert. The text ends with pieces unlike the cash
                        // insert, and both context and clearing values are spliced as text.
                        if (tnClearingmethod == 0)
                        {
                            ccomand = WStrings.Get(1435402);
                            ccomand = ccomand + WStrings.Get(1435459) + CommFields.gcFirmnumber + WStrings.Get(1435492);
                            ccomand += WStrings.Get(1435744);
                            ccomand += WStrings.Get(1436022);
                            ccomand += WStrings.Get(1436350);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1436594);
                            ccomand += WStrings.Get(1436677);
                            ccomand += WStrings.Get(1436754);
                            ccomand += WStrings.Get(1436867);
                            ccomand += WStrings.Get(1436946);
                            ccomand += WStrings.Get(1437035);
                            ccomand += WStrings.Get(1437134);
                            ccomand += WStrings.Get(1437247);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1437350);
                            ccomand += WStrings.Get(1426352);
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(291570) + tcExchcode.Replace("'", "''") + WStrings.Get(488217) + tnvallan.ToString() + WStrings.Get(488030);
                            ccomand = ccomand + WStrings.Get(520646) + tcgroupcode.Replace("'", "''") + WStrings.Get(1426523) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1437622);
                            ccomand += WStrings.Get(1437631);
                            ccomand = ccomand + WStrings.Get(1437781) + tnSubProduct.ToString() + WStrings.Get(379867) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(2091);
                            command.CommandText = ccomand;
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            // The insert runs once per client row. tnStrikeprice and tcOptiontype
                            // must be as long as tcclientcode, like every other bound array.
                            command.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                            // Created fresh in each insert branch with the default Input
                            // direction. The sizes apply to each array element: 10 for strike
                            // price and 2 characters for option type.
                            OracleParameter oPCstrikeprice = new OracleParameter(WStrings.Get(1437915), OracleDbType.Double, 10);
                            OracleParameter oPCoptiontype = new OracleParameter(WStrings.Get(1437944), OracleDbType.Char, 2);
                            oPCClientcode.Value = tcclientcode;
                            oPCQty.Value = tnQuantity;
                            oPCTransaction.Value = tnTransaction;
                            oPCSubtransaction.Value = tnSubTransaction;
                            oPCMarket.Value = tnMarket;
                            oPCNetrate.Value = tnNetrate;
                            oPCSpecialind.Value = tcSpecialind;
                            oPCTerminalid.Value = tcTerminalid;
                            oPCBranch.Value = tcBranch;
                            oPCBroncont.Value = tnBroncont;
                            oPCInstmark.Value = tninstmark;
                            oPCstrikeprice.Value = tnStrikeprice;
                            oPCoptiontype.Value = tcOptiontype;
                            oPCProduct.Value = tnProduct;
                            // Method 0 on this path binds 14 parameters, leaving out order number,
                            // trade number and original transaction.
                            command.Parameters.Add(oPCTransaction);
                            command.Parameters.Add(oPCSubtransaction);
                            command.Parameters.Add(oPCClientcode);
                            command.Parameters.Add(oPCQty);
                            command.Parameters.Add(oPCInstmark);
                            command.Parameters.Add(oPCMarket);
                            command.Parameters.Add(oPCNetrate);
                            command.Parameters.Add(oPCBroncont);
                            command.Parameters.Add(oPCSpecialind);
                            command.Parameters.Add(oPCTerminalid);
                            command.Parameters.Add(oPCBranch);
                            command.Parameters.Add(oPCoptiontype);
                            command.Parameters.Add(oPCstrikeprice);
                            command.Parameters.Add(oPCProduct);
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            // The non-zero variant adds fixed pieces that splice the firm number
                            // again and drops exchange, group and tnvallan from the selection.
                            ccomand = WStrings.Get(1435402);
                            ccomand = ccomand + WStrings.Get(1435459) + CommFields.gcFirmnumber + WStrings.Get(1435492);
                            ccomand += WStrings.Get(1437971);
                            ccomand += WStrings.Get(1438255);
                            ccomand += WStrings.Get(1438561);
                            ccomand = ccomand + WStrings.Get(1438873) + CommFields.gcFirmnumber + WStrings.Get(1438960);
                            ccomand += WStrings.Get(1439162);
                            ccomand += WStrings.Get(1436350);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1436594);
                            ccomand += WStrings.Get(1436677);
                            ccomand += WStrings.Get(1436754);
                            ccomand += WStrings.Get(1436867);
                            ccomand += WStrings.Get(1436946);
                            ccomand += WStrings.Get(1437035);
                            ccomand += WStrings.Get(1437134);
                            ccomand += WStrings.Get(1437247);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1437350);
                            ccomand += WStrings.Get(1426352);
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(1427839);
                            ccomand = ccomand + WStrings.Get(1427922) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1437622);
                            ccomand += WStrings.Get(1437631);
                            ccomand = ccomand + WStrings.Get(1437781) + tnSubProduct.ToString() + WStrings.Get(379867) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(2091);
                            command.CommandText = ccomand;
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            command.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                            OracleParameter oPCstrikeprice = new OracleParameter(WStrings.Get(1437915), OracleDbType.Double, 10);
                            OracleParameter oPCoptiontype = new OracleParameter(WStrings.Get(1437944), OracleDbType.Char, 2);
                            oPCClientcode.Value = tcclientcode;
                            oPCQty.Value = tnQuantity;
                            oPCTransaction.Value = tnTransaction;
                            oPCSubtransaction.Value = tnSubTransaction;
                            oPCMarket.Value = tnMarket;
                            oPCNetrate.Value = tnNetrate;
                            oPCSpecialind.Value = tcSpecialind;
                            oPCTerminalid.Value = tcTerminalid;
                            oPCBranch.Value = tcBranch;
                            oPCBroncont.Value = tnBroncont;
                            oPCInstmark.Value = tninstmark;
                            oPCstrikeprice.Value = tnStrikeprice;
                            oPCoptiontype.Value = tcOptiontype;
                            oPCProduct.Value = tnProduct;
                            oPCOrdernumber.Value = tcordernumber;
                            oPCTradenumber.Value = tcTradenumber;
                            oPCOrgtransaction.Value = tnTransaction;
                            // The non-zero variant binds 17 parameters: the 14 of method 0 plus
                            // order number, trade number and tnTransaction again as the original
                            // transaction.
                            command.Parameters.Add(oPCTransaction);
                            command.Parameters.Add(oPCSubtransaction);
                            command.Parameters.Add(oPCClientcode);
                            command.Parameters.Add(oPCQty);
                            command.Parameters.Add(oPCInstmark);
                            command.Parameters.Add(oPCMarket);
                            command.Parameters.Add(oPCNetrate);
                            command.Parameters.Add(oPCBroncont);
                            command.Parameters.Add(oPCSpecialind);
                            command.Parameters.Add(oPCTerminalid);
                            command.Parameters.Add(oPCBranch);
                            command.Parameters.Add(oPCoptiontype);
                            command.Parameters.Add(oPCstrikeprice);
                            command.Parameters.Add(oPCProduct);
                            command.Parameters.Add(oPCOrdernumber);
                            command.Parameters.Add(oPCTradenumber);
                            command.Parameters.Add(oPCOrgtransaction);
                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // Plain derivatives insert with no lookup, reached when the operation or
                        // type test fails. Its text differs from the matching branch in a few
                        // pieces only.
                        if (tnClearingmethod == 0)
                        {
                            ccomand = WStrings.Get(1435402);
                            ccomand = ccomand + WStrings.Get(1435459) + CommFields.gcFirmnumber + WStrings.Get(1435492);
                            ccomand += WStrings.Get(1435744);
                            ccomand += WStrings.Get(1439302);
                            ccomand += WStrings.Get(1436350);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1436594);
                            ccomand += WStrings.Get(1436677);
                            ccomand += WStrings.Get(1436754);
                            ccomand += WStrings.Get(1436867);
                            ccomand += WStrings.Get(1436946);
                            // This piece replaces the one used in the matching branch, while the
                            // surrounding pieces are the same.
                            ccomand += WStrings.Get(1439626);
                            ccomand += WStrings.Get(1437134);
                            ccomand += WStrings.Get(1437247);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1437350);
                            ccomand += WStrings.Get(1426352);
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(291570) + tcExchcode.Replace("'", "''") + WStrings.Get(488217) + tnvallan.ToString() + WStrings.Get(488030);
                            ccomand = ccomand + WStrings.Get(520646) + tcgroupcode.Replace("'", "''") + WStrings.Get(1426523) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1437622);
                            ccomand += WStrings.Get(1437631);
                            ccomand = ccomand + WStrings.Get(1437781) + tnSubProduct.ToString() + WStrings.Get(379867) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(2091);
                            command.CommandText = ccomand;
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            command.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                            OracleParameter oPCstrikeprice = new OracleParameter(WStrings.Get(1437915), OracleDbType.Double, 10);
                            OracleParameter oPCoptiontype = new OracleParameter(WStrings.Get(1437944), OracleDbType.Char, 2);
                            oPCClientcode.Value = tcclientcode;
                            oPCQty.Value = tnQuantity;
                            oPCTransaction.Value = tnTransaction;
                            oPCSubtransaction.Value = tnSubTransaction;
                            oPCMarket.Value = tnMarket;
                            oPCNetrate.Value = tnNetrate;
                            oPCSpecialind.Value = tcSpecialind;
                            oPCTerminalid.Value = tcTerminalid;
                            oPCBranch.Value = tcBranch;
                            oPCBroncont.Value = tnBroncont;
                            oPCInstmark.Value = tninstmark;
                            oPCstrikeprice.Value = tnStrikeprice;
                            oPCoptiontype.Value = tcOptiontype;
                            oPCProduct.Value = tnProduct;
                            command.Parameters.Add(oPCTransaction);
                            command.Parameters.Add(oPCSubtransaction);
                            command.Parameters.Add(oPCClientcode);
                            command.Parameters.Add(oPCQty);
                            command.Parameters.Add(oPCInstmark);
                            command.Parameters.Add(oPCMarket);
                            command.Parameters.Add(oPCNetrate);
                            command.Parameters.Add(oPCBroncont);
                            command.Parameters.Add(oPCSpecialind);
                            command.Parameters.Add(oPCTerminalid);
                            command.Parameters.Add(oPCBranch);
                            command.Parameters.Add(oPCoptiontype);
                            command.Parameters.Add(oPCstrikeprice);
                            command.Parameters.Add(oPCProduct);
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            // Non-zero variant of the plain derivatives insert, with its own
                            // closing pieces and the same 17 bound parameters as the matching
                            // non-zero branch.
                            ccomand = WStrings.Get(1435402);
                            ccomand = ccomand + WStrings.Get(1435459) + CommFields.gcFirmnumber + WStrings.Get(1435492);
                            ccomand += WStrings.Get(1435744);
                            ccomand += WStrings.Get(1439725);
                            ccomand += WStrings.Get(1440025);
                            ccomand = ccomand + WStrings.Get(1440269) + CommFields.gcFirmnumber + WStrings.Get(1438960);
                            ccomand += WStrings.Get(1440350);
                            ccomand += WStrings.Get(1436350);
                            ccomand += WStrings.Get(1425056);
                            ccomand += WStrings.Get(1425095);
                            ccomand += WStrings.Get(1436594);
                            ccomand += WStrings.Get(1436677);
                            ccomand += WStrings.Get(1436754);
                            ccomand += WStrings.Get(1436867);
                            ccomand += WStrings.Get(1436946);
                            ccomand += WStrings.Get(1439626);
                            ccomand += WStrings.Get(1437134);
                            ccomand += WStrings.Get(1437247);
                            ccomand += WStrings.Get(1425838);
                            ccomand += WStrings.Get(1425885);
                            ccomand += WStrings.Get(1418529);
                            ccomand += WStrings.Get(1425904);
                            ccomand += WStrings.Get(1425987);
                            ccomand += WStrings.Get(1418841);
                            ccomand += WStrings.Get(1437350);
                            ccomand += WStrings.Get(1426352);
                            ccomand = ccomand + WStrings.Get(1426373) + CommFields.gcFirmnumber + WStrings.Get(1440484);
                            ccomand = ccomand + WStrings.Get(1440569) + tdSaudadate.ToString(WStrings.Get(290632)) + WStrings.Get(489071) + tcScripcode.Replace("'", "''") + WStrings.Get(291570) + tcBuysell.Replace("'", "''") + WStrings.Get(488217);
                            ccomand = ccomand + WStrings.Get(1426548) + (tcSaudatype + "").Replace("'", "''") + WStrings.Get(1440638);
                            ccomand = ccomand + WStrings.Get(1437781) + tnSubProduct.ToString() + WStrings.Get(379867) + tcClearexchcode.Replace("'", "''") + WStrings.Get(362352) + tcClearbooktypecode.Replace("'", "''") + WStrings.Get(488217) + tnClearvallan.ToString() + WStrings.Get(2091);
                            command.CommandText = ccomand;
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            command.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                            OracleParameter oPCstrikeprice = new OracleParameter(WStrings.Get(1437915), OracleDbType.Double, 10);
                            OracleParameter oPCoptiontype = new OracleParameter(WStrings.Get(1437944), OracleDbType.Char, 2);
                            oPCClientcode.Value = tcclientcode;
                            oPCQty.Value = tnQuantity;
                            oPCTransaction.Value = tnTransaction;
                            oPCSubtransaction.Value = tnSubTransaction;
                            oPCMarket.Value = tnMarket;
                            oPCNetrate.Value = tnNetrate;
                            oPCSpecialind.Value = tcSpecialind;
                            oPCTerminalid.Value = tcTerminalid;
                            oPCBranch.Value = tcBranch;
                            oPCBroncont.Value = tnBroncont;
                            oPCInstmark.Value = tninstmark;
                            oPCstrikeprice.Value = tnStrikeprice;
                            oPCoptiontype.Value = tcOptiontype;
                            oPCProduct.Value = tnProduct;
                            oPCOrdernumber.Value = tcordernumber;
                            oPCTradenumber.Value = tcTradenumber;
                            oPCOrgtransaction.Value = tnTransaction;
                            command.Parameters.Add(oPCTransaction);
                            command.Parameters.Add(oPCSubtransaction);
                            command.Parameters.Add(oPCClientcode);
                            command.Parameters.Add(oPCQty);
                            command.Parameters.Add(oPCInstmark);
                            command.Parameters.Add(oPCMarket);
                            command.Parameters.Add(oPCNetrate);
                            command.Parameters.Add(oPCBroncont);
                            command.Parameters.Add(oPCSpecialind);
                            command.Parameters.Add(oPCTerminalid);
                            command.Parameters.Add(oPCBranch);
                            command.Parameters.Add(oPCoptiontype);
                            command.Parameters.Add(oPCstrikeprice);
                            command.Parameters.Add(oPCProduct);
                            command.Parameters.Add(oPCOrdernumber);
                            command.Parameters.Add(oPCTradenumber);
                            command.Parameters.Add(oPCOrgtransaction);
                            command.ExecuteNonQuery();
                        }
                    }
                }

                // The commit comes only after every statement on the chosen path has succeeded.
                // Any exception before it skips the commit, and a catch rolls the work back. The
                // command is disposed only on this path.
                mTrans.Commit();
                command.Dispose();
                command = null;
                // Status the caller receives on success, fetched from WStrings.
                busyDesc = WStrings.Get(10371);
            }
            catch (OracleException exp)
            {
                // Oracle errors are rolled back and logged with the message, a separator and the
                // stack trace. The message is then returned rather than thrown, and control falls
                // through to close the connection.
                mTrans.Rollback();
                bllBase.FileWrite(WStrings.Get(1440782), exp.Message + WStrings.Get(342093) + exp.StackTrace);
                busyDesc = exp.Message;
            }
            catch (Exception)
            {
                // Every other exception, including the index, cast and overflow cases above, rolls
                // back when a transaction exists, closes and disposes the connection, then
                // rethrows with its stack trace kept.
                mTrans?.Rollback();
                dbConn.Close();
                dbConn.Dispose();
                throw;
            }
            // Reached after a commit or an OracleException. The general catch has already closed
            // the connection before it rethrows.
            dbConn.Close();
            dbConn.Dispose();
            dbConn = null;
            // Either the success text or the Oracle error message.
            return busyDesc;
        }
    }
}
