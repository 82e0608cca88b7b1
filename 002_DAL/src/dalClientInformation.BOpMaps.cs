/*
 * Builds four settings objects (extra charges, WAP service, client access password and extra
 * details) from one client DataRow held in the dalClientInformation partial class. Each method
 * creates an empty object and fills its properties one by one, getting each column key by passing
 * a numeric string to Util.BCvtVal. Some properties come straight from the row through
 * bllBase.String, Double, Int32 or DateTime, while others go through BOpErrorMap along with the
 * instance field _dt. So the result depends on whatever _dt holds at call time as well as on the
 * row. The methods share no other state and can be called in any order.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using Model;

namespace DAL
{
    public partial class dalClientInformation
    {

        #region "function to map extra charges row to object"
        /// <summary>
        ///  EXTRA CHARGES ROW TO VALUE IN THE OBJECT
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public ExtraChargesSC BOpExtraChargesMap(DataRow r)
        {
            // A new object is built on every call, so the returned objects never share state with
            // earlier results.
            ExtraChargesSC objExtraChargesSC = new ExtraChargesSC();
            objExtraChargesSC.Conesidebrok = BOpErrorMap(Util.BCvtVal("18"), _dt, r);
            objExtraChargesSC.Cdeliverybrok = BOpErrorMap(Util.BCvtVal("20"), _dt, r);
            objExtraChargesSC.Cashturnoverbrok = BOpErrorMap(Util.BCvtVal("21"), _dt, r);
            objExtraChargesSC.Cfobrokerage = BOpErrorMap(Util.BCvtVal("22"), _dt, r);
            objExtraChargesSC.Cenablewriterbrok = BOpErrorMap(Util.BCvtVal("23"), _dt, r);
            objExtraChargesSC.Cfutcontractbrok = BOpErrorMap(Util.BCvtVal("24"), _dt, r);
            objExtraChargesSC.Coptioncontractbrok = BOpErrorMap(Util.BCvtVal("25"), _dt, r);
            objExtraChargesSC.Cexasapplydelbrok = BOpErrorMap(Util.BCvtVal("26"), _dt, r);
            objExtraChargesSC.Corderbrokerage = BOpErrorMap(Util.BCvtVal("27"), _dt, r);
            objExtraChargesSC.Cpassonlotwisebrok = BOpErrorMap(Util.BCvtVal("28"), _dt, r);
            objExtraChargesSC.Cchargebrokcess = BOpErrorMap(Util.BCvtVal("29"), _dt, r);
            objExtraChargesSC.Chargeservicetax = BOpErrorMap(Util.BCvtVal("30"), _dt, r);
            objExtraChargesSC.Chargeturnovertax = BOpErrorMap(Util.BCvtVal("31"), _dt, r);
            objExtraChargesSC.Cstampcharges = BOpErrorMap(Util.BCvtVal("32"), _dt, r);
            objExtraChargesSC.Cothercharges = BOpErrorMap(Util.BCvtVal("33"), _dt, r);
            objExtraChargesSC.Chargestttax = BOpErrorMap(Util.BCvtVal("34"), _dt, r);
            // From here, some values are read straight from the row and converted with bllBase
            // helpers instead of going through BOpErrorMap.
            objExtraChargesSC.OneSideOn = bllBase.String(r[Util.BCvtVal("35")]);
            objExtraChargesSC.Cbuytrades = bllBase.String(r[Util.BCvtVal("38")]);
            objExtraChargesSC.Csaletrades = bllBase.String(r[Util.BCvtVal("39")]);
            objExtraChargesSC.Parentbrok = BOpErrorMap(Util.BCvtVal("40"), _dt, r);
            objExtraChargesSC.Mailinglistincl = BOpErrorMap(Util.BCvtVal("41"), _dt, r);
            objExtraChargesSC.Brokerageroundoff = BOpErrorMap(Util.BCvtVal("42"), _dt, r);
            // The round-off amount is read as a double through bllBase.Double, unlike the
            // neighbouring flags, which go through BOpErrorMap.
            objExtraChargesSC.Roundpoffby = bllBase.Double(r[Util.BCvtVal("43")]);
            objExtraChargesSC.cOrderpercentagehighlow = bllBase.String(r[Util.BCvtVal("44")]);
            // Keys used here run from 18 to 44 with gaps (19, 36 and 37 are not read), so changing
            // a key shifts which column feeds which property.
            return objExtraChargesSC;
        }
        #endregion

        #region "function to map wap service row to object"
        /// <summary>
        /// MAP THE WAP SERVICE DETAILS IN TO WAP SERVICE OBJECT
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public WapServiceDetailsSC BOpWapServiceDetailsMap(DataRow r)
        {

            // The WAP mapper reads keys 47 to 53 in order, with no gaps.
            WapServiceDetailsSC objWapServiceDetailsSC = new WapServiceDetailsSC();
            objWapServiceDetailsSC.Incomingno1 = bllBase.String(r[Util.BCvtVal("47")]);
            objWapServiceDetailsSC.Incomingno2 = bllBase.String(r[Util.BCvtVal("48")]);
            objWapServiceDetailsSC.Incomingno3 = bllBase.String(r[Util.BCvtVal("49")]);
            // The password and its confirmation come from two separate columns and are copied as
            // they are, with no check that they match.
            objWapServiceDetailsSC.Wappassword = bllBase.String(r[Util.BCvtVal("50")]);
            objWapServiceDetailsSC.Wapconfirmpassword = bllBase.String(r[Util.BCvtVal("51")]);
            // Only the two flags at the end are taken through BOpErrorMap with _dt.
            objWapServiceDetailsSC.Csendstockprice = BOpErrorMap(Util.BCvtVal("52"), _dt, r);
            objWapServiceDetailsSC.Cenablereports = BOpErrorMap(Util.BCvtVal("53"), _dt, r);
            return objWapServiceDetailsSC;
        }
        #endregion

        #region "function to map client access password row to object"
        /// <summary>
        /// MAP THE CLIENT ACCESS PASSWORD SERVICE DETAILS IN TO CLIENT ACCESS PASSWORD OBJECT
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public ClientAccessPasswordSC BOpClientAccessPasswordMap(DataRow r)
        {
            // Uses keys 54 to 56, which follow on directly from the WAP mapper's last key, 53.
            ClientAccessPasswordSC objClientAccessPasswordSC = new ClientAccessPasswordSC();
            objClientAccessPasswordSC.Clientlevelpassword = bllBase.String(r[Util.BCvtVal("54")]);
            objClientAccessPasswordSC.Confirmclientpassword = bllBase.String(r[Util.BCvtVal("55")]);
            // As in the other mappers, the enable flag depends on _dt, while the two password
            // strings come straight from the row.
            objClientAccessPasswordSC.Enableclientaccess = BOpErrorMap(Util.BCvtVal("56"), _dt, r);
            return objClientAccessPasswordSC;
        }
        #endregion

        #region "function to map extra details row to object"
        /// <summary>
        /// MAP THE EXTRA DETAILS SERVICE 
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public ExtraDetailsSC BOpExtraDetailsMap(DataRow r)
        {
            // Keys 57 to 60 are read, then 64 onward; keys 61 to 63 are not used by this mapper.
            ExtraDetailsSC objExtraDetailsSC = new ExtraDetailsSC();
            // Span interest and span benefit are read as doubles, while the two codes after them
            // are strings.
            objExtraDetailsSC.Nspaninterest = bllBase.Double(r[Util.BCvtVal("57")]);
            objExtraDetailsSC.Nifyspanbenifit = bllBase.Double(r[Util.BCvtVal("58")]);
            objExtraDetailsSC.Oracleefinancialcode = bllBase.String(r[Util.BCvtVal("59")]);
            objExtraDetailsSC.Clientmapping = bllBase.String(r[Util.BCvtVal("60")]);
            objExtraDetailsSC.Cdomicile = bllBase.String(r[Util.BCvtVal("64")]);
            objExtraDetailsSC.Atlasid = bllBase.String(r[Util.BCvtVal("65")]);
            objExtraDetailsSC.Stateoforigin = bllBase.String(r[Util.BCvtVal("66")]);
            objExtraDetailsSC.Spanintereston = bllBase.String(r[Util.BCvtVal("67")]);
            // These two fields are converted with bllBase.Int32, so their property types must
            // accept what that helper returns.
            objExtraDetailsSC.Nsebi10000 = bllBase.Int32(r[Util.BCvtVal("68")]);
            objExtraDetailsSC.Externalinvac = bllBase.Int32(r[Util.BCvtVal("69")]);
            objExtraDetailsSC.Positionheld = bllBase.String(r[Util.BCvtVal("70")]);
            objExtraDetailsSC.ActiveClient = BOpErrorMap(Util.BCvtVal("71"), _dt, r);
            objExtraDetailsSC.Nameofnonindclient = bllBase.String(r[Util.BCvtVal("72")]);
            objExtraDetailsSC.Nameofcontactperson = bllBase.String(r[Util.BCvtVal("73")]);
            // The agreement, closure and birth dates all go through bllBase.DateTime, so any
            // handling of empty cells is left to that helper.
            objExtraDetailsSC.Agreementdate = bllBase.DateTime(r[Util.BCvtVal("74")]);
            objExtraDetailsSC.closuredate = bllBase.DateTime(r[Util.BCvtVal("75")]);
            objExtraDetailsSC.dateofbirth = bllBase.DateTime(r[Util.BCvtVal("76")]);
            // Keys 77 to 85 are a continuous block of BOpErrorMap lookups, each depending on the
            // current _dt.
            objExtraDetailsSC.NIbtdiet = BOpErrorMap(Util.BCvtVal("77"), _dt, r);
            objExtraDetailsSC.NIbtWebportal = BOpErrorMap(Util.BCvtVal("78"), _dt, r);
            objExtraDetailsSC.NIbtmobile = BOpErrorMap(Util.BCvtVal("79"), _dt, r);
            objExtraDetailsSC.NIbtablet = BOpErrorMap(Util.BCvtVal("80"), _dt, r);
            objExtraDetailsSC.NAgeingclient = BOpErrorMap(Util.BCvtVal("81"), _dt, r);
            objExtraDetailsSC.NMargin = BOpErrorMap(Util.BCvtVal("82"), _dt, r);
            objExtraDetailsSC.NMarginplus = BOpErrorMap(Util.BCvtVal("83"), _dt, r);
            objExtraDetailsSC.NPtst = BOpErrorMap(Util.BCvtVal("84"), _dt, r);
            objExtraDetailsSC.NOmegoAuto = BOpErrorMap(Util.BCvtVal("85"), _dt, r);
            // The object is returned with every property shown above assigned, and no other
            // property is touched.
            return objExtraDetailsSC;

        }
        #endregion
    }
}
