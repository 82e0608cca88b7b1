/*
 * Groups a risk template's numeric settings with the client and hierarchy codes attached to it, as
 * mutable auto-properties with no logic. Numbers come as int for most settings, such as
 * M2MProfitBenefit and MarginOrderAllowed, and as double for the fractional ones. Codes and names
 * are strings that stay null until set.
 */
using System;

namespace Model
{
    /// <summary>GetClientRiskTemplate: the values DAL and BLL set and read on it.</summary>
    public class GetClientRiskTemplate
    {
        public int RiskTemplateID { get; set; }
        public string RiskTemplateCode { get; set; }
        public int RiskID { get; set; }
        public string MarginType { get; set; }
        public int M2MProfitBenefit { get; set; }
        public int M2MLossBenefit { get; set; }
        public int BookedProfitBenefit { get; set; }
        public int BookedLossBenefit { get; set; }
        /// <summary>
        /// AdditionalMarginPercent, TopUpPerSpan, TopUpPerExposure, MarginPercent and
        /// DeliveryPercent are the only doubles. The other numeric settings are int, so a computed
        /// value assigned through a cast loses its fraction: (int)2.9 gives 2.
        /// </summary>
        public double AdditionalMarginPercent { get; set; }
        public int IngoreSpanMargin { get; set; }
        public int IngoreDervExpoMargin { get; set; }
        public double TopUpPerSpan { get; set; }
        public double TopUpPerExposure { get; set; }
        public int NROWNUMBER { get; set; }
        public int MarginOrderAllowed { get; set; }
        public int DeliveryOrderAllowed { get; set; }
        public double MarginPercent { get; set; }
        public double DeliveryPercent { get; set; }
        public int nPOA { get; set; }
        public int nBEN { get; set; }
        public int nCollat { get; set; }
        public int NSelect { get; set; }
        public string RiskIDName { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public int ClientID { get; set; }
        /// <summary>
        /// IsNewClient is the only bool. It defaults to false, so a newly constructed instance
        /// reads as not new until the property is set.
        /// </summary>
        public bool IsNewClient { get; set; }
        public string cBranchCode { get; set; }
        public string cFamily { get; set; }
        public string cDealerCode { get; set; }
        public string cTeamLeader { get; set; }
        public string cSubfamily { get; set; }
        public string cIntroducerCode { get; set; }
        public string cRelationshipCode { get; set; }
        /// <summary>
        /// rowState is plain text. No fixed set of values is enforced here, so any string, or null,
        /// is accepted.
        /// </summary>
        public string rowState { get; set; }
    }
}
