/*
 * A mutable family master record made only of public auto-properties: address, contact, account,
 * flag and status strings, int flags, two DateTime dates, and branch and row ints. It has no
 * constructor, checks or defaults of its own, so callers fill and read it freely. An unset string
 * stays null, an unset int is 0 and an unset DateTime is DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>FullFamilyMaster: the values DAL and BLL set and read on it.</summary>
    public class FullFamilyMaster
    {
        public string COOWNCODE { get; set; }
        public string CFIBSACCT { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CFINANCIALYEAR { get; set; }
        public string CBRCODE { get; set; }
        /// <summary>
        /// CADDRESS1 to CADDRESS3 are separate from the single Address string further down, and
        /// nothing here combines or splits them.
        /// </summary>
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// CPINCODE is a string, so a leading zero survives, unlike the int NPINCODE on the
        /// introducer and team leader records.
        /// </summary>
        public string CPINCODE { get; set; }
        public string CSTATE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CINTAC { get; set; }
        public string cTcoption { get; set; }
        public int NAPPLYCHANGES { get; set; }
        public string COMGACRY { get; set; }
        public string CINSTITUTE { get; set; }
        public string CMOBILE { get; set; }
        public string CSEGMENTDETAILS { get; set; }
        /// <summary>
        /// CBLKFMLY, COMGCTM and COPTFLG are strings that coexist with the int properties NBLKFMLY,
        /// NOMGCTM and NOPTFLG. Nothing keeps each pair in step, so a caller must set both sides
        /// itself.
        /// </summary>
        public string CBLKFMLY { get; set; }
        public string COMGCTM { get; set; }
        public string CATLASID { get; set; }
        public string CDOMICILE { get; set; }
        public string COPTFLG { get; set; }
        public string CEMAILID { get; set; }
        public string CFAX { get; set; }
        public int NACTIVE { get; set; }
        public string CSTATUSTYPE { get; set; }
        public string CBROKPAIDACCT { get; set; }
        public string CFUNDEPOSITACCT { get; set; }
        public string CSHAREDEPOSITACCT { get; set; }
        public string CMASTERFRANCHISE { get; set; }
        public string CGSTNO { get; set; }
        public string CREMARKS { get; set; }
        public DateTime DOPENINGDATE { get; set; }
        /// <summary>
        /// DCLOSEDATE is not nullable, so an open record can only carry a sentinel, which is
        /// DateTime.MinValue when the property is left unset.
        /// </summary>
        public DateTime DCLOSEDATE { get; set; }
        public int NALLOWACC { get; set; }
        public string CPANNO { get; set; }
        /// <summary>
        /// thbranchcode and temp_thbranchcode are independent ints, and setting one never changes
        /// the other.
        /// </summary>
        public int thbranchcode { get; set; }
        public int temp_thbranchcode { get; set; }
        public int Relationship { get; set; }
        public string FamilyName { get; set; }
        public string Description { get; set; }
        public string Namemode { get; set; }
        public string Address { get; set; }
        public string Phoneno { get; set; }
        public string Faxno { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public string Acctopend { get; set; }
        public string Pgm_code { get; set; }
        public int NBLKFMLY { get; set; }
        public int NOMGCTM { get; set; }
        public int NOPTFLG { get; set; }
        public int NROWNUMBER { get; set; }
        public string crealfamilycode { get; set; }
        public string crealfamilyname { get; set; }
    }
}
