/*
 * Holds twenty-one string slots, cxuserdefined10 through cxuserdefined30, with no behavior, and
 * every slot is null until assigned.
 */
namespace Model
{
    public class UserDefineDetailsIISC
    {
        /// <summary>
        /// The numbering picks up right after cxuserdefined9, the last slot in UserDefineSC, so the
        /// two classes together span slots 1 to 30.
        /// </summary>
        public string cxuserdefined10 { get; set; }
        public string cxuserdefined11 { get; set; }
        public string cxuserdefined12 { get; set; }
        public string cxuserdefined13 { get; set; }
        public string cxuserdefined14 { get; set; }
        public string cxuserdefined15 { get; set; }
        public string cxuserdefined16 { get; set; }
        public string cxuserdefined17 { get; set; }
        public string cxuserdefined18 { get; set; }
        public string cxuserdefined19 { get; set; }
        public string cxuserdefined20 { get; set; }
        public string cxuserdefined21 { get; set; }
        public string cxuserdefined22 { get; set; }
        public string cxuserdefined23 { get; set; }
        public string cxuserdefined24 { get; set; }
        public string cxuserdefined25 { get; set; }
        public string cxuserdefined26 { get; set; }
        public string cxuserdefined27 { get; set; }
        public string cxuserdefined28 { get; set; }
        public string cxuserdefined29 { get; set; }
        /// <summary>
        /// cxuserdefined30 is the highest slot, and UserdefinedDetailsSC likewise stops at
        /// Userdefine30.
        /// </summary>
        public string cxuserdefined30 { get; set; }
    }
}
