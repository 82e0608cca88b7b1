/*
 * Bundles thirty numbered string slots, Userdefine1 to Userdefine30, with a few identifying and
 * note fields and one bool, all as plain properties with no logic. Slots that are never assigned
 * stay null, so code reading them should expect null rather than an empty string.
 */
using System;

namespace Model
{
    /// <summary>UserdefinedDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class UserdefinedDetailsSC
    {
        public string Userdefine1 { get; set; }
        public string Userdefine2 { get; set; }
        public string Userdefine3 { get; set; }
        public string Userdefine4 { get; set; }
        public string Userdefine5 { get; set; }
        public string Userdefine6 { get; set; }
        public string Userdefine7 { get; set; }
        public string Userdefine8 { get; set; }
        public string Userdefine9 { get; set; }
        public string Userdefine10 { get; set; }
        public string Userdefine11 { get; set; }
        public string Userdefine12 { get; set; }
        public string Userdefine13 { get; set; }
        public string Userdefine14 { get; set; }
        public string Userdefine15 { get; set; }
        public string Userdefine16 { get; set; }
        public string Userdefine17 { get; set; }
        public string Userdefine18 { get; set; }
        public string Userdefine19 { get; set; }
        public string Userdefine20 { get; set; }
        public string Userdefine21 { get; set; }
        public string Userdefine22 { get; set; }
        public string Userdefine23 { get; set; }
        public string Userdefine24 { get; set; }
        public string Userdefine25 { get; set; }
        public string Userdefine26 { get; set; }
        public string Userdefine27 { get; set; }
        public string Userdefine28 { get; set; }
        public string Userdefine29 { get; set; }
        public string Userdefine30 { get; set; }
        /// <summary>
        /// clnote and the fields after it sit outside the numbered range. Clientcode, Branchcode
        /// and CTERMINAL use mixed casing that must be matched exactly in C#.
        /// </summary>
        public string clnote { get; set; }
        public string Clientcode { get; set; }
        public string Datafieldname { get; set; }
        public string Datafieldvalue { get; set; }
        public string CLIENTNAME { get; set; }
        public string Branchcode { get; set; }
        public string CTERMINAL { get; set; }
        /// <summary>
        /// nFreezeaccount is a bool despite its n prefix, so it defaults to false when not set.
        /// </summary>
        public bool nFreezeaccount { get; set; }
    }
}
