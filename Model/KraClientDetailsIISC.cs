/*
 * Holds address and identity proof details for a client: lease, agreement, gas, insurance,
 * telephone, electricity, passport, voter, driving licence, ration card, registration and
 * maintenance records, plus KRAFlag, KRAStatus, KRARemarks and KRAResult. Most records are a
 * number, a place or provider, and one or more dates.
 */
using System;

namespace Model
{
    /// <summary>KraClientDetailsIISC: the values DAL and BLL set and read on it.</summary>
    public class KraClientDetailsIISC
    {
        public string Cleaseno { get; set; }
        public string Cplaceoflease { get; set; }
        /// <summary>
        /// Every date here is DateTime?, so an absent document date is null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? Dtplacelease { get; set; }
        public string Cagreementno { get; set; }
        public string Cplaceofagreement { get; set; }
        public DateTime? Dtofagreement { get; set; }
        public string Cgasprovider { get; set; }
        public string Cgasbillno { get; set; }
        public DateTime? Dtgasbilldate { get; set; }
        public string Cinsurancecompanyname { get; set; }
        public string Cinsurancepolicyno { get; set; }
        /// <summary>
        /// Dbilldate and Dtinsurancepolicy are two independent dates next to the insurance fields,
        /// and neither is set from the other.
        /// </summary>
        public DateTime? Dbilldate { get; set; }
        public DateTime? Dtinsurancepolicy { get; set; }
        public string Ctelserviceprovider { get; set; }
        public string Ctellbillno { get; set; }
        public DateTime? Dttellno { get; set; }
        public string Celectricityprovider { get; set; }
        public string Celectricitybillno { get; set; }
        public DateTime? Dtelectricitybill { get; set; }
        public string Cpassportno { get; set; }
        public string Cpassportplace { get; set; }
        public DateTime? Dtpassportissue { get; set; }
        public DateTime? Dtpassportexpiry { get; set; }
        public string Cvoterid { get; set; }
        public string Cvoterplace { get; set; }
        public DateTime? Dtvoterissue { get; set; }
        public string Cdrivinglicno { get; set; }
        public string Cdrivissueplace { get; set; }
        public DateTime? Dtdrivlicnoissue { get; set; }
        public DateTime? Dtdrilicnovexpiry { get; set; }
        public string Crationcardno { get; set; }
        public string Crationcardplace { get; set; }
        public DateTime? Dtrationcardissue { get; set; }
        public string Cregino { get; set; }
        public string Regiplace { get; set; }
        public DateTime? Dtregidate { get; set; }
        public string Cregiauthority { get; set; }
        public string Cbillmaintno { get; set; }
        public string Cnameofsociety { get; set; }
        public DateTime? Dtbillmaint { get; set; }
        /// <summary>
        /// COtherserviceprovider and COtherbillno have no matching date property.
        /// </summary>
        public string COtherserviceprovider { get; set; }
        public string COtherbillno { get; set; }
        /// <summary>
        /// The four KRA fields are plain strings, and the class does not tie them to each other.
        /// </summary>
        public string KRAFlag { get; set; }
        public string KRAStatus { get; set; }
        public string KRARemarks { get; set; }
        public string KRAResult { get; set; }
    }
}
