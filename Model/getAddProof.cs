/*
 * Holds four string code and description fields, all null until set.
 */
namespace Model
{
    public class getAddProof
    {
        public string Caddressprooftypecode { get; set; }
        public string Caddressprooftypedesc { get; set; }
        public string CMAINADDPROOFID { get; set; }
        public string CMAINADDPROOFDESC { get; set; }
    }
}
