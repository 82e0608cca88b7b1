using System;

namespace Model
{
    /// <summary>KraClientDetailsIISC: the values DAL and BLL set and read on it.</summary>
    public class KraClientDetailsIISC
    {
        public string Cleaseno { get; set; }
        public string Cplaceoflease { get; set; }
        public string Dtplacelease { get; set; }
        public string Cagreementno { get; set; }
        public string Cplaceofagreement { get; set; }
        public string Dtofagreement { get; set; }
        public string Cgasprovider { get; set; }
        public string Cgasbillno { get; set; }
        public string Dtgasbilldate { get; set; }
        public string Cinsurancecompanyname { get; set; }
        public string Cinsurancepolicyno { get; set; }
        public string Dbilldate { get; set; }
        public string Dtinsurancepolicy { get; set; }
        public string Ctelserviceprovider { get; set; }
        public string Ctellbillno { get; set; }
        public string Dttellno { get; set; }
        public string Celectricityprovider { get; set; }
        public string Celectricitybillno { get; set; }
        public string Dtelectricitybill { get; set; }
        public string Cpassportno { get; set; }
        public string Cpassportplace { get; set; }
        public string Dtpassportissue { get; set; }
        public string Dtpassportexpiry { get; set; }
        public string Cvoterid { get; set; }
        public string Cvoterplace { get; set; }
        public string Dtvoterissue { get; set; }
        public string Cdrivinglicno { get; set; }
        public string Cdrivissueplace { get; set; }
        public string Dtdrivlicnoissue { get; set; }
        public string Dtdrilicnovexpiry { get; set; }
        public string Crationcardno { get; set; }
        public string Crationcardplace { get; set; }
        public string Dtrationcardissue { get; set; }
        public string Cregino { get; set; }
        public string Regiplace { get; set; }
        public string Dtregidate { get; set; }
        public string Cregiauthority { get; set; }
        public string Cbillmaintno { get; set; }
        public string Cnameofsociety { get; set; }
        public string Dtbillmaint { get; set; }
        public string COtherserviceprovider { get; set; }
        public string COtherbillno { get; set; }
        public string KRAFlag { get; set; }
        public string KRAStatus { get; set; }
        public string KRARemarks { get; set; }
        public string KRAResult { get; set; }
    }
}
