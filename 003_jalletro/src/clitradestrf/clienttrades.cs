/*
 * Reads client daily transaction rows from an XML file and inserts them in bulk into
 * clearparty.Clientdailytran. It then recomputes the tranqty totals on ssb, borrow_lend, trade and
 * bookexchsettlements from that table, all inside one Oracle transaction. The single method first
 * checks its preconditions and loads the file into a DataTable. It then rewrites the quantity of
 * fee and brokerage rows, and fills index-aligned per-row lists plus de-duplicated key lists that
 * drive the later updates. One OracleCommand with array binding is reused for the insert and each
 * update, and its parameters are cleared between statements. It shares the caller's open
 * connection, error message, firm number and user id through the ldclasslibrary object, and closes
 * that connection on every exit after the first check.
 */
namespace clitradestrf
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Data.SqlClient;
    using Ldcommon;
    using Oracle.ManagedDataAccess.Client;
    using Oracle.ManagedDataAccess.Types;
    using System.Reflection;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Holds the bulk load of client daily transactions; it keeps no fields, so all state lives in
    /// the method's locals and the ldclasslibrary argument.
    /// </summary>
    public class clienttrades
    {
        /// <summary>
        /// Turns one scalar value into an array-bound Varchar2 input by repeating it tnCount times;
        /// for example ("x", "A", 3) binds ["A", "A", "A"]. tnCount must equal the command's
        /// ArrayBindCount, so each caller passes the length of the list driving that statement.
        /// </summary>
        private static OracleParameter RepeatedParameter(string tcName, string tcValue, int tnCount)
        {
            OracleParameter loParm = new OracleParameter(tcName, OracleDbType.Varchar2, ParameterDirection.Input);
            loParm.Value = Enumerable.Repeat(tcValue, tnCount).ToArray();
            return loParm;
        }

        /// <summary>
        /// Returns the OK message text on success, or null with gcErrormessage set on failure.
        /// tcExchcode, tcBooktypecode and tnSettlement apply to every row, and the clear codes and
        /// tcTrantype go into each inserted row unchanged.
        /// </summary>
        public string UpdateClDailytranmodification(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcXmlfile, ldclasslibrary loLdcommon, string tcTrantype, string tcClearexchcode, string tcClearbooktypecode, int tnClearsettlement)
        {
            // Declared outside the try so the catch can log the text of the last statement built.
            string lcSqlCmd = "";
            // Stays null until the XML has been parsed; the catch tests this, so a failure before
            // the transaction starts triggers no rollback.
            OracleTransaction loTrans = null;            
            System.Data.DataTable dt;
            // Per-row lists: each XML row adds exactly one entry to each of them at the same
            // index, so element i of every array bound to the insert describes the same row.
            List<string> AclientCode = new List<string>(); List<string> Ssnvalues = new List<string>();
            List<string> Symbol = new List<string>(); List<string> Clearpartyexchangecode = new List<string>(); List<string> Transtockcode = new List<string>();
            List<double> Quantity = new List<double>(); List<double> Tradevalue = new List<double>(); List<double> Price = new List<double>();
            List<long> Tradeid = new List<long>();
            List<int> Live = new List<int>();
            List<long> Dailytranserialnumber = new List<long>(); List<long> Massdailytranserialnumber = new List<long>();
            List<string> Jurisdictioncode = new List<string>(); List<string> ClearpartyJurisdictioncode = new List<string>(); List<string> ClearpartyBreakingparty = new List<string>(); List<string> ClearpartyAccountname = new List<string>();
            List<string> Trantypecode = new List<string>(); List<string> Hinstitutionid = new List<string>();
            List<double> Matchedqty = new List<double>();
            List<string> Notes = new List<string>(); List<string> BudgetNo = new List<string>(); List<string> Tradedate = new List<string>();
            List<double> Marketrate = new List<double>();
            List<string> Exchanges = new List<string>();
            List<string> BookTypecodes = new List<string>();
            List<string> Clientcodes = new List<string>();
            // Key lists keep "|"-joined composite keys so that a key seen again is skipped; each
            // lookup with IndexOf scans the whole list.
            List<string> TradeKeys = new List<string>();
            List<int> TradeSettlement = new List<int>();
            List<string> SSBookSSN = new List<string>();
            List<string> SSBookTransgroups = new List<string>();
            List<string> Ssns = new List<string>();
            List<string> SSN1Ssnvalues = new List<string>();
            List<string> SSN1Transgroups = new List<string>();
            List<string> SSN1Clientcodes = new List<string>();
            List<string> SSN1Keys = new List<string>();
            List<string> BookExchanges = new List<string>();
            List<int> BookSettlements = new List<int>();
            List<string> BookBooktypecodes = new List<string>();
            List<string> BookClientcodes = new List<string>();
            List<string> BookKeys = new List<string>();
            // Chosen once from the book type and used both in the de-duplication keys and as a
            // literal in the ssb and borrow_lend WHERE clauses.
            string lcTransgroup = string.Empty;
            double MarketRate;
            OracleCommand oraCmd;
            // Created once below and reused across the insert and the updates; only their Value
            // arrays change between statements.
            OracleParameter PARM_DAILYTRANSERIALNUMBER, PARM_MASSDAILYTRANSERIALNUMBER, PARM_SSN, PARM_AC, PARM_TRANSTOCKCODE, PARM_LIVE, PARM_QUANTITY, PARM_TRADEVALUE, PARM_PRICE, PARM_TRANDATE, PARM_NOTES, PARM_MATCHEDQTY, PARM_HINSTITUTIONID, PARM_BUDGETNO, PARM_MARKETRATE;
            try
            {
                // The connection must already be open. On this path the method returns without
                // closing it, unlike every later exit.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    //Firm server has not be opened or a connection exists.
                    loLdcommon.gcErrormessage = Constants.ConstMessageText(Constants.MsgConstant.MC_WRITE_CONNNOTOPEN);
                    return null;
                }
                // A 32-bit process on a 64-bit OS is turned away before any file or database work,
                // and the connection is closed.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = Constants.ConstMessageText(Constants.MsgConstant.MC_CompileWarningx86);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // A missing file ends the call with the file path embedded in the error message.
                if (!System.IO.File.Exists(tcXmlfile))
                {
                    loLdcommon.gcErrormessage = Constants.ConstMessageText(Constants.MsgConstant.MC_NO_FILE) + tcXmlfile + Constants.ConstMessageText(Constants.MsgConstant.MC_EXPORT_DIR_NOTASSIGNED);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }
                dt = new System.Data.DataTable();
                XmlReaderSettings loXmlSettings = new XmlReaderSettings();
                // DTDs are rejected and, with no resolver, no external resources are fetched while
                // reading.
                loXmlSettings.DtdProcessing = DtdProcessing.Prohibit;
                loXmlSettings.XmlResolver = null;
                // A DataTable with no columns does not infer a schema, so the file must carry its
                // own. Every column name read below, such as "TRADE!QTY", must exist in it or the
                // indexer throws.
                using (XmlReader loXmlReader = XmlReader.Create(tcXmlfile, loXmlSettings))
                    dt.ReadXml(loXmlReader);

                // Maps the book type to a transgroup: V or CL give SB, EPB, INB or ASX give SZ,
                // and any other value gives ST.
                if (tcBooktypecode == "V" || tcBooktypecode == "CL")
                {
                    lcTransgroup = "SB";
                }
                else
                {
                    if (tcBooktypecode == "EPB" || tcBooktypecode == "INB" || tcBooktypecode == "ASX")
                        lcTransgroup = "SZ";
                    else
                        lcTransgroup = "ST";
                }
                // Each row is adjusted in place before its values are copied, so the lists pick up
                // the rewritten quantity and market rate.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // Only the listed transaction type names change the row; any other name leaves
                    // QTY and MARKETRATE as read.
                    switch (Convert.ToString(dt.Rows[i]["TRANDETAIL!TRANTYPE!NAME"]).Trim())
                    {
                        case "Estimated Commission":
                        case "Fee":
                        case "Broker Fee":
                        case "Custodian Fee":
                        case "Exchange Fee":
                        case "GST on Fee":
                        case "GST on Exchange Fee":
                            // Fee types convert the row's quantity through UnittoQtyconversion
                            // using exchange, book type, settlement and the type name. The
                            // original QTY is moved into MARKETRATE and the converted value
                            // becomes QTY, so MARKETRATE must be assigned before QTY is
                            // overwritten.
                            MarketRate = loLdcommon.UnittoQtyconversion(Convert.ToDouble(dt.Rows[i]["TRADE!QTY"]), Convert.ToString(dt.Rows[i]["TRADE!EXCHCODE"]).Trim(), Convert.ToString(dt.Rows[i]["TRADE!BOOKTYPECODE"]).Trim(), Convert.ToDouble(dt.Rows[i]["TRADEBOOK!SETTLEMENT"]), Convert.ToString(dt.Rows[i]["TRANDETAIL!TRANTYPE!NAME"]));
                            dt.Rows[i]["TRADEBOOK!MARKETRATE"] = dt.Rows[i]["TRADE!QTY"];
                            dt.Rows[i]["TRADE!QTY"] = MarketRate;
                            break;
                        case "Brokerage":
                        case "Custodian Brokerage":
                        case "Exchange Brokerage":
                        case "Out Brokerage":
                            // For example, QTY 1000, TRANAMOUNT 0.05, EXCHANGERATE 1 and lotsize
                            // 100 give 1000 × 0.05 × 1 / 100 = 0.5. The old quantity is then kept
                            // in MARKETRATE as for fees. A lotsize of 0 yields Infinity or NaN
                            // from double division, not an exception.
                            MarketRate = Convert.ToDouble(dt.Rows[i]["TRADE!QTY"]) * Convert.ToDouble(dt.Rows[i]["TRANDETAIL!TRANAMOUNT"]) * Convert.ToDouble(dt.Rows[i]["TRADEBOOK!EXCHANGERATE"]) / Convert.ToDouble(dt.Rows[i]["security!lotsize"]);
                            dt.Rows[i]["TRADEBOOK!MARKETRATE"] = dt.Rows[i]["TRADE!QTY"];
                            dt.Rows[i]["TRADE!QTY"] = MarketRate;
                            break;
                        case "Brokerage on Stock Credit":
                        case "Brokerage on Stock Debit":
                            // Evaluated left to right. For example, QTY 1000, TRANAMOUNT 0.05,
                            // EXCHANGERATE 1, FACTOR 2, lotsize 100 and RATE 0.5 give 1000 × 0.05
                            // × 1 × 2 / 100 × 0.5 = 0.5.
                            MarketRate = Convert.ToDouble(dt.Rows[i]["TRADE!QTY"]) * Convert.ToDouble(dt.Rows[i]["TRANDETAIL!TRANAMOUNT"]) * Convert.ToDouble(dt.Rows[i]["TRADEBOOK!EXCHANGERATE"]) * Convert.ToDouble(dt.Rows[i]["COMMRATE!FACTOR"]) / Convert.ToDouble(dt.Rows[i]["security!lotsize"]) * Convert.ToDouble(dt.Rows[i]["COMMRATE!RATE"]);
                            dt.Rows[i]["TRADEBOOK!MARKETRATE"] = dt.Rows[i]["TRADE!QTY"];
                            dt.Rows[i]["TRADE!QTY"] = MarketRate;
                            break;
                    }

                    // A DBNull in any numeric or date column makes its Convert call throw, which
                    // sends the whole load to the catch before any transaction exists.
                    Dailytranserialnumber.Add(Convert.ToInt64(dt.Rows[i]["DAILYTRANSERIALNUMBER"]));
                    Massdailytranserialnumber.Add(Convert.ToInt64(dt.Rows[i]["MASSDAILYTRANSERIALNUMBER"]));
                    Ssnvalues.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!SSN"]));
                    Symbol.Add(Convert.ToString(dt.Rows[i]["SECURITY!SYMBOL"]));
                    Clearpartyexchangecode.Add(Convert.ToString(dt.Rows[i]["CLEARPARTY!CODE"]));
                    Tradeid.Add(Convert.ToInt32(dt.Rows[i]["TRADEID"]));
                    Tradevalue.Add(Convert.ToDouble(dt.Rows[i]["TRADE!TRADEVALUE"]));
                    Price.Add(Convert.ToDouble(dt.Rows[i]["TRADEBOOK!ORIGINALSETTLEMENTVALUE"]));
                    AclientCode.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]));
                    BudgetNo.Add(Convert.ToString(dt.Rows[i]["BUDGETNO"]));
                    Transtockcode.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!TRANSTOCKCODE"]));
                    Quantity.Add(Convert.ToDouble(dt.Rows[i]["TRADE!QTY"]));
                    Jurisdictioncode.Add(Convert.ToString(dt.Rows[i]["SECURITY!JURISDICTIONCODE"]));
                    ClearpartyJurisdictioncode.Add(Convert.ToString(dt.Rows[i]["CLEARPARTY!JURISDICTIONCODE"]));
                    ClearpartyBreakingparty.Add(Convert.ToString(dt.Rows[i]["CLEARPARTY!BREAKINGPARTY"]));
                    ClearpartyAccountname.Add(Convert.ToString(dt.Rows[i]["BOOKTYPE!ACCOUNTNAME"]));
                    Trantypecode.Add(Convert.ToString(dt.Rows[i]["TRANDETAIL!TRANTYPE!CODE"]));
                    Notes.Add(Convert.ToString(dt.Rows[i]["NOTES"]));
                    // Formatted as yyyyMMdd to match the 'YYYYMMDD' mask that to_date applies in
                    // the insert.
                    Tradedate.Add(Convert.ToDateTime(dt.Rows[i]["TRANDATE"]).ToString("yyyyMMdd"));
                    Live.Add(Convert.ToInt16(dt.Rows[i]["LIVE"]));
                    Matchedqty.Add(Convert.ToDouble(dt.Rows[i]["MATCHEDQTY"]));
                    // A DBNull or empty value converts to "" and is stored as "None", so this
                    // column never binds an empty string.
                    Hinstitutionid.Add(string.IsNullOrEmpty(Convert.ToString(dt.Rows[i]["HINSTITUTIONID"])) ? "None" : Convert.ToString(dt.Rows[i]["HINSTITUTIONID"]));
                    Marketrate.Add(Convert.ToDouble(dt.Rows[i]["TRADEBOOK!MARKETRATE"]));
                    /*
                    Keep track of the unique trade, ssb and book records for the updates
                    */
                    if (TradeKeys.IndexOf(tcExchcode + "|" + tcBooktypecode + "|" + Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]) + "|" + tnSettlement) < 0)
                    {
                        // Exchange, book type and settlement are the same for the whole call, so
                        // in effect this keeps one entry per distinct client code in first-seen
                        // order. For example, clients A, B, A give Clientcodes [A, B].
                        TradeKeys.Add(tcExchcode + "|" + tcBooktypecode + "|" + Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]) + "|" + tnSettlement);
                        Exchanges.Add(tcExchcode);
                        BookTypecodes.Add(tcBooktypecode);
                        Clientcodes.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]));
                        TradeSettlement.Add(tnSettlement);
                    }
                    // The transgroup is fixed for the call, so this keeps one entry per distinct
                    // SSN for the ssb update.
                    if (Ssns.IndexOf(Convert.ToString(dt.Rows[i]["TRADEBOOK!SSN"]) + "|" + lcTransgroup) < 0)
                    {
                        Ssns.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!SSN"]) + "|" + lcTransgroup);
                        SSBookSSN.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!SSN"]));
                        SSBookTransgroups.Add(lcTransgroup);
                    }
                    // Keeps one entry per distinct (SSN, client) pair, with SSN1Ssnvalues and
                    // SSN1Clientcodes index-aligned for the borrow_lend update.
                    if (SSN1Keys.IndexOf(Convert.ToString(dt.Rows[i]["TRADEBOOK!SSN"]) + "|" + Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]) + "|" + lcTransgroup) < 0)
                    {
                        SSN1Keys.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!SSN"]) + "|" + Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]) + "|" + lcTransgroup);
                        SSN1Ssnvalues.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!SSN"]));
                        SSN1Transgroups.Add(lcTransgroup);
                        SSN1Clientcodes.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]));
                    }
                    // Built from the same constant fields plus the client as TradeKeys, only in a
                    // different order, so BookClientcodes ends up holding the same clients in the
                    // same order as Clientcodes.
                    if (BookKeys.IndexOf(tcExchcode + "|" + tnSettlement + "|" + tcBooktypecode + "|" + Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"])) < 0)
                    {
                        BookKeys.Add(tcExchcode + "|" + tnSettlement + "|" + tcBooktypecode + "|" + Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]));
                        BookExchanges.Add(tcExchcode);
                        BookSettlements.Add(tnSettlement);
                        BookBooktypecodes.Add(tcBooktypecode);
                        BookClientcodes.Add(Convert.ToString(dt.Rows[i]["TRADEBOOK!ACLIENTCODE"]));
                    }
                }

                // Started only after all parsing succeeded. The insert and the four updates below
                // are committed or rolled back together.
                loTrans = loLdcommon.gcConn.BeginTransaction();
                oraCmd = loLdcommon.gcConn.CreateCommand();

                oraCmd.CommandType = CommandType.Text;
                // Binding by name lets parameters be added in any order. Without it, binding would
                // follow position, and the add order below does not follow the placeholder order
                // in the SQL.
                oraCmd.BindByName = true;
                PARM_DAILYTRANSERIALNUMBER = new OracleParameter(":PARM_DAILYTRANSERIALNUMBER", OracleDbType.Int64, ParameterDirection.Input);
                PARM_MASSDAILYTRANSERIALNUMBER = new OracleParameter(":PARM_MASSDAILYTRANSERIALNUMBER", OracleDbType.Int64, ParameterDirection.Input);
                PARM_SSN = new OracleParameter(":PARM_SSN", OracleDbType.Char, ParameterDirection.Input);
                PARM_AC = new OracleParameter(":PARM_AC", OracleDbType.Char, ParameterDirection.Input);
                PARM_TRANSTOCKCODE = new OracleParameter(":PARM_TRANSTOCKCODE", OracleDbType.Char, ParameterDirection.Input);
                PARM_LIVE = new OracleParameter(":PARM_LIVE", OracleDbType.NChar, ParameterDirection.Input);
                PARM_QUANTITY = new OracleParameter(":PARM_QUANTITY", OracleDbType.Double, ParameterDirection.Input);
                PARM_TRADEVALUE = new OracleParameter(":PARM_TRADEVALUE", OracleDbType.Double, ParameterDirection.Input);
                PARM_PRICE = new OracleParameter(":PARM_PRICE", OracleDbType.Double, ParameterDirection.Input);
                PARM_TRANDATE = new OracleParameter(":PARM_TRANDATE", OracleDbType.Char, ParameterDirection.Input);
                PARM_NOTES = new OracleParameter(":PARM_NOTES", OracleDbType.Char, ParameterDirection.Input);
                PARM_MATCHEDQTY = new OracleParameter(":PARM_MATCHEDQTY", OracleDbType.Double, ParameterDirection.Input);
                PARM_HINSTITUTIONID = new OracleParameter(":PARM_HINSTITUTIONID", OracleDbType.Char, ParameterDirection.Input);
                PARM_BUDGETNO = new OracleParameter(":PARM_BUDGETNO", OracleDbType.Char, ParameterDirection.Input);
                PARM_MARKETRATE = new OracleParameter(":PARM_MARKETRATE", OracleDbType.Double, ParameterDirection.Input);
                // With zero XML rows no statement runs, yet the empty transaction is still
                // committed and OK is returned.
                if (Dailytranserialnumber.Count > 0)
                {
                    // The V and CL insert also fills AVAILQTY, SECURITYHINSTITUTIONID and
                    // MARKETRATE from the matched quantity, institution id and market rate lists;
                    // other book types leave those columns out.
                    if (tcBooktypecode == "V" || tcBooktypecode == "CL")
                    {
                        lcSqlCmd = "Insert into clearparty.Clientdailytran (FIRMNUMBER, EXCHCODE, BOOKTYPECODE, SETTLEMENT, TRANTYPECODE, CLEAREXCHCODE, CLEARBOOKTYPECODE, CLEARSETTLEMENT, ";
                        lcSqlCmd += "DAILYTRANSERIALNUMBER, MASSDAILYTRANSERIALNUMBER, SSN, ACLIENTCODE, TRANSTOCKCODE, LIVE, QTY, PRICE, TRADEVALUE, TRADEDATE, NOTES, BUDGETNO, ";
                        lcSqlCmd += "AVAILQTY, SECURITYHINSTITUTIONID, MARKETRATE) ";
                        // Settlement and clear settlement are integers written straight into the
                        // SQL text, identical for every array element.
                        lcSqlCmd += "VALUES (:PARM_FIRMNUMBER, :PARM_EXCHCODE, :PARM_BOOKTYPECODE, " + tnSettlement + ", ";
                        lcSqlCmd += ":PARM_TRANTYPECODE, :PARM_CLEAREXCHCODE, :PARM_CLEARBOOKTYPECODE, " + tnClearsettlement + ", ";
                        lcSqlCmd += ":PARM_DAILYTRANSERIALNUMBER, :PARM_MASSDAILYTRANSERIALNUMBER, :PARM_SSN, :PARM_AC, :PARM_TRANSTOCKCODE, :PARM_LIVE, ";
                        lcSqlCmd += ":PARM_QUANTITY, :PARM_PRICE, :PARM_TRADEVALUE, to_date(:PARM_TRANDATE, 'YYYYMMDD'), :PARM_NOTES, :PARM_BUDGETNO, ";
                        lcSqlCmd += ":PARM_MATCHEDQTY, :PARM_HINSTITUTIONID, :PARM_MARKETRATE)";
                    }
                    else
                    {
                        lcSqlCmd = "Insert into clearparty.Clientdailytran (FIRMNUMBER, EXCHCODE, BOOKTYPECODE, SETTLEMENT, TRANTYPECODE, CLEAREXCHCODE, CLEARBOOKTYPECODE, CLEARSETTLEMENT, ";
                        lcSqlCmd += "DAILYTRANSERIALNUMBER, MASSDAILYTRANSERIALNUMBER, SSN, ACLIENTCODE, TRANSTOCKCODE, LIVE, QTY, PRICE, TRADEVALUE, TRADEDATE, NOTES, BUDGETNO) ";
                        lcSqlCmd += "VALUES (:PARM_FIRMNUMBER, :PARM_EXCHCODE, :PARM_BOOKTYPECODE, " + tnSettlement + ", ";
                        lcSqlCmd += ":PARM_TRANTYPECODE, :PARM_CLEAREXCHCODE, :PARM_CLEARBOOKTYPECODE, " + tnClearsettlement + ", ";
                        lcSqlCmd += ":PARM_DAILYTRANSERIALNUMBER, :PARM_MASSDAILYTRANSERIALNUMBER, :PARM_SSN, :PARM_AC, :PARM_TRANSTOCKCODE, :PARM_LIVE, ";
                        lcSqlCmd += ":PARM_QUANTITY, :PARM_PRICE, :PARM_TRADEVALUE, to_date(:PARM_TRANDATE, 'YYYYMMDD'), :PARM_NOTES, :PARM_BUDGETNO)";
                    }
                    oraCmd.CommandText = lcSqlCmd;
                    // One ExecuteNonQuery inserts every row. Each bound array must have exactly
                    // this many elements, which is why the constant values are repeated to the
                    // same count.
                    oraCmd.ArrayBindCount = Ssnvalues.Count;
                    // since we are using the same command, we may have other parameters already defined
                    oraCmd.Parameters.Clear();

                    PARM_DAILYTRANSERIALNUMBER.Value = Dailytranserialnumber.ToArray();
                    PARM_MASSDAILYTRANSERIALNUMBER.Value = Massdailytranserialnumber.ToArray();
                    PARM_LIVE.Value = Live.ToArray();
                    PARM_AC.Value = AclientCode.ToArray();
                    PARM_TRANDATE.Value = Tradedate.ToArray();
                    PARM_SSN.Value = Ssnvalues.ToArray();
                    PARM_QUANTITY.Value = Quantity.ToArray();
                    PARM_BUDGETNO.Value = BudgetNo.ToArray();
                    PARM_PRICE.Value = Price.ToArray();
                    PARM_TRADEVALUE.Value = Tradevalue.ToArray();
                    PARM_NOTES.Value = Notes.ToArray();
                    PARM_TRANSTOCKCODE.Value = Transtockcode.ToArray();
                    // These three are bound only for V and CL, matching the extra placeholders in
                    // that form of the insert.
                    if (tcBooktypecode == "V" || tcBooktypecode == "CL")
                    {
                        PARM_MATCHEDQTY.Value = Matchedqty.ToArray();
                        PARM_HINSTITUTIONID.Value = Hinstitutionid.ToArray();
                        PARM_MARKETRATE.Value = Marketrate.ToArray();
                    }

                    oraCmd.Parameters.Add(PARM_DAILYTRANSERIALNUMBER);
                    oraCmd.Parameters.Add(PARM_MASSDAILYTRANSERIALNUMBER);
                    oraCmd.Parameters.Add(PARM_LIVE);
                    OracleParameter parm_ac = oraCmd.Parameters.Add(PARM_AC);
                    oraCmd.Parameters.Add(PARM_TRANDATE);
                    OracleParameter parm_ssn = oraCmd.Parameters.Add(PARM_SSN);
                    oraCmd.Parameters.Add(PARM_QUANTITY);
                    OracleParameter parm_budgetno = oraCmd.Parameters.Add(PARM_BUDGETNO);
                    OracleParameter parm_price = oraCmd.Parameters.Add(PARM_PRICE);
                    OracleParameter parm_tradevalue = oraCmd.Parameters.Add(PARM_TRADEVALUE);
                    OracleParameter parm_notes = oraCmd.Parameters.Add(PARM_NOTES);
                    OracleParameter parm_transtockcode = oraCmd.Parameters.Add(PARM_TRANSTOCKCODE);
                    // The firm number, exchange, book type, transaction type and clear codes are
                    // identical for all rows, so each is repeated to the row count.
                    oraCmd.Parameters.Add(RepeatedParameter(":PARM_FIRMNUMBER", Convert.ToString(loLdcommon.gcFirmnumber), Ssnvalues.Count));
                    oraCmd.Parameters.Add(RepeatedParameter(":PARM_EXCHCODE", tcExchcode, Ssnvalues.Count));
                    oraCmd.Parameters.Add(RepeatedParameter(":PARM_BOOKTYPECODE", tcBooktypecode, Ssnvalues.Count));
                    oraCmd.Parameters.Add(RepeatedParameter(":PARM_TRANTYPECODE", tcTrantype, Ssnvalues.Count));
                    oraCmd.Parameters.Add(RepeatedParameter(":PARM_CLEAREXCHCODE", tcClearexchcode, Ssnvalues.Count));
                    oraCmd.Parameters.Add(RepeatedParameter(":PARM_CLEARBOOKTYPECODE", tcClearbooktypecode, Ssnvalues.Count));
                    if (tcBooktypecode == "V" || tcBooktypecode == "CL")
                    {
                        oraCmd.Parameters.Add(PARM_MATCHEDQTY);
                        OracleParameter parm_hinstitutionid = oraCmd.Parameters.Add(PARM_HINSTITUTIONID);
                        OracleParameter parm_marketrate = oraCmd.Parameters.Add(PARM_MARKETRATE);
                    }
                    int rowUpdated = oraCmd.ExecuteNonQuery();

                    if (SSBookSSN.Count > 0)
                    {
                        // Sets stranqty for each distinct SSN to the sum of qty in Clientdailytran
                        // for that SSN and the ssb row's BPAIM. The rows inserted above are
                        // included because they are read inside the same transaction.
                        lcSqlCmd = "Update ssb set stranqty = (select sum(qty) from clearparty.Clientdailytran where Ssn = SSB.SSN and clientai = SSB.BPAIM ) ";
                        lcSqlCmd += "Where firmnumber = :PARM_FIRMNUMBER and transgroup = '" + lcTransgroup + "' and ssn = :PARM_SSN";
                        oraCmd.CommandText = lcSqlCmd;
                        // The array length now changes to the distinct-SSN count, so PARM_SSN is
                        // given a new array of that length before it is added.
                        oraCmd.ArrayBindCount = SSBookSSN.Count();
                        // since we are using the same command, we may have other parameters already defined
                        oraCmd.Parameters.Clear();
                        PARM_SSN.Value = SSBookSSN.ToArray();
                        OracleParameter parm_ssn1 = oraCmd.Parameters.Add(PARM_SSN);
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_FIRMNUMBER", Convert.ToString(loLdcommon.gcFirmnumber), SSBookSSN.Count));

                        int rowUpdated1 = oraCmd.ExecuteNonQuery();
                    }
                    if (SSN1Ssnvalues.Count > 0)
                    {
                        // Recomputes tranqty per distinct (SSN, client) pair, matching
                        // Clientdailytran rows on both columns of the borrow_lend row.
                        lcSqlCmd = "Update clearparty.borrow_lend set tranqty = (select sum(qty) from clearparty.Clientdailytran where ssn = BORROW_LEND.SSN and aclientcode = BORROW_LEND.ACLIENTCODE ) ";
                        lcSqlCmd += "Where firmnumber = :PARM_FIRMNUMBER and transgroup = '" + lcTransgroup + "' and ssn = :PARM_SSN and aclientcode = :PARM_AC";
                        oraCmd.CommandText = lcSqlCmd;
                        oraCmd.ArrayBindCount = SSN1Ssnvalues.Count();
                        // since we are using the same command, we may have other parameters already defined
                        oraCmd.Parameters.Clear();
                        // PARM_SSN and PARM_AC are reassigned from the index-aligned SSN1 lists,
                        // so element i of each names the same pair.
                        PARM_SSN.Value = SSN1Ssnvalues.ToArray();
                        PARM_AC.Value = SSN1Clientcodes.ToArray();
                        OracleParameter parm_ssn2 = oraCmd.Parameters.Add(PARM_SSN);
                        OracleParameter parm_ac2 = oraCmd.Parameters.Add(PARM_AC);
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_FIRMNUMBER", Convert.ToString(loLdcommon.gcFirmnumber), SSN1Ssnvalues.Count));

                        int rowUpdated2 = oraCmd.ExecuteNonQuery();
                    }

                    if (Exchanges.Count() > 0)
                    {
                        // Recomputes trade.tranqty per client from Clientdailytran rows with the
                        // same exchange, book type, settlement and client; the settlement is
                        // placed in the SQL text as a quoted literal.
                        lcSqlCmd = "Update trade set tranqty = (select sum(qty) from clearparty.Clientdailytran where exchcode = TRADE.EXCHCODE and booktypecode = TRADE.BOOKTYPECODE and settlement = TRADE.SETTLEMENT and aclientcode = TRADE.ACLIENTCODE ) ";
                        lcSqlCmd += "Where firmnumber = :PARM_FIRMNUMBER and exchcode = :PARM_EXCHCODE ";
                        lcSqlCmd += "and booktypecode = :PARM_BOOKTYPECODE and settlement = '" + tnSettlement + "' and aclientcode = :PARM_AC";

                        oraCmd.CommandText = lcSqlCmd;
                        // One array element per distinct client, with the firm, exchange and book
                        // type repeated to that count.
                        oraCmd.ArrayBindCount = Clientcodes.Count();
                        // since we are using the same command, we may have other parameters already defined
                        oraCmd.Parameters.Clear();
                        PARM_AC.Value = Clientcodes.ToArray();
                        OracleParameter parm_ac3 = oraCmd.Parameters.Add(PARM_AC);
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_FIRMNUMBER", Convert.ToString(loLdcommon.gcFirmnumber), Clientcodes.Count));
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_EXCHCODE", tcExchcode, Clientcodes.Count));
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_BOOKTYPECODE", tcBooktypecode, Clientcodes.Count));

                        int rowUpdated3 = oraCmd.ExecuteNonQuery();
                    }
                    if (BookExchanges.Count > 0)
                    {
                        // Same per-client recalculation as the trade update, applied to
                        // bookexchsettlements; its client list matches Clientcodes element for
                        // element.
                        lcSqlCmd = "Update bookexchsettlements set tranqty = (select sum(qty) from clearparty.Clientdailytran where exchcode = BOOKEXCHSETTLEMENTS.EXCHCODE and booktypecode = BOOKEXCHSETTLEMENTS.BOOKTYPECODE and settlement = BOOKEXCHSETTLEMENTS.SETTLEMENT and aclientcode = BOOKEXCHSETTLEMENTS.ACLIENTCODE ) ";
                        lcSqlCmd += "Where firmnumber = :PARM_FIRMNUMBER and exchcode = :PARM_EXCHCODE ";
                        lcSqlCmd += "and booktypecode = :PARM_BOOKTYPECODE and settlement = '" + tnSettlement + "' and aclientcode = :PARM_AC";

                        oraCmd.CommandText = lcSqlCmd;
                        oraCmd.ArrayBindCount = BookClientcodes.Count();
                        // since we are using the same command, we may have other parameters already defined
                        oraCmd.Parameters.Clear();
                        PARM_AC.Value = BookClientcodes.ToArray();
                        OracleParameter parm_ac4 = oraCmd.Parameters.Add(PARM_AC);
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_FIRMNUMBER", Convert.ToString(loLdcommon.gcFirmnumber), BookClientcodes.Count));
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_EXCHCODE", tcExchcode, BookClientcodes.Count));
                        oraCmd.Parameters.Add(RepeatedParameter(":PARM_BOOKTYPECODE", tcBooktypecode, BookClientcodes.Count));

                        int rowUpdated4 = oraCmd.ExecuteNonQuery();
                    }
                }
                // Reached only when every statement succeeded; an exception anywhere earlier goes
                // to the catch, which rolls back instead.
                loTrans.Commit();
                // The same OK text is both stored for the caller and returned, so callers can tell
                // success by a non-null result.
                loLdcommon.gcErrormessage = Constants.ConstMessageText(Constants.MsgConstant.MC_OK);
                // The connection is closed after use, so a later call needs it reopened to pass
                // the open-state check at the top.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return Constants.ConstMessageText(Constants.MsgConstant.MC_OK);
            }

            catch (Exception f)
            {
                // Stays 0 unless the stack trace matches the pattern below, so the logged line
                // number is often 0.
                int StackLinenumber = 0;
                // The pattern needs "Temp\" followed by word characters, optional dots and an
                // optional sign, with "C" as the trace's last character. The match must also begin
                // past index 0. Only then is the text starting six characters after the first "C"
                // in the trace parsed as the line number.
                if (System.Text.RegularExpressions.Regex.IsMatch(f.StackTrace, "Temp\\\\\\w+\\.*\\w*([-+]?C$)"))
                    if (System.Text.RegularExpressions.Regex.Match(f.StackTrace, "Temp\\\\\\w+\\.*\\w*([-+]?C$)").Index > 0)
                        StackLinenumber = Convert.ToInt32(f.StackTrace.Substring((f.StackTrace.IndexOf("C", 0) + 6)));
                // The message combines the exception text, the method name from reflection and the
                // extracted line number.
                loLdcommon.gcErrormessage = "Error : " + f.Message + Environment.NewLine + "Error Occured at " + MethodBase.GetCurrentMethod().Name + "  linenumber   " + StackLinenumber;
                // The log gets the method name, stack trace, message, firm, user and the last SQL
                // text built, which tells which statement was running.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, f.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlCmd);
                // Rolls back only when a transaction was started and still has a connection;
                // failures during file parsing skip this.
                if (loTrans != null)
                    if (loTrans.Connection != null)
                        loTrans.Rollback();
                // Closed on failure as on success, so every exit after the first check leaves the
                // connection closed.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // Null signals failure; the reason is in gcErrormessage and in the error log.
                return null;
            }
        }
    }
}
