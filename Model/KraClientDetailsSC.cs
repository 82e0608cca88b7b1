/*
 * Holds a client's KRA details as auto-properties: entity and application data;
 * code-and-description pairs for nationality, residence status, occupation, PEP status, company
 * and proofs; address proof references with their dates; and KRA status fields. Each code and its
 * description are set separately, and the class never looks one up from the other.
 */
using System;

namespace Model
{
    /// <summary>KraClientDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class KraClientDetailsSC
    {
        public string Centitycode { get; set; }
        public string Centitydesc { get; set; }
        public string Capplicationnumber { get; set; }
        /// <summary>
        /// System.DateTime? is the same type as DateTime? under the using System directive; all
        /// dates here are nullable and read as null when unset.
        /// </summary>
        public System.DateTime? Dtstatement { get; set; }
        public System.DateTime? Dapplicationdate { get; set; }
        public System.DateTime? dtbusinessdt { get; set; }
        public string Cpancopyenclosed { get; set; }
        public string Cpanexempted { get; set; }
        public string Cpanexemptcode { get; set; }
        public string Cpanexemptdesc { get; set; }
        public string Cfatherhusbandname { get; set; }
        public string Cnationalitycode { get; set; }
        public string Cnationalitydesc { get; set; }
        public string Cothercountrycode { get; set; }
        public string Cnationalityothers { get; set; }
        public string Othernationality { get; set; }
        public string Cresdstatuscode { get; set; }
        public string Cresdstatusdesc { get; set; }
        public string Coccupationcode { get; set; }
        public string Coccupationdesc { get; set; }
        public string Coccupationothers { get; set; }
        public string Cplaceofincorporation { get; set; }
        public string Canyotherinformation { get; set; }
        public string Caddressproofcode { get; set; }
        public string Ccorrespondenceaddproof { get; set; }
        public string Caddressproofrefid { get; set; }
        public string Cperaddressproofcode { get; set; }
        public string Cperproofdesc { get; set; }
        public string Cpfraddressproofrefid { get; set; }
        /// <summary>
        /// Dpfraddressproofdate and Dpfraddressproofdate1 are independent properties, so writing
        /// one leaves the other unchanged.
        /// </summary>
        public System.DateTime? Dpfraddressproofdate { get; set; }
        public System.DateTime? Daddressproofdate { get; set; }
        public System.DateTime? Dpfraddressproofdate1 { get; set; }
        public string Cdocsubmissioncode { get; set; }
        public string Personivp { get; set; }
        public string Ivppersondesig { get; set; }
        public string Ivporgname { get; set; }
        public string CAmlcategory { get; set; }
        public string Cnriproofdesc { get; set; }
        public string CPoliticalExposed { get; set; }
        /// <summary>
        /// CPoliticalRelation is a non-nullable bool defaulting to false, while CPoliticalExposed
        /// is a string, and the two are not kept in step.
        /// </summary>
        public bool CPoliticalRelation { get; set; }
        public string Cresdistatus { get; set; }
        public string CCoraddressproofdesc { get; set; }
        /// <summary>
        /// Maskedaddressproofrefid and Maskedpfraddressproofrefid are separate from
        /// Caddressproofrefid and Cpfraddressproofrefid. No masking happens in this class, so each
        /// holds only what the caller stores.
        /// </summary>
        public string Maskedaddressproofrefid { get; set; }
        public string Maskedpfraddressproofrefid { get; set; }
        public string Caddressproofdesc { get; set; }
        public string Cdocsubmissiondesc { get; set; }
        public string cmasterpancode { get; set; }
        public string cmasterpanrelation { get; set; }
        public string CNameasperPan { get; set; }
        public string Corpcinno { get; set; }
        public string CorpCinFlag { get; set; }
        public string Ccompanydesc { get; set; }
        public string Ccompanycode { get; set; }
        public string Cpepstatuscode { get; set; }
        public string Cpepstatusdesc { get; set; }
        public string Cidproofdesc { get; set; }
        public string Cidproofcode { get; set; }
        public string CCoraddressproofcode { get; set; }
        public string CFatherSpouse { get; set; }
        public string CPreFix { get; set; }
        public string cKRAstatuscode { get; set; }
        public string cKRAstatusdesc { get; set; }
        public System.DateTime? dKRAstatusdate { get; set; }
        /// <summary>
        /// ckrastatusmodifiedcode and ckrastatusmodifieddesc are independent of cKRAstatuscode and
        /// cKRAstatusdesc.
        /// </summary>
        public string ckrastatusmodifiedcode { get; set; }
        public string ckrastatusmodifieddesc { get; set; }
        public string cdocipvcode { get; set; }
        public string KraMaintenance { get; set; }
    }
}
