using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Shortage
{
    /// <summary>
    /// The delivery and shortage reports DAL asks Shortdelivery for. Each runs its procedure of
    /// package pkg_Shortdelivery on the session's connection with the caller's filters and returns
    /// the rows it gives (null when it fails); the status is left in the session's gcErrormessage.
    /// </summary>
    public partial class Shortdelivery : IDisposable
    {
        /// <summary>The clients with deliveries pending as on the POA date, in the caller's order.</summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend,
            ldclasslibrary loLdcommon, DateTime tdPoadate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.getClientlisttable", "p_angleselection", tnAngleselection, "p_ordercriteria", tcOrdercriteria,
                "p_mainstring", tcMainstring, "p_substring", tcSubstring, "p_poadate", tdPoadate);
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
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.Shortagedeliveries", "p_angleselection", tnAngleselection, "p_mainstring", tcMainstring, "p_substring", tcSubstring,
                "p_onlymismatch", tnOnlymismatch, "p_shortagecriteria", tcShortagecriteria, "p_exchangecode", tcExchangecode, "p_booktypecode", tcBooktypecode,
                "p_startsettlement", tnStartsettlement, "p_nodelfilter", tcNodelfilter, "p_physicalfilter", tcPhysicalfilter, "p_dematfilter", tcDematfilter,
                "p_settlementfilter", tcSettlementfilter, "p_clientfilter", tcClientfilter, "p_scripfilter", tcScripfilter, "p_firmfilter", tcFirmfilter,
                "p_productfilter", tcProductfilter, "p_marketdate", tdMarketdate);
        }

        /// <summary>
        /// The demat transactions of the settlements in the filter, of a client and scrip when
        /// given, within the client and scrip ranges when given.
        /// </summary>
        public DataTable demattransaction(string tcDematsettlementfilter, int tnAngleselection, string tcClientfilter, string tcScripfilter, ldclasslibrary loLdcommon,
            string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcStartscripcode, string tcEndscripcode,
            string tcStartscripname, string tcEndscripname)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.demattransaction", "p_settlementfilter", tcDematsettlementfilter, "p_angleselection", tnAngleselection,
                "p_clientfilter", tcClientfilter, "p_scripfilter", tcScripfilter, "p_startclientcode", tcStartclientcode, "p_endclientcode", tcEndclientcode,
                "p_startclientname", tcStartclientname, "p_endclientname", tcEndclientname, "p_startscripcode", tcStartscripcode, "p_endscripcode", tcEndscripcode,
                "p_startscripname", tcStartscripname, "p_endscripname", tcEndscripname);
        }

        /// <summary>
        /// The net final delivery of each client and scrip on the day, by product group (0 each
        /// product, 1 all together); only mismatches when tnOnlymismatch is 1.
        /// </summary>
        public DataTable NetFinaldelivery(int tnAngleselection, string tcFirmfilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter,
            ldclasslibrary loLdcommon, int tnLoginfirm, string tcProductfilter, ldclasslibrary loAldeRia, int tnOnlymismatch)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.NetFinaldelivery", "p_angleselection", tnAngleselection, "p_firmfilter", tcFirmfilter, "p_startdate", tdStartdate,
                "p_productgroup", tnProductgroup, "p_clientfilter", tcClientfilter, "p_scripfilter", tcScripfilter, "p_loginfirm", tnLoginfirm,
                "p_productfilter", tcProductfilter, "p_onlymismatch", tnOnlymismatch);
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
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.Buyreversal", "p_angleselection", tnAngleselection, "p_dratleastavg", tnDratleastavg,
                "p_markuppercentage", tnMarkuppercentage, "p_transactiondate", tdTransactiondate, "p_reversaldate", tdReversaldate, "p_buyincode", tcBuyincode,
                "p_terminalnumber", tcTerminalnumber, "p_reversaltime", tnReversaltime, "p_starttime", tcStarttime, "p_endtime", tcEndtime,
                "p_nseterminalnumber", tcNseterminalnumber, "p_interexchangebuy", tnInterexchangebuy);
        }

        /// <summary>
        /// Saves the buy-in reversals the user chose (the rows of the XML file) on the reversal
        /// date in the buy book type. Returns the status, also left in gcErrormessage.
        /// </summary>
        public string SaveBuyreversal(ldclasslibrary loLdcommon, string tcXmlfilename, DateTime tdReversaldate, string tcBuybooktypecode, ldclasslibrary loAldeRia, string tcBuyincode)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                oraprocedure.Execute(loLdcommon, "pkg_Shortdelivery.SaveBuyreversal", "p_xmldata", lcXmldata, "p_reversaldate", tdReversaldate,
                    "p_buybooktypecode", tcBuybooktypecode, "p_buyincode", tcBuyincode);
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
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.InternalmarketShortage", "p_angleselection", tnAngleselection, "p_mainstring", tcMainstring,
                "p_substring", tcSubstring, "p_allowreduction", tnAllowreduction, "p_exchangecode", tcExchangecode, "p_booktypecode", tcBooktypecode, "p_settlement", tnSettlement,
                "p_nodelfilter", tcNodelfilter, "p_physicalfilter", tcPhysicalfilter, "p_dematfilter", tcDematfilter, "p_settlementfilter", tcSettlementfilter);
        }

        /// <summary>
        /// The internal market's allocation of the XML file under the internal code, written to a
        /// file in tcFilepath for the exchange. Returns the rows written.
        /// </summary>
        public DataTable ExportInternalMktShortage(ldclasslibrary loLdcommon, string tcXmlfilename, string tcFilepath, string tcInternalcode, ldclasslibrary loAldeRia)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            DataTable loDatatable = lcXmldata == null ? null : oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.ExportInternalMktShortage", "p_xmldata", lcXmldata,
                "p_internalcode", tcInternalcode);
            if (loDatatable == null || oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Internalshortage_" + tcInternalcode + ".txt", ",") == null)
                return null;
            return loDatatable;
        }

        /// <summary>Saves the internal market's allocation of the XML file under the internal code, paid out on the date. True when saved.</summary>
        public bool updateInternalMktShortage(ldclasslibrary loLdcommon, string tcXmlfilename, string tcInternalcode, ldclasslibrary loAldeRia, string tcBackend, DateTime tdPayoutdate)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            return lcXmldata != null && oraprocedure.Execute(loLdcommon, "pkg_Shortdelivery.updateInternalMktShortage", "p_xmldata", lcXmldata, "p_internalcode", tcInternalcode,
                "p_payoutdate", tdPayoutdate);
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
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.Provisionalauctiondr", "p_angleselection", tnAngleselection, "p_mainstring", tcMainstring,
                "p_substring", tcSubstring, "p_dratleastavg", tnDratleastavg, "p_internalsettlementfilter", tcInternalsettlementfilter,
                "p_cashsettlementfilter", tcCashsettlementfilter, "p_markuppercentage", tnMarkuppercentage, "p_transactiondate", tdTransactiondate,
                "p_applystdrate", tnApplystdrate, "p_internalshortage", tnInternalshortage);
        }

        /// <summary>
        /// The provisional close-out debits of the short clients of the settlement (and of the
        /// second book type's next settlement), valued as Provisionalauctiondr values them.
        /// </summary>
        public DataTable Provisionalcloseoutdr(int tnAngleselection, int tnDratleastavg, ldclasslibrary loLdcommon, double tnMarkuppercentage, int tnApplystdrate, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcSecondbooktypecode, int tnNextsettlement)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.Provisionalcloseoutdr", "p_angleselection", tnAngleselection, "p_dratleastavg", tnDratleastavg,
                "p_markuppercentage", tnMarkuppercentage, "p_applystdrate", tnApplystdrate, "p_exchangecode", tcExchangecode, "p_booktypecode", tcBooktypecode,
                "p_settlement", tnSettlement, "p_secondbooktypecode", tcSecondbooktypecode, "p_nextsettlement", tnNextsettlement);
        }

        /// <summary>
        /// Saves the provisional auction debits of the XML file, reversed in the book type and
        /// stock exchange given on the reversal date. Returns the status.
        /// </summary>
        public string SaveProvauctiondr(ldclasslibrary loLdcommon, string tcXmlfilename, string tcReversalbooktype, int tnRevstockexchange, DateTime tdReversaldate, DateTime tdTransactiondate)
        {
            return Savedebits(loLdcommon, "pkg_Shortdelivery.SaveProvauctiondr", tcXmlfilename, tcReversalbooktype, tnRevstockexchange, tdReversaldate, tdTransactiondate);
        }

        /// <summary>Saves the provisional close-out debits of the XML file, as SaveProvauctiondr saves the auction's. Returns the status.</summary>
        public string SaveProvclosedr(ldclasslibrary loLdcommon, string tcXmlfilename, string tcReversalbooktype, int tnRevstockexchange, DateTime tdReversaldate, DateTime tdTransactiondate)
        {
            return Savedebits(loLdcommon, "pkg_Shortdelivery.SaveProvclosedr", tcXmlfilename, tcReversalbooktype, tnRevstockexchange, tdReversaldate, tdTransactiondate);
        }

        private static string Savedebits(ldclasslibrary loLdcommon, string tcProcedure, string tcXmlfilename, string tcReversalbooktype, int tnRevstockexchange, DateTime tdReversaldate,
            DateTime tdTransactiondate)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                oraprocedure.Execute(loLdcommon, tcProcedure, "p_xmldata", lcXmldata, "p_reversalbooktype", tcReversalbooktype, "p_revstockexchange", tnRevstockexchange,
                    "p_reversaldate", tdReversaldate, "p_transactiondate", tdTransactiondate);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>The demat deliveries of the settlements in the filter that the internal code's shortage can reverse.</summary>
        public DataTable Dematreversal(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcInternalfilter,
            string tcDematsettlementfilter, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, string tcInternalcode)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.Dematreversal", "p_angleselection", tnAngleselection, "p_mainstring", tcMainstring, "p_substring", tcSubstring,
                "p_internalfilter", tcInternalfilter, "p_dematsettlementfilter", tcDematsettlementfilter, "p_internalcode", tcInternalcode);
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
                oraprocedure.Execute(loLdcommon, "pkg_Shortdelivery.SaveDematreversal", "p_xmldata", lcXmldata, "p_transactiondate", tdTransactiondate, "p_internalcode", tcInternalcode,
                    "p_revexchange", tcRevexchange, "p_revbooktype", tcRevbooktype, "p_revsettlement", tnRevsettlement);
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
            DataSet loDataset = oraprocedure.FillSet(loLdcommon, "pkg_Shortdelivery.ShortageTradefile", 2, "p_angleselection", tnAngleselection, "p_filterstring", tcFilterstring,
                "p_includeshort", tnIncludeshort, "p_auctiondate", tdAuctiondate);
            if (loDataset == null || oraprocedure.Writefile(loLdcommon, loDataset.Tables[1], tcFilepath, "Shortagetrade_" + tdAuctiondate.ToString("ddMMyyyy") + ".txt", ",") == null)
                return null;
            tblResult = loDataset.Tables[1];
            return loDataset.Tables[0];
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
            return oraprocedure.Fill(loLdcommon, "pkg_Shortdelivery.Positioncloseout", "p_angleselection", tnAngleselection, "p_backend", tcBackend, "p_mainstring", tcMainstring,
                "p_substring", tcSubstring, "p_dratleastavg", tnDratleastavg, "p_internalfilter", tcInternalfilter, "p_cashsettlementfilter", tcCashsettlementfilter,
                "p_markuppercentage", tnMarkuppercentage, "p_transactiondate", tdTransactiondate, "p_closeout", tcCloseout, "p_closeoutdate", tdCloseoutdate,
                "p_onmarketrate", tnOnmarketrate);
        }

        /// <summary>Saves the internal close-out of the XML file, of the kind given, on the close-out date. True when saved.</summary>
        public bool Positioncloseoutadd(string tcXmlfilename, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, DateTime tdCloseoutdate, string tcCloseout)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            return lcXmldata != null && oraprocedure.Execute(loLdcommon, "pkg_Shortdelivery.Positioncloseoutadd", "p_xmldata", lcXmldata, "p_closeoutdate", tdCloseoutdate,
                "p_closeout", tcCloseout);
        }

        /// <summary>Shortdelivery holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
