/*
 * Holds one client and scrip row with a template string, figures as doubles and email fields as
 * strings.
 */
namespace Model
{
    public class tblClientDetails
    {
        public string LetterTemplate { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string Branch { get; set; }
        public string ScripCode { get; set; }
        public string ScripName { get; set; }
        public double Netqty { get; set; }
        public double Netvalue { get; set; }
        public double ScripCharges { get; set; }
        /// <summary>
        /// NetPlusCharges is stored, not computed from Netvalue and ScripCharges.
        /// </summary>
        public double NetPlusCharges { get; set; }
        public int Selected { get; set; }
        public string Emailid { get; set; }
        public string Emailcc { get; set; }
        public string Emailbc { get; set; }
    }
}
