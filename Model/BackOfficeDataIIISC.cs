/*
 * Holds one client's contact, address, agreement and relationship text plus several flags. The
 * agreement date, pin code, phone numbers and active markers are all strings.
 */
namespace Model
{
    public class BackOfficeDataIIISC
    {
        public string NameIndClient { get; set; }
        public string ContPerNonInd { get; set; }
        public string dtofAggrement { get; set; }
        public string add1 { get; set; }
        public string add2 { get; set; }
        public string add3 { get; set; }
        public string Country { get; set; }
        public string cstate { get; set; }
        public string ccity { get; set; }
        /// <summary>
        /// Stored as text, so a pin code with leading zeros is not changed.
        /// </summary>
        public string npincode { get; set; }
        public string cpanno { get; set; }
        public string ctele { get; set; }
        public string cemail { get; set; }
        public string cdesig { get; set; }
        /// <summary>
        /// These four are ints while the active markers below are strings, so the two groups need
        /// different handling when read or set.
        /// </summary>
        public int comgeoClient { get; set; }
        public string comgeoAcronym { get; set; }
        public int cinterexch { get; set; }
        public int carbitrage { get; set; }
        public int cmarginal { get; set; }
        public string ccreditint { get; set; }
        public string clientactive { get; set; }
        public string cisdstd { get; set; }
        public string ctel1 { get; set; }
        public string ctel2 { get; set; }
        public string ctel3 { get; set; }
        public string cactivefax { get; set; }
        public string cactivemobile { get; set; }
        public string cactivepager { get; set; }
        public string cactiveemail { get; set; }
        public string cactivepan { get; set; }
        /// <summary>
        /// Codes and names come in pairs for dealer, team and introducer, and each is set
        /// separately.
        /// </summary>
        public string cdealercode { get; set; }
        public string cdealername { get; set; }
        public string cteamcode { get; set; }
        public string cteamname { get; set; }
        public string cintrodcode { get; set; }
        public string cintroname { get; set; }
        public string cmiscsebirgn { get; set; }
        public string cmiscreferred { get; set; }
        public string cmiscrftpdir { get; set; }
    }
}
