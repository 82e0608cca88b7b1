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

        /// <summary>Shortdelivery holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
