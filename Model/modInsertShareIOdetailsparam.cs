/*
 * Parameter bag that bundles one getSettlementMaster reference with a date and string codes. It
 * has no logic, so Qty arrives as text and any numeric parsing is left to whatever reads it.
 */
using System;

namespace Model
{
    /// <summary>modInsertShareIOdetailsparam: the values DAL and BLL set and read on it.</summary>
    public class modInsertShareIOdetailsparam
    {
        public getSettlementMaster SelectedBseEXchItem { get; set; }
        public DateTime Sharedt { get; set; }
        public string Code { get; set; }
        public string SecondCode { get; set; }
        public string ThirdCode { get; set; }
        public string BrokCode { get; set; }
        public string BrokCode2 { get; set; }
        public string Qty { get; set; }
        public string BnkCd { get; set; }
        public string TransType { get; set; }
    }
}
