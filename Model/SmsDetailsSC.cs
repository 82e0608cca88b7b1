/*
 * Auto-properties with no logic. Identifiers and one flag are longs, EcnFlag is an int, and
 * everything else is text.
 */
using System;

namespace Model
{
    /// <summary>SmsDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class SmsDetailsSC
    {
        public string Nreportcode { get; set; }
        public string Creportname { get; set; }
        public string Csendsms { get; set; }
        public string Cindicator { get; set; }
        public string Nvalue { get; set; }
        /// <summary>
        /// Id and BfslcedentityId are longs that read 0 when unset, so 0 cannot be told apart from
        /// an unassigned value.
        /// </summary>
        public long Id { get; set; }
        public long BfslcedentityId { get; set; }
        public string Clientcode { get; set; }
        public string Status { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Flag is a long while EcnFlag is an int. The two are independent, and copying Flag into
        /// an int needs a range check.
        /// </summary>
        public long Flag { get; set; }
        public string Coverpage { get; set; }
        public string EmailCoverpage { get; set; }
        public int EcnFlag { get; set; }
        public string Format { get; set; }
        public string FormType { get; set; }
        public string Cover { get; set; }
        public string Documentname { get; set; }
        public string Subject { get; set; }
    }
}
