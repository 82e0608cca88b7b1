namespace Model
{
    public class MarginParameterLimits
    {
        public int periodicity { get; set; }
        public string nmtfAmtlim { get; set; }
        public string nmtfpercent { get; set; }
        public string cactive { get; set; }
        public string cPeriodicity { get; set; }
        public string ClientLimit { get; set; }
        public string GEMultiplier { get; set; }
        public string GrossCheck { get; set; }
        public string IEMargin { get; set; }
        public string IMMultiplier { get; set; }
        public string IncludeMTMP { get; set; }
        public string INPremium { get; set; }
        public string MOQuantity { get; set; }
        public string MOValue { get; set; }
        public string MTMOrderMultiplier { get; set; }
        public string NEMultiplier { get; set; }
        public string NPMultiplier { get; set; }
        public string NSMultiplier { get; set; }
        public string NQLimit { get; set; }
        public string POrderMultiplier { get; set; }
        public string RetainMultiplier { get; set; }
        public string SingleTrnLimit { get; set; }
        public string SingleTrnQty { get; set; }
        public string TurnOverMultiplier { get; set; }
        public string BEMultiplier { get; set; }
        public string GEAlertPercent1 { get; set; }
        public string GEAlertPercent2 { get; set; }
        public string GEAlertPercent3 { get; set; }
        public string MTMAlertPercent1 { get; set; }
        public string MTMAlertPercent2 { get; set; }
        public string MTMAlertPercent3 { get; set; }
        public string NEAlertPercent1 { get; set; }
        public string NEAlertPercent2 { get; set; }
        public string NEAlertPercent3 { get; set; }
        public string PenAlertPercent1 { get; set; }
        public string PenAlertPercent2 { get; set; }
        public string PenAlertPercent3 { get; set; }
        public string SEAlertPercent1 { get; set; }
        public string SEAlertPercent2 { get; set; }
        public string SEAlertPercent3 { get; set; }
        public string TurnAlertPercent1 { get; set; }
        public string TurnAlertPercent2 { get; set; }
        public string TurnAlertPercent3 { get; set; }
        public string UseMultiplier { get; set; }
        public string Multiplier { get; set; }
        public bool IsSelected { get; set; }
        public string productName { get; set; }
        public string grossCheck { get; set; }
        public string POValue { get; set; }
        public string NMAREXPLIMITINCLUSION { get; set; }
        public string NMTMLIMITINCLUSION { get; set; }
        public string NOPTIONLIMITINCLUSION { get; set; }
        public string NOPTIONPREMULTIPLIER { get; set; }
        public string NOPTIONWRITERMULTIPLIER { get; set; }
    }
}
