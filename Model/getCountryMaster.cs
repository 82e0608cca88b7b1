/*
 * Plain holder for one master row. licenceon is the only int; the other members are strings that
 * start as null.
 */
namespace Model
{
    public class getCountryMaster
    {
        public string code { get; set; }
        public string Description { get; set; }
        public string Bankcategory { get; set; }
        public int licenceon { get; set; }
        public string Fortisno { get; set; }
        public string Block { get; set; }
        public string CCOUNTRY { get; set; }
        public string CDESCRIPTION { get; set; }
    }
}
