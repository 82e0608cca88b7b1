/*
 * Turns one data row of exchange parameters into a new Model.getExchangeParameterList object.
 * MapFromDataRow fills each property through one of two helpers, which first look up the column
 * name in the mapper's Table. Because of that lookup, a row from a narrower result set still maps:
 * missing text columns become empty strings, or "Y" for a few charge flags, and missing numeric
 * columns become zero. A few properties bypass the helpers: CMTMIndicator is read with
 * bllBase.Int32 straight from the row, and CTMPANNO, CCMPANNO, CCMDEMATACCNO, CPCMCDSLID and
 * crbbrokerid go through BLLConverter.GetString. Every helper call reads the Table member, so it
 * must describe the same columns as the rows passed in.
 */
using System;
using System.Data;

namespace BLL
{
    public partial class bllCommon : BllDisposable
    {
        private sealed partial class ExchangeParameterMapper
        {
            /// <summary>
            /// Builds the result in a single object initializer, so the values are read in the
            /// order written, and an exception from any read leaves the caller with no object at
            /// all. Most values stay as strings even where the column name suggests a charge, rate
            /// or count. Only NBondJobStampCharges, NBondDeliveryStampCharges,
            /// NBondJobStampOCharges, NBondDeliveryStampOCharges and NKrishiKalyanCess are
            /// converted to double, and CMTMIndicator to an integer.
            /// </summary>
            internal Model.getExchangeParameterList MapFromDataRow(DataRow thisRow)
            {
                // CMTMIndicator has no column-presence check, so thisRow's table must contain that
                // column or the DataRow indexer throws ArgumentException. The five calls that pass
                // "Y" and null change both defaults. For NRIGHTSTOCHARGE, a Table without the
                // column yields "Y", while a present column whose conversion gives null yields
                // null rather than an empty string. Consumers of NRIGHTSTOCHARGE, NNIFTYTOCHARGE,
                // NCOMMODITYDELCHG, INOFSSTAMP and INTAKEOVERSTAMP must therefore handle null.
                Model.getExchangeParameterList thisresult = new Model.getExchangeParameterList()
                {
                    FIRM_CODE = getParameterstringValue(thisRow, "FIRM_CODE"),
                    EXCHANGE = getParameterstringValue(thisRow, "EXCHANGE"),
                    OPERATION = getParameterstringValue(thisRow, "OPERATION"),
                    RECONTRACT = getParameterstringValue(thisRow, "RECONTRACT"),
                    REBILL = getParameterstringValue(thisRow, "REBILL"),
                    MAINMEMBER = getParameterstringValue(thisRow, "MAINMEMBER"),
                    CMEMBERCODE = getParameterstringValue(thisRow, "CMEMBERCODE"),
                    AUTHSIGN1 = getParameterstringValue(thisRow, "AUTHSIGN1"),
                    AUTHSIGN2 = getParameterstringValue(thisRow, "AUTHSIGN2"),
                    SEBINO = getParameterstringValue(thisRow, "SEBINO"),
                    STAX = getParameterstringValue(thisRow, "STAX"),
                    DTTAX = getParameterstringValue(thisRow, "DTTAX"),
                    JTTAX = getParameterstringValue(thisRow, "JTTAX"),
                    OTHERCHARGE = getParameterstringValue(thisRow, "OTHERCHARGE"),
                    STAMPON = getParameterstringValue(thisRow, "STAMPON"),
                    STAMPCHG = getParameterstringValue(thisRow, "STAMPCHG"),
                    CARRYTAXES = getParameterstringValue(thisRow, "CARRYTAXES"),
                    SERVICEHEADER = getParameterstringValue(thisRow, "SERVICEHEADER"),
                    TURNOVERHEADERJ = getParameterstringValue(thisRow, "TURNOVERHEADERJ"),
                    TURNOVERHEADERD = getParameterstringValue(thisRow, "TURNOVERHEADERD"),
                    OTHERHEADER = getParameterstringValue(thisRow, "OTHERHEADER"),
                    STAMPHEADER = getParameterstringValue(thisRow, "STAMPHEADER"),
                    DPID = getParameterstringValue(thisRow, "DPID"),
                    ROUNDOFFTAX = getParameterstringValue(thisRow, "ROUNDOFFTAX"),
                    FAYEAR = getParameterstringValue(thisRow, "FAYEAR"),
                    FUTCLEARING = getParameterstringValue(thisRow, "FUTCLEARING"),
                    BADREALIZED = getParameterstringValue(thisRow, "BADREALIZED"),
                    DPCODE = getParameterstringValue(thisRow, "DPCODE"),
                    CDSLDPID = getParameterstringValue(thisRow, "CDSLDPID"),
                    CDSLDPCODE = getParameterstringValue(thisRow, "CDSLDPCODE"),
                    BRKSERVINCL = getParameterstringValue(thisRow, "BRKSERVINCL"),
                    CLUBTRADE = getParameterstringValue(thisRow, "CLUBTRADE"),
                    CLUBLEVEL = getParameterstringValue(thisRow, "CLUBLEVEL"),
                    PREFTOUSE = getParameterstringValue(thisRow, "PREFTOUSE"),
                    PCLUBTRADE = getParameterstringValue(thisRow, "PCLUBTRADE"),
                    NDERTRANCHG = getParameterstringValue(thisRow, "NDERTRANCHG"),
                    NDERSTAMPCHG = getParameterstringValue(thisRow, "NDERSTAMPCHG"),
                    NDERTOT = getParameterstringValue(thisRow, "NDERTOT"),
                    LDERTRANRS = getParameterstringValue(thisRow, "LDERTRANRS"),
                    LDERSTAMPRS = getParameterstringValue(thisRow, "LDERSTAMPRS"),
                    LDERTOTRS = getParameterstringValue(thisRow, "LDERTOTRS"),
                    CBLDPID = getParameterstringValue(thisRow, "CBLDPID"),
                    LENABLEADDITION = getParameterstringValue(thisRow, "LENABLEADDITION"),
                    DSTAMPCHG = getParameterstringValue(thisRow, "DSTAMPCHG"),
                    LCONTBILLCOMBINE = getParameterstringValue(thisRow, "LCONTBILLCOMBINE"),
                    LAUTOCREATE = getParameterstringValue(thisRow, "LAUTOCREATE"),
                    LOPTTURN = getParameterstringValue(thisRow, "LOPTTURN"),
                    LPRINTBALANCE = getParameterstringValue(thisRow, "LPRINTBALANCE"),
                    LAUTOSCRIPCREATE = getParameterstringValue(thisRow, "LAUTOSCRIPCREATE"),
                    CCDSLPRINCIPAL = getParameterstringValue(thisRow, "CCDSLPRINCIPAL"),
                    CNSDLCMBPID = getParameterstringValue(thisRow, "CNSDLCMBPID"),
                    COTHERCMBPID = getParameterstringValue(thisRow, "COTHERCMBPID"),
                    LTAXESONMARKET = getParameterstringValue(thisRow, "LTAXESONMARKET"),
                    LALLOWCUSTODIANMARKUP = getParameterstringValue(thisRow, "LALLOWCUSTODIANMARKUP"),
                    CSERVICETAXREGISTRATIONNUMBER = getParameterstringValue(thisRow, "CSERVICETAXREGISTRATIONNUMBER"),
                    CEARLYPAYINNO = getParameterstringValue(thisRow, "CEARLYPAYINNO"),
                    CINTTERMINAL = getParameterstringValue(thisRow, "CINTTERMINAL"),
                    LIGNOREEXTRATAXESONCLOSEOUT = getParameterstringValue(thisRow, "LIGNOREEXTRATAXESONCLOSEOUT"),
                    NBATID = getParameterstringValue(thisRow, "NBATID"),
                    CCDSLDPID = getParameterstringValue(thisRow,"CCDSLDPID"),
                    NSTTEXCASHJOB = getParameterstringValue(thisRow, "NSTTEXCASHJOB"),
                    NSTTEXCASHDEL = getParameterstringValue(thisRow, "NSTTEXCASHDEL"),
                    NSTTEXFUTJOB = getParameterstringValue(thisRow, "NSTTEXFUTJOB"),
                    CSTTCASHDELHEADER = getParameterstringValue(thisRow, "CSTTCASHDELHEADER"),
                    CSTTCASHJOBHEADER = getParameterstringValue(thisRow, "CSTTCASHJOBHEADER"),
                    CSTTDERJOBHEADER = getParameterstringValue(thisRow, "CSTTDERJOBHEADER"),
                    LODDLOTDELCHARGE= getParameterstringValue(thisRow, "LODDLOTDELCHARGE"),
                    NTMINUS = getParameterstringValue(thisRow, "NTMINUS"),
                    LGLOBALMARGINSEPERATE = getParameterstringValue(thisRow, "LGLOBALMARGINSEPERATE"),
                    CMAPINID = getParameterstringValue(thisRow, "CMAPINID"),
                    DIRECTOR1= getParameterstringValue(thisRow, "DIRECTOR1"),
                    DIRECTOR2 = getParameterstringValue(thisRow, "DIRECTOR2"),
                    DIRECTOR3= getParameterstringValue(thisRow, "DIRECTOR3"),
                    DIRECTOR4= getParameterstringValue(thisRow, "DIRECTOR4"),
                    DIRECTOR5= getParameterstringValue(thisRow, "DIRECTOR5"),
                    AUTHSIGN3= getParameterstringValue(thisRow, "AUTHSIGN3"),
                    AUTHSIGN4= getParameterstringValue(thisRow, "AUTHSIGN4"),
                    STAMPOCHG = getParameterstringValue(thisRow, "STAMPOCHG"),
                    DSTAMPOCHG = getParameterstringValue(thisRow, "DSTAMPOCHG"),
                    NDERSTAMPOCHG = getParameterstringValue(thisRow, "NDERSTAMPOCHG"),
                    LIGNOREBILLCHARGES = getParameterstringValue(thisRow, "LIGNOREBILLCHARGES"),
                    NOPTTOT = getParameterstringValue(thisRow, "NOPTTOT"),
                    LBOOKEQUALBROKERAGE = getParameterstringValue(thisRow, "LBOOKEQUALBROKERAGE"),
                    LTRADINGMEMBEREXIST = getParameterstringValue(thisRow, "LTRADINGMEMBEREXIST"),
                    NCESSCHARGES = getParameterstringValue(thisRow, "NCESSCHARGES"),
                    NSERVTAXONTURN = getParameterstringValue(thisRow, "NSERVTAXONTURN"),
                    CCOMPLIANCEOFFICER = getParameterstringValue(thisRow, "CCOMPLIANCEOFFICER"),
                    CCOMPLIANCEEMAILID = getParameterstringValue(thisRow, "CCOMPLIANCEEMAILID"),
                    CCOMPALIANCECONTACT = getParameterstringValue(thisRow, "CCOMPALIANCECONTACT"),
                    NSERVTAXONOTHERS = getParameterstringValue(thisRow, "NSERVTAXONOTHERS"),
                    CFMCMEMBERSHIP = getParameterstringValue(thisRow, "CFMCMEMBERSHIP"),
                    CEXCHANGEEMAILID = getParameterstringValue(thisRow, "CEXCHANGEEMAILID"),
                    NVATCHARGES = getParameterstringValue(thisRow, "NVATCHARGES"),
                    CVATHEADER = getParameterstringValue(thisRow, "CVATHEADER"),
                    CSQOFFCTCLTERMINALID = getParameterstringValue(thisRow, "CSQOFFCTCLTERMINALID"),
                    CSTTOPTJOBHEADER = getParameterstringValue(thisRow, "CSTTOPTJOBHEADER"),
                    NSTTEXOPTJOB = getParameterstringValue(thisRow, "NSTTEXOPTJOB"),
                    NSTTEQORIENTED = getParameterstringValue(thisRow, "NSTTEQORIENTED"),
                    CSTTEQORIENTEDHEADER = getParameterstringValue(thisRow, "CSTTEQORIENTEDHEADER"),
                    NAGRIFUTURESCHARGES = getParameterstringValue(thisRow, "NAGRIFUTURESCHARGES"),
                    CBondStampHeader= getParameterstringValue(thisRow, "CBondStampHeader"),
                    NBondJobStampCharges= getParameterDoubleValue(thisRow, "NBondJobStampCharges"),
                    NBondDeliveryStampCharges = getParameterDoubleValue(thisRow, "NBondDeliveryStampCharges"),
                    NBondJobStampOCharges = getParameterDoubleValue(thisRow, "NBondJobStampOCharges"),
                    NBondDeliveryStampOCharges = getParameterDoubleValue(thisRow, "NBondDeliveryStampOCharges"),
                    NKrishiKalyanCess = getParameterDoubleValue(thisRow, "NKrishiKalyanCess"),
                    CSLBMEARLYPAYINACCNUMBER = getParameterstringValue(thisRow, "CSLBMEARLYPAYINACCNUMBER"),
                    CSLBMCDSLPOOLACCOUNT  =  getParameterstringValue(thisRow, "CSLBMCDSLPOOLACCOUNT"),
                    NSTTRIGHTSORIENTED= getParameterstringValue(thisRow, "NSTTRIGHTSORIENTED"),
                    CSTTRIGHTSORIENTEDHEADER= getParameterstringValue(thisRow, "CSTTRIGHTSORIENTEDHEADER"),
                    CSLBMCMBPID= getParameterstringValue(thisRow, "CSLBMCMBPID"),
                    CMTMIndicator = bllBase.Int32(thisRow["CMTMIndicator"]),
                    nOptionsStampcharges = getParameterstringValue(thisRow, "nOptionsStampcharges"),
                    Cpcmid = getParameterstringValue(thisRow, "Cpcmid"),
                    NRIGHTSTOCHARGE= getParameterstringValue(thisRow, "NRIGHTSTOCHARGE", "Y", null),
                    NNIFTYTOCHARGE = getParameterstringValue(thisRow, "NNIFTYTOCHARGE", "Y", null),
                    NCOMMODITYDELCHG= getParameterstringValue(thisRow, "NCOMMODITYDELCHG", "Y", null),
                    CTMPANNO=BLLConverter.GetString(thisRow,"CTMPANNO"),
                    CCMPANNO = BLLConverter.GetString(thisRow, "CCMPANNO"),
                    CCMDEMATACCNO =BLLConverter.GetString(thisRow,"CCMDEMATACCNO"),
                    CPCMCDSLID = BLLConverter.GetString(thisRow, "CPCMCDSLID"),
                    INOFSSTAMP = getParameterstringValue(thisRow, "INOFSSTAMP", "Y", null),
                    INTAKEOVERSTAMP= getParameterstringValue(thisRow, "INTAKEOVERSTAMP", "Y", null),
                    crbbrokerid=BLLConverter.GetString(thisRow, "crbbrokerid")
                };
                // A new object is created on every call, so callers can keep or modify the result
                // without affecting later mappings.
                return thisresult;
            }

