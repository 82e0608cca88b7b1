/*
 * Carries one payment status change and its outcome as plain properties. CurrentStatus and
 * NewStatus are separate strings, so nothing here stops them being equal or unset.
 */
namespace Model
{
    /// <summary>ModModifyPayDetails: the values the BLL sets and reads on it.</summary>
    public class ModModifyPayDetails
    {
        public int Token { get; set; }
        public string ClientCode { get; set; }
        public string CurrentStatus { get; set; }
        public string NewStatus { get; set; }
        public string Remark { get; set; }
        public string VoucherNumber { get; set; }
        public string AcceptedMode { get; set; }
        public double AcceptedAmount { get; set; }
        /// <summary>
        /// Response and FailureSuccessStatus stay null until assigned.
        /// </summary>
        public string Response { get; set; }
        public string FailureSuccessStatus { get; set; }

    }
}
