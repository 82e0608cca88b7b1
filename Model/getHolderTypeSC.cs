/*
 * Holds a holder-type lookup row as code and description pairs; SNO is nullable, so a missing
 * value stays null rather than becoming 0.
 */
namespace Model
{
    public class getHolderTypeSC
    {
        public string Choldertypecode { get; set; }
        public string Choldertypedesc { get; set; }
        public string cTypeEntity { get; set; }
        public string cTypeDesc { get; set; }
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
    }
}
