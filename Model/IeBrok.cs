/*
 * Holds five settable strings, such as CFIRMNUMBER and COPERATOR, all null until assigned.
 */
namespace Model
{
    public class IeBrok
    {
        public string CFIRMNUMBER { get; set; }
        public string COPERATOR { get; set; }
        public string CBROKSTRING { get; set; }
        public string CBROKCODE { get; set; }
        public string CBROKYESNO { get; set; }
    }
}
