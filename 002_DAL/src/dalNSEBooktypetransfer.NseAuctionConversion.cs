/*
 * Turns one settlement's back-office TM trades and the executed rows of an auction file into a
 * dash-separated trade import file, after checking the inputs, the exchange setup and the open
 * settlement. All shared state lives on loLdcommon. Its open gcConn serves every query, its
 * moDataadapter is replaced for each fill, and gcErrormessage carries both the helpers' OK status
 * and this method's final message. Trade rows collect in one table, and their rates are adjusted
 * in order: close-out file, report-file rows, then percentage charges. The rows are then matched
 * against billed client quantities and written out. The caller must open the connection first, and
 * the finally block disposes and clears both gcConn and moDataadapter. AddMissingTradeColumns only
 * adds columns to the query tables so that file fields have somewhere to go.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// Builds the trade import file for one exchange, book type and settlement. Rows come from
        /// back-office trades of type TM plus the executed rows of the auction file. Rates are
        /// overridden from the close-out (FOBG) file and, for futures, from the report file.
        /// Transaction tax and penalty percentages are then added, and the rows are written against
        /// the billed client quantities. On success it returns the report-file table and sets
        /// tcFileName to the written file. On any failure it returns null and leaves the reason in
        /// gcErrormessage.
        /// </summary>
        public DataTable NseAuctionFileconversion(int tnDatasessionid, string tcExchangecode, string tcBooktypecode,
           int tnSettlement, Ldcommon.ldclasslibrary loLdcommon, string tcAuctionfile, string tcReportfile,
           DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype,
           string tcExchangeOperation, Ldcommon.ldclasslibrary loAldeRia, int tnCreditcloseout, double tnPenaltyamount,
           int tnCsvfile, int tnFtpfileselection, double tnSttcharges, out DataTable tblTrdoutput, out string tcFileName, int tnAddDollar,string tcFobgfile,int tnCommonfileformat)
        {
            // Out parameters must be assigned before any return, so both get their failure values
            // first. tblTrdoutput receives rows only at the very end of a successful run.
            tblTrdoutput = null;
            tcFileName = string.Empty;
            // A 32-bit process on a 64-bit system is refused before any file or database work
            // starts.
            if (Environment.Is64BitOperatingSystem && (!Environment.Is64BitProcess))
            {
                // The method returns before the try block, so the finally block that disposes the
                // connection and adapter does not run on this path.
                loLdcommon.gcErrormessage = "Currently application is executing for 32 bit process but system is having 64 bit operation system."
                    + "Please check target platform in the project properties and set to 64 bit or Higher."
                    + "Contact administrator to set the target platform to 64 bit Or Higher.";

                // The connection is closed but not disposed here, so the caller keeps a usable
                // connection object. This differs from every path that enters the try block.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The caller learns why only from gcErrormessage. gcConn stays set on loLdcommon.
                return null;
            }
            else
            {
                // Every database read below uses objcommon without opening it, so the caller must
                // pass an open connection.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // No cleanup is needed because nothing has been created yet. The connection is
                    // left in whatever state the caller passed in, and the finally block is not
                    // reached.
                    loLdcommon.gcErrormessage = "The Connection to Database is not Open. Please Check the connection";
                    return null;
                }

                // These tables are created before validation so that the early-exit cleanup lists
                // below can clear and dispose them without null checks.
                DataTable tblDerivativetrade = new DataTable();
                DataTable tblTrdInfo = new DataTable();
                // ldbTrd starts from close-out rows in the database, is extended with report-file
                // rows, and is the table the method returns on success.
                DataTable ldbTrd = new DataTable();
				DataTable ldbSettinfo = new DataTable();
                // A 0 in the error log means no close-out rate had been set before the failure, or
                // the computed rate was 0.
                double lnCounter = 0;
                // Both streams are declared outside the try block so the catch block can close
                // whichever one is still open when an exception is thrown.
                StreamWriter loStreamWriter = null;
                StreamReader loStreamReader = null;
                // Declared outside the try block so the catch block can write the most recent SQL
                // text to the error log. It is set to null only after a successful run.
                string tcSQLStatement = string.Empty;
                try
                {
                    // Restrict file conversion to FO only
                    if (tcExchangeOperation.Trim() != "FO")
                    {
                        // The comparison is exact and case-sensitive after trimming. " FO "
                        // passes, but "fo" is refused with this message.
                        loLdcommon.gcErrormessage = "File conversion is allowed only for FO exchange operation";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        // No reader or writer has been opened yet, so the two ?. disposals below
                        // do nothing. The same cleanup list is repeated in each early exit so that
                        // each one stands on its own.
                        tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }

                    // A negative penalty is refused, while zero means no penalty is added.
                    if (tnPenaltyamount < 0)
                    {
                        // Only a negative value fails. The value is a percentage of each trade
                        // rate, applied in the charge loop further down.
                        loLdcommon.gcErrormessage = "Penalty amount cann't be less than Zero";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }

                    // Null and empty values are refused here. A blank string passes this check and
                    // is then caught by the File.Exists test that follows.
                    if (string.IsNullOrEmpty(tcAuctionfile))
                    {
                        loLdcommon.gcErrormessage = "Please select auction file";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }

                    // The message includes the full path as given, followed by a newline.
                    if (!File.Exists(tcAuctionfile))
                    {
                        loLdcommon.gcErrormessage = "Specified file does not exists : " + tcAuctionfile + ".\n";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }


                    // An empty or null report path skips this check, and the later File.Exists
                    // test then skips the whole report-file pass. A path that is given must exist.
                    if (!string.IsNullOrEmpty(tcReportfile))
                    {
                        if (!File.Exists(tcReportfile))
                        {
                            loLdcommon.gcErrormessage = "Specified file does not exists : " + tcReportfile + ".\n";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            tblDerivativetrade.Rows.Clear();
                            tblDerivativetrade.Dispose();
                            ldbSettinfo.Rows.Clear();
                            ldbSettinfo.Dispose();
                            tblTrdInfo.Rows.Clear();
                            tblTrdInfo.Dispose();
                            loStreamReader?.Dispose();
                            loStreamWriter?.Dispose();
                            return null;
                        }
                    }

                    // The exchange parameter row is needed later for FUTURE_MARKETTYPE. An error
                    // or an empty result stops the run here.
                    DataTable ldbPostexchagemaster = loAldeRia.getExchangeparameter
                    (2, 1, "", "", "C", "Y", tcExchangecode, "", loLdcommon);

                    // The helper reports its outcome through gcErrormessage. Anything that does
                    // not start with OK counts as failure, and the helper's own message is left
                    // unchanged for the caller.
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbPostexchagemaster.Rows.Clear();
                        ldbPostexchagemaster.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }
                    // An empty result is refused because the rate loop later reads
                    // FUTURE_MARKETTYPE from row 0 of this table without checking the row count
                    // again.
                    if (ldbPostexchagemaster.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Exchange configuration is not properly inwarded. Please contact administrator :" + tcExchangecode;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbPostexchagemaster.Rows.Clear();
                        ldbPostexchagemaster.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }

                    // Passed as the module number to the settlement lookup below. The value is not
                    // used anywhere else in the method.
                    int lnExchmodule = 5;
                    // The settlement must exist and be open for this module, or the conversion
                    // stops.
                    ldbSettinfo = loAldeRia.getSettlementmaster(tnDatasessionid, lnExchmodule, tcExchangecode,
                                                                tcBooktypecode, tnSettlement, DateTime.Now, loLdcommon);

                    // Follows the same OK-prefix rule as the exchange lookup, and the settlement
                    // helper's message is kept as the error.
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                         tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbPostexchagemaster.Rows.Clear();
                        ldbPostexchagemaster.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }
                    if (ldbSettinfo.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Module is not yet opened for the selected exchange and settlement";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblDerivativetrade.Rows.Clear();
                        tblDerivativetrade.Dispose();
                        ldbPostexchagemaster.Rows.Clear();
                        ldbPostexchagemaster.Dispose();
                        ldbSettinfo.Rows.Clear();
                        ldbSettinfo.Dispose();
                        tblTrdInfo.Rows.Clear();
                        tblTrdInfo.Dispose();
                        loStreamReader?.Dispose();
                        loStreamWriter?.Dispose();
                        return null;
                    }
                    // Holds the billed client rows. The write loop lowers noof_shares_purchase in
                    // these rows in place, so the table is working state only, and nothing is
                    // written back to the database.
                    DataTable ldbShrbilldet = new DataTable();

                    tcSQLStatement = string.Empty;
                    // The bill query reads every detail column the write loop may need, including
                    // cover and cpflag, and noof_shares_purchase, which is the quantity that
                    // matching draws down.
                    tcSQLStatement = "Select billno,trade_cust_no,cust_firm_no,cust_code,acct_type,ExchangeCode,cust_type,";
                    tcSQLStatement = tcSQLStatement + " Cust_Segment,accuser_num,Branch_Code,dealer_code,";
                    tcSQLStatement = tcSQLStatement + " ListingState,instrument,scripname,addcontractdollar,scrip_code,";
                    tcSQLStatement = tcSQLStatement + " series,cpflag,markettype,stamp_refno, upper(CompressSign) CompressSign, ";
                    tcSQLStatement = tcSQLStatement + " noof_shares_purchase,rate,narration,cover,core,celi,dn,cf,orderno,solidfiedyn,BilType";
                    // Status 'Y' limits matching to active bill rows. The four bound values tie
                    // those rows to the current firm, exchange, book type and settlement.
                    tcSQLStatement = tcSQLStatement + " From FO_ShrTrd_billdet a Where a.Status = 'Y' ";
                    tcSQLStatement = tcSQLStatement + " And Firm_No = :Firmno And Exchangecode = :Exchangecode";
                    tcSQLStatement = tcSQLStatement + " And BookType = :Booktypecode And Settlement = :Settlement";
                    // Bill rows where both narration and CF are null are left out of matching.
                    tcSQLStatement = tcSQLStatement + " And not (a.narration is null and a.CF is null)";

                    // The command runs on the caller's open connection with no transaction. Every
                    // statement in this method is a SELECT.
                    OracleCommand loBilldetCommand = new OracleCommand(tcSQLStatement, loLdcommon.gcConn);
                    // BindByName makes the parameters bind by their :names, not by the order they
                    // were added.
                    loBilldetCommand.BindByName = true;
                    // The firm number is bound as text. A null exchange or book type code is bound
                    // as an empty string rather than null.
                    loBilldetCommand.Parameters.Add("Firmno", Convert.ToString(loLdcommon.gcFirmnumber));
                    loBilldetCommand.Parameters.Add("Exchangecode", tcExchangecode ?? string.Empty);
                    loBilldetCommand.Parameters.Add("Booktypecode", tcBooktypecode ?? string.Empty);
                    loBilldetCommand.Parameters.Add("Settlement", tnSettlement);

                    // The adapter is stored on loLdcommon and replaces any earlier one. The
                    // finally block disposes whichever adapter is stored there last.
                    loLdcommon.moDataadapter = new OracleDataAdapter(loBilldetCommand);
                    // Fill leaves a connection in the state it found it, so the already open
                    // connection stays open for the queries that follow.
                    loLdcommon.moDataadapter.Fill(ldbShrbilldet);

                    string tcPath = string.Empty;
                    // An empty or blank path sends the output file to the user's temp directory.
                    if (tcFilepath.Trim() == "")
                    {
                        tcPath = Path.GetTempPath();
                    }
                    else
                    {
                        // A given path is trimmed but otherwise used as it is. Its validity shows
                        // only when the directory is created or the file is written.
                        tcPath = tcFilepath.Trim();
                    }

                    // If the directory cannot be created, the method returns null without closing
                    // the connection or the reader.
                    if (!Directory.Exists(tcPath))
                    {
                       // Directory creation is left to the shared library, and this method checks
                       // only its bool result.
                       bool  lbSuccess = loLdcommon.Createdirectory(tcPath);
                        if (!lbSuccess)
                        {
                            tblDerivativetrade.Rows.Clear();
                            tblDerivativetrade.Dispose();
                            ldbSettinfo.Rows.Clear();
                            ldbSettinfo.Dispose();
                            ldbPostexchagemaster.Rows.Clear();
                            ldbPostexchagemaster.Dispose();
                            ldbShrbilldet.Rows.Clear();
                            ldbShrbilldet.Dispose();
                            tblTrdInfo.Rows.Clear();
                            tblTrdInfo.Dispose();
                            return null;
                        }
                    }

                    tcSQLStatement = string.Empty;
                    // The aliases rename database fields to the names the auction mapping and the
                    // writer use, such as trade_number, Quantity and Timeoftrade. DataRow column
                    // lookups fall back to a case-insensitive match, so "Trade_number" still finds
                    // these columns whatever case the provider returns.
                    tcSQLStatement = "Select cl_cust_code,trade_cust_no,cust_trd.trade_no trade_number,";
                    tcSQLStatement = tcSQLStatement + "trade_date date_of_transaction,lower(trade_time) Timeoftrade,scripname ScripName,";
                    // noof_shares becomes Quantity. The write loop compares Quantity with billed
                    // quantities and lowers it as bills are used up.
                    tcSQLStatement = tcSQLStatement + "U_user_code tuser_code,noof_shares Quantity,Rate,markettype,stt";
                    tcSQLStatement = tcSQLStatement + ",ConctInd ConctInd,stamp_refno Stamp_refno,narration,scrip_code,series,cpflag,endindicator";
                    tcSQLStatement = tcSQLStatement + " From FO_shrtrd_trd cust_trd Where cust_trd.status = 'Y'";
                    // Only active TM trades are read, ordered by scrip and time. That order
                    // decides which trade uses up a shared bill quantity first.
                    tcSQLStatement = tcSQLStatement + " and cust_trd.trade_type = 'TM'";
                    tcSQLStatement = tcSQLStatement + " Order by scripname,Trade_Time";

                    // This query has no parameters, so the adapter is built directly from the SQL
                    // text and the shared connection.
                    loLdcommon.moDataadapter = new OracleDataAdapter(tcSQLStatement, loLdcommon.gcConn);
                    // Fill creates the table's columns from the query. Auction rows added below
                    // must fit this schema plus the columns added next.
                    loLdcommon.moDataadapter.Fill(tblTrdInfo);
                    // The auction file has fields the trade query lacks. These columns are added
                    // before any auction row is built so that every mapped field has a column.
                    AddMissingTradeColumns(tblTrdInfo, "buysell_indicator", "trade_status", "sl_flag", "settlement_no",
                        "instrument", "display_expirydate", "strikeprice", "sor_type", "opt_type", "status", "remarks",
                        "orderno", "setl_ind", "errorcode", "CounterPoatyCpCode", "exchange_timestamp", "connected_trd",
                        "open_interest", "Close_rate", "Market_lot");

                    // File.OpenText reads the file as UTF-8 text. The same variable is reused for
                    // the close-out file later, so this reader is closed before it is reassigned.
                    loStreamReader = File.OpenText(tcAuctionfile);
                    // The first line of each input file is a header and is skipped.
                    string input = loStreamReader.ReadLine(); //Header Line : ignore

                    // Peek returns -1 only at the end of the stream, so a trailing blank line is
                    // read as well. It splits into one field and fails the length check below.
                    while (loStreamReader.Peek() != -1)
                    {
                        // After this plain comma split, fields are found only by position. Format
                        // 0 accepts only 34 fields and format 1 only 46, while any other nonzero
                        // format value passes with any count and uses the remapping branch. For
                        // example, format 1 with 34 fields stops the run at the check below.
                        string[] laLine = loStreamReader.ReadLine().Split(new char[] {','});

                        // Common file format support
                        if (!(laLine.Length == 34 || tnCommonfileformat != 0) || (laLine.Length != 46 && tnCommonfileformat == 1))
                        {
                             // The wording depends only on tnCommonfileformat. A value of 0 gives
                             // the auction-file message, and any other value gives the report-file
                             // message.
                             if(tnCommonfileformat == 0)
                            loLdcommon.gcErrormessage = " Auction file has invalid data.Please use auction file from exchange specifying settlement clearly : ";
                             else
                                 loLdcommon.gcErrormessage = " Report file has invalid data,Please check once : ";

                          
                           if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            // The reader is closed here and disposed below. The connection closed
                            // above is later disposed by the finally block.
                            loStreamReader.Close();
                            tblDerivativetrade.Rows.Clear();
                            tblDerivativetrade.Dispose();
                            ldbSettinfo.Rows.Clear();
                            ldbSettinfo.Dispose();
                            ldbPostexchagemaster.Rows.Clear();
                            ldbPostexchagemaster.Dispose();
                            tblTrdInfo.Rows.Clear();
                            tblTrdInfo.Dispose();
                            ldbShrbilldet.Rows.Clear();
                            ldbShrbilldet.Dispose();
                            loStreamReader.Dispose();
                            loStreamWriter?.Dispose();
                            return null;
                        }

                        // Format 0 keeps the auction layout column for column. Any nonzero format
                        // goes to the remapping branch.
                        if (tnCommonfileformat == 0)
                        {
                            // In format 0 only lines whose column 22 reads EXE are added. Every
                            // other line is read and dropped.
                            if (Convert.ToString(laLine[22]).Trim() == "EXE")
                            {
                                // Each kept line becomes a new row after the database TM rows.
                                // These auction rows get no Quantity, narration or cpflag from the
                                // file.
                                DataRow ldrow = tblTrdInfo.NewRow();
                                ldrow["cl_cust_code"] = laLine[0];
                                ldrow["scripname"] = laLine[1];
                                ldrow["date_of_transaction"] = laLine[2];
                                ldrow["Trade_number"] = laLine[3];
                                ldrow["buysell_indicator"] = laLine[4];
                                ldrow["tuser_code"] = laLine[5];
                                ldrow["trade_cust_no"] = laLine[6];
                                ldrow["markettype"] = laLine[7];
                                ldrow["ConctInd"] = laLine[8];
                                ldrow["Timeoftrade"] = laLine[9];
                                ldrow["Stamp_refno"] = laLine[10];
                                ldrow["rate"] = laLine[11];
                                ldrow["trade_status"] = laLine[12];
                                ldrow["sl_flag"] = laLine[13];
                                ldrow["settlement_no"] = laLine[14];
                                ldrow["scrip_code"] = laLine[15];
                                ldrow["instrument"] = laLine[16];
                                ldrow["display_expirydate"] = laLine[17];
                                ldrow["strikeprice"] = laLine[18];
                                // sor_type holds column 19. For trades with no billed match, the
                                // writer puts it in the field where cpflag would go.
                                ldrow["sor_type"] = laLine[19];
                                ldrow["opt_type"] = laLine[20];
                                ldrow["status"] = laLine[21];
                                // remarks stores column 22 itself, so every format 0 auction row
                                // carries EXE in remarks.
                                ldrow["remarks"] = laLine[22];
                                ldrow["orderno"] = laLine[23];
                                ldrow["setl_ind"] = laLine[24];
                                ldrow["stt"] = laLine[25];
                                ldrow["errorcode"] = laLine[26];
                                ldrow["CounterPoatyCpCode"] = laLine[27];
                                ldrow["exchange_timestamp"] = laLine[28];
                                ldrow["Series"] = laLine[29];
                                ldrow["connected_trd"] = laLine[30];
                                ldrow["open_interest"] = laLine[31];
                                ldrow["Close_rate"] = laLine[32];
                                ldrow["Market_lot"] = laLine[33];
                                tblTrdInfo.Rows.Add(ldrow);
                            }
                        }
                        else
                        {
                            // In format 1 only lines whose column 22 reads CPCO are added, and the
                            // columns are remapped to the format 0 layout.
                            if (Convert.ToString(laLine[22]).Trim() == "CPCO")
                            {
                                // As in format 0, column 22 is both the filter and the only test
                                // that a line belongs to the trade set. Here it must read CPCO.
                                DataRow ldrow = tblTrdInfo.NewRow();
                                // In this layout the client code comes from column 28 and the
                                // scrip name from column 0.
                                ldrow["cl_cust_code"] = laLine[28];
                                ldrow["scripname"] = laLine[0];
                                string lcTime = Convert.ToString(laLine[30]);
                                DateTime lddate = new DateTime();
                                // If the timestamp in column 30 does not parse, lddate keeps its
                                // default value, so the stored value becomes the default date.
                                var checkdate = DateTime.TryParse(lcTime, out lddate);

                                string parsedTime = lddate.TimeOfDay.ToString();

                                // The whole parsed timestamp, date and time together, is stored in
                                // date_of_transaction.
                                ldrow["date_of_transaction"] = lddate;
                                ldrow["Trade_number"] = laLine[10];
                                ldrow["buysell_indicator"] = laLine[11];
                                // Fields with no source column in this layout are set to empty
                                // strings here, or to 0 further down, rather than left unset.
                                ldrow["tuser_code"] = "";

                                ldrow["trade_cust_no"] = "";

                                // Column 24 decides the target field. Value 1 puts column 5 into
                                // markettype, value 2 puts it into Timeoftrade, and any other
                                // value leaves both empty. The same rule splits column 32 and
                                // column 18 further down.
                                ldrow["markettype"] = (Convert.ToString(laLine[24]) == "1" ? laLine[5] : "");

                                ldrow["ConctInd"] = "";

                                ldrow["Timeoftrade"] = (Convert.ToString(laLine[24]) == "2" ? laLine[5] : "");
                                ldrow["Stamp_refno"] = "";
                                // The rate comes from column 27 and trade_status from column 25.
                                ldrow["rate"] = laLine[27];
                                ldrow["trade_status"] = laLine[25];

                                ldrow["sl_flag"] = (Convert.ToString(laLine[24]) == "1" ? laLine[32] : "");
                                ldrow["settlement_no"] = (Convert.ToString(laLine[24]) == "2" ? laLine[32] : "");
                                ldrow["scrip_code"] = "";
                                ldrow["instrument"] = "";
                                ldrow["display_expirydate"] = "";
                                ldrow["strikeprice"] = "";
                                ldrow["sor_type"] = (Convert.ToString(laLine[24]) == "1" ? laLine[18] : "");
                                ldrow["opt_type"] = (Convert.ToString(laLine[24]) == "2" ? laLine[18] : "");
                                // status takes column 9, unlike format 0 where it comes from
                                // column 21.
                                ldrow["status"] = laLine[9];
                                ldrow["remarks"] = "";
                                ldrow["orderno"] = "";
                                ldrow["setl_ind"] = "";
                                ldrow["stt"] = "";
                                // These four fields are set to the number 0, which the writer
                                // prints as 0 in the record.
                                ldrow["errorcode"] = 0;
                                ldrow["CounterPoatyCpCode"] = 0;
                                ldrow["exchange_timestamp"] = 0;
                                ldrow["Series"] = 0;
                                ldrow["connected_trd"] = "";
                                ldrow["open_interest"] = "";
                                ldrow["Close_rate"] = "";
                                ldrow["Market_lot"] = "";
                                tblTrdInfo.Rows.Add(ldrow);
                            }
                        }
                    }
                    // Closing here frees the auction file before the variable is reused. The
                    // reader object is disposed only after the optional close-out pass.
                    loStreamReader.Close();

                    #region create dataset for FOBG file to get penalty values
                    // The close-out file is optional. Without it, auction and back-office rates
                    // pass through unchanged to the penalty step.
                    if (File.Exists(tcFobgfile))
                    {
                        // This block runs only when the close-out path names an existing file.
                        // File.Exists returns false for a null or empty path, so an unset path
                        // skips straight past it.
                        tcSQLStatement = string.Empty;
                        // The query pairs each close-out trade with a grouped copy of its amount
                        // columns from the same table. From that it builds FOBGTRD, UDI and a
                        // one-letter side.
                        tcSQLStatement = "SELECT TRIM(cust_trd.trade_no) TRADE_NO, TRD.INSTRUMENT INSTRUMENT, ";
                        // FOBGTRD joins participant type, TRD, trade number and the sequence
                        // number left-padded to five digits. For example, participant type P,
                        // trade 123 and sequence 7 give P.TRD.123.00007.
                        tcSQLStatement = tcSQLStatement + " PARTICIPANT_TYPE || '.TRD.' ||  TO_CHAR(TRADE_NO) ";
                        tcSQLStatement = tcSQLStatement + " || '.' || TO_CHAR(lpad(TO_CHAR(trade_sequence_no),5,'0')) FOBGTRD,";
                        // BMT and SMT are shortened to B and S, and any other side value passes
                        // through unchanged.
                        tcSQLStatement = tcSQLStatement + " CASE WHEN BUY_SELL_IND = 'BMT' THEN 'B' WHEN BUY_SELL_IND = 'SMT' THEN 'S' ELSE BUY_SELL_IND END AS BUY_SELL_IND,";
                        tcSQLStatement = tcSQLStatement + " CUST_NAME,CP_CODE, TRD.FRP FRP, CUST_TYPE, PRO_CLI,";
                        tcSQLStatement = tcSQLStatement + " UNDERLYING_SYMBOL,";
                        // UDI is the sell account amount, or the buy amount when the sell amount
                        // is 0, plus both sell penalties with nulls counted as 0. For example,
                        // sell 0, buy 1000 and penalties of 50 and null give 1050.
                        tcSQLStatement = tcSQLStatement + " (decode(SELL_ACCOUNT_AMOUNT,0,BUY_ACCOUNT_AMOUNT,SELL_ACCOUNT_AMOUNT)+";
                        tcSQLStatement = tcSQLStatement + " nvl(sell_penalty_for_ssm,0) +nvl(sell_penalty_for_non_ssm,0)) UDI, ";
                        tcSQLStatement = tcSQLStatement + " TRD.MARKET_TYPE MARKETTYPE ";
                        tcSQLStatement = tcSQLStatement + " FROM FO_ShrTrd_fobgtrd TRD,";
                        tcSQLStatement = tcSQLStatement + " (SELECT TRADE_NO,UNDERLYING_SYMBOL,SELL_ACCOUNT_AMOUNT,BUY_ACCOUNT_AMOUNT,SELL_PENALTY_FOR_SSM,";
                        tcSQLStatement = tcSQLStatement + " SELL_PENALTY_FOR_NON_SSM FROM FO_ShrTrd_fobgtrd Where status = 'Y'";
                        tcSQLStatement = tcSQLStatement + " GROUP BY TRADE_NO,UNDERLYING_SYMBOL,SELL_ACCOUNT_AMOUNT,BUY_ACCOUNT_AMOUNT,SELL_PENALTY_FOR_SSM,";
                        tcSQLStatement = tcSQLStatement + " SELL_PENALTY_FOR_NON_SSM) CUST_TRD ";
                        tcSQLStatement = tcSQLStatement + " WHERE TRD.TRADE_NO = cust_trd.trade_no ";
                        tcSQLStatement = tcSQLStatement + " AND STATUS = 'Y' ";
                        // Rows with a zero traded quantity are left out. In SQL a null quantity
                        // fails this test too.
                        tcSQLStatement = tcSQLStatement + "  AND TRD.PART_TRADED_QTY <> 0 ";

                        loLdcommon.moDataadapter = new OracleDataAdapter(tcSQLStatement, loLdcommon.gcConn);
                        // This fill goes into tblDerivativetrade. The rate pass below reads the
                        // close-out file directly, not this table.
                        loLdcommon.moDataadapter.Fill(tblDerivativetrade);

                        // The same variable, closed above, is reopened on the close-out file, and
                        // its header line is skipped like the auction file's.
                        loStreamReader = File.OpenText(tcFobgfile);

                        input = loStreamReader.ReadLine(); //Header Line : ignore

                        while (loStreamReader.Peek() != -1)
                        {
                            // Another plain comma split, with fields found by position as in the
                            // auction pass.
                            string[] laLine = loStreamReader.ReadLine().Split(new char[] { ',' });

                            double ln = 0;
                            double lnCountervalue = 0;
                            // Only sell rows (S or SMT) with a nonzero divisor change a rate. The
                            // rate becomes column 17 divided by column 15 in format 0, or column
                            // 26 divided by column 24 in format 1, rounded to 2 places. For
                            // example, 1500 / 4 gives 375.00. Every trade row with the same trade
                            // number gets this rate, and a later line for the same trade
                            // overwrites an earlier one.
                            if (tnCommonfileformat == 0) {
                            // A non-numeric amount in column 17 skips the line before the side is
                            // even checked.
                            if (double.TryParse(laLine[17], out ln))
                            {
                                if (laLine[7] == "S" || laLine[7] == "SMT")
                                {
                                     // Both fields are parsed again so the division never sees
                                     // text. A zero divisor skips the line rather than producing
                                     // infinity.
                                     if (double.TryParse(laLine[17], out ln) && double.TryParse(laLine[15], out ln) && Convert.ToDouble(laLine[15]) != 0)
                                    {
                                        lnCountervalue = Convert.ToDouble(laLine[17]) / Convert.ToDouble(laLine[15]);
                                        // Math.Round with no rounding mode rounds values at the
                                        // midpoint to the even digit.
                                        lnCountervalue = Math.Round(lnCountervalue, 2);

                                        // Close-out lines are matched to trade rows through column
                                        // 6, compared as text with Trade_number. A trade number
                                        // with no matching row is ignored.
                                        DataRow[] ldRow = tblTrdInfo.Select("Trade_number = '" + Convert.ToString(laLine[6]) + "'");
                                        if (ldRow.Length != 0)
                                        {
                                            for (int ln1 = 0; ln1 <= ldRow.Length - 1; ln1++)
                                            {
                                                // lnCounter keeps the last computed close-out rate
                                                // only so that it appears in the error log.
                                                lnCounter = lnCountervalue;

                                                // The rounded rate is stored as a decimal in every
                                                // matching row, whether a TM row or an auction row.
                                                ldRow[ln1]["rate"] = Convert.ToDecimal(lnCountervalue);
                                            }
                                        }
                                    }
                                }
                            }}else {
                                // Format 1 uses the same side column (7) and trade number column
                                // (6). Only the positions of the amount and the divisor differ.
                                if (double.TryParse(laLine[26], out ln))
                            {
                                if (laLine[7] == "S" || laLine[7] == "SMT")
                                {
                                     if (double.TryParse(laLine[26], out ln) && double.TryParse(laLine[24], out ln) && Convert.ToDouble(laLine[24]) != 0)
                                    {
                                        lnCountervalue = Convert.ToDouble(laLine[26]) / Convert.ToDouble(laLine[24]);
                                        lnCountervalue = Math.Round(lnCountervalue, 2);

                                        DataRow[] ldRow = tblTrdInfo.Select("Trade_number = '" + Convert.ToString(laLine[6]) + "'");
                                        if (ldRow.Length != 0)
                                        {
                                            for (int ln1 = 0; ln1 <= ldRow.Length - 1; ln1++)
                                            {
                                                lnCounter = lnCountervalue;

                                                ldRow[ln1]["rate"] = Convert.ToDecimal(lnCountervalue);
                                            }
                                        }
                                    }
                                }
                            }}
                        }
                        // The close-out reader is closed here but stays assigned until the dispose
                        // just after this block.
                        loStreamReader.Close();
                    }

                    // The reader from the auction pass, or from the close-out pass, is still
                    // assigned here, so this dispose runs on a live reader.
                    loStreamReader.Dispose();
                    // Set to null so the report pass can open a new reader, and so that the
                    // closing steps at the end skip it with ?. when no report file is read.
                    loStreamReader = null;

                    #endregion create dataset for FOBG file to get penalty values

                    tcSQLStatement = string.Empty;
                    // The query lists each active close-out row with a nonzero traded quantity.
                    // contract_desc reads as SYMBOL-DD-MON-YYYY followed by a space and the
                    // instrument.
                    tcSQLStatement = "SELECT UNDERLYING_SYMBOL scripname, INSTRUMENT instrument, MARKET_TYPE markettype, ";
                    tcSQLStatement = tcSQLStatement + " underlying_symbol || '-'|| to_char(expirydate,'DD-MON-YYYY' ) || ' '||instrument contract_desc";
                    tcSQLStatement = tcSQLStatement + " FROM FO_ShrTrd_fobgtrd TRD,";
                    tcSQLStatement = tcSQLStatement + " (SELECT TRADE_NO FROM FO_ShrTrd_fobgtrd Where status = 'Y'";
                    tcSQLStatement = tcSQLStatement + " GROUP BY TRADE_NO ) CUST_TRD";
                    tcSQLStatement = tcSQLStatement + " WHERE TRD.TRADE_NO = CUST_TRD.TRADE_NO";
                    tcSQLStatement = tcSQLStatement + " AND STATUS = 'Y' ";
                    tcSQLStatement = tcSQLStatement + "  AND TRD.PART_TRADED_QTY <> 0 ";
                    loLdcommon.moDataadapter = new OracleDataAdapter(tcSQLStatement, loLdcommon.gcConn);
                    // These database rows get no Trade_number. The later lookup by trade number
                    // therefore finds only rows added from the report file, though both kinds are
                    // returned.
                    loLdcommon.moDataadapter.Fill(ldbTrd);
                    // The report fields are added as text columns. The numeric checks below parse
                    // strings, and StPercentage is stored as text.
                    AddMissingTradeColumns(ldbTrd, "Trade_number", "buysell_indicator", "Rate", "Qty", "UDIValue",
                        "Stt", "Sttamount", "connected_trade", "StPercentage", "Errorremarks");


              
                      
                    #region Read the File

                    // Report-file rows are kept only when column 4 is numeric and column 1 is S or
                    // SMT. A non-numeric rate, UDI value, transaction tax or amount does not drop
                    // the row. It only sets Errorremarks, and the last failing field wins.
                    if (File.Exists(tcReportfile))
                    {
                        // This reader is not closed inside this block. The closing steps after the
                        // write loop close it.
                        loStreamReader = File.OpenText(tcReportfile);
                        input = loStreamReader.ReadLine(); //Header Line : ignore

                        // lnValue only receives TryParse results. The stored values are the
                        // original text of each field.
                        double lnValue = 0;

                        while (loStreamReader.Peek() != -1)
                        {
                            string[] laLine = loStreamReader.ReadLine().Split(new char[] { ',' });

                                // Field 4 is read before any length check, and fields up to 7 are
                                // read before the length test below. A line with fewer than five
                                // fields, or a kept line with fewer than eight, raises an
                                // exception that ends the run in the catch block.
                                if (double.TryParse(laLine[4], out lnValue))
                                {
                                    // Buy rows are skipped entirely, so StPercentage exists only
                                    // for sell trades.
                                    if ((laLine[1] == "S" || laLine[1] == "SMT"))
                                {

                                       DataRow ldrow = ldbTrd.NewRow();
                                        ldrow["Trade_number"] = laLine[0];
                                        ldrow["buysell_indicator"] = laLine[1];
                                        // MARKETTYPE goes into the markettype column created by
                                        // the query, because DataRow column names match without
                                        // regard to case.
                                        ldrow["MARKETTYPE"] = laLine[2];
                                        if (double.TryParse(laLine[3], out lnValue))
                                        {
                                            // The rate is kept only when it is numeric. Otherwise
                                            // the field stays empty and Errorremarks is set.
                                            ldrow["Rate"] = laLine[3];
                                        }
                                        else
                                        {
                                            ldrow["Errorremarks"] = "Invalid rate";
                                        }
                                        if (double.TryParse(laLine[4], out lnValue))
                                        {
                                            ldrow["Qty"] = laLine[4];
                                        }
                                        else
                                        {
                                            ldrow["Errorremarks"] = "Invalid quantity";
                                        }
                                        if (double.TryParse(laLine[5], out lnValue))
                                        {
                                            ldrow["UDIValue"] = laLine[5];
                                        }
                                        else
                                        {
                                            ldrow["Errorremarks"] = "Invalid UDI value";
                                            // UDIValue and Stt fall back to 0 so that the
                                            // StPercentage calculation below can still run. Rate
                                            // and Sttamount have no such fallback.
                                            ldrow["UDIValue"] = 0;
                                        }
                                        if (double.TryParse(laLine[6], out lnValue))
                                        {
                                            ldrow["Stt"] = laLine[6];
                                        }
                                        else
                                        {
                                            ldrow["Errorremarks"] = "Invalid STT";
                                            ldrow["Stt"] = 0;
                                        }
                                        if (double.TryParse(laLine[7], out lnValue))
                                        {
                                            ldrow["Sttamount"] = laLine[7];
                                        }
                                        else
                                        {
                                            ldrow["Errorremarks"] = "Invalid STT amount";
                                        }

                                    // Nine fields carry a connected trade. Eight fields mean there
                                    // is none, stored as 0. Any other length is still added, but
                                    // with StPercentage 0 and a length remark.
                                    if (laLine.Length == 9)
                                    {
                                        if (double.TryParse(laLine[8], out lnValue))
                                        {
                                            // connected_trade keeps the raw text of field 8.
                                            ldrow["connected_trade"] = laLine[8];
                                        }
                                        else
                                        {
                                            ldrow["Errorremarks"] = "Invalid connected trade";
                                        }
                                        // StPercentage is the larger of the UDI value and the
                                        // transaction tax, divided by quantity and rounded to 2
                                        // places. For example, UDI 900, tax 300 and quantity 4
                                        // give 900 / 4 = 225.00. A zero quantity gives 0.
                                        if (Convert.ToDouble(ldrow["Qty"]) != 0)
                                        {
                                            // When UDI and the tax are equal, the tax branch is
                                            // taken, which gives the same result.
                                            if (Convert.ToDouble(ldrow["UDIValue"]) > Convert.ToDouble(ldrow["Stt"]))
                                            {
                                                ldrow["StPercentage"] = Math.Round(Convert.ToDouble(ldrow["UDIValue"]) / Convert.ToDouble(ldrow["Qty"]), 2);
                                            }
                                            else
                                            {
                                                // "STT" reaches the Stt column through the
                                                // case-insensitive column lookup.
                                                ldrow["StPercentage"] = Math.Round(Convert.ToDouble(ldrow["STT"]) / Convert.ToDouble(ldrow["Qty"]), 2);
                                            }
                                        }
                                        else
                                        {
                                            // Qty is 0 only when field 4 parses to zero. Such a
                                            // row is kept but its StPercentage of 0 can never
                                            // raise a positive rate.
                                            ldrow["StPercentage"] = 0;
                                        }
                                    }
                                    else if (laLine.Length == 8)
                                    {
                                        // With eight fields the connected trade is recorded as 0,
                                        // and StPercentage is worked out exactly as for nine
                                        // fields.
                                        ldrow["CONNECTED_TRADE"] = 0;

                                        if (Convert.ToDouble(ldrow["Qty"]) != 0)
                                        {
                                            if (Convert.ToDouble(ldrow["UDIValue"]) > Convert.ToDouble(ldrow["Stt"]))
                                            {
                                                ldrow["StPercentage"] = Math.Round(Convert.ToDouble(ldrow["UDIValue"]) / Convert.ToDouble(ldrow["Qty"]), 2);
                                            }
                                            else
                                            {
                                                ldrow["StPercentage"] = Math.Round(Convert.ToDouble(ldrow["STT"]) / Convert.ToDouble(ldrow["Qty"]), 2);
                                            }
                                        }
                                        else
                                        {
                                            ldrow["StPercentage"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        // With StPercentage at 0, these rows can never raise a
                                        // positive trade rate in the loop below, but they are
                                        // still returned.
                                        ldrow["StPercentage"] = 0;
                                        ldrow["CONNECTED_TRADE"] = 0;
                                        ldrow["Errorremarks"] = "Invalid record length";
                                    }
                                    
                                    // Report rows follow the database rows, so a lookup by trade
                                    // number returns them in file order, and the rate loop uses
                                    // the first one.
                                    ldbTrd.Rows.Add(ldrow);
                                }
                            }
                        }
                       
                    }

                    #endregion Read the File
                        

                    //now add teh penalty value to the rates
                    for (int ln = 0; ln <= tblTrdInfo.Rows.Count - 1; ln++)
                    {
                        // The loop covers every trade row, TM and auction alike, after the
                        // close-out rates are in place. The charge amount for each row is built
                        // from its rate as it stands before the report-file override.
                        double lnPenatly = 0;

                        if (tnSttcharges != 0)
                        {
                            // tnSttcharges is a percentage of the rate. For example, a rate of 200
                            // with 0.5 gives 1.
                            lnPenatly = Convert.ToDouble(tblTrdInfo.Rows[ln]["rate"]) * (tnSttcharges) / 100;
                        }

                        if (tnPenaltyamount != 0)
                        {
                            // The penalty percentage is added to the same amount, and both are
                            // taken from the pre-override rate. For example, rate 100 with charges
                            // 0.1 and penalty 2 gives 0.1 + 2 = 2.1.
                            lnPenatly = lnPenatly + Convert.ToDouble(tblTrdInfo.Rows[ln]["rate"]) * (tnPenaltyamount) / 100;
                        }

                        // The override applies only to rows whose market type equals the
                        // FUTURE_MARKETTYPE of the first exchange parameter row. It only ever
                        // raises the rate, using the first report row for that trade number.
                        if (Convert.ToString(tblTrdInfo.Rows[ln]["markettype"]).Trim() == (Convert.ToString(ldbPostexchagemaster.Rows[0]["FUTURE_MARKETTYPE"]).Trim()))
                        {
                            // Row 0 of the exchange table always exists here, because an empty
                            // result stopped the run earlier.
                            DataRow[] tlRow = ldbTrd.Select("Trade_number = '" + Convert.ToString(tblTrdInfo.Rows[ln]["Trade_number"]) + "'");
                            if (tlRow.Length != 0)
                            {
                                // The comparison is made against the rate after the close-out
                                // adjustment, so this step can only raise it.
                                if (Convert.ToDouble(tlRow[0]["StPercentage"]) > Convert.ToDouble(tblTrdInfo.Rows[ln]["rate"]))
                                {
                                    // The text value of StPercentage is stored in rate and
                                    // converted to that column's type.
                                    tblTrdInfo.Rows[ln]["rate"] = tlRow[0]["StPercentage"];
                                }
                            }
                        }
                        // The charge amount from the original rate is added to the possibly raised
                        // rate. Continuing the example, a rate of 100 raised to 150 ends as 150 +
                        // 2.1 = 152.1.
                        tblTrdInfo.Rows[ln]["rate"] = Convert.ToDouble(tblTrdInfo.Rows[ln]["rate"]) + lnPenatly;

                    }

                        // The file is named exchange_booktype_user_timestamp.csv, with the
                        // timestamp in ddMMyyhhmmss format, and is written inside tcPath.
                        string lcFilename = tcPath + @"\" + tcExchangecode.Trim() + "_" + tcBooktypecode.Trim() + "_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyhhmmss") + ".csv";
                        // In the timestamp, hh is the 12-hour clock hour with no AM/PM marker.
                        // StreamWriter creates the file, or overwrites one of the same name, and
                        // writes UTF-8 text.
                        loStreamWriter = new StreamWriter(lcFilename);

                        // This fixed banner is the first line of every output file and comes
                        // before any trade record.
                        loStreamWriter.WriteLine("<START>======================< EXCHANGE >=========================<ACCOUNT>==============<SEGMENT>========<BROKER>=<A/C>=====================<TRADE>======================<QTY>=====<RATE>=====<SCHEME>=====<DATE>============<TIME>========<FL>=");


                        // Rebuilt for each record. Every record is a chain of fields, each
                        // followed by a dash, so it also ends with a dash.
                        string lcRecord = string.Empty;
                        // Rows are handled in table order: the database TM rows first, then the
                        // auction rows in file order. That order decides which trade draws on a
                        // shared bill first.
                        for (int ln = 0; ln <= tblTrdInfo.Rows.Count - 1; ln++)
                        {

                            // Set anew for each trade. It holds only bills that still have
                            // quantity left when this trade is reached.
                            DataRow[] ldrTrdInfo = null;
                            // A trade is matched to billed client rows for the same trade number
                            // that still have quantity left. Quantities consumed here persist for
                            // later trades with the same number, because the matched rows are
                            // changed in place.
                            ldrTrdInfo = ldbShrbilldet.Select("Trade_number = '" + Convert.ToString(tblTrdInfo.Rows[ln]["Trade_number"]) + "' and noof_shares_purchase <> 0");

                            // When every matched bill is smaller than the trade, the loop ends
                            // after the last split record. The row's Quantity then keeps only the
                            // unmatched remainder, and tblTrdoutput later shows that remainder.
                            if (ldrTrdInfo.Length != 0)
                            {
                                // j numbers the bills in the order Select returns them, and j + 1
                                // becomes the _n suffix of a split record.
                                for (int j = 0; j <= ldrTrdInfo.Length - 1; j++)
                                {
                                    // A billed quantity smaller than the trade quantity is written
                                    // as its own record. The client code is cut to characters 8 to
                                    // 15 and suffixed with _n, and the bill row is set to zero.
                                    // For example, trade 10 against bills of 4 and 8 writes the 4,
                                    // leaving 6; the next bill (8 ≥ 6) writes 6 and keeps 2.
                                    if (Convert.ToDouble(ldrTrdInfo[j]["noof_shares_purchase"]) < Convert.ToDouble(tblTrdInfo.Rows[ln]["Quantity"]))
                                    {
                                        // In this split record the field in the quantity position
                                        // carries the bill's cover value rather than a quantity.
                                        lcRecord = Convert.ToString(tblTrdInfo.Rows[ln]["cl_cust_code"]).Trim().PadRight(16, ' ').Substring(8, 8).Trim() + "_" + Convert.ToString(j + 1) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["scripname"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["date_of_transaction"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Trade_number"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["buysell_indicator"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["tuser_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["narration"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["markettype"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["ConctInd"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Timeoftrade"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Stamp_refno"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["rate"]) + "-" + Convert.ToString(ldrTrdInfo[j]["cover"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["sl_flag"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["settlement_no"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["scrip_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["instrument"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["display_expirydate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["strikeprice"]) + "-" + (tnAddDollar == 1 ? "-$" : "") + Convert.ToString(ldrTrdInfo[j]["cpflag"]).Trim() + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["opt_type"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["status"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["remarks"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["orderno"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["setl_ind"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["stt"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["errorcode"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["CounterPoatyCpCode"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["exchange_timestamp"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Series"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["connected_trd"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["open_interest"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Close_rate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Market_lot"]) + "-" + Convert.ToString(ldrTrdInfo[j]["endindicator"]) + "-";
                                        // For example, the code ABCDEFGHIJKL is padded to 16
                                        // characters, and characters 8 to 15 give IJKL, so the
                                        // record starts IJKL_1. A code of eight characters or
                                        // fewer leaves just _1.
                                        loStreamWriter.WriteLine(lcRecord);
                                        // The trade's Quantity is reduced before the next bill is
                                        // checked, so later bills are compared with the remainder.
                                        tblTrdInfo.Rows[ln]["Quantity"] = Convert.ToDouble(tblTrdInfo.Rows[ln]["Quantity"]) - Convert.ToDouble(ldrTrdInfo[j]["noof_shares_purchase"]);
                                        // Setting the bill to zero removes it from later Selects,
                                        // which take only rows whose noof_shares_purchase is not
                                        // 0.
                                        ldrTrdInfo[j]["noof_shares_purchase"] = 0;
                                    }
                                    else
                                    {
                                        // The remaining trade quantity fits in this bill, so the
                                        // record is written, the bill is reduced by that quantity,
                                        // and matching stops for this trade.
                                        lcRecord = Convert.ToString(tblTrdInfo.Rows[ln]["cl_cust_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["scripname"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["date_of_transaction"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Trade_number"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["buysell_indicator"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["tuser_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["narration"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["markettype"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["ConctInd"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Timeoftrade"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Stamp_refno"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["rate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Quantity"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["sl_flag"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["settlement_no"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["scrip_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["instrument"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["display_expirydate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["strikeprice"]) + "-" + (tnAddDollar == 1 ? "-$" : "") + Convert.ToString(ldrTrdInfo[j]["cpflag"]).Trim() + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["opt_type"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["status"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["remarks"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["orderno"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["setl_ind"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["stt"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["errorcode"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["CounterPoatyCpCode"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["exchange_timestamp"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Series"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["connected_trd"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["open_interest"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Close_rate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Market_lot"]) + "-" + Convert.ToString(ldrTrdInfo[j]["endindicator"]) + "-";
                                        // When tnAddDollar is 1, the cpflag field is written as -$
                                        // followed by the flag. The record then has an extra empty
                                        // field before it, as in strike--$X-.
                                        loStreamWriter.WriteLine(lcRecord);
                                        // For example, a bill of 8 against a remaining 6 is left
                                        // with 2 for the next trade with the same number.
                                        ldrTrdInfo[j]["noof_shares_purchase"] = Convert.ToDouble(ldrTrdInfo[j]["noof_shares_purchase"]) - Convert.ToDouble(tblTrdInfo.Rows[ln]["Quantity"]);
                                        // Once the remainder fits, no further bills are touched
                                        // for this trade, and any quantity left on them stays for
                                        // later trades.
                                        break;
                                    }

                                }
                            }
                            else
                            {
                                // With no billed match, the trade is written once with its own
                                // sor_type and a fixed ED end marker in place of the bill's cpflag
                                // and endindicator.
                                lcRecord = Convert.ToString(tblTrdInfo.Rows[ln]["cl_cust_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["scripname"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["date_of_transaction"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Trade_number"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["buysell_indicator"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["tuser_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["narration"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["markettype"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["ConctInd"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Timeoftrade"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Stamp_refno"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["rate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Quantity"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["sl_flag"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["settlement_no"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["scrip_code"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["instrument"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["display_expirydate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["strikeprice"]) + "-" + (tnAddDollar == 1 ? "-$" : "") + Convert.ToString(tblTrdInfo.Rows[ln]["sor_type"]).Trim() + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["opt_type"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["status"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["remarks"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["orderno"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["setl_ind"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["stt"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["errorcode"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["CounterPoatyCpCode"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["exchange_timestamp"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Series"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["connected_trd"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["open_interest"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Close_rate"]) + "-" + Convert.ToString(tblTrdInfo.Rows[ln]["Market_lot"]) + "-" + Convert.ToString("ED") + "-";
                                // Trades with no open bill, including those whose bills earlier
                                // trades used up, are written once with their own full quantity.
                                loStreamWriter.WriteLine(lcRecord);
                            }
                        }
                   
                    // The path is passed back before the writer is closed. If closing throws, the
                    // catch block returns null but tcFileName keeps this path.
                    tcFileName = lcFilename;

                    // Close flushes the buffered records to disk, and the file may be incomplete
                    // until it runs.
                    loStreamWriter.Close();

                    // Only the report-file reader can still be open here. When no report file was
                    // read, the reader is null and ?. skips it.
                    loStreamReader?.Close();

                    loStreamWriter.Dispose();
                    loStreamWriter = null;

                    loStreamReader?.Dispose();
                    loStreamReader = null;

                    // The count includes the TM rows from the database as well as the auction
                    // rows, whether or not they were split into several records.
                    loLdcommon.gcErrormessage = "Expsure details download completed, Total Transactions downloaded :" + tblTrdInfo.Rows.Count;

                    // Closed here, and the finally block then disposes it and clears gcConn as
                    // well.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    tcSQLStatement = null;
                    // The copy is made before tblTrdInfo is cleared and disposed. The caller
                    // receives every trade row with its final rate and remaining quantity.
                    tblTrdoutput = tblTrdInfo.Copy();

                    tblTrdInfo.Rows.Clear();
                    tblTrdInfo.Dispose();
                    ldbSettinfo.Rows.Clear();
                    ldbSettinfo.Dispose();
                    ldbPostexchagemaster.Rows.Clear();
                    ldbPostexchagemaster.Dispose();
                    tblDerivativetrade.Rows.Clear();
                    tblDerivativetrade.Dispose();
                    ldbShrbilldet.Rows.Clear();
                    ldbShrbilldet.Dispose();
                    // The returned table holds the report-file rows with their StPercentage and
                    // Errorremarks values.
                    return ldbTrd;
                }
                catch (Exception exp)
                {
                    // lnLineno stays 0, and the message shows 0, unless the stack trace text
                    // matches the pattern below.
                    int lnLineno = 0;
                    if (System.Text.RegularExpressions.Regex.IsMatch(exp.StackTrace, "(:Line )([0-9{1-5}])"))
                    {
                        if (System.Text.RegularExpressions.Regex.Match(exp.StackTrace, "(:Line )([0-9{1-5}])").Index > 0)
                        {
                            lnLineno = Convert.ToInt32(exp.StackTrace.Substring(exp.StackTrace.IndexOf(":ln", 0) + 6));
                        }
                    }

                    // This replaces whatever gcErrormessage held, including any helper's OK text,
                    // and names the method through reflection.
                    loLdcommon.gcErrormessage = "Remote Procedure Call Failed." + exp.Message + Environment.NewLine
                        + "Error in Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ". Line no :" + lnLineno;
                    // The SQL text and the last close-out rate are added to the log so the failing
                    // step can be traced.
                    loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, exp.StackTrace,
                        loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, tcSQLStatement+" - "+ lnCounter);

                    // Either stream may be null or already closed at this point. The ?. calls skip
                    // nulls, and closing a stream that is already closed has no effect.
                    loStreamWriter?.Close();

                    loStreamReader?.Close();

                    loStreamWriter?.Dispose();
                    loStreamWriter = null;

                    loStreamReader?.Dispose();
                    loStreamReader = null;

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    // Reset in case the failure came after the copy was made, so a failed run
                    // never returns trade rows.
                    tblTrdoutput = null;
                    return null;
                }
                finally
                {
                    // This runs after every return inside the try block and after the catch. It
                    // disposes and clears the caller's connection and adapter, so loLdcommon needs
                    // a new connection before it is used again.
                    loLdcommon.moDataadapter.Dispose();
                    loLdcommon.moDataadapter = null;
                    loLdcommon.gcConn.Dispose();
                    loLdcommon.gcConn = null;
                }
            }

        }

        /// <summary>
        /// Adds each named column the table lacks, as a string column since no type is given, and
        /// leaves existing columns with their database type. Contains matches names without regard
        /// to case, so a column named trade_number already counts as Trade_number, and repeated
        /// names add nothing.
        /// </summary>
        private static void AddMissingTradeColumns(DataTable toTable, params string[] taColumns)
        {
            foreach (string lcColumn in taColumns)
            {
                if (!toTable.Columns.Contains(lcColumn))
                {
                    toTable.Columns.Add(lcColumn);
                }
            }
        }

    }
}
