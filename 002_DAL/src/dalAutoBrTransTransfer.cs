/*
 * Each method passes its arguments to one stored procedure through dalProcedure as parameter names
 * paired with values. Reads go through Table and return rows; saves go through Execute and return
 * its string. The Database is resolved once in the constructor from the user object. That object
 * also supplies the firm number sent first to every procedure and the user name sent last to every
 * save.
 */
using System;
using System.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// The automatic branch trade transfer: the clients' trades (or, for a transfer to another client,
    /// their net rates) for the filters given, the OFS trade details of a settlement, and the saves
    /// of the transfer, the OFS transfer, the round-off brokerage and the edited daily trades, each
    /// handed an XML file the business layer writes.
    /// </summary>
    public class dalAutoBrTransTransfer : DalDispose
    {
        /// <summary>
        /// Chosen per user by DBHelper in the constructor and reused for every call on this
        /// instance.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        /// <summary>
        /// Source of FirmNumber for every procedure and of UserName for the saves.
        /// </summary>
        private modUser CurrUserObj;

        public dalAutoBrTransTransfer(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// The filter strings are passed through untouched, so their syntax is whatever
        /// USP_GET_CLIENTTRADESFORBRANCHTRANSFER expects.
        /// </summary>
        public DataTable Clienttradesforbranchtransfer(int tnOption, string tcCashsettlementfilter, string tcFosettlementfilter, string tcFlag,
            DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcTerminalfilter, int tnInstitutionalmarker,
            string tcProductfilter, string tcTransactiontype, string tcTerminalcodefilter, string tcTradenumber, string tcTradesource, string tcCpCode)
        {
            // Arguments are given as a parameter name followed by its value, so adding a parameter
            // means adding both entries side by side.
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTTRADESFORBRANCHTRANSFER",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "INOPTION", tnOption, "ICCASHSETTLEMENTFILTER", tcCashsettlementfilter,
                "ICFOSETTLEMENTFILTER", tcFosettlementfilter, "ICFLAG", tcFlag, "IDSTARTDATE", tdStartdate, "IDENDDATE", tdEnddate,
                "ICCLIENTFILTER", tcClientfilter, "ICSCRIPFILTER", tcScripfilter, "ICTERMINALFILTER", tcTerminalfilter,
                "ININSTITUTIONALMARKER", tnInstitutionalmarker, "ICPRODUCTFILTER", tcProductfilter, "ICTRANSACTIONTYPE", tcTransactiontype,
                "ICTERMINALCODEFILTER", tcTerminalcodefilter, "ICTRADENUMBER", tcTradenumber, "ICTRADESOURCE", tcTradesource, "ICCPCODE", tcCpCode);
        }

        /// <summary>
        /// Takes the same filters as Clienttradesforbranchtransfer, plus the target client code,
        /// the transaction date and a product change with its product code.
        /// </summary>
        public DataTable Netrateforbranchtransfer(int tnOption, string tcCashsettlementfilter, string tcFosettlementfilter, string tcFlag,
            DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcTerminalfilter, int tnInstitutionalmarker,
            string tcProductfilter, string tcTransactiontype, string tcTerminalcodefilter, string tcTradenumber, string tcTradesource, string tcCpCode,
            string tcTrfClientcode, DateTime tdTransactiondate, bool tlProductchange, int tnProductcode)
        {
            // The product change flag goes as a bool under INPRODUCTCHANGE, next to the integer
            // product code.
            return dalProcedure.Table(moDatabase, "USP_GET_NETRATEFORBRANCHTRANSFER",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "INOPTION", tnOption, "ICCASHSETTLEMENTFILTER", tcCashsettlementfilter,
                "ICFOSETTLEMENTFILTER", tcFosettlementfilter, "ICFLAG", tcFlag, "IDSTARTDATE", tdStartdate, "IDENDDATE", tdEnddate,
                "ICCLIENTFILTER", tcClientfilter, "ICSCRIPFILTER", tcScripfilter, "ICTERMINALFILTER", tcTerminalfilter,
                "ININSTITUTIONALMARKER", tnInstitutionalmarker, "ICPRODUCTFILTER", tcProductfilter, "ICTRANSACTIONTYPE", tcTransactiontype,
                "ICTERMINALCODEFILTER", tcTerminalcodefilter, "ICTRADENUMBER", tcTradenumber, "ICTRADESOURCE", tcTradesource, "ICCPCODE", tcCpCode,
                "ICTRFCLIENTCODE", tcTrfClientcode, "IDTRANSACTIONDATE", tdTransactiondate, "INPRODUCTCHANGE", tlProductchange,
                "INPRODUCTCODE", tnProductcode);
        }

        /// <summary>
        /// Saves the transfer described by the XML file under the current user, passing the
        /// institutional marker as given.
        /// </summary>
        public string setClienttradesforbrtrf(string tcXmlfile, int tnInstmarker)
        {
            return dalProcedure.Execute(moDatabase, "USP_SET_CLIENTTRADESFORBRTRF",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLFILE", tcXmlfile, "ININSTMARKER", tnInstmarker, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>
        /// Reads OFS trade details for one client, scrip and buy or sell side on a transaction
        /// date, with exchange, group, vallan and allocation method passed through.
        /// </summary>
        public DataTable getOFSTrandet(string tcExchcode, string tcGroupcode, string tcVallan, DateTime tdTransactiondate,
            string tcClientcode, string tcScripcode, string tcBuysell, string tcAllocationmethod)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_OFSTRANDET",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICEXCHCODE", tcExchcode, "ICGROUPCODE", tcGroupcode, "ICVALLAN", tcVallan,
                "IDTRANSACTIONDATE", tdTransactiondate, "ICCLIENTCODE", tcClientcode, "ICSCRIPCODE", tcScripcode,
                "ICBUYSELL", tcBuysell, "ICALLOCATIONMETHOD", tcAllocationmethod);
        }

        /// <summary>
        /// Posts the OFS transfer in the XML file for the given client, scrip, exchange, vallan,
        /// group and date, stamped with the current user.
        /// </summary>
        public string UpdateOfsTrftran(string tcXmlfile, string tcClientcode, string tcScripcode, string tcExchcode, string tcVallan,
            string tcGroupcode, DateTime tdTrandate)
        {
            return dalProcedure.Execute(moDatabase, "USP_UPDATE_OFSTRFTRAN",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLFILE", tcXmlfile, "ICCLIENTCODE", tcClientcode, "ICSCRIPCODE", tcScripcode,
                "ICEXCHCODE", tcExchcode, "ICVALLAN", tcVallan, "ICGROUPCODE", tcGroupcode, "IDTRANDATE", tdTrandate, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>
        /// The round-off save takes only the XML file and the intraday flag besides the firm and
        /// user.
        /// </summary>
        public string SetRoundOffBrokerage(string tcXmlfile, bool tlIntraday)
        {
            return dalProcedure.Execute(moDatabase, "USP_SET_ROUNDOFFBROKERAGE",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLFILE", tcXmlfile, "ININTRADAY", tlIntraday, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>
        /// Sends the exchange, book type and settlement of the edit and, separately, the clearing
        /// exchange, book type and settlement, together with the transaction type and the XML file.
        /// </summary>
        public string UpdateClDailytranedit(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcXmlfile, string tcTrantype,
            string tcClearexchcode, string tcClearbooktypecode, int tnClearsettlement)
        {
            return dalProcedure.Execute(moDatabase, "USP_UPDATE_CLDAILYTRANEDIT",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICEXCHCODE", tcExchcode, "ICBOOKTYPECODE", tcBooktypecode, "INSETTLEMENT", tnSettlement,
                "ICXMLFILE", tcXmlfile, "ICTRANTYPE", tcTrantype, "ICCLEAREXCHCODE", tcClearexchcode, "ICCLEARBOOKTYPECODE", tcClearbooktypecode,
                "INCLEARSETTLEMENT", tnClearsettlement, "ICUSER", CurrUserObj.UserName);
        }
    }
}
