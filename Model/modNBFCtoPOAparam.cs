/*
 * Large parameter bag for one operation, mixing date filters, int switches, string filters and one
 * getSettlementMaster reference. It has no logic, so no member's value is checked, defaulted or
 * linked to another. Many tn-prefixed members are strings while similarly prefixed ones are ints,
 * so callers must supply each in its declared type.
 */
using System;

namespace Model
{
    /// <summary>modNBFCtoPOAparam: the values DAL and BLL set and read on it.</summary>
    public class modNBFCtoPOAparam
    {
        public string tcoption { get; set; }
        /// <summary>
        /// Nullable, unlike Marketdt and most other dates here, so it can stay null while an unset
        /// non-nullable date reads as DateTime.MinValue.
        /// </summary>
        public DateTime? Trasdt { get; set; }
        public int tnSegmentid { get; set; }
        /// <summary>
        /// Dates such as Execdt, tdPayoutdate, Transferdt, PoaHldgdt and Poadate are strings, so
        /// their format is set by whoever fills them and they are never parsed here.
        /// </summary>
        public string Execdt { get; set; }
        public DateTime Marketdt { get; set; }
        public string tcFromdpid { get; set; }
        public string tcFromdpcode { get; set; }
        public double tnPledgeamount { get; set; }
        public int tnExchangepledge { get; set; }
        /// <summary>
        /// A string despite its tn prefix, so numeric values arrive as text, while tnSebimtfmarkup
        /// below is an int.
        /// </summary>
        public string tnTurnovermarkup { get; set; }
        public DateTime tdStartdate { get; set; }
        public DateTime tdEnddate { get; set; }
        public string tnSpanmarkup { get; set; }
        public string tnIgnoresebimtfclient { get; set; }
        public string tcToPledgeedpid { get; set; }
        public string tcToPledgeedpcode { get; set; }
        public int tnSebimtfmarkup { get; set; }
        public string tnApplyelmrate { get; set; }
        public int tnReversemarkup { get; set; }
        /// <summary>
        /// A single string, so whatever XML text it carries is stored without being parsed or
        /// validated.
        /// </summary>
        public string tcXmlfile { get; set; }
        public int tnToSegmentid { get; set; }
        public string tnAboveamount { get; set; }
        public string tdPayoutdate { get; set; }
        public double tnAdditionalpercentage { get; set; }
        public string tnCompanyhaircut { get; set; }
        public string tnExcluderepledge { get; set; }
        public string tnUseAgreementnumber { get; set; }
        public string tnUseMTFPledgeStk { get; set; }
        public string tnspecialriskpolicy { get; set; }
        public string tcNodelfilter { get; set; }
        public string tcPhysicalfilter { get; set; }
        public string tcDematfilter { get; set; }
        public string tcSettlementfilter { get; set; }
        public string Transferdt { get; set; }
        public string FirmCode { get; set; }
        public string PoaHldgdt { get; set; }
        public string nPoawithnbfc { get; set; }
        public string nIncludeExpectpayout { get; set; }
        public string tcBeneficiaryfilter { get; set; }
        public string tcMachinIP { get; set; }
        public string tcEntryDoneAt { get; set; }
        public int tnOnlyunpledge { get; set; }
        public string creason { get; set; }
        /// <summary>
        /// Holds a reference to a getSettlementMaster instance and is null until assigned.
        /// </summary>
        public getSettlementMaster SelectedBseEXchItem { get; set; }
        public string Poadate { get; set; }
        public int tnSebimtfshortageMovement { get; set; }
        public string tcStatusfilter { get; set; }
        public string tnNbfceligiblescrips { get; set; }
        public string tcBentransfertofilter { get; set; }
        public string tnProductshortage { get; set; }
        public int tnNormalTransfer { get; set; }
        public int tnSebimtfshortage { get; set; }
        public int tnSebimtfcredit { get; set; }
        public DateTime tdFinupto { get; set; }
        public int tnSebimtfdisapprovedscrips { get; set; }
        public int tnIgnoreelm { get; set; }
        public DateTime Vardt { get; set; }
        public DateTime tdPledgedate { get; set; }
        public int tnDonotSquareoff { get; set; }
        public int tnReverseTransfer { get; set; }
        public int Formula { get; set; }
        /// <summary>
        /// Startdt and Enddt are nullable, while tdStartdate and tdEnddate above are not, so the
        /// two date ranges are separate stores that this type never compares.
        /// </summary>
        public DateTime? Startdt { get; set; }
        public DateTime? Enddt { get; set; }
        public int tnIncludemargin { get; set; }
        public int tnClearbalance { get; set; }
        public DateTime tdSpandate { get; set; }
        public int tnIncludecashvar { get; set; }
        public string tcPledgeecode { get; set; }
        public double tnMinimumamount { get; set; }
        public int tnIncludebenmargin { get; set; }
        public string tcIncludesebimtf { get; set; }
        public string DisableCtrl { get; set; }
        public string DateSetting { get; set; }
    }
}
