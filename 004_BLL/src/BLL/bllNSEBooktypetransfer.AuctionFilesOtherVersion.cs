/*
 * Builds the payloads for several file-transfer and import operations. Each one calls the DAL,
 * maps the returned DataTable rows into model lists through the Fill methods, and packs the
 * result. The transfer methods serialise each list with Compressor.ExeByte, place the byte arrays
 * into ordered slots with Compressor.AddCollection, and return the clsZipFile that
 * Compressor.Execute builds from those slots. Files named by the DAL are zipped with
 * Compressor.createZip, so each DAL call must run before its zip step. The Fill methods read
 * columns by name and must track the DAL's result shapes.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using DAL;
using Model;
using System.Net.Http;
using System.IO;

#endregion

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
       
    {
        /// <summary>
        /// Returns auction records, trade records and the generated file zipped together. opdate is
        /// set to the settlement end date where one applies.
        /// </summary>
        public Model.clsZipFile NseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, string tcReportfile,
            DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, double tnPenaltyamount,
            int tnCsvfile, int tnFtpfileselection, double tnSttcharges, out string tcFileName, out DateTime opdate, int tnAddDollar, string tcFobgfile, int tnCommonfileformat)
        {
            // Holds an empty object until createZip replaces it with the archive of the file the
            // DAL generated.
            Model.clsZipFile loZipFile = new Model.clsZipFile();

            System.Data.DataSet loDs = new System.Data.DataSet();
            // The DAL generates the transfer file, reports its name through tcFileName, and
            // returns a DataSet whose tables are picked out by name below. The numeric flags are
            // not read in this method; they are only passed on.
            loDs = new DAL.dalNSEBooktypetransfer(this.CurrUserObj).NseAuctionFileTransfer(tcExchangecode, tcBooktypecode, tnSettlement,
                tcAuctionfile, tcReportfile, tdTransactiondate, tcBooktype, tcExchangeOperation, tnCreditcloseout, tnPenaltyamount, tnCsvfile, tnFtpfileselection, tnSttcharges, out tcFileName, tnAddDollar, tcFobgfile, tnCommonfileformat);

            // DataSet.Tables[name] returns null when the DAL's set has no table of that name, and
            // FillNseAuction would then throw NullReferenceException when it reads Rows. Both
            // lists are built here, before the zip step, so a mapping error ends the call before
            // any archive is made.
            var ListNSCAuctionFileSC = FillNseAuction(loDs.Tables["NseAuctionTable"]);
            var ListTradeFileSC = FillTradeFile(loDs.Tables["TradeFileTable"]);

            // The zip wraps the single file whose name the DAL returned through tcFileName, so the
            // DAL call must come first.
            loZipFile = Compressor.createZip(bllBase.getFileName(), new string[] { tcFileName });
            // Replaced by the AddCollection result further down. Only that returned list is passed
            // to Execute.
            List<Model.ListContainer> lstBytes = new List<Model.ListContainer> { };
            opdate = tdTransactiondate;
            // opdate defaults to the transaction date. For book types other than the two
            // settlement types, it is replaced by the settlement's end date.
            if (tcBooktypecode != "Sett" && tcBooktypecode != "SettType2")
            {
                // BookType2 pairs with SettType2, and every other book type looks up the plain
                // "Sett" master.
                string lsSettType = tcBooktypecode == "BookType2" ? "SettType2" : "Sett";
                // Looks up the settlement master for this exchange and settlement number, passing
                // today's date rather than tdTransactiondate. Only the first row's srm_enddate is
                // used if several rows come back. For example, book type code BookType2 with
                // settlement 12 reads the SettType2 master for settlement 12, and opdate becomes
                // that row's end date.
                DataTable dtSett = new DAL.dalLDClassLibrary(this.CurrUserObj).getSettlementmaster(0, 5, tcExchangecode,
                    lsSettType, tnSettlement, DateTime.Today, true);
                // If no settlement master row is found, opdate keeps the transaction date instead
                // of failing.
                if (dtSett.Rows.Count > 0) opdate = bllBase.DateTime(dtSett.Rows[0]["srm_enddate"]);
            }
            // The slot order is auction list, trade list, then zip. The receiving side must unpack
            // the slots in this same order.
            lstBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(ListNSCAuctionFileSC), (Compressor.ExeByte(ListTradeFileSC)), loZipFile.ZipStream });
            // The method returns what Compressor.Execute builds from the three slots. tcFileName,
            // already set by the DAL, and opdate go back to the caller as out parameters alongside
            // it.
            return Compressor.Execute<List<Model.ListContainer>>(lstBytes, true, false);
        }

        /// <summary>
        /// Maps the DAL trade table row by row. Every named column must exist, or the row indexer
        /// throws ArgumentException. An empty table gives an empty list.
        /// </summary>
        public List<Model.TradeFileSC> FillTradeFile(System.Data.DataTable vDataTable)
        {
            // Starts empty and is replaced by the query result, so an empty table yields an empty
            // list, never null.
            List<Model.TradeFileSC> TradeFileSCList = new List<Model.TradeFileSC>();

            // ToList runs the query at once, so every row is converted inside this method, and an
            // exception in any row discards the rows already mapped. A null vDataTable throws
            // NullReferenceException when Rows is read.
            TradeFileSCList = (from DataRow row in vDataTable.Rows
                               select new Model.TradeFileSC
                               {
                                   // RecordNo, Settlementno, Quantity and Rate go through
                                   // lib.bllBase.Number. Every other field is kept as text from
                                   // lib.bllBase.String, including ProcessDate and AsofDate, which
                                   // are not parsed as dates.
                                   RecordNo = lib.bllBase.Number(row["RecordNo"]),
                                   Particular = lib.bllBase.String(row["Particular"]),
                                   ProcessDate = lib.bllBase.String(row["ProcessDate"]),
                                   AsofDate = lib.bllBase.String(row["AsofDate"]),
                                   MarketType = lib.bllBase.String(row["MarketType"]),
                                   SettlementType = lib.bllBase.String(row["SettlementType"]),
                                   Settlementno = lib.bllBase.Number(row["Settlementno"]),
                                   Client = lib.bllBase.String(row["Client"]),
                                   Sec_Name_NSDL_CDSL = lib.bllBase.String(row["Sec_Name_NSDL_CDSL"]),
                                   Sec_Code_NSDL_CDSL = lib.bllBase.String(row["Sec_Code_NSDL_CDSL"]),
                                   Quantity = lib.bllBase.Number(row["Quantity"]),
                                   Rate = lib.bllBase.Number(row["Rate"]),
                                   Userid = lib.bllBase.String(row["Userid"]),
                                   Action_Flag = lib.bllBase.String(row["Action_Flag"]),
                                   Isin = lib.bllBase.String(row["Isin"]),
                                   phyas55 = lib.bllBase.String(row["phyas55"]),
                                   Remarks = lib.bllBase.String(row["Remarks"]),
                                   ManualBroker = lib.bllBase.String(row["ManualBroker"]),
                                   OrgInstruNo = lib.bllBase.String(row["OrgInstruNo"])
                               }).ToList();

            return TradeFileSCList;

        }


        /// <summary>
        /// Maps the DAL auction table. The three date columns are parsed from their string form,
        /// and all other fields stay as strings except TradeQuantity and Comtype.
        /// </summary>
        public List<Model.NSCAuctionFileSC> FillNseAuction(System.Data.DataTable vDataTable)
        {

            // The date columns are first turned into text by lib.bllBase.String and only then
            // handed to bllBase.Date, so parsing always works from the text form, whatever the
            // column's own type. ToList maps every row at once, and a null table throws when Rows
            // is read.
            var NseAuctionFileSCList = (from DataRow row in vDataTable.Rows
                                        select new NSCAuctionFileSC
                                        {
                                            TransactionDate = bllBase.Date(lib.bllBase.String(row["TransactionDate"]), false),
                                            SettlementPeriod = lib.bllBase.String(row["SettlementPeriod"]),
                                            ClientCodeSEBI = lib.bllBase.String(row["ClientCodeSEBI"]),
                                            ClientType = lib.bllBase.String(row["ClientType"]),
                                            ProprietaryClientCode = lib.bllBase.String(row["ProprietaryClientCode"]),
                                            TradeDate = bllBase.Date(lib.bllBase.String(row["TradeDate"]), false),
                                            ExchangeTradeNumber = lib.bllBase.String(row["ExchangeTradeNumber"]),
                                            ScripName = lib.bllBase.String(row["ScripName"]),
                                            ImporterExport = lib.bllBase.String(row["ImporterExport"]),
                                            ISIN = lib.bllBase.String(row["ISIN"]),
                                            TradeQuantity = lib.bllBase.Number(row["TradeQuantity"]),
                                            TransactionCategory = lib.bllBase.String(row["TransactionCategory"]),
                                            ForAccount = lib.bllBase.String(row["ForAccount"]),
                                            PostType = lib.bllBase.String(row["PostType"]),
                                            PutcallFlag = lib.bllBase.String(row["PutcallFlag"]),
                                            Strikeprice = lib.bllBase.String(row["Strikeprice"]),
                                            ExpireDate = bllBase.Date(lib.bllBase.String(row["ExpireDate"]), false),
                                            MarketorOffmarket = lib.bllBase.String(row["MarketorOffmarket"]),
                                            StampDuty = lib.bllBase.String(row["StampDuty"]),
                                            SttRemarks = lib.bllBase.String(row["SttRemarks"]),
                                            DematAccount = lib.bllBase.String(row["DematAccount"]),
                                            ManualBroker = lib.bllBase.String(row["ManualBroker"]),
                                            Userid = lib.bllBase.String(row["Userid"]),
                                            City = lib.bllBase.String(row["City"]),
                                            Comtype = lib.bllBase.Number(row["Comtype"]),
                                            Openbuyqty = lib.bllBase.String(row["Openbuyqty"]),
                                            Opensellqty = lib.bllBase.String(row["Opensellqty"]),
                                            Openposn = lib.bllBase.String(row["Openposn"]),
                                            Rate = lib.bllBase.String(row["Rate"]),
                                            CMPanNo = lib.bllBase.String(row["CMPanNo"]),
                                            CMCode = lib.bllBase.String(row["CMCode"]),
                                            SchemeType = lib.bllBase.String(row["SchemeType"])
                                        }).ToList();
            return NseAuctionFileSCList;
        }

        /// <summary>
        /// For ITRAIS, tcBooktypecode and tcBooktype carry a date string and a file name in the
        /// download folder, rather than book codes.
        /// </summary>
        public Model.clsZipFile BseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile,
            DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, int tnSelfAuction, int tnAutobreakup,
            int tnChargeServicetax, int tnAspermarkup, int tnAddDollar, out DateTime opdate, out string tcFileName)
        {
            // Receives the DAL result in whichever branch runs, and is then handed to the matching
            // Fill method.
            DataTable dtAuction = new DataTable();
            // C# requires both out parameters to be set on every return path, so they get values
            // here first. The else branch overwrites tcFileName through its DAL call and sets
            // opdate from tdTransactiondate, so only the ITRAIS branch returns these starting
            // values.
            tcFileName = string.Empty;
            opdate = DateTime.MinValue;
            List<Model.ListContainer> lstBytes = new List<Model.ListContainer>();
            Model.clsZipFile loZipData = new Model.clsZipFile();
            List<Model.BSCAuctionFileSC> BseFileSCList = new List<Model.BSCAuctionFileSC>();

            // The match is exact and case-sensitive, so "itrais" or a null exchange code goes to
            // the else branch. Both branches return a two-slot list: the mapped records first,
            // then either null or the zip.
            if (tcExchangecode == "ITRAIS")
            {
                string ldContent = string.Empty;
                // The download folder returned here is used twice: to build the content file path,
                // and as the boundary that IsInsideFolder checks against.
                string lcDownloadPath = lib.bllBase.getDownloadPath(string.Empty);
                // This is plain concatenation, with no separator added. If the folder path lacks a
                // trailing separator, C:\dl plus a.txt gives C:\dla.txt, which IsInsideFolder
                // rejects, so nothing is read. A null tcBooktype yields the folder path itself,
                // which File.Exists reports as not a file.
                string lcContentFile = lcDownloadPath + tcBooktype;
                // The file is read only when it exists and resolves inside the download folder.
                // Otherwise ldContent stays empty and the DAL call still runs with empty content.
                if (System.IO.File.Exists(lcContentFile) && IsInsideFolder(lcDownloadPath, lcContentFile))
                    ldContent = System.IO.File.ReadAllText(lcContentFile);
                // For ITRAIS, tcBooktypecode carries the settlement date as ddMMMyyyy with English
                // month names, for example "05Jan2024" gives 5 January 2024. Any other shape
                // throws FormatException before the DAL is called.
                DateTime ldSettdate = DateTime.ParseExact(tcBooktypecode, "ddMMMyyyy", new System.Globalization.CultureInfo("en-us"));

                // The DAL receives the auction file name, the transaction and settlement dates,
                // this.dirPath and the file text. The file text is empty when the file was not
                // read above.
                dtAuction = new DAL.dalNSEBooktypetransfer(this.CurrUserObj)
                    .ItrAis(tcAuctionfile, tdTransactiondate, ldSettdate, this.dirPath, ldContent);

                // Mapping happens before packing, so a column missing from the ITRAIS table throws
                // ArgumentException and no payload is returned.
                BseFileSCList = FillITRAis(dtAuction);
                // The ITRAIS result has no zip slot payload. The second entry is null, opdate
                // stays DateTime.MinValue and tcFileName stays empty, so callers must cope with
                // both.
                lstBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(BseFileSCList), null });
                return Compressor.Execute<List<Model.ListContainer>>(lstBytes, true, false);
            }
            else
            {
                // The DAL call fills tcFileName through out, and the zip step below packs that
                // file, so this call must stay first.
                dtAuction = new DAL.dalNSEBooktypetransfer(this.CurrUserObj).BseAuctionFileTransfer(tcExchangecode, tcBooktypecode, tnSettlement,
                    tcAuctionfile, tdTransactiondate, tcBooktype, tcExchangeOperation, tnCreditcloseout, tnSelfAuction, tnAutobreakup, tnChargeServicetax, tnAspermarkup, tnAddDollar, out tcFileName);

                BseFileSCList = FillBseAuction(dtAuction);

                loZipData = Compressor.createZip(bllBase.getFileName(), new string[] { tcFileName });
                // opdate starts here as the transaction date, so this branch never returns
                // DateTime.MinValue.
                opdate = tdTransactiondate;
                // Unlike the NSE path, only "Sett" is excluded here, and the lookup always uses
                // the "Sett" master.
                if (tcBooktypecode != "Sett")
                {
                    // Reads the Sett master with today's date as the lookup date. A book type code
                    // of SettType2 is not excluded here, so it also triggers this lookup. Only the
                    // first row's srm_enddate is used, and opdate keeps the transaction date when
                    // no row comes back.
                    DataTable dtSett = new DAL.dalLDClassLibrary(this.CurrUserObj).getSettlementmaster(0, 5, tcExchangecode,
                        "Sett", tnSettlement, DateTime.Today, true);
                    if (dtSett.Rows.Count > 0) opdate = bllBase.DateTime(dtSett.Rows[0]["srm_enddate"]);
                }

                // The BSE result has two slots, the auction list then the zip, one fewer than the
                // NSE result.
                lstBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(BseFileSCList), loZipData.ZipStream });
                return Compressor.Execute<List<Model.ListContainer>>(lstBytes, true, false);
            }
        }

        /// <summary>
        /// Returns true only when tcFilePath, once both paths are made absolute, lies below
        /// tcFolder. For example, with folder C:\dl, the file C:\dl\sub\a.txt passes, while
        /// C:\dl\..\a.txt resolves to C:\a.txt and fails. C:\dl itself also fails: the base gains a
        /// trailing separator, and the shorter path cannot start with it.
        /// </summary>
        private static bool IsInsideFolder(string tcFolder, string tcFilePath)
        {
            try
            {
                // An empty or null folder is taken as the current directory. Both paths are made
                // absolute so that ".." segments are resolved before comparing.
                string lcBase = Path.GetFullPath(string.IsNullOrEmpty(tcFolder) ? "." : tcFolder);
                // The trailing separator stops a sibling folder with the same prefix from
                // matching. For example, base "C:\dl\" rejects "C:\dl2\a.txt", which a bare
                // "C:\dl" prefix would accept.
                if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    lcBase += Path.DirectorySeparatorChar;
                // A relative tcFilePath is resolved against the process's current directory, not
                // against tcFolder.
                string lcFull = Path.GetFullPath(tcFilePath);
                // The comparison ignores case to match Windows path rules.
                return lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any path that GetFullPath cannot resolve is treated as outside the folder rather
                // than raising an error.
                return false;
            }
        }

        /// <summary>
        /// FillITRAis and FillBseAuction map the same column set. Both the ITRAIS table and the BSE
        /// table must carry every one of these columns.
        /// </summary>
        public List<Model.BSCAuctionFileSC> FillITRAis(System.Data.DataTable vDataTable)
        {
            // Starts empty and is replaced by the query result, so an empty table gives an empty
            // list.
            List<Model.BSCAuctionFileSC> BSCAuctionFileSCList = new List<Model.BSCAuctionFileSC>();

            // Recordtype, TradeQty and Commissiontype are numeric. Transactiondate, Tradedate,
            // Expirydate and OriginalTradedate are parsed from their text. Strikeprice, Rate and
            // the open quantities stay as strings. ToList converts every row at once, and a null
            // table throws when Rows is read.
            BSCAuctionFileSCList = (from DataRow row in vDataTable.Rows
                                    select new Model.BSCAuctionFileSC
                                    {
                                        Recordtype = lib.bllBase.Number(row["Recordtype"]),
                                        Transactiondate = bllBase.Date(lib.bllBase.String(row["Transactiondate"]), false),
                                        Settlementperiod = lib.bllBase.String(row["Settlementperiod"]),
                                        Clientcodeallocated = lib.bllBase.String(row["Clientcodeallocated"]),
                                        Clienttypeallocated = lib.bllBase.String(row["Clienttypeallocated"]),
                                        proprietaryclientcode = lib.bllBase.String(row["proprietaryclientcode"]),
                                        Tradedate = bllBase.Date(lib.bllBase.String(row["Tradedate"]), false),
                                        Tradeno = lib.bllBase.String(row["Tradeno"]),
                                        Auctionnumber = lib.bllBase.String(row["Auctionnumber"]),
                                        Scripname = lib.bllBase.String(row["Scripname"]),
                                        ImporterorExport = lib.bllBase.String(row["ImporterorExport"]),
                                        ISINCODE = lib.bllBase.String(row["ISINCODE"]),
                                        TradeQty = lib.bllBase.Number(row["TradeQty"]),
                                        Transactioncategory = lib.bllBase.String(row["Transactioncategory"]),
                                        SlbmForaccountof = lib.bllBase.String(row["SlbmForaccountof"]),
                                        Posttype = lib.bllBase.String(row["Posttype"]),
                                        Putcallflag = lib.bllBase.String(row["Putcallflag"]),
                                        Strikeprice = lib.bllBase.String(row["Strikeprice"]),
                                        Expirydate = bllBase.Date(lib.bllBase.String(row["Expirydate"]), false),
                                        Marketoroffmarket = lib.bllBase.String(row["Marketoroffmarket"]),
                                        Stampduty = lib.bllBase.String(row["Stampduty"]),
                                        SttRemarks = lib.bllBase.String(row["SttRemarks"]),
                                        demataccount = lib.bllBase.String(row["demataccount"]),
                                        Manualbroker = lib.bllBase.String(row["Manualbroker"]),
                                        User = lib.bllBase.String(row["User"]),
                                        Place = lib.bllBase.String(row["Place"]),
                                        Commissiontype = lib.bllBase.Number(row["Commissiontype"]),
                                        openbuyqty = lib.bllBase.String(row["openbuyqty"]),
                                        opensellqty = lib.bllBase.String(row["opensellqty"]),
                                        openposn = lib.bllBase.String(row["openposn"]),
                                        Rate = lib.bllBase.String(row["Rate"]),
                                        Cmpan = lib.bllBase.String(row["Cmpan"]),
                                        Cmcode = lib.bllBase.String(row["Cmcode"]),
                                        Schemetype = lib.bllBase.String(row["Schemetype"]),
                                        Cashcollectedgas = lib.bllBase.String(row["Cashcollectedgas"]),
                                        GradeDiscount = lib.bllBase.String(row["GradeDiscount"]),
                                        branchid = lib.bllBase.String(row["branchid"]),
                                        Contractremarks = lib.bllBase.String(row["Contractremarks"]),
                                        AuctionpricefCW = lib.bllBase.String(row["AuctionpricefCW"]),
                                        ProcessLevel = lib.bllBase.String(row["ProcessLevel"]),
                                        OriginalTradedate = bllBase.Date(lib.bllBase.String(row["OriginalTradedate"]), false)
                                    }).ToList();
            return BSCAuctionFileSCList;
        }

        /// <summary>
        /// Column names here are case-distinct from the NSE mapping. The DataTable indexer ignores
        /// case, but the names must still exist.
        /// </summary>
        public List<Model.BSCAuctionFileSC> FillBseAuction(System.Data.DataTable vDataTable)
        {
            List<Model.BSCAuctionFileSC> BSCAuctionFileSCList = new List<Model.BSCAuctionFileSC>();

            // The column-to-field mapping matches FillITRAis line for line, so a change to one
            // must be copied to the other for both branches to fill BSCAuctionFileSC the same way.
            // An empty table gives an empty list.
            BSCAuctionFileSCList = (from DataRow row in vDataTable.Rows
                                    select new Model.BSCAuctionFileSC
                                    {
                                        Recordtype = lib.bllBase.Number(row["Recordtype"]),
                                        Transactiondate = bllBase.Date(lib.bllBase.String(row["Transactiondate"]), false),
                                        Settlementperiod = lib.bllBase.String(row["Settlementperiod"]),
                                        Clientcodeallocated = lib.bllBase.String(row["Clientcodeallocated"]),
                                        Clienttypeallocated = lib.bllBase.String(row["Clienttypeallocated"]),
                                        proprietaryclientcode = lib.bllBase.String(row["proprietaryclientcode"]),
                                        Tradedate = bllBase.Date(lib.bllBase.String(row["Tradedate"]), false),
                                        Tradeno = lib.bllBase.String(row["Tradeno"]),
                                        Auctionnumber = lib.bllBase.String(row["Auctionnumber"]),
                                        Scripname = lib.bllBase.String(row["Scripname"]),
                                        ImporterorExport = lib.bllBase.String(row["ImporterorExport"]),
                                        ISINCODE = lib.bllBase.String(row["ISINCODE"]),
                                        TradeQty = lib.bllBase.Number(row["TradeQty"]),
                                        Transactioncategory = lib.bllBase.String(row["Transactioncategory"]),
                                        SlbmForaccountof = lib.bllBase.String(row["SlbmForaccountof"]),
                                        Posttype = lib.bllBase.String(row["Posttype"]),
                                        Putcallflag = lib.bllBase.String(row["Putcallflag"]),
                                        Strikeprice = lib.bllBase.String(row["Strikeprice"]),
                                        Expirydate = bllBase.Date(lib.bllBase.String(row["Expirydate"]), false),
                                        Marketoroffmarket = lib.bllBase.String(row["Marketoroffmarket"]),
                                        Stampduty = lib.bllBase.String(row["Stampduty"]),
                                        SttRemarks = lib.bllBase.String(row["SttRemarks"]),
                                        demataccount = lib.bllBase.String(row["demataccount"]),
                                        Manualbroker = lib.bllBase.String(row["Manualbroker"]),
                                        User = lib.bllBase.String(row["User"]),
                                        Place = lib.bllBase.String(row["Place"]),
                                        Commissiontype = lib.bllBase.Number(row["Commissiontype"]),
                                        openbuyqty = lib.bllBase.String(row["openbuyqty"]),
                                        opensellqty = lib.bllBase.String(row["opensellqty"]),
                                        openposn = lib.bllBase.String(row["openposn"]),
                                        Rate = lib.bllBase.String(row["Rate"]),
                                        Cmpan = lib.bllBase.String(row["Cmpan"]),
                                        Cmcode = lib.bllBase.String(row["Cmcode"]),
                                        Schemetype = lib.bllBase.String(row["Schemetype"]),
                                        Cashcollectedgas = lib.bllBase.String(row["Cashcollectedgas"]),
                                        GradeDiscount = lib.bllBase.String(row["GradeDiscount"]),
                                        branchid = lib.bllBase.String(row["branchid"]),
                                        Contractremarks = lib.bllBase.String(row["Contractremarks"]),
                                        AuctionpricefCW = lib.bllBase.String(row["AuctionpricefCW"]),
                                        ProcessLevel = lib.bllBase.String(row["ProcessLevel"]),
                                        OriginalTradedate = bllBase.Date(lib.bllBase.String(row["OriginalTradedate"]), false)
                                    }).ToList();
            return BSCAuctionFileSCList;
        }

        /// <summary>
        /// Returns a compressed list for QCREA and QRECO, a list plus an optional zip for other
        /// options with rows, or null for other options with no rows.
        /// </summary>
        public Model.clsZipFile BseNseScripcreation(string tcBseFileName, string tcNseFilename,
            string OptionName, DateTime dtTransDate, string tcBseNsecombinefile, int tnIgnoreInactive, string FileNamefreepoa, int tnUpdateLot)
        {
            // Replaced by the DAL result, which may be null. The finally block disposes whatever
            // dt holds at the end.
            DataTable dt = new DataTable();
            List<Model.Bsensescripimp> BsenseScripFileSCList = new List<Model.Bsensescripimp>();
            // The DAL fills this through ref with the '|'-separated output paths read further
            // down. If it stays empty, splitting gives a single part, so reading part 1 in the
            // other-option branch throws IndexOutOfRangeException.
            string loDesFilePath = string.Empty;
            List<Model.ListContainer> lstBytes = null;
            
            try
            {

                // The DAL returns the rows and also reports its generated file paths through
                // loDesFilePath. OptionName selects what the DAL produces and which Fill method
                // maps it.
                dt = new DAL.dalNSEBooktypetransfer(this.CurrUserObj)
                    .BseNseScripcreation(tcBseFileName, tcNseFilename, OptionName, dtTransDate, tcBseNsecombinefile, this.dirPath,ref loDesFilePath, tnIgnoreInactive, FileNamefreepoa, tnUpdateLot);

                // A null table is treated like an empty one. The null check keeps Rows from being
                // read on a null reference.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // QCREA and QRECO rows are mapped here but not packed. They fall through to
                    // the final return, which compresses the list itself rather than a slot list,
                    // so their result shape differs from the other options.
                    if (OptionName == "QCREA") BsenseScripFileSCList = FillQrreponsefile(dt);
                    else if (OptionName == "QRECO") BsenseScripFileSCList = FillFreepoareco(dt);
                    else
                    {
                        // Every option other than QCREA and QRECO is mapped with FillScripfile. It
                        // returns inside this block with two slots: the record list, then the zip
                        // or null.
                        BsenseScripFileSCList = FillScripfile(dt);
                        List<string> lstFiles = new List<string>();

                        // loDesFilePath is a '|'-separated list filled by the DAL. Index 1 being
                        // non-blank selects the branch that also looks at index 3. The string must
                        // contain at least two '|' parts, and four in this branch, or
                        // Split(...)[n] throws IndexOutOfRangeException.
                        if (!string.IsNullOrWhiteSpace(loDesFilePath.Split('|')[1]))
                        {
                            // With loDesFilePath set to x|C:\out\a.txt|y|C:\out\b.txt, part 1 is
                            // C:\out\a.txt and part 3 is C:\out\b.txt, and parts 0 and 2 are not
                            // read. The string is split again at each use, so every read sees the
                            // same value.
                            if (File.Exists(loDesFilePath.Split('|')[1]))
                                lstFiles.Add(loDesFilePath.Split('|')[1]);

                            // This is the second output file. It is only considered when the first
                            // path is non-blank, and missing files are skipped silently rather
                            // than failing.
                            if (File.Exists(loDesFilePath.Split('|')[3]))
                                lstFiles.Add(loDesFilePath.Split('|')[3]);

                            byte[] zipStream = null;
                            // When neither file exists, zipStream stays null and the record list
                            // is still returned with an empty zip slot.
                            if (lstFiles != null && lstFiles.Count > 0)
                            {
                                // Every file that exists goes into one archive, in the order part
                                // 1 then part 3.
                                Model.clsZipFile loZipData = Compressor.createZip(bllBase.getFileName(), lstFiles.ToArray());
                                zipStream = loZipData.ZipStream;
                            }

                            lstBytes = new List<Model.ListContainer>();
                            lstBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(BsenseScripFileSCList), zipStream });
                            return Compressor.Execute<List<Model.ListContainer>>(lstBytes, true, false);
                        }
                        else
                        {
                            // In this branch index 1 is blank, so File.Exists is false and the zip
                            // slot ends up null.
                            if (File.Exists(loDesFilePath.Split('|')[1]))
                                lstFiles.Add(loDesFilePath.Split('|')[1]);

                            byte[] zipStream = null;
                            if (lstFiles != null && lstFiles.Count > 0)
                            {
                                Model.clsZipFile loZipData = Compressor.createZip(bllBase.getFileName(), lstFiles.ToArray());
                                zipStream = loZipData.ZipStream;
                            }

                            lstBytes = new List<Model.ListContainer>();
                            lstBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(BsenseScripFileSCList), zipStream });
                            return Compressor.Execute<List<Model.ListContainer>>(lstBytes, true, false);
                        }
                    }
                } 
                // The flow reaches this point either with no rows, where QCREA and QRECO return an
                // empty compressed list, or with rows for QCREA or QRECO, where the filled list is
                // returned. Any other option with no rows returns null.
                if (OptionName == "QCREA" || OptionName == "QRECO") return Compressor.Execute<List<Model.Bsensescripimp>>(BsenseScripFileSCList, true, false);
                else return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block runs after the return value has been built by
                // Compressor.Execute. Disposing the table and lists here therefore does not affect
                // the returned zip.
                DisposeDataTable(ref dt);
                DisposeGenericList(ref BsenseScripFileSCList);
                // lstBytes is still null on the QCREA, QRECO and no-row paths, because only the
                // other-option branch assigns it, so DisposeGenericList receives null there.
                DisposeGenericList(ref lstBytes);
            }
        }

        /// <summary>
        /// QCREA rows carry only Filename, Secname and Lotsize, so the other fields of each record
        /// are left at their defaults.
        /// </summary>
        public List<Model.Bsensescripimp> FillQrreponsefile(System.Data.DataTable vDataTable)
        {
            // Starts empty and is replaced by the query. BseNseScripcreation only calls this when
            // the table has at least one row.
            List<Model.Bsensescripimp> OpenPosQrepo = new List<Model.Bsensescripimp>();

            // Filename and Secname are read as text and Lotsize through Number. Any other column
            // in the table is ignored.
            OpenPosQrepo = (from DataRow row in vDataTable.Rows
                            select new Model.Bsensescripimp
                            {
                                Filename = lib.bllBase.String(row["Filename"]),
                                Secname = lib.bllBase.String(row["Secname"]),
                                Lotsize = lib.bllBase.Number(row["Lotsize"]),
                            }).ToList();

            return OpenPosQrepo;
        }

        /// <summary>
        /// QRECO rows carry a single OutputLine text field per row.
        /// </summary>
        public List<Model.Bsensescripimp> FillFreepoareco(System.Data.DataTable vDataTable)
        {
            List<Model.Bsensescripimp> OpenPosQrepo = new List<Model.Bsensescripimp>();

            // Each row yields one record that holds only OutputLine. The record count equals the
            // row count, and row order is kept.
            OpenPosQrepo = (from DataRow row in vDataTable.Rows
                            select new Model.Bsensescripimp
                            {
                                OutputLine = lib.bllBase.String(row["OutputLine"]),
                            }).ToList();


            return OpenPosQrepo;
        }

        /// <summary>
        /// This is the default scrip mapping used for every option other than QCREA and QRECO.
        /// </summary>
        public List<Model.Bsensescripimp> FillScripfile(System.Data.DataTable vDataTable)
        {
            List<Model.Bsensescripimp> BsenseScripFileSCList = new List<Model.Bsensescripimp>();
            // ToList maps every row at once. Scripcode, Facevalue, Temp_scripcode, Lotsize and
            // Lotunit go through Number, Businessdate is parsed from text, and the rest stay text.
            // The scripcode column is read in lower case, which the case-insensitive column lookup
            // accepts.
            BsenseScripFileSCList = (from DataRow row in vDataTable.Rows
                                     select new Model.Bsensescripimp
                                     {
                                         // Scripname prefers the abc column. If the table has no
                                         // abc column, or abc reads as an empty string, the
                                         // Scripname column is used. For example, abc "" with
                                         // Scripname "X" gives "X", and abc "Y" gives "Y". The
                                         // Contains test runs first, so a table without abc is
                                         // never indexed by that name.
                                         Rectype = lib.bllBase.String(row["Rectype"]),
                                         Scripcode = lib.bllBase.Number(row["scripcode"]),
                                         Scripname = !vDataTable.Columns.Contains("abc") || lib.bllBase.String(row["abc"]) == "" ? bllBase.String(row["Scripname"]) : bllBase.String(row["abc"]),
                                         Isincode = lib.bllBase.String(row["Isincode"]),
                                         Facevalue = lib.bllBase.Number(row["Facevalue"]),
                                         Issuedcapital = lib.bllBase.String(row["Issuedcapital"]),
                                         Securityterms = lib.bllBase.String(row["Securityterms"]),
                                         Businessdate = bllBase.Date(bllBase.String(row["Businessdate"]), false),
                                         Action = lib.bllBase.String(row["Action"]),
                                         Activeflag = lib.bllBase.String(row["Activeflag"]),
                                         Securityflag = lib.bllBase.String(row["Securityflag"]),
                                         Nsesymbol = lib.bllBase.String(row["Nsesymbol"]),
                                         Temp_secname = lib.bllBase.String(row["Temp_secname"]),
                                         Temp_scripcode = lib.bllBase.Number(row["Temp_scripcode"]),
                                         Temp_isin = lib.bllBase.String(row["Temp_isin"]),
                                         Lotsize = lib.bllBase.Number(row["Lotsize"]),
                                         Lotunit = lib.bllBase.Number(row["Lotunit"]),
                                         Valuationsec = lib.bllBase.String(row["Valuationsec"]),
                                         F1 = lib.bllBase.String(row["F1"]),
                                         F2 = lib.bllBase.String(row["F2"]),
                                         F3 = lib.bllBase.String(row["F3"]),
                                         F4 = lib.bllBase.String(row["F4"]),
                                     }).ToList();

            return BsenseScripFileSCList;
        }

        /// <summary>
        /// tcOption selects the DAL routine. tcFileType only matters for FreeFundReport and
        /// CollectionOfMargins.
        /// </summary>
        public string AddLicenseAct(string lcFileName, string tcOption, out Model.clsZipFile loZipData, string tcFileType = "")
        {
            // Holds the DAL's output text, which is returned on every path that does not throw.
            string lsOutput = string.Empty;
            DataTable dt = new DataTable();
            // Assigned before any branch, so callers always receive a non-null object even when
            // only text is produced. Only the FreeFundReport and CollectionOfMargins branch
            // replaces it with packed records.
            loZipData = new Model.clsZipFile();
            List<Model.CCLookUp> lstCCLookUp = new List<Model.CCLookUp>();

            // tcOption.Equals is an instance call, so a null tcOption throws
            // NullReferenceException here before any DAL work. All the option comparisons are
            // exact and case-sensitive.
            if (tcOption.Equals("ExcSebibankbal"))
            {
                // dt is filled through ref but is not mapped on this branch. Only lsOutput is
                // used.
                lsOutput = new DAL.dalNSEBooktypetransfer(this.CurrUserObj).ExcSebibankbal(lcFileName, this.dirPath, tcOption, ref dt);
                string lsErrorMessage = string.Empty;
                // For ExcSebibankbal, an error reported in the DAL output is raised as an
                // exception, and loZipData stays empty.
                if (DAL.ErrorHelper.HasError(lsOutput, out lsErrorMessage)) throw new Exception(lsErrorMessage);
            }
            else if (tcOption == "FreeFundReport" || tcOption == "CollectionOfMargins")
            {
                // Same DAL routine as the ExcSebibankbal branch, with tcFileType also passed. The
                // table it fills must match whichever Fill method is chosen below.
                lsOutput = new DAL.dalNSEBooktypetransfer(this.CurrUserObj).ExcSebibankbal(lcFileName, this.dirPath, tcOption, ref dt, tcFileType);
                List<Model.ListContainer> lstBytes = new List<Model.ListContainer>();
                // When the DAL leaves dt null, loZipData stays the empty object created above and
                // the error check below is skipped, so lsOutput is returned as is.
                if (dt != null)
                {
                    // tcFileType is tested before tcOption. A ClientwiseMarginFile or MTF file
                    // under CollectionOfMargins is therefore mapped by its file type and not by
                    // FillCLientIntrest.
                    if (tcFileType == "ClientwiseMarginFile")
                    {
                        // ClientwiseMarginFile rows use the FillTemplate layout for either option.
                        lstCCLookUp = FillTemplate(dt);
                    }
                    else if (tcFileType == "MTFFundingandPledgeHoldingCumulative")
                    {
                        // The MTF holding file uses FillMTFSplHC, which stores its figures in
                        // PL2101 to PL2106.
                        lstCCLookUp = FillMTFSplHC(dt);
                    }
                    else if (tcOption == "CollectionOfMargins")
                    {
                        // Reached only for CollectionOfMargins with a file type other than the two
                        // above, including the default empty string.
                        lstCCLookUp = FillCLientIntrest(dt);
                    }
                    else
                    {
                        // Reached only for FreeFundReport with any other file type, including the
                        // empty default.
                        lstCCLookUp = FillTemplate1(dt);
                    }

                    // A single slot holds the serialised records, and no file archive is added on
                    // this path.
                    lstBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstCCLookUp) });
                    loZipData = Compressor.Execute<List<Model.ListContainer>>(lstBytes, true, false);
                    string lsErrorMessage = string.Empty;
                    // The error is checked only after loZipData has been assigned. The throw
                    // discards that result, and the caller sees only the exception.
                    if (DAL.ErrorHelper.HasError(lsOutput, out lsErrorMessage)) throw new Exception(lsErrorMessage);
                }
            }
            else
            {
                // Every other option passes straight through. No error check is made here, so the
                // caller must inspect the returned string.
                lsOutput = new DAL.dalNSEBooktypetransfer(this.CurrUserObj).AddLicenseAct(lcFileName, null, this.dirPath);
            }
            return lsOutput;
        }
        /// <summary>
        /// Passes straight through to the DAL with the fixed values "modtrade1" and an empty string
        /// as its last two arguments. It returns the DAL's text unchanged and makes no error check,
        /// so the caller must inspect the string.
        /// </summary>
        public string importSegregationalloresponse(string tcCCcode, DateTime tdTransactiondate, string tcFilename)
        {
            var lsOut = String.Empty;
            lsOut = new DAL.dalNSEBooktypetransfer(this.CurrUserObj).importSegregationalloresponse(tcCCcode, tdTransactiondate,
                tcFilename, this.dirPath, "modtrade1", string.Empty);
            return lsOut;
        }

        /// <summary>
        /// Loads every client row for the current financial-year database and returns the rows
        /// compressed.
        /// </summary>
        public Model.clsZipFile getCCLookup()
        {
            DataTable dt = new DataTable();
            // The database names come from gcFinYear and GlbMainYear and are concatenated into the
            // SQL. These fields must hold valid database names for the query to run.
            var ldquery = "select ccl_empcode,ccl_cmcode,ccGroupIndicator AS ccl_exchcode,ccl_code as EntityCode,ccl_name,ccl_add1,ccl_add2,ccl_add3,ccl_city,ccl_state,ccl_country,ccl_zip,ccl_pan,ccl_PanStatus,ccSebiRegistrationNo," +
                "ccPMLARegistrationNo,ccDPRegistrationNo,ccTradingMembershipId,ipv_ipcode1,ipv_ipcode2,ipv_ipcode3,ipv_ipcode4,ipv_ipcode5,ipv_ipcode6,ipv_ipcode7,EmailId + ',' + EmailCC AS remail," +
                "isnull(r.ccl_email,'') AS easyeemail,ccl_Telephone,LEFT(MobileNo,10) AS MobileNo,'' AS LogoPath,ccl_place,ccl_CIN,ccl_LEI,ccl_branchid,ccl_statecode,ccl_cmcode" +
                ",ccl_bankname,ccl_bankac,ccl_ifsccode,ccl_Mktbank,ccl_Mktac,ccl_Mktifsc,ccl_propbankname,ccl_propbankac,ccl_propifsccode,ccl_EmployeeCode,ccl_PayGroupCode,ccl_ccGroupCode,ccl_ccClientRiskMgmt,ccl_ccSegment," +
                "ccl_region,ccl_displayname,IsTradingBlock,IsRmsBlock,IsBilling,ccl_IsInActive,ccl_IsPOAMarked,ccl_IsPOAFreeze,ccl_InvestorCategory,ccl_DelegeteFormFlag,ccl_cashledflg" +
                "  FROM " + gcFinYear + "..cmm_cl_credits r" +
                " INNER JOIN " + gcFinYear + "..cmm_cl_ipv ON ccl_cmcode=ipv_cmcode AND ccl_code=ipv_code AND ccl_ccGroupIndicator=ipv_ccGroupIndicator" +
                " LEFT OUTER JOIN " + this.GlbMainYear + "..cmm_mast a ON a.ccSebiRegistrationNo=r.ccl_statecode";

            // The query has no WHERE clause, so every client row joined to a cmm_cl_ipv row comes
            // back. The inner join drops clients without one. The left join keeps clients with no
            // cmm_mast match, and their cmm_mast columns then come back as NULL. Under SQL
            // Server's default null concatenation, remail is NULL when either EmailId or EmailCC
            // is NULL. easyeemail becomes an empty string instead of NULL.
            dt = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(ldquery, true);
            // The table name is set to CCLookUp before mapping, which gives the table a fixed name
            // for later use.
            dt.TableName = "CCLookUp";
            // FillCCLookUp reads the query's aliases, so an alias renamed in the SQL must be
            // renamed there too. For example, ccl_code is selected as EntityCode and
            // ccGroupIndicator as ccl_exchcode.
            var lstCCLookUp = FillCCLookUp(dt);

            // Unlike the transfer methods, the mapped list goes straight to Compressor.Execute
            // with no AddCollection slots, so the caller unpacks a plain List of CCLookUp.
            return Compressor.Execute<List<Model.CCLookUp>>(lstCCLookUp, true, false);
        }

        /// <summary>
        /// Maps the client lookup query to CCLookUp records. Every selected alias must be present,
        /// or the row indexer throws ArgumentException. An empty table gives an empty list.
        /// </summary>
        public static List<Model.CCLookUp> FillCCLookUp(DataTable dt)
        {
            List<Model.CCLookUp> lstCCLookUp = null;
            try
            {
                // ToList maps every row at once. The empty finally block adds no handling, so an
                // exception from any row reaches the caller, and the null starting value is never
                // returned.
                lstCCLookUp = (from DataRow row in dt.Rows
                               select new Model.CCLookUp
                               {
                                   // Three fields are fixed rather than read: ccl_span is 0,
                                   // ccl_fax is empty and ccl_display is 2. ccl_istrdingblock and
                                   // ccl_isrmsblock are true only when the column's number equals
                                   // 1, so 0 or 2 both give false. The ipv_ipcode1 to ipv_ipcode7
                                   // columns go, in that order, to ccl_ipcode, ipv_mobileno1,
                                   // ccl_sub_branch, ccl_irfacode, ccl_StampDuty, InvestorCode and
                                   // U4Code. mobileno holds at most ten characters because the SQL
                                   // trims it with LEFT; for example, ABCDEFGHIJKL becomes
                                   // ABCDEFGHIJ.
                                   ccl_cmcode = bllBase.String(row["ccl_cmcode"]),
                                   ccl_code = bllBase.String(row["EntityCode"]),
                                   ccl_exchcode = bllBase.String(row["ccl_exchcode"]),
                                   ccl_empcode = bllBase.String(row["ccl_empcode"]),
                                   ccl_name = bllBase.String(row["ccl_name"]),
                                   ccl_add1 = bllBase.String(row["ccl_add1"]),
                                   ccl_add2 = bllBase.String(row["ccl_add2"]),
                                   ccl_add3 = bllBase.String(row["ccl_add3"]),
                                   ccl_city = bllBase.String(row["ccl_city"]),
                                   ccl_state = bllBase.String(row["ccl_state"]),
                                   ccl_country = bllBase.String(row["ccl_country"]),
                                   ccl_zip = bllBase.String(row["ccl_zip"]),
                                   ccl_pan = bllBase.String(row["ccl_pan"]),
                                   ccl_span = 0,
                                   ccl_panstatus = bllBase.String(row["ccl_PanStatus"]),
                                   ccl_telephone = bllBase.String(row["ccl_Telephone"]),
                                   ccl_fax = "",
                                   ccSebiRegistrationNo = bllBase.String(row["ccSebiRegistrationNo"]),
                                   ccPMLARegistrationNo = bllBase.String(row["ccPMLARegistrationNo"]),
                                   ccDPRegistrationNo = bllBase.String(row["ccDPRegistrationNo"]),
                                   ccTradingMembershipId = bllBase.String(row["ccTradingMembershipId"]),
                                   ccl_region = bllBase.String(row["ccl_region"]),
                                   ccl_display = 2,
                                   ccl_ipcode = bllBase.String(row["ipv_ipcode1"]),
                                   ccl_istrdingblock = bllBase.Number(row["IsTradingBlock"]) == 1,
                                   ccl_isrmsblock = bllBase.Number(row["IsRmsBlock"]) == 1,
                                   ccl_isBilling = bllBase.Number(row["IsBilling"]),
                                   ccl_isActive = bllBase.Number(row["ccl_IsInActive"]),
                                   ccl_ispoamarked = bllBase.Number(row["ccl_IsPOAMarked"]),
                                   ccl_ispoafreezed = bllBase.Number(row["ccl_IsPOAFreeze"]),
                                   ccl_ccGroupCode = bllBase.String(row["ccl_ccGroupCode"]),
                                   ccl_ccClientRiskMgmt = bllBase.String(row["ccl_ccClientRiskMgmt"]),
                                   ccl_ccSegment = bllBase.String(row["ccl_ccSegment"]),
                                   remail = bllBase.String(row["remail"]),
                                   easyeemail = bllBase.String(row["easyeemail"]),
                                   mobileno = bllBase.String(row["MobileNo"]),
                                   BankName = bllBase.String(row["ccl_bankname"]),
                                   BankAcNo = bllBase.String(row["ccl_bankac"]),
                                   Ifsccode = bllBase.String(row["ccl_ifsccode"]),
                                   Mktbank = bllBase.String(row["ccl_Mktbank"]),
                                   Mktac = bllBase.String(row["ccl_Mktac"]),
                                   Mktifsc = bllBase.String(row["ccl_Mktifsc"]),
                                   propbank = bllBase.String(row["ccl_propbankname"]),
                                   propac = bllBase.String(row["ccl_propbankac"]),
                                   propifsc = bllBase.String(row["ccl_propifsccode"]),
                                   logopath = bllBase.String(row["LogoPath"]),
                                   ccl_branchid = bllBase.String(row["ccl_branchid"]),
                                   ccl_employee = bllBase.String(row["ccl_EmployeeCode"]),
                                   ccl_PayGroupCode = bllBase.String(row["ccl_PayGroupCode"]),
                                   ccl_cin = bllBase.String(row["ccl_CIN"]),
                                   ccl_lei = bllBase.String(row["ccl_LEI"]),
                                   ccl_place = bllBase.String(row["ccl_place"]),
                                   ipv_mobileno1 = bllBase.String(row["ipv_ipcode2"]),
                                   ccl_sub_branch = bllBase.String(row["ipv_ipcode3"]),
                                   ccl_irfacode = bllBase.String(row["ipv_ipcode4"]),
                                   ccl_StampDuty = bllBase.String(row["ipv_ipcode5"]),
                                   InvestorCode = bllBase.String(row["ipv_ipcode6"]),
                                   U4Code = bllBase.String(row["ipv_ipcode7"]),
                                   ccl_investorCategory = bllBase.String(row["ccl_InvestorCategory"]),
                                   ccl_DelegeteFormFlag = bllBase.Number(row["ccl_DelegeteFormFlag"]),
                                   Leveragestatus = bllBase.String(row["ccl_cashledflg"])
                               }).ToList();
            }
            finally { }
            return lstCCLookUp;
        }

        /// <summary>
        /// Maps the CollectionOfMargins interest rows. Only Interestamt is numeric, and the dates
        /// and settlement numbers stay as text.
        /// </summary>
        public static List<Model.CCLookUp> FillCLientIntrest(DataTable dt)
        {
            // Starts as an empty list rather than null. Either way the ToList result replaces it,
            // so an empty table returns an empty list.
            var lstCCLookUp = new List<Model.CCLookUp>();
            try
            {
                lstCCLookUp = (from DataRow row in dt.Rows
                               select new Model.CCLookUp
                               {
                                   // cmcode is read from a column named cmcode, not ccl_cmcode as
                                   // in FillCCLookUp, and ccl_code again comes from EntityCode.
                                   // The DAL's table must use these names.
                                   cmcode = bllBase.String(row["cmcode"]),
                                   ccl_code = bllBase.String(row["EntityCode"]),
                                   eexccodes = bllBase.String(row["eexccodes"]),
                                   ccl_name = bllBase.String(row["ccl_name"]),
                                   SegmentId = bllBase.String(row["SegmentId"]),
                                   ExpiryDate = bllBase.String(row["ExpiryDate"]),
                                   ExpiryStatus = bllBase.String(row["ExpiryStatus"]),
                                   ExpirySettno = bllBase.String(row["ExpirySettno"]),
                                   InterestDate = bllBase.String(row["InterestDate"]),
                                   LatestSettno = bllBase.String(row["LatestSettno"]),
                                   Interestamt = bllBase.Number(row["Interestamt"]),
                               }).ToList();

            }
            finally { }

            return lstCCLookUp;
        }
        /// <summary>
        /// Maps the ClientwiseMarginFile template. Its column set differs from FillTemplate1: it
        /// also reads UPLQUE, UPLQUE1, UPLQUE2 and WLQUE, and it lacks PL1803, PL2202, PL5301 and
        /// PL5307. A missing column throws ArgumentException.
        /// </summary>
        public static List<Model.CCLookUp> FillTemplate(DataTable dt)
        {
            List<Model.CCLookUp> lstCCLookUp = null;
            try
            {
                // Every field is copied as text and none is parsed, so values keep whatever form
                // bllBase.String gives them. ToList converts all rows before the list is returned.
                lstCCLookUp = (from DataRow row in dt.Rows
                               select new Model.CCLookUp
                               {
                                   PL0101 = bllBase.String(row["PL0101"]),
                                   PL0102 = bllBase.String(row["PL0102"]),
                                   PL0103 = bllBase.String(row["PL0103"]),
                                   PL0201 = bllBase.String(row["PL0201"]),
                                   PL0202 = bllBase.String(row["PL0202"]),
                                   PL0203 = bllBase.String(row["PL0203"]),
                                   PL0204 = bllBase.String(row["PL0204"]),
                                   PL0205 = bllBase.String(row["PL0205"]),
                                   PL0206 = bllBase.String(row["PL0206"]),
                                   PL0207 = bllBase.String(row["PL0207"]),
                                   PL0208 = bllBase.String(row["PL0208"]),
                                   PL0209 = bllBase.String(row["PL0209"]),
                                   PL0210 = bllBase.String(row["PL0210"]),
                                   PL0211 = bllBase.String(row["PL0211"]),
                                   PL0212 = bllBase.String(row["PL0212"]),
                                   PL0301 = bllBase.String(row["PL0301"]),
                                   PL0401 = bllBase.String(row["PL0401"]),
                                   PL0402 = bllBase.String(row["PL0402"]),
                                   PL0403 = bllBase.String(row["PL0403"]),
                                   PL0501 = bllBase.String(row["PL0501"]),
                                   PL0701 = bllBase.String(row["PL0701"]),
                                   PL0702 = bllBase.String(row["PL0702"]),
                                   PL0801 = bllBase.String(row["PL0801"]),
                                   PL0802 = bllBase.String(row["PL0802"]),
                                   PL0803 = bllBase.String(row["PL0803"]),
                                   PL0804 = bllBase.String(row["PL0804"]),
                                   PL0901 = bllBase.String(row["PL0901"]),
                                   PL0902 = bllBase.String(row["PL0902"]),
                                   PL0903 = bllBase.String(row["PL0903"]),
                                   PL1001 = bllBase.String(row["PL1001"]),
                                   PL1002 = bllBase.String(row["PL1002"]),
                                   PL1003 = bllBase.String(row["PL1003"]),
                                   PL1101 = bllBase.String(row["PL1101"]),
                                   PL1301 = bllBase.String(row["PL1301"]),
                                   PL1302 = bllBase.String(row["PL1302"]),
                                   PL1401 = bllBase.String(row["PL1401"]),
                                   PL1402 = bllBase.String(row["PL1402"]),
                                   PL1403 = bllBase.String(row["PL1403"]),
                                   PL1404 = bllBase.String(row["PL1404"]),
                                   PL1501 = bllBase.String(row["PL1501"]),
                                   PL1502 = bllBase.String(row["PL1502"]),
                                   PL1503 = bllBase.String(row["PL1503"]),
                                   PL1601 = bllBase.String(row["PL1601"]),
                                   PL1602 = bllBase.String(row["PL1602"]),
                                   PL1603 = bllBase.String(row["PL1603"]),
                                   PL1701 = bllBase.String(row["PL1701"]),
                                   PL1801 = bllBase.String(row["PL1801"]),
                                   PL1802 = bllBase.String(row["PL1802"]),
                                   PL1901 = bllBase.String(row["PL1901"]),
                                   PL1902 = bllBase.String(row["PL1902"]),
                                   PL1903 = bllBase.String(row["PL1903"]),
                                   PL2001 = bllBase.String(row["PL2001"]),
                                   PL2002 = bllBase.String(row["PL2002"]),
                                   PL2101 = bllBase.String(row["PL2101"]),
                                   PL2102 = bllBase.String(row["PL2102"]),
                                   PL2103 = bllBase.String(row["PL2103"]),
                                   PL2104 = bllBase.String(row["PL2104"]),
                                   PL2105 = bllBase.String(row["PL2105"]),
                                   PL2106 = bllBase.String(row["PL2106"]),
                                   PL2201 = bllBase.String(row["PL2201"]),
                                   PL2301 = bllBase.String(row["PL2301"]),
                                   PL2401 = bllBase.String(row["PL2401"]),
                                   NCIQUE = bllBase.String(row["NCIQUE"]),
                                   PL2601 = bllBase.String(row["PL2601"]),
                                   PL2602 = bllBase.String(row["PL2602"]),
                                   PL2603 = bllBase.String(row["PL2603"]),
                                   PL2604 = bllBase.String(row["PL2604"]),
                                   PL2605 = bllBase.String(row["PL2605"]),
                                   PL2606 = bllBase.String(row["PL2606"]),
                                   PL2607 = bllBase.String(row["PL2607"]),
                                   PL2608 = bllBase.String(row["PL2608"]),
                                   PL2609 = bllBase.String(row["PL2609"]),
                                   PL2610 = bllBase.String(row["PL2610"]),
                                   PL2611 = bllBase.String(row["PL2611"]),
                                   PL2612 = bllBase.String(row["PL2612"]),
                                   PL2613 = bllBase.String(row["PL2613"]),
                                   PL2614 = bllBase.String(row["PL2614"]),
                                   NPLQUE = bllBase.String(row["NPLQUE"]),
                                   OFQUE = bllBase.String(row["OFQUE"]),
                                   UPLQUE = bllBase.String(row["UPLQUE"]),
                                   UPLQUE1 = bllBase.String(row["UPLQUE1"]),
                                   UPLQUE2 = bllBase.String(row["UPLQUE2"]),
                                   WLQUE = bllBase.String(row["WLQUE"]),
                                   ULQUE = bllBase.String(row["ULQUE"]),
                                   BACQUE = bllBase.String(row["BACQUE"]),
                                   HACQUE = bllBase.String(row["HACQUE"]),
                               }).ToList();
            }
            finally { }
            return lstCCLookUp;
        }
        /// <summary>
        /// Reuses the PL2101 to PL2106 fields for the MTF holding figures. Each figure goes through
        /// Number and is then stored as text.
        /// </summary>
        public static List<Model.CCLookUp> FillMTFSplHC(DataTable dt)
        {
            List<Model.CCLookUp> lstCCLookUp = null;
            try
            {
                // ToList maps every row at once. A table with no rows gives an empty list, not the
                // null starting value.
                lstCCLookUp = (from DataRow row in dt.Rows
                               select new Model.CCLookUp
                               {

                                   // Only ccl_code and PL2101 to PL2106 are set, and all other
                                   // CCLookUp fields keep their defaults. PrBM_Scrip through
                                   // PrBM_AvailableMargin map in their listed order onto PL2101
                                   // through PL2106.
                                   ccl_code = bllBase.String(row["PrBM_ClientCode"]),
                                   PL2101 = bllBase.Number(row["PrBM_Scrip"]).ToString(),
                                   PL2102 = bllBase.Number(row["PrBM_InBranch"]).ToString(),
                                   PL2103 = bllBase.Number(row["PrBM_AcceptedApproved"]).ToString(),
                                   PL2104 = bllBase.Number(row["PrBM_InTransition"]).ToString(),
                                   PL2105 = bllBase.Number(row["PrBM_PledgedwithMargin"]).ToString(),
                                   PL2106 = bllBase.Number(row["PrBM_AvailableMargin"]).ToString()
                               }).ToList();
            }
            finally { }
            return lstCCLookUp;
        }
        /// <summary>
        /// This is the default FreeFundReport mapping. It must match the table the DAL returns for
        /// that option, and its column set differs from FillTemplate.
        /// </summary>
        public static List<Model.CCLookUp> FillTemplate1(DataTable dt)
        {
            List<Model.CCLookUp> lstCCLookUp = null;
            try
            {
                // Used for FreeFundReport under any file type other than ClientwiseMarginFile and
                // the MTF file. A table shaped for FillTemplate would fail here at PL1803, the
                // first column read in this method that FillTemplate's layout lacks.
                lstCCLookUp = (from DataRow row in dt.Rows
                               select new Model.CCLookUp
                               {
                                   PL0101 = bllBase.String(row["PL0101"]),
                                   PL0102 = bllBase.String(row["PL0102"]),
                                   PL0103 = bllBase.String(row["PL0103"]),
                                   PL0201 = bllBase.String(row["PL0201"]),
                                   PL0202 = bllBase.String(row["PL0202"]),
                                   PL0203 = bllBase.String(row["PL0203"]),
                                   PL0204 = bllBase.String(row["PL0204"]),
                                   PL0205 = bllBase.String(row["PL0205"]),
                                   PL0206 = bllBase.String(row["PL0206"]),
                                   PL0207 = bllBase.String(row["PL0207"]),
                                   PL0208 = bllBase.String(row["PL0208"]),
                                   PL0209 = bllBase.String(row["PL0209"]),
                                   PL0210 = bllBase.String(row["PL0210"]),
                                   PL0211 = bllBase.String(row["PL0211"]),
                                   PL0212 = bllBase.String(row["PL0212"]),
                                   PL0301 = bllBase.String(row["PL0301"]),
                                   PL0401 = bllBase.String(row["PL0401"]),
                                   PL0402 = bllBase.String(row["PL0402"]),
                                   PL0403 = bllBase.String(row["PL0403"]),
                                   PL0501 = bllBase.String(row["PL0501"]),
                                   PL0701 = bllBase.String(row["PL0701"]),
                                   PL0702 = bllBase.String(row["PL0702"]),
                                   PL0801 = bllBase.String(row["PL0801"]),
                                   PL0802 = bllBase.String(row["PL0802"]),
                                   PL0803 = bllBase.String(row["PL0803"]),
                                   PL0804 = bllBase.String(row["PL0804"]),
                                   PL0901 = bllBase.String(row["PL0901"]),
                                   PL0902 = bllBase.String(row["PL0902"]),
                                   PL0903 = bllBase.String(row["PL0903"]),
                                   PL1001 = bllBase.String(row["PL1001"]),
                                   PL1002 = bllBase.String(row["PL1002"]),
                                   PL1003 = bllBase.String(row["PL1003"]),
                                   PL1101 = bllBase.String(row["PL1101"]),
                                   PL1301 = bllBase.String(row["PL1301"]),
                                   PL1302 = bllBase.String(row["PL1302"]),
                                   PL1401 = bllBase.String(row["PL1401"]),
                                   PL1402 = bllBase.String(row["PL1402"]),
                                   PL1403 = bllBase.String(row["PL1403"]),
                                   PL1404 = bllBase.String(row["PL1404"]),
                                   PL1501 = bllBase.String(row["PL1501"]),
                                   PL1502 = bllBase.String(row["PL1502"]),
                                   PL1503 = bllBase.String(row["PL1503"]),
                                   PL1601 = bllBase.String(row["PL1601"]),
                                   PL1602 = bllBase.String(row["PL1602"]),
                                   PL1603 = bllBase.String(row["PL1603"]),
                                   PL1701 = bllBase.String(row["PL1701"]),
                                   PL1801 = bllBase.String(row["PL1801"]),
                                   PL1802 = bllBase.String(row["PL1802"]),
                                   PL1803 = bllBase.String(row["PL1803"]),
                                   PL1901 = bllBase.String(row["PL1901"]),
                                   PL1902 = bllBase.String(row["PL1902"]),
                                   PL1903 = bllBase.String(row["PL1903"]),

                                   PL2001 = bllBase.String(row["PL2001"]),
                                   PL2002 = bllBase.String(row["PL2002"]),
                                   PL2101 = bllBase.String(row["PL2101"]),
                                   PL2102 = bllBase.String(row["PL2102"]),
                                   PL2103 = bllBase.String(row["PL2103"]),
                                   PL2104 = bllBase.String(row["PL2104"]),
                                   PL2105 = bllBase.String(row["PL2105"]),
                                   PL2106 = bllBase.String(row["PL2106"]),
                                   PL2201 = bllBase.String(row["PL2201"]),
                                   PL2202 = bllBase.String(row["PL2202"]),
                                   PL2301 = bllBase.String(row["PL2301"]),
                                   PL2401 = bllBase.String(row["PL2401"]),
                                   NCIQUE = bllBase.String(row["NCIQUE"]),
                                   PL2601 = bllBase.String(row["PL2601"]),
                                   PL2602 = bllBase.String(row["PL2602"]),
                                   PL2603 = bllBase.String(row["PL2603"]),
                                   PL2604 = bllBase.String(row["PL2604"]),
                                   PL2605 = bllBase.String(row["PL2605"]),
                                   PL2606 = bllBase.String(row["PL2606"]),
                                   PL2607 = bllBase.String(row["PL2607"]),
                                   PL2608 = bllBase.String(row["PL2608"]),
                                   PL2609 = bllBase.String(row["PL2609"]),
                                   PL2610 = bllBase.String(row["PL2610"]),
                                   PL2611 = bllBase.String(row["PL2611"]),
                                   PL2612 = bllBase.String(row["PL2612"]),
                                   PL2613 = bllBase.String(row["PL2613"]),
                                   PL2614 = bllBase.String(row["PL2614"]),
                                   NPLQUE = bllBase.String(row["NPLQUE"]),
                                   OFQUE = bllBase.String(row["OFQUE"]),
                                   ULQUE = bllBase.String(row["ULQUE"]),
                                   BACQUE = bllBase.String(row["BACQUE"]),
                                   HACQUE = bllBase.String(row["HACQUE"]),
                                   PL5301 = bllBase.String(row["PL5301"]),
                                   PL5307 = bllBase.String(row["PL5307"])
                               }).ToList();
            }
            finally { }
            return lstCCLookUp;
        }
    }
}
