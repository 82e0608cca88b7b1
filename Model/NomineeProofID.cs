/*
 * Holds nominee and proof-type codes with descriptions. The nested DataPropertyName constants
 * spell the proof-type property names exactly, so renaming either property needs its constant
 * changed too.
 */
namespace Model
{
    public class NomineeProofID
    {
        public string cnomineecode { get; set; }
        public string cnomineedesc { get; set; }
        public string cTypeProofCode { get; set; }
        public static class DataPropertyName
        {
            public const string cTypeProofCode = "cTypeProofCode";
            public const string cTypeProofDesc = "cTypeProofDesc";
        }
        public string cTypeProofDesc { get; set; }
    }
}
