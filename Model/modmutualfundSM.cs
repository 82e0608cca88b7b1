/*
 * Gathers two kinds of values on one object: text fields for a transaction line, and scheme-level
 * settings held as long limits, text flags and dates. The class is a bare container with public
 * setters. It enforces no order between minimum and maximum values or between start and end dates,
 * so callers must check those themselves.
 */
using System;

namespace Model
{
    /// <summary>modmutualfundSM: the values DAL and BLL set and read on it.</summary>
    public class modmutualfundSM
    {
        public string ExchangePartcode { get; set; }
        public string TransactionCode { get; set; }
        public string SettlementNumber { get; set; }
        public string TransferDeedNo { get; set; }
        public string Amc { get; set; }
        public string Folio { get; set; }
        public string Euin { get; set; }
        /// <summary>
        /// Quantity and Amount are strings, so they carry text exactly as given; any arithmetic
        /// needs an explicit parse by the caller, which can fail on non-numeric text.
        /// </summary>
        public string Quantity { get; set; }
        public string DetailsReference { get; set; }
        public string TransactionType { get; set; }
        public string AuditTrailnumber { get; set; }
        public string Amount { get; set; }
        public string InstrumentRefNo { get; set; }
        public string SchemeReferenceNumber { get; set; }
        public string Status { get; set; }
        public string cfirmnumber { get; set; }
        public string cexchangecode { get; set; }
        public string cuniquecode { get; set; }
        public string cschemecode { get; set; }
        public string crtaschemecode { get; set; }
        public string camcschemecode { get; set; }
        public string cisincode { get; set; }
        public string camccode { get; set; }
        public string cschemetype { get; set; }
        public string cschemeplan { get; set; }
        public string cschemename { get; set; }
        public string cpurchaseallowed { get; set; }
        public string cpurtransactionmode { get; set; }
        /// <summary>
        /// The long limits hold only whole numbers, so a value such as 500.50 cannot be stored
        /// until the caller rounds or truncates it.
        /// </summary>
        public long nminpurchaseamt { get; set; }
        public long naddtionpuramtmultiple { get; set; }
        public long nmaxpurchaseamt { get; set; }
        public long npuramtmultiplier { get; set; }
        /// <summary>
        /// Cut-off times are plain text; no time type or format is imposed.
        /// </summary>
        public string cpurcutofftime { get; set; }
        public string credemptionallowed { get; set; }
        public string credemtransactionmode { get; set; }
        public long nminredemptionqty { get; set; }
        public long nredemqtymultiplier { get; set; }
        public long nmaxredemptionqty { get; set; }
        public long nminredemptionamt { get; set; }
        public long nmaxredemptionamt { get; set; }
        public long nredemptionmultiple { get; set; }
        public string credemptioncutofftime { get; set; }
        public string crtaagentcode { get; set; }
        /// <summary>
        /// An int flag that reads 0 when unset, unlike the text flags around it, which read null.
        /// </summary>
        public int namcactiveflag { get; set; }
        public string cdivireinvestflag { get; set; }
        public string csipflag { get; set; }
        public string cstpflag { get; set; }
        public string cswpflag { get; set; }
        public string cswitchflag { get; set; }
        public string csettlementtype { get; set; }
        public string camcind { get; set; }
        public long nfacevalue { get; set; }
        /// <summary>
        /// Both dates read DateTime.MinValue when unset, and nothing here checks that dstartdate
        /// comes before denddate.
        /// </summary>
        public DateTime dstartdate { get; set; }
        public DateTime denddate { get; set; }
        public string cexitloadflag { get; set; }
        public string cexitload { get; set; }
        public string clockinperflag { get; set; }
        public long nlockinperiod { get; set; }
        public string cchannelpartner { get; set; }
    }
}
