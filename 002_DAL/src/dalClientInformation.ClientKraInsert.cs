/*
 * Turns the rows of a client KRA DataTable into typed model sequences. InsertClientKraDetails
 * first gets a date string from bllReportCommon.GeDateInYmd, a slip number for tableid and a
 * DataTable from GetKraClientDetailsIISC. It then defines five LINQ projections over the same rows
 * of dt: KRA proof documents, commodity item and flag, nominee details, guardian details and
 * user-defined fields. Each cell is converted with a bllBase String, DateTime, Int32 or Double
 * helper. Every projection walks dt in row order, so the nth element of each sequence comes from
 * the same source row.
 */
using Model;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        /// <summary>
        /// To Insert Data into Client KRA Details
        /// </summary>
        public void InsertClientKraDetails(DataTable dt, object tableid)
        {
            string strColumnNames = "", strColumnValues = "", kDate = bllReportCommon.GeDateInYmd();
            long nSlipNo;
            // The tableid argument is passed through unchanged as an object, so the caller must
            // supply whatever type nMaxslipno accepts.
            nSlipNo = bllClientInformation.nMaxslipno(tableid);
            // The business layer is called before any row of dt is read, so if this call throws,
            // the method stops before any projection is defined.
            DataTable dtOrgStruc = bllClientInformation.GetKraClientDetailsIISC();
            // Select is deferred: no cell is read and no conversion runs until the sequence is
            // enumerated. A column missing from dt therefore raises an ArgumentException at
            // enumeration time rather than here. For example, a table without Dbilldate fails on
            // its first row. An empty dt yields an empty sequence. The other-provider fields read
            // the columns Cotherserviceprovider and Cotherbillno, while the properties they fill
            // are spelled COtherserviceprovider and COtherbillno.
            IEnumerable<KraClientDetailsIISC> kraclientdetailsiisclist = dt.AsEnumerable().Select(row => new KraClientDetailsIISC
            {
                Cleaseno = bllBase.String(row["Cleaseno"]),
                Cplaceoflease = bllBase.String(row["Cplaceoflease"]),
                Dtplacelease = bllBase.DateTime(row["Dtplacelease"]),
                Cagreementno = bllBase.String(row["Cagreementno"]),
                Cplaceofagreement = bllBase.String(row["Cplaceofagreement"]),
                Dtofagreement = bllBase.DateTime(row["Dtofagreement"]),
                Cgasprovider = bllBase.String(row["Cgasprovider"]),
                Cgasbillno = bllBase.String(row["Cgasbillno"]),
                Dtgasbilldate = bllBase.DateTime(row["Dtgasbilldate"]),
                Cinsurancecompanyname = bllBase.String(row["Cinsurancecompanyname"]),
                Cinsurancepolicyno = bllBase.String(row["Cinsurancepolicyno"]),
                Dbilldate = bllBase.DateTime(row["Dbilldate"]),
                Dtinsurancepolicy = bllBase.DateTime(row["Dtinsurancepolicy"]),
                Ctelserviceprovider = bllBase.String(row["Ctelserviceprovider"]),
                Ctellbillno = bllBase.String(row["Ctellbillno"]),
                Dttellno = bllBase.DateTime(row["Dttellno"]),
                Celectricityprovider = bllBase.String(row["Celectricityprovider"]),
                Celectricitybillno = bllBase.String(row["Celectricitybillno"]),
                Dtelectricitybill = bllBase.DateTime(row["Dtelectricitybill"]),
                Cpassportno = bllBase.String(row["Cpassportno"]),
                Cpassportplace = bllBase.String(row["Cpassportplace"]),
                Dtpassportissue = bllBase.DateTime(row["Dtpassportissue"]),
                Dtpassportexpiry = bllBase.DateTime(row["Dtpassportexpiry"]),
                Cvoterid = bllBase.String(row["Cvoterid"]),
                Cvoterplace = bllBase.String(row["Cvoterplace"]),
                Dtvoterissue = bllBase.DateTime(row["Dtvoterissue"]),
                Cdrivinglicno = bllBase.String(row["Cdrivinglicno"]),
                Cdrivissueplace = bllBase.String(row["Cdrivissueplace"]),
                Dtdrivlicnoissue = bllBase.DateTime(row["Dtdrivlicnoissue"]),
                Dtdrilicnovexpiry = bllBase.DateTime(row["Dtdrilicnovexpiry"]),
                Crationcardno = bllBase.String(row["Crationcardno"]),
                Crationcardplace = bllBase.String(row["Crationcardplace"]),
                Dtrationcardissue = bllBase.DateTime(row["Dtrationcardissue"]),
                Cregino = bllBase.String(row["Cregino"]),
                Regiplace = bllBase.String(row["Regiplace"]),
                Dtregidate = bllBase.DateTime(row["Dtregidate"]),
                Cregiauthority = bllBase.String(row["Cregiauthority"]),
                Cbillmaintno = bllBase.String(row["Cbillmaintno"]),
                Cnameofsociety = bllBase.String(row["Cnameofsociety"]),
                Dtbillmaint = bllBase.DateTime(row["Dtbillmaint"]),
                COtherserviceprovider = bllBase.String(row["Cotherserviceprovider"]),
                COtherbillno = bllBase.String(row["Cotherbillno"])
            });
            // Only two string columns, Ccommitem and Cflag, are taken per row. A dt of three rows
            // gives three CommodityitemsSC items even when the rows repeat the same item.
            IEnumerable<CommodityitemsSC> commodityitemlist = dt.AsEnumerable().Select(row => new CommodityitemsSC
            {
                cCommitem = bllBase.String(row["Ccommitem"]),
                cFlag = bllBase.String(row["Cflag"])
            });
            // These nominee columns are named in lowercase, while the KRA block above uses a
            // leading capital. DataRow lookup by name tries an exact match first and then falls
            // back to a case-insensitive match, so either spelling finds a single column. Several
            // properties differ from their column names: Nnmonineeminorflag reads cnominorflag and
            // cNomineeProofID reads cnomineeprooftype. The opted-in and opted-out flags read
            // cnomineeoptedflag and cnomineeoptedout through bllBase.Int32. The share percentage
            // nnomineesharepper is the only value in the method converted with bllBase.Double.
            IEnumerable<MinorandNomineeDetailsSC> minorandnomineedetailslist = dt.AsEnumerable().Select(row => new MinorandNomineeDetailsSC
            {
                Cnomineeprefix = bllBase.String(row["cnomineeprefix"]),
                Cnomineename = bllBase.String(row["cnomineename"]),
                Cnomineerelationship = bllBase.String(row["cnomineerelationship"]),
                Cnomineepanno = bllBase.String(row["cnomineepanno"]),
                Dtnomineedob = bllBase.DateTime(row["dtnomineedob"]),
                Nnmonineeminorflag = bllBase.Int32(row["cnominorflag"]),
                Cnomineeaddress1 = bllBase.String(row["cnomineeaddress1"]),
                Cnomineeaddress2 = bllBase.String(row["cnomineeaddress2"]),
                Cnomineeaddress3 = bllBase.String(row["cnomineeaddress3"]),
                Nnomineepincode = bllBase.Int32(row["nnomineepincode"]),
                Cnomineecity = bllBase.String(row["cnomineecity"]),
                Cnomineestate = bllBase.String(row["cnomineestate"]),
                Cnomineecountry = bllBase.String(row["cnomineecountry"]),
                Cnomineepager = bllBase.String(row["cnomineepager"]),
                Cnomineemobile1 = bllBase.String(row["cnomineemobile1"]),
                Cnomineetel1 = bllBase.String(row["cnomineetel1"]),
                Cnomineetel2 = bllBase.String(row["cnomineetel2"]),
                Cnomineetel3 = bllBase.String(row["cnomineetel3"]),
                Cnomineefaxno = bllBase.String(row["cnomineefaxno"]),
                cNomineeEmailid = bllBase.String(row["cnomineeemailid"]),
                cNomineevid = bllBase.String(row["cnomineevid"]),
                nNomineesharepper = bllBase.Double(row["nnomineesharepper"]),
                cNomineeProofID = bllBase.String(row["cnomineeprooftype"]),
                NnmonineeOptedflag = bllBase.Int32(row["cnomineeoptedflag"]),
                NnmonineeOptedOutflag = bllBase.Int32(row["cnomineeoptedout"])
            });
            // Guardian details are read from the same rows as the nominee details, so each
            // MinorGuardianDetailsSC pairs by position with the MinorandNomineeDetailsSC from that
            // row. Cguardianpincode is filled through bllBase.Int32 and the birth date through
            // bllBase.DateTime. Every other guardian field stays a string.
            IEnumerable<MinorGuardianDetailsSC> minorguardiandetailslist = dt.AsEnumerable().Select(row => new MinorGuardianDetailsSC
            {
                Cguardianprefix = bllBase.String(row["cguardianprefix"]),
                Cguardianname = bllBase.String(row["cguardianname"]),
                Cguardianpanno = bllBase.String(row["cguardianpanno"]),
                Dtguardiandob = bllBase.DateTime(row["dtguardiandob"]),
                Cguardianaddress1 = bllBase.String(row["cguardianaddress1"]),
                Cguardianaddress2 = bllBase.String(row["cguardianaddress2"]),
                Cguardianaddress3 = bllBase.String(row["cguardianaddress3"]),
                Cguardianpincode = bllBase.Int32(row["cguardianpincode"]),
                Cguardiancity = bllBase.String(row["cguardiancity"]),
                Cguardianstate = bllBase.String(row["cguardianstate"]),
                Cguardiancountry = bllBase.String(row["cguardiancountry"]),
                Cguardianmobile1 = bllBase.String(row["cguardianmobile1"]),
                Cguardianpager = bllBase.String(row["cguardianpager"]),
                Cguardiantel1 = bllBase.String(row["cguardiantel1"]),
                Cguardiantel2 = bllBase.String(row["cguardiantel2"]),
                Cguardiantel3 = bllBase.String(row["cguardiantel3"]),
                Cguardianfaxno = bllBase.String(row["cguardianfaxno"])
            });
            // The columns userdefine1 to userdefine20 are copied as strings, in order, into
            // Userdefine1 to Userdefine20, giving one UserdefinedDetailsSC per row of dt.
            IEnumerable<UserdefinedDetailsSC> userinfolist = dt.AsEnumerable().Select(row => new UserdefinedDetailsSC
            {
                Userdefine1 = bllBase.String(row["userdefine1"]),
                Userdefine2 = bllBase.String(row["userdefine2"]),
                Userdefine3 = bllBase.String(row["userdefine3"]),
                Userdefine4 = bllBase.String(row["userdefine4"]),
                Userdefine5 = bllBase.String(row["userdefine5"]),
                Userdefine6 = bllBase.String(row["userdefine6"]),
                Userdefine7 = bllBase.String(row["userdefine7"]),
                Userdefine8 = bllBase.String(row["userdefine8"]),
                Userdefine9 = bllBase.String(row["userdefine9"]),
                Userdefine10 = bllBase.String(row["userdefine10"]),
                Userdefine11 = bllBase.String(row["userdefine11"]),
                Userdefine12 = bllBase.String(row["userdefine12"]),
                Userdefine13 = bllBase.String(row["userdefine13"]),
                Userdefine14 = bllBase.String(row["userdefine14"]),
                Userdefine15 = bllBase.String(row["userdefine15"]),
                Userdefine16 = bllBase.String(row["userdefine16"]),
                Userdefine17 = bllBase.String(row["userdefine17"]),
                Userdefine18 = bllBase.String(row["userdefine18"]),
                Userdefine19 = bllBase.String(row["userdefine19"]),
                Userdefine20 = bllBase.String(row["userdefine20"])
            });
        }
    }
}
