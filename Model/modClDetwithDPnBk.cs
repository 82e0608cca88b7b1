/*
 * Holds one client's details as thirteen string properties with no logic, so every value,
 * including CDPROW, CMAINROW and the account numbers, stays text and is null until a caller sets
 * it.
 */
namespace Model
{
    /// <summary>modClDetwithDPnBk: the values the BLL sets and reads on it.</summary>
    public class modClDetwithDPnBk
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CPANNUMBER { get; set; }
        public string CUCCCATEGORY { get; set; }
        public string CREGISTEREDBY { get; set; }
        public string CBANKNAME { get; set; }
        public string CDPROW { get; set; }
        public string CMAINROW { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CDPNAME { get; set; }
        public string CDEMATACCOUNT { get; set; }
        public string CPOAGIVEN { get; set; }
    }
}
