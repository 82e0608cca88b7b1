/*
 * Holds one guardian record for a client as flat auto-properties: names, two address sets,
 * identity proof, contact, tax-residence and verification values, and firm and year keys. Several
 * values appear twice in different forms, such as masked and unmasked mobile, PAN and UID, or a
 * string DOB beside the DateTime Dtguardiandob. Nothing here keeps those pairs consistent.
 * Value-typed members such as nsrno, nfinancialyear, nISDnumber, Uidaadhar and nUidverified read
 * as 0 or false when unset, which cannot be told apart from a real zero or false.
 */
using System;

namespace Model
{
    public class ClientguardianSC
    {
        public string Ccategoryname { get; set; }
        public string Cdescription { get; set; }
        public string Cgardnfirstple { get; set; }
        public string Cgardnlstple { get; set; }
        public string Cgardnmidple { get; set; }
        public string Cname { get; set; }
        public string Pccltcode { get; set; }
        /// <summary>
        /// The cgardnAdd fields and the cgardnradAdd fields below are two separate address sets;
        /// setting one does not fill the other.
        /// </summary>
        public string cgardnAdd1 { get; set; }
        public string cgardnAdd2 { get; set; }
        public string cgardnAdd3 { get; set; }
        public string cgardnCity { get; set; }
        public string cgardnCountryCode { get; set; }
        public string cgardnGender { get; set; }
        public string cgardnGendervalue { get; set; }
        public string cgardnNation { get; set; }
        public string cgardnNationCode { get; set; }
        public string cgardnPhone { get; set; }
        public string cgardnPin { get; set; }
        public string cgardnradrssCountryCode { get; set; }
        public string cgardnradAdd1 { get; set; }
        public string cgardnradAdd2 { get; set; }
        public string cgardnradAdd3 { get; set; }
        public string cgardnradCity { get; set; }
        public string cgardnradPin { get; set; }
        public string cgardnrsdntlStatus { get; set; }
        public string cgardnrsdntlStatusValue { get; set; }
        public string cidproofName { get; set; }
        public string cidproofcode { get; set; }
        public string cidproofno { get; set; }
        public decimal nsrno { get; set; }
        public string cEmail { get; set; }
        public string LotId { get; set; }
        public string DOB { get; set; }
        public string CWhetherTaxResident { get; set; }
        public string BEnableResiEditOption { get; set; }
        public string cfirmnumber { get; set; }
        public int nfinancialyear { get; set; }
        public string cinternalcode { get; set; }
        public string cclientcode { get; set; }
        public string cGuardianname { get; set; }
        /// <summary>
        /// Cguardianaddress1 to Cguardiancity form a further address set beside the cgardn ones,
        /// with country and state each held as both a name and a code.
        /// </summary>
        public string Cguardianaddress1 { get; set; }
        public string Cguardianaddress2 { get; set; }
        public string Cguardianaddress3 { get; set; }
        public string cguardianpincode { get; set; }
        public string Cguardiancountry { get; set; }
        public string Cguardianstate { get; set; }
        public string Cguardiancountrycode { get; set; }
        public string Cguardianstatecode { get; set; }
        public string Cguardiancity { get; set; }
        public int nISDnumber { get; set; }
        public string Maskedguardianmobile { get; set; }
        public string cGuardianmob { get; set; }
        public string cguardianEmailid { get; set; }
        public string Cguardianrelationship { get; set; }
        /// <summary>
        /// Dtguardiandob is a non-nullable DateTime, so an unknown date of birth reads as
        /// default(DateTime) rather than null.
        /// </summary>
        public DateTime Dtguardiandob { get; set; }
        public string Maskedguardianpan { get; set; }
        public string cguardianpan { get; set; }
        public string cStatus { get; set; }
        public string cReason { get; set; }
        public string MaskedUID { get; set; }
        public long Uidaadhar { get; set; }
        public bool nUidverified { get; set; }
        public string Cguardianfaxno { get; set; }
        public string cRelationshipid { get; set; }
    }
}
