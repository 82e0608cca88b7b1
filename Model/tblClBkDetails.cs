/*
 * Holds a bank code, an account number and a bank name as strings, each null until set.
 */
namespace Model
{
    public class tblClBkDetails
    {
        public string CBANKCODE { get; set; }
        public string CBANKACNUMBER { get; set; }
        public string CBANKNAME { get; set; }
    }
}
