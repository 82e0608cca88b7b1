/*
 * Holds codes, names and contact text as strings, with ints for thlineno, thbranchcode,
 * Relationship and multitransbrcodeallow, and a bool selected.
 */
namespace Model
{
    /// <summary>GetFamilyMaster: the values the BLL sets and reads on it.</summary>
    public class GetFamilyMaster
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string BRCODE { get; set; }
        /// <summary>
        /// thlineno, thbranchcode, Relationship and multitransbrcodeallow are ints defaulting to 0.
        /// thbrcode is the string counterpart of thbranchcode, and the two are not linked.
        /// </summary>
        public int thlineno { get; set; }
        public int thbranchcode { get; set; }
        public int Relationship { get; set; }
        public int multitransbrcodeallow { get; set; }
        public string FamilyName { get; set; }
        public string Description { get; set; }
        public string Namemode { get; set; }
        public string Address { get; set; }
        public string Phoneno { get; set; }
        public string Faxno { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public string Acctopend { get; set; }
        public string Pgm_code { get; set; }
        public string thbrcode { get; set; }
        public string priority { get; set; }
        public string Locker_priority { get; set; }
        public string code { get; set; }
        /// <summary>
        /// selected is a bool and starts false on a new instance.
        /// </summary>
        public bool selected { get; set; }
    }
}
