/*
 * Holds one row as plain properties: two DateTime stamps, text codes and references, and double
 * debit and credit amounts. Only some numbered Reference and Attribute slots exist, such as
 * Reference1, 4, 5, 6 and 10, so other numbers cannot be set on this class.
 */
using System;

namespace Model
{
    /// <summary>PSGLEntity: the values the BLL sets and reads on it.</summary>
    public class PSGLEntity
    {
        /// <summary>
        /// Both DateTime members default to DateTime.MinValue when never set.
        /// </summary>
        public DateTime Accounting_date { get; set; }
        public string Currency_code { get; set; }
        public DateTime Date_created { get; set; }
        public string Created_by { get; set; }
        public string Actual_flag { get; set; }
        public string User_je_category_name { get; set; }
        public string User_je_source_name { get; set; }
        public string Segment1 { get; set; }
        public string Segment2 { get; set; }
        public string Segment3 { get; set; }
        public string Segment4 { get; set; }
        public string Segment5 { get; set; }
        public string Segment6 { get; set; }
        /// <summary>
        /// Debit and credit are separate doubles with no check that only one is non-zero; both
        /// default to 0.
        /// </summary>
        public double Entered_dr { get; set; }
        public double Entered_cr { get; set; }
        public string Reference1 { get; set; }
        public string Reference4 { get; set; }
        public string Reference5 { get; set; }
        public string Reference6 { get; set; }
        public string Reference10 { get; set; }
        public string Attribute1 { get; set; }
        public string Attribute5 { get; set; }
        public string Attribute9 { get; set; }
        public string Attribute12 { get; set; }
        public string Attribute20 { get; set; }
        public string Status { get; set; }
    }
}
