/*
 * Five independent strings; Applicable is text rather than a bool, so any value is accepted.
 */
namespace Model
{
    public class NomineeauthmodeSC
    {
        public string NonclientCode { get; set; }
        public string Dematid { get; set; }
        public string Applicable { get; set; }
        public string cnomineeauthcode { get; set; }
        public string cnomineeauthdesc { get; set; }
    }
}
