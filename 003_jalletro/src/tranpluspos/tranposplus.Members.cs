using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace tranpluspos
{
    /// <summary>
    /// The position reports and markings DAL asks tranposplus for besides the ones written out
    /// in full: each runs its procedure of package pkg_tranposplus on the session's connection;
    /// a save takes the rows the user chose from the XML file. The status is left in the
    /// session's gcErrormessage.
    /// </summary>
    public partial class tranposplus : IDisposable
    {
        /// <summary>
        /// The clients (or scrips, by the angle) with cash and F&amp;O business, within the client
        /// code and name ranges and filter, by the contract options given, as on the date.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend,
            ldclasslibrary loLdcommon, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter,
            int tnPrintbouncedcontract, int tnOnlyfailure, string tcGroupcriteria, int tnMergedcontract, DateTime tdTransactiondate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_tranposplus.getClientlisttable", "p_angleselection", tnAngleselection, "p_ordercriteria", tcOrdercriteria,
                "p_cashstring", tcCashstring, "p_fostring", tcFostring, "p_startclientcode", tcStartclientcode, "p_endclientcode", tcEndclientcode,
                "p_startclientname", tcStartclientname, "p_endclientname", tcEndclientname, "p_clientfilter", tcClientfilter, "p_printbouncedcontract", tnPrintbouncedcontract,
                "p_onlyfailure", tnOnlyfailure, "p_groupcriteria", tcGroupcriteria, "p_mergedcontract", tnMergedcontract, "p_transactiondate", tdTransactiondate);
        }

        /// <summary>
        /// The clients' net outstanding position in cash and F&amp;O together: by client and scrip
        /// filters, the having filters and transaction types of each segment, their settlements
        /// and the notional filter; with the brought-forward positions when tlIncludebf, and the
        /// options valued at the previous close when tlOptionsatprevclose.
        /// </summary>
        public DataTable cashplusfonetoutstandingposition(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter,
            string tcCashtransactiontype, string tcFotransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, ldclasslibrary loLdcommon, string tcNotionalfilter,
            bool tlIncludebf, bool tlBrowsedata, bool tlOptionsatprevclose = false)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_tranposplus.cashplusfonetoutstandingposition", "p_angleselection", tnAngleselection, "p_clientfilter", tcClientfilter,
                "p_scripfilter", tcScripfilter, "p_cashhavingfilter", tcCashhavingfilter, "p_fohavingfilter", tcFohavingfilter, "p_cashtransactiontype", tcCashtransactiontype,
                "p_fotransactiontype", tcFotransactiontype, "p_cashsettlementfilter", tcCashsettlementfilter, "p_fosettlementfilter", tcFosettlementfilter,
                "p_notionalfilter", tcNotionalfilter, "p_includebf", tlIncludebf ? 1 : 0, "p_browsedata", tlBrowsedata ? 1 : 0, "p_optionsatprevclose", tlOptionsatprevclose ? 1 : 0);
        }

        /// <summary>
        /// Marks the commodity positions of the XML file for delivery at the rate of delivery,
        /// for the contracts of the filter. True when marked.
        /// </summary>
        public bool Updatecommoditydeliverymarking(ldclasslibrary loLdcommon, string tcXmlfilename, double tnRateofdelivery, string tcFiltercriteria)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            return lcXmldata != null && oraprocedure.Execute(loLdcommon, "pkg_tranposplus.Updatecommoditydeliverymarking", "p_xmldata", lcXmldata,
                "p_rateofdelivery", tnRateofdelivery, "p_filtercriteria", tcFiltercriteria);
        }

        /// <summary>
        /// The lot transaction entries between the two dates whose computed net quantity differs
        /// from the recorded quantity.
        /// </summary>
        public DataTable updatelottransaction(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_tranposplus.updatelottransaction", "p_angleselection", tnAngleselection, "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        /// <summary>
        /// The contracts of the clients in the filter, in the contract, cash and F&amp;O
        /// settlements of the filters, within the client code and name ranges.
        /// </summary>
        public DataTable Contractdetails(int tnAngleselection, string tcClientfilter, string tcContractsettlementfilter, ldclasslibrary loLdcommon, string tcStartclientcode,
            string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcCashsettlementfilter, string tcFosettlementfilter)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_tranposplus.Contractdetails", "p_angleselection", tnAngleselection, "p_clientfilter", tcClientfilter,
                "p_contractsettlementfilter", tcContractsettlementfilter, "p_startclientcode", tcStartclientcode, "p_endclientcode", tcEndclientcode,
                "p_startclientname", tcStartclientname, "p_endclientname", tcEndclientname, "p_cashsettlementfilter", tcCashsettlementfilter, "p_fosettlementfilter", tcFosettlementfilter);
        }

        /// <summary>
        /// The clients' transactions in cash and F&amp;O together, by the same filters as their
        /// net outstanding position, of the stock exchange and within the client ranges given.
        /// </summary>
        public DataTable cashplusfotransaction(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter,
            string tcCashtransactiontype, string tcFotransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, ldclasslibrary loLdcommon, int tnDatasessionid,
            string tcBackend, int tnStockexchangecode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, bool tlStellar)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_tranposplus.cashplusfotransaction", "p_angleselection", tnAngleselection, "p_clientfilter", tcClientfilter,
                "p_scripfilter", tcScripfilter, "p_cashhavingfilter", tcCashhavingfilter, "p_fohavingfilter", tcFohavingfilter, "p_cashtransactiontype", tcCashtransactiontype,
                "p_fotransactiontype", tcFotransactiontype, "p_cashsettlementfilter", tcCashsettlementfilter, "p_fosettlementfilter", tcFosettlementfilter,
                "p_stockexchangecode", tnStockexchangecode, "p_startclientcode", tcStartclientcode, "p_endclientcode", tcEndclientcode, "p_startclientname", tcStartclientname,
                "p_endclientname", tcEndclientname, "p_stellar", tlStellar ? 1 : 0);
        }

        /// <summary>
        /// Changes the strike prices of the positions of the XML file by the strike file (with the
        /// bonus multiplier, the reduction value and the rate given) on the transaction date.
        /// Returns the status.
        /// </summary>
        public string Strikemodification(ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcPositionxmlfilename, string tcStrikexmlfile, ldclasslibrary loAldeRia,
            double tnBonusmultiplier, double tnReductionvalue, double tnHavalarate)
        {
            string lcPositions = oraprocedure.Xmldata(loLdcommon, tcPositionxmlfilename);
            string lcStrikes = lcPositions == null ? null : oraprocedure.Xmldata(loLdcommon, tcStrikexmlfile);
            if (lcStrikes != null)
                oraprocedure.Execute(loLdcommon, "pkg_tranposplus.Strikemodification", "p_xmldata", lcPositions, "p_strikedata", lcStrikes, "p_transactiondate", tdTransactiondate,
                    "p_bonusmultiplier", tnBonusmultiplier, "p_reductionvalue", tnReductionvalue, "p_havalarate", tnHavalarate);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// The F&amp;O close-out of the clients' open positions on the close-out date (by client,
        /// scrip and having filters) in the exchange, book type and settlement given, written
        /// to a file in tcFilepath. Returns the close-out.
        /// </summary>
        public DataSet focloseout(int tnAngleselection, string tcClientfilter, string tcScripfilter, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcFilepath, ldclasslibrary loLdcommon, int tnSeperatefile, string tcExchangeoperation)
        {
            DataSet loDataset = oraprocedure.FillSet(loLdcommon, "pkg_tranposplus.focloseout", 1, "p_angleselection", tnAngleselection, "p_clientfilter", tcClientfilter,
                "p_scripfilter", tcScripfilter, "p_closeoutdate", tdCloseoutdate, "p_fohavingfilter", tcFohavingfilter, "p_exchangecode", tcExchangecode,
                "p_booktypecode", tcBooktypecode, "p_settlement", tnSettlement, "p_seperatefile", tnSeperatefile, "p_exchangeoperation", tcExchangeoperation);
            if (loDataset == null || oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Focloseout_" + tdCloseoutdate.ToString("ddMMyyyy") + ".txt", ",") == null)
                return null;
            return loDataset;
        }

        /// <summary>tranposplus holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
