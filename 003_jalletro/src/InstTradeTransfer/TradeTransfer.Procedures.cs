/*
 * Drives the institutional trade-transfer and bulk-brokerage procedures. Each method passes its
 * arguments to the stored procedure of the same name through the caller's ldclasslibrary session,
 * as an empty output-name array followed by name/value pairs. The get methods return either a copy
 * of table 0 or the whole DataSet. The update and set methods instead report success by comparing
 * the session's gcErrormessage with ldclasslibrary.gcProcedureDone once the call returns. No
 * fields are used, so calls depend only on their arguments and the session.
 */
using System;
using System.Data;
using Ldcommon;

namespace InstTradeTransfer
{
    /// <summary>
    /// The TradeTransfer jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class TradeTransfer
    {
        /// <summary>
        /// Sends ten pairs with the same arguments as setDerBulkbrokerage but to a different
        /// procedure.
        /// </summary>
        public bool UpdateBulkBrokerage(ldclasslibrary loLdcommon, string tcXmlFilename,
            string tcCashsettlementfilter, bool tlProductchange, int tnProductcode, bool tlClientcodechange,
            string tcClientcode, bool tlTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateBulkBrokerage", new string[0],
                "tcXmlFilename", tcXmlFilename, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tlProductchange", tlProductchange, "tnProductcode", tnProductcode,
                "tlClientcodechange", tlClientcodechange, "tcClientcode", tcClientcode,
                "tlTerminal", tlTerminal, "tcStarttime", tcStarttime, "tcEndtime", tcEndtime,
                "tnClearingmethod", tnClearingmethod);
            // Success is read from the session after the call: true only when gcErrormessage
            // equals ldclasslibrary.gcProcedureDone. The rows in loResult play no part in the
            // answer.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Twelve pairs are sent, and tnBrokerage goes as a double. getDerBulkbrokerage takes the
        /// same arguments under the same names, so a change to one list usually means the same
        /// change to the other.
        /// </summary>
        public DataTable getBulkbrokeragedet(ldclasslibrary loLdcommon, double tnBrokerage, string tcBroktype,
            string tcBrokcode, string tcInstsettlementfilter, bool tlProductchange, int tnProductcode,
            bool tlClientcodechange, string tcClientcode, int tnIgnoreSpecialInd, string tcStarttime,
            string tcEndtime, int tnClearingexchange)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBulkbrokeragedet", new string[0],
                "tnBrokerage", tnBrokerage, "tcBroktype", tcBroktype, "tcBrokcode", tcBrokcode,
                "tcInstsettlementfilter", tcInstsettlementfilter, "tlProductchange", tlProductchange,
                "tnProductcode", tnProductcode, "tlClientcodechange", tlClientcodechange,
                "tcClientcode", tcClientcode, "tnIgnoreSpecialInd", tnIgnoreSpecialInd,
                "tcStarttime", tcStarttime, "tcEndtime", tcEndtime, "tnClearingexchange", tnClearingexchange);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Seventeen pairs are sent, and the DataSet comes back whole so every table the procedure
        /// yields reaches the caller.
        /// </summary>
        public DataSet getCumulativeClientTrade(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal,
            int tnInstmark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tlTbCashSegment,
            int tnProductcode, string tcTerminal, string tcStarttime, string tcEndtime,
            string tcEltalioTerminalid, int tnClearingmethod)
        {
            // The name here is sent as tnInstmark, with a lowercase m, while
            // getOrderandTradedetails and getOrderwiseTrade send tnInstMark. Each string goes as
            // written.
            DataSet loResult = loLdcommon.Ld_Procedure("getCumulativeClientTrade", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcClientCode", tcClientCode, "tcScripCode", tcScripCode,
                "tnBlockdeal", tnBlockdeal, "tnInstmark", tnInstmark, "tcBuySell", tcBuySell,
                "tnStrikeprice", tnStrikeprice, "tcOptiontype", tcOptiontype,
                "tlTbCashSegment", tlTbCashSegment, "tnProductcode", tnProductcode, "tcTerminal", tcTerminal,
                "tcStarttime", tcStarttime, "tcEndtime", tcEndtime,
                "tcEltalioTerminalid", tcEltalioTerminalid, "tnClearingmethod", tnClearingmethod);
            return loResult;
        }

