/*
 * Holds one record's names, phone numbers, two address blocks and a few codes as string
 * auto-properties with no logic. The ccorres/ccores group and the cclient group each have three
 * address lines plus city, country, state and pin. cdob keeps a date as text.
 */
namespace Model
{
    /// <summary>ClientMasterSC: the values the BLL sets and reads on it.</summary>
    public class ClientMasterSC
    {
        public string clientcode { get; set; }
        public string firstname { get; set; }
        public string middlename { get; set; }
        public string lastname { get; set; }
        public string cstdisdcode { get; set; }
        public string cisdcode { get; set; }
        public string cresino { get; set; }
        public string cfaxno { get; set; }
        public string cmobileno { get; set; }
        public string cofficeno { get; set; }
        public string cdob { get; set; }
        public string cemailaddress { get; set; }
        public string cfathername { get; set; }
        public string ccorresadd1 { get; set; }
        public string ccorresadd2 { get; set; }
        public string ccorresadd3 { get; set; }
        public string ccorescity { get; set; }
        public string ccorescountry { get; set; }
        public string ccoresstate { get; set; }
        public string ccorespin { get; set; }
        /// <summary>
        /// ccpanno is plain text, and no length or pattern is checked here.
        /// </summary>
        public string ccpanno { get; set; }
        public string cclientadd1 { get; set; }
        public string cclientadd2 { get; set; }
        public string cclientadd3 { get; set; }
        public string cclientcity { get; set; }
        public string cclientcountry { get; set; }
        public string cclientstate { get; set; }
        public string cclientpin { get; set; }
        public string civrcode { get; set; }
        public string cprefix { get; set; }
        /// <summary>
        /// gclientcode, gclientname, gcacctname and gcInternalCode are separate from clientcode and
        /// the firstname, middlename and lastname properties, and nothing here copies values
        /// between them.
        /// </summary>
        public string gclientcode { get; set; }
        public string gclientname { get; set; }
        public string gcacctname { get; set; }
        public string gcInternalCode { get; set; }
        public string cfirmnumber { get; set; }
    }
}
