namespace Model
{
    /// <summary>
    /// Two code and name string pairs, Cbrokcode/Cbrokname and BrokCode/BrokName, set
    /// independently.
    /// </summary>
    public class BrokCarryCodeMasterSC
    {
        public string Cbrokcode { get; set; }
        public string Cbrokname { get; set; }
        public string BrokCode { get; set; }
        public string BrokName { get; set; }
    }
}
