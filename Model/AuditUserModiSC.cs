/*
 * Holds one user account row as strings only, including the lock, expiry and creation dates, so
 * any date comparison needs parsing by the caller; every property starts as null.
 */
namespace Model
{
    public class AuditUserModiSC
    {
        public string CUSERNAME { get; set; }
        public string CPROFILE { get; set; }
        public string CACCOUNTSTATUS { get; set; }
        public string DLOCKDATE { get; set; }
        public string DEXPIRYDATE { get; set; }
        public string DCREATIONDATE { get; set; }
        public string Bulaquisha { get; set; }
        public string Operator { get; set; }
        public string BulaDate { get; set; }
        public string BulaTime { get; set; }
        public string Balak { get; set; }
    }
}
