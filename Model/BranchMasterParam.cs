/*
 * Holds the input values for one branch record, each prefixed ic, id or in. Almost all are
 * strings, including the open and close dates, while innoofcopies, inbranchpincode and inloccode
 * are double. No member is validated or derived here, so a caller can pass any text, including
 * null, for any field.
 */
using System;

namespace Model
{
    /// <summary>BranchMasterParam: the values DAL and BLL set and read on it.</summary>
    public class BranchMasterParam
    {
        public string icbranchcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icbranchname { get; set; }
        public string icdefaultcode { get; set; }
        public string icemail { get; set; }
        public string icftpdir { get; set; }
        public string icauthsign1 { get; set; }
        public string icauthsign2 { get; set; }
        public string icaddress1 { get; set; }
        public string icaddress2 { get; set; }
        public string icaddress3 { get; set; }
        public string icctclbranchcode { get; set; }
        public string icctcldealercode { get; set; }
        public string icrocode { get; set; }
        /// <summary>
        /// Each printlocation member is an independent string with no shared default; leaving one
        /// unset leaves it null.
        /// </summary>
        public string ichdfcprintlocation { get; set; }
        public string icutiprintlocation { get; set; }
        public string iccitiprintlocation { get; set; }
        public string icbranchactive { get; set; }
        public string ictelephone1 { get; set; }
        public string icbranchtype { get; set; }
        public string iccontactperson { get; set; }
        /// <summary>
        /// idopendate and idclosedate are strings, not DateTime, so their format is whatever the
        /// caller supplies and they must be parsed before any date comparison.
        /// </summary>
        public string idopendate { get; set; }
        public string idclosedate { get; set; }
        public string iciciciprintlocation { get; set; }
        public string icscbprintlocation { get; set; }
        public string icidbiprintlocation { get; set; }
        public string icmobileno { get; set; }
        public string icctclipaddress { get; set; }
        /// <summary>
        /// icuseraction is free text; nothing here restricts it to a fixed set of values.
        /// </summary>
        public string icuseraction { get; set; }
        public string icyesbankprintlocation { get; set; }
        public string icsubbranchtype { get; set; }
        public string icservicebranch { get; set; }
        public string icFoFrontCode { get; set; }
        public string icCurFrontCode { get; set; }
        public string icPrintBranch { get; set; }
        /// <summary>
        /// innoofcopies and inbranchpincode are double, so a numeric value keeps no leading zeros:
        /// 012345 is held as 12345.
        /// </summary>
        public double innoofcopies { get; set; }
        public double inbranchpincode { get; set; }
        public string icbranchcity { get; set; }
        public string icbranchstate { get; set; }
        public string icbranchcountry { get; set; }
        public string icPannumber { get; set; }
        public string icApregistrationno { get; set; }
        public string icSegmentdetails { get; set; }
        public string ickotakprintlocation { get; set; }
        public string iclocationcode { get; set; }
        /// <summary>
        /// inloccode is a double alongside the string iclocationcode; the two are separate members
        /// and nothing keeps them in step.
        /// </summary>
        public double inloccode { get; set; }
    }
}
