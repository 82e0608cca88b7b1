namespace Model
{
    /// <summary>NBFCValData: the values the BLL sets and reads on it.</summary>
    public class NBFCValData
    {
        public bool isSelected { get; set; }
        public string icBenDPCode { get; set; }
        public string inBenDPID { get; set; }
        public double inValFactor { get; set; }
        public string icScripCode { get; set; }
        public string icSecurityName { get; set; }
    }
}
