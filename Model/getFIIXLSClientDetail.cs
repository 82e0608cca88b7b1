/*
 * Holds one client's values as auto-properties with no logic: codes and flags, a set of header and
 * footer text lines, file naming and separator values, and mail fields.
 */
using System;

namespace Model
{
    /// <summary>getFIIXLSClientDetail: the values DAL and BLL set and read on it.</summary>
    public class getFIIXLSClientDetail
    {
        public string CLIENTCODE { get; set; }
        /// <summary>
        /// CASHEXIST and FOEXIST are ints rather than bools, so the reader decides whether to test
        /// for non-zero or for a specific value. Unset, they read 0.
        /// </summary>
        public int CASHEXIST { get; set; }
        public int FOEXIST { get; set; }
        public string INTERNALCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public int NSHOWHEADER { get; set; }
        public int FORMATNUMBER { get; set; }
        public string BRANCHCODE { get; set; }
        public string TERMCODE { get; set; }
        public string FAMILY { get; set; }
        public string EXCHCODE { get; set; }
        public string BOOKTYPE { get; set; }
        public string EGROUP { get; set; }
        /// <summary>
        /// SETTLEMENT is a double, while SETTLEMENTDATE further down is a string, and the two are
        /// stored separately.
        /// </summary>
        public double SETTLEMENT { get; set; }
        public string SEGMENT { get; set; }
        public bool TOSEND { get; set; }
        public bool lbClubfamily { get; set; }
        public string HEADERRECORD { get; set; }
        /// <summary>
        /// HEADER1 to HEADER13 and FOOTER1 to FOOTER13 are individual properties declared out of
        /// numeric order. Code that walks them must name each one rather than loop over a
        /// collection.
        /// </summary>
        public string HEADER1 { get; set; }
        public string HEADER2 { get; set; }
        public string HEADER3 { get; set; }
        public string HEADER4 { get; set; }
        public string HEADER5 { get; set; }
        public string FOOTER1 { get; set; }
        public string FOOTER2 { get; set; }
        public string FOOTER3 { get; set; }
        public string FOOTER4 { get; set; }
        public string FOOTER5 { get; set; }
        public string HEADER6 { get; set; }
        public string HEADER7 { get; set; }
        public string HEADER8 { get; set; }
        public string HEADER9 { get; set; }
        public string HEADER10 { get; set; }
        public string HEADER11 { get; set; }
        public string HEADER12 { get; set; }
        public string HEADER13 { get; set; }
        public string FOOTER6 { get; set; }
        public string FOOTER7 { get; set; }
        public string FOOTER8 { get; set; }
        public string FOOTER9 { get; set; }
        public string FOOTER10 { get; set; }
        public string FILETYPE { get; set; }
        public string EXCHPREFIXVALUE { get; set; }
        public string EXCHSUFIXVALUE { get; set; }
        public string FOOTER11 { get; set; }
        public string FOOTER12 { get; set; }
        public string FOOTER13 { get; set; }
        public string TRADEWISEDETAILS { get; set; }
        public string GROUPBYTOTAL { get; set; }
        public string EMAILBODY { get; set; }
        public string EMAILID { get; set; }
        public string EMAILIDBC { get; set; }
        public string EMAILIDCC { get; set; }
        public string SUBJECT { get; set; }
        public string FILENAMEING { get; set; }
        /// <summary>
        /// FILESEPRATOR is text, so a multi-character value is allowed and nothing checks it.
        /// </summary>
        public string FILESEPRATOR { get; set; }
        public string VERTICALCONTRACT { get; set; }
        /// <summary>
        /// IsSent and TOSEND are distinct bools, both false until set; nothing here links them.
        /// </summary>
        public bool IsSent { get; set; }
        public string SETTLEMENTDATE { get; set; }
    }
}
