/*
 * Holds one record of names, addresses, bank, category and marketing text as strings, with
 * Instcode, Class and Firmno as ints and a bool selected.
 */
namespace Model
{
    public class GetIntroducerMaster
    {
        /// <summary>
        /// Instcode, Class and Firmno are ints defaulting to 0, while acccode and Accno are
        /// strings.
        /// </summary>
        public int Instcode { get; set; }
        public int Class { get; set; }
        public int Firmno { get; set; }
        public string acccode { get; set; }
        public string Instname { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        /// <summary>
        /// regdate and AppDate are strings, not DateTime, so no date format is enforced here.
        /// </summary>
        public string regdate { get; set; }
        public string Bankname { get; set; }
        public string Category { get; set; }
        public string Des { get; set; }
        public string Accno { get; set; }
        public string Priority { get; set; }
        public string RstFDINT { get; set; }
        public string AppDate { get; set; }
        public string Exgroup { get; set; }
        public string Transtype { get; set; }
        public string Ifsccode { get; set; }
        public string Micrcode { get; set; }
        public string Branchname { get; set; }
        public string Remarks { get; set; }
        public string Bbranchcode { get; set; }
        public string Blocker_txt { get; set; }
        public string Mktbrcode { get; set; }
        public string Mktbrname { get; set; }
        public string Mktname { get; set; }
        public string code { get; set; }
        /// <summary>
        /// selected is a bool and starts false.
        /// </summary>
        public bool selected { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CINTRODUCERSTATE { get; set; }
    }
}
