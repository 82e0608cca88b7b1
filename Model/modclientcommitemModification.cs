/*
 * Pairs each data property with a public const string holding a fixed upper-case name, so other
 * code can refer to a field by that text.
 */
namespace Model
{
    public class modclientcommitemModification
    {
        public string CLIENTNAME { get; set; }
        public const string CLIENTNAME_FIELD = "CLIENTNAME";
        public string CLIENTCODE { get; set; }
        public const string CLIENTCODE_FIELD = "CLIENTCODE";
        public string CTERMINAL { get; set; }
        public const string CTERMINAL_FIELD = "CTERMINAL";
        public string Uccclientcategory { get; set; }
        /// <summary>
        /// Each constant is a literal, not built with nameof, so renaming a property leaves its
        /// text unchanged; consts are also copied into calling code at compile time.
        /// </summary>
        public const string CCCLIENTCATEGORY_FIELD = "CCCLIENTCATEGORY";
        public string csubcatdesc { get; set; }
        public const string CSUBCATDESC_FIELD = "CSUBCATDESC";
        public string csubcatdesccSubCategoryCommodity { get; set; }
        public const string CSUBCATDESCSUBCATEGORYCOMMODITY_FIELD = "CSUBCATDESCSUBCATEGORYCOMMODITY";
        /// <summary>
        /// A bool, so it reads false when unset.
        /// </summary>
        public bool nFreezeaccount { get; set; }
        public const string NFREEZEACCOUNT_FIELD = "NFREEZEACCOUNT";
    }
}
