/*
 * Groups the options applied to a range of clients in a single call. These are the firm, user
 * action and branch; from/to bounds for families and clients; an interest rate and grace period;
 * and a long list of per-option flags. Apart from icintrate (a double) and icgraceperiod (a
 * short), every value is a string, so each flag carries whatever text the caller sets.
 */
using System;

namespace Model
{
    /// <summary>CliGlobalOptionParam: the values DAL and BLL set and read on it.</summary>
    public class CliGlobalOptionParam
    {
        public string icfirmnumber { get; set; }
        public string icuseraction { get; set; }
        public string icbranchcode { get; set; }
        /// <summary>
        /// The family and client from/to bounds are plain strings, and the class enforces no
        /// ordering between them.
        /// </summary>
        public string icfamilyfrom { get; set; }
        public string icfamilyto { get; set; }
        public string icclientfrom { get; set; }
        public string icclientto { get; set; }
        public double icintrate { get; set; }
        /// <summary>
        /// icgraceperiod is a short, so values above 32767 cannot be stored in it.
        /// </summary>
        public short icgraceperiod { get; set; }
        public string iconesidebrok { get; set; }
        public string icdelbrok { get; set; }
        public string icprintcontract { get; set; }
        public string icprintbill { get; set; }
        public string icpostspanmargin { get; set; }
        public string icexchmarginrules { get; set; }
        public string iccontractdel { get; set; }
        public string icbilldel { get; set; }
        public string icsharesdel { get; set; }
        public string icdematstatus { get; set; }
        public string iceconfirm { get; set; }
        public string icbuytrans { get; set; }
        public string icselltrans { get; set; }
        public string icprioritygrade { get; set; }
        public string icLatepaymentflag { get; set; }
        public string icBrokerageOptionflag { get; set; }
        public string icPrintathoflag { get; set; }
        public string icMarginCalculation { get; set; }
        public string icDeliverystatusflag { get; set; }
        public string icGeneralOptionflag { get; set; }
        public string icBuyTransactionflag { get; set; }
        public string icSellTransactionflag { get; set; }
        public string icDematGradation { get; set; }
        public string icActive { get; set; }
        public string icActInActive { get; set; }
        public string icAuthorization { get; set; }
        public string icEconfirmationFlag { get; set; }
        /// <summary>
        /// idReactivationdate is a string, not a DateTime, so its format is not checked here.
        /// </summary>
        public string idReactivationdate { get; set; }
        public string icoption { get; set; }
        /// <summary>
        /// The chk and txt members are strings too, and txtCashMargin is not parsed as a number
        /// here.
        /// </summary>
        public string chkMargSep { get; set; }
        public string chkCrgCFMArg { get; set; }
        public string chkExSpanMarg { get; set; }
        public string chkMTMMarg { get; set; }
        public string chkSpanMargtoMarg { get; set; }
        public string txtCashMargin { get; set; }
    }
}
