/*
 * Business-layer service for notional profit and loss, demat-plus-pledge holdings, collateral
 * statements, client and company lists and scrip masters, sitting between callers and
 * dalNotionalProfitLossDer. Most methods follow one path: choose an angle number and filters,
 * sometimes log a history entry through dalLDClassLibrary.OptionHistory, fetch a DataTable from
 * the data layer, and map its rows into model entities with the Fill methods. The result is then
 * returned as a list compressed by Compressor.Execute, as a zipped text printout, or as a raw
 * DataTable. Report-name methods instead write the fetched tables as XML with schema under the
 * PDFLedger folder of the application base directory and return a time-based name. The only shared
 * state is the current user object, fixed at construction and passed to every data-layer call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// An instance holds only the current user, so several methods create fresh instances of this
    /// class for nested calls without sharing anything else.
    /// </summary>
    public class bllNotionalProfitLossDer : BllDisposable
    {
        /// <summary>
        /// User whose context goes to every DAL and BLL object built here, and whose
        /// CompanyShortName, CompanyName and FinancialYear feed angle choices and printouts; it is
        /// set once, in the constructor.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// No null check is made; a null user only surfaces when a method reads one of its members,
        /// such as CompanyShortName, or passes it on.
        /// </summary>
        public bllNotionalProfitLossDer(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region GetClientList

        /// <summary>
        /// Fetches the client list, writes the raw table to an XML file whose name goes back
        /// through tcFileName, then maps the rows with FillAccounts and compresses that list.
        /// </summary>
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTranDate, out string tcFileName)
        {
            // Every filter goes to the data layer unchanged; unlike the DataTable overload further
            // down, this one does not append a client filter to the cash and FO strings.
            DataTable clientList = new DAL.dalNotionalProfitLossDer(CurrUserObj).getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tnPrintbouncedContract, tnOnlyFailure, tnMergedContract, tdTranDate);
            string lcFilename = bllBase.getFileName();
            tcFileName = lcFilename;
            // The file holds the table as fetched, with all its columns, while the returned list
            // keeps only the columns FillAccounts knows, so the file and the return value have
            // different shapes.
            XmlFileWriter.DataTableToXml(clientList, lcFilename, true);
            return Compressor.Execute(FillAccounts(clientList));
        }

        /// <summary>
        /// Demat variant: it takes main and sub strings instead of the cash, FO and range filters,
        /// writes no XML file, and returns the same getClientlisttable shape through FillAccounts.
        /// </summary>
        public clsZipFile getDematClientList(int _Angleselection, string _Ordercriteria, string _Mainstring, string _Substring)
        {
            DataTable clientList = new DAL.dalNotionalProfitLossDer(CurrUserObj).getDematClientList(_Angleselection, _Ordercriteria, _Mainstring, _Substring);
            return Compressor.Execute(FillAccounts(clientList));
        }

        /// <summary>
        /// Runs the same data-layer client query as getClientList, but maps the rows to
        /// EmailLogGrid through FillContConfPDFClient and writes no file.
        /// </summary>
        public clsZipFile getContConfPDFClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTranDate)
        {
            DataTable clientList = new DAL.dalNotionalProfitLossDer(CurrUserObj).getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tnPrintbouncedContract, tnOnlyFailure, tnMergedContract, tdTranDate);
            return Compressor.Execute(FillContConfPDFClient(clientList));
        }

        /// <summary>
        /// Turns a comma-separated list into a parenthesised, quoted SQL value list, doubling
        /// embedded single quotes. For example, "A,B'C" splits into A and B'C, builds "'A', 'B''C',
        /// ", drops the final comma and space, and returns "( 'A', 'B''C' )". Items are not
        /// trimmed, so "A, B" keeps the leading space in ' B'. An empty input still splits into one
        /// empty item and yields "( '' )". A null input throws on Split.
        /// </summary>
        string getStringFromArray(string tcItemstring)
        {
            string chkfilter = string.Empty;
            string[] arr = tcItemstring.Split(',');
            foreach (string UData in arr)
            {
                // Each item's own quotes are doubled before it is wrapped in single quotes and
                // followed by ", ".
                chkfilter += string.Format("'{0}', ", UData.Replace("'", "''"));
            }
            if (chkfilter.Length > 0)
            {
                // Removes the trailing ", " left by the last item; the length check keeps
                // Substring from getting a negative length.
                chkfilter = chkfilter.Substring(0, chkfilter.Length - 2);
                chkfilter = string.Format("( {0} )", chkfilter);
            }
            return chkfilter;
        }

        /// <summary>
        /// Builds the data behind a confirmation report: the client list, transactions and notional
        /// profit and loss for the same criteria. They are tied into one DataSet by client code and
        /// written as XML with schema. Only the report name is returned, not the file path.
        /// </summary>
        public string GetConfirmReportNameBll(Model.NotionalPrfLossFilterCriteria objNotionalProfitLoss)
        {
            // The name uses hour, minute and second with no padding and no date: 14:05:09 gives
            // "14_5_9", so calls in the same second on any day produce the same name.
            string lcReportName = string.Format(
              "{0}_{1}_{2}",
              DateTime.Now.Hour,
              DateTime.Now.Minute,
              DateTime.Now.Second
              );

            // These are the transaction, client-list and profit-and-loss angles used when
            // ClientListAngleSelection is anything other than 4 or 5.
            int angleSelection = 4;
            int clientListAngle = 1;
            int profitLossAngle = 6;
            string clientCDEnd = string.Empty;
            string clientChkFilter = "";
            // An empty OOWNCODE means no client restriction, so the transaction client code and
            // the client-list filter both stay empty. Otherwise OOWNCODE goes raw to the
            // transaction and profit-and-loss queries, and quoted by getStringFromArray to the
            // client list.
            if (objNotionalProfitLoss.OOWNCODE == string.Empty)
            {
                clientCDEnd = string.Empty;
                clientChkFilter= "";
            }
            else
            {
                clientChkFilter = getStringFromArray(objNotionalProfitLoss.OOWNCODE);
                clientCDEnd = objNotionalProfitLoss.OOWNCODE;
            }

            // A value of 4 switches the three angles to 5, 4 and 10, and a value of 5 switches
            // them to 6, 8 and 11.
            if (objNotionalProfitLoss.ClientListAngleSelection == 4)
            {
                angleSelection = 5;
                clientListAngle = 4;
                profitLossAngle = 10;
            }
            else if (objNotionalProfitLoss.ClientListAngleSelection == 5)
            {
                angleSelection = 6;
                clientListAngle = 8;
                profitLossAngle = 11;
            }

            // These empty tables are replaced by the query results below; only the DataSet is used
            // as created.
            DataTable dtTransactions = new DataTable();
            DataTable dtNotionalProfitLoss = new DataTable();
            DataTable dtClientlist = new DataTable();
            DataSet lComReportDataset = new DataSet();

            // Empty strings fill five filter positions. The cash and FO strings, EntireAccounts,
            // the exchange code and the client code and name ranges come straight from the
            // criteria.
            dtTransactions = new bllTransactions(CurrUserObj).getTransactions(
               angleSelection,
               clientCDEnd,
               "",
               "",
               "",
               "",
               "",
               objNotionalProfitLoss.CashString,
               objNotionalProfitLoss.FoString,
               objNotionalProfitLoss.EntireAccounts,
               objNotionalProfitLoss.StockExchangeCode,
              objNotionalProfitLoss.tcStartclientcode, objNotionalProfitLoss.tcEndclientcode, objNotionalProfitLoss.tcStartclientname, objNotionalProfitLoss.tcEndclientname
               );

            // Uses the DataTable overload of getClientList on a new instance, which appends
            // clientChkFilter to both the cash and the FO strings before the data-layer call.
            dtClientlist = new bllNotionalProfitLossDer(CurrUserObj).getClientList(
                clientListAngle, objNotionalProfitLoss.SortingBy
                 , objNotionalProfitLoss.CashString, objNotionalProfitLoss.FoString, clientChkFilter
                 , objNotionalProfitLoss.tcStartclientcode, objNotionalProfitLoss.tcEndclientcode, objNotionalProfitLoss.tcStartclientname, objNotionalProfitLoss.tcEndclientname
                 , objNotionalProfitLoss.tcClientfilter, objNotionalProfitLoss.tnPrintbouncedContract, objNotionalProfitLoss.tnOnlyFailure, objNotionalProfitLoss.MergedContract, objNotionalProfitLoss.TransactionDate);


            // tlIncludebf is passed as true here whatever the criteria say, whereas
            // GetNotionalReportNameBll forwards the criteria's own tlIncludebf. CashString and
            // FoString land in the cash and FO settlement-filter positions.
            dtNotionalProfitLoss = new bllNotionalProfitLossDer(CurrUserObj).getNotionalProfitLoss(profitLossAngle, clientCDEnd, "", "", "", ""
                , "", objNotionalProfitLoss.CashString, objNotionalProfitLoss.FoString, objNotionalProfitLoss.EntireAccounts, true, objNotionalProfitLoss.tlOptionsatprevclose);

            // Table order matters: the index-based renames and the relations below expect the
            // client list at 0, transactions at 1 and profit and loss at 2.
            lComReportDataset.Tables.Add(dtClientlist);
            lComReportDataset.Tables[0].TableName = "tblTransactions";

            lComReportDataset.Tables.Add(dtTransactions);
            lComReportDataset.Tables[1].TableName = "tblTransactionsBrokage";

            lComReportDataset.Tables.Add(dtNotionalProfitLoss);
            lComReportDataset.Tables[2].TableName = "tblNotionalPrcLoss";


            // Client code becomes the parent key, so the client list must have an OOWNCODE column
            // with unique values; duplicate codes make the PrimaryKey assignment throw.
            DataColumn[] clientListPK = new DataColumn[1];
            clientListPK[0] = lComReportDataset.Tables[0].Columns["OOWNCODE"];
            lComReportDataset.Tables[0].PrimaryKey = clientListPK;

            // With createConstraints set to false, the relation links client rows to transactions
            // from OOWNCODE to CCLIENTCODE without a foreign-key constraint. Transactions for
            // clients missing from the list are therefore kept. Both columns must exist and share
            // a data type, or the DataRelation constructor throws.
            DataRelation relChild = new DataRelation("tblClientToTransactions", lComReportDataset.Tables[0].Columns["OOWNCODE"], lComReportDataset.Tables[1].Columns["CCLIENTCODE"], false);
            lComReportDataset.Relations.Add(relChild);

            // A second constraint-free relation runs from the same client key to the
            // profit-and-loss rows.
            DataRelation relChild2 = new DataRelation("tblTransactionsToNotionalPrcLoss", lComReportDataset.Tables[0].Columns["OOWNCODE"], lComReportDataset.Tables[2].Columns["CCLIENTCODE"], false);
            lComReportDataset.Relations.Add(relChild2);

            string lcDosFile = "";
            // The PDFLedger folder under the application base directory is used as it is; WriteXml
            // does not create folders, so it must already exist.
            lcDosFile = string.Format(@"{0}PDFLedger\", AppDomain.CurrentDomain.BaseDirectory);

            // Concatenating a DataTable uses its ToString, which gives the TableName when no
            // DisplayExpression is set, so the file is named like "14_5_9.tblTransactions".
            // WriteSchema stores the schema and relations with the data, so the DataSet can be
            // read back with its structure.
            lComReportDataset.WriteXml(lcDosFile + lcReportName + "." + dtClientlist, XmlWriteMode.WriteSchema);
            return lcReportName;
        }

        /// <summary>
        /// Appends _ClientFilter verbatim to both _Cashstring and _Fostring, so the joined strings
        /// must form a valid filter; an empty _ClientFilter leaves them unchanged. The table is
        /// returned without mapping.
        /// </summary>
        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string _ClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTranDate)
        {
            DataTable clientList = new DAL.dalNotionalProfitLossDer(CurrUserObj).getClientList(_Angleselection, _Ordercriteria, _Cashstring + _ClientFilter, _Fostring + _ClientFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tnPrintbouncedContract, tnOnlyFailure, tnMergedContract, tdTranDate);
            return clientList;
        }
        #endregion

        #region FillAccount

        /// <summary>
        /// Maps client-list rows to getClientlisttable, checking each source column so that one
        /// mapper serves queries with different shapes. OOWNCODE falls back to CCLIENTCODE, and
        /// FIBSACCT reads ICLTNUMBR and falls back to CFIRSTNAME. Any other missing column gives an
        /// empty string or zero. Each property reads the column written beside it, not the column
        /// matching its own name.
        /// </summary>
        public List<getClientlisttable> FillAccounts(DataTable vDataTable)
        {
            List<getClientlisttable> vAny = null;
            try
            {
                // RECORDNUMBER is the row's 1-based position, found by IndexOf for each row, so
                // the third row gets 3. CBSECODE and CNSESYMBOL go through BLLConverter.GetString
                // instead of a Contains check.
                if (vDataTable != null)
                    vAny = vDataTable.Rows.Cast<DataRow>().Select(dr => new getClientlisttable()
                    {
                        OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(dr["OOWNCODE"], true) : vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) :string.Empty,
                        FIBSACCT = vDataTable.Columns.Contains("ICLTNUMBR") ? bllBase.StringWithoutTrim(dr["ICLTNUMBR"], true) : vDataTable.Columns.Contains("CFIRSTNAME") ? bllBase.StringWithoutTrim(dr["CFIRSTNAME"], true) : string.Empty,
                        BRCODE = vDataTable.Columns.Contains("BRCODE") ? bllBase.StringWithoutTrim(dr["BRCODE"], true) : "",
                        CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.StringWithoutTrim(dr["CTERMCODE"], true) : "",
                        FIBSTYPE = vDataTable.Columns.Contains("CLIENTTYPE") ? bllBase.StringWithoutTrim(dr["CLIENTTYPE"], true) : "",
                        CODE = vDataTable.Columns.Contains("CFAMILYCODE") ? bllBase.StringWithoutTrim(dr["CFAMILYCODE"], true) : "",
                        FAMILY = vDataTable.Columns.Contains("CSUBCODE") ? bllBase.StringWithoutTrim(dr["CSUBCODE"], true) : "",
                        SUBCODE = vDataTable.Columns.Contains("CCLIENTCATCODE") ? bllBase.StringWithoutTrim(dr["CCLIENTCATCODE"], true) : "",
                        GROUPCODE = vDataTable.Columns.Contains("NOTNLGROUPCODE") ? bllBase.StringWithoutTrim(dr["NOTNLGROUPCODE"], true) : "",
                        SUBFAMILY = vDataTable.Columns.Contains("CCATTYPE") ? bllBase.StringWithoutTrim(dr["CCATTYPE"], true) : "",
                        CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true) : "",
                        CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.StringWithoutTrim(dr["CRELATIONSHIPCODE"], true) : "",
                        DEALERCODE = vDataTable.Columns.Contains("CDEALERCODE") ? bllBase.StringWithoutTrim(dr["CDEALERCODE"], true) : "",
                        TOTALRECORDS = vDataTable.Columns.Contains("TotalRecords") ? bllBase.Int64(dr["TotalRecords"]) : 0,
                        TOMailAddress = vDataTable.Columns.Contains("CMAILID") ? bllBase.String(dr["CMAILID"], true) : "",
                        CCMailAddress = vDataTable.Columns.Contains("CCCMAIL") ? bllBase.String(dr["CCCMAIL"], true) : "",
                        BCCMailAddress = vDataTable.Columns.Contains("CBCCMAIL") ? bllBase.String(dr["CBCCMAIL"], true) : "",
                        CISINCODE = vDataTable.Columns.Contains("CISINCODE") ? bllBase.String(dr["CISINCODE"], true) : "",
                        CBSECODE = BLLConverter.GetString(dr,"CBSECODE"),
                        CNSESYMBOL = BLLConverter.GetString(dr,"CNSESYMBOL"),
                        RECORDNUMBER = vDataTable.Rows.IndexOf(dr) + 1,
                    }).ToList();
            }
            finally
            {
            }
            // Null when the input table is null; otherwise one entry per row, and an empty list
            // for an empty table.
            return vAny;
        }

        /// <summary>
        /// Maps client rows for the contract-confirmation email grid, using the same code and name
        /// fallbacks as FillAccounts. CSENDSTATUS is always "Available". The SMS message is read
        /// from a column with the exact spelling CSMSMESSSAGE, so a column named otherwise gives an
        /// empty message.
        /// </summary>
        public List<EmailLogGrid> FillContConfPDFClient(DataTable vDataTable)
        {
            List<EmailLogGrid> vAny = null;
            try
            {
                // A null table returns null, as in FillAccounts.
                if (vDataTable != null)
                    vAny = vDataTable.Rows.Cast<DataRow>().Select(dr => new EmailLogGrid()
                    {
                        CCLIENTCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(dr["OOWNCODE"], true) : vDataTable.Columns.Contains("CCLIENTCODE") ?bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) :string.Empty,
                        CCLIENTNAME = vDataTable.Columns.Contains("ICLTNUMBR") ? bllBase.StringWithoutTrim(dr["ICLTNUMBR"], true) : vDataTable.Columns.Contains("CFIRSTNAME") ? bllBase.StringWithoutTrim(dr["CFIRSTNAME"], true) : string.Empty,
                        CSENDSTATUS = "Available",
                        CBRANCHCODE = vDataTable.Columns.Contains("BRCODE") ? bllBase.StringWithoutTrim(dr["BRCODE"], true) : "",
                        CMOBILE = vDataTable.Columns.Contains("CMOBILE") ? bllBase.StringWithoutTrim(dr["CMOBILE"], true) : "",
                        CSMSMESSAGE = vDataTable.Columns.Contains("CSMSMESSSAGE") ? bllBase.StringWithoutTrim(dr["CSMSMESSSAGE"], true) : "",
                        CSENDSMS = vDataTable.Columns.Contains("CSENDSMS") ? bllBase.StringWithoutTrim(dr["CSENDSMS"], true) : "",
                    }).ToList();
            }
            finally
            {
            }
            return vAny;
        }
        /// <summary>
        /// Maps profit-and-loss rows to NotionalProfitLossDerEntity. Missing text columns give
        /// empty strings and missing numbers give zero. A missing date column gives DateTime.Now,
        /// so an absent expiry or transaction date shows the time of mapping rather than a blank.
        /// Averages round to 4 decimals and NetValue to 2: 12.345678 becomes 12.3457, and 1000.456
        /// becomes 1000.46. Math.Round uses round-half-to-even by default, so 0.125 at two places
        /// gives 0.12.
        /// </summary>
        public List<NotionalProfitLossDerEntity> FillNotionalPrtLoss(DataTable dt)
        {
            List<NotionalProfitLossDerEntity> vAny = null;
            // Column names here mix cases, such as cClientname and CCLIENTCODE.
            // DataColumnCollection.Contains and the row indexer match names case-insensitively
            // unless two columns differ only by case.
            if (dt != null)
            {
                // The region, zone, branch and hierarchy names add ?? string.Empty after
                // bllBase.String, so a null from that helper becomes an empty string. The last
                // four fields use BLLConverter.GetString instead of a Contains check.
                vAny = dt.Rows.Cast<DataRow>().Select(dr => new NotionalProfitLossDerEntity
                {
                    ClientCode = dt.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) : "",
                    
                    ClientName = dt.Columns.Contains("cClientname") ? bllBase.String(dr["cClientname"], true) : string.Empty,
                    TermCode = dt.Columns.Contains("cTermcode") ? bllBase.String (dr["cTermcode"], true) : string.Empty,
                    Family = dt.Columns.Contains("cFamily") ? bllBase.String(dr["cFamily"], true) : string.Empty,
                    SubCode = dt.Columns.Contains("cSubCode") ? bllBase.String (dr["cSubCode"], true) : string.Empty,
                    BrCode = dt.Columns.Contains("cBrCode") ? bllBase.String(dr["cBrCode"], true) : string.Empty,
                    SubFamily = dt.Columns.Contains("cSubFamily") ? bllBase.String (dr["cSubFamily"], true) : string.Empty,
                    DealerCode = dt.Columns.Contains("cDealercode") ? bllBase.String(dr["cDealercode"], true) : string.Empty,
                    TeamLeader = dt.Columns.Contains("cTeamleader") ? bllBase.String (dr["cTeamleader"], true) : string.Empty,
                    IntroCode = dt.Columns.Contains("cIntroducercode") ? bllBase.String (dr["cIntroducercode"], true) : string.Empty,
                    RelationCode = dt.Columns.Contains("cRelationshipcode") ? bllBase.String (dr["cRelationshipcode"], true) : string.Empty,
                    ScripName = dt.Columns.Contains("cScripname") ? bllBase.String(dr["cScripname"], true) :string.Empty,
                    ProductCode = dt.Columns.Contains("nProductcode") ? bllBase.Int32(dr["nProductcode"]) : 0,
                    Multiplier = dt.Columns.Contains("nMultiplier") ? bllBase.Int32(dr["nMultiplier"]) : 0,
                    ExchangeName = dt.Columns.Contains("cExchangename") ? bllBase.String (dr["cExchangename"], true) : string.Empty,
                    BookType = dt.Columns.Contains("cBooktype") ? bllBase.String(dr["cBooktype"], true) : string.Empty,
                    Settlement = dt.Columns.Contains("nSettlement") ? bllBase.Int32(dr["nSettlement"]) : 0,
                    TransactionDate = dt.Columns.Contains("dTransactiondate") ? bllBase.DateTime(dr["dTransactiondate"]) : DateTime.Now,
                    StrikePrice = dt.Columns.Contains("nStrikeprice") ? bllBase.Double(dr["nStrikeprice"]) : 0,
                    Optiontype = dt.Columns.Contains("cOptiontype") ? bllBase.String (dr["cOptiontype"], true) : string.Empty,
                    InstructionType = dt.Columns.Contains("cInstructiontype") ? bllBase.String(dr["cInstructiontype"], true) : string.Empty,
                    BaseUnit = dt.Columns.Contains("nBaseunit") ? bllBase.Double(dr["nBaseunit"]) : 0,
                    UnitOfMeasurement = dt.Columns.Contains("cUnitofmeasurement") ? bllBase.String(dr["cUnitofmeasurement"], true) : string.Empty,
                    UnitOfTrading = dt.Columns.Contains("cUnitoftrading") ? bllBase.String(dr["cUnitoftrading"], true) : string.Empty,
                    PriceNumerator = dt.Columns.Contains("nPricenumerator") ? bllBase.Double(dr["nPricenumerator"]) : 0,
                    PriceDenominator = dt.Columns.Contains("nPricedenominator") ? bllBase.Double(dr["nPricedenominator"]) : 0,
                    GeneralNumerator = dt.Columns.Contains("nGenerlnumerator") ? bllBase.Double(dr["nGenerlnumerator"]) : 0,
                    GeneralDeNominator = dt.Columns.Contains("nGenerldenominator") ? bllBase.Double(dr["nGenerldenominator"]) : 0,
                    ExpiryDate = dt.Columns.Contains("dExpirydate") ? bllBase.DateTime(dr["dExpirydate"]) : DateTime.Now,
                    Operation = dt.Columns.Contains("cOperation") ? bllBase.String(dr["cOperation"], true) : string.Empty,
                    PurchaseQty = dt.Columns.Contains("nPurchaseqty") ? bllBase.Double(dr["nPurchaseqty"]) : 0,
                    PurchaseValue = dt.Columns.Contains("nPurchasevalue") ? bllBase.Double(dr["nPurchasevalue"]) : 0,
                    PurchaseAverage = dt.Columns.Contains("nPurchaseaverage") ? Math.Round(bllBase.Double(dr["nPurchaseaverage"]), 4) : 0,
                    SalesQty = dt.Columns.Contains("nSalesqty") ? bllBase.Double(dr["nSalesqty"]) : 0,
                    SalesValue = dt.Columns.Contains("nSalesvalue") ? bllBase.Double(dr["nSalesvalue"]) : 0,
                    SalesAverage = dt.Columns.Contains("nSalesaverage") ? Math.Round(bllBase.Double(dr["nSalesaverage"]), 4) : 0,
                    NetQty = dt.Columns.Contains("nNetqty") ? bllBase.Double(dr["nNetqty"]) : 0,
                    NetValue = dt.Columns.Contains("nNetvalue") ? Math.Round(bllBase.Double(dr["nNetvalue"]), 2) : 0,
                    NetAverage = dt.Columns.Contains("nNetaverage") ? Math.Round(bllBase.Double(dr["nNetaverage"]), 4) : 0,
                    MarketRate = dt.Columns.Contains("nMarketrate") ? bllBase.Double(dr["nMarketrate"]) : 0,
                    MarketValue = dt.Columns.Contains("nMarketvalue") ? bllBase.Double(dr["nMarketvalue"]) : 0,
                    ProfitLoss = dt.Columns.Contains("nProfitloss") ? bllBase.Double(dr["nProfitloss"]) : 0,
                    ScripCode = dt.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true) : dt.Columns.Contains("CSCRIPCODE") ?bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true) :string.Empty,
                    BookTypeCode = dt.Columns.Contains("BooktypeCode") ? bllBase.String (dr["BooktypeCode"], true) : string.Empty,
                    TradeablLot = dt.Columns.Contains("nTradeablelot") ? bllBase.Int32(dr["nTradeablelot"]) : 0,
                    StockExchangeCode = dt.Columns.Contains("nExchangecode") ? bllBase.Int32 (dr["nExchangecode"]) : 0,
                    NBFQTY = dt.Columns.Contains("nNBFQTY") ? bllBase.Double(dr["nNBFQTY"]) : 0,
                    NBFVALUE = dt.Columns.Contains("nNBFVALUE") ? bllBase.Double(dr["nNBFVALUE"]) : 0,
                    NBFAVERAGE = dt.Columns.Contains("nNBFAVERAGE") ? bllBase.Double(dr["nNBFAVERAGE"]) : 0,
                    Mobile = dt.Columns.Contains("CMOBILE") ? bllBase.String(dr["CMOBILE"], true) : string.Empty,
                    SendSMS = dt.Columns.Contains("CSENDSMS") ? bllBase.String(dr["CSENDSMS"], true) : string.Empty,
                    SMSMessage = dt.Columns.Contains("CSMSMESSSAGE") ? bllBase.String (dr["CSMSMESSSAGE"], true) : string.Empty,
                    Indicator = dt.Columns.Contains("cindicator") ? bllBase.String (dr["cindicator"], true) : string.Empty,
                    CBSESTKCODE = dt.Columns.Contains("CBSESTKCODE") ? bllBase.String(dr["CBSESTKCODE"], true) : string.Empty,
                    CNSESYMBOL = dt.Columns.Contains("CNSESYMBOL") ? bllBase.String(dr["CNSESYMBOL"], true) : string.Empty,
                    CROCODE = dt.Columns.Contains("CROCODE") ? bllBase.String (dr["CROCODE"], true) ?? string.Empty : string.Empty,
                    CZOCODE = dt.Columns.Contains("CZOCODE") ? bllBase.String (dr["CZOCODE"], true) ?? string.Empty : string.Empty,
                    CRONAME = dt.Columns.Contains("CRONAME") ? bllBase.String (dr["CRONAME"], true) ?? string.Empty : string.Empty,
                    CZONAME = dt.Columns.Contains("CZONAME") ? bllBase.String(dr["CZONAME"], true) ?? string.Empty : string.Empty,
                    CBRANCHNAME = dt.Columns.Contains("cBranchname") ? bllBase.String (dr["cBranchname"], true) ?? string.Empty : string.Empty,
                    Cfamilyname = dt.Columns.Contains("cFamilyname") ? bllBase.String (dr["cFamilyname"], true) ?? string.Empty : string.Empty,
                    Csubfamilyname = dt.Columns.Contains("cSubfamilyname") ? bllBase.String(dr["cSubfamilyname"], true) ?? string.Empty : string.Empty,
                    Cteamleadername = dt.Columns.Contains("cTeamleadername") ? bllBase.String(dr["cTeamleadername"], true) ?? string.Empty : string.Empty,
                    Cintroducername = dt.Columns.Contains("cIntroducername") ? bllBase.String(dr["cIntroducername"], true) ?? string.Empty : string.Empty,
                    Crelationshipname = dt.Columns.Contains("cRelationshipname") ? bllBase.String(dr["cRelationshipname"], true) ?? string.Empty : string.Empty,
                    Cdealername = dt.Columns.Contains("cDealername") ? bllBase.String(dr["cDealername"], true) ?? string.Empty : string.Empty,
                    Cnationalheadcode = dt.Columns.Contains("CCRCODE") ? bllBase.String(dr["CCRCODE"], true) : string.Empty,
                    Cnationalheadname = dt.Columns.Contains("CCGCODE") ? bllBase.String (dr["CCGCODE"], true) : string.Empty,
                    Cregionalheadcode = dt.Columns.Contains("CRSCODE") ? bllBase.String(dr["CRSCODE"], true) : string.Empty,
                    Cregionalheadname = dt.Columns.Contains("CRGCODE") ? bllBase.String(dr["CRGCODE"], true) : string.Empty,
                    Cregionalmanagercode = dt.Columns.Contains("CRNODE") ? bllBase.String(dr["CRNODE"], true) : string.Empty,
                    Cregionalmanagername = dt.Columns.Contains("CRNCODE") ? bllBase.String(dr["CRNCODE"], true) : string.Empty,
                    Careamanagercode = dt.Columns.Contains("CRMCODE") ? bllBase.String(dr["CRMCODE"], true) : string.Empty,
                    Careamanagername = dt.Columns.Contains("CRSDCODE") ? bllBase.String(dr["CRSDCODE"], true) : string.Empty,
                    Cbranchmanagercode = dt.Columns.Contains("CRLCODE") ? bllBase.String(dr["CRLCODE"], true) : string.Empty,
                    Cbranchmanagername = dt.Columns.Contains("CRLDCODE") ? bllBase.String(dr["CRLDCODE"], true) : string.Empty,
                    Cclusterheadcode = dt.Columns.Contains("CMSCODE") ? bllBase.String(dr["CMSCODE"], true) : string.Empty,
                    Cclusterheadname = dt.Columns.Contains("CMCODE") ? bllBase.String(dr["CMCODE"], true) : string.Empty,
                    Cteammanagercode = dt.Columns.Contains("CRMSCODE") ? bllBase.String(dr["CRMSCODE"], true) : string.Empty,
                    Cteammanagername = dt.Columns.Contains("CRMCODE") ? bllBase.String(dr["CRMCODE"], true) : string.Empty,

                    cNsesymbol = BLLConverter.GetString(dr,"cNsesymbol"),
                    cBsecode = BLLConverter.GetString(dr,"cBsecode"),
                    cNseseries = BLLConverter.GetString(dr, "cNseseries"),
                    CISINCODE = BLLConverter.GetString( dr,"CISINCODE"),
                }).ToList();
            }
            // Null when dt is null; otherwise one entity per row, in table order.
            return vAny;
        }

        /// <summary>
        /// Maps demat-plus-pledge holding rows to ShareDematIOEntity. NILLIQUID and NAPPROVED
        /// become "1" only when the value from bllBase.String equals "Y"; "y", "N" or a missing
        /// column all give "". Beneficiary, pledge, net and exposure quantities and values are
        /// copied straight from their columns, with zero when a checked column is missing.
        /// </summary>
        public List<ShareDematIOEntity> FillShareIODemat (DataTable dt)
        {
            List<ShareDematIOEntity> vAny = null;
            // A null dt returns null, as in the other Fill methods.
            if (dt != null)
            {
                vAny = dt.Rows.Cast<DataRow>().Select(dr => new ShareDematIOEntity
                {
                    CBENDPCODE = dt.Columns.Contains("cbendpcode") ? bllBase.String(dr["cbendpcode"], true) : string.Empty,
                    CBENDPID = dt.Columns.Contains("cbdpid") ? bllBase.String(dr["cbdpid"], true) : string.Empty,
                    CMARGINACCOUNT = dt.Columns.Contains("cMarginAccount") ? bllBase.String(dr["cMarginAccount"], true) : string.Empty,
                    CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true) :  string.Empty,
                    CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? bllBase.String(dr["CSCRIPNAME"], true) : string.Empty,
                    CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) : string.Empty,
                    CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"], true) : string.Empty,
                    CISINCODE = dt.Columns.Contains("CISINCODE") ? bllBase.String(dr["CISINCODE"], true) : string.Empty,
                    NILLIQUID = dt.Columns.Contains("NILLIQUID") ? (bllBase.String(dr["NILLIQUID"], true) == "Y" ? "1" : "") ?? "" : "",
                    NPRODUCTCODE = BLLConverter.GetInt32(dr,"nProductcode"),
                    NAPPROVED = dt.Columns.Contains("NAPPROVED") ? (bllBase.String(dr["NAPPROVED"], true) == "Y" ? "1" : "") ?? "" : "",
                    NMARKETRATE = dt.Columns.Contains("nMarketRate") ? bllBase.Double(dr["nMarketRate"]) : 0,
                    NVALFACTOR = dt.Columns.Contains("IVALFACTOR") ? bllBase.Double(dr["IVALFACTOR"]) : 0,
                    NEXHAIRCUT = dt.Columns.Contains("IEXHAIRCUT") ? bllBase.Double(dr["IEXHAIRCUT"]) : 0,
                    NBENQUANTITY = dt.Columns.Contains("IFRMBOQTY") ? bllBase.Double(dr["IFRMBOQTY"]) : 0,
                    NBENMARKETVALUE = dt.Columns.Contains("IFRMBOMKTVALUE") ? bllBase.Double(dr["IFRMBOMKTVALUE"]) : 0,
                    NBENFACTORVALUE = dt.Columns.Contains("IFRMBOFACSALE") ? bllBase.Double(dr["IFRMBOFACSALE"]) : 0,
                    NEXBENFACTORVALUE = dt.Columns.Contains("IFRMBOFACSALEEX") ? bllBase.Double(dr["IFRMBOFACSALEEX"]) : 0,
                    NPLEDGEQUANTITY = dt.Columns.Contains("IFRMPLDQTY") ? bllBase.Double(dr["IFRMPLDQTY"]) : 0,
                    NPLEDGEMARKETVALUE = dt.Columns.Contains("IFRMPLDMKTVALUE") ? bllBase.Double(dr["IFRMPLDMKTVALUE"]) : 0,
                    NPLEDGEFACTORVALUE = dt.Columns.Contains("IFRMPLDFACSALE") ? bllBase.Double(dr["IFRMPLDFACSALE"]) : 0,
                    NEXPLEDFACTORVALUE = dt.Columns.Contains("IFRMPLDFACSALEEX") ? bllBase.Double(dr["IFRMPLDFACSALEEX"]) : 0,
                    NNETQUANTITY = dt.Columns.Contains("nNetqty") ? bllBase.Double(dr["nNetqty"]) : 0,
                    NNETMARKETVALUE = dt.Columns.Contains("IFRMNETMKTVALUE") ? bllBase.Double(dr["IFRMNETMKTVALUE"]) : 0,
                    NNETFACTORVALUE = dt.Columns.Contains("IFRMNETFACVALUE") ? bllBase.Double(dr["IFRMNETFACVALUE"]) : 0,
                    NEXNETFACTORVALUE = dt.Columns.Contains("IFRMNETFACVALUEEX") ? bllBase.Double(dr["IFRMNETFACVALUEEX"]) : 0,
                    NELMRATE = dt.Columns.Contains("IELMRATE") ? bllBase.Double(dr["IELMRATE"]) : 0,
                    NSEBIEXFACTORVALUE = dt.Columns.Contains("IFRMEXPFACVALUE") ? bllBase.Double(dr["IFRMEXPFACVALUE"]) : 0,
                    Ctermcode = dt.Columns.Contains("cTermcode") ? bllBase.String(dr["cTermcode"], true) ?? string.Empty : string.Empty,
                    Cfamily = dt.Columns.Contains("cFamily") ? bllBase.String(dr["cFamily"], true) ?? string.Empty : string.Empty,
                    Cbranchcode = dt.Columns.Contains("cBranchcode") ? bllBase.String(dr["cBranchcode"], true) ?? string.Empty : string.Empty,
                    Csubfamily = dt.Columns.Contains("cSubfamily") ? bllBase.String(dr["cSubfamily"], true) ?? string.Empty : string.Empty,
                    Cdealercode = dt.Columns.Contains("cDealercode") ? bllBase.String(dr["cDealercode"], true) ?? string.Empty : string.Empty,
                    Cteamleader = dt.Columns.Contains("cTeamleader") ? bllBase.String(dr["cTeamleader"], true) ?? string.Empty : string.Empty,
                    Cintroducercode = dt.Columns.Contains("cIntroducercode") ? bllBase.String(dr["cIntroducercode"], true) ?? string.Empty : string.Empty,
                    Crelationshipcode = dt.Columns.Contains("cRelationshipcode") ? bllBase.String(dr["cRelationshipcode"], true) ?? string.Empty : string.Empty,
                    Cregioncode = dt.Columns.Contains("cRegioncode") ? bllBase.String(dr["cRegioncode"], true) ?? string.Empty : string.Empty,
                    Czonalcode = dt.Columns.Contains("cZonalcode") ? bllBase.String(dr["cZonalcode"], true) ?? string.Empty : string.Empty,
                    Cregionname = dt.Columns.Contains("cRegionname") ? bllBase.String(dr["cRegionname"], true) ?? string.Empty : string.Empty,
                    Czonalname = dt.Columns.Contains("cZonalname") ? bllBase.String(dr["cZonalname"], true) ?? string.Empty : string.Empty,
                    Cbranchname = dt.Columns.Contains("cBranchname") ? bllBase.String(dr["cBranchname"], true) ?? string.Empty : string.Empty,
                    Cfamilyname = dt.Columns.Contains("cFamilyname") ? bllBase.String(dr["cFamilyname"], true) ?? string.Empty : string.Empty,
                    Csubfamilyname = dt.Columns.Contains("cSubfamilyname") ? bllBase.String(dr["cSubfamilyname"], true) ?? string.Empty : string.Empty,
                    Cteamleadername = dt.Columns.Contains("cTeamleadername") ? bllBase.String(dr["cTeamleadername"], true) ?? string.Empty : string.Empty,
                    Cintroducername = dt.Columns.Contains("cIntroducername") ? bllBase.String(dr["cIntroducername"], true) ?? string.Empty : string.Empty,
                    Crelationshipname = dt.Columns.Contains("cRelationshipname") ? bllBase.String(dr["cRelationshipname"], true) ?? string.Empty : string.Empty,
                    Cdealername = dt.Columns.Contains("cDealername") ? bllBase.String(dr["cDealername"], true) ?? string.Empty : string.Empty,
                    Cnationalheadcode = dt.Columns.Contains("CCRCODE") ? bllBase.String(dr["CCRCODE"], true) : string.Empty,
                    Cnationalheadname = dt.Columns.Contains("CCGCODE") ? bllBase.String(dr["CCGCODE"], true) : string.Empty,
                    Cregionalheadcode = dt.Columns.Contains("CRSCODE") ? bllBase.String(dr["CRSCODE"], true) : string.Empty,
                    Cregionalheadname = dt.Columns.Contains("CRGCODE") ? bllBase.String(dr["CRGCODE"], true) : string.Empty,
                    Cregionalmanagercode = dt.Columns.Contains("CRNODE") ? bllBase.String(dr["CRNODE"], true) : string.Empty,
                    Cregionalmanagername = dt.Columns.Contains("CRNCODE") ? bllBase.String(dr["CRNCODE"], true) : string.Empty,
                    Careamanagercode = dt.Columns.Contains("CRMCODE") ? bllBase.String(dr["CRMCODE"], true) : string.Empty,
                    Careamanagername = dt.Columns.Contains("CRSDCODE") ? bllBase.String(dr["CRSDCODE"], true) : string.Empty,
                    Cbranchmanagercode = dt.Columns.Contains("CRLCODE") ? bllBase.String(dr["CRLCODE"], true) : string.Empty,
                    Cbranchmanagername = dt.Columns.Contains("CRLDCODE") ? bllBase.String(dr["CRLDCODE"], true) : string.Empty,
                    Cclusterheadcode = dt.Columns.Contains("CMSCODE") ? bllBase.String(dr["CMSCODE"], true) : string.Empty,
                    Cclusterheadname = dt.Columns.Contains("CMCODE") ? bllBase.String(dr["CMCODE"], true) : string.Empty,
                    Cteammanagercode = dt.Columns.Contains("CRMSCODE") ? bllBase.String(dr["CRMSCODE"], true) : string.Empty,
                    Cteammanagername = dt.Columns.Contains("CRMCODE") ? bllBase.String(dr["CRMCODE"], true) : string.Empty,
                    nRepledgeqty = BLLConverter.GetDouble(dr,"IREPLEDGEQTY"),
                    nRepledgeMarketvalue = BLLConverter.GetDouble(dr,"IREPLEDGEMRKTVAL"),
                    nRepledgeFactorvalue = BLLConverter.GetDouble(dr,"IREPLEDGEFACVAL"),
                    nRepledgeExFactorvalue = BLLConverter.GetDouble(dr,"IREPLEDGEEXFACVAL"),
                    nEffectiveqty =  BLLConverter.GetDouble(dr,"IEFFECTIVEQTY"),
                    nEffectivevalue =  BLLConverter.GetDouble(dr,"IEFFECTIVEVALUE"),
                    cNsesymbol = dt.Columns.Contains("cNsesymbol") ? bllBase.String(dr["cNsesymbol"], true) : string.Empty,
                    cNseseries = dt.Columns.Contains("cNseseries") ? bllBase.String(dr["cNseseries"], true) : string.Empty,
                    cBsecode = dt.Columns.Contains("cBsecode") ? bllBase.String(dr["cBsecode"], true) : string.Empty,
                    cCashapprovedscrip =  BLLConverter.GetString(dr,"cCashapprovedscrip"),

                }).ToList();
            }
            return vAny;
        }
        #endregion

        #region GetNotionalProfitLossPDF

        /// <summary>
        /// Logs a history entry chosen by angle, fetches notional profit and loss and maps it.
        /// Without IsSMS it compresses the entity list. With IsSMS it sends SMS messages for
        /// qualifying rows and returns a clsZipFile whose ZipName carries a path or a status text
        /// instead of data.
        /// </summary>
        public clsZipFile getNotionalProfitLoss(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, bool tlIncludebf, bool tlOptionsatprevclose, bool IsSMS)
        {
            #region History
            // The order of these tests decides which history entry is written. Angle 5 with an
            // empty scrip filter matches the second branch before the 4-or-5 branch, though both
            // make the same call. Angles 301, 302 and 222 log the option constant without
            // formatting, and any angle not listed logs nothing.
            if (tnAngleselection == 301 || tnAngleselection == 302 || tnAngleselection == 222)
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, DALConstants.HISTORYSCRIPTSTUPONOPTION, 211, AngleCostConstants.User, "", "", 0, true, 1);
            }
            else if (tnAngleselection == 3004 || tnAngleselection == 3005 || (tnAngleselection == 5 && string.IsNullOrWhiteSpace(tcScripfilter)))
            {
                // For 3004, 3005 and the scrip-less angle 5, the scrip filter is formatted into
                // the option text; for angle 5 here it is empty or whitespace.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYSCRIPTSTUPONOPTION, tcScripfilter), 264, AngleCostConstants.User, "", "", 0, true, 1);
            }
            else if (tnAngleselection == 1 || tnAngleselection == 2)
            {
                // Client angles 1 and 2 put the client filter into the history text; angle 3 below
                // does the same with a different code.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYSCRIPTSTUPONCLIENT, tcClientfilter), 211, AngleCostConstants.User, "", "", 0, true, 1);
            }
            else if (tnAngleselection == 4 || tnAngleselection == 5)
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYSCRIPTSTUPONOPTION, tcScripfilter), 264, AngleCostConstants.User, "", "", 0, true, 1);
            }
            else if (tnAngleselection == 3)
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYSCRIPTSTUPONCLIENT, tcClientfilter), 165, AngleCostConstants.User, "", "", 0, true, 1);
            }
            #endregion

            // All filters reach the data layer as given; this path never clears the client filter,
            // unlike the DataTable overload, which does so when EntireClients is 1.
            DataTable dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getNotionalProfitLoss(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tlIncludebf, tlOptionsatprevclose);
            List<NotionalProfitLossDerEntity> vActAc = FillNotionalPrtLoss(dt);

            if (IsSMS)
            {
                // Only rows with a non-empty mobile, SendSMS exactly "1" and a non-empty message
                // are sent, each marked selected and with an empty status.
                List<SMSSEND> smsSENDs = vActAc.Where(x => x.Mobile != "" && x.SendSMS == "1" && x.SMSMessage != "").Select(x => new SMSSEND
                        {
                            CCLIENTCODE = x.ClientCode,
                            CCLIENTNAME = x.CLIENTNAME,
                            CMESSAGE = x.SMSMessage,
                            CMOBILE = x.Mobile,
                            CSTATUS = "",
                            NSelect = true
                        }).ToList();
                        List<SMSSEND> vSendErrList = null;
                        string sendSMSPath = string.Empty;
                        // With no qualifying rows, bllSMSSENDZIP is not called and sendSMSPath
                        // becomes "No Success Record".
                        if (smsSENDs != null && smsSENDs.Count > 0)
                        {
                            // bllSMSSENDZIP fills sendSMSPath and the error list through out
                            // parameters; 24 and the empty string are passed to it as given.
                            string lcFile = new BLL.bllSMS(CurrUserObj).bllSMSSENDZIP(24, string.Empty, out vSendErrList, out sendSMSPath, smsSENDs);
                        }
                        else
                            sendSMSPath = "No Success Record";

                        clsZipFile vDocF = new clsZipFile();
                        // A path that does not start with "ERR", including "No Success Record",
                        // becomes ZipName directly. Otherwise ZipName is a summary in which {0} is
                        // the number of rows sent and {1} the number whose CSTATUS is "Success".
                        if (sendSMSPath.Substring(0, 3) != "ERR")
                            vDocF.ZipName = sendSMSPath;
                        else
                            vDocF.ZipName = new StringBuilder().AppendFormat("{0} SMS Sent Succesfully & {1} SMS Sent Unsuccesfully", smsSENDs.Count, smsSENDs.Where(x => x.CSTATUS == "Success").Count(), smsSENDs.Where(x => x.CSTATUS != "Success").Count()).ToString();
                        // The SMS path returns no compressed data; only ZipName is set.
                        return vDocF;
            }
            else
                return Compressor.Execute(vActAc);
        }

        /// <summary>
        /// Logs a valuation history entry for angle 1 (client text) and angle 4 (script text),
        /// using the client filter, or "ALL" when it is empty. It then fetches holdings, maps them
        /// with FillShareIODemat and compresses the list. Other angles log nothing.
        /// </summary>
        public clsZipFile getDematpluspledgeholding(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcStartclientnamefilter, string tcEndclientnamefilter,string tcStartclientcode,string tcEndclientcode, int tnPickupLtp, DateTime tdMarketdate, int tnProductbreakup, DateTime tdVardate)
        {
            #region History

            // The filter is compared only with string.Empty, so a whitespace-only filter is logged
            // as given rather than as "ALL".
            if (tcClientfilter != string.Empty)
            {
                if (tnAngleselection == 1)
                {
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYDEMATVALUATIONSTUPONCLIENT, tcClientfilter), 218, AngleCostConstants.User, "", "", 0, true, 1);
                }
                else if (tnAngleselection == 4)
                {
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYDEMATVALUATIONSTUPONSCRIPT, tcClientfilter), 273, AngleCostConstants.User, "", "", 0, true, 1);
                }
            }
            else
            {
                if (tnAngleselection == 1)
                {
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYDEMATVALUATIONSTUPONCLIENT, "ALL"), 218, AngleCostConstants.User, "", "", 0, true, 1);
                }
                else if (tnAngleselection == 4)
                {
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, String.Format(DALConstants.HISTORYDEMATVALUATIONSTUPONSCRIPT, "ALL"), 273, AngleCostConstants.User, "", "", 0, true, 1);
                }
            } 
            #endregion
            // All twelve parameters go to the data layer in the same order; getShareIODemat makes
            // the same call without the history entry or the mapping.
            DataTable dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getDematpluspledgeholding(tnAngleselection, tdStartdate, tdEnddate, tcClientfilter, tcStartclientnamefilter, tcEndclientnamefilter, tcStartclientcode, tcEndclientcode, tnPickupLtp, tdMarketdate, tnProductbreakup, tdVardate);

            List<ShareDematIOEntity> vActAc = FillShareIODemat(dt);


            return Compressor.Execute(vActAc);
        }

        /// <summary>
        /// Builds the notional profit-and-loss table for the report form, writes it as XML with
        /// schema under PDFLedger, and returns the time-based name. ClientWise and ScriptWise get
        /// angle 2 or 5 when OperatorCriteria equals the user's CompanyShortName, and 1 or 4
        /// otherwise. FamilyWise gets 3, and any other form type leaves the angle at 0.
        /// </summary>
        public string GetNotionalReportNameBll(Model.NotionalPrfLossFilterCriteria objNotionalProfitLoss)
        {
            string lcReportName = string.Format(
              "{0}_{1}_{2}",
              DateTime.Now.Hour,
              DateTime.Now.Minute,
              DateTime.Now.Second
              );


            DataTable dt = new DataTable();
            int angleSelection = 0;
            string tcClientfilter = string.Empty;
            string clientFilter = string.Empty;

            if (objNotionalProfitLoss.FormType == FormTypeName.ClientWise || objNotionalProfitLoss.FormType == FormTypeName.ScriptWise)
            {
                // This is an ordinal, case-sensitive string comparison; a match picks the higher
                // angle of each pair.
                if (objNotionalProfitLoss.OperatorCriteria == CurrUserObj.CompanyShortName)
                    angleSelection = objNotionalProfitLoss.FormType == FormTypeName.ClientWise ? 2 : 5;
                else
                    angleSelection = objNotionalProfitLoss.FormType == FormTypeName.ClientWise ? 1 : 4;
            }
            else if (objNotionalProfitLoss.FormType == FormTypeName.FamilyWise)
            {
                angleSelection = 3;
            }
            // ClientWise puts OOWNCODE in the client filter. ScriptWise puts it in clientFilter,
            // which travels in the scrip-filter position below. FamilyWise sets neither, so its
            // query runs with both filters empty.
            if (objNotionalProfitLoss.FormType == FormTypeName.ClientWise)
                tcClientfilter = objNotionalProfitLoss.OOWNCODE;
            else if (objNotionalProfitLoss.FormType == FormTypeName.ScriptWise)
                clientFilter = objNotionalProfitLoss.OOWNCODE;

            // An EntireAccounts value of 1 clears both filters; the called overload clears the
            // client filter again for the same value.
            if (objNotionalProfitLoss.EntireAccounts == 1)
                tcClientfilter = clientFilter = string.Empty;

            // Empty strings fill the having and transaction-type positions, and CashString and
            // FoString land in the settlement-filter positions.
            dt = new bllNotionalProfitLossDer(CurrUserObj).getNotionalProfitLoss(
               angleSelection,
               tcClientfilter,
               clientFilter,
                "",
               "",
               "",
              "",
              objNotionalProfitLoss.CashString, objNotionalProfitLoss.FoString, objNotionalProfitLoss.EntireAccounts, objNotionalProfitLoss.tlIncludebf, objNotionalProfitLoss.tlOptionsatprevclose
              );

            // The table name becomes the file extension through the concatenation below, giving
            // names like "14_5_9.tblNotionalPrcLoss".
            dt.TableName = "tblNotionalPrcLoss";
          
            string lcFilePathNameWithoutExtension =   string.Format(@"{0}PDFLedger\",
                      AppDomain.CurrentDomain.BaseDirectory) + lcReportName + "." + dt;

            // PDFLedger must already exist; WriteXml replaces any file of the same name, so two
            // reports built in the same second share one file.
            dt.WriteXml(lcFilePathNameWithoutExtension, XmlWriteMode.WriteSchema);
            return lcReportName;
        }
        /// <summary>
        /// Raw-table overload used by the report-name builders. It clears the client filter when
        /// EntireClients is 1 and otherwise passes everything unchanged.
        /// </summary>
        public DataTable getNotionalProfitLoss(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, int EntireClients, bool tlIncludebf, bool tlOptionsatprevclose)
        {
            string clientCode = string.Empty;
            DataTable dt = new DataTable();
            // Only 1 means all clients; any other value, such as 0 or 2, keeps the given client
            // filter.
            if (EntireClients == 1)
                clientCode = "";
            else
                clientCode = tcClientfilter;

            dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getNotionalProfitLoss(tnAngleselection, clientCode, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tlIncludebf, tlOptionsatprevclose);
            return dt;
        }
        /// <summary>
        /// Fetches the PDF variant of the query, names the table tblNotionalRpt, writes it under
        /// PDFLedger, and returns the table, with the full file path going back through
        /// lcNotFileName.
        /// </summary>
        public DataTable getNotionalProfitLossPDF(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, int EntireClients, bool tlIncludebf, bool tlOptionsatprevclose, out string lcNotFileName)
        {
            string clientCode = string.Empty;
            DataTable dt = new DataTable();

            dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getNotionalProfitLossPDF(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tlIncludebf, tlOptionsatprevclose);
            // tblNotionalRpt becomes both the XML element name and, through the concatenation
            // below, the file extension.
            dt.TableName = "tblNotionalRpt";

            string lcDosFile  = string.Format(@"{0}PDFLedger\",
                      AppDomain.CurrentDomain.BaseDirectory);

            // Only the seconds part carries the extension: at 9:03:07 the path ends with
            // "9_3_7.tblNotionalRpt".
            lcNotFileName = lcDosFile + string.Format(
              "{0}_{1}_{2}",
              DateTime.Now.Hour,
              DateTime.Now.Minute,
              DateTime.Now.Second.ToString() + "." + dt);

            // The file is written before the table is returned, so it exists whenever the method
            // returns normally.
            dt.WriteXml(lcNotFileName, XmlWriteMode.WriteSchema);
            return dt;
        }

        /// <summary>
        /// Getting Share IO Demat
        /// </summary>
        public DataTable getShareIODemat(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcStartclientnamefilter, string tcEndclientnamefilter, string tcStartclientcode, string tcEndclientcode, int tnPickupLtp, DateTime tdMarketdate, int tnProductbreakup, DateTime tdVardate)
        {         
            // Same data-layer call as getDematpluspledgeholding, but with no history entry and no
            // mapping.
            DataTable dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getDematpluspledgeholding(tnAngleselection, tdStartdate, tdEnddate, tcClientfilter, tcStartclientnamefilter, tcEndclientnamefilter, tcStartclientcode, tcEndclientcode, tnPickupLtp, tdMarketdate, tnProductbreakup, tdVardate);

            return dt;
        }
        /// <summary>
        /// Builds having-filter expressions over CUM_AMTS, AMTRANS_IBUYSELL and ICMPRICEDIFF for
        /// the cash and FO queries. Only "Buy Side" and "Sell Side", matched exactly, produce text;
        /// any other value, including null, leaves both outputs empty.
        /// </summary>
        public void BuySellFilter(string BuySell,out string tccashhavingfilter,out string tcFohavingfilter)
        {
            // Out parameters must be assigned on every path, so both start empty and each branch
            // appends to them.
            tccashhavingfilter = tcFohavingfilter = string.Empty;
            if (BuySell== "Buy Side")
            {
                // Each appended piece is one bracketed term ending in " + ", except the last, so
                // each finished string is a single sum of five terms.
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[1] + CUM_AMTS[2] + CUM_AMTS[5]) * AMTRANS_IBUYSELL) + (CUM_AMTS[6] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[3] + CUM_AMTS[4] + CUM_AMTS[41]) * AMTRANS_IBUYSELL) +(CUM_AMTS[7] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[42] + CUM_AMTS[45] + CUM_AMTS[5]) * AMTRANS_IBUYSELL) +(CUM_AMTS[46] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[47] + CUM_AMTS[49] + CUM_AMTS[6]) * AMTRANS_IBUYSELL) +(CUM_AMTS[50] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[11] + CUM_AMTS[18] + CUM_AMTS[22] + CUM_AMTS[24] + CUM_AMTS[26] + CUM_AMTS[28] + CUM_AMTS[30] + CUM_AMTS[32] + CUM_AMTS[34] + CUM_AMTS[36] + CUM_AMTS[38] + CUM_AMTS[40] + CUM_AMTS[12] + CUM_AMTS[19] + CUM_AMTS[23] + CUM_AMTS[25] + CUM_AMTS[27] + CUM_AMTS[29] + CUM_AMTS[31] + CUM_AMTS[33] + CUM_AMTS[35] + CUM_AMTS[37] + CUM_AMTS[39] + CUM_AMTS[16]) * AMTRANS_IBUYSELL))";
                tcFohavingfilter = tcFohavingfilter + "((((CUM_AMTS[1] + CUM_AMTS[2] + CUM_AMTS[41] + CUM_AMTS[49] ) * AMTRANS_IBUYSELL) +(CUM_AMTS[6] *-1)) - (ICMPRICEDIFF)) + ";
                tcFohavingfilter = tcFohavingfilter + "(((CUM_AMTS[3] + CUM_AMTS[4] + CUM_AMTS[62]) * AMTRANS_IBUYSELL) +(CUM_AMTS[7] *-1)) + ";
                tcFohavingfilter = tcFohavingfilter + "((((CUM_AMTS[42] + CUM_AMTS[5]) * AMTRANS_IBUYSELL) + (CUM_AMTS[46] *-1)) - (ICMPRICEDIFF)) + ";
                tcFohavingfilter = tcFohavingfilter + "(((CUM_AMTS[47] + CUM_AMTS[49] + CUM_AMTS[6]) * AMTRANS_IBUYSELL) +(CUM_AMTS[50] *-1)) + ";
                tcFohavingfilter = tcFohavingfilter + "((((CUM_AMTS[11] + CUM_AMTS[18] + CUM_AMTS[22] + CUM_AMTS[24] + CUM_AMTS[26] + CUM_AMTS[28] + CUM_AMTS[30] + CUM_AMTS[32] + CUM_AMTS[34] + CUM_AMTS[36] + CUM_AMTS[40] + CUM_AMTS[12] + CUM_AMTS[19] + CUM_AMTS[23] + CUM_AMTS[25] + CUM_AMTS[27] + CUM_AMTS[29] + CUM_AMTS[31] + CUM_AMTS[33] + CUM_AMTS[35] + CUM_AMTS[37] + CUM_AMTS[39]) * AMTRANS_IBUYSELL) - (ICMPRICEDIFF))" ;
            }
            else if (BuySell== "Sell Side")
            {
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[1] + CUM_AMTS[2] + CUM_AMTS[5]) * AMTRANS_IBUYSELL) + (CUM_AMTS[6] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[3] + CUM_AMTS[4] + CUM_AMTS[41]) * AMTRANS_IBUYSELL) +(CUM_AMTS[7] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[42] + CUM_AMTS[45] + CUM_AMTS[5]) * AMTRANS_IBUYSELL) +(CUM_AMTS[46] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[47] + CUM_AMTS[49] + CUM_AMTS[6]) * AMTRANS_IBUYSELL) +(CUM_AMTS[50] *-1)) + ";
                tccashhavingfilter = tccashhavingfilter + "(((CUM_AMTS[11] + CUM_AMTS[18] + CUM_AMTS[22] + CUM_AMTS[24] + CUM_AMTS[26] + CUM_AMTS[28] + CUM_AMTS[30] + CUM_AMTS[32] + CUM_AMTS[34] + CUM_AMTS[36] + CUM_AMTS[38] + CUM_AMTS[40] + CUM_AMTS[12] + CUM_AMTS[19] + CUM_AMTS[23] + CUM_AMTS[25] + CUM_AMTS[27] + CUM_AMTS[29] + CUM_AMTS[31] + CUM_AMTS[33] + CUM_AMTS[35] + CUM_AMTS[37] + CUM_AMTS[39] + CUM_AMTS[16]) * AMTRANS_IBUYSELL))";
                tcFohavingfilter = tcFohavingfilter + "((((CUM_AMTS[1] + CUM_AMTS[2] + CUM_AMTS[41] + CUM_AMTS[49] ) * AMTRANS_IBUYSELL) +(CUM_AMTS[6] *-1)) - (ICMPRICEDIFF)) + ";
                tcFohavingfilter = tcFohavingfilter + "(((CUM_AMTS[3] + CUM_AMTS[4] + CUM_AMTS[62]) * AMTRANS_IBUYSELL) +(CUM_AMTS[7] *-1)) + ";
                tcFohavingfilter = tcFohavingfilter + "((((CUM_AMTS[42] + CUM_AMTS[5] ) * AMTRANS_IBUYSELL) + (CUM_AMTS[46] *-1)) - (ICMPRICEDIFF)) + ";
                tcFohavingfilter = tcFohavingfilter + "(((CUM_AMTS[47] + CUM_AMTS[49] + CUM_AMTS[6]) * AMTRANS_IBUYSELL) +(CUM_AMTS[50] *-1)) + ";
                tcFohavingfilter = tcFohavingfilter + "((((CUM_AMTS[11] + CUM_AMTS[18] + CUM_AMTS[22] + CUM_AMTS[24] + CUM_AMTS[26] + CUM_AMTS[28] + CUM_AMTS[30] + CUM_AMTS[32] + CUM_AMTS[34] + CUM_AMTS[36] + CUM_AMTS[40] + CUM_AMTS[12] + CUM_AMTS[19] + CUM_AMTS[23] + CUM_AMTS[25] + CUM_AMTS[27] + CUM_AMTS[29] + CUM_AMTS[31] + CUM_AMTS[33] + CUM_AMTS[35] + CUM_AMTS[37] + CUM_AMTS[39]) * AMTRANS_IBUYSELL) - (ICMPRICEDIFF))";
            }
        }

        /// <summary>
        /// Builds a text printout of notional profit and loss for one client, script or family and
        /// returns it zipped. ClientWise and ScriptWise use angle 102 or 5 when OperatorCriteria
        /// equals CompanyShortName, and 101 or 4 otherwise. FamilyWise uses angle 3 with ClientCode
        /// as the client filter. For ScriptWise, ClientCode holds the scrip code.
        /// </summary>
        public clsZipFile getNotionalProfitLossDosFile(string ClientCode, Model.NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
        {
            List<NotionalProfitLossDerEntity> vActAc = new List<NotionalProfitLossDerEntity>();
            DataTable dt = new DataTable();
            int angleSelection = 0;
            DosReports.QweryData.ClientWiseDetails.NotionalProfitLoss.NotionalProfitLossDosPrint.Ledger print;

            // Any other form type skips the query, so dt stays an empty table and no print body is
            // written, but the zip step still runs on tcOutputfile.
            if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ClientWise || objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ScriptWise)
            {
                string tcClientfilter = string.Empty;
                string tcScripfilter = string.Empty;
                if (objNotionalPrfLossFilterCriteria.OperatorCriteria == CurrUserObj.CompanyShortName)
                    angleSelection = objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ClientWise ? 102 : 5;
                else
                    angleSelection = objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ClientWise ? 101 : 4;

                // The single ClientCode argument feeds either the client filter or the scrip
                // filter, never both.
                if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ClientWise)
                    tcClientfilter = ClientCode;
                else if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ScriptWise)
                    tcScripfilter = ClientCode;

                string tcCashhavingfilter = string.Empty;
                string tcFohavingfilter = string.Empty;
                // BuySellFilter always runs inside this block; a BuySell other than "Buy Side" or
                // "Sell Side" leaves both having filters empty.
                if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ClientWise || objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ScriptWise)
                    BuySellFilter(objNotionalPrfLossFilterCriteria.BuySell, out tcCashhavingfilter, out tcFohavingfilter);

                // Unlike getNotionalProfitLoss, this path writes no history entry.
                dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getNotionalProfitLoss(angleSelection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, "", "", objNotionalPrfLossFilterCriteria.CashString, objNotionalPrfLossFilterCriteria.FoString, objNotionalPrfLossFilterCriteria.tlIncludebf, objNotionalPrfLossFilterCriteria.tlOptionsatprevclose);
            }
            else if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.FamilyWise)
            {
                angleSelection = 3;
                dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getNotionalProfitLoss(angleSelection, ClientCode, "", "", "", "", "", objNotionalPrfLossFilterCriteria.CashString, objNotionalPrfLossFilterCriteria.FoString, objNotionalPrfLossFilterCriteria.tlIncludebf, objNotionalPrfLossFilterCriteria.tlOptionsatprevclose);
            }

            // An empty dt gives an empty list, which the printer receives as it is.
            vActAc = FillNotionalPrtLoss(dt);

            // The printer's fields are set one by one, and all must be set before
            // PrintBodyByClient or PrintBodyByScrip writes the file.
            print = new DosReports.QweryData.ClientWiseDetails.NotionalProfitLoss.NotionalProfitLossDosPrint.Ledger(CurrUserObj);
            // Output goes to FileName with ".txt" appended; the copy count comes from the
            // criteria, and the firm name and financial year come from the current user.
            print.tcOutputfile = objNotionalPrfLossFilterCriteria.FileName + ".txt";
            print.tnTotcopies = objNotionalPrfLossFilterCriteria.NoOfCopies;
            print.gcFinancialyear = CurrUserObj.FinancialYear;
            print.gcFirmname = CurrUserObj.CompanyName;

            // Only the exact text "Create DOS Document" is passed through; every other ReportType
            // is sent as "PRINTER".
            if (objNotionalPrfLossFilterCriteria.ReportType == "Create DOS Document")
                print.tcReportselect = objNotionalPrfLossFilterCriteria.ReportType;
            else
                print.tcReportselect = "PRINTER";

            // ClientWise and FamilyWise both use PrintBodyByClient and ScriptWise uses
            // PrintBodyByScrip, each with ClientCode as the selected code.
            if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ClientWise || objNotionalPrfLossFilterCriteria.FormType == FormTypeName.FamilyWise)
                print.PrintBodyByClient(vActAc, objNotionalPrfLossFilterCriteria, ClientCode);
            else if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.ScriptWise)
                print.PrintBodyByScrip(vActAc, objNotionalPrfLossFilterCriteria, ClientCode);

            // The zip is built from the text file the printer wrote, so the printer must be
            // configured and called before this line.
            return ServerZip.fnZipData(print.tcOutputfile);
        }
        #endregion

        #region GetCollateralStatement
        /// <summary>
        /// Fetches collateral entries for the given client, date, status and exchange filters, and
        /// maps them with FillCollatStat. It writes them through the collateral DOS printer into
        /// FileName.txt and returns that file zipped. Page skip and copy count go to the printer
        /// unchanged.
        /// </summary>
        public clsZipFile getCollateralStatement(int tnAngleselection, string tcClientfilter, string tcStartclientname, string tcEndclientname, DateTime tdStartTransactiondate, DateTime tdEndTransactiondate, string tcStatus, string tcExchangecode, string tcStartclientcode, string tcEndclientcode, string tcFileName, int tnNoOfCopies, int tnPageSkip, string tcReportselect)
        {         
            List<CollatStatementSC> vActAc = new List<CollatStatementSC>();

            DataTable dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getCollateralStatement(tnAngleselection, tcClientfilter, tcStartclientname, tcEndclientname, tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode, tcStartclientcode, tcEndclientcode);
            vActAc = FillCollatStat(dt);

            #region  Dos Printing
            // The output file name and printer settings are filled in before PrintBody, which
            // writes tcOutputfile.
            DosReports.QweryData.ClientWiseDetails.BrokingStatement.DosCollateralStatement.Ledger print = new DosReports.QweryData.ClientWiseDetails.BrokingStatement.DosCollateralStatement.Ledger(CurrUserObj);
            print.tcOutputfile = tcFileName + ".txt";
            print.tnTotcopies = tnNoOfCopies;
            print.gcFinancialyear = CurrUserObj.FinancialYear;

            print.gcFirmname = CurrUserObj.CompanyName;
            print.tnPageskip = tnPageSkip;

            // Same rule as the profit-and-loss printout: only "Create DOS Document" is passed
            // through, and anything else becomes "PRINTER".
            if (tcReportselect == "Create DOS Document")
            {
                print.tcReportselect = tcReportselect;
            }
            else
            {
                print.tcReportselect = "PRINTER";
            }

            print.PrintBody(vActAc, tcClientfilter, tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
            #endregion

            return ServerZip.fnZipData(print.tcOutputfile);
        }
        /// <summary>
        /// Maps collateral rows to CollatStatementSC. The date columns DCOLCOLLECTDATE,
        /// DCOLINSTDATE and DCOLEXPDATE are read without a Contains check, so a table missing any
        /// of them throws when its row is mapped. Other missing columns give "" or 0. EXCHCODE and
        /// BOOKTYPE read CEXCHCODE and CBOOKTYPE.
        /// </summary>
        public List<CollatStatementSC> FillCollatStat(DataTable dt)
        {
            List<CollatStatementSC> vAny = null;
            if (dt != null)
            {
                vAny = dt.Rows.Cast<DataRow>().Select(dr => new CollatStatementSC
                {
                    CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) : "",
                    CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"], true) : "",
                    CTERMCODE = dt.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"], true) : "",
                    CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(dr["CFAMILY"], true) : "",
                    CSUBCODE = dt.Columns.Contains("CSUBCODE") ? bllBase.String(dr["CSUBCODE"], true) : "",
                    CBRANCHCODE = dt.Columns.Contains("cBranchcode") ? bllBase.StringWithoutTrim(dr["cBranchcode"], true) : "",
                    CSUBFAMILY = dt.Columns.Contains("CSUBFAMILY") ? bllBase.String(dr["CSUBFAMILY"], true) : "",
                    CDEALERCODE = dt.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"], true) : "",
                    CTEAMLEADER = dt.Columns.Contains("CTEAMLEADER") ? bllBase.String(dr["CTEAMLEADER"], true) : "",
                    CINTRODUCERCODE = dt.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(dr["CINTRODUCERCODE"], true) : "",
                    CRELATIONSHIPCODE = dt.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"], true) : "",
                    EXCHCODE = dt.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"], true) : "",
                    BOOKTYPE = dt.Columns.Contains("CBOOKTYPE") ? bllBase.String(dr["CBOOKTYPE"], true) : "",
                    COLRECDATE = bllBase.DateTime(dr["DCOLCOLLECTDATE"]),
                    INSTRUMENTTYPE = dt.Columns.Contains("CINSTRUMENTTYPE") ? bllBase.String(dr["CINSTRUMENTTYPE"], true) : "",
                    INSTNUMBER = dt.Columns.Contains("CINSTNUMBER") ? bllBase.String(dr["CINSTNUMBER"], true) : "",
                    INSTDATE = bllBase.DateTime(dr["DCOLINSTDATE"]),
                    COLLVALUE = dt.Columns.Contains("NCOLVALUE") ? bllBase.Double(dr["NCOLVALUE"]) : 0,
                    EXPIRYDATE = bllBase.DateTime(dr["DCOLEXPDATE"]),
                    ISSUEBANK = dt.Columns.Contains("CCOLISSUEBANKNAME") ? bllBase.String(dr["CCOLISSUEBANKNAME"], true) : "",
                    ESTVALUE = dt.Columns.Contains("nESTVALUE") ? bllBase.Double(dr["nESTVALUE"]) : 0
                }).ToList();
            }
            // Null for a null table; otherwise one entry per row.
            return vAny;
        }

        /// <summary>
        /// Getting Collateral Statement
        /// </summary>
        public DataTable getCollStatforRpt (int tnAngleselection, string tcClientfilter, string tcStartclientname, string tcEndclientname, DateTime tdStartTransactiondate, DateTime tdEndTransactiondate, string tcStatus, string tcExchangecode, string tcStartclientcode, string tcEndclientcode)
        {
            // The history entry is written before the query, so it is recorded even if the fetch
            // then fails.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(LdConstants.ModuleEquityDer, DALConstants.HISTORYONCOLLATERALREPORTLDEDER, 1929, AngleCostConstants.User, "", "", 0, true, 1);
            DataTable dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getCollateralStatement(tnAngleselection, tcClientfilter, tcStartclientname, tcEndclientname, tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode, tcStartclientcode, tcEndclientcode);
            return dt;
        }

        #endregion

        #region Company Details
        /// <summary>
        /// Lists companies for an angle and sub-string and compresses them as getClientlisttable
        /// rows. OOWNCODE, ICLTNUMBR, SEGMENT and LASTUPDATED are read directly and must exist.
        /// LASTUPDATED is stored in DEALERCODE as a two-digit day, two-digit month and four-digit
        /// year, and an empty value from bllBase.String stays empty. In a .NET custom format the
        /// slash is the current culture's date separator, so some cultures show dots instead.
        /// </summary>
        public clsZipFile getCompanyList(int _Angleselection, string _Substring)
        {
            // Rows keep their query order in the compressed list.
            DataTable dtcompany = new DAL.dalNotionalProfitLossDer(CurrUserObj).getCompanylisttable(_Angleselection, _Substring);
            return Compressor.Execute(dtcompany.Rows.Cast<DataRow>().Select(dr => new getClientlisttable()
            {
                OOWNCODE = bllBase.StringWithoutTrim(dr["OOWNCODE"], true),
                FIBSACCT = bllBase.String(dr["ICLTNUMBR"], true),
                CSEGMENT = bllBase.String(dr["SEGMENT"], true),
                DEALERCODE = bllBase.String(dr["LASTUPDATED"], true) == "" ? "" : Convert.ToDateTime(dr["LASTUPDATED"]).ToString("dd/MM/yyyy"),
            }).ToList());
        }
        #endregion

        #region ScripMasterDownload
        /// <summary>
        /// Fetches the scrip master as a DataSet and maps only its first table through
        /// FillAccounts, whose fields pick up whichever of their columns that table has; a DataSet
        /// with no tables makes Tables[0] throw.
        /// </summary>
        public clsZipFile getScripMaster(string tcMainString, string tcClientorScrip)
        {
            DataSet dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getScripMaster(tcMainString, tcClientorScrip);
            return Compressor.Execute(FillAccounts(dt.Tables[0]));
        }
        #endregion
    }
}