            /// <summary>
            /// Returns missingValue when the column is absent and nullValue when bllBase.String
            /// gives null. Callers can tell a column that does not exist from one holding no value
            /// only by passing different defaults. With the defaults both cases give "": a Table
            /// without DPID and a DPID whose conversion is null both map DPID to "".
            /// </summary>
            private string getParameterstringValue(DataRow thisRow, string columnName, string missingValue = "", string nullValue = "")
            {
                // The check uses the mapper's Table rather than thisRow.Table. A row whose own
                // table has the column, while Table does not, therefore still gets missingValue.
                // Table must be assigned before any mapping, because this line dereferences it for
                // every field.
                if (!Table.Columns.Contains(columnName))
                    return missingValue;
                // The second argument, true, is passed to bllBase.String unchanged. The ??
                // operator replaces only a null result, so any non-null string, including an empty
                // one, is returned exactly as converted.
                return bllBase.String(thisRow[columnName], true) ?? nullValue;
            }

            /// <summary>
            /// Numeric counterpart of the string helper with a fixed default and no null fallback.
            /// An absent column gives 0d, so a Table without NKrishiKalyanCess produces the same
            /// value as a stored zero. When the column is present, whatever bllBase.Double returns
            /// is passed back as is.
            /// </summary>
            private double getParameterDoubleValue(DataRow thisRow, string columnName)
            {
                // The conditional indexes thisRow only when Table lists the column. This avoids
                // the ArgumentException that the DataRow indexer raises for an unknown column
                // name, as long as Table and the row's table share the same columns.
                return Table.Columns.Contains(columnName) ? bllBase.Double(thisRow[columnName]) : 0d;
            }
        }
    }
}