        public DataTable getDerBulkbrokerage(ldclasslibrary loLdcommon, double tnBrokerage, string tcBroktype,
            string tcBrokcode, string tcInstsettlementfilter, bool tlProductchange, int tnProductcode,
            bool tlClientcodechange, string tcClientcode, int tnIgnoreSpecialInd, string tcStarttime,
            string tcEndtime, int tnClearingexchange)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDerBulkbrokerage", new string[0],
                "tnBrokerage", tnBrokerage, "tcBroktype", tcBroktype, "tcBrokcode", tcBrokcode,
                "tcInstsettlementfilter", tcInstsettlementfilter, "tlProductchange", tlProductchange,
                "tnProductcode", tnProductcode, "tlClientcodechange", tlClientcodechange,
                "tcClientcode", tcClientcode, "tnIgnoreSpecialInd", tnIgnoreSpecialInd,
                "tcStarttime", tcStarttime, "tcEndtime", tcEndtime, "tnClearingexchange", tnClearingexchange);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the contract XML file name and the brokerage amount as a double, then returns a
        /// copy of table 0.
        /// </summary>
        public DataTable getLotwiszalrifenage(ldclasslibrary loLdcommon, string tcContractxmlfile,
            double tnBrokerageamount)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getLotwiszalrifenage", new string[0],
                "tcContractxmlfile", tcContractxmlfile, "tnBrokerageamount", tnBrokerageamount);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes the same seventeen arguments as getOrderwiseTrade and sends them under identical
        /// names, returning the whole DataSet.
        /// </summary>
        public DataSet getOrderandTradedetails(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal,
            int tnInstMark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tlTbCashSegment,
            int tnProductcode, string tcTerminal, string tcStarttime, string tcEndtime,
            string tcEltalioTerminalid, int tnClearingmethod)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getOrderandTradedetails", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcClientCode", tcClientCode, "tcScripCode", tcScripCode,
                "tnBlockdeal", tnBlockdeal, "tnInstMark", tnInstMark, "tcBuySell", tcBuySell,
                "tnStrikeprice", tnStrikeprice, "tcOptiontype", tcOptiontype,
                "tlTbCashSegment", tlTbCashSegment, "tnProductcode", tnProductcode, "tcTerminal", tcTerminal,
                "tcStarttime", tcStarttime, "tcEndtime", tcEndtime,
                "tcEltalioTerminalid", tcEltalioTerminalid, "tnClearingmethod", tnClearingmethod);
            return loResult;
        }

        public DataSet getOrderwiseTrade(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal,
            int tnInstMark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tlTbCashSegment,
            int tnProductcode, string tcTerminal, string tcStarttime, string tcEndtime,
            string tcEltalioTerminalid, int tnClearingmethod)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getOrderwiseTrade", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcClientCode", tcClientCode, "tcScripCode", tcScripCode,
                "tnBlockdeal", tnBlockdeal, "tnInstMark", tnInstMark, "tcBuySell", tcBuySell,
                "tnStrikeprice", tnStrikeprice, "tcOptiontype", tcOptiontype,
                "tlTbCashSegment", tlTbCashSegment, "tnProductcode", tnProductcode, "tcTerminal", tcTerminal,
                "tcStarttime", tcStarttime, "tcEndtime", tcEndtime,
                "tcEltalioTerminalid", tcEltalioTerminalid, "tnClearingmethod", tnClearingmethod);
            return loResult;
        }

        /// <summary>
        /// Twelve pairs are sent. tnValue, tcValue and tlFbOption take the places that the
        /// cumulative and order calls use for strike price, option type and the cash-segment flag.
        /// </summary>
        public DataTable getRoundoffClientTrade(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal,
            int tnInstMark, string tcBuySell, int tnValue, string tcValue, bool tlFbOption,
            int tnClearingmethod)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getRoundoffClientTrade", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcClientCode", tcClientCode, "tcScripCode", tcScripCode,
                "tnBlockdeal", tnBlockdeal, "tnInstMark", tnInstMark, "tcBuySell", tcBuySell,
                "tnValue", tnValue, "tcValue", tcValue, "tlFbOption", tlFbOption,
                "tnClearingmethod", tnClearingmethod);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the same ten pairs as UpdateBulkBrokerage to setDerBulkbrokerage.
        /// </summary>
        public bool setDerBulkbrokerage(ldclasslibrary loLdcommon, string tcXmlFilename,
            string tcCashsettlementfilter, bool tlProductchange, int tnProductcode, bool tlClientcodechange,
            string tcClientcode, bool tlTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("setDerBulkbrokerage", new string[0],
                "tcXmlFilename", tcXmlFilename, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tlProductchange", tlProductchange, "tnProductcode", tnProductcode,
                "tlClientcodechange", tlClientcodechange, "tcClientcode", tcClientcode,
                "tlTerminal", tlTerminal, "tcStarttime", tcStarttime, "tcEndtime", tcEndtime,
                "tnClearingmethod", tnClearingmethod);
            // As in UpdateBulkBrokerage, the result is true only when the session's gcErrormessage
            // equals gcProcedureDone after the call.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Sends the contract XML file with tnClearingmethod instead of a brokerage amount, and
        /// returns a string rather than rows.
        /// </summary>
        public string setLotwiszalrifenage(ldclasslibrary loLdcommon, string tcContractxmlfile,
            int tnClearingmethod)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("setLotwiszalrifenage", new string[0],
                "tcContractxmlfile", tcContractxmlfile, "tnClearingmethod", tnClearingmethod);
            // The answer is whatever Ld_Firstvalue takes from the returned DataSet; gcErrormessage
            // is not consulted here.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
