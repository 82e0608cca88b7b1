/*
 * Builds a pipe-delimited payment upload text file from three XML inputs and Oracle ledger, bank
 * and journal data, writing one line for each payment row with a non-zero net amount. The method
 * first checks the shared connection, the process bitness and the input files, then loads the XML
 * into DataTables and reads the firm's ledger master twice: once keyed for Find and once for
 * Select filtering. For each payment it picks a debit account, a debit ledger alias and a running
 * record number, either from in-memory counters held in the XML tables or from a database
 * sequence. It then reads the latest bank journal reference, an institution code and the narration
 * lines, and appends one line. State is shared through loLdcommon: its connection, firm and year
 * values, its error message and the data adapter it reassigns for every query.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// Returns true and sets tcPaymentexportfile to the written path on success; on any failure
        /// it returns false with loLdcommon.gcErrormessage set, and closes the connection on every
        /// path that detects a problem or throws. A non-zero tnRtgsgeneratechequeno sends NEFT,
        /// RTGS and GENERATE rows to a database sequence for their record number,
        /// tnUsecommonsequence selects the common sequence table instead of per-mode columns, and
        /// tnPurpose is copied into the last field of every line.
        /// </summary>
        public bool Paytoreleasesave(string tcPayxmlfile, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, Ldcommon.ldclasslibrary loLdcommon, string tcPayformulaxmlfile, string tcPaytrfxmlfile, string tcFilepath, string tcExchangecode, DateTime tdVoucherdate, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out string tcPaymentexportfile, int tnRtgsgeneratechequeno, int tnUsecommonsequence, int tnPurpose)
        {
            // Declared outside the try so the catch block can log the text of the last query that
            // was built.
            string lcOraquery = string.Empty;
            // An out parameter must be assigned before any return, so it starts as null and is
            // only replaced after the file has been fully written.
            tcPaymentexportfile = null;
            // Kept outside the try so the catch block can close a writer that was opened before an
            // exception, and can skip this when the failure came before the file existed.
            StreamWriter loStreamWriter = null;

            try
            {
                // Nothing else runs on a closed connection, so this early exit leaves the
                // connection untouched rather than closing it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Payment Excel Export, Database Connection Is Not Open";
                    return false;
                }

                // True only when a 32-bit process runs on a 64-bit operating system; that
                // combination stops the export here with the message below.
                bool is64 = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;

                if (is64)
                {
                    loLdcommon.gcErrormessage = "Please operate this Excel File Export only using 32-bit Microsoft Office on your 64-bit System!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // All three XML files are checked before any is read, so a missing file produces a
                // message that names it instead of a ReadXml exception.
                if (!File.Exists(tcPayxmlfile))
                {
                    loLdcommon.gcErrormessage = "Xml File " + tcPayxmlfile + " Doesn't Exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                if (!File.Exists(tcPayformulaxmlfile))
                {
                    loLdcommon.gcErrormessage = "Xml File " + tcPayformulaxmlfile + " Doesn't Exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                if (!File.Exists(tcPaytrfxmlfile))
                {
                    loLdcommon.gcErrormessage = "Xml File " + tcPaytrfxmlfile + " Doesn't Exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                DataTable loPaydefaulttable = new DataTable();
                XmlReadMode loPaydefaultxmlmode = loPaydefaulttable.ReadXml(tcPayxmlfile);

                // Exactly two rows are required because later code reads row 0 as the default for
                // NEFT and RTGS payments and row 1 as the default for every other cheque value,
                // each with its own bankaccnumber, ledgeralias and maxrecno counter.
                if (loPaydefaulttable.Rows.Count != 2)
                {
                    loLdcommon.gcErrormessage = "Xml File First Tag Must Have 2 Key In Agency, Authenticationcode";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // Ledger master for the current firm, keyed by ledger code below so that Rows.Find
                // can look up a single ledger later in the loop.
                DataTable loLedger = new DataTable();
                lcOraquery = string.Empty;
                lcOraquery = lcOraquery + "SELECT Ledger.Ledgeralias, Ledger.LedgerCode, Ledger.Ac4name, Ledger.Ac1name,";
                lcOraquery = lcOraquery + "                   Ledger.Ac2name, Ledger.Ac3name, Ledger.Ac5name," + System.Environment.NewLine;
                lcOraquery = lcOraquery + "                   Ledger.ExchangecodedN, Ledger.ExchangecodeG,";
                lcOraquery = lcOraquery + "                   Ledger.LedgerPan, Ledger.Bankaccnumber, Ledger.Bankname," + System.Environment.NewLine;
                lcOraquery = lcOraquery + "                   Ledger.Bankaddress, Ledger.Bank_ifsc,";
                lcOraquery = lcOraquery + "                   Ledger.LedgerName " + System.Environment.NewLine;
                lcOraquery = lcOraquery + "              FROM ";
                lcOraquery = lcOraquery + "                    FTODIN_ACCOUNT.LEDGERMASTER Ledger " + System.Environment.NewLine;
                lcOraquery = lcOraquery + "             WHERE Ledger.Firmnumber = :firmnumber ";

                OracleCommand loLedgercommand = new OracleCommand(lcOraquery, loLdcommon.gcConn);
                loLedgercommand.BindByName = true;
                // The firm number is bound as a named parameter, which BindByName above requires,
                // rather than being concatenated into the SQL text.
                loLedgercommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = Convert.ToString(loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter = new OracleDataAdapter(loLedgercommand);
                int ilrowcount = loLdcommon.moDataadapter.Fill(loLedger);
                // DataColumnCollection lookups ignore case, so the lower-case name matches the
                // column Oracle returns; setting the key fails if two ledgers of the firm share a
                // code.
                loLedger.PrimaryKey = (new DataColumn[] { loLedger.Columns["ledgercode"] });

                DataTable loBank = new DataTable();
                // Bank master keyed by bank name; each payment row's bankaccnumber is later looked
                // up against this key to find a bank name for the narration.
                loBank = loLdmasters.getBankmaster(1, 1, string.Empty, string.Empty, string.Empty, 1, loLdcommon);
                loBank.PrimaryKey = (new DataColumn[] { loBank.Columns["bankname"] });

                DataTable loPayformula = new DataTable();
                XmlReadMode loPayformulaxmlmode = loPayformula.ReadXml(tcPayformulaxmlfile);
                // Payment rows are keyed by ledger alias plus exchange code, so a file with a
                // duplicate pair fails here before any output is written.
                loPayformula.PrimaryKey = (new DataColumn[] { loPayformula.Columns["ledgeralias"], loPayformula.Columns["exchangecode"] });

                // With this report order, DefaultView.ToTable returns a new table in alias then
                // exchange code order, and the loop writes lines in that order; otherwise file
                // order is kept.
                if (loLdcommon.gcReportorder.Trim() == "lgraliasexch")
                {
                    loPayformula.DefaultView.Sort = " ledgeralias, exchangecode";
                    loPayformula = loPayformula.DefaultView.ToTable();
                }

                DataTable loPaytrftable = new DataTable();
                // Transfer table rows map a bankaccnumber to the ledgeralias to debit and a
                // maxrecno counter for that account.
                XmlReadMode loPaytrfxmlmode = loPaytrftable.ReadXml(tcPaytrfxmlfile);

                // Same ledger query loaded into a second table without a primary key; it is only
                // searched with Select on alias and bank name inside the loop.
                DataTable loDefaulttable = new DataTable();
                lcOraquery = string.Empty;
                lcOraquery = lcOraquery + "SELECT Ledger.Ledgeralias, Ledger.LedgerCode, Ledger.Ac4name, Ledger.Ac1name,";
                lcOraquery = lcOraquery + "                   Ledger.Ac2name, Ledger.Ac3name, Ledger.Ac5name," + System.Environment.NewLine;
                lcOraquery = lcOraquery + "                   Ledger.ExchangecodedN, Ledger.ExchangecodeG,";
                lcOraquery = lcOraquery + "                   Ledger.LedgerPan, Ledger.Bankaccnumber, Ledger.Bankname," + System.Environment.NewLine;
                lcOraquery = lcOraquery + "                   Ledger.Bankaddress, Ledger.Bank_ifsc,";
                lcOraquery = lcOraquery + "                   Ledger.LedgerName " + System.Environment.NewLine;
                lcOraquery = lcOraquery + "              FROM ";
                lcOraquery = lcOraquery + "                    FTODIN_ACCOUNT.LEDGERMASTER Ledger " + System.Environment.NewLine;
                lcOraquery = lcOraquery + "             WHERE Ledger.Firmnumber = :firmnumber ";

                OracleCommand loDefaultcommand = new OracleCommand(lcOraquery, loLdcommon.gcConn);
                loDefaultcommand.BindByName = true;
                loDefaultcommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = Convert.ToString(loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter = new OracleDataAdapter(loDefaultcommand);
                int ilrowcount1 = loLdcommon.moDataadapter.Fill(loDefaulttable);

                int lnsrno = 0;

                string lcFilepath = string.Empty;

                // The directory is created from the raw parameter before the empty check below, so
                // an empty tcFilepath is still passed to Createdirectory.
                bool llfolderexist = loLdcommon.Createdirectory(tcFilepath);

                if (llfolderexist == false)
                {
                    loLdcommon.gcErrormessage = "Payment Excel Export, Unable Create Directory At C Drive";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // A blank path falls back to the user's temp folder, otherwise the trimmed path is
                // used.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                DataTable loBankmaxrectable = new DataTable();
                // The name carries a timestamp down to the second; the StreamWriter constructor
                // creates the file or overwrites an existing one with the same name.
                string lcPaymentexportfile = lcFilepath + "\\" + "PaymentExportfile" + System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".txt";

                loStreamWriter = new StreamWriter(lcPaymentexportfile);

                for (int i = 0; i <= loPayformula.Rows.Count - 1; i++)
                {
                    if (Convert.ToDouble(loPayformula.Rows[i]["netamount"]) == 0)
                    {
                        continue;
                    }

                    lcOraquery = string.Empty;
                    // The same table is refilled for each row, so it is cleared first to keep the
                    // previous row's MAX result out of Rows[0].
                    loBankmaxrectable.Clear();

                    string lcVouchertype = "BP";
                    string lcLedgeralias = string.Empty;
                    string lcBankaccnumber = string.Empty;
                    string lcExchangecode = string.Empty;
                    // Stays 0 when no counter or sequence supplies a value, for example a non-zero
                    // paymentmode row whose refno is missing from the transfer file.
                    long lnMxrecno = 0;

                    // Payment mode 0 resolves the debit account from ledger and default data; any
                    // other mode takes the account straight from the row's refno.
                    if (Convert.ToInt32(loPayformula.Rows[i]["paymentmode"]) == 0)
                    {
                        // The counter path is taken when sequence generation is off, or when the
                        // cheque value is anything other than exactly NEFT, RTGS or GENERATE after
                        // trimming; only those three keywords reach the sequence branch when
                        // generation is on.
                        if ((tnRtgsgeneratechequeno == 0) || (loPayformula.Rows[i]["chequenumber"].ToString().Trim() != "NEFT" && loPayformula.Rows[i]["chequenumber"].ToString().Trim() != "RTGS" && loPayformula.Rows[i]["chequenumber"].ToString().Trim() != "GENERATE"))
                        {
                            // RTGS is mapped to NEFT in the bank name filter, so a row with
                            // chequenumber RTGS and alias AB1 searches for ledgeralias 'AB1' and
                            // Bankname 'NEFT'.
                            DataRow[] loLedgerrow1 = loDefaulttable.Select("ledgeralias = '" + Convert.ToString(loPayformula.Rows[i]["ledgeralias"]) + "'" + " and Bankname = '" + loPayformula.Rows[i]["chequenumber"].ToString().Replace("RTGS", "NEFT") + "'");

                            // Even when a ledger matches, NEFT, RTGS and -1 cheque values always
                            // take the default rows from the pay XML instead of the transfer
                            // table.
                            if (loLedgerrow1.Length == 0 || loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "NEFT" || loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "RTGS" || loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "-1")
                            {
                                if ((loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "NEFT") || (loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "RTGS"))
                                {
                                    // The record number is read before the counter is raised: with
                                    // row 0 maxrecno 100, this payment gets 100 and the next NEFT
                                    // or RTGS payment in the same run gets 101. The counter only
                                    // changes in this local table.
                                    lcBankaccnumber = Convert.ToString(loPaydefaulttable.Rows[0]["bankaccnumber"]);
                                    lcLedgeralias = Convert.ToString(loPaydefaulttable.Rows[0]["ledgeralias"]);
                                    lnMxrecno = Convert.ToInt64(loPaydefaulttable.Rows[0]["maxrecno"]);
                                    loPaydefaulttable.Rows[0]["maxrecno"] = Convert.ToInt64(loPaydefaulttable.Rows[0]["maxrecno"]) + 1;
                                }
                                else
                                {
                                    lcBankaccnumber = Convert.ToString(loPaydefaulttable.Rows[1]["bankaccnumber"]);
                                    lcLedgeralias = Convert.ToString(loPaydefaulttable.Rows[1]["ledgeralias"]);
                                    lnMxrecno = Convert.ToInt64(loPaydefaulttable.Rows[1]["maxrecno"]);
                                    loPaydefaulttable.Rows[1]["maxrecno"] = Convert.ToInt64(loPaydefaulttable.Rows[1]["maxrecno"]) + 1;
                                }
                            }
                            else
                            {
                                // The matched ledger's bank account selects a transfer row, which
                                // supplies both the ledger alias to debit and the record number
                                // counter.
                                lcBankaccnumber = Convert.ToString(loLedgerrow1[0]["bankaccnumber"]);
                                DataRow[] loPaytrfrow = loPaytrftable.Select("bankaccnumber = '" + Convert.ToString(loLedgerrow1[0]["bankaccnumber"]) + "'");

                                if (loPaytrfrow.Length > 0)
                                {
                                    lcLedgeralias = Convert.ToString(loPaytrfrow[0]["ledgeralias"]);
                                    lnMxrecno = Convert.ToInt64(loPaytrfrow[0]["maxrecno"]);
                                    loPaytrfrow[0]["maxrecno"] = Convert.ToInt64(loPaytrfrow[0]["maxrecno"]) + 1;
                                }
                                else
                                {
                                    // A matched ledger account with no transfer entry stops the
                                    // whole export; lines already written stay in the closed file,
                                    // but the path is not returned.
                                    loLdcommon.gcErrormessage = "Bank Account " + lcBankaccnumber + " Not Found In Transfer File For Ledger " + Convert.ToString(loPayformula.Rows[i]["ledgeralias"]) + " With Cheque " + Convert.ToString(loPayformula.Rows[i]["chequenumber"]);
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    loStreamWriter.Close();
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            DataTable loTempcheque = new DataTable();

                            // Without the common sequence, the next number comes from a column
                            // that depends on the mode; this branch is reached only for the three
                            // keywords, so one case always sets the query.
                            if (tnUsecommonsequence == 0)
                            {
                                switch (loPayformula.Rows[i]["chequenumber"].ToString().Trim())
                                {
                                    case "RTGS":
                                        lcOraquery = " SELECT nvl(cashjournalrefmaxrecnortgs,0)+1 as maxrecno " + System.Environment.NewLine;
                                        lcOraquery = lcOraquery + " FROM  FTODIN_ACCOUNT.BANKMASTER ";
                                        break;
                                    case "NEFT":
                                        lcOraquery = " Select nvl(CASHJOURNALREFMAXRECNONEFT,0)+1 as maxrecno " + System.Environment.NewLine;
                                        lcOraquery = lcOraquery + " From  FTODIN_ACCOUNT.BANKMASTER ";
                                        break;
                                    case "GENERATE":
                                        lcOraquery = " Select nvl(refmaxrecordsno,0)+1 as maxrecno " + System.Environment.NewLine;
                                        lcOraquery = lcOraquery + " From  FTODIN_ACCOUNT.BANKJOURNALREFNO ";
                                        break;
                                }
                            }
                            else
                            {
                                lcOraquery = " Select nvl(commonjournalrefmaxrecno,0)+1 as maxrecno " + System.Environment.NewLine;
                                lcOraquery = lcOraquery + " From  FTODIN_ACCOUNT.COMMONSEQUENCENO ";
                            }
                            // The query returns the stored value plus one, with NVL treating null
                            // as 0; nothing in this method writes the new value back, so rows in
                            // one run that use the same column receive the same number.
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcOraquery, loLdcommon.gcConn);
                            int ilrowcount2 = loLdcommon.moDataadapter.Fill(loTempcheque);
                            if (loTempcheque.Rows.Count != 0)
                            {
                                lnMxrecno = Convert.ToInt64(loTempcheque.Rows[0]["maxrecno"]);
                            }
                            else
                            {
                                loStreamWriter.Close();
                                loLdcommon.gcErrormessage = "Payment Excel Export, Unable to Update Cheque Sequence";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return false;
                            }
                            // Same account resolution as the counter path, but the counters are
                            // only advanced: lnMxrecno keeps the value read from the database
                            // sequence.
                            DataRow[] loLedgerrow2 = loDefaulttable.Select("ledgeralias = '" + Convert.ToString(loPayformula.Rows[i]["ledgeralias"]) + "'" + " and Bankname = '" + loPayformula.Rows[i]["chequenumber"].ToString().Replace("RTGS", "NEFT") + "'");

                            if (loLedgerrow2.Length == 0 || loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "NEFT" || loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "RTGS" || loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "-1")
                            {
                                if ((loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "NEFT") || (loPayformula.Rows[i]["chequenumber"].ToString().Trim() == "RTGS"))
                                {
                                    lcBankaccnumber = Convert.ToString(loPaydefaulttable.Rows[0]["bankaccnumber"]);
                                    lcLedgeralias = Convert.ToString(loPaydefaulttable.Rows[0]["ledgeralias"]);
                                    loPaydefaulttable.Rows[0]["maxrecno"] = Convert.ToInt64(loPaydefaulttable.Rows[0]["maxrecno"]) + 1;
                                }
                                else
                                {
                                    lcBankaccnumber = Convert.ToString(loPaydefaulttable.Rows[1]["bankaccnumber"]);
                                    lcLedgeralias = Convert.ToString(loPaydefaulttable.Rows[1]["ledgeralias"]);
                                    loPaydefaulttable.Rows[1]["maxrecno"] = Convert.ToInt64(loPaydefaulttable.Rows[1]["maxrecno"]) + 1;
                                }
                            }
                            else
                            {
                                lcBankaccnumber = Convert.ToString(loLedgerrow2[0]["bankaccnumber"]);
                                DataRow[] loPaytrfrow1 = loPaytrftable.Select("bankaccnumber = '" + Convert.ToString(loLedgerrow2[0]["bankaccnumber"]) + "'");

                                if (loPaytrfrow1.Length > 0)
                                {
                                    lcLedgeralias = Convert.ToString(loPaytrfrow1[0]["ledgeralias"]);
                                    loPaytrfrow1[0]["maxrecno"] = Convert.ToInt64(loPaytrfrow1[0]["maxrecno"]) + 1;
                                }
                                else
                                {
                                    loLdcommon.gcErrormessage = "Bank Account " + lcBankaccnumber + " Not Found In Transfer File For Ledger " + Convert.ToString(loPayformula.Rows[i]["ledgeralias"]) + " With Cheque " + Convert.ToString(loPayformula.Rows[i]["chequenumber"]);
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    loStreamWriter.Close();
                                    return false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For non-zero payment modes the row's refno is the debit account and the
                        // row's own alias is the ledger to debit.
                        lcBankaccnumber = Convert.ToString(loPayformula.Rows[i]["refno"]);
                        lcLedgeralias = Convert.ToString(loPayformula.Rows[i]["ledgeralias"]);
                        if ((tnRtgsgeneratechequeno == 0) || (loPayformula.Rows[i]["chequenumber"].ToString().Trim() != "NEFT" && loPayformula.Rows[i]["chequenumber"].ToString().Trim() != "RTGS" && loPayformula.Rows[i]["chequenumber"].ToString().Trim() != "GENERATE"))
                        {
                            // A refno found in the transfer file supplies and advances that
                            // account's counter; a refno not found there leaves lnMxrecno at 0
                            // without an error.
                            DataRow[] loLedgerrow3 = loPaytrftable.Select("bankaccnumber = '" + lcBankaccnumber + "'");

                            if (loLedgerrow3.Length > 0)
                            {
                                lnMxrecno = Convert.ToInt64(loLedgerrow3[0]["maxrecno"]);
                                loLedgerrow3[0]["maxrecno"] = Convert.ToInt64(loLedgerrow3[0]["maxrecno"]) + 1;
                            }
                        }
                        else
                        {
                            DataTable loTempcheque1 = new DataTable();
                            if (tnUsecommonsequence == 0)
                            {
                                switch (loPayformula.Rows[i]["chequenumber"].ToString().Trim())
                                {
                                    case "RTGS":
                                        lcOraquery = " SELECT nvl(cashjournalrefmaxrecnortgs,0)+1 as maxrecno " + System.Environment.NewLine;
                                        lcOraquery = lcOraquery + " FROM  FTODIN_ACCOUNT.BANKMASTER ";
                                        break;
                                    case "NEFT":
                                        lcOraquery = " Select nvl(CASHJOURNALREFMAXRECNONEFT,0)+1 as maxrecno " + System.Environment.NewLine;
                                        lcOraquery = lcOraquery + " From  FTODIN_ACCOUNT.BANKMASTER ";
                                        break;
                                    case "GENERATE":
                                        lcOraquery = " Select nvl(refmaxrecordsno,0)+1 as maxrecno " + System.Environment.NewLine;
                                        lcOraquery = lcOraquery + " From  FTODIN_ACCOUNT.BANKJOURNALREFNO ";
                                        break;
                                }
                            }
                            else
                            {
                                lcOraquery = " Select nvl(commonjournalrefmaxrecno,0)+1 as maxrecno " + System.Environment.NewLine;
                                lcOraquery = lcOraquery + " From  FTODIN_ACCOUNT.COMMONSEQUENCENO ";
                            }

                            loLdcommon.moDataadapter = new OracleDataAdapter(lcOraquery, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.Fill(loTempcheque1);
                            if (loTempcheque1.Rows.Count != 0)
                            {
                                lnMxrecno = Convert.ToInt64(loTempcheque1.Rows[0]["maxrecno"]);
                            }
                            else
                            {
                                loStreamWriter.Close();
                                loLdcommon.gcErrormessage = "Payment Excel Export, Unable To Update Cheque Sequence";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return false;
                            }
                        }
                    }
                    // From here lcExchangecode holds the cheque value of the row, not the
                    // tcExchangecode argument; it appears in messages, in the ledger lookup and in
                    // a late field of the line.
                    lcExchangecode = Convert.ToString(loPayformula.Rows[i]["chequenumber"]);

                    // Every mode must end with a ledger alias, because it keys the journal query
                    // below and forms part of the from-account field.
                    if (String.IsNullOrEmpty(lcLedgeralias))
                    {
                        loLdcommon.gcErrormessage = "Ledgeralias From " + lcBankaccnumber + " Can't Be Blank For " + lcExchangecode + " Mode";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        loStreamWriter.Close();
                        return false;
                    }
                    // Latest BP journal reference for the chosen alias in the current firm and
                    // financial year; the result becomes the numeric part of the from-account.
                    lcOraquery = "Select Max(refrecno) As maxrecno from FTODIN_ACCOUNT.BANKJOURNAL WHERE Firmnumber = :firmnumber";
                    lcOraquery = lcOraquery + " and Financialyear = :financialyear and Ledgeralias = :ledgeralias and Vouchertype = :vouchertype";
                    OracleCommand loBankmaxcommand = new OracleCommand(lcOraquery, loLdcommon.gcConn);
                    loBankmaxcommand.BindByName = true;
                    loBankmaxcommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = Convert.ToString(loLdcommon.gcFirmnumber);
                    loBankmaxcommand.Parameters.Add("financialyear", OracleDbType.Varchar2).Value = Convert.ToString(loLdcommon.gcFinancialyear);
                    loBankmaxcommand.Parameters.Add("ledgeralias", OracleDbType.Varchar2).Value = lcLedgeralias;
                    loBankmaxcommand.Parameters.Add("vouchertype", OracleDbType.Varchar2).Value = lcVouchertype;
                    loLdcommon.moDataadapter = new OracleDataAdapter(loBankmaxcommand);
                    int ilRowCount3 = loLdcommon.moDataadapter.Fill(loBankmaxrectable);
                    // MAX always returns one row, so this guards only against a fill that returned
                    // nothing; a null MAX reaches Convert.ToInt32 below and is handled by the
                    // catch block.
                    if (loBankmaxrectable.Rows.Count == 0)
                    {
                        loStreamWriter.Close();
                        loLdcommon.gcErrormessage = "Payment Excel Export, Unable To Update Bank Sequence";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                    }
                    int lnBankmaxrecno = Convert.ToInt32(loBankmaxrectable.Rows[0]["maxrecno"]);
                    string lcBankmaxrecno = lnBankmaxrecno.ToString().Trim();

                    // Voucher type, alias padded to five characters and the journal number
                    // zero-padded to seven: alias AB1 with maxrecno 42 gives "BPAB1  0000042".
                    // Aliases longer than five characters are kept whole, so the field grows.
                    string lcFromaccount = lcVouchertype + lcLedgeralias.PadRight(5, ' ') + lcBankmaxrecno.PadLeft(7, '0');

                    // Fixed values written into every line: debit side, transaction mode 005,
                    // narration marker, flag N, amount 0 and creditor code type ALPHA.
                    string lcdrCr = "DR";

                    string lcTransmode = "005";

                    string lcSpecialnarration = "SPECNARR";

                    string lcEnt_Byrdord_Say = "N";

                    string lcCreditorcodetype = "ALPHA";

                    int lnEnt_Bydord_Amt = 0;

                    DataTable loBankins = new DataTable();

                    // Institution lookup for the payment's alias and the tcExchangecode argument,
                    // limited to the first matching row by ROWNUM.
                    lcOraquery = "SELECT institutionid, system_inserted ";
                    lcOraquery += "FROM tuba_bankinstitution_mst";
                    lcOraquery = lcOraquery + " WHERE firmnumber = :firmnumber";
                    lcOraquery = lcOraquery + " AND ledgeralias = :ledgeralias";
                    lcOraquery = lcOraquery + " AND exchangecode = :exchangecode";
                    lcOraquery += " AND ROWNUM = 1";

                    OracleCommand loBankinscommand = new OracleCommand(lcOraquery, loLdcommon.gcConn);
                    loBankinscommand.BindByName = true;
                    loBankinscommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = Convert.ToString(loLdcommon.gcFirmnumber);
                    loBankinscommand.Parameters.Add("ledgeralias", OracleDbType.Varchar2).Value = Convert.ToString(loPayformula.Rows[i]["ledgeralias"]);
                    loBankinscommand.Parameters.Add("exchangecode", OracleDbType.Varchar2).Value = tcExchangecode;
                    loLdcommon.moDataadapter = new OracleDataAdapter(loBankinscommand);
                    int ilrowcount11 = loLdcommon.moDataadapter.Fill(loBankins);

                    // The exchange code argument is the default for the institution field unless
                    // the lookup below replaces it.
                    string lcDefaultexcode = tcExchangecode;

                    // Only when the matched record has system_inserted equal to 0 is the first
                    // institutionid for the alias fetched, ignoring exchange code; otherwise
                    // tcExchangecode is written as is.
                    if (Convert.ToInt16(loBankins.Rows[0]["system_inserted"]) == 0)
                    {
                        loBankins.Clear();
                        lcOraquery = "SELECT institutionid ";
                        lcOraquery += "FROM tuba_bankinstitution_mst";
                        lcOraquery = lcOraquery + " WHERE firmnumber = :firmnumber";
                        lcOraquery = lcOraquery + " AND ledgeralias = :ledgeralias";
                        lcOraquery += " AND ROWNUM = 1";

                        OracleCommand loBankinscommand1 = new OracleCommand(lcOraquery, loLdcommon.gcConn);
                        loBankinscommand1.BindByName = true;
                        loBankinscommand1.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = Convert.ToString(loLdcommon.gcFirmnumber);
                        loBankinscommand1.Parameters.Add("ledgeralias", OracleDbType.Varchar2).Value = Convert.ToString(loPayformula.Rows[i]["ledgeralias"]);
                        loLdcommon.moDataadapter = new OracleDataAdapter(loBankinscommand1);
                        int ilrowcount12 = loLdcommon.moDataadapter.Fill(loBankins);

                        if (loBankins.Rows.Count != 0)
                        {
                            lcDefaultexcode = Convert.ToString(loBankins.Rows[0]["institutionid"]);
                        }
                    }

                    // The narration arguments are used unless a ledger matches the cheque value,
                    // in which case all four lines come from that ledger's templates.
                    string lcNarration1 = tcNarrationline1;
                    string lcNarration2 = tcNarrationline2;
                    string lcNarration3 = tcNarrationline3;
                    string lcNarration4 = tcNarrationline4;
                    string lcOut = string.Empty;

                    // The ledger table is keyed by ledger code, so the trimmed cheque value is the
                    // lookup key here; a miss keeps the caller's narration text.
                    DataRow loPayformularow = loLedger.Rows.Find(new object[] { lcExchangecode.Trim() });

                    if (loPayformularow != null)
                    {
                        // Bank name and cheque number fall back to empty strings when missing, and
                        // are passed with the static narration, particulars, client code and alias
                        // into PaymentnarrationLegend for each of the four templates.
                        DataRow loBankrow = loBank.Rows.Find(new object[] { loPayformula.Rows[i]["bankaccnumber"] });
                        string lcBankname = loBankrow != null ? Convert.ToString(loBankrow["bankname"]) : "";
                        string lcChequeno = string.IsNullOrEmpty(Convert.ToString(loPayformula.Rows[i]["chequeno"])) ? "" : Convert.ToString(loPayformula.Rows[i]["chequeno"]);
                        string lcNarrationstatic = Convert.ToString(loPayformula.Rows[i]["narrationstatic"]);
                        string lcParticulars = Convert.ToString(loPayformula.Rows[i]["particulars"]);
                        string lcClientcode = Convert.ToString(loPayformula.Rows[i]["clientcode"]);
                        string lcPayledgeralias = Convert.ToString(loPayformula.Rows[i]["ledgeralias"]);

                        lcNarration1 = this.PaymentnarrationLegend(Convert.ToString(loPayformularow["narrationline1"]), lcBankname, lcChequeno, lcNarrationstatic, lcParticulars, lcClientcode, lcPayledgeralias);
                        lcNarration2 = this.PaymentnarrationLegend(Convert.ToString(loPayformularow["narrationline2"]), lcBankname, lcChequeno, lcNarrationstatic, lcParticulars, lcClientcode, lcPayledgeralias);
                        lcNarration3 = this.PaymentnarrationLegend(Convert.ToString(loPayformularow["narrationline3"]), lcBankname, lcChequeno, lcNarrationstatic, lcParticulars, lcClientcode, lcPayledgeralias);
                        lcNarration4 = this.PaymentnarrationLegend(Convert.ToString(loPayformularow["narrationline4"]), lcBankname, lcChequeno, lcNarrationstatic, lcParticulars, lcClientcode, lcPayledgeralias);
                    }

                    // The output line is built field by field, and every field, including the
                    // last, ends with a pipe, so a consumer splitting on the pipe sees an empty
                    // trailing field.
                    lcOut = lcFromaccount + "|";
                    lcOut = lcOut + tdVoucherdate.ToString("dd-MMM-yyyy") + "|";
                    lcOut = lcOut + lcBankaccnumber + "|";
                    lcOut = lcOut + lcDefaultexcode + "|";
                    // The amount appears three times: here as the DataTable's own text, and in two
                    // later fields converted through double. A text value of 1500.00 is written
                    // here as 1500.00 and later as 1500.
                    lcOut = lcOut + loPayformula.Rows[i]["netamount"].ToString() + "|";
                    // The record number from the counters or the sequence, 0 when neither supplied
                    // one.
                    lcOut = lcOut + lnMxrecno.ToString().Trim() + "|";
                    lcOut = lcOut + Convert.ToString(Convert.ToDouble(loPayformula.Rows[i]["netamount"])) + "|";
                    lcOut = lcOut + lcdrCr + "|";
                    lcOut = lcOut + lcTransmode + "|";
                    lcOut = lcOut + Convert.ToString(loPayformula.Rows[i]["ledgeralias"]) + "|";
                    lcOut = lcOut + Convert.ToString(Convert.ToDouble(loPayformula.Rows[i]["netamount"])) + "|";
                    lcOut = lcOut + lcSpecialnarration + "|";
                    lcOut = lcOut + lcNarration1 + "|";
                    lcOut = lcOut + lcNarration2 + "|";
                    lcOut = lcOut + lcNarration3 + "|";
                    lcOut = lcOut + lcNarration4 + "|";
                    // lnsrno keeps its starting value of zero in this method and is written as the
                    // serial field of every line.
                    lcOut = lcOut + Convert.ToString(lnsrno) + "|";
                    lcOut += "COASIN" + "|";
                    // Payee account and cheque number are written empty when null or blank, with
                    // the fixed empty fields between them kept, so field positions never shift.
                    lcOut = lcOut + (string.IsNullOrEmpty(Convert.ToString(loPayformula.Rows[i]["bankaccnumber"])) ? "" : Convert.ToString(loPayformula.Rows[i]["bankaccnumber"])) + "|";
                    lcOut += "|";
                    lcOut = lcOut + (string.IsNullOrEmpty(Convert.ToString(loPayformula.Rows[i]["chequeno"])) ? "" : Convert.ToString(loPayformula.Rows[i]["chequeno"])) + "|";
                    lcOut += "|";
                    lcOut = lcOut + lcEnt_Byrdord_Say + "|";
                    lcOut += "|";
                    lcOut = lcOut + Convert.ToString(lnEnt_Bydord_Amt) + "|";
                    lcOut = lcOut + lcCreditorcodetype + "|";
                    lcOut += "|";
                    lcOut += "BENEFIN" + "|";
                    lcOut = lcOut + lcExchangecode.Trim() + "|";
                    lcOut += "|";
                    // The purpose code from the caller closes every line, followed by its own
                    // trailing pipe.
                    lcOut = lcOut + tnPurpose.ToString() + "|";
                    loStreamWriter.WriteLine(lcOut);
                }
                // The writer is closed here to flush the file before its path is returned; on
                // success the connection is left in the state it was in.
                loStreamWriter.Close();

                tcPaymentexportfile = lcPaymentexportfile;
                // The count is of all payment rows, including zero-amount rows that produced no
                // line.
                loLdcommon.gcErrormessage = "Payment Excel Export Saved Successfully " + loPayformula.Rows.Count.ToString();
                return true;
            }
            catch (Exception ex)
            {
                string lcstackdetails = string.Empty;

                // Text after the first " line" marker in the stack trace is kept; the offset of
                // six skips the marker and the space after it, and when the marker is absent the
                // details stay empty.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, " line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, " line").Index > 0)
                    {
                        lcstackdetails = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(" line", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error: " + ex.Message + System.Environment.NewLine + "Procedure Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + "   Stack Details:" + lcstackdetails;
                // The log entry carries the last query text built before the failure, which shows
                // the step that was running when the exception was thrown.
                loLdcommon.WriteToErrorLog("Payment Excel Export", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcOraquery);
                // The writer is null when the exception came before the file was opened; a writer
                // that is already closed can be closed again without error.
                if (loStreamWriter != null)
                {
                    loStreamWriter.Close();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return false;
            }
        }
    }
}
