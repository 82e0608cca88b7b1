using System;

namespace Model
{
    /// <summary>GetClientRiskTemplate: the values DAL and BLL set and read on it.</summary>
    public class GetClientRiskTemplate
    {
        public string RiskTemplateID { get; set; }
        public string RiskTemplateCode { get; set; }
        public string RiskID { get; set; }
        public string MarginType { get; set; }
        public string M2MProfitBenefit { get; set; }
        public string M2MLossBenefit { get; set; }
        public string BookedProfitBenefit { get; set; }
        public string BookedLossBenefit { get; set; }
        public string AdditionalMarginPercent { get; set; }
        public string IngoreSpanMargin { get; set; }
        public string IngoreDervExpoMargin { get; set; }
        public string TopUpPerSpan { get; set; }
        public string TopUpPerExposure { get; set; }
        public string NROWNUMBER { get; set; }
        public string MarginOrderAllowed { get; set; }
        public string DeliveryOrderAllowed { get; set; }
        public string MarginPercent { get; set; }
        public string DeliveryPercent { get; set; }
        public string nPOA { get; set; }
        public string nBEN { get; set; }
        public string nCollat { get; set; }
        public string NSelect { get; set; }
        public string RiskIDName { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string ClientID { get; set; }
        public bool IsNewClient { get; set; }
        public string cBranchCode { get; set; }
        public string cFamily { get; set; }
        public string cDealerCode { get; set; }
        public string cTeamLeader { get; set; }
        public string cSubfamily { get; set; }
        public string cIntroducerCode { get; set; }
        public string cRelationshipCode { get; set; }
        public bool rowState { get; set; }
    }
}
