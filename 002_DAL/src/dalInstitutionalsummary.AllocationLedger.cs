/*
 * Keeps the share ledger in step with one order's allocations, running every statement on a single
 * Oracle connection and transaction. ExecutenonQuery chooses a cash or non-cash path from
 * tbCashsegment. Either path may first reverse earlier allocations found through tblInstrumentMst,
 * using per-key updates and then array-bound mark and delete statements, and then array-inserts
 * one TBLSHARELEDGER row per allocation. The cash path then refreshes login timestamps for each
 * distinct client and rebuilds TBLSHARELEDGER2 for the scrip from TBLSHARELEDGER. All text keys go
 * through BindText, which reads the command's current ArrayBindCount, so each array-bound
 * statement sets its count first, then clears Parameters and assigns fresh parameter values before
 * binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Model;
namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        /// <summary>
        /// Records one order's allocations into TBLSHARELEDGER inside a single transaction. The
        /// per-allocation arrays are parallel, so index i of each describes the same allocation
        /// row. tcOperation "E" first reverses the ledger rows recorded under tcOldClientid and
        /// tnOldInstmrk. Returns "Y" on commit, or the message of a caught OracleException after
        /// rollback; any other exception reaches the caller.
        /// </summary>
        public string ExecutenonQuery(string[] tcclientcode, string[] tcClientname, string[] tcordernumber, string[] tcorderdate, int[] tnQuantity, int[] tnTransaction, int[] tnSubTransaction, double[] tnMarket, double[] tnNetrate, string[] tcSpecialind, string[] tcBranch, string[] tcTerminalid, int[] tninstmark, double[] tnBroncont, string[] tcTradenumber, string[] tcTradedatetime, string tcExchcode, string tcgroupcode, int tnvallan, DateTime tdSaudadate, string tcScripcode, string tcScripname, string tcBuysell, string tcSaudatype, string tcOperation, int tnProduct, int tnSubProduct, string tcOldClientid, int[] tnInstlot, string[] tcCtclordernumber, string[] tcELTALIOTerminalid, int tnBlockdeal, double[] tnStrikeprice, string[] tcOptiontype, bool tbCashsegment, int tnAllturnbrokY, List<OrderTradeDet> mCashrest, int tnOldInstmrk, bool tbRunTurnoverBrokerage, bool tbTurnAutoreinitialize, string tcClearexchcode, string tcClearbooktypecode, string tcClearbooktype, int tnClearvallan)
        {
            // Holds the return value. The commit path sets it to "Y" and the OracleException catch
            // sets it to the message. The general catch rethrows, so the method never returns it
            // unassigned.
            string a = string.Empty;
            // Only an empty string becomes "N"; null is left as it is.
            if (tcSaudatype == "") 
            {
                tcSaudatype = "N";
            }

            // vcClientid receives the connection string that DBHelper.GetMyconn builds for the
            // current user. It holds no client code at any point in this method.
            string vcClientid;
            vcClientid = string.Empty;

            // One table serves both the nBackoffice lookup and every aggregate read.
            // DataTable.Clear removes rows but keeps columns, so once the lookup and an aggregate
            // read have both run, the table carries nBackoffice, NETRATE and NINSTMARK together.
            // Only the columns filled by the latest read hold values in Rows[0].
            DataTable moDataTable = new DataTable();

            // The connection is opened before the try. A failure here reaches the caller instead
            // of becoming the return value.
            vcClientid = DBHelper.GetMyconn(CurrUserObj);
            OracleConnection myConnection = new OracleConnection(vcClientid);
            myConnection.Open();

            // Declared before the try so both catch blocks can reach it. The general catch tests
            // it with ?. before rolling back, since it is still null if CreateCommand fails.
            OracleTransaction myTxn = null;

            try
            {
                // Each statement rebuilds this text from an empty string before it is assigned to
                // CommandText. No statement carries over clauses from the one before it.
                string tmpSQLStmt = string.Empty;
                // These parameters are created once and reused across statements. Each gets a new
                // Value before each statement, and its name is the binding key.
                OracleParameter p1 = new OracleParameter("tcclientcode", OracleDbType.Char, 25, ParameterDirection.Input);
       
                OracleParameter p2 = new OracleParameter("tnQuantity", OracleDbType.NChar, 13, ParameterDirection.Input);
                OracleParameter p3 = new OracleParameter("tnTransaction", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter p4 = new OracleParameter("tnSubTransaction", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter p5 = new OracleParameter("tnMarket", OracleDbType.Double, 12, ParameterDirection.Input);
                OracleParameter p6 = new OracleParameter("tnNetrate", OracleDbType.Double, 12, ParameterDirection.Input);
                OracleParameter p7 = new OracleParameter("tcSpecialind", OracleDbType.Char, 3, ParameterDirection.Input);
                OracleParameter p8 = new OracleParameter("tcTerminalid", OracleDbType.Char, 16, ParameterDirection.Input);
                OracleParameter p9 = new OracleParameter("tcBranch", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter p10 = new OracleParameter("tnBroncont", OracleDbType.Double, 12, ParameterDirection.Input);
                OracleParameter p11 = new OracleParameter("tninstmark", OracleDbType.NChar, 2, ParameterDirection.Input);
                // p12 binds to the :tnVallan placeholder. In the cash path's array-bound ledger2
                // mark and delete its Value is set to the nBackoffice keys, so :tnVallan there
                // compares CCLIENT1 with those keys and not with the tnvallan argument.
                OracleParameter p12 = new OracleParameter("tnVallan", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter p13 = new OracleParameter("tncclient1", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter p14 = new OracleParameter("tcClientname", OracleDbType.Char, 25, ParameterDirection.Input);
                OracleParameter p15 = new OracleParameter("tcordernumber", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter p16 = new OracleParameter("tcorderdate", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter p17 = new OracleParameter("tcTradenumber", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter p18 = new OracleParameter("tcTradedatetime", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter p19 = new OracleParameter("tcCtclordernumber", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter p20 = new OracleParameter("tcELTALIOTerminalid", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter p21 = new OracleParameter("tcScripname", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter p22 = new OracleParameter("tnBrokerage", OracleDbType.Double, ParameterDirection.Input);
                // Array1 collects nBackoffice values, which the reversal uses as CCLIENT1 keys.
                // Array8 and Array11 hold distinct client codes for the timestamp refreshes.
                List<long> ldaCashrestArray1 = new List<long>();
                List<long> ldaCashrestArray2 = new List<long>();
                List<string> ldaCashrestArray3 = new List<string>();
                List<string> ldaCashrestArray4 = new List<string>();
                List<string> ldaCashrestArray5 = new List<string>();
                List<string> ldaCashrestArray6 = new List<string>();
                List<int> ldaCashrestArray7 = new List<int>();
                List<string> ldaCashrestArray8 = new List<string>();
                List<string> ldaCashrestArray9 = new List<string>();
                List<string> ldaCashrestArray10 = new List<string>();
                // Array10 and Array14 hold the composite keys used only to test for duplicates.
                // Array9, Array12 and Array13 stay parallel to Array8 and Array11, one entry per
                // distinct key.
                List<string> ldaCashrestArray11 = new List<string>();
                List<string> ldaCashrestArray12 = new List<string>();
                List<string> ldaCashrestArray13 = new List<string>();
                List<string> ldaCashrestArray14 = new List<string>();
                List<string> ldaCashrestArray15 = new List<string>();
                List<int> ldaCashrestArray16 = new List<int>();
                List<string> ldaCashrestArray17 = new List<string>();
                List<string> ldaCashrestArray18 = new List<string>();
                List<string> ldaCashrestArray19 = new List<string>();


                // The same command object runs almost every statement below. CommandText,
                // Parameters and ArrayBindCount are set per statement. ArrayBindCount keeps its
                // last value until something assigns it, and Parameters.Clear does not reset it,
                // which is why several statements assign it again.
                OracleCommand myCommand = myConnection.CreateCommand();
                // Commands on this connection run inside myTxn without being assigned to it. This
                // includes moSelectCommand and the adapters, so their reads see earlier writes
                // from this call.
                myTxn = myConnection.BeginTransaction();

                // Parameters are matched to placeholders by name, not by the order they are added.
                // Statements below add parameters in a different order from their placeholders and
                // add text keys last.
                myCommand.BindByName = true;
                // Every statement in this method is plain SQL assembled here, so Text is the only
                // command type used.
                myCommand.CommandType = CommandType.Text;

                // Both branches run the same reversal for edits and then insert one TBLSHARELEDGER
                // row per allocation. They differ in the insert's columns and in the statements
                // that follow the insert.
                if (tbCashsegment)
                {
                    string lctemp;
                    // Groups A, T and Z share choice indicator "Z". Every other group uses "N".
                    if ((tcgroupcode == "A" || tcgroupcode == "T" || tcgroupcode == "Z"))
                    {
                        lctemp = "Z";
                    }
                    else
                    {
                        lctemp = "N";
                    }

                    ldaCashrestArray3.Add(tcExchcode);
                    ldaCashrestArray4.Add(tcgroupcode);
                    ldaCashrestArray5.Add(tcScripcode);
                    ldaCashrestArray7.Add(tnvallan);

                    // Builds duplicate-free client lists so each client's timestamp refresh runs
                    // once. For example, clients C1, C2, C1 give keys "C1~Z" and "C2~Z" and Array8
                    // = {C1, C2}. lctemp and tcScripcode are fixed for the whole call, so both key
                    // sets are in effect distinct client codes.
                    for (int ix = 0; ix <= tcclientcode.Count() - 1; ix++)
                    {
                        // List.IndexOf uses ordinal string equality. Client codes that differ only
                        // in letter case or trailing spaces are therefore treated as different
                        // clients, and each gets its own timestamp refresh.
                        if (ldaCashrestArray10.IndexOf(tcclientcode[ix] + "~" + lctemp) < 0)
                        {
                            ldaCashrestArray10.Add(tcclientcode[ix] + "~" + lctemp);
                            ldaCashrestArray8.Add(tcclientcode[ix]);
                            ldaCashrestArray9.Add(lctemp);
                        }
                        if (ldaCashrestArray14.IndexOf(tcclientcode[ix] + "~" + tcScripcode + "~" + lctemp) < 0)
                        {
                            ldaCashrestArray14.Add(tcclientcode[ix] + "~" + tcScripcode + "~" + lctemp);
                            ldaCashrestArray11.Add(tcclientcode[ix]);
                            ldaCashrestArray12.Add(lctemp);
                            ldaCashrestArray13.Add(tcScripcode);
                        }

                    }

                    // Only edits of type "N" reverse earlier allocations. A new order, or any
                    // other type, goes straight to the insert.
                    if (tcOperation == "E" && tcSaudatype == "N")
                    {
                        // moDataTable is reused across queries, so it is cleared before each Fill
                        // to keep Rows[0] current.
                        moDataTable.Clear();

                        tmpSQLStmt = "";
                        // Reads the nBackoffice keys of the earlier allocation rows. The lookup
                        // uses the old client id and the old instmark, not the new ones.
                        tmpSQLStmt = tmpSQLStmt + " Select nBackoffice from  tblInstrumentMst where cFirmnumber= :pFirmnumber ";
                        tmpSQLStmt = tmpSQLStmt + "and cExchcode = :pExchcode";
                        tmpSQLStmt = tmpSQLStmt + " and cGroupcode = :pGroupcode";
                        // tnvallan and tnOldInstmrk are ints and are written into the SQL text.
                        // The other keys are bound.
                        tmpSQLStmt = tmpSQLStmt + " and nVallan =" + tnvallan + "";
                        tmpSQLStmt = tmpSQLStmt + " and cScripcode = :pScripcode";
                        tmpSQLStmt = tmpSQLStmt + " and cOldClientid= :pOldClientid";
                        tmpSQLStmt = tmpSQLStmt + " and nInstmark =" + tnOldInstmrk + "";
                        tmpSQLStmt = tmpSQLStmt + " and cBuysell= :pBuysell";
                        // This is a separate command with ArrayBindCount 0, so BindText binds
                        // plain strings here.
                        OracleCommand moSelectCommand = new OracleCommand(tmpSQLStmt, myConnection);
                        moSelectCommand.BindByName = true;
                        // moSelectCommand starts with an empty Parameters collection, so each
                        // BindText call here adds a new Char parameter with a plain string value.
                        BindText(moSelectCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                        BindText(moSelectCommand, "pExchcode", tcExchcode);
                        BindText(moSelectCommand, "pGroupcode", tcgroupcode);
                        BindText(moSelectCommand, "pScripcode", tcScripcode);
                        BindText(moSelectCommand, "pOldClientid", tcOldClientid);
                        BindText(moSelectCommand, "pBuysell", tcBuysell);
                        // The adapter is stored in dcLib.moDataadapter, which every read in this
                        // method overwrites. After the method returns, that field refers to the
                        // last adapter created here.
                        dcLib.moDataadapter = new OracleDataAdapter(moSelectCommand);
                        // The connection is already open, so Fill leaves it open afterward and
                        // later statements keep using the same session and transaction.
                        int rowsAffected3 = dcLib.moDataadapter.Fill(moDataTable);

                        if (moDataTable.Rows.Count > 0)
                        {
                            for (int i = 0; i <= moDataTable.Rows.Count - 1; ++i)
                            {
                                // Convert.ToInt64 throws InvalidCastException for a NULL
                                // nBackoffice. That is not an OracleException, so it goes to the
                                // general catch, which rolls back, closes the connection and
                                // rethrows.
                                ldaCashrestArray1.Add(Convert.ToInt64(moDataTable.Rows[i]["nBackoffice"]));
                            }
                        }
                        // When the lookup finds no earlier rows, nothing is reversed and the edit
                        // goes straight to the insert like a new order.
                        if (ldaCashrestArray1.Count > 0)
                        {

                            // For each key, ix also indexes tninstmark and tnNetrate. Those arrays
                            // need at least as many entries as keys found, or an
                            // IndexOutOfRangeException escapes the OracleException catch.
                            for (int ix = 0; ix <= ldaCashrestArray1.Count() - 1; ix++)
                            {
                                // Cleared so Rows[0] is the aggregate from this fill alone.
                                moDataTable.Clear();
                                // An aggregate with no GROUP BY always returns exactly one row, so
                                // Rows[0] exists. Its values are written into the statement text,
                                // not bound.
                                tmpSQLStmt = "select sum(nNetrate+NBroken) NETRATE, sum(nInstmark) NINSTMARK from tblclientdemat ";
                                dcLib.moDataadapter = new OracleDataAdapter(tmpSQLStmt, myConnection);
                                int rowsAffected4 = dcLib.moDataadapter.Fill(moDataTable);

                                // For each key this update swaps the old amounts for the new ones.
                                // NNETRATE becomes NNETRATE minus the aggregate NETRATE plus
                                // tnNetrate[ix], which is bound under the name tnMarket. For
                                // example, 500 - 200 + 350 gives 650. NINSTMARK changes the same
                                // way, with tninstmark[ix] added back after the aggregate mark is
                                // taken off.
                                tmpSQLStmt = " UPDATE ";
                                tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER A";
                                tmpSQLStmt = tmpSQLStmt + " SET A.NNETRATE=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NNETRATE -" + moDataTable.Rows[0]["NETRATE"] + " + :tnMarket";
                                tmpSQLStmt = tmpSQLStmt + " ,A.NINSTMARK=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NINSTMARK -" + moDataTable.Rows[0]["NINSTMARK"] + " + :tnInstmark";
                                tmpSQLStmt = tmpSQLStmt + " WHERE A.CCLIENT1= :tnVallan";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.NINSTMARK = :tninstmark";
                                // Rows whose CCHOICEIND is NULL are skipped as well, because a
                                // comparison with NULL is never true in SQL. Only rows holding a
                                // value other than 'Z' are updated.
                                tmpSQLStmt = tmpSQLStmt + "  AND A.CCHOICEIND != 'Z'";

                                // Parameters is cleared before each statement in the loop. Without
                                // that, scalar parameters from the previous update or iteration
                                // would remain on the command.
                                myCommand.CommandText = tmpSQLStmt;
                                myCommand.Parameters.Clear();
                                bllBase.FileWrite("test.txt", ldaCashrestArray1.Count + ":" + tninstmark.Length + ":" + tnNetrate.Length);
                                // No ArrayBindCount has been set on myCommand before this loop, so
                                // these Add calls bind one scalar value each and the update runs
                                // once per key. Both :tninstmark and :tnInstmark receive
                                // tninstmark[ix], so the new mark serves as the filter and as the
                                // amount added back.
                                myCommand.Parameters.Add("tnVallan", ldaCashrestArray1[ix]);
                                myCommand.Parameters.Add("tninstmark", tninstmark[ix]);
                                myCommand.Parameters.Add("tnMarket", tnNetrate[ix]);
                                myCommand.Parameters.Add("tnInstmark", tninstmark[ix]);
                                int row = myCommand.ExecuteNonQuery();

                                // This ledger2 update takes the old aggregate off every non-'Z'
                                // row for the key, whatever its mark. The next update adds the new
                                // rate back only where NINSTMARK equals tninstmark[ix]. A row with
                                // a different mark keeps the lowered rate, for example 500 - 200 =
                                // 300.
                                tmpSQLStmt = "";
                                tmpSQLStmt = tmpSQLStmt + " UPDATE ";
                                tmpSQLStmt = tmpSQLStmt + " TBLSHARELEDGER2 A";
                                tmpSQLStmt = tmpSQLStmt + " SET A.NNETRATE=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NNETRATE -" + moDataTable.Rows[0]["NETRATE"] + "";
                                tmpSQLStmt = tmpSQLStmt + " WHERE A.CCLIENT1= :tnVallan";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.CCHOICEIND != 'Z'";

                                myCommand.CommandText = tmpSQLStmt;
                                myCommand.Parameters.Clear();
                                // Only the key is bound here. The old aggregate is written into
                                // the text, so this statement has no new-value parameters.
                                myCommand.Parameters.Add("tnVallan", ldaCashrestArray1[ix]);
                                int roww = myCommand.ExecuteNonQuery();

                                // For a matching row with mark 4 and an aggregate mark of 4,
                                // NINSTMARK becomes 4 - 4 + 4 = 4. NNETRATE, already lowered by
                                // the previous statement, gains tnNetrate[ix], so 300 + 350 gives
                                // 650, the same as in TBLSHARELEDGER.
                                tmpSQLStmt = "";
                                tmpSQLStmt = tmpSQLStmt + " UPDATE ";
                                tmpSQLStmt = tmpSQLStmt + " TBLSHARELEDGER2 A";
                                tmpSQLStmt = tmpSQLStmt + " SET A.NNETRATE=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NNETRATE + :tnMarket";
                                tmpSQLStmt = tmpSQLStmt + " ,A.NINSTMARK=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NINSTMARK -" + moDataTable.Rows[0]["NINSTMARK"] + " + :tnInstmark";
                                tmpSQLStmt = tmpSQLStmt + " WHERE A.CCLIENT1= :tnVallan";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.NINSTMARK = :tninstmark";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.CCHOICEIND != 'Z'";

                                myCommand.CommandText = tmpSQLStmt;
                                myCommand.Parameters.Clear();
                                myCommand.Parameters.Add("tnVallan", ldaCashrestArray1[ix]);
                                myCommand.Parameters.Add("tninstmark", tninstmark[ix]);
                                myCommand.Parameters.Add("tnMarket", tnNetrate[ix]);
                                myCommand.Parameters.Add("tnInstmark", tninstmark[ix]);
                                int rowww = myCommand.ExecuteNonQuery();

                            }


                            // The per-key updates above skip rows already marked 'Z', so the
                            // marking has to come after them.
                            tmpSQLStmt = "";
                            tmpSQLStmt = tmpSQLStmt + "UPDATE ";
                            tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER2";
                            tmpSQLStmt = tmpSQLStmt + " SET CCHOICEIND = 'Z'";
                            tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER=  :pFirmnumber";
                            tmpSQLStmt = tmpSQLStmt + " AND CEXCHCODE= :pExchcode";
                            tmpSQLStmt = tmpSQLStmt + " AND CGROUPCODE = :pGroupcode";
                            tmpSQLStmt = tmpSQLStmt + " AND NVALLAN = '" + tnvallan + "'";
                            // Each nBackoffice key, bound through p12, is compared with CCLIENT1.
                            // Rows equal to the old client id are excluded, so ledger2 rows stored
                            // under tcOldClientid itself keep their current indicator.
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1 = :tnVallan";
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1 <> :pOldClientid";
                            myCommand.CommandText = tmpSQLStmt;
                            myCommand.BindByName = true;
                            // ArrayBindCount must be set before BindText so each text key is
                            // repeated once per key. Convert.ToInt16 throws OverflowException
                            // above 32767 keys.
                            myCommand.ArrayBindCount = Convert.ToInt16(ldaCashrestArray1.Count());
                            // Clearing Parameters after setting ArrayBindCount leaves the count in
                            // place. Every value bound next must have ldaCashrestArray1.Count()
                            // elements.
                            myCommand.Parameters.Clear();
                            p12.Value = ldaCashrestArray1.ToArray();
                            myCommand.Parameters.Add(p12);
                            // BindText repeats pFirmnumber, pExchcode, pGroupcode and pOldClientid
                            // to the key count. Each array row then pairs one key with the same
                            // firm, exchange, group and old client id.
                            BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                            BindText(myCommand, "pExchcode", tcExchcode);
                            BindText(myCommand, "pGroupcode", tcgroupcode);
                            BindText(myCommand, "pOldClientid", tcOldClientid);
                            myCommand.ExecuteNonQuery();

                            tmpSQLStmt = "";
                            tmpSQLStmt = tmpSQLStmt + "DELETE FROM ";
                            tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER2";
                            tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER= :pFirmnumber";
                            tmpSQLStmt = tmpSQLStmt + "  AND CEXCHCODE = :pExchcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND CGROUPCODE = :pGroupcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND NVALLAN = '" + tnvallan + "'";
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1 = :tnVallan";
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT2 = :tncclient1";
                            myCommand.CommandText = tmpSQLStmt;
                            // ArrayBindCount is assigned again with the new CommandText so the
                            // BindText calls below repeat each text key once per nBackoffice
                            // value. With 3 keys, pFirmnumber becomes a 3-element array.
                            myCommand.ArrayBindCount = Convert.ToInt16(ldaCashrestArray1.Count());
                            myCommand.Parameters.Clear();
                            p12.Value = ldaCashrestArray1.ToArray();
                            p13.Value = ldaCashrestArray2.ToArray();
                            myCommand.Parameters.Add(p12);
                            myCommand.Parameters.Add(p13);
                            BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                            BindText(myCommand, "pExchcode", tcExchcode);
                            BindText(myCommand, "pGroupcode", tcgroupcode);
                            int rowsDeleted2 = myCommand.ExecuteNonQuery();

                            tmpSQLStmt = "";
                            // Oracle ignores hint text it does not recognise, so this hint comment
                            // does not change which rows the statement deletes.
                            tmpSQLStmt = tmpSQLStmt + "DELETE /*+HINT*/ FROM ";
                            tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER";
                            tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER = :pFirmnumber";
                            tmpSQLStmt = tmpSQLStmt + "  AND CEXCHCODE = :pExchcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND CGROUPCODE = :pGroupcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND NVALLAN = '" + tnvallan + "'";
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1 = :tnVallan";
                            myCommand.CommandText = tmpSQLStmt;
                            myCommand.ArrayBindCount = Convert.ToInt16(ldaCashrestArray1.Count());
                            myCommand.Parameters.Clear();
                            p3.Value = ldaCashrestArray1.ToArray();
                            myCommand.Parameters.Add(p12);
                            BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                            BindText(myCommand, "pExchcode", tcExchcode);
                            BindText(myCommand, "pGroupcode", tcgroupcode);
                            int rowsDeleted = myCommand.ExecuteNonQuery();
                        }
                    }

                    tmpSQLStmt = "";
                    // The column list and the VALUES list are matched by position. CORDERTYPE
                    // takes tcSpecialind, and NTRANSACTION and NSUBTRANSACTION take the
                    // per-allocation transaction codes. Adding a column means adding its value at
                    // the same position in VALUES.
                    tmpSQLStmt = tmpSQLStmt + " INSERT /*+HINT*/ INTO TBLSHARELEDGER";
                    tmpSQLStmt = tmpSQLStmt + "(CFIRMNUMBER, CEXCHCODE, CGROUPCODE, CBUYSELL";
                    tmpSQLStmt = tmpSQLStmt + "  ,CSCRIPCODE, NVALLAN, DSAUDADATE, CCLIENT1, NQUANTITY";
                    tmpSQLStmt = tmpSQLStmt + "  ,NINSTMARK, NMARKET,NNETRATE, CORDERTYPE";
                    tmpSQLStmt = tmpSQLStmt + "  ,CTERMINALID, CBRANCH, NBRONCONT";
                    tmpSQLStmt = tmpSQLStmt + "  ,DLOGINTIME, NTRANSACTION, NSUBTRANSACTION";
                    tmpSQLStmt = tmpSQLStmt + "  ,NPRODUCT, NSUBPRODUCT, CSAUDATYPE";
                    tmpSQLStmt = tmpSQLStmt + "  ,CCLEAREXCHCODE, CCLEARBOOKTYPECODE, NCLEARVALLAN)";
                    tmpSQLStmt = tmpSQLStmt + "  VALUES ( :pFirmnumber, :pExchcode, :pGroupcode, :pBuysell";
                    // The date is formatted and parsed with matching day-month-year masks, so
                    // change both together. The time of day is dropped.
                    tmpSQLStmt = tmpSQLStmt + "  , :pScripcode, " + tnvallan + ", TO_DATE('" + tdSaudadate.ToString("dd-MM-yyyy") + "', 'DD-MM-YYYY'), :tcclientcode, :tnQuantity";
                    tmpSQLStmt = tmpSQLStmt + "  , :tninstmark, :tnMarket, :tnNetrate, :tcSpecialind";
                    // DLOGINTIME comes from the database server's clock through Systimestamp, not
                    // from the application's clock.
                    tmpSQLStmt = tmpSQLStmt + "  , :tcTerminalid, :tcBranch, :tnBroncont, Systimestamp";
                    // Product, subproduct, vallan and clear vallan are the same for every inserted
                    // row.
                    tmpSQLStmt = tmpSQLStmt + "  , :tnTransaction, :tnSubTransaction, " + tnProduct + ", " + tnSubProduct + "";
                    tmpSQLStmt = tmpSQLStmt + "  , :pSaudatype, :pClearexchcode, :pClearbooktypecode, " + tnClearvallan + ")";

                    myCommand.CommandText = tmpSQLStmt;
                    // Every array-bound parameter below must hold exactly this many elements: one
                    // per allocation, inserted in a single round trip.
                    myCommand.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());
                    myCommand.Parameters.Clear();
                    // Each parameter receives the caller's array for one allocation field. The
                    // parameter names, not the p numbers, decide which placeholder each array
                    // fills; for example, p3 feeds :tnTransaction and p1 feeds :tcclientcode.
                    p3.Value = tnTransaction;
                    p4.Value = tnSubTransaction;
                    p1.Value = tcclientcode;
                    p2.Value = tnQuantity;
                    p11.Value = tninstmark;
                    p5.Value = tnMarket;
                    p6.Value = tnNetrate;
                    p10.Value = tnBroncont;
                    p7.Value = tcSpecialind;
                    p8.Value = tcTerminalid;
                    p9.Value = tcBranch;
                    OracleParameter p33 = myCommand.Parameters.Add(p3);
                    OracleParameter p34 = myCommand.Parameters.Add(p4);
                    OracleParameter p38 = myCommand.Parameters.Add(p1);
                    OracleParameter p39 = myCommand.Parameters.Add(p2);
                    myCommand.Parameters.Add(p11);
                    myCommand.Parameters.Add(p5);
                    myCommand.Parameters.Add(p6);
                    OracleParameter p43 = myCommand.Parameters.Add(p10);
                    myCommand.Parameters.Add(p7);
                    OracleParameter p45 = myCommand.Parameters.Add(p8);
                    myCommand.Parameters.Add(p9);
                    // These keys are added after ArrayBindCount was set, so each becomes an array
                    // of tcclientcode.Count() copies. That matches the length of the caller's
                    // arrays bound above.
                    BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                    BindText(myCommand, "pExchcode", tcExchcode);
                    BindText(myCommand, "pGroupcode", tcgroupcode);
                    BindText(myCommand, "pBuysell", tcBuysell);
                    BindText(myCommand, "pScripcode", tcScripcode);
                    BindText(myCommand, "pSaudatype", tcSaudatype);
                    BindText(myCommand, "pClearexchcode", tcClearexchcode);
                    BindText(myCommand, "pClearbooktypecode", tcClearbooktypecode);
                    // One ExecuteNonQuery sends every allocation row in a single call. A database
                    // error on any row surfaces as an OracleException, and the catch then rolls
                    // back everything this call has written.
                    int rowsInserted = myCommand.ExecuteNonQuery();

                    // This list is empty when tcclientcode is empty, and then the refresh is
                    // skipped.
                    if (ldaCashrestArray8.Count > 0)
                    {
                        tmpSQLStmt = "";
                        tmpSQLStmt = tmpSQLStmt + "UPDATE TBLSHARELEDGER A";
                        tmpSQLStmt = tmpSQLStmt + " SET A.DLOGINTIME = Systimestamp";
                        // lctemp is always "Z" or "N", so only rows with that choice indicator get
                        // the fresh login time.
                        tmpSQLStmt = tmpSQLStmt + " WHERE A.CFIRMNUMBER = :pFirmnumber AND A.CCHOICEIND = '" + lctemp + "'";
                        // The update runs once for each distinct client code in Array8. With
                        // Array8 = {C1, C2}, ArrayBindCount is 2 and pFirmnumber is repeated
                        // twice, so rows for C1 and then C2 get the server time.
                        tmpSQLStmt = tmpSQLStmt + "  AND A.CCLIENT1 = :tcclientcode";
                        myCommand.CommandText = tmpSQLStmt;
                        // This count is the number of distinct clients, which replaces the
                        // insert's per-allocation count.
                        myCommand.ArrayBindCount = ldaCashrestArray8.Count();
                        myCommand.Parameters.Clear();
                        // p1 now carries the distinct client array instead of the allocation
                        // array. Its name keeps it bound to :tcclientcode.
                        p1.Value = ldaCashrestArray8.ToArray();
                        myCommand.Parameters.Add(p1);
                        BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                        int rowsClient = myCommand.ExecuteNonQuery();
                    }

                    // Same refresh narrowed to this scrip, run over the distinct client codes in
                    // Array11.
                    if (ldaCashrestArray11.Count > 0)
                    {
                        tmpSQLStmt = "";
                        tmpSQLStmt = tmpSQLStmt + "UPDATE TBLSHARELEDGER A";
                        tmpSQLStmt = tmpSQLStmt + " SET A.DLOGINTIME = Systimestamp";
                        // Adding CSCRIPCODE limits this second refresh to this scrip's rows for
                        // each client. Those rows get the timestamp a second time within the same
                        // call.
                        tmpSQLStmt = tmpSQLStmt + " WHERE A.CFIRMNUMBER = :pFirmnumber AND A.CSCRIPCODE = :pScripcode AND A.CCHOICEIND = '" + lctemp + "'";
                        tmpSQLStmt = tmpSQLStmt + "  AND A.CCLIENT1 = :tcclientcode";
                        myCommand.CommandText = tmpSQLStmt;
                        myCommand.ArrayBindCount = ldaCashrestArray11.Count();
                        myCommand.Parameters.Clear();
                        p1.Value = ldaCashrestArray11.ToArray();
                        myCommand.Parameters.Add(p1);
                        BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                        BindText(myCommand, "pScripcode", tcScripcode);
                        int rowsClientScrip = myCommand.ExecuteNonQuery();
                    }

                    // Ledger2 is rebuilt for this scrip from TBLSHARELEDGER. The delete must come
                    // first so the copy does not duplicate rows. The copy must follow the insert
                    // and the timestamp refresh so it carries both.
                    tmpSQLStmt = "";
                    tmpSQLStmt = tmpSQLStmt + "DELETE /*+HINT*/ FROM ";
                    tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER2";
                    tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER = :pFirmnumber";
                    tmpSQLStmt = tmpSQLStmt + "  AND CEXCHCODE  = :pExchcode";
                    tmpSQLStmt = tmpSQLStmt + "  AND CGROUPCODE = :pGroupcode";
                    tmpSQLStmt = tmpSQLStmt + "  AND NVALLAN  = " + tnvallan + "";
                    tmpSQLStmt = tmpSQLStmt + "  AND CSCRIPCODE  = :pScripcode";
                    myCommand.CommandText = tmpSQLStmt;
                    // ArrayBindCount is still set from the previous statement. Resetting it to 1
                    // makes BindText build one-element arrays, so the statement runs once.
                    myCommand.ArrayBindCount = 1;
                    myCommand.Parameters.Clear();
                    BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                    // The delete and the copy below must pad the exchange and scrip codes the same
                    // way, or they select different rows. For example, "AB" is bound as "AB  " and
                    // as "AB" followed by eight spaces.
                    BindText(myCommand, "pExchcode", tcExchcode.PadRight(4, ' '));
                    BindText(myCommand, "pGroupcode", tcgroupcode);
                    BindText(myCommand, "pScripcode", tcScripcode.PadRight(10, ' '));
                    // This removes every ledger2 row for the scrip and contract, not only rows for
                    // the clients in this call. The copy that follows puts back all matching
                    // TBLSHARELEDGER rows.
                    myCommand.ExecuteNonQuery();

                    tmpSQLStmt = "";
                    tmpSQLStmt = tmpSQLStmt + "INSERT /*+HINT*/ INTO TBLSHARELEDGER2";
                    // SELECT * only works while both ledger tables keep the same column list and
                    // order.
                    tmpSQLStmt = tmpSQLStmt + " SELECT * FROM TBLSHARELEDGER";
                    tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER = :pFirmnumber";
                    tmpSQLStmt = tmpSQLStmt + "  AND CEXCHCODE  = :pExchcode";
                    tmpSQLStmt = tmpSQLStmt + "  AND CGROUPCODE = :pGroupcode";
                    tmpSQLStmt = tmpSQLStmt + "  AND NVALLAN  = " + tnvallan + "";
                    tmpSQLStmt = tmpSQLStmt + "  AND CSCRIPCODE  = :pScripcode";
                    myCommand.CommandText = tmpSQLStmt;
                    myCommand.ArrayBindCount = 1;
                    myCommand.Parameters.Clear();
                    BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                    BindText(myCommand, "pExchcode", tcExchcode.PadRight(4, ' '));
                    BindText(myCommand, "pGroupcode", tcgroupcode);
                    BindText(myCommand, "pScripcode", tcScripcode.PadRight(10, ' '));
                    // The copy selects with the same firm, exchange, group, vallan and scrip
                    // filters as the delete above, so the removed and re-copied scopes line up.
                    int x = myCommand.ExecuteNonQuery();


                }
                else
                {
                    // Non-cash path. No choice indicator is derived here, and no timestamp refresh
                    // or ledger2 rebuild follows the insert.
                    if (tcOperation == "E" && tcSaudatype == "N")
                    {
                        // This reversal repeats the cash path's lookup and per-key updates. A
                        // change to either copy has to be made in the other as well to keep the
                        // two segments in step.
                        moDataTable.Clear();

                        tmpSQLStmt = "";
                        tmpSQLStmt = tmpSQLStmt + " Select nBackoffice from  tblInstrumentMst where cFirmnumber= :pFirmnumber ";
                        tmpSQLStmt = tmpSQLStmt + "and cExchcode = :pExchcode";
                        tmpSQLStmt = tmpSQLStmt + " and cGroupcode = :pGroupcode";
                        tmpSQLStmt = tmpSQLStmt + " and nVallan =" + tnvallan + "";
                        tmpSQLStmt = tmpSQLStmt + " and cScripcode = :pScripcode";
                        tmpSQLStmt = tmpSQLStmt + " and cOldClientid= :pOldClientid";
                        tmpSQLStmt = tmpSQLStmt + " and nInstmark =" + tnOldInstmrk + "";
                        tmpSQLStmt = tmpSQLStmt + " and cBuysell= :pBuysell";
                        OracleCommand moSelectCommand = new OracleCommand(tmpSQLStmt, myConnection);
                        moSelectCommand.BindByName = true;
                        BindText(moSelectCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                        BindText(moSelectCommand, "pExchcode", tcExchcode);
                        BindText(moSelectCommand, "pGroupcode", tcgroupcode);
                        BindText(moSelectCommand, "pScripcode", tcScripcode);
                        BindText(moSelectCommand, "pOldClientid", tcOldClientid);
                        BindText(moSelectCommand, "pBuysell", tcBuysell);
                        dcLib.moDataadapter = new OracleDataAdapter(moSelectCommand);
                        int rowsfilled = dcLib.moDataadapter.Fill(moDataTable);

                        if (moDataTable.Rows.Count > 0)
                        {
                            for (int i = 0; i <= moDataTable.Rows.Count - 1; ++i)
                            {
                                ldaCashrestArray1.Add(Convert.ToInt64(moDataTable.Rows[i]["nBackoffice"]));
                            }
                        }
                        // As in the cash path, no rows found means nothing is reversed and the
                        // insert runs directly.
                        if (ldaCashrestArray1.Count > 0)
                        {

                            for (int ix = 0; ix <= ldaCashrestArray1.Count() - 1; ix++)
                            {
                                moDataTable.Clear();
                                tmpSQLStmt = "select sum(nNetrate+NBroken) NETRATE, sum(nInstmark) NINSTMARK from tblclientdemat ";
                                dcLib.moDataadapter = new OracleDataAdapter(tmpSQLStmt, myConnection);
                                int rowsAffected4 = dcLib.moDataadapter.Fill(moDataTable);

                                tmpSQLStmt = " UPDATE ";
                                tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER A";
                                tmpSQLStmt = tmpSQLStmt + " SET A.NNETRATE=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NNETRATE -" + moDataTable.Rows[0]["NETRATE"] + " + :tnMarket";
                                tmpSQLStmt = tmpSQLStmt + " ,A.NINSTMARK=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NINSTMARK -" + moDataTable.Rows[0]["NINSTMARK"] + " + :tnInstmark";
                                tmpSQLStmt = tmpSQLStmt + " WHERE A.CCLIENT1= :tnVallan";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.NINSTMARK = :tninstmark";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.CCHOICEIND != 'Z'";

                                myCommand.CommandText = tmpSQLStmt;
                                myCommand.Parameters.Clear();
                                // The same four values as in the cash path are added here in
                                // another order. By-name binding makes both copies bind
                                // identically.
                                myCommand.Parameters.Add("tnMarket", tnNetrate[ix]);
                                myCommand.Parameters.Add("tnInstmark", tninstmark[ix]);
                                myCommand.Parameters.Add("tnVallan", ldaCashrestArray1[ix]);
                                myCommand.Parameters.Add("tninstmark", tninstmark[ix]);
                                int row = myCommand.ExecuteNonQuery();

                                tmpSQLStmt = "";
                                tmpSQLStmt = tmpSQLStmt + " UPDATE ";
                                tmpSQLStmt = tmpSQLStmt + " TBLSHARELEDGER2 A";
                                tmpSQLStmt = tmpSQLStmt + " SET A.NNETRATE=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NNETRATE -" + moDataTable.Rows[0]["NETRATE"] + "";
                                tmpSQLStmt = tmpSQLStmt + " WHERE A.CCLIENT1= :tnVallan";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.CCHOICEIND != 'Z'";

                                myCommand.CommandText = tmpSQLStmt;
                                myCommand.Parameters.Clear();
                                myCommand.Parameters.Add("tnVallan", ldaCashrestArray1[ix]);
                                int roww = myCommand.ExecuteNonQuery();

                                tmpSQLStmt = "";
                                tmpSQLStmt = tmpSQLStmt + " UPDATE ";
                                tmpSQLStmt = tmpSQLStmt + " TBLSHARELEDGER2 A";
                                tmpSQLStmt = tmpSQLStmt + " SET A.NNETRATE=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NNETRATE + :tnMarket";
                                tmpSQLStmt = tmpSQLStmt + " ,A.NINSTMARK=";
                                tmpSQLStmt = tmpSQLStmt + "  A.NINSTMARK -" + moDataTable.Rows[0]["NINSTMARK"] + " + :tnInstmark";
                                tmpSQLStmt = tmpSQLStmt + " WHERE A.CCLIENT1= :tnVallan";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.NINSTMARK = :tninstmark";
                                tmpSQLStmt = tmpSQLStmt + "  AND A.CCHOICEIND != 'Z'";

                                myCommand.CommandText = tmpSQLStmt;
                                myCommand.Parameters.Clear();
                                myCommand.Parameters.Add("tnMarket", tnNetrate[ix]);
                                myCommand.Parameters.Add("tnInstmark", tninstmark[ix]);
                                myCommand.Parameters.Add("tnVallan", ldaCashrestArray1[ix]);
                                myCommand.Parameters.Add("tninstmark", tninstmark[ix]);
                                int rowww = myCommand.ExecuteNonQuery();
                            }

                            // Unlike the cash path's mark, this one also requires CCLIENT2 to
                            // equal the value of p13 at the same array index, bound under the name
                            // tncclient1.
                            tmpSQLStmt = "";
                            tmpSQLStmt = tmpSQLStmt + "UPDATE ";
                            tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER2";
                            tmpSQLStmt = tmpSQLStmt + " SET CCHOICEIND = 'Z'";
                            tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER = :pFirmnumber";
                            tmpSQLStmt = tmpSQLStmt + "  AND CEXCHCODE  = :pExchcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND CGROUPCODE = :pGroupcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND NVALLAN  = '" + tnvallan + "'";
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1 = :tnVallan AND CCLIENT2 = :tncclient1";
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1  <> :pOldClientid";
                            myCommand.CommandText = tmpSQLStmt;
                            myCommand.ArrayBindCount = Convert.ToInt16(ldaCashrestArray1.Count());
                            myCommand.Parameters.Clear();
                            p12.Value = ldaCashrestArray1.ToArray();
                            p13.Value = ldaCashrestArray2.ToArray();
                            myCommand.Parameters.Add(p12);
                            myCommand.Parameters.Add(p13);
                            BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                            BindText(myCommand, "pExchcode", tcExchcode);
                            BindText(myCommand, "pGroupcode", tcgroupcode);
                            BindText(myCommand, "pOldClientid", tcOldClientid);
                            int w = myCommand.ExecuteNonQuery();

                            tmpSQLStmt = "";
                            tmpSQLStmt = tmpSQLStmt + "DELETE  FROM ";
                            tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER2";
                            tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER= :pFirmnumber";
                            tmpSQLStmt = tmpSQLStmt + " AND CEXCHCODE= :pExchcode";
                            tmpSQLStmt = tmpSQLStmt + " AND CGROUPCODE = :pGroupcode";
                            tmpSQLStmt = tmpSQLStmt + " AND NVALLAN = '" + tnvallan + "'";
                            // Here the nBackoffice keys travel in p3 under the name tnTransaction
                            // instead of in p12. The placeholder :tnTransaction is what ties that
                            // array to CCLIENT1.
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1 = :tnTransaction";
                            myCommand.CommandText = tmpSQLStmt;
                            myCommand.ArrayBindCount = Convert.ToInt16(ldaCashrestArray1.Count());
                            myCommand.Parameters.Clear();
                            p3.Value = ldaCashrestArray1.ToArray();
                            myCommand.Parameters.Add(p3);
                            BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                            BindText(myCommand, "pExchcode", tcExchcode);
                            BindText(myCommand, "pGroupcode", tcgroupcode);
                            myCommand.ExecuteNonQuery();

                            tmpSQLStmt = "";
                            tmpSQLStmt = tmpSQLStmt + "DELETE /*+HINT*/ FROM ";
                            tmpSQLStmt = tmpSQLStmt + "TBLSHARELEDGER";
                            tmpSQLStmt = tmpSQLStmt + " WHERE CFIRMNUMBER = :pFirmnumber";
                            tmpSQLStmt = tmpSQLStmt + "  AND CEXCHCODE = :pExchcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND CGROUPCODE = :pGroupcode";
                            tmpSQLStmt = tmpSQLStmt + "  AND NVALLAN = '" + tnvallan + "'";
                            // The ledger delete uses the same p3 key array and filters as the
                            // ledger2 delete above, so both tables drop rows for the same reversed
                            // keys.
                            tmpSQLStmt = tmpSQLStmt + "  AND CCLIENT1 = :tnTransaction";
                            myCommand.CommandText = tmpSQLStmt;
                            myCommand.ArrayBindCount = Convert.ToInt16(ldaCashrestArray1.Count());
                            myCommand.Parameters.Clear();
                            p3.Value = ldaCashrestArray1.ToArray();
                            myCommand.Parameters.Add(p3);
                            BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                            BindText(myCommand, "pExchcode", tcExchcode);
                            BindText(myCommand, "pGroupcode", tcgroupcode);
                            myCommand.ExecuteNonQuery();
                        }
                    }


                    // Unlike the cash insert, this one also stores strike price and option type.
                    // tnStrikeprice and tcOptiontype therefore need one entry per allocation too.
                    tmpSQLStmt = "";
                    // Apart from NSTRIKEPRICE and COPTIONTYPE, this column list is the same as the
                    // cash insert's. A column change there normally needs the same change here.
                    tmpSQLStmt = tmpSQLStmt + " INSERT /*+HINT*/ INTO TBLSHARELEDGER";
                    tmpSQLStmt = tmpSQLStmt + "(CFIRMNUMBER, CEXCHCODE, CGROUPCODE, CBUYSELL";
                    tmpSQLStmt = tmpSQLStmt + "  ,CSCRIPCODE, NVALLAN, DSAUDADATE, CCLIENT1, NQUANTITY";
                    tmpSQLStmt = tmpSQLStmt + "  ,NINSTMARK, NMARKET,NNETRATE, CORDERTYPE";
                    tmpSQLStmt = tmpSQLStmt + "  ,CTERMINALID, CBRANCH, NBRONCONT";
                    tmpSQLStmt = tmpSQLStmt + "  ,DLOGINTIME, NTRANSACTION, NSUBTRANSACTION";
                    tmpSQLStmt = tmpSQLStmt + "  ,NPRODUCT, NSUBPRODUCT, CSAUDATYPE";
                    tmpSQLStmt = tmpSQLStmt + "  ,CCLEAREXCHCODE, CCLEARBOOKTYPECODE, NCLEARVALLAN, NSTRIKEPRICE, COPTIONTYPE)";
                    tmpSQLStmt = tmpSQLStmt + "  VALUES ( :pFirmnumber, :pExchcode, :pGroupcode, :pBuysell";
                    // The date mask and inlined numbers match the cash insert, so the same
                    // tdSaudadate gives the same DSAUDADATE on both paths.
                    tmpSQLStmt = tmpSQLStmt + "  , :pScripcode, " + tnvallan + ", TO_DATE('" + tdSaudadate.ToString("dd-MM-yyyy") + "', 'DD-MM-YYYY'), :tcclientcode, :tnQuantity";
                    tmpSQLStmt = tmpSQLStmt + "  , :tninstmark, :tnMarket, :tnNetrate, :tcSpecialind";
                    tmpSQLStmt = tmpSQLStmt + "  , :tcTerminalid, :tcBranch, :tnBroncont, Systimestamp";
                    tmpSQLStmt = tmpSQLStmt + "  , :tnTransaction, :tnSubTransaction, " + tnProduct + ", " + tnSubProduct + "";
                    tmpSQLStmt = tmpSQLStmt + "  , :pSaudatype, :pClearexchcode, :pClearbooktypecode, " + tnClearvallan + ", :tnStrikeprice, :tcOptiontype)";


                    myCommand.CommandText = tmpSQLStmt;
                    // CommandType and BindByName were already set when the transaction began.
                    // Setting them again here does not change the outcome.
                    myCommand.CommandType = CommandType.Text;
                    myCommand.BindByName = true;
                    myCommand.ArrayBindCount = Convert.ToInt32(tcclientcode.Count());


                    // These two parameters are created here because only this insert writes strike
                    // price and option type. Neither is given a direction, and ODP.NET parameters
                    // default to Input.
                    OracleParameter p23 = new OracleParameter("tnStrikeprice", OracleDbType.Double, 10);
                    OracleParameter p24 = new OracleParameter("tcOptiontype", OracleDbType.Char, 2);


                    p1.Value = tcclientcode;
                    p2.Value = tnQuantity;
                    p3.Value = tnTransaction;
                    p4.Value = tnSubTransaction;
                    p5.Value = tnMarket;
                    p6.Value = tnNetrate;
                    p7.Value = tcSpecialind;
                    p8.Value = tcTerminalid;
                    p9.Value = tcBranch;
                    p10.Value = tnBroncont;
                    p11.Value = tninstmark;
                    p23.Value = tnStrikeprice;
                    p24.Value = tcOptiontype;

                    // Parameters are added out of placeholder order; p24 goes before p23. This
                    // works only because of BindByName.
                    myCommand.Parameters.Clear();
                    OracleParameter p35 = myCommand.Parameters.Add(p3);
                    OracleParameter p36 = myCommand.Parameters.Add(p4);
                    OracleParameter p40 = myCommand.Parameters.Add(p1);
                    OracleParameter p41 = myCommand.Parameters.Add(p2);
                    OracleParameter p42 = myCommand.Parameters.Add(p11);
                    myCommand.Parameters.Add(p5);
                    myCommand.Parameters.Add(p6);
                    OracleParameter p44 = myCommand.Parameters.Add(p10);
                    myCommand.Parameters.Add(p7);
                    OracleParameter p46 = myCommand.Parameters.Add(p8);
                    OracleParameter p47 = myCommand.Parameters.Add(p9);
                    myCommand.Parameters.Add(p24);
                    OracleParameter p48 = myCommand.Parameters.Add(p23);
                    // As in the cash insert, each text key is expanded to one copy per allocation
                    // because ArrayBindCount was set above.
                    BindText(myCommand, "pFirmnumber", Convert.ToString(dcLib.gcFirmnumber));
                    BindText(myCommand, "pExchcode", tcExchcode);
                    BindText(myCommand, "pGroupcode", tcgroupcode);
                    BindText(myCommand, "pBuysell", tcBuysell);
                    BindText(myCommand, "pScripcode", tcScripcode);
                    BindText(myCommand, "pSaudatype", tcSaudatype);
                    BindText(myCommand, "pClearexchcode", tcClearexchcode);
                    BindText(myCommand, "pClearbooktypecode", tcClearbooktypecode);
                    int rowsInserted = myCommand.ExecuteNonQuery();


                }
                // The commit is reached only after every statement has run without an
                // OracleException.
                myTxn.Commit();

                // The command is disposed here only, on the path that committed.
                myCommand.Dispose();
                myCommand = null;

                // Callers read "Y" as success. Any other value is the database error text.
                a = "Y";
            }
            catch (OracleException vEx)
            {
                // Rolling back undoes the reversal and the insert together, so the ledger is never
                // left with only one of them.
                myTxn.Rollback();
                // The message and stack trace are written to exception.txt before the message is
                // returned.
                bllBase.FileWrite("exception.txt", vEx.Message + "------------------" + vEx.StackTrace);
                a = vEx.Message;
            }
            catch (Exception)
            {
                // Closing and disposing here is required because throw skips the cleanup after the
                // try. Without it, the connection would stay open after every failure that is not
                // an OracleException.
                myTxn?.Rollback();
                myConnection.Close();
                myConnection.Dispose();
                throw;
            }
            // Reached after a commit or after a caught OracleException.
            myConnection.Close();
            myConnection.Dispose();
            myConnection = null;

            return a;
        }

        /// <summary>
        /// Used with both myCommand and the separate select commands. It never clears parameters,
        /// so each caller clears Parameters itself when the statement changes.
        /// </summary>
        private static void BindText(OracleCommand command, string name, string value)
        {
            // Under array binding every parameter needs ArrayBindCount values, so a scalar key is
            // repeated to that length; with a count of 3, "X" is bound as {"X","X","X"}. Set
            // ArrayBindCount before calling this, or the lengths will not line up.
            object boundValue = command.ArrayBindCount > 0
                ? (object)Enumerable.Repeat(value, command.ArrayBindCount).ToArray()
                : value;
            // Reusing a parameter that already exists under this name keeps one parameter per name
            // when Parameters has not been cleared.
            if (command.Parameters.Contains(name))
            {
                // Only Value is replaced. A parameter that already exists under this name keeps
                // the OracleDbType it was created with, which may not be Char.
                command.Parameters[name].Value = boundValue;
            }
            else
            {
                // Every key bound through here is typed as fixed-width Char.
                command.Parameters.Add(name, OracleDbType.Char, boundValue, ParameterDirection.Input);
            }
        }
    }
}
