/*
 * Holds one local ISIC lookup row; apart from the nullable SNO, every field is a string, so the
 * type enforces no format or range.
 */
namespace Model
{
    public class getISICLocalSC
    {
        public string cisiccode { get; set; }
        public string cisicdesc { get; set; }
        public string cisicratingcode { get; set; }
        /// <summary>
        /// A string like its neighbours, so any arithmetic on it needs a parse first.
        /// </summary>
        public string nriskfactor { get; set; }
        public string IConstCode { get; set; }
        public string IConsDesc { get; set; }
        public string cTypeEntity { get; set; }
        public string cLocalIsicCode { get; set; }
        public string cLocalIsicDesc { get; set; }
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
    }
}
