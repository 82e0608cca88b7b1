/*
 * Turns DataTable query results into typed model lists and reads fields out of '~'-separated
 * description strings. Every private method has the same shape: it enumerates the table's rows,
 * builds one model object per row by reading each column with DataRow.Field<T>, and collects the
 * results with ToList. Some of these methods run sequentially and others run through ordered
 * PLINQ. GetAutoStrikemodification is the only method that calls the data layer: it fetches a
 * table from dalNSEBooktypetransfer, maps it with ParseStrikePriceRows and hands the list to
 * Compressor.Execute. getsplitvalue and getsplitdate split on the same character and share one
 * StringTable fallback string, so a segment written as that fallback reads as "no value" in both.
 * No method stores state between calls.
 */
using DAL;
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using Model;
using Reports;

namespace BLL
{
    public partial class bllNSEBooktypetransfer: BllDisposable    
    {
        /// <summary>
        /// Maps each row of dt to a modCitiBankSC by reading 37 columns. Field&lt;string&gt; gives
        /// null for a DBNull cell, so missing text is tolerated. TRDQTY is read as a non-nullable
        /// int, so a DBNull cell, or a column typed as anything other than Int32, throws
        /// InvalidCastException and aborts the whole parse. A column name the table lacks throws
        /// ArgumentException. An empty table yields an empty list. A null table makes AsEnumerable
        /// throw ArgumentNullException.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRows(DataTable dt)
        {
            var listUser = new List<modCitiBankSC>();
            // Select is deferred, so no row is read on this line. Any cast or missing-column error
            // surfaces only when ToList runs below.
            var cutomers = dt.AsEnumerable().Select(row =>
            {
                // Builds one independent object per row. The list therefore has exactly as many
                // entries as dt has rows, in the same order.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID =row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };
            });
            // ToList forces the query to run. The list returned is the one built here, not the
            // empty list created at the top of the method.
            listUser = cutomers.ToList();
            // The caller receives a list that dt no longer holds a reference to, so later edits to
            // the table do not change these objects.
            return listUser;
        }
        /// <summary>
        /// Maps each row to a modreversalfile. Broker, BookType and Settlement are read as
        /// non-nullable int, so a DBNull in any of them throws InvalidCastException. The balance
        /// and position columns are read as decimal?. Because Field&lt;T&gt; unboxes, a balance
        /// column stored as double rather than decimal also throws. The four date columns
        /// (TradeDate, PayInDate, ActivationDate, DeactivationDate) are read as DateTime? and
        /// stored through Dyn2Date.
        /// </summary>
        private List<modreversalfile> ParseReversalRows(DataTable dt)
        {
            var listUser = new List<modreversalfile>();
            // This query runs sequentially in row order. ToList is applied in the same expression,
            // so it executes here rather than at the return.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // Text columns such as Remarks, Pan and FORDER become null when the cell is
                // DBNull. Only the three int columns demand a value in every row.
                return new modreversalfile()
                {
                    Broker = row.Field<int>(_.Broker),
                    TradeDate = row.Field<DateTime?>(_.TradeDate).Dyn2Date(),
                    BeneID = row.Field<string>(_.BeneID),
                    BeneficiaryName = row.Field<string>(_.BeneficiaryName),
                    BeneficiaryStatus= row.Field<string>(_.BeneficiaryStatus),
                
                    Symbol = row.Field<string>(_.Symbol),
                    Series = row.Field<string>(_.Series),
                    ISIN = row.Field<string>(_.ISIN),
                    BookType = row.Field<int>(_.BookType),
                    BookTypeDescription = row.Field<string>(_.BookTypeDescription),
                    ExchangeCode = row.Field<string>(_.ExchangeCode),
                    Settlement = row.Field<int>(_.Settlement),
                    Memberidnumber = row.Field<string>(_.Memberidnumber),
                    PayInDate = row.Field<DateTime?>(_.PayInDate).Dyn2Date(),
                    ClosingBalance = row.Field<decimal?>(_.ClosingBalance),
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    PurchasedPosition = row.Field<decimal?>(_.PurchasedPosition),
                    SoldPosition = row.Field<decimal?>(_.SoldPosition),
                    Remarks = row.Field<string>(_.Remarks),
                    BeneExchangecode = row.Field<string>(_.BeneExchangecode),
                    BeneficiaryID = row.Field<string>(_.BeneficiaryID),
                    BankCode = row.Field<string>(_.BankCode),
                    StatusCode = row.Field<string>(_.StatusCode),
                    StatusDescription = row.Field<string>(_.StatusDescription),
                    NSClosingBalance = row.Field<decimal?>(_.NSClosingBalance),
                    Closingbalanceflag = row.Field<string>(_.Closingbalanceflag),
                    NSPCNSD = row.Field<decimal?>(_.NSPCNSD),
                    NSSCNPD = row.Field<decimal?>(_.NSSCNPD),
    
                    Client1 = row.Field<string>(_.Client1),
                    Client2 = row.Field<string>(_.Client2),
                    Pan = row.Field<string>(_.Pan),
                    ActivationDate = row.Field<DateTime?>(_.ActivationDate).Dyn2Date(),
                    DeactivationDate = row.Field<DateTime?>(_.DeactivationDate).Dyn2Date(),
                    DPAccnotrading = row.Field<string>(_.DPAccnotrading),
                    AccountType = row.Field<string>(_.AccountType),
                    Ledgerbalance = row.Field<decimal?>(_.Ledgerbalance),
                    Curbalflag = row.Field<string>(_.Curbalflag),
                    GrosspurchasedPosition = row.Field<decimal?>(_.GrosspurchasedPosition),
                    Grosssoldposition = row.Field<decimal?>(_.Grosssoldposition),
                    PosPendingTransactions = row.Field<decimal?>(_.PosPendingTransactions),
                    FORDER = row.Field<string>(_.FORDER),

                };
            }).ToList();
            // An empty reversal table yields an empty list, not null, so callers can enumerate the
            // result without a null check.
            return listUser;
        }

        /// <summary>
        /// Maps each row to an NSDLFields. Beyond the header columns, it reads 25 numbered slots,
        /// each made of QTYn (Int64?), SETOFISINn, FREEISINn and TRANSAMTn (decimal?). All 100 slot
        /// columns are read for every row, so the table must contain every one of them even when a
        /// transaction fills only the first slot. A missing column throws ArgumentException.
        /// </summary>
        private List<NSDLFields> ParseNsdlRows(DataTable dt)
        {
            var listUser = new List<NSDLFields>();
            // Runs sequentially. The list order follows the table's row order.
            listUser = dt.AsEnumerable().Select(row =>
                {
                    // ORDERDATE, EXECUTIONDATE and PAYOUTDATE are nullable dates passed through
                    // Dyn2Date. EXECUTIONTIME, further down, stays a raw string. Every field here
                    // is nullable or a string, so a DBNull cell never throws; only a missing
                    // column or a mismatched column type can.
                    return new NSDLFields()
                    {
                        DANO = row.Field<string>(_.DANO),
                        MODE = row.Field<string>(_.MODE),
                        BENIDFROM = row.Field<string>(_.BENIDFROM),
                        BENIDTO = row.Field<string>(_.BENIDTO),
                        PURPOSE = row.Field<string>(_.PURPOSE),
                        CPID = row.Field<string>(_.CPID),
                        ORDERDATE = row.Field<DateTime?>(_.ORDERDATE).Dyn2Date(),
                        EXECUTIONDATE = row.Field<DateTime?>(_.EXECUTIONDATE).Dyn2Date(),
                        PAYOUTDATE = row.Field<DateTime?>(_.PAYOUTDATE).Dyn2Date(),
                        BASKETNO = row.Field<string>(_.BASKETNO),
                        BASKETSERIAL = row.Field<string>(_.BASKETSERIAL),
                        ORDERRESULTCODE = row.Field<string>(_.ORDERRESULTCODE),
                        REASONCODE = row.Field<string>(_.REASONCODE),
                        FREE1 = row.Field<string>(_.FREE1),
                        NEWCPID=row.Field<string>(_.NEWCPID),
                        SETOF = row.Field<string>(_.SETOF),
                        QTY1 = row.Field<Int64?>(_.QTY1),
                        SETOFISIN1 = row.Field<string>(_.SETOFISIN1),
                        FREEISIN1 = row.Field<string>(_.FREEISIN1),
                        TRANSAMT1 = row.Field<Decimal?>(_.TRANSAMT1),
                        QTY2 = row.Field<Int64?>(_.QTY2),
                        SETOFISIN2 = row.Field<string>(_.SETOFISIN2),
                        FREEISIN2 = row.Field<string>(_.FREEISIN2),
                        TRANSAMT2 = row.Field<Decimal?>(_.TRANSAMT2),
                        QTY3 = row.Field<Int64?>(_.QTY3),
                        SETOFISIN3 = row.Field<string>(_.SETOFISIN3),
                        FREEISIN3 = row.Field<string>(_.FREEISIN3),
                        TRANSAMT3 = row.Field<Decimal?>(_.TRANSAMT3),
                        QTY4 = row.Field<Int64?>(_.QTY4),
                        SETOFISIN4 = row.Field<string>(_.SETOFISIN4),
                        FREEISIN4 = row.Field<string>(_.FREEISIN4),
                        TRANSAMT4 = row.Field<Decimal?>(_.TRANSAMT4),
                        QTY5 = row.Field<Int64?>(_.QTY5),
                        SETOFISIN5 = row.Field<string>(_.SETOFISIN5),
                        FREEISIN5 = row.Field<string>(_.FREEISIN5),
                        TRANSAMT5 = row.Field<Decimal?>(_.TRANSAMT5),
                        QTY6 = row.Field<Int64?>(_.QTY6),
                        SETOFISIN6 = row.Field<string>(_.SETOFISIN6),
                        FREEISIN6 = row.Field<string>(_.FREEISIN6),
                        TRANSAMT6 = row.Field<Decimal?>(_.TRANSAMT6),
                        QTY7 = row.Field<Int64?>(_.QTY7),
                        SETOFISIN7 = row.Field<string>(_.SETOFISIN7),
                        FREEISIN7 = row.Field<string>(_.FREEISIN7),
                        TRANSAMT7 = row.Field<Decimal?>(_.TRANSAMT7),
                        QTY8 = row.Field<Int64?>(_.QTY8),
                        SETOFISIN8 = row.Field<string>(_.SETOFISIN8),
                        FREEISIN8 = row.Field<string>(_.FREEISIN8),
                        TRANSAMT8 = row.Field<Decimal?>(_.TRANSAMT8),
                        QTY9 = row.Field<Int64?>(_.QTY9),
                        SETOFISIN9 = row.Field<string>(_.SETOFISIN9),
                        FREEISIN9 = row.Field<string>(_.FREEISIN9),
                        TRANSAMT9 = row.Field<Decimal?>(_.TRANSAMT9),
                        QTY10 = row.Field<Int64?>(_.QTY10),
                        SETOFISIN10 = row.Field<string>(_.SETOFISIN10),
                        FREEISIN10 = row.Field<string>(_.FREEISIN10),
                        TRANSAMT10 = row.Field<Decimal?>(_.TRANSAMT10),
                        QTY11 = row.Field<Int64?>(_.QTY11),
                        SETOFISIN11 = row.Field<string>(_.SETOFISIN11),
                        FREEISIN11 = row.Field<string>(_.FREEISIN11),
                        TRANSAMT11 = row.Field<Decimal?>(_.TRANSAMT11),
                        QTY12 = row.Field<Int64?>(_.QTY12),
                        SETOFISIN12 = row.Field<string>(_.SETOFISIN12),
                        FREEISIN12 = row.Field<string>(_.FREEISIN12),
                        TRANSAMT12 = row.Field<Decimal?>(_.TRANSAMT12),
                        QTY13 = row.Field<Int64?>(_.QTY13),
                        SETOFISIN13 = row.Field<string>(_.SETOFISIN13),
                        FREEISIN13 = row.Field<string>(_.FREEISIN13),
                        TRANSAMT13 = row.Field<Decimal?>(_.TRANSAMT13),
                        QTY14 = row.Field<Int64?>(_.QTY14),
                        SETOFISIN14 = row.Field<string>(_.SETOFISIN14),
                        FREEISIN14 = row.Field<string>(_.FREEISIN14),
                        TRANSAMT14 = row.Field<Decimal?>(_.TRANSAMT14),
                        QTY15 = row.Field<Int64?>(_.QTY15),
                        SETOFISIN15 = row.Field<string>(_.SETOFISIN15),
                        FREEISIN15 = row.Field<string>(_.FREEISIN15),
                        TRANSAMT15 = row.Field<Decimal?>(_.TRANSAMT15),
                        QTY16 = row.Field<Int64?>(_.QTY16),
                        SETOFISIN16 = row.Field<string>(_.SETOFISIN16),
                        FREEISIN16 = row.Field<string>(_.FREEISIN16),
                        TRANSAMT16 = row.Field<Decimal?>(_.TRANSAMT16),
                        QTY17 = row.Field<Int64?>(_.QTY17),
                        SETOFISIN17 = row.Field<string>(_.SETOFISIN17),
                        FREEISIN17 = row.Field<string>(_.FREEISIN17),
                        TRANSAMT17 = row.Field<Decimal?>(_.TRANSAMT17),
                        QTY18 = row.Field<Int64?>(_.QTY18),
                        SETOFISIN18 = row.Field<string>(_.SETOFISIN18),
                        FREEISIN18 = row.Field<string>(_.FREEISIN18),
                        TRANSAMT18 = row.Field<Decimal?>(_.TRANSAMT18),
                        QTY19 = row.Field<Int64?>(_.QTY19),
                        SETOFISIN19 = row.Field<string>(_.SETOFISIN19),
                        FREEISIN19 = row.Field<string>(_.FREEISIN19),
                        TRANSAMT19 = row.Field<Decimal?>(_.TRANSAMT19),
                        QTY20 = row.Field<Int64?>(_.QTY20),
                        SETOFISIN20 = row.Field<string>(_.SETOFISIN20),
                        FREEISIN20 = row.Field<string>(_.FREEISIN20),
                        TRANSAMT20 = row.Field<Decimal?>(_.TRANSAMT20),
                        QTY21 = row.Field<Int64?>(_.QTY21),
                        SETOFISIN21 = row.Field<string>(_.SETOFISIN21),
                        FREEISIN21 = row.Field<string>(_.FREEISIN21),
                        TRANSAMT21 = row.Field<Decimal?>(_.TRANSAMT21),
                        QTY22 = row.Field<Int64?>(_.QTY22),
                        SETOFISIN22 = row.Field<string>(_.SETOFISIN22),
                        FREEISIN22 = row.Field<string>(_.FREEISIN22),
                        TRANSAMT22 = row.Field<Decimal?>(_.TRANSAMT22),
                        QTY23 = row.Field<Int64?>(_.QTY23),
                        SETOFISIN23 = row.Field<string>(_.SETOFISIN23),
                        FREEISIN23 = row.Field<string>(_.FREEISIN23),
                        TRANSAMT23 = row.Field<Decimal?>(_.TRANSAMT23),
                        QTY24 = row.Field<Int64?>(_.QTY24),
                        SETOFISIN24 = row.Field<string>(_.SETOFISIN24),
                        FREEISIN24 = row.Field<string>(_.FREEISIN24),
                        TRANSAMT24 = row.Field<Decimal?>(_.TRANSAMT24),
                        QTY25 = row.Field<Int64?>(_.QTY25),
                        SETOFISIN25 = row.Field<string>(_.SETOFISIN25),
                        FREEISIN25 = row.Field<string>(_.FREEISIN25),
                        TRANSAMT25 = row.Field<Decimal?>(_.TRANSAMT25),
                        MKTTYPE = row.Field<string>(_.MKTTYPE),
                        CUSTODIANCODE = row.Field<string>(_.CUSTODIANCODE),
                        EXECUTIONTIME = row.Field<string>(_.EXECUTIONTIME),
                    };
                }).ToList();
            // Returns one NSDLFields per row. Unused slots keep whatever the table held, which is
            // null when the cell was DBNull.
            return listUser;
        }
        /// <summary>
        /// Maps each row to a CDSLFields. EXECUTIONDATE is read as a string here, while
        /// ParseNsdlRows reads the same name as DateTime?, so a table that types this column as a
        /// date throws InvalidCastException in this method. The row has a single ISIN plus QTY1 to
        /// QTY25 as Int64?, with no per-slot ISIN or amount columns.
        /// </summary>
        private List<CDSLFields> ParseCdslRows(DataTable dt)
        {
            var listUser = new List<CDSLFields>();
            // Runs sequentially and executes immediately through ToList.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // Apart from the QTY columns, all fields are strings, so DBNull cells simply
                // become null.
                return new CDSLFields()
                {
                    ORDERNO  = row.Field<string>(_.ORDERNO),
                    TRXTYPE  = row.Field<string>(_.TRXTYPE),
                    SETTORNOT = row.Field<string>(_.SETTORNOT),
                    DPID = row.Field<string>(_.DPID),
                    CLIID = row.Field<string>(_.CLIID),
                    EXECUTIONDATE = row.Field<string>(_.EXECUTIONDATE),
                    EXCTTYPE= row.Field<string>(_.EXCTTYPE),
                    EXCHANGEID = row.Field<string>(_.EXCHANGEID),
                    ISIN = row.Field<string>(_.ISIN),
                    COMPSEC = row.Field<string>(_.COMPSEC),
                    QTY1 = row.Field<Int64?>(_.QTY1),
                    QTY2 = row.Field<Int64?>(_.QTY2),
                    QTY3 = row.Field<Int64?>(_.QTY3),
                    QTY4 = row.Field<Int64?>(_.QTY4),
                    QTY5 = row.Field<Int64?>(_.QTY5),
                    QTY6 = row.Field<Int64?>(_.QTY6),
                    QTY7 = row.Field<Int64?>(_.QTY7),
                    QTY8 = row.Field<Int64?>(_.QTY8),
                    QTY9 = row.Field<Int64?>(_.QTY9),
                    QTY10 = row.Field<Int64?>(_.QTY10),
                    QTY11 = row.Field<Int64?>(_.QTY11),
                    QTY12 = row.Field<Int64?>(_.QTY12),
                    QTY13 = row.Field<Int64?>(_.QTY13),
                    QTY14 = row.Field<Int64?>(_.QTY14),
                    QTY15 = row.Field<Int64?>(_.QTY15),
                    QTY16 = row.Field<Int64?>(_.QTY16),
                    QTY17 = row.Field<Int64?>(_.QTY17),
                    QTY18 = row.Field<Int64?>(_.QTY18),
                    QTY19 = row.Field<Int64?>(_.QTY19),
                    QTY20 = row.Field<Int64?>(_.QTY20),
                    QTY21 = row.Field<Int64?>(_.QTY21),
                    QTY22 = row.Field<Int64?>(_.QTY22),
                    QTY23 = row.Field<Int64?>(_.QTY23),
                    QTY24 = row.Field<Int64?>(_.QTY24),
                    QTY25 = row.Field<Int64?>(_.QTY25),     
                };
            }).ToList();
            // Returns one CDSLFields per input row, in table order.
            return listUser;
        }
        /// <summary>
        /// Maps each row to a modDirPaySC. PAYID (Int64), INSTAGMTID (Int32) and INDATEWISE,
        /// INTRANSACW and SALESALL (byte) are non-nullable, so those five columns must hold a value
        /// in every row. Because Field&lt;T&gt; unboxes exactly, a byte field fails if the
        /// DataColumn is typed Int32, and the Int64 field fails if the column is Int32. Every other
        /// column is read as a nullable type or a string.
        /// </summary>
        private List<modDirPaySC> ParseDirPayRows(DataTable dt)
        {
            var listUser = new List<modDirPaySC>();
            // Sequential projection, run at once by the trailing ToList.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // EARLYDATE and PROCDATE are nullable dates passed through Dyn2Date. PROCSTIME
                // stays text, so no time parsing happens here. The five ERORMSG columns are copied
                // as-is.
                return new modDirPaySC()
                {
                    PAYID = row.Field<Int64>(_.PAYID),
                    INDATEWISE = row.Field<byte>(_.INDATEWISE),
                    INTRANSACW = row.Field<byte>(_.INTRANSACW),
                    IO_FLAG = row.Field<string>(_.IO_FLAG),
                    INSTAGMTID = row.Field<Int32>(_.INSTAGMTID),
                    SALESALL = row.Field<byte>(_.SALESALL),
                    PAYINNO = row.Field<string>(_.PAYINNO),
                    ISIN = row.Field<string>(_.ISIN),
                    MARKETFLAG = row.Field<string>(_.MARKETFLAG),
                    CLRGBROKER = row.Field<int?>(_.CLRGBROKER),
                    UNIQUECLIENTID = row.Field<string>(_.UNIQUECLIENTID),
                    DMATACNTID = row.Field<Int64?>(_.DMATACNTID),
                    SENBITCHF = row.Field<string>(_.SENBITCHF),
                    RECBITCHF = row.Field<string>(_.RECBITCHF),
                    FREEFLAG = row.Field<string>(_.FREEFLAG),
                    OFFLOCCODE = row.Field<string>(_.OFFLOCCODE),
                    DECCODE = row.Field<Int32?>(_.DECCODE),
                    OFACTNROWNER = row.Field<Int32?>(_.OFACTNROWNER),
                    OFBENIDTYPE = row.Field<Int32?>(_.OFBENIDTYPE),
                    OFBENIDVALUE = row.Field<string>(_.OFBENIDVALUE),
                    OF2BENIDTYPE = row.Field<Int32?>(_.OF2BENIDTYPE),
                    OF2BENIDVALUE = row.Field<string>(_.OF2BENIDVALUE),
                    TRFROWNER = row.Field<Int32?>(_.TRFROWNER),
                    ACTIONINDI = row.Field<string>(_.ACTIONINDI),
                    SETTLENO = row.Field<Int32?>(_.SETTLENO),
                    SETTLETYPE = row.Field<string>(_.SETTLETYPE),
                    BDPIDTYPE = row.Field<Int32?>(_.BDPIDTYPE),
                    BDPID = row.Field<string>(_.BDPID),
                    BBENIDTYPE = row.Field<Int32?>(_.BBENIDTYPE),
                    BBENIDVALUE = row.Field<string>(_.BBENIDVALUE),
                    TRANSPQTY = row.Field<decimal?>(_.TRANSPQTY),
                    TRANSAQTY = row.Field<decimal?>(_.TRANSAQTY),
                    TRANSPVALUE = row.Field<decimal?>(_.TRANSPVALUE),
                    TRANSAVALUE = row.Field<decimal?>(_.TRANSAVALUE),
                    EARLYDATE = row.Field<DateTime?>(_.EARLYDATE).Dyn2Date(),
                    PAYOFQTY = row.Field<decimal?>(_.PAYOFQTY),
                    PAYOFVALUE = row.Field<decimal?>(_.PAYOFVALUE),
                    NSEPROINST = row.Field<Int32?>(_.NSEPROINST),
                    OFBDPID = row.Field<string>(_.OFBDPID),
                    OFCLTID = row.Field<string>(_.OFCLTID),
                    APPROVALNO = row.Field<string>(_.APPROVALNO),
                    RECONO = row.Field<Int32?>(_.RECONO),
                    TRANQTYSETEAR = row.Field<decimal?>(_.TRANQTYSETEAR),
                    VALUESETTEAR = row.Field<decimal?>(_.VALUESETTEAR),
                    FIID = row.Field<Int32?>(_.FIID),
                    INTERID = row.Field<decimal?>(_.INTERID),
                    INSTRS = row.Field<string>(_.INSTRS),
                    UCLIENTCODE = row.Field<string>(_.UCLIENTCODE),
                    UCPID = row.Field<string>(_.UCPID),
                    UCDESC = row.Field<string>(_.UCDESC),
                    UBLOCKCODE = row.Field<string>(_.UBLOCKCODE),
                    UBLOCKNO = row.Field<string>(_.UBLOCKNO),
                    UBLBALQTY = row.Field<decimal?>(_.UBLBALQTY),
                    TRXTYPE = row.Field<string>(_.TRXTYPE),
                    NSDLORDERID = row.Field<Int32?>(_.NSDLORDERID),
                    UNIQUEORDERNO = row.Field<string>(_.UNIQUEORDERNO),
                    UNIQUETRXNID = row.Field<Int64?>(_.UNIQUETRXNID),
                    NSEPROPWAREPLCODE = row.Field<Int64?>(_.NSEPROPWAREPLCODE),
                    BATCHNO = row.Field<string>(_.BATCHNO),
                    SEQUENCENO = row.Field<Int32?>(_.SEQUENCENO),
                    UNIQUECONTRACTID = row.Field<Int64?>(_.UNIQUECONTRACTID),
                    PROCSTIME = row.Field<string>(_.PROCSTIME),
                    PROCDATE = row.Field<DateTime?>(_.PROCDATE).Dyn2Date(),
                    ERORMSG1 = row.Field<string>(_.ERORMSG1),
                    ERORMSG2 = row.Field<string>(_.ERORMSG2),
                    ERORMSG3 = row.Field<string>(_.ERORMSG3),
                    ERORMSG4 = row.Field<string>(_.ERORMSG4),
                    ERORMSG5 = row.Field<string>(_.ERORMSG5),
                    MARKETTYPE = row.Field<string>(_.MARKETTYPE),
                    FREEMPID = row.Field<string>(_.FREEMPID),
                };
            }).ToList();
            // Returns the mapped rows in the order they appear in the table.
            return listUser;
        }
        /// <summary>
        /// Uses the same 37-column modCitiBankSC mapping as ParseCitiBankRows, running
        /// sequentially. For the same table, both methods produce lists with equal contents. A
        /// column added to or renamed in modCitiBankSC must be changed in each of the nine mappers
        /// that build that type, or their outputs will drift apart.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRowsVariant(DataTable dt)
        {
            var listUser = new List<modCitiBankSC>();
            // The query runs in row order. TRDQTY must be a non-null Int32 in every row or the
            // call throws.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // TRDDTIME is the only date column. It is read as DateTime? and the value returned
                // by Dyn2Date is stored.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };
            }).ToList();
            // Returns a new list on every call. Two calls on the same table give separate objects.
            return listUser;
        }
        /// <summary>
        /// Uses the same modCitiBankSC column mapping as ParseCitiBankRows and runs sequentially.
        /// The input table needs the same columns, and TRDQTY must be non-null.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankTransactionRows(DataTable dt)
        {
            var listUser = new List<modCitiBankSC>();
            // Deferred Select that ToList executes immediately, so any cast failure is raised
            // inside this method.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // Text columns with DBNull become null, and the date goes through Dyn2Date, as in
                // the other modCitiBankSC mappers.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };
            }).ToList();
            // Returns one modCitiBankSC per row, in table order.
            return listUser;
        }
        /// <summary>
        /// Maps each row to a modSLBMAuction from nine columns. CLIENTQTY and AUCTIONSOLDQTY are
        /// Int64?, and the rest are strings. Because no field is a non-nullable value type, DBNull
        /// cells never throw here.
        /// </summary>
        private List<modSLBMAuction> ParseSlbmAuctionRows(DataTable dt)
        {
            var listUser = new List<modSLBMAuction>();
            // Sequential projection. ToList runs it at once.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // An Int64? read unboxes exactly, so a quantity column typed Int32 or decimal
                // throws InvalidCastException rather than converting.
                return new modSLBMAuction()
                {
                    CLIENTID = row.Field<string>(_.CLIENTID),
                    CLIENTTYPE = row.Field<string>(_.CLIENTTYPE),
                    TERMINALCODE = row.Field<string>(_.TERMINALCODE),
                    ISIN = row.Field<string>(_.ISIN),
                    INSTRUMENTNAME = row.Field<string>(_.INSTRUMENTNAME),
                    CLIENTPOSSTATUS = row.Field<string>(_.CLIENTPOSSTATUS),
                    CLIENTQTY = row.Field<Int64?>(_.CLIENTQTY),
                    CLIENTPOSTCODE = row.Field<string>(_.CLIENTPOSTCODE),
                    AUCTIONSOLDQTY = row.Field<Int64?>(_.AUCTIONSOLDQTY),
                };
            }).ToList();
            // An empty auction table yields an empty list.
            return listUser;
        }
        /// <summary>
        /// Uses the same nine-column mapping as ParseSlbmAuctionRows, with the same null handling
        /// and type requirements. For one table, the two methods return lists with equal contents.
        /// </summary>
        private List<modSLBMAuction> ParseSlbmAuctionRowsDirect(DataTable dt)
        {
            var listUser = new List<modSLBMAuction>();
            // Sequential projection over the table rows.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // The quantities are nullable, so a missing quantity gives null rather than zero.
                return new modSLBMAuction()
                {
                    CLIENTID = row.Field<string>(_.CLIENTID),
                    CLIENTTYPE = row.Field<string>(_.CLIENTTYPE),
                    TERMINALCODE = row.Field<string>(_.TERMINALCODE),
                    ISIN = row.Field<string>(_.ISIN),
                    INSTRUMENTNAME = row.Field<string>(_.INSTRUMENTNAME),
                    CLIENTPOSSTATUS = row.Field<string>(_.CLIENTPOSSTATUS),
                    CLIENTQTY = row.Field<Int64?>(_.CLIENTQTY),
                    CLIENTPOSTCODE = row.Field<string>(_.CLIENTPOSTCODE),
                    AUCTIONSOLDQTY = row.Field<Int64?>(_.AUCTIONSOLDQTY),
                };
            }).ToList();
            // Returns the mapped auction rows in table order.
            return listUser;
        }
        /// <summary>
        /// Applies no Where clause. Every row of dt becomes one modCitiBankSC, using the same
        /// mapping as ParseCitiBankRows, so the row count in equals the list count out.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRowsFiltered(DataTable dt)
        {
            var listUser = new List<modCitiBankSC>();
            // Sequential, run immediately by ToList.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // The same column set applies here, and TRDQTY must be a non-null Int32 in every
                // row.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };
            }).ToList();
            // Returns every row mapped, with none dropped.
            return listUser;
        }
        /// <summary>
        /// Uses the same modCitiBankSC mapping as the other Citi mappers, running sequentially. A
        /// null dtCiti throws ArgumentNullException from AsEnumerable.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRowsFromSource(DataTable dtCiti)
        {
            var listUser = new List<modCitiBankSC>();
            // Rows are processed one at a time in table order.
            listUser = dtCiti.AsEnumerable().Select(row =>
            {
                // All fields are strings except TRDDTIME (nullable date through Dyn2Date) and
                // TRDQTY (non-nullable int).
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };
            }).ToList();
            // Returns the list built by ToList.
            return listUser;
        }
        /// <summary>
        /// Uses the same mapping as ParseCitiBankRows, running sequentially. Its output for a given
        /// table equals the output of the other sequential modCitiBankSC mappers.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRowsAlternate(DataTable dtCiti)
        {
            var listUser = new List<modCitiBankSC>();
            // Sequential projection, executed at once.
            listUser = dtCiti.AsEnumerable().Select(row =>
            {
                // A DBNull in TRDQTY throws InvalidCastException. Any other DBNull text cell
                // becomes null.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)

                };
            }).ToList();
            // Returns one object per row, in table order.
            return listUser;
        }
        /// <summary>
        /// Uses the same modCitiBankSC mapping, but spreads the row conversion across threads with
        /// PLINQ. Because the lambda only reads its own row and builds a new object, rows do not
        /// depend on each other.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRowsParallel(DataTable dtCiti)
        {

            var listUser = new List<modCitiBankSC>();
            // AsOrdered keeps the output in the source row order, so list index i still
            // corresponds to dtCiti.Rows[i]. Without it, PLINQ may return the objects in any
            // order. An exception thrown for any row, such as a DBNull TRDQTY, reaches the caller
            // wrapped in an AggregateException rather than as a bare InvalidCastException.
            listUser = dtCiti.AsEnumerable().AsParallel().AsOrdered().Select(row =>
            {
                // Each thread builds its own object. The lambda shares no mutable state, which is
                // what allows rows to be processed concurrently.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)

                };
            }).ToList();
            // ToList waits for all partitions and returns the rows in their original order.
            return listUser;
        }
        /// <summary>
        /// Builds modCitiBanPankSC instead of modCitiBankSC, through ordered PLINQ. The property
        /// DRCRFLAG is written in capitals, but it is filled from the DRCRFlag column key used by
        /// the modCitiBankSC mappers. The remaining 36 columns match those mappers.
        /// </summary>
        private List<modCitiBanPankSC> ParseCitiBanPankRowsOrdered(DataTable dtCiti)
        {
            var listUser = new List<modCitiBanPankSC>();
            // AsOrdered preserves the row order across the parallel work. Failures from any row
            // surface as an AggregateException when ToList runs.
            listUser = dtCiti.AsEnumerable().AsParallel().AsOrdered().Select(row =>
            {
                // TRDQTY must be a non-null Int32 here too, and TRDDTIME goes through Dyn2Date.
                return new modCitiBanPankSC()

                {
                    DRCRFLAG = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };

            }).ToList();
            // Returns the objects in table row order.
            return listUser;
        }
        /// <summary>
        /// Uses the same ordered-PLINQ modCitiBanPankSC mapping as ParseCitiBanPankRowsOrdered. For
        /// the same table, the two methods produce lists with equal contents.
        /// </summary>
        private List<modCitiBanPankSC> ParseCitiBanPankRowsParallel(DataTable dtCiti)
        {
            var listUser = new List<modCitiBanPankSC>();
            // Parallel but ordered, so output index i matches source row i.
            listUser = dtCiti.AsEnumerable().AsParallel().AsOrdered().Select(row =>
            {
                // Each object is built from one row only. No data crosses rows, which keeps the
                // parallel projection independent of scheduling.
                return new modCitiBanPankSC()

                {
                    DRCRFLAG = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };

            }).ToList();
            // Completed only after every row has been mapped. Any row failure prevents a partial
            // list from being returned.
            return listUser;
        }
        /// <summary>
        /// Uses the same ordered-PLINQ mapping to modCitiBanPankSC as the Ordered and Parallel
        /// variants.
        /// </summary>
        private List<modCitiBanPankSC> ParseCitiBanPankRowsAlternate(DataTable dtCiti)
        {
            var listUser = new List<modCitiBanPankSC>();
            // The same ordering and exception behaviour as the other PLINQ mappers applies: row
            // order is kept, and errors arrive as AggregateException.
            listUser = dtCiti.AsEnumerable().AsParallel().AsOrdered().Select(row =>
            {
                // A DBNull text cell gives null. A DBNull TRDQTY throws.
                return new modCitiBanPankSC()

                {
                    DRCRFLAG = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };

            }).ToList();
            // Returns the mapped list in source order.
            return listUser;
        }
        /// <summary>
        /// Looks up the same two StringTable entries that getsplitvalue compares columnname
        /// against, then maps rows to modCitiBanPankSC exactly as the other ordered-PLINQ variants
        /// do. The lookups run once per call, before any row is touched.
        /// </summary>
        private List<modCitiBanPankSC> ParseCitiBanPankRowsWithContext(DataTable dtCiti)
        {
            // The lookups happen outside the lambda, so they are not repeated per row or per
            // thread.
            string firstColumnName = StringTable.Get(369217);
            string secondColumnName = StringTable.Get(369228);
            var listUser = new List<modCitiBanPankSC>();
            // Ordered PLINQ. The result order matches dtCiti.Rows.
            listUser = dtCiti.AsEnumerable().AsParallel().AsOrdered().Select(row =>
            {
                // The column mapping here is identical to ParseCitiBanPankRowsOrdered.
                return new modCitiBanPankSC()

                {
                    DRCRFLAG = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };

            }).ToList();
            // Returns one modCitiBanPankSC per row.
            return listUser;
        }
        /// <summary>
        /// Has the same body as ParseCitiBanPankRowsWithContext: two StringTable lookups followed
        /// by the ordered-PLINQ modCitiBanPankSC mapping.
        /// </summary>
        private List<modCitiBanPankSC> ParseCitiBanPankRowsWithContextCopy(DataTable dtCiti)
        {
            // The same key is read here as in getsplitvalue's first branch. The lookup happens
            // once per call.
            string firstColumnName = StringTable.Get(369217);
            string secondColumnName = StringTable.Get(369228);
            var listUser = new List<modCitiBanPankSC>();
            // Parallel and ordered, with the same AggregateException wrapping on any row failure.
            listUser = dtCiti.AsEnumerable().AsParallel().AsOrdered().Select(row =>
            {
                // DRCRFLAG is filled from the DRCRFlag column, as in the other modCitiBanPankSC
                // mappers.
                return new modCitiBanPankSC()

                {
                    DRCRFLAG = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };

            }).ToList();
            // Returns the mapped rows in source order.
            return listUser;
        }
        /// <summary>
        /// Uses the sequential modCitiBankSC mapping, identical to ParseCitiBankRows. An empty
        /// dtCiti gives an empty list.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRowsDirect(DataTable dtCiti)
        {
            var listUser = new List<modCitiBankSC>();
            // No PLINQ here, so a cast failure throws InvalidCastException directly rather than an
            // AggregateException.
            listUser = dtCiti.AsEnumerable().Select(row =>
            {
                // The same 37 columns apply, with TRDQTY non-nullable.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)
                };
            }).ToList();
            // Returns the list in table order.
            return listUser;
        }
        /// <summary>
        /// Uses the sequential modCitiBankSC mapping, identical to ParseCitiBankRowsDirect and
        /// ParseCitiBankRows.
        /// </summary>
        private List<modCitiBankSC> ParseCitiBankRowsSimple(DataTable dtCiti)
        {
            var listUser = new List<modCitiBankSC>();
            // Runs in row order and executes immediately.
            listUser = dtCiti.AsEnumerable().Select(row =>
            {
                // DBNull text becomes null, and TRDDTIME passes through Dyn2Date.
                return new modCitiBankSC()
                {
                    DRCRFlag = row.Field<string>(_.DRCRFlag),
                    UNIQUEREFNO = row.Field<string>(_.UNIQUEREFNO),
                    BENDOR = row.Field<string>(_.BENDOR),
                    FROMBOID = row.Field<string>(_.FROMBOID),
                    TOBOID = row.Field<string>(_.TOBOID),
                    TRFQLTY = row.Field<string>(_.TRFQLTY),
                    BROKERSETNO = row.Field<string>(_.BROKERSETNO),
                    CLRGORG = row.Field<string>(_.CLRGORG),
                    CLRGCODE = row.Field<string>(_.CLRGCODE),
                    BENACCTNO = row.Field<string>(_.BENACCTNO),
                    BRANCHCODE = row.Field<string>(_.BRANCHCODE),
                    TRDDTIME = row.Field<DateTime?>(_.TRDDTIME).Dyn2Date(),
                    ISIN = row.Field<string>(_.ISIN),
                    TRADETYPE = row.Field<string>(_.TRADETYPE),
                    ORDERNO = row.Field<string>(_.ORDERNO),
                    TRADENO = row.Field<string>(_.TRADENO),
                    TRDQTY = row.Field<int>(_.TRDQTY),
                    TRFSOURCE = row.Field<string>(_.TRFSOURCE),
                    TRFREASON = row.Field<string>(_.TRFREASON),
                    TRFTYPE = row.Field<string>(_.TRFTYPE),
                    DELVRYTYPE = row.Field<string>(_.DELVRYTYPE),
                    TRTYPE = row.Field<string>(_.TRTYPE),
                    PAYBY = row.Field<string>(_.PAYBY),
                    PAYOPT = row.Field<string>(_.PAYOPT),
                    ACCTYPE = row.Field<string>(_.ACCTYPE),
                    PAYBNK = row.Field<string>(_.PAYBNK),
                    TOSTTBOID = row.Field<string>(_.TOSTTBOID),
                    TOSTTBROKERID = row.Field<string>(_.TOSTTBROKERID),
                    NSECLRMEMID = row.Field<string>(_.NSECLRMEMID),
                    BOTOBOTRDTYPE = row.Field<string>(_.BOTOBOTRDTYPE),
                    ALLOCID = row.Field<string>(_.ALLOCID),
                    PERSONALISEDNAME = row.Field<string>(_.PERSONALISEDNAME),
                    NOOFCERTIFICATE = row.Field<string>(_.NOOFCERTIFICATE),
                    NOOFDELVRYDONE = row.Field<string>(_.NOOFDELVRYDONE),
                    TYPOFTRANS = row.Field<string>(_.TYPOFTRANS),
                    ISSUECOMMENT = row.Field<string>(_.ISSUECOMMENT),
                    FREE1 = row.Field<string>(_.FREE1)

                };
            }).ToList();
            // Returns one object per row.
            return listUser;
        }
        /// <summary>
        /// Picks one '~'-separated segment from cDescription, depending on which StringTable string
        /// columnname equals. The first known key returns segment 1, the second returns segment 0,
        /// and any other name returns segment 3 only when there are exactly four segments. Blank
        /// picks fall back to StringTable.Get(8730). A null cDescription throws
        /// NullReferenceException at Split.
        /// </summary>
        public string getsplitvalue(string cDescription, string columnname)
        {
            // Split keeps empty segments and does not trim. For example, "A~~C~D" gives four
            // parts, with the second one empty.
            string[] values = cDescription.Split('~');
            // String == is an ordinal, case-sensitive comparison, so a columnname differing only
            // in case falls through to the last branch.
            if (columnname == StringTable.Get(369217))
            {
                // This branch needs at least two segments. "A" alone throws
                // IndexOutOfRangeException, "A~B" returns "B", and "A~ " returns the fallback
                // because the segment is whitespace.
                if (!string.IsNullOrWhiteSpace(values[1])) return values[1]; else return StringTable.Get(8730);
            }
            else if (columnname == StringTable.Get(369228))
            {
                // values[0] always exists after Split, so this branch never throws on length. A
                // description starting with '~' returns the fallback.
                if (!string.IsNullOrWhiteSpace(values[0])) return values[0]; else return StringTable.Get(8730);
            }
            else
            {
                // Exactly four segments are required. "A~B~C~D" returns "D". Both "A~B~C" and
                // "A~B~C~D~E" return the fallback, even though the five-part string has a
                // values[3].
                if (values.Length == 4)
                {
                    // A blank fourth segment, as in "A~B~C~ ", also yields the fallback.
                    if (!string.IsNullOrWhiteSpace(values[3])) return values[3]; else return StringTable.Get(8730);
                }
                else return StringTable.Get(8730);
            }
        }
        /// <summary>
        /// Reads the third '~'-separated segment of cDescription as a date. A blank segment, or one
        /// equal to the same fallback string getsplitvalue returns, yields the current local time
        /// instead.
        /// </summary>
        public DateTime getsplitdate(string cDescription)
        {
            // Uses the same split as getsplitvalue, so segment positions agree between the two
            // methods.
            string[] values = cDescription.Split('~');
            // The description needs at least three segments. "A~B" throws IndexOutOfRangeException
            // before any date check. The fallback comparison is ordinal.
            if (!string.IsNullOrWhiteSpace(values[2]) && values[2] != StringTable.Get(8730))
            {
                // Convert.ToDateTime parses with the current culture, so the same text can give
                // different dates, or a FormatException, on machines with different regional
                // settings. An unparseable segment throws rather than falling back.
                DateTime splitDate = Convert.ToDateTime(values[2]);
                return splitDate;
            }
            else return DateTime.Now;
        }
        /// <summary>
        /// Fetches the strike-price modification data for the given trade date, position files,
        /// symbol, exchange, book type, settlement, parent broker and method type. It maps the
        /// result to StrikePriceModiSC rows and returns what Compressor.Execute builds from that
        /// list. The call runs in three steps: data layer, parse, compress. A failure in any step
        /// propagates to the caller.
        /// </summary>
        public Model.clsZipFile GetAutoStrikemodification(DateTime tdTransactiondate, string tcExistingpositionfile, string tcAdjustedpositionfile, string tcSymbol, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcParentbroker, int inMethodtype)
        {
            // This list is overwritten by the parse result below, so the value passed on is always
            // ParseStrikePriceRows' output.
            var listUser = new List<StrikePriceModiSC>();
            DataTable dt = new DataTable();
            // Forwards all nine arguments, in the same order, to the data-layer method of the same
            // name. A DAL object is created per call with CurrUserObj, and the empty table made
            // above is replaced by the returned one.
            dt = new DAL.dalNSEBooktypetransfer(CurrUserObj).GetAutoStrikemodification(tdTransactiondate, tcExistingpositionfile, tcAdjustedpositionfile, tcSymbol, tcExchangecode, tcBooktypecode,tnSettlement, tcParentbroker, inMethodtype);
            // An empty result table produces an empty list, which is still passed to
            // Compressor.Execute.
            listUser = ParseStrikePriceRows(dt);
            // Compressor.Execute receives the list with the fixed arguments true and false and a
            // third string argument. Its return value is passed back unchanged.
            return Compressor.Execute((listUser), true, false, ""); 
        }
        /// <summary>
        /// Maps each row to a StrikePriceModiSC, covering header fields, detail fields and the BS
        /// and penalty figures. Every field is a string or a nullable type (int?, decimal?,
        /// DateTime?), so unlike the Citi mappers, a DBNull cell never throws here. Only a missing
        /// column, or a column whose stored type differs from the one requested, causes an
        /// exception.
        /// </summary>
        private List<StrikePriceModiSC> ParseStrikePriceRows(DataTable dt)
        {
            var listUser = new List<StrikePriceModiSC>();
            // Sequential projection, run immediately by ToList.
            listUser = dt.AsEnumerable().Select(row =>
            {
                // DetailExpirydate, DetailOldexpirydate and BHAVCOPYDATE go through Dyn2Date.
                // MOCBALANCE is filled from the MOC column, so the property and column names
                // differ. Many count-like fields, such as DetailNoofinstrumentsin, are kept as
                // strings, while the certificate counts and BS figures are decimal?.
                return new StrikePriceModiSC()
                {
                    HEADERCODE = row.Field<string>(_.HEADERCODE),
                    HEADERBROKER = row.Field<int?>(_.HEADERBROKER),
                    HEADERRUNNO = row.Field<int?>(_.HEADERRUNNO),
                    HEADERSEQUENCE = row.Field<int?>(_.HEADERSEQUENCE),
                    HEADERRESPFILENO = row.Field<int?>(_.HEADERRESPFILENO),
                    HEADERMESSAGECODE = row.Field<string>(_.HEADERMESSAGECODE),

                    DetailBuybackflag = row.Field<string>(_.DetailBuybackflag),
                    DetailInstrumentname = row.Field<string>(_.DetailInstrumentname),
                    DetailSymbol = row.Field<string>(_.DetailSymbol),
                    DetailSeries = row.Field<string>(_.DetailSeries),
                    DetailSettlement = row.Field<int?>(_.DetailSettlement),
                    DetailFormername = row.Field<string>(_.DetailFormername),
                    DetailOldsettlement = row.Field<int?>(_.DetailOldsettlement),

                    DetailExpirydate = row.Field<DateTime?>(_.DetailExpirydate).Dyn2Date(),
                    DetailOldexpirydate = row.Field<DateTime?>(_.DetailOldexpirydate).Dyn2Date(),

                    DetailAuctionflag = row.Field<string>(_.DetailAuctionflag),
                    Detailsymbolchangereasoncode = row.Field<string>(_.Detailsymbolchangereasoncode),

                    DetailISIN = row.Field<string>(_.DetailISIN),
                    Detailmybookin = row.Field<string>(_.Detailmybookin),
                    DetailNoofSChangecerti = row.Field<decimal?>(_.DetailNoofSChangecerti),
                    Detail3rdpartyin = row.Field<string>(_.Detail3rdpartyin),
                    Detailmyccbillin = row.Field<string>(_.Detailmyccbillin),
                    DetailNoofinstrumentsin = row.Field<string>(_.DetailNoofinstrumentsin),
                    DetailNoofshareccbillin = row.Field<string>(_.DetailNoofshareccbillin),
                    DetailNoofshareserialisedin = row.Field<string>(_.DetailNoofshareserialisedin),
                    DetailNoofcertiserialisedin = row.Field<string>(_.DetailNoofcertiserialisedin),

                    DETAILISINADJUSTED = row.Field<string>(_.DETAILISINADJUSTED),
                    DetailNoofSChangecertioout = row.Field<decimal?>(_.DetailNoofSChangecertioout),
                    Detail3rdpartyout = row.Field<string>(_.Detail3rdpartyout),
                    DetailNoofinstrumentsout = row.Field<string>(_.DetailNoofinstrumentsout),
                    DetailNoofshareccbillout = row.Field<string>(_.DetailNoofshareccbillout),
                    DetailNoofshareserialisedout = row.Field<string>(_.DetailNoofshareserialisedout),
                    DetailNoofcertiserialisedout = row.Field<string>(_.DetailNoofcertiserialisedout),
                    DetailstrikepricebeforeAdjus = row.Field<string>(_.DetailstrikepricebeforeAdjus),
                    DetailstrikepriceafterAdjus = row.Field<string>(_.DetailstrikepriceafterAdjus),
                    DetailconversionfactorbeforeAdjus = row.Field<string>(_.DetailconversionfactorbeforeAdjus),
                    DetailconversionfactorafterAdjus = row.Field<string>(_.DetailconversionfactorafterAdjus),

                    SConversionfactorbefore = row.Field<decimal?>(_.SConversionfactorbefore),
                    BSBuyinterheld = row.Field<decimal?>(_.BSBuyinterheld),
                    BSBuyholderheld = row.Field<decimal?>(_.BSBuyholderheld),
                    BSSellinterheld = row.Field<decimal?>(_.BSSellinterheld),
                    BSSellholderheld = row.Field<decimal?>(_.BSSellholderheld),
                    BSTotalbyNoofShare = row.Field<decimal?>(_.BSTotalbyNoofShare),
                    BSTotalbyNoofinstrument = row.Field<decimal?>(_.BSTotalbyNoofinstrument),
                    BSTotalsellNoofShare = row.Field<decimal?>(_.BSTotalsellNoofShare),
                    BSTotalsellNoofinstrument = row.Field<decimal?>(_.BSTotalsellNoofinstrument),
                    BSProrataFactorBuy = row.Field<decimal?>(_.BSProrataFactorBuy),

                    BSProrataFactorSell = row.Field<decimal?>(_.BSProrataFactorSell),
                    Detailpercepforrecords = row.Field<decimal?>(_.Detailpercepforrecords),
                    Detailadjustedpercepforrecords = row.Field<decimal?>(_.Detailadjustedpercepforrecords),
                    MOCBALANCE = row.Field<decimal?>(_.MOC),
                    TotalNoofRecordsSubsequentPages = row.Field<decimal?>(_.TotalNoofRecordsSubsequentPages),
                    Nsetowardscontribution = row.Field<string>(_.Nsetowardscontribution),
                    SEBIpenalty = row.Field<string>(_.SEBIpenalty),
                    SEBIpenaltylevyNetpositiveN = row.Field<string>(_.SEBIpenaltylevyNetpositiveN),
                    BHAVCOPYDATE = row.Field<DateTime?>(_.BHAVCOPYDATE).Dyn2Date(),
                    MIGRATEDLINE=row.Field<string>(_.MIGRATEDLINE),
                };
            }).ToList();
            // Returns one StrikePriceModiSC per row of the data-layer table, in the same order.
            return listUser;
        }
    }
}
