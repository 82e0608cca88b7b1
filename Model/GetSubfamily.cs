/*
 * Holds one sub-family entry as settable properties. It mixes int identifiers, display strings,
 * translated names, three bool flags, and account and branch codes.
 */
namespace Model
{
    public class GetSubfamily
    {
        /// <summary>
        /// branchcode is an int while BRCODE below is a string, and the two are separate and not
        /// kept in step.
        /// </summary>
        public int branchcode { get; set; }
        public int CoLevelambit { get; set; }
        public int problino { get; set; }
        public int superTag { get; set; }
        public int Relationship { get; set; }
        public string SubFamilyName { get; set; }
        public string CoLevel { get; set; }
        public string Problyname { get; set; }
        public string Description { get; set; }
        public string SIcode { get; set; }
        public string TransSubFamilyName { get; set; }
        public string TransDescription { get; set; }
        public bool setting_ownbranch { get; set; }
        public bool Staff { get; set; }
        /// <summary>
        /// selected starts as false and is changed only by callers; nothing here toggles it.
        /// </summary>
        public bool selected { get; set; }
        public string code { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string BRCODE { get; set; }
        public string CINTERESTCODE { get; set; }
    }
}
