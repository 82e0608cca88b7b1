/*
 * Turns DataTable rows into lists of model records, one record per row, with every field read by
 * column name and kept as a string, so any parsing to numbers or dates is left to the caller. Each
 * Parse method walks dt.Rows once, in table order, and builds its list at once with ToList. The
 * nested RowMapper singleton holds the mappers that more than one reader shares, such as the
 * instruction mapping behind ParseCitiBankRows. Two helpers, getsplitvalue and getsplitdate, pull
 * fields out of a '~'-separated description and fall back to string 8730 or the current time when
 * a part is blank. None of these methods read or write instance state, so the order in which they
 * are called does not matter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        /// <summary>
        /// The company codes of a CODE, NAME table (GEN_MST_COMPANYCODES, as bllExchangeMaster
        /// reads it) as client lookups: one a row, its code and name.
        /// </summary>
        public static List<Model.CCLookUp> FillCCLookUp(DataTable dt)
        {
            // The query reads the rows in table order, and ToList runs it at once, so the list is
            // a snapshot: rows added to dt afterwards are not in it. An empty table gives an empty
            // list, and a null dt throws NullReferenceException when Rows is read. Because the
            // method is static, it needs no instance and takes a table from any source, as long as
            // that table has these two columns.
            return (from DataRow row in dt.Rows
                    select new Model.CCLookUp
                    {
                        // Unlike the other readers, this one goes through the DataRow string
                        // indexer, which throws ArgumentException when the table has no CODE or
                        // NAME column. The value then passes through bllBase.String, so how a
                        // DBNull cell comes out depends on that helper. For example, a row with
                        // CODE "01" and NAME "Main" gives ccl_code "01" and ccl_name "Main".
                        ccl_code = bllBase.String(row["CODE"]),
                        ccl_name = bllBase.String(row["NAME"])
                    }).ToList();
        }

        /// <summary>
        /// The depository instruction rows of the DIS options, one record a row, each field from
        /// the column of its own name (as the other version's mapper names them).
        /// </summary>
        private List<Model.modCitiBankSC> ParseCitiBankRows(DataTable dt)
        {
            // Each row goes through the shared RowMapper.Instance, so the field list for this
            // record lives in MapCitiBankTransaction2, and any column added there changes this
            // output for every row. The list keeps row order and is built eagerly by ToList. An
            // empty table gives an empty list.
            return (from DataRow row in dt.Rows select RowMapper.Instance.MapCitiBankTransaction2(row)).ToList();
        }

        /// <summary>
        /// The reversal rows of the DIS options, one record a row, each field from the column of
        /// its own name (as the other version's mapper names them).
        /// </summary>
        private List<Model.modreversalfile> ParseReversalRows(DataTable dt)
        {
            // Builds one modreversalfile per row, in table order, by reading forty-one columns by
            // name through BLLConverter.GetString. Every value stays a string, including balances,
            // positions and dates such as ClosingBalance, SoldPosition and PayInDate. A caller
            // that sums, compares or sorts them must convert them first. For example, as text
            // "900" sorts after "1000".
            return (from DataRow row in dt.Rows
                    select new Model.modreversalfile
                    {
                        // Each property takes the column spelled the same way, so the mapping is
                        // one to one. A field can be added or dropped without touching the others.
                        // Renaming a column in the source table means changing the matching string
                        // here, because each field is looked up only by that name. The order of
                        // the assignments does not affect the result, since each one reads its own
                        // column.
                        Broker = BLLConverter.GetString(row, "Broker"),
                        TradeDate = BLLConverter.GetString(row, "TradeDate"),
                        BeneID = BLLConverter.GetString(row, "BeneID"),
                        BeneficiaryName = BLLConverter.GetString(row, "BeneficiaryName"),
                        BeneficiaryStatus = BLLConverter.GetString(row, "BeneficiaryStatus"),
                        Symbol = BLLConverter.GetString(row, "Symbol"),
                        Series = BLLConverter.GetString(row, "Series"),
                        ISIN = BLLConverter.GetString(row, "ISIN"),
                        BookType = BLLConverter.GetString(row, "BookType"),
                        BookTypeDescription = BLLConverter.GetString(row, "BookTypeDescription"),
                        ExchangeCode = BLLConverter.GetString(row, "ExchangeCode"),
                        Settlement = BLLConverter.GetString(row, "Settlement"),
                        Memberidnumber = BLLConverter.GetString(row, "Memberidnumber"),
                        PayInDate = BLLConverter.GetString(row, "PayInDate"),
                        ClosingBalance = BLLConverter.GetString(row, "ClosingBalance"),
                        DRCRFlag = BLLConverter.GetString(row, "DRCRFlag"),
                        PurchasedPosition = BLLConverter.GetString(row, "PurchasedPosition"),
                        SoldPosition = BLLConverter.GetString(row, "SoldPosition"),
                        Remarks = BLLConverter.GetString(row, "Remarks"),
                        BeneExchangecode = BLLConverter.GetString(row, "BeneExchangecode"),
                        BeneficiaryID = BLLConverter.GetString(row, "BeneficiaryID"),
                        BankCode = BLLConverter.GetString(row, "BankCode"),
                        StatusCode = BLLConverter.GetString(row, "StatusCode"),
                        StatusDescription = BLLConverter.GetString(row, "StatusDescription"),
                        NSClosingBalance = BLLConverter.GetString(row, "NSClosingBalance"),
                        Closingbalanceflag = BLLConverter.GetString(row, "Closingbalanceflag"),
                        NSPCNSD = BLLConverter.GetString(row, "NSPCNSD"),
                        NSSCNPD = BLLConverter.GetString(row, "NSSCNPD"),
                        Client1 = BLLConverter.GetString(row, "Client1"),
                        Client2 = BLLConverter.GetString(row, "Client2"),
                        Pan = BLLConverter.GetString(row, "Pan"),
                        ActivationDate = BLLConverter.GetString(row, "ActivationDate"),
                        DeactivationDate = BLLConverter.GetString(row, "DeactivationDate"),
                        DPAccnotrading = BLLConverter.GetString(row, "DPAccnotrading"),
                        AccountType = BLLConverter.GetString(row, "AccountType"),
                        Ledgerbalance = BLLConverter.GetString(row, "Ledgerbalance"),
                        Curbalflag = BLLConverter.GetString(row, "Curbalflag"),
                        GrosspurchasedPosition = BLLConverter.GetString(row, "GrosspurchasedPosition"),
                        Grosssoldposition = BLLConverter.GetString(row, "Grosssoldposition"),
                        PosPendingTransactions = BLLConverter.GetString(row, "PosPendingTransactions"),
                        FORDER = BLLConverter.GetString(row, "FORDER"),
                    }).ToList();
        }

        /// <summary>
        /// The exchange's PAN status rows, one record a row: the depository instruction columns,
        /// each from the column of its own name (as the other version's mapper names them).
        /// </summary>
        private List<Model.modCitiBanPankSC> ParseCitiBanPankRows(DataTable dt)
        {
            // Reads the same thirty-seven instruction columns that MapCitiBankTransaction2 reads,
            // but into a separate type, modCitiBanPankSC. The mapping is written out here rather
            // than going through RowMapper, so a column added to one of the two mappings must be
            // added to the other by hand to keep them alike. Rows map in table order into a list
            // built at once, and an empty table gives an empty list.
            return (from DataRow row in dt.Rows
                    select new Model.modCitiBanPankSC
                    {
                        // The property is spelled DRCRFLAG, but the column is read as "DRCRFlag",
                        // the same header the modCitiBankSC mapping reads. Both readers therefore
                        // take this flag from one column name. Keep that spelling when the column
                        // list changes, or the two records will draw the flag from different
                        // headers.
                        DRCRFLAG = BLLConverter.GetString(row, "DRCRFlag"),
                        UNIQUEREFNO = BLLConverter.GetString(row, "UNIQUEREFNO"),
                        BENDOR = BLLConverter.GetString(row, "BENDOR"),
                        FROMBOID = BLLConverter.GetString(row, "FROMBOID"),
                        TOBOID = BLLConverter.GetString(row, "TOBOID"),
                        TRFQLTY = BLLConverter.GetString(row, "TRFQLTY"),
                        BROKERSETNO = BLLConverter.GetString(row, "BROKERSETNO"),
                        CLRGORG = BLLConverter.GetString(row, "CLRGORG"),
                        CLRGCODE = BLLConverter.GetString(row, "CLRGCODE"),
                        BENACCTNO = BLLConverter.GetString(row, "BENACCTNO"),
                        BRANCHCODE = BLLConverter.GetString(row, "BRANCHCODE"),
                        TRDDTIME = BLLConverter.GetString(row, "TRDDTIME"),
                        ISIN = BLLConverter.GetString(row, "ISIN"),
                        TRADETYPE = BLLConverter.GetString(row, "TRADETYPE"),
                        ORDERNO = BLLConverter.GetString(row, "ORDERNO"),
                        TRADENO = BLLConverter.GetString(row, "TRADENO"),
                        TRDQTY = BLLConverter.GetString(row, "TRDQTY"),
                        TRFSOURCE = BLLConverter.GetString(row, "TRFSOURCE"),
                        TRFREASON = BLLConverter.GetString(row, "TRFREASON"),
                        TRFTYPE = BLLConverter.GetString(row, "TRFTYPE"),
                        DELVRYTYPE = BLLConverter.GetString(row, "DELVRYTYPE"),
                        TRTYPE = BLLConverter.GetString(row, "TRTYPE"),
                        PAYBY = BLLConverter.GetString(row, "PAYBY"),
                        PAYOPT = BLLConverter.GetString(row, "PAYOPT"),
                        ACCTYPE = BLLConverter.GetString(row, "ACCTYPE"),
                        PAYBNK = BLLConverter.GetString(row, "PAYBNK"),
                        TOSTTBOID = BLLConverter.GetString(row, "TOSTTBOID"),
                        TOSTTBROKERID = BLLConverter.GetString(row, "TOSTTBROKERID"),
                        NSECLRMEMID = BLLConverter.GetString(row, "NSECLRMEMID"),
                        BOTOBOTRDTYPE = BLLConverter.GetString(row, "BOTOBOTRDTYPE"),
                        ALLOCID = BLLConverter.GetString(row, "ALLOCID"),
                        PERSONALISEDNAME = BLLConverter.GetString(row, "PERSONALISEDNAME"),
                        NOOFCERTIFICATE = BLLConverter.GetString(row, "NOOFCERTIFICATE"),
                        NOOFDELVRYDONE = BLLConverter.GetString(row, "NOOFDELVRYDONE"),
                        TYPOFTRANS = BLLConverter.GetString(row, "TYPOFTRANS"),
                        ISSUECOMMENT = BLLConverter.GetString(row, "ISSUECOMMENT"),
                        FREE1 = BLLConverter.GetString(row, "FREE1"),
                    }).ToList();
        }

        /// <summary>
        /// The SLBM auction rows, one record a row, each field from the column of its own name (as the other
        /// version's mapper names them).
        /// </summary>
        private List<Model.modSLBMAuction> ParseSlbmAuctionRows(DataTable dt)
        {
            // The narrowest reader: nine columns per row into modSLBMAuction. Quantities such as
            // CLIENTQTY and AUCTIONSOLDQTY stay strings, so "100" and "0100" are different values
            // until a caller converts them. An empty table gives an empty list.
            return (from DataRow row in dt.Rows
                    select new Model.modSLBMAuction
                    {
                        // Each row becomes its own record. Nothing is grouped or merged by
                        // CLIENTID or ISIN, so two rows for the same client and instrument give
                        // two separate records, in the order the table holds them.
                        CLIENTID = BLLConverter.GetString(row, "CLIENTID"),
                        CLIENTTYPE = BLLConverter.GetString(row, "CLIENTTYPE"),
                        TERMINALCODE = BLLConverter.GetString(row, "TERMINALCODE"),
                        ISIN = BLLConverter.GetString(row, "ISIN"),
                        INSTRUMENTNAME = BLLConverter.GetString(row, "INSTRUMENTNAME"),
                        CLIENTPOSSTATUS = BLLConverter.GetString(row, "CLIENTPOSSTATUS"),
                        CLIENTQTY = BLLConverter.GetString(row, "CLIENTQTY"),
                        CLIENTPOSTCODE = BLLConverter.GetString(row, "CLIENTPOSTCODE"),
                        AUCTIONSOLDQTY = BLLConverter.GetString(row, "AUCTIONSOLDQTY"),
                    }).ToList();
        }

        /// <summary>
        /// The NSDL depository order rows, one record a row, each field from the column of its own name (as the other
        /// version's mapper names them).
        /// </summary>
        private List<Model.NSDLFields> ParseNsdlRows(DataTable dt)
        {
            // Reads one order per row. There are sixteen header fields, DANO through SETOF, then
            // twenty-five numbered slots, where slot n holds QTYn, SETOFISINn, FREEISINn and
            // TRANSAMTn, then MKTTYPE, CUSTODIANCODE and EXECUTIONTIME. That is a hundred and
            // nineteen fields a row. All hundred slot fields are filled from the row whether or
            // not the order uses them. ORDERDATE, EXECUTIONDATE and PAYOUTDATE stay text.
            return (from DataRow row in dt.Rows
                    select new Model.NSDLFields
                    {
                        // The slots run from 1 to 25 with no gaps, and each slot takes its four
                        // columns with the same number. Adding a twenty-sixth slot means adding
                        // four properties to Model.NSDLFields as well as four lines here. For
                        // example, a row whose QTY3 column holds "25" gives a record with QTY3
                        // "25", however many slots the row actually uses.
                        DANO = BLLConverter.GetString(row, "DANO"),
                        MODE = BLLConverter.GetString(row, "MODE"),
                        BENIDFROM = BLLConverter.GetString(row, "BENIDFROM"),
                        BENIDTO = BLLConverter.GetString(row, "BENIDTO"),
                        PURPOSE = BLLConverter.GetString(row, "PURPOSE"),
                        CPID = BLLConverter.GetString(row, "CPID"),
                        ORDERDATE = BLLConverter.GetString(row, "ORDERDATE"),
                        EXECUTIONDATE = BLLConverter.GetString(row, "EXECUTIONDATE"),
                        PAYOUTDATE = BLLConverter.GetString(row, "PAYOUTDATE"),
                        BASKETNO = BLLConverter.GetString(row, "BASKETNO"),
                        BASKETSERIAL = BLLConverter.GetString(row, "BASKETSERIAL"),
                        ORDERRESULTCODE = BLLConverter.GetString(row, "ORDERRESULTCODE"),
                        REASONCODE = BLLConverter.GetString(row, "REASONCODE"),
                        FREE1 = BLLConverter.GetString(row, "FREE1"),
                        NEWCPID = BLLConverter.GetString(row, "NEWCPID"),
                        SETOF = BLLConverter.GetString(row, "SETOF"),
                        QTY1 = BLLConverter.GetString(row, "QTY1"),
                        SETOFISIN1 = BLLConverter.GetString(row, "SETOFISIN1"),
                        FREEISIN1 = BLLConverter.GetString(row, "FREEISIN1"),
                        TRANSAMT1 = BLLConverter.GetString(row, "TRANSAMT1"),
                        QTY2 = BLLConverter.GetString(row, "QTY2"),
                        SETOFISIN2 = BLLConverter.GetString(row, "SETOFISIN2"),
                        FREEISIN2 = BLLConverter.GetString(row, "FREEISIN2"),
                        TRANSAMT2 = BLLConverter.GetString(row, "TRANSAMT2"),
                        QTY3 = BLLConverter.GetString(row, "QTY3"),
                        SETOFISIN3 = BLLConverter.GetString(row, "SETOFISIN3"),
                        FREEISIN3 = BLLConverter.GetString(row, "FREEISIN3"),
                        TRANSAMT3 = BLLConverter.GetString(row, "TRANSAMT3"),
                        QTY4 = BLLConverter.GetString(row, "QTY4"),
                        SETOFISIN4 = BLLConverter.GetString(row, "SETOFISIN4"),
                        FREEISIN4 = BLLConverter.GetString(row, "FREEISIN4"),
                        TRANSAMT4 = BLLConverter.GetString(row, "TRANSAMT4"),
                        QTY5 = BLLConverter.GetString(row, "QTY5"),
                        SETOFISIN5 = BLLConverter.GetString(row, "SETOFISIN5"),
                        FREEISIN5 = BLLConverter.GetString(row, "FREEISIN5"),
                        TRANSAMT5 = BLLConverter.GetString(row, "TRANSAMT5"),
                        QTY6 = BLLConverter.GetString(row, "QTY6"),
                        SETOFISIN6 = BLLConverter.GetString(row, "SETOFISIN6"),
                        FREEISIN6 = BLLConverter.GetString(row, "FREEISIN6"),
                        TRANSAMT6 = BLLConverter.GetString(row, "TRANSAMT6"),
                        QTY7 = BLLConverter.GetString(row, "QTY7"),
                        SETOFISIN7 = BLLConverter.GetString(row, "SETOFISIN7"),
                        FREEISIN7 = BLLConverter.GetString(row, "FREEISIN7"),
                        TRANSAMT7 = BLLConverter.GetString(row, "TRANSAMT7"),
                        QTY8 = BLLConverter.GetString(row, "QTY8"),
                        SETOFISIN8 = BLLConverter.GetString(row, "SETOFISIN8"),
                        FREEISIN8 = BLLConverter.GetString(row, "FREEISIN8"),
                        TRANSAMT8 = BLLConverter.GetString(row, "TRANSAMT8"),
                        QTY9 = BLLConverter.GetString(row, "QTY9"),
                        SETOFISIN9 = BLLConverter.GetString(row, "SETOFISIN9"),
                        FREEISIN9 = BLLConverter.GetString(row, "FREEISIN9"),
                        TRANSAMT9 = BLLConverter.GetString(row, "TRANSAMT9"),
                        QTY10 = BLLConverter.GetString(row, "QTY10"),
                        SETOFISIN10 = BLLConverter.GetString(row, "SETOFISIN10"),
                        FREEISIN10 = BLLConverter.GetString(row, "FREEISIN10"),
                        TRANSAMT10 = BLLConverter.GetString(row, "TRANSAMT10"),
                        QTY11 = BLLConverter.GetString(row, "QTY11"),
                        SETOFISIN11 = BLLConverter.GetString(row, "SETOFISIN11"),
                        FREEISIN11 = BLLConverter.GetString(row, "FREEISIN11"),
                        TRANSAMT11 = BLLConverter.GetString(row, "TRANSAMT11"),
                        QTY12 = BLLConverter.GetString(row, "QTY12"),
                        SETOFISIN12 = BLLConverter.GetString(row, "SETOFISIN12"),
                        FREEISIN12 = BLLConverter.GetString(row, "FREEISIN12"),
                        TRANSAMT12 = BLLConverter.GetString(row, "TRANSAMT12"),
                        QTY13 = BLLConverter.GetString(row, "QTY13"),
                        SETOFISIN13 = BLLConverter.GetString(row, "SETOFISIN13"),
                        FREEISIN13 = BLLConverter.GetString(row, "FREEISIN13"),
                        TRANSAMT13 = BLLConverter.GetString(row, "TRANSAMT13"),
                        QTY14 = BLLConverter.GetString(row, "QTY14"),
                        SETOFISIN14 = BLLConverter.GetString(row, "SETOFISIN14"),
                        FREEISIN14 = BLLConverter.GetString(row, "FREEISIN14"),
                        TRANSAMT14 = BLLConverter.GetString(row, "TRANSAMT14"),
                        QTY15 = BLLConverter.GetString(row, "QTY15"),
                        SETOFISIN15 = BLLConverter.GetString(row, "SETOFISIN15"),
                        FREEISIN15 = BLLConverter.GetString(row, "FREEISIN15"),
                        TRANSAMT15 = BLLConverter.GetString(row, "TRANSAMT15"),
                        QTY16 = BLLConverter.GetString(row, "QTY16"),
                        SETOFISIN16 = BLLConverter.GetString(row, "SETOFISIN16"),
                        FREEISIN16 = BLLConverter.GetString(row, "FREEISIN16"),
                        TRANSAMT16 = BLLConverter.GetString(row, "TRANSAMT16"),
                        QTY17 = BLLConverter.GetString(row, "QTY17"),
                        SETOFISIN17 = BLLConverter.GetString(row, "SETOFISIN17"),
                        FREEISIN17 = BLLConverter.GetString(row, "FREEISIN17"),
                        TRANSAMT17 = BLLConverter.GetString(row, "TRANSAMT17"),
                        QTY18 = BLLConverter.GetString(row, "QTY18"),
                        SETOFISIN18 = BLLConverter.GetString(row, "SETOFISIN18"),
                        FREEISIN18 = BLLConverter.GetString(row, "FREEISIN18"),
                        TRANSAMT18 = BLLConverter.GetString(row, "TRANSAMT18"),
                        QTY19 = BLLConverter.GetString(row, "QTY19"),
                        SETOFISIN19 = BLLConverter.GetString(row, "SETOFISIN19"),
                        FREEISIN19 = BLLConverter.GetString(row, "FREEISIN19"),
                        TRANSAMT19 = BLLConverter.GetString(row, "TRANSAMT19"),
                        QTY20 = BLLConverter.GetString(row, "QTY20"),
                        SETOFISIN20 = BLLConverter.GetString(row, "SETOFISIN20"),
                        FREEISIN20 = BLLConverter.GetString(row, "FREEISIN20"),
                        TRANSAMT20 = BLLConverter.GetString(row, "TRANSAMT20"),
                        QTY21 = BLLConverter.GetString(row, "QTY21"),
                        SETOFISIN21 = BLLConverter.GetString(row, "SETOFISIN21"),
                        FREEISIN21 = BLLConverter.GetString(row, "FREEISIN21"),
                        TRANSAMT21 = BLLConverter.GetString(row, "TRANSAMT21"),
                        QTY22 = BLLConverter.GetString(row, "QTY22"),
                        SETOFISIN22 = BLLConverter.GetString(row, "SETOFISIN22"),
                        FREEISIN22 = BLLConverter.GetString(row, "FREEISIN22"),
                        TRANSAMT22 = BLLConverter.GetString(row, "TRANSAMT22"),
                        QTY23 = BLLConverter.GetString(row, "QTY23"),
                        SETOFISIN23 = BLLConverter.GetString(row, "SETOFISIN23"),
                        FREEISIN23 = BLLConverter.GetString(row, "FREEISIN23"),
                        TRANSAMT23 = BLLConverter.GetString(row, "TRANSAMT23"),
                        QTY24 = BLLConverter.GetString(row, "QTY24"),
                        SETOFISIN24 = BLLConverter.GetString(row, "SETOFISIN24"),
                        FREEISIN24 = BLLConverter.GetString(row, "FREEISIN24"),
                        TRANSAMT24 = BLLConverter.GetString(row, "TRANSAMT24"),
                        QTY25 = BLLConverter.GetString(row, "QTY25"),
                        SETOFISIN25 = BLLConverter.GetString(row, "SETOFISIN25"),
                        FREEISIN25 = BLLConverter.GetString(row, "FREEISIN25"),
                        TRANSAMT25 = BLLConverter.GetString(row, "TRANSAMT25"),
                        MKTTYPE = BLLConverter.GetString(row, "MKTTYPE"),
                        CUSTODIANCODE = BLLConverter.GetString(row, "CUSTODIANCODE"),
                        EXECUTIONTIME = BLLConverter.GetString(row, "EXECUTIONTIME"),
                    }).ToList();
        }

        /// <summary>
        /// The CDSL depository order rows, one record a row, each field from the column of its own name (as the other
        /// version's mapper names them).
        /// </summary>
        private List<Model.CDSLFields> ParseCdslRows(DataTable dt)
        {
            // Reads ten header columns, ORDERNO through COMPSEC, then the quantities QTY1 to
            // QTY25, which makes thirty-five fields a row. Unlike the NSDL record, this one has no
            // per-slot ISIN or amount columns, only the single ISIN field. Every row fills all
            // thirty-five fields, in table order.
            return (from DataRow row in dt.Rows
                    select new Model.CDSLFields
                    {
                        // No totals are computed here. A caller that wants the sum of QTY1 to
                        // QTY25 must parse each field first, so "10" and "5" add up to 15 only
                        // after conversion; as strings they would join to "105".
                        ORDERNO = BLLConverter.GetString(row, "ORDERNO"),
                        TRXTYPE = BLLConverter.GetString(row, "TRXTYPE"),
                        SETTORNOT = BLLConverter.GetString(row, "SETTORNOT"),
                        DPID = BLLConverter.GetString(row, "DPID"),
                        CLIID = BLLConverter.GetString(row, "CLIID"),
                        EXECUTIONDATE = BLLConverter.GetString(row, "EXECUTIONDATE"),
                        EXCTTYPE = BLLConverter.GetString(row, "EXCTTYPE"),
                        EXCHANGEID = BLLConverter.GetString(row, "EXCHANGEID"),
                        ISIN = BLLConverter.GetString(row, "ISIN"),
                        COMPSEC = BLLConverter.GetString(row, "COMPSEC"),
                        QTY1 = BLLConverter.GetString(row, "QTY1"),
                        QTY2 = BLLConverter.GetString(row, "QTY2"),
                        QTY3 = BLLConverter.GetString(row, "QTY3"),
                        QTY4 = BLLConverter.GetString(row, "QTY4"),
                        QTY5 = BLLConverter.GetString(row, "QTY5"),
                        QTY6 = BLLConverter.GetString(row, "QTY6"),
                        QTY7 = BLLConverter.GetString(row, "QTY7"),
                        QTY8 = BLLConverter.GetString(row, "QTY8"),
                        QTY9 = BLLConverter.GetString(row, "QTY9"),
                        QTY10 = BLLConverter.GetString(row, "QTY10"),
                        QTY11 = BLLConverter.GetString(row, "QTY11"),
                        QTY12 = BLLConverter.GetString(row, "QTY12"),
                        QTY13 = BLLConverter.GetString(row, "QTY13"),
                        QTY14 = BLLConverter.GetString(row, "QTY14"),
                        QTY15 = BLLConverter.GetString(row, "QTY15"),
                        QTY16 = BLLConverter.GetString(row, "QTY16"),
                        QTY17 = BLLConverter.GetString(row, "QTY17"),
                        QTY18 = BLLConverter.GetString(row, "QTY18"),
                        QTY19 = BLLConverter.GetString(row, "QTY19"),
                        QTY20 = BLLConverter.GetString(row, "QTY20"),
                        QTY21 = BLLConverter.GetString(row, "QTY21"),
                        QTY22 = BLLConverter.GetString(row, "QTY22"),
                        QTY23 = BLLConverter.GetString(row, "QTY23"),
                        QTY24 = BLLConverter.GetString(row, "QTY24"),
                        QTY25 = BLLConverter.GetString(row, "QTY25"),
                    }).ToList();
        }

        /// <summary>
        /// The direct pay-in rows, one record a row, each field from the column of its own name (as the other
        /// version's mapper names them).
        /// </summary>
        private List<Model.modDirPaySC> ParseDirPayRows(DataTable dt)
        {
            // The widest reader after NSDL: seventy columns per row into modDirPaySC. Quantities
            // and values such as TRANSPQTY, TRANSAVALUE and UBLBALQTY stay strings, as do the
            // dates EARLYDATE and PROCDATE. A caller must convert them before doing arithmetic or
            // date comparison. Rows keep table order, and an empty table gives an empty list.
            return (from DataRow row in dt.Rows
                    select new Model.modDirPaySC
                    {
                        // The five error messages, ERORMSG1 to ERORMSG5, are kept as five separate
                        // fields rather than joined. A caller that wants them all together has to
                        // concatenate them. PROCDATE and PROCSTIME also stay apart, so a full
                        // processing timestamp has to be built from the two.
                        PAYID = BLLConverter.GetString(row, "PAYID"),
                        INDATEWISE = BLLConverter.GetString(row, "INDATEWISE"),
                        INTRANSACW = BLLConverter.GetString(row, "INTRANSACW"),
                        IO_FLAG = BLLConverter.GetString(row, "IO_FLAG"),
                        INSTAGMTID = BLLConverter.GetString(row, "INSTAGMTID"),
                        SALESALL = BLLConverter.GetString(row, "SALESALL"),
                        PAYINNO = BLLConverter.GetString(row, "PAYINNO"),
                        ISIN = BLLConverter.GetString(row, "ISIN"),
                        MARKETFLAG = BLLConverter.GetString(row, "MARKETFLAG"),
                        CLRGBROKER = BLLConverter.GetString(row, "CLRGBROKER"),
                        UNIQUECLIENTID = BLLConverter.GetString(row, "UNIQUECLIENTID"),
                        DMATACNTID = BLLConverter.GetString(row, "DMATACNTID"),
                        SENBITCHF = BLLConverter.GetString(row, "SENBITCHF"),
                        RECBITCHF = BLLConverter.GetString(row, "RECBITCHF"),
                        FREEFLAG = BLLConverter.GetString(row, "FREEFLAG"),
                        OFFLOCCODE = BLLConverter.GetString(row, "OFFLOCCODE"),
                        DECCODE = BLLConverter.GetString(row, "DECCODE"),
                        OFACTNROWNER = BLLConverter.GetString(row, "OFACTNROWNER"),
                        OFBENIDTYPE = BLLConverter.GetString(row, "OFBENIDTYPE"),
                        OFBENIDVALUE = BLLConverter.GetString(row, "OFBENIDVALUE"),
                        OF2BENIDTYPE = BLLConverter.GetString(row, "OF2BENIDTYPE"),
                        OF2BENIDVALUE = BLLConverter.GetString(row, "OF2BENIDVALUE"),
                        TRFROWNER = BLLConverter.GetString(row, "TRFROWNER"),
                        ACTIONINDI = BLLConverter.GetString(row, "ACTIONINDI"),
                        SETTLENO = BLLConverter.GetString(row, "SETTLENO"),
                        SETTLETYPE = BLLConverter.GetString(row, "SETTLETYPE"),
                        BDPIDTYPE = BLLConverter.GetString(row, "BDPIDTYPE"),
                        BDPID = BLLConverter.GetString(row, "BDPID"),
                        BBENIDTYPE = BLLConverter.GetString(row, "BBENIDTYPE"),
                        BBENIDVALUE = BLLConverter.GetString(row, "BBENIDVALUE"),
                        TRANSPQTY = BLLConverter.GetString(row, "TRANSPQTY"),
                        TRANSAQTY = BLLConverter.GetString(row, "TRANSAQTY"),
                        TRANSPVALUE = BLLConverter.GetString(row, "TRANSPVALUE"),
                        TRANSAVALUE = BLLConverter.GetString(row, "TRANSAVALUE"),
                        EARLYDATE = BLLConverter.GetString(row, "EARLYDATE"),
                        PAYOFQTY = BLLConverter.GetString(row, "PAYOFQTY"),
                        PAYOFVALUE = BLLConverter.GetString(row, "PAYOFVALUE"),
                        NSEPROINST = BLLConverter.GetString(row, "NSEPROINST"),
                        OFBDPID = BLLConverter.GetString(row, "OFBDPID"),
                        OFCLTID = BLLConverter.GetString(row, "OFCLTID"),
                        APPROVALNO = BLLConverter.GetString(row, "APPROVALNO"),
                        RECONO = BLLConverter.GetString(row, "RECONO"),
                        TRANQTYSETEAR = BLLConverter.GetString(row, "TRANQTYSETEAR"),
                        VALUESETTEAR = BLLConverter.GetString(row, "VALUESETTEAR"),
                        FIID = BLLConverter.GetString(row, "FIID"),
                        INTERID = BLLConverter.GetString(row, "INTERID"),
                        INSTRS = BLLConverter.GetString(row, "INSTRS"),
                        UCLIENTCODE = BLLConverter.GetString(row, "UCLIENTCODE"),
                        UCPID = BLLConverter.GetString(row, "UCPID"),
                        UCDESC = BLLConverter.GetString(row, "UCDESC"),
                        UBLOCKCODE = BLLConverter.GetString(row, "UBLOCKCODE"),
                        UBLOCKNO = BLLConverter.GetString(row, "UBLOCKNO"),
                        UBLBALQTY = BLLConverter.GetString(row, "UBLBALQTY"),
                        TRXTYPE = BLLConverter.GetString(row, "TRXTYPE"),
                        NSDLORDERID = BLLConverter.GetString(row, "NSDLORDERID"),
                        UNIQUEORDERNO = BLLConverter.GetString(row, "UNIQUEORDERNO"),
                        UNIQUETRXNID = BLLConverter.GetString(row, "UNIQUETRXNID"),
                        NSEPROPWAREPLCODE = BLLConverter.GetString(row, "NSEPROPWAREPLCODE"),
                        BATCHNO = BLLConverter.GetString(row, "BATCHNO"),
                        SEQUENCENO = BLLConverter.GetString(row, "SEQUENCENO"),
                        UNIQUECONTRACTID = BLLConverter.GetString(row, "UNIQUECONTRACTID"),
                        PROCSTIME = BLLConverter.GetString(row, "PROCSTIME"),
                        PROCDATE = BLLConverter.GetString(row, "PROCDATE"),
                        ERORMSG1 = BLLConverter.GetString(row, "ERORMSG1"),
                        ERORMSG2 = BLLConverter.GetString(row, "ERORMSG2"),
                        ERORMSG3 = BLLConverter.GetString(row, "ERORMSG3"),
                        ERORMSG4 = BLLConverter.GetString(row, "ERORMSG4"),
                        ERORMSG5 = BLLConverter.GetString(row, "ERORMSG5"),
                        MARKETTYPE = BLLConverter.GetString(row, "MARKETTYPE"),
                        FREEMPID = BLLConverter.GetString(row, "FREEMPID"),
                    }).ToList();
        }

        private sealed partial class RowMapper
        {
            /// <summary>
            /// Created once, when RowMapper is first used, and shared by every caller. The shown
            /// members hold no fields, so the mapping methods depend only on the row passed in. The
            /// readonly modifier keeps the reference from being replaced after initialization.
            /// </summary>
            internal static readonly RowMapper Instance = new RowMapper();

            /// <summary>A depository instruction row of the DIS options (the common-EP file's rows too).</summary>
            internal Model.modCitiBankSC MapCitiBankTransaction2(DataRow row)
            {
                // Each call builds a new modCitiBankSC, so records from different rows never share
                // an object. ParseCitiBankRows relies on this mapping, so a column added or
                // removed here changes its output for every row. ParseCitiBanPankRows writes the
                // same thirty-seven columns out separately.
                return new Model.modCitiBankSC
                {
                    DRCRFlag = BLLConverter.GetString(row, "DRCRFlag"),
                    UNIQUEREFNO = BLLConverter.GetString(row, "UNIQUEREFNO"),
                    BENDOR = BLLConverter.GetString(row, "BENDOR"),
                    FROMBOID = BLLConverter.GetString(row, "FROMBOID"),
                    TOBOID = BLLConverter.GetString(row, "TOBOID"),
                    TRFQLTY = BLLConverter.GetString(row, "TRFQLTY"),
                    BROKERSETNO = BLLConverter.GetString(row, "BROKERSETNO"),
                    CLRGORG = BLLConverter.GetString(row, "CLRGORG"),
                    CLRGCODE = BLLConverter.GetString(row, "CLRGCODE"),
                    BENACCTNO = BLLConverter.GetString(row, "BENACCTNO"),
                    BRANCHCODE = BLLConverter.GetString(row, "BRANCHCODE"),
                    TRDDTIME = BLLConverter.GetString(row, "TRDDTIME"),
                    ISIN = BLLConverter.GetString(row, "ISIN"),
                    TRADETYPE = BLLConverter.GetString(row, "TRADETYPE"),
                    ORDERNO = BLLConverter.GetString(row, "ORDERNO"),
                    TRADENO = BLLConverter.GetString(row, "TRADENO"),
                    TRDQTY = BLLConverter.GetString(row, "TRDQTY"),
                    TRFSOURCE = BLLConverter.GetString(row, "TRFSOURCE"),
                    TRFREASON = BLLConverter.GetString(row, "TRFREASON"),
                    TRFTYPE = BLLConverter.GetString(row, "TRFTYPE"),
                    DELVRYTYPE = BLLConverter.GetString(row, "DELVRYTYPE"),
                    TRTYPE = BLLConverter.GetString(row, "TRTYPE"),
                    PAYBY = BLLConverter.GetString(row, "PAYBY"),
                    PAYOPT = BLLConverter.GetString(row, "PAYOPT"),
                    ACCTYPE = BLLConverter.GetString(row, "ACCTYPE"),
                    PAYBNK = BLLConverter.GetString(row, "PAYBNK"),
                    TOSTTBOID = BLLConverter.GetString(row, "TOSTTBOID"),
                    TOSTTBROKERID = BLLConverter.GetString(row, "TOSTTBROKERID"),
                    NSECLRMEMID = BLLConverter.GetString(row, "NSECLRMEMID"),
                    BOTOBOTRDTYPE = BLLConverter.GetString(row, "BOTOBOTRDTYPE"),
                    ALLOCID = BLLConverter.GetString(row, "ALLOCID"),
                    PERSONALISEDNAME = BLLConverter.GetString(row, "PERSONALISEDNAME"),
                    NOOFCERTIFICATE = BLLConverter.GetString(row, "NOOFCERTIFICATE"),
                    NOOFDELVRYDONE = BLLConverter.GetString(row, "NOOFDELVRYDONE"),
                    TYPOFTRANS = BLLConverter.GetString(row, "TYPOFTRANS"),
                    ISSUECOMMENT = BLLConverter.GetString(row, "ISSUECOMMENT"),
                    FREE1 = BLLConverter.GetString(row, "FREE1"),
                };
            }

            /// <summary>
            /// A CKYC status row: the PAN and its remark, as the book type log maps them.
            /// </summary>
            internal Model.BookTypeTransfer MapBookTypeRemark(DataRow row)
            {
                // Sets only cPanno and cRemark, from the PANNO and REMARK columns. Every other
                // property of the BookTypeTransfer keeps its default value, so scrip fields such
                // as CSCRIPCODE carry nothing from these rows. Two rows with the same PAN give two
                // records.
                return new Model.BookTypeTransfer
                {
                    cPanno = BLLConverter.GetString(row, "PANNO"),
                    cRemark = BLLConverter.GetString(row, "REMARK"),
                };
            }

            /// <summary>
            /// A scrip's book type row, as the book name list maps it; a column the table lacks
            /// gives an empty field.
            /// </summary>
            internal Model.BookTypeTransfer MapBookTypeDetail(DataRow row)
            {
                // Fills sixteen columns of the same BookTypeTransfer type that MapBookTypeRemark
                // uses, but sets none of the PAN or remark fields. The two mappers therefore fill
                // separate parts of the type. Numeric-looking columns such as NFACEVALUE,
                // NMARKLOT, NBOOKEXIST and NBREAKUP are kept as strings, so a caller must parse
                // them before comparing or adding them.
                return new Model.BookTypeTransfer
                {
                    CINTERNALCODE = BLLConverter.GetString(row, "CINTERNALCODE"),
                    CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                    CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                    NFACEVALUE = BLLConverter.GetString(row, "NFACEVALUE"),
                    NMARKLOT = BLLConverter.GetString(row, "NMARKLOT"),
                    CMARKETTYPE = BLLConverter.GetString(row, "CMARKETTYPE"),
                    CSTKCODE = BLLConverter.GetString(row, "CSTKCODE"),
                    CSYMBOL = BLLConverter.GetString(row, "CSYMBOL"),
                    CSERIES = BLLConverter.GetString(row, "CSERIES"),
                    CEXCHANGE = BLLConverter.GetString(row, "CEXCHANGE"),
                    CBOOKTYPE = BLLConverter.GetString(row, "CBOOKTYPE"),
                    CBOOKSHORT = BLLConverter.GetString(row, "CBOOKSHORT"),
                    CACTIVE = BLLConverter.GetString(row, "CACTIVE"),
                    NBOOKEXIST = BLLConverter.GetString(row, "NBOOKEXIST"),
                    NBREAKUP = BLLConverter.GetString(row, "NBREAKUP"),
                    CBROKSHORT = BLLConverter.GetString(row, "CBROKSHORT"),
                };
            }
        }

        // getsplitvalue and getsplitdate of bllNSEBooktypetransfer.ParsersOtherVersion.cs, copied unchanged (its
        // StringTable named as Reports.StringTable, which that file imports): it stays out (another
        // version's mappers) and the PAN mappers of bllNSEBooktypetransfer.TableConverters.cs call these two readers. When it comes in,
        // these copies go.
        /// <summary>
        /// Returns one '~'-separated part of cDescription, chosen by which column name is asked
        /// for. The parts are counted from zero: a name matching string 369217 takes part 1, a name
        /// matching string 369228 takes part 0, and any other name takes part 3. A blank or
        /// whitespace part, or a missing part 3, gives string 8730. For example, "A~B~C~D" gives
        /// "B" for the 369217 name, "A" for the 369228 name and "D" for any other name.
        /// </summary>
        public string getsplitvalue(string cDescription, string columnname)
        {
            // cDescription must not be null, or Split throws NullReferenceException. String.Split
            // keeps empty parts, so "A~~C" still yields three parts and part 1 is "".
            string[] values = cDescription.Split('~');
            // The names are compared with ordinal, case-sensitive string equality. A name that
            // differs only in case falls through to the part-3 branch.
            if (columnname == Reports.StringTable.Get(369217))
            {
                // This branch reads index 1 without checking the length. The input must contain at
                // least one '~', or IndexOutOfRangeException is thrown.
                if (!string.IsNullOrWhiteSpace(values[1])) return values[1]; else return Reports.StringTable.Get(8730);
            }
            else if (columnname == Reports.StringTable.Get(369228))
            {
                // Index 0 always exists after Split, even for an empty input. An empty or
                // whitespace first part gives string 8730.
                if (!string.IsNullOrWhiteSpace(values[0])) return values[0]; else return Reports.StringTable.Get(8730);
            }
            else
            {
                // Part 3 is read only when there are exactly four parts. Three parts, or five and
                // more, both give string 8730 rather than a value.
                if (values.Length == 4)
                {
                    // Reached only when Split returned exactly four parts. For example, "A~B~C~D"
                    // returns "D". "A~B~C~ " has a whitespace fourth part and returns string 8730,
                    // the same result as "A~B~C", so a caller cannot tell a blank fourth part from
                    // a missing one.
                    if (!string.IsNullOrWhiteSpace(values[3])) return values[3]; else return Reports.StringTable.Get(8730);
                }
                else return Reports.StringTable.Get(8730);
            }
        }
        /// <summary>
        /// Reads part 2 of a '~'-separated description as a date. It falls back to the current
        /// local time when that part is blank or equals string 8730. For example, "A~B~C~D" parses
        /// "C".
        /// </summary>
        public DateTime getsplitdate(string cDescription)
        {
            // The input must contain at least two '~' separators, so that index 2 exists, or
            // IndexOutOfRangeException is thrown.
            string[] values = cDescription.Split('~');
            // Both checks are needed. The blank test covers an empty part, and the comparison
            // skips string 8730, which getsplitvalue also returns when a part is missing.
            if (!string.IsNullOrWhiteSpace(values[2]) && values[2] != Reports.StringTable.Get(8730))
            {
                // Convert.ToDateTime parses with the current thread culture. The same text can
                // therefore give a different day and month on another locale. Text it cannot parse
                // throws FormatException instead of using the fallback.
                DateTime splitDate = Convert.ToDateTime(values[2]);
                // Text that holds only a date gives midnight of that day, while the DateTime.Now
                // fallback carries the current time of day. Callers can therefore get both shapes.
                // For example, a third part holding a date alone yields 00:00 on that date, but a
                // blank third part yields the moment of the call.
                return splitDate;
            }
            else return DateTime.Now;
        }
    }
}
