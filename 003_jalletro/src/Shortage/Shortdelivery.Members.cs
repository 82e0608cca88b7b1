using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Shortage
{
    /// <summary>
    /// The delivery and shortage reports DAL asks Shortdelivery for. Each runs the procedure of
    /// its name through the session (ldclasslibrary.Ld_Procedure) with the caller's filters and
    /// returns the rows it gives; the status is left in the session's gcErrormessage.
    /// </summary>
    public partial class Shortdelivery : IDisposable
    {
        /// <summary>The clients with deliveries pending as on the POA date, in the caller's order.</summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend,
            ldclasslibrary loLdcommon, DateTime tdPoadate)
        {
            return loLdcommon.Ld_Procedure("getClientlisttable", new string[0], "tnAngleselection", tnAngleselection, "tcOrdercriteria", tcOrdercriteria,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tdPoadate", tdPoadate).Tables[0].Copy();
        }

        /// <summary>
        /// The clients' delivery shortages of a settlement against their pay-in obligation: by
        /// the shortage criteria, no-delivery, physical and demat filters, settlement, client,
        /// scrip, firm and product filters, valued at the market date; only mismatches when
        /// tnOnlymismatch is 1.
        /// </summary>
        public DataTable Shortagedeliveries(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria,
            string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, ldclasslibrary loLdcommon,
            string tcSettlementfilter, string tcClientfilter, ldclasslibrary loAldeRia, string tcScripfilter, string tcFirmfilter, string tcProductfilter, DateTime tdMarketdate)
        {
            return loLdcommon.Ld_Procedure("Shortagedeliveries", new string[0], "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnOnlymismatch", tnOnlymismatch, "tcShortagecriteria", tcShortagecriteria, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tcNodelfilter", tcNodelfilter, "tcPhysicalfilter", tcPhysicalfilter, "tcDematfilter", tcDematfilter,
                "tcSettlementfilter", tcSettlementfilter, "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter, "tcFirmfilter", tcFirmfilter,
                "tcProductfilter", tcProductfilter, "tdMarketdate", tdMarketdate).Tables[0].Copy();
        }

        /// <summary>
        /// The demat transactions of the settlements in the filter, of a client and scrip when
        /// given, within the client and scrip ranges when given.
        /// </summary>
        public DataTable demattransaction(string tcDematsettlementfilter, int tnAngleselection, string tcClientfilter, string tcScripfilter, ldclasslibrary loLdcommon,
            string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcStartscripcode, string tcEndscripcode,
            string tcStartscripname, string tcEndscripname)
        {
            return loLdcommon.Ld_Procedure("demattransaction", new string[0], "tcDematsettlementfilter", tcDematsettlementfilter, "tnAngleselection", tnAngleselection,
                "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode,
                "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname, "tcStartscripcode", tcStartscripcode, "tcEndscripcode", tcEndscripcode,
                "tcStartscripname", tcStartscripname, "tcEndscripname", tcEndscripname).Tables[0].Copy();
        }

        /// <summary>
        /// The net final delivery of each client and scrip on the day, by product group (0 each
        /// product, 1 all together); only mismatches when tnOnlymismatch is 1.
        /// </summary>
        public DataTable NetFinaldelivery(int tnAngleselection, string tcFirmfilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter,
            ldclasslibrary loLdcommon, int tnLoginfirm, string tcProductfilter, ldclasslibrary loAldeRia, int tnOnlymismatch)
        {
            return loLdcommon.Ld_Procedure("NetFinaldelivery", new string[0], "tnAngleselection", tnAngleselection, "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate,
                "tnProductgroup", tnProductgroup, "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter, "tnLoginfirm", tnLoginfirm,
                "tcProductfilter", tcProductfilter, "tnOnlymismatch", tnOnlymismatch).Tables[0].Copy();
        }

        /// <summary>
        /// The buy-in trades that can be reversed: bought between the start and end times on
        /// the transaction date against the buy-in code, at the terminals given, marked up by
        /// tnMarkuppercentage, to be reversed on the reversal date.
        /// </summary>
        public DataTable Buyreversal(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tnDratleastavg,
            ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, double tnMarkuppercentage, DateTime tdTransactiondate, DateTime tdReversaldate, int tnStartsettlement,
            int tnEndsettlement, string tcBuyincode, string tcTerminalnumber, string tnReversaltime, string tcStarttime, string tcEndtime, string tcNseterminalnumber,
            string tnInterexchangebuy)
        {
            return loLdcommon.Ld_Procedure("Buyreversal", new string[0], "tnAngleselection", tnAngleselection, "tnDratleastavg", tnDratleastavg,
                "tnMarkuppercentage", tnMarkuppercentage, "tdTransactiondate", tdTransactiondate, "tdReversaldate", tdReversaldate, "tcBuyincode", tcBuyincode,
                "tcTerminalnumber", tcTerminalnumber, "tnReversaltime", tnReversaltime, "tcStarttime", tcStarttime, "tcEndtime", tcEndtime,
                "tcNseterminalnumber", tcNseterminalnumber, "tnInterexchangebuy", tnInterexchangebuy).Tables[0].Copy();
        }

        /// <summary>
        /// Saves the buy-in reversals the user chose (the rows of the XML file) on the reversal
        /// date in the buy book type. Returns the status, also left in gcErrormessage.
        /// </summary>
        public string SaveBuyreversal(ldclasslibrary loLdcommon, string tcXmlfilename, DateTime tdReversaldate, string tcBuybooktypecode, ldclasslibrary loAldeRia, string tcBuyincode)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("SaveBuyreversal", new string[0], "tcXmlfilename", lcXmldata, "tdReversaldate", tdReversaldate,
                    "tcBuybooktypecode", tcBuybooktypecode, "tcBuyincode", tcBuyincode);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// The internal market's shortages of a settlement: what clients short of delivery can
        /// be given from other clients' receipts, by the no-delivery, physical, demat and
        /// settlement filters.
        /// </summary>
        public DataTable InternalmarketShortage(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnAllowreduction,
            string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, ldclasslibrary loLdcommon,
            string tcSettlementfilter, ldclasslibrary loAldeRia)
        {
            return loLdcommon.Ld_Procedure("InternalmarketShortage", new string[0], "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnAllowreduction", tnAllowreduction, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcNodelfilter", tcNodelfilter, "tcPhysicalfilter", tcPhysicalfilter, "tcDematfilter", tcDematfilter, "tcSettlementfilter", tcSettlementfilter).Tables[0].Copy();
        }

        /// <summary>
        /// The internal market's allocation of the XML file under the internal code, written to a
        /// file in tcFilepath for the exchange. Returns the rows written.
        /// </summary>
        public DataTable ExportInternalMktShortage(ldclasslibrary loLdcommon, string tcXmlfilename, string tcFilepath, string tcInternalcode, ldclasslibrary loAldeRia)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            DataTable loDatatable = lcXmldata == null ? null : loLdcommon.Ld_Procedure("ExportInternalMktShortage", new string[0], "tcXmlfilename", lcXmldata,
                "tcInternalcode", tcInternalcode).Tables[0].Copy();
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone || oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Internalshortage_" + tcInternalcode + ".txt", ",") == null)
                return null;
            return loDatatable;
        }

        /// <summary>Saves the internal market's allocation of the XML file under the internal code, paid out on the date. True when saved.</summary>
        public bool updateInternalMktShortage(ldclasslibrary loLdcommon, string tcXmlfilename, string tcInternalcode, ldclasslibrary loAldeRia, string tcBackend, DateTime tdPayoutdate)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("updateInternalMktShortage", new string[0], "tcXmlfilename", lcXmldata, "tcInternalcode", tcInternalcode,
                    "tdPayoutdate", tdPayoutdate);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The provisional auction debits of the short clients: the shortages of the internal and
        /// cash settlements valued at the day's rate (or the standard rate, at least the average
        /// when tnDratleastavg is 1) marked up by tnMarkuppercentage.
        /// </summary>
        public DataTable Provisionalauctiondr(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnDratleastavg,
            string tcInternalsettlementfilter, string tcCashsettlementfilter, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, double tnMarkuppercentage, DateTime tdTransactiondate,
            int tnApplystdrate, int tnInternalshortage)
        {
            return loLdcommon.Ld_Procedure("Provisionalauctiondr", new string[0], "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnDratleastavg", tnDratleastavg, "tcInternalsettlementfilter", tcInternalsettlementfilter,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tnMarkuppercentage", tnMarkuppercentage, "tdTransactiondate", tdTransactiondate,
                "tnApplystdrate", tnApplystdrate, "tnInternalshortage", tnInternalshortage).Tables[0].Copy();
        }

        /// <summary>
        /// The provisional close-out debits of the short clients of the settlement (and of the
        /// second book type's next settlement), valued as Provisionalauctiondr values them.
        /// </summary>
        public DataTable Provisionalcloseoutdr(int tnAngleselection, int tnDratleastavg, ldclasslibrary loLdcommon, double tnMarkuppercentage, int tnApplystdrate, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcSecondbooktypecode, int tnNextsettlement)
        {
            return loLdcommon.Ld_Procedure("Provisionalcloseoutdr", new string[0], "tnAngleselection", tnAngleselection, "tnDratleastavg", tnDratleastavg,
                "tnMarkuppercentage", tnMarkuppercentage, "tnApplystdrate", tnApplystdrate, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcSecondbooktypecode", tcSecondbooktypecode, "tnNextsettlement", tnNextsettlement).Tables[0].Copy();
        }

        /// <summary>
        /// Saves the provisional auction debits of the XML file, reversed in the book type and
        /// stock exchange given on the reversal date. Returns the status.
        /// </summary>
        public string SaveProvauctiondr(ldclasslibrary loLdcommon, string tcXmlfilename, string tcReversalbooktype, int tnRevstockexchange, DateTime tdReversaldate, DateTime tdTransactiondate)
        {
            return Savedebits(loLdcommon, "SaveProvauctiondr", tcXmlfilename, tcReversalbooktype, tnRevstockexchange, tdReversaldate, tdTransactiondate);
        }

        /// <summary>Saves the provisional close-out debits of the XML file, as SaveProvauctiondr saves the auction's. Returns the status.</summary>
        public string SaveProvclosedr(ldclasslibrary loLdcommon, string tcXmlfilename, string tcReversalbooktype, int tnRevstockexchange, DateTime tdReversaldate, DateTime tdTransactiondate)
        {
            return Savedebits(loLdcommon, "SaveProvclosedr", tcXmlfilename, tcReversalbooktype, tnRevstockexchange, tdReversaldate, tdTransactiondate);
        }

        private static string Savedebits(ldclasslibrary loLdcommon, string tcProcedure, string tcXmlfilename, string tcReversalbooktype, int tnRevstockexchange, DateTime tdReversaldate,
            DateTime tdTransactiondate)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure(tcProcedure, new string[0], "tcXmlfilename", lcXmldata, "tcReversalbooktype", tcReversalbooktype, "tnRevstockexchange", tnRevstockexchange,
                    "tdReversaldate", tdReversaldate, "tdTransactiondate", tdTransactiondate);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>The demat deliveries of the settlements in the filter that the internal code's shortage can reverse.</summary>
        public DataTable Dematreversal(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcInternalfilter,
            string tcDematsettlementfilter, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, string tcInternalcode)
        {
            return loLdcommon.Ld_Procedure("Dematreversal", new string[0], "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tcInternalfilter", tcInternalfilter, "tcDematsettlementfilter", tcDematsettlementfilter, "tcInternalcode", tcInternalcode).Tables[0].Copy();
        }

        /// <summary>
        /// Saves the demat reversals of the XML file under the internal code on the transaction
        /// date, into the exchange, book type and settlement of the reversal. Returns the status.
        /// </summary>
        public string SaveDematreversal(ldclasslibrary loLdcommon, string tcXmlfilename, DateTime tdTransactiondate, string tcInternalcode, ldclasslibrary loAldeRia, string tcRevexchange,
            string tcRevbooktype, string tnRevsettlement)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("SaveDematreversal", new string[0], "tcXmlfilename", lcXmldata, "tdTransactiondate", tdTransactiondate, "tcInternalcode", tcInternalcode,
                    "tcRevexchange", tcRevexchange, "tcRevbooktype", tcRevbooktype, "tnRevsettlement", tnRevsettlement);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// The trades of the short deliveries to be auctioned on the auction date (with the
        /// short clients when tnIncludeshort is 1), written to a file in tcFilepath; the rows
        /// written are also given back in tblResult. Returns the trades.
        /// </summary>
        public DataTable ShortageTradefile(int tnAngleselection, string tcMainstring, string tcSubstring, string tcFilepath, string tcFilterstring, ldclasslibrary loLdcommon,
            ldclasslibrary loAldeRia, out DataTable tblResult, int tnIncludeshort, DateTime tdAuctiondate)
        {
            tblResult = null;
            DataSet loDataset = loLdcommon.Ld_Procedure("ShortageTradefile", new string[0], "tnAngleselection", tnAngleselection, "tcFilterstring", tcFilterstring,
                "tnIncludeshort", tnIncludeshort, "tdAuctiondate", tdAuctiondate);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone || oraprocedure.Writefile(loLdcommon, ldclasslibrary.Ld_Table(loDataset, 1), tcFilepath, "Shortagetrade_" + tdAuctiondate.ToString("ddMMyyyy") + ".txt", ",") == null)
                return null;
            tblResult = ldclasslibrary.Ld_Table(loDataset, 1);
            return loDataset.Tables[0].Copy();
        }

        /// <summary>
        /// The internal close-out of the short positions of the internal and cash settlements:
        /// each valued at the day's rate (at least the average when tnDratleastavg is 1, or the
        /// market rate as tnOnmarketrate asks) marked up by tnMarkuppercentage, for the close-out
        /// of the kind and date given.
        /// </summary>
        public DataTable Positioncloseout(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnDratleastavg,
            string tcInternalfilter, string tcCashsettlementfilter, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, double tnMarkuppercentage, DateTime tdTransactiondate,
            string tcCloseout, DateTime tdCloseoutdate, string tnOnmarketrate)
        {
            return loLdcommon.Ld_Procedure("Positioncloseout", new string[0], "tnAngleselection", tnAngleselection, "tcBackend", tcBackend, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnDratleastavg", tnDratleastavg, "tcInternalfilter", tcInternalfilter, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tnMarkuppercentage", tnMarkuppercentage, "tdTransactiondate", tdTransactiondate, "tcCloseout", tcCloseout, "tdCloseoutdate", tdCloseoutdate,
                "tnOnmarketrate", tnOnmarketrate).Tables[0].Copy();
        }

        /// <summary>Saves the internal close-out of the XML file, of the kind given, on the close-out date. True when saved.</summary>
        public bool Positioncloseoutadd(string tcXmlfilename, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, DateTime tdCloseoutdate, string tcCloseout)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("Positioncloseoutadd", new string[0], "tcXmlfilename", lcXmldata, "tdCloseoutdate", tdCloseoutdate,
                    "tcCloseout", tcCloseout);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>Shortdelivery holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>Writes the notional demat file of the settlement into the folder given; DtFile holds the files written.</summary>
        public DataTable Notionaldematfile(int tnDatasessionid, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring,
            string tcOption, string tcExchangecode, string tcBooktypecode, string tcSettlement, string tcNodelfilter, string tcPhysicalfilter,
            string tcDematfilter, ldclasslibrary loLdcommon, string tcSettlementfilter, ldclasslibrary loAldeRia, out DataTable DtFile,
            string tcFilepath, DateTime tdTransactiondate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Notionaldematfile", new string[0], "tnAngleselection", tnAngleselection,
                "tcOption", tcOption, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tcSettlement", tcSettlement,
                "tcNodelfilter", tcNodelfilter, "tcPhysicalfilter", tcPhysicalfilter, "tcDematfilter", tcDematfilter,
                "tcSettlementfilter", tcSettlementfilter, "tcFilepath", tcFilepath, "tdTransactiondate", tdTransactiondate);
            DtFile = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The notional early pay-in export of a transaction date: runs the procedure of its name
        /// through the session with the caller's values and returns the rows it gives.
        /// </summary>
        public DataTable NotionalEarlyPayinexport(string tcXmlFileName, ldclasslibrary loLdcommon, string tcFilePath, DateTime tdPrevtransactiondate,
            string tcExchangecode, string tcExchangeoperation, string tcBackend, ldclasslibrary loAldeRia, int tnAngleselection, DateTime tdTransactiondate,
            string tnProductbreakup)
        {
            return loLdcommon.Ld_Procedure("NotionalEarlyPayinexport", new string[0], "tcXmlFileName", tcXmlFileName, "tcFilePath", tcFilePath,
                "tdPrevtransactiondate", tdPrevtransactiondate, "tcExchangecode", tcExchangecode, "tcExchangeoperation", tcExchangeoperation,
                "tcBackend", tcBackend, "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate,
                "tnProductbreakup", tnProductbreakup).Tables[0].Copy();
        }
    }
}
