namespace Model
{
    /// <summary>
    /// Compcode is the only int and reads 0 when unset; Sr_No, EFactor and EffectiveDate stay
    /// strings and need parsing.
    /// </summary>
    public class BrokExtraCodeMasterSC
    {
        public string Sr_No { get; set; }
        public int Compcode { get; set; }
        public string CompName { get; set; }
        public string ECode { get; set; }
        public string EFactor { get; set; }
        public string EffectiveDate { get; set; }
        public string ExtraCode { get; set; }
        public string ExtraName { get; set; }
    }
}
