using System;

namespace Model
{
    /// <summary>ModFEPreferenceDetails: the values DAL and BLL set and read on it.</summary>
    public class ModFEPreferenceDetails
    {
        public string marginAllowed { get; set; }
        public string nCrforsale { get; set; }
        public string deliveryMarginPercent { get; set; }
        public string ownOrdersAllowed { get; set; }
        public string allowOrderShortSelling { get; set; }
        public string allowAutoSquareOff { get; set; }
        public string allowOnlySquareOff { get; set; }
        public string marginPercent { get; set; }
        public string t2Percent { get; set; }
        public string stopBying { get; set; }
        public string stopSelling { get; set; }
        public string nAllowpoaQty { get; set; }
        public string nStockforDelSell { get; set; }
        public string deliveryAllowed { get; set; }
        public string cTemplateCode { get; set; }
        public string cTemplateName { get; set; }
        public string instrTemplateCode { get; set; }
        public string nAllowSqrofMarPos { get; set; }
        public string clientCode { get; set; }
        public string clientName { get; set; }
        public string clientType { get; set; }
        public bool IsNewClient { get; set; }
        public bool rowState { get; set; }
    }
}
