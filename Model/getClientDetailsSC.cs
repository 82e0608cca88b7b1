/*
 * Holds one record as public settable properties and nests DataPropertyName, a static class of
 * string constants whose values equal their own identifiers. Each constant matches a property
 * spelled the same way, case included, so code can name a member through a compile-time constant
 * instead of a loose literal; cclientcode_masked, cpan_masked, CClientCode, TerminalCode,
 * CPanCard, MaskedPancard and CDebarredName have no constant. The class has no methods, so nothing
 * validates, derives or relates values: whatever fills an instance decides what each member holds,
 * and unassigned members keep their type defaults.
 */
using System;

namespace Model
{
    public class getClientDetailsSC
    {
        /// <summary>
        /// An ordinary string property declared ahead of the nested class;
        /// DataPropertyName.ccategory names it like the rest.
        /// </summary>
        public string ccategory { get; set; }
        /// <summary>
        /// Static, so it is never instantiated and is used only through its constants. Being const,
        /// each value is copied into calling code at compile time, so a change reaches other
        /// assemblies only after they are rebuilt. A value must stay spelled exactly like its
        /// property, letter case included, or any lookup by that name will miss the member.
        /// </summary>
        public static class DataPropertyName
        {
            /// <summary>
            /// Entries are kept in ordinal, case-sensitive order: names beginning with an
            /// upper-case letter come first, and in the lower-case run cCitizenship through
            /// cRiskProfile precede caadhar because upper-case letters sort before lower-case ones.
            /// A new constant placed at its ordinal position keeps that order.
            /// </summary>
            public const string AlloctatedPer1 = "AlloctatedPer1";
            public const string AlloctatedPer2 = "AlloctatedPer2";
            public const string AlloctatedPer3 = "AlloctatedPer3";
            public const string BillBookType = "BillBookType";
            public const string DbankVerifyDate = "DbankVerifyDate";
            public const string NoOfDays = "NoOfDays";
            public const string Nomineeoption = "Nomineeoption";
            public const string ProofNo1 = "ProofNo1";
            public const string ProofNo2 = "ProofNo2";
            public const string ProofNo3 = "ProofNo3";
            public const string birthdate = "birthdate";
            public const string bloodgroup = "bloodgroup";
            public const string cCitizenship = "cCitizenship";
            public const string cFirmBehaviour = "cFirmBehaviour";
            public const string cOldAcCategory = "cOldAcCategory";
            public const string cRiskProfile = "cRiskProfile";
            public const string caadhar = "caadhar";
            public const string caccttype = "caccttype";
            public const string caddress1 = "caddress1";
            public const string caddress2 = "caddress2";
            public const string caddress3 = "caddress3";
            public const string cauthby = "cauthby";
            public const string cauthorisedperson = "cauthorisedperson";
            public const string cautodt = "cautodt";
            public const string cbankacno = "cbankacno";
            public const string cbankacno1 = "cbankacno1";
            public const string cbankacno2 = "cbankacno2";
            public const string cbankgrp = "cbankgrp";
            public const string cbankname = "cbankname";
            public const string cbankname1 = "cbankname1";
            public const string cbankname2 = "cbankname2";
            public const string cbranch_name = "cbranch_name";
            public const string cbranch_name1 = "cbranch_name1";
            public const string ccategory = "ccategory";
            public const string ccategory_desc = "ccategory_desc";
            public const string ccif_fname = "ccif_fname";
            public const string ccif_ftitle = "ccif_ftitle";
            public const string ccif_lname = "ccif_lname";
            public const string ccif_ltitle = "ccif_ltitle";
            public const string ccif_mname = "ccif_mname";
            public const string ccif_mtitle = "ccif_mtitle";
            public const string cclientStatus = "cclientStatus";
            public const string cclientcode = "cclientcode";
            public const string cclienttype = "cclienttype";
            public const string ccountry = "ccountry";
            public const string ccreatedby = "ccreatedby";
            public const string ccreateddt = "ccreateddt";
            public const string ccstatus = "ccstatus";
            public const string ccurdealer = "ccurdealer";
            public const string cdemat = "cdemat";
            public const string cdp_addr1 = "cdp_addr1";
            public const string cdp_addr2 = "cdp_addr2";
            public const string cdp_addr3 = "cdp_addr3";
            public const string cdp_city = "cdp_city";
            public const string cdp_country = "cdp_country";
            public const string cdp_email = "cdp_email";
            public const string cdp_mobile = "cdp_mobile";
            public const string cdp_pin = "cdp_pin";
            public const string cdp_state = "cdp_state";
            public const string cdpbrokercode = "cdpbrokercode";
            public const string cdpclientcode = "cdpclientcode";
            public const string cdpclienttype = "cdpclienttype";
            public const string cdpid = "cdpid";
            public const string cdptempid = "cdptempid";
            public const string cemail = "cemail";
            public const string cemail1 = "cemail1";
            public const string cemail_secnd = "cemail_secnd";
            public const string cfather = "cfather";
            public const string cgroupcode = "cgroupcode";
            public const string cguardianname = "cguardianname";
            public const string cidentificationtype = "cidentificationtype";
            public const string cifsc = "cifsc";
            public const string cifsc1 = "cifsc1";
            public const string cifullname = "cifullname";
            /// <summary>
            /// A constant of its own, distinct from cifullname; the trailing underscores are part
            /// of both the name and the value.
            /// </summary>
            public const string cifullname__ = "cifullname__";
            public const string cisininc = "cisininc";
            public const string citystate = "citystate";
            public const string ckey = "ckey";
            public const string ckycno = "ckycno";
            public const string ckyctype = "ckyctype";
            public const string clei_code = "clei_code";
            public const string clientact = "clientact";
            public const string clientfullname = "clientfullname";
            public const string clientownbankacc = "clientownbankacc";
            public const string clo_status = "clo_status";
            public const string cmandate = "cmandate";
            public const string cmicr = "cmicr";
            public const string cmicr1 = "cmicr1";
            public const string cmobileno = "cmobileno";
            public const string cmodifiedby = "cmodifiedby";
            public const string cmodifieddt = "cmodifieddt";
            public const string cpan = "cpan";
            public const string cpanno = "cpanno";
            public const string cpanstatus = "cpanstatus";
            public const string cpartycategory = "cpartycategory";
            public const string cpartycategory_desc = "cpartycategory_desc";
            public const string cper_addr1 = "cper_addr1";
            public const string cper_addr2 = "cper_addr2";
            public const string cper_addr3 = "cper_addr3";
            public const string cper_city = "cper_city";
            public const string cper_country = "cper_country";
            public const string cper_pin = "cper_pin";
            public const string cper_state = "cper_state";
            public const string cphone1 = "cphone1";
            public const string cphone2 = "cphone2";
            public const string cphone3 = "cphone3";
            public const string cptname = "cptname";
            public const string cptstatus = "cptstatus";
            public const string crdealer = "crdealer";
            public const string crealfamily = "crealfamily";
            public const string cregistrationcode = "cregistrationcode";
            public const string crelationship = "crelationship";
            public const string csubfamily = "csubfamily";
            public const string cticketcommcode = "cticketcommcode";
            public const string cticketcurrcode = "cticketcurrcode";
            public const string cticketderivcode = "cticketderivcode";
            public const string cticketequitycode = "cticketequitycode";
            public const string ctrading = "ctrading";
            public const string cuccno = "cuccno";
            public const string dactivationdate = "dactivationdate";
            public const string dactpanverifydate = "dactpanverifydate";
            public const string dcontractdate = "dcontractdate";
            public const string ddeactivationdate = "ddeactivationdate";
            public const string dealername = "dealername";
            public const string depositoryname = "depositoryname";
            public const string dinformationupddate = "dinformationupddate";
            public const string drno = "drno";
            public const string eic_code = "eic_code";
            public const string excsebusinessat = "excsebusinessat";
            public const string gender = "gender";
            public const string gst_category = "gst_category";
            public const string gstin = "gstin";
            public const string halting = "halting";
            public const string identitytype = "identitytype";
            public const string insby = "insby";
            public const string insmktmake = "insmktmake";
            public const string mapid = "mapid";
            public const string mapinid = "mapinid";
            public const string msg_name = "msg_name";
            public const string muinsid = "muinsid";
            public const string nationalidentifier = "nationalidentifier";
            public const string nominee1 = "nominee1";
            public const string nominee2 = "nominee2";
            public const string nominee3 = "nominee3";
            public const string nomineeaddress1 = "nomineeaddress1";
            public const string nomineeaddress2 = "nomineeaddress2";
            public const string nomineeaddress3 = "nomineeaddress3";
            public const string nomineeproof1type = "nomineeproof1type";
            public const string nomineeproof1typedesc = "nomineeproof1typedesc";
            public const string nomineeproof2type = "nomineeproof2type";
            public const string nomineeproof2typedesc = "nomineeproof2typedesc";
            public const string nomineeproof3type = "nomineeproof3type";
            public const string nomineeproof3typedesc = "nomineeproof3typedesc";
            public const string nomineesrelationtoappli = "nomineesrelationtoappli";
            public const string nomineesrelationtoguardian = "nomineesrelationtoguardian";
            public const string occupation = "occupation";
            public const string seqno = "seqno";
            public const string uniquecode = "uniquecode";
        }
        /// <summary>
        /// cclientcode and CClientCode, declared further down, are separate properties whose names
        /// differ only in letter case, so anything matching members by name must compare
        /// case-sensitively to reach the intended one.
        /// </summary>
        public string cclientcode { get; set; }
        public string clientfullname { get; set; }
        public string cpanno { get; set; }
        public string cuccno { get; set; }
        public string cpanstatus { get; set; }
        public string ccountry { get; set; }
        public string bloodgroup { get; set; }
        public string caddress1 { get; set; }
        public string caddress2 { get; set; }
        public string caddress3 { get; set; }
        public string cemail { get; set; }
        public string cphone1 { get; set; }
        public string cphone2 { get; set; }
        public string cphone3 { get; set; }
        /// <summary>
        /// Non-nullable decimal, like clientact and seqno, so each reads 0 when never assigned and
        /// has no way to record a missing value; halting and the AlloctatedPer members use decimal?
        /// and can be null.
        /// </summary>
        public decimal excsebusinessat { get; set; }
        /// <summary>
        /// Nullable, as is every DateTime member in this class, so null marks an absent value
        /// rather than DateTime.MinValue.
        /// </summary>
        public DateTime? birthdate { get; set; }
        public string citystate { get; set; }
        public string cifullname { get; set; }
        /// <summary>
        /// The cdp_ members and cdpid through cdpclienttype are plain strings; cdp_pin and
        /// cdp_mobile are strings too, so they keep any text, including leading zeros, exactly as
        /// supplied.
        /// </summary>
        public string cdpid { get; set; }
        public string cdpbrokercode { get; set; }
        public string cdpclientcode { get; set; }
        public string cdptempid { get; set; }
        public string depositoryname { get; set; }
        public string drno { get; set; }
        public string cdpclienttype { get; set; }
        public string cdp_addr1 { get; set; }
        public string cdp_addr2 { get; set; }
        public string cdp_addr3 { get; set; }
        public string cdp_pin { get; set; }
        public string cdp_city { get; set; }
        public string cdp_state { get; set; }
        public string cdp_country { get; set; }
        public string cdp_mobile { get; set; }
        public string cdp_email { get; set; }
        /// <summary>
        /// cbankname and cbankacno carry no suffix and are separate from the cbankname1 and
        /// cbankname2 runs declared later; nothing in the class copies values between them.
        /// </summary>
        public string cbankname { get; set; }
        public string cbankacno { get; set; }
        /// <summary>
        /// Nullable decimal, so null and 0 are distinct states.
        /// </summary>
        public decimal? halting { get; set; }
        /// <summary>
        /// cpartycategory and cpartycategory_desc, like ccategory and ccategory_desc, are stored
        /// separately; no description is looked up from its code here.
        /// </summary>
        public string cpartycategory { get; set; }
        public string cclienttype { get; set; }
        public string cguardianname { get; set; }
        public string crelationship { get; set; }
        public string cregistrationcode { get; set; }
        public string crealfamily { get; set; }
        public string cgroupcode { get; set; }
        public string csubfamily { get; set; }
        /// <summary>
        /// ccurdealer, dealername and crdealer are independent strings; dealername is not resolved
        /// from ccurdealer by this class.
        /// </summary>
        public string ccurdealer { get; set; }
        public string dealername { get; set; }
        public string crdealer { get; set; }
        public string cRiskProfile { get; set; }
        /// <summary>
        /// Four independent strings, one per cticket name; none is required or given a default.
        /// </summary>
        public string cticketequitycode { get; set; }
        public string cticketderivcode { get; set; }
        public string cticketcurrcode { get; set; }
        public string cticketcommcode { get; set; }
        /// <summary>
        /// cbankgrp, mapinid and mapid are plain strings with no format enforced.
        /// </summary>
        public string cbankgrp { get; set; }
        public string mapinid { get; set; }
        public string mapid { get; set; }
        /// <summary>
        /// ccreatedby with ccreateddt, cmodifiedby with cmodifieddt and cauthby with cautodt each
        /// pair a string with a nullable DateTime; nothing requires both halves of a pair to be set
        /// together.
        /// </summary>
        public string ccreatedby { get; set; }
        public DateTime? ccreateddt { get; set; }
        public string cmodifiedby { get; set; }
        public DateTime? cmodifieddt { get; set; }
        public string cauthby { get; set; }
        public DateTime? cautodt { get; set; }
        public string ctrading { get; set; }
        public string cdemat { get; set; }
        public string cmandate { get; set; }
        public string cauthorisedperson { get; set; }
        public string cptstatus { get; set; }
        public string cptname { get; set; }
        /// <summary>
        /// Distinct from cifullname above; the two are not kept in step.
        /// </summary>
        public string cifullname__ { get; set; }
        /// <summary>
        /// Non-nullable decimal that reads 0 when unset.
        /// </summary>
        public decimal clientact { get; set; }
        public string ckycno { get; set; }
        public string gender { get; set; }
        public string ckyctype { get; set; }
        public string cidentificationtype { get; set; }
        public string clei_code { get; set; }
        public string clo_status { get; set; }
        public string eic_code { get; set; }
        public string gst_category { get; set; }
        public string gstin { get; set; }
        public string identitytype { get; set; }
        public string msg_name { get; set; }
        public string muinsid { get; set; }
        public string nationalidentifier { get; set; }
        public string occupation { get; set; }
        /// <summary>
        /// cmobileno, cemail1 and cemail_secnd are separate from cphone1 to cphone3 and cemail;
        /// nothing here merges or validates them.
        /// </summary>
        public string cmobileno { get; set; }
        public string cemail1 { get; set; }
        public string cemail_secnd { get; set; }
        public string cfather { get; set; }
        /// <summary>
        /// caadhar, caccttype and cpan are stored apart from cpanno and CPanCard; no property here
        /// copies or derives one from another.
        /// </summary>
        public string caadhar { get; set; }
        public string caccttype { get; set; }
        public string cpan { get; set; }
        /// <summary>
        /// Two runs of members are declared together: cbankname1, cbranch_name, cbankacno1, cifsc,
        /// cmicr, then cbankname2, cbranch_name1, cbankacno2, cifsc1, cmicr1. A member's numeric
        /// suffix therefore does not by itself match its run, so check the declaration order before
        /// pairing them.
        /// </summary>
        public string cbankname1 { get; set; }
        public string cbranch_name { get; set; }
        public string cbankacno1 { get; set; }
        public string cifsc { get; set; }
        public string cmicr { get; set; }
        public string cbankname2 { get; set; }
        public string cbranch_name1 { get; set; }
        public string cbankacno2 { get; set; }
        public string cifsc1 { get; set; }
        public string cmicr1 { get; set; }
        public string insby { get; set; }
        /// <summary>
        /// Three numbered slots follow, each with nomineeN, a decimal? AlloctatedPerN,
        /// nomineeaddressN, nomineeproofNtype, its desc and ProofNoN; the class does not check that
        /// slots are filled in order or that the AlloctatedPer values reach any total.
        /// </summary>
        public string Nomineeoption { get; set; }
        public string nomineesrelationtoappli { get; set; }
        public string nomineesrelationtoguardian { get; set; }
        public string nominee1 { get; set; }
        /// <summary>
        /// Nullable, so an unfilled slot can hold null instead of 0.
        /// </summary>
        public decimal? AlloctatedPer1 { get; set; }
        public string nomineeaddress1 { get; set; }
        public string nomineeproof1type { get; set; }
        public string nomineeproof1typedesc { get; set; }
        public string ProofNo1 { get; set; }
        public string nominee2 { get; set; }
        public decimal? AlloctatedPer2 { get; set; }
        public string nomineeaddress2 { get; set; }
        public string nomineeproof2type { get; set; }
        public string nomineeproof2typedesc { get; set; }
        public string ProofNo2 { get; set; }
        public string nominee3 { get; set; }
        public decimal? AlloctatedPer3 { get; set; }
        public string nomineeaddress3 { get; set; }
        public string nomineeproof3type { get; set; }
        public string nomineeproof3typedesc { get; set; }
        public string ProofNo3 { get; set; }
        /// <summary>
        /// ckey and uniquecode are strings and seqno is a non-nullable decimal; the class treats
        /// none of them as a key and enforces no uniqueness.
        /// </summary>
        public string ckey { get; set; }
        public string uniquecode { get; set; }
        public decimal seqno { get; set; }
        /// <summary>
        /// BillBookType and clientownbankacc are plain strings with no allowed-value check.
        /// </summary>
        public string BillBookType { get; set; }
        public string clientownbankacc { get; set; }
        /// <summary>
        /// Seven strings with the same address-line, pin, city, state and country layout as the
        /// cdp_ set, holding their own values.
        /// </summary>
        public string cper_addr1 { get; set; }
        public string cper_addr2 { get; set; }
        public string cper_addr3 { get; set; }
        public string cper_pin { get; set; }
        public string cper_city { get; set; }
        public string cper_state { get; set; }
        public string cper_country { get; set; }
        /// <summary>
        /// Six nullable dates; each is null when no value was supplied.
        /// </summary>
        public DateTime? dactivationdate { get; set; }
        public DateTime? ddeactivationdate { get; set; }
        public DateTime? dactpanverifydate { get; set; }
        public DateTime? dcontractdate { get; set; }
        public DateTime? dinformationupddate { get; set; }
        public DateTime? DbankVerifyDate { get; set; }
        public string ccategory_desc { get; set; }
        public string cpartycategory_desc { get; set; }
        /// <summary>
        /// These status and flag members are all strings, so their allowed values are not enforced
        /// by type.
        /// </summary>
        public string cOldAcCategory { get; set; }
        public string cclientStatus { get; set; }
        public string cCitizenship { get; set; }
        public string cisininc { get; set; }
        public string insmktmake { get; set; }
        public string cFirmBehaviour { get; set; }
        public string ccstatus { get; set; }
        /// <summary>
        /// Name parts and titles are separate strings; none of them is combined into cifullname or
        /// clientfullname here.
        /// </summary>
        public string ccif_fname { get; set; }
        public string ccif_mname { get; set; }
        public string ccif_lname { get; set; }
        public string ccif_ftitle { get; set; }
        public string ccif_mtitle { get; set; }
        public string ccif_ltitle { get; set; }
        /// <summary>
        /// From cclientcode_masked on, only NoOfDays has a DataPropertyName constant. No masking
        /// happens in this class: cclientcode_masked and cpan_masked are filled independently of
        /// cclientcode and cpan, so whatever fills the record must supply both forms.
        /// </summary>
        public string cclientcode_masked { get; set; }
        public string cpan_masked { get; set; }
        /// <summary>
        /// Non-nullable int that reads 0 until assigned.
        /// </summary>
        public int NoOfDays { get; set; }
        /// <summary>
        /// Differs from cclientcode only in letter case and has no constant; the two hold separate
        /// values.
        /// </summary>
        public string CClientCode { get; set; }
        public string TerminalCode { get; set; }
        public string CPanCard { get; set; }
        /// <summary>
        /// Set independently of CPanCard; nothing here derives one from the other.
        /// </summary>
        public string MaskedPancard { get; set; }
        public string CDebarredName { get; set; }
    }
}
