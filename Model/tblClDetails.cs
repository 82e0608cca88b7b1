/*
 * Holds a client's code, name, bank details and branch code as four independent strings.
 */
namespace Model
{
    public class tblClDetails
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBANKDETAILS { get; set; }
        public string CBRANCHCODE { get; set; }
    }
}
