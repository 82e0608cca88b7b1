/*
 * Turns one DataRow into a ClientInformationSC by copying each column into a property of the same
 * meaning. Every read except CorrSameAsPer first checks SourceTable.Columns.Contains, so a column
 * missing from the table gives a default: "" for text, 0 for numbers, EffectiveDate for dates and
 * "no" for cMinoraccount. When IsEnabled is false, the PAN, Aadhaar, email and mobile values are
 * also masked into separate Masked properties. The method relies on state held by the enclosing
 * reader: SourceTable, IsEnabled, EffectiveDate and Owner.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class ClientInformationReader
        {
            /// <summary>
            /// Builds the result in one object initializer and does no other work. The presence
            /// checks are made against SourceTable but the values are read from drow, so drow must
            /// belong to SourceTable, or to a table with the same columns. Otherwise the DataRow
            /// indexer throws for a column that SourceTable has and drow's table lacks.
            /// CorrSameAsPer has no presence check, so every table passed here must include it. Any
            /// nonzero value there maps to true. Some properties share a column: Backofficeid and
            /// Formno both take clientcode, and Fullname takes clientname.
            /// </summary>
            internal ClientInformationSC ToClientInformation(DataRow drow)
            {
                // Two dates, Dateofbirth and Personverificationdate, treat DateTime.MinValue as
                // empty and replace it with EffectiveDate. When IsEnabled is false, the Aadhaar
                // value is read untrimmed and rebuilt as its first 2 characters, 6 '*' and the
                // characters from index 8 to 11. For example, "123456789012" becomes
                // "12******9012". This needs at least 12 characters, or Substring throws. When
                // IsEnabled is true, each Masked property holds the raw value.
                // IgnorePanNoVerification is true only when Owner.IgnorePanVerification() returns
                // "no" in any letter case. nFreezeaccount is true only for the value 1.
                ClientInformationSC retObj = new ClientInformationSC
                {
                    Clientcode = SourceTable.Columns.Contains("clientcode") ? bllBase.String(drow["clientcode"]) ?? "" : "",
                    Clientname = SourceTable.Columns.Contains("clientname") ? bllBase.String(drow["clientname"]) ?? "" : "",
                    ShortName = SourceTable.Columns.Contains("cshortname") ? bllBase.String(drow["cshortname"]) ?? "" : "",
                    Backofficeid = SourceTable.Columns.Contains("clientcode") ? bllBase.String(drow["clientcode"]) ?? "" : "",
                    Formno = SourceTable.Columns.Contains("clientcode") ? bllBase.String(drow["clientcode"]) ?? "" : "",
                    cInternalCode = SourceTable.Columns.Contains("cinternalcode") ? bllBase.String(drow["cinternalcode"]) ?? "" : "",
                    Terminalid = SourceTable.Columns.Contains("cterminalid") ? bllBase.String(drow["cterminalid"]) ?? "" : "",
                    Pancardno = SourceTable.Columns.Contains("ipancardno") ? bllBase.String(drow["ipancardno"]) ?? "" : "",
                    MaskedPancard = SourceTable.Columns.Contains("ipancardno") && !string.IsNullOrEmpty(bllBase.String(drow["ipancardno"])) ? (!IsEnabled ? bllBase.MaskPANNumber(bllBase.String(drow["ipancardno"]), 2, 3) : bllBase.String(drow["ipancardno"])) ?? "" : "",

                    Branchcode = SourceTable.Columns.Contains("cbranchcode") ? bllBase.String(drow["cbranchcode"]) ?? "" : "",
                    Branchname = SourceTable.Columns.Contains("branchname") ? bllBase.String(drow["branchname"]) ?? "" : "",
                    Familycode = SourceTable.Columns.Contains("cfamilycode") ? bllBase.String(drow["cfamilycode"]) ?? "" : "",
                    Familyname = SourceTable.Columns.Contains("cfamilyname") ? bllBase.String(drow["cfamilyname"]) ?? "" : "",
                    CSubFamilycode = SourceTable.Columns.Contains("csubfamilycode") ? bllBase.String(drow["csubfamilycode"]) ?? "" : "",
                    CSubFamilyname = SourceTable.Columns.Contains("csubfamilyname") ? bllBase.String(drow["csubfamilyname"]) ?? "" : "",
                    Cuserfirmcode = SourceTable.Columns.Contains("cuserfirmcode") ? bllBase.String(drow["cuserfirmcode"]) ?? "" : "",
                    Bsewebx = SourceTable.Columns.Contains("bsewebx") ? bllBase.Int32(drow["bsewebx"]) : 0,

                    Prefix = SourceTable.Columns.Contains("cprefix") ? bllBase.StringPropCase(drow["cprefix"]) ?? "" : "",
                    Fullname = SourceTable.Columns.Contains("clientname") ? bllBase.String(drow["clientname"]) ?? "" : "",
                    Firstname = SourceTable.Columns.Contains("cbrokeridholder") ? bllBase.String(drow["cbrokeridholder"]) ?? "" : "",
                    Middlename = SourceTable.Columns.Contains("cbrokeridholdername") ? bllBase.String(drow["cbrokeridholdername"]) ?? "" : "",
                    Lastname = SourceTable.Columns.Contains("clientconname") ? bllBase.String(drow["clientconname"]) ?? "" : "",
                    Dateofbirth = SourceTable.Columns.Contains("cdateofbirth") ? bllBase.DateTime(drow["cdateofbirth"]) != DateTime.MinValue ? bllBase.DateTime(drow["cdateofbirth"]) : EffectiveDate : EffectiveDate,
                    Minor = SourceTable.Columns.Contains("minor") ? bllBase.String(drow["minor"]) ?? "" : "",
                    Gender = SourceTable.Columns.Contains("iformdata1") ? bllBase.String(drow["iformdata1"]).ToUpper() ?? "" : "",
                    Maritalstatus = SourceTable.Columns.Contains("cmaritalstatus") ? bllBase.String(drow["cmaritalstatus"]).ToUpper() ?? "" : "",
                    Cnationalitycode = SourceTable.Columns.Contains("cnationalitycode") ? bllBase.String(drow["cnationalitycode"]) ?? "" : "",
                    Cnationalitydesc = SourceTable.Columns.Contains("cnationalitydesc") ? bllBase.String(drow["cnationalitydesc"]) ?? "" : "",
                    Status = SourceTable.Columns.Contains("Vstatus") ? bllBase.StringPropCase(drow["Vstatus"]) ?? "" : "",

                    Uidaadhar = SourceTable.Columns.Contains("uidaadhar") ? bllBase.String(drow["uidaadhar"]) ?? "" : "",
                    MaskedUID = SourceTable.Columns.Contains("uidaadhar") && !string.IsNullOrEmpty(bllBase.StringWithoutTrim(drow["uidaadhar"])) ? (!IsEnabled ? bllBase.StringWithoutTrim(drow["uidaadhar"]).Substring(0, 2).PadRight(8, '*') + bllBase.StringWithoutTrim(drow["uidaadhar"]).Substring(8, 4) : bllBase.StringWithoutTrim(drow["uidaadhar"])) ?? "" : "",
                    Uccservice = SourceTable.Columns.Contains("cuccservice") ? bllBase.String(drow["cuccservice"]) ?? "" : "",
                    Identityproof = SourceTable.Columns.Contains("chideproof") ? bllBase.String(drow["chideproof"]) ?? "" : "",
                    EIDNumber = SourceTable.Columns.Contains("chideproofno") ? bllBase.String(drow["chideproofno"]) ?? "" : "",
                    Uccclientcategory = SourceTable.Columns.Contains("cuccclientcategory") ? bllBase.String(drow["cuccclientcategory"]) ?? "" : "",
                    Contacttype = SourceTable.Columns.Contains("contacttype") ? bllBase.StringPropCase(drow["contacttype"]) ?? "" : "",

                    Emailaddress = SourceTable.Columns.Contains("cemailid") ? bllBase.String(drow["cemailid"]) ?? "" : "",
                    Emailcc = SourceTable.Columns.Contains("cemailidcc") ? bllBase.String(drow["cemailidcc"]) ?? "" : "",
                    Emailbcc = SourceTable.Columns.Contains("cemailidbcc") ? bllBase.String(drow["cemailidbcc"]) ?? "" : "",
                    MaskedEmail = SourceTable.Columns.Contains("cemailid") ? (!IsEnabled ? bllBase.MaskEmailId(bllBase.String(drow["cemailid"])) ?? "" : bllBase.String(drow["cemailid"])) : "",
                    MaskedEmailcc = SourceTable.Columns.Contains("cemailidcc") ? (!IsEnabled ? bllBase.MaskEmailId(bllBase.String(drow["cemailidcc"])) ?? "" : bllBase.String(drow["cemailidcc"])) : "",
                    MaskedEmailbcc = SourceTable.Columns.Contains("cemailidbcc") ? (!IsEnabled ? bllBase.MaskEmailId(bllBase.MaskEmailId(bllBase.String(drow["cemailidbcc"]))) ?? "" : bllBase.String(drow["cemailidbcc"])) : "",

                    Inpersonveri = SourceTable.Columns.Contains("inpersonveri") ? bllBase.Int32(drow["inpersonveri"]) : 0,
                    Personverificationdate = SourceTable.Columns.Contains("personverificationdate") ? bllBase.DateTime(drow["personverificationdate"]) != DateTime.MinValue ? bllBase.DateTime(drow["personverificationdate"]) : EffectiveDate : EffectiveDate,

                    Address1per = SourceTable.Columns.Contains("caddress1per") ? bllBase.String(drow["caddress1per"]) ?? "" : "",
                    Address2per = SourceTable.Columns.Contains("caddress2per") ? bllBase.String(drow["caddress2per"]) ?? "" : "",
                    Address3per = SourceTable.Columns.Contains("caddress3per") ? bllBase.String(drow["caddress3per"]) ?? "" : "",
                    Cityper = SourceTable.Columns.Contains("ccityper") ? bllBase.String(drow["ccityper"]) ?? "" : "",
                    CityperTxt = SourceTable.Columns.Contains("ccityper") ? bllBase.String(drow["ccityper"]) ?? "" : "",
                    Citycortxt = SourceTable.Columns.Contains("ccitycor") ? bllBase.String(drow["ccitycor"]) ?? "" : "",
                    Statecortxt = SourceTable.Columns.Contains("cstatecor") ? bllBase.String(drow["cstatecor"]) ?? "" : "",
                    Pincodeper = SourceTable.Columns.Contains("npinper") ? bllBase.Int32(drow["npinper"]) : 0,
                    Stateper = SourceTable.Columns.Contains("cstateper") ? bllBase.String(drow["cstateper"]) ?? "" : "",
                    StateperTxt = SourceTable.Columns.Contains("cstateper") ? bllBase.String(drow["cstateper"]) ?? "" : "",
                    Countryper = SourceTable.Columns.Contains("ccountryper") ? bllBase.String(drow["ccountryper"]) ?? "" : "",
                    Isdnoper = SourceTable.Columns.Contains("cisdnoper") ? bllBase.String(drow["cisdnoper"]) ?? "" : "",
                    Telphone1per = SourceTable.Columns.Contains("ctelphone1per") ? bllBase.String(drow["ctelphone1per"]) ?? "" : "",
                    Telphone2per = SourceTable.Columns.Contains("ctelphone2per") ? bllBase.String(drow["ctelphone2per"]) ?? "" : "",
                    Telphone3per = SourceTable.Columns.Contains("ctelphone3per") ? bllBase.String(drow["ctelphone3per"]) ?? "" : "",
                    Faxnoper = SourceTable.Columns.Contains("cfaxnoper") ? bllBase.String(drow["cfaxnoper"]) ?? "" : "",
                    Mobilenoper = SourceTable.Columns.Contains("cmobileno") ? bllBase.String(drow["cmobileno"]) ?? "" : "",
                    MaskedMobile = SourceTable.Columns.Contains("cmobileno") ? (!IsEnabled ? bllBase.MaskMobileNumber(bllBase.String(drow["cmobileno"]), 1, 2) ?? "" : bllBase.String(drow["cmobileno"])) : "",
                    Caddressproofcode = SourceTable.Columns.Contains("caddressproofcode") ? bllBase.String(drow["caddressproofcode"]) ?? "" : "",
                    Addressproofper = SourceTable.Columns.Contains("caddressproofcode") ? bllBase.String(drow["caddressproofcode"]) ?? "" : "",

                    CorrSameasPer = bllBase.Int32(drow["CorrSameAsPer"]) == 0 ? false : true,

                    Address1cor = SourceTable.Columns.Contains("caddress1cor") ? bllBase.String(drow["caddress1cor"]) ?? "" : "",
                    Address2cor = SourceTable.Columns.Contains("caddress2cor") ? bllBase.String(drow["caddress2cor"]) ?? "" : "",
                    Address3cor = SourceTable.Columns.Contains("caddress3cor") ? bllBase.String(drow["caddress3cor"]) ?? "" : "",
                    Citycor = SourceTable.Columns.Contains("ccitycor") ? bllBase.String(drow["ccitycor"]) ?? "" : "",
                    Pincodecor = SourceTable.Columns.Contains("npincor") ? bllBase.Int32(drow["npincor"]) : 0,
                    Statecor = SourceTable.Columns.Contains("cstatecor") ? bllBase.String(drow["cstatecor"]) ?? "" : "",
                    Countrycor = SourceTable.Columns.Contains("ccountrycor") ? bllBase.String(drow["ccountrycor"]) ?? "" : "",
                    Isdnocor = SourceTable.Columns.Contains("cisdnocor") ? bllBase.String(drow["cisdnocor"]) ?? "" : "",
                    Stdnocor = SourceTable.Columns.Contains("cstdnocor") ? bllBase.String(drow["cstdnocor"]) ?? "" : "",
                    Telphone1cor = SourceTable.Columns.Contains("ctelphone1cor") ? bllBase.String(drow["ctelphone1cor"]) ?? "" : "",
                    Telphone2cor = SourceTable.Columns.Contains("ctelphone2cor") ? bllBase.String(drow["ctelphone2cor"]) ?? "" : "",
                    Mobilenocor = SourceTable.Columns.Contains("cmobilenocor") ? bllBase.String(drow["cmobilenocor"]) ?? "" : "",
                    Addressproofcor = SourceTable.Columns.Contains("caddressproofcor") ? bllBase.String(drow["caddressproofcor"]) ?? "" : "",
                    Caddressproofdesccor = SourceTable.Columns.Contains("caddressproofcor") ? bllBase.String(drow["caddressproofcor"]) ?? "" : "",
                    CCoraddressproofcode = SourceTable.Columns.Contains("ccoraddressproofcode") ? bllBase.String(drow["ccoraddressproofcode"]) ?? "" : "",
                    Cidproofdesc = SourceTable.Columns.Contains("cidproofdesc") ? bllBase.String(drow["cidproofdesc"]) ?? "" : "",
                    Caddressproofdescper = SourceTable.Columns.Contains("caddressproofdescper") ? bllBase.String(drow["caddressproofdescper"]) ?? "" : "",
                    PagerNo = SourceTable.Columns.Contains("cpagerno") ? bllBase.String(drow["cpagerno"]) ?? "" : "",
                    cservicestate = SourceTable.Columns.Contains("cservicestate") ? bllBase.String(drow["cservicestate"]) ?? "" : "",

                    cgstnumber = SourceTable.Columns.Contains("cgstnumber") ? bllBase.String(drow["cgstnumber"]) ?? "" : "",

                    Cashturnoverbrok = Owner.HasAcceptableColumnValue("cashturnoverbrok", SourceTable, drow),
                    Cfobrokerage = Owner.HasAcceptableColumnValue("cfobrokerage", SourceTable, drow),
                    Nstorenetratein4Digit = Owner.HasAcceptableColumnValue("nstorenetratein4digit", SourceTable, drow),
                    Cmaintainportfolio = Owner.HasAcceptableColumnValue("cmaintainportfolio", SourceTable, drow),
                    Nriclient = Owner.HasAcceptableColumnValue("nriclient", SourceTable, drow),
                    NROclient = Owner.HasAcceptableColumnValue("nroclient", SourceTable, drow),
                    Conesidebrok = Owner.HasAcceptableColumnValue("conesidebrok", SourceTable, drow),
                    Cdeliverybrok = Owner.HasAcceptableColumnValue("cdeliverybrok", SourceTable, drow),
                    Cinstitutionclient = Owner.HasAcceptableColumnValue("cinstitutionclient", SourceTable, drow),
                    Cfiiclient = Owner.HasAcceptableColumnValue("cfiiclient", SourceTable, drow),
                    Cwarehousingclient = Owner.HasAcceptableColumnValue("cwarehousingclient", SourceTable, drow),
                    CMarginclient = Owner.HasAcceptableColumnValue("cmarginclient", SourceTable, drow),
                    cInstitutionalpagebreak = Owner.HasAcceptableColumnValue("cinstitutionalpagebreak", SourceTable, drow),
                    Chargeturnovertax = Owner.HasAcceptableColumnValue("chargeturnovertax", SourceTable, drow),
                    Chargeservicetax = Owner.HasAcceptableColumnValue("chargeservicetax", SourceTable, drow),
                    Chargestttax = Owner.HasAcceptableColumnValue("chargestttax", SourceTable, drow),
                    Cothercharges = Owner.HasAcceptableColumnValue("cothercharges", SourceTable, drow),
                    Cstampcharges = Owner.HasAcceptableColumnValue("cstampcharges", SourceTable, drow),
                    cChargeCode = SourceTable.Columns.Contains("cchargecode") ? bllBase.String(drow["cchargecode"]) ?? "" : "",
                    nSpanShortFallPer = SourceTable.Columns.Contains("nspanshortfallper") ? bllBase.Double(drow["nspanshortfallper"]) : 0,
                    _UccSubCat = SourceTable.Columns.Contains("ccsubcat") ? bllBase.String(drow["ccsubcat"]) ?? "" : "",
                    csubcatdesc = SourceTable.Columns.Contains("csubcatdesc") ? bllBase.String(drow["csubcatdesc"]) ?? "" : "",
                    nCallingfromimp = SourceTable.Columns.Contains("ncallingfromimp") ? bllBase.Int32(drow["ncallingfromimp"]) : 0,

                    IgnorePanNoVerification = Owner.IgnorePanVerification().ToLower() == "no" ? true : false,
                    cMinoraccount = SourceTable.Columns.Contains("cminoraccount") ? bllBase.String(drow["cminoraccount"]) : "no",

                    Cpassonlotwisebrok = Owner.HasAcceptableColumnValue("cpassonlotwisebrok", SourceTable, drow),
                    nnomineeoptout = SourceTable.Columns.Contains("nnomineeoptout") ? bllBase.Int32(drow["nnomineeoptout"]) : 0,

                    cPanNo = SourceTable.Columns.Contains("cpanno") ? bllBase.String(drow["cpanno"]) : "",
                    cOtherstate = BLLConverter.GetString(drow, "cotherstate"),
                    cLocationcode = BLLConverter.GetString(drow, "clocationcode"),
                    nFreezeaccount = BLLConverter.GetInt16(drow, "nfreezeaccount") == 1 ? true : false
                };

                // Each call returns a new ClientInformationSC that nothing here keeps, so the
                // caller owns it and can change it without affecting later rows.
                return retObj;
            }
        }
    }
}
