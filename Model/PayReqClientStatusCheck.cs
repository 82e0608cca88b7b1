namespace Model
{
    /// <summary>PayReqClientStatusCheck: the values the BLL sets and reads on it.</summary>
    public class PayReqClientStatusCheck
    {
        public string ClDetailActive { get; set; }
        public string AcctgencStatus { get; set; }
        public string DebarredUser18 { get; set; }
        public string AccountdetailsPan { get; set; }
        public string PayReqCSTATUS { get; set; }
        public string PayReqENTRYDONEAT { get; set; }
    }
}
