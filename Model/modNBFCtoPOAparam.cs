using System;

namespace Model
{
    /// <summary>modNBFCtoPOAparam: the values DAL and BLL set and read on it.</summary>
    public class modNBFCtoPOAparam
    {
        public string tcoption { get; set; }
        public string Trasdt { get; set; }
        public int tnSegmentid { get; set; }
        public string Execdt { get; set; }
        public string Marketdt { get; set; }
        public string tcFromdpid { get; set; }
        public string tcFromdpcode { get; set; }
        public string tnPledgeamount { get; set; }
        public string tnExchangepledge { get; set; }
        public string tnTurnovermarkup { get; set; }
        public DateTime tdStartdate { get; set; }
        public DateTime tdEnddate { get; set; }
        public string tnSpanmarkup { get; set; }
        public string tnIgnoresebimtfclient { get; set; }
        public string tcToPledgeedpid { get; set; }
        public string tcToPledgeedpcode { get; set; }
        public string tnSebimtfmarkup { get; set; }
        public string tnApplyelmrate { get; set; }
        public string tnReversemarkup { get; set; }
        public string tcXmlfile { get; set; }
        public string tnToSegmentid { get; set; }
        public string tnAboveamount { get; set; }
        public string tdPayoutdate { get; set; }
        public string tnAdditionalpercentage { get; set; }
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
        public string tnOnlyunpledge { get; set; }
        public string creason { get; set; }
        public getSettlementMaster SelectedBseEXchItem { get; set; }
        public string Poadate { get; set; }
        public int tnSebimtfshortageMovement { get; set; }
        public string tcStatusfilter { get; set; }
        public string tnNbfceligiblescrips { get; set; }
        public string tcBentransfertofilter { get; set; }
        public string tnProductshortage { get; set; }
        public string tnNormalTransfer { get; set; }
        public string tnSebimtfshortage { get; set; }
        public string tnSebimtfcredit { get; set; }
        public string tdFinupto { get; set; }
        public string tnSebimtfdisapprovedscrips { get; set; }
        public string tnIgnoreelm { get; set; }
        public string Vardt { get; set; }
        public string tdPledgedate { get; set; }
        public string tnDonotSquareoff { get; set; }
        public string tnReverseTransfer { get; set; }
        public int Formula { get; set; }
        public string Startdt { get; set; }
        public string Enddt { get; set; }
        public string tnIncludemargin { get; set; }
        public string tnClearbalance { get; set; }
        public string tdSpandate { get; set; }
        public string tnIncludecashvar { get; set; }
        public string tcPledgeecode { get; set; }
        public string tnMinimumamount { get; set; }
        public string tnIncludebenmargin { get; set; }
        public string tcIncludesebimtf { get; set; }
        public string DisableCtrl { get; set; }
        public string DateSetting { get; set; }
    }
}
