/*
 * Turns single data rows from two ageing result sets into model objects, one object per row. Each
 * mapping method reads columns by name through BLLConverter, which does the type conversion, and
 * fills a new object with an object initializer. The mapper keeps no state of its own, so its
 * methods can be called for any number of rows in any order. Its only logic beyond copying is in
 * the year-wide mapping: a few values get text copies formatted for display, one field is set to a
 * constant, and one string is trimmed. The mapper is a private nested class, so only code inside
 * evviLorClassLibrary can create or call it.
 */
using System;
using System.Data;
using System.Text;

using Model;
using System.Security.Permissions;
using System.Data.SqlClient;

namespace BLL
{
    public partial class evviLorClassLibrary : BllDisposable
    {
        private sealed partial class AgeingMapper
        {
            /// <summary>
            /// Builds one CuspaAgeingSC from a row by copying each property from the column of the
            /// same name, for example NCUSPASTOCK from "NCUSPASTOCK". Nothing is computed or
            /// combined here. Quantities, values and the transaction number are read as doubles,
            /// codes and names as strings, and DDTOFTRAN as a non-nullable DateTime. The row's
            /// table must carry every listed column. What happens when a column is absent or holds
            /// a database null is decided by BLLConverter, not by this method.
            /// </summary>
            internal CuspaAgeingSC MapCuspaAgeing(DataRow dr)
            {
                // Each property is set from exactly one column and no property reads another, so
                // the order of assignments has no effect. A new column needs a matching property
                // on CuspaAgeingSC and one more line here using the converter that fits its type.
                return new CuspaAgeingSC()
                {
                    CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                    COMPCODE = BLLConverter.GetString(dr, "COMPCODE"),
                    ISINCODE = BLLConverter.GetString(dr, "ISINCODE"),
                    CDPID = BLLConverter.GetString(dr, "CDPID"),
                    CDPCODE = BLLConverter.GetString(dr, "CDPCODE"),
                    CPLEDGEEDPID = BLLConverter.GetString(dr, "CPLEDGEEDPID"),
                    CPLEDGEEDPCODE = BLLConverter.GetString(dr, "CPLEDGEEDPCODE"),
                    NMAINDPTRANSACTIONNO = BLLConverter.GetDouble(dr, "NMAINDPTRANSACTIONNO"),
                    DDTOFTRAN = BLLConverter.GetDateTime(dr, "DDTOFTRAN"),
                    NACCEPTEDQTY = BLLConverter.GetDouble(dr, "NACCEPTEDQTY"),
                    NRETURNEDQTY = BLLConverter.GetDouble(dr, "NRETURNEDQTY"),
                    NCUSPASTOCK = BLLConverter.GetDouble(dr, "NCUSPASTOCK"),
                    CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                    CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                    CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE"),
                    CBRCODE = BLLConverter.GetString(dr, "CBRCODE"),
                    CSUBCODE = BLLConverter.GetString(dr, "CSUBCODE"),
                    CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(dr, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                    NCUSPVAL = BLLConverter.GetDouble(dr, "NCUSPVAL"),
                    NMARKETRATE = BLLConverter.GetDouble(dr, "NMARKETRATE"),
                    NNETVALUE = BLLConverter.GetDouble(dr, "NNETVALUE"),
                    NRUNVALUE = BLLConverter.GetDouble(dr, "NRUNVALUE"),
                    CSTKCODE = BLLConverter.GetString(dr, "CSTKCODE"),
                    CSYMBOL = BLLConverter.GetString(dr, "CSYMBOL"),
                    CSERIES = BLLConverter.GetString(dr, "CSERIES"),
                    CSMSCODE = BLLConverter.GetString(dr, "CSMSCODE"),
                    NNETFINALDRCR1 = BLLConverter.GetDouble(dr, "NNETFINALDRCR1"),
                    NSELLQTY = BLLConverter.GetDouble(dr, "NSELLQTY")
                };
            }

            /// <summary>
            /// Builds one AgeingAcrossYearSC from a row of the year-wide ageing result. Most
            /// properties copy the column of the same name, including the twelve Netfinaldrcr and
            /// twelve Netonlydrcr values, the five NFIRDAYCLEAR values and the hierarchy codes and
            /// names. A few fields are derived rather than copied. Difference is always set to 0
            /// and never read from the row. SMSMessage is trimmed of leading and trailing white
            /// space. Currbalance and Netfinaldrcr1 to Netfinaldrcr4 also get a formatted text
            /// copy. dLastsettledate and dMaxdate use the nullable date reader, while
            /// dLastreceiptdate and AcOpeningDate use the non-nullable one, so only the first two
            /// can hold no date.
            /// </summary>
            internal AgeingAcrossYearSC MapAgeingAcrossYear(DataRow dr)
            {
                // The C-prefixed text fields read their column a second time and format it with
                // "{0:n2}". This gives group separators and exactly two decimals. With an en-US
                // culture, 1234567.891 becomes "1,234,567.89" and -2500.5 becomes "-2,500.50".
                // Because string.Format is called without a format provider, the current thread
                // culture picks the separators, so the same number can render differently on other
                // cultures. Only Currbalance and Netfinaldrcr1 to Netfinaldrcr4 have such text
                // copies; Netfinaldrcr5 to Netfinaldrcr12 and every Netonlydrcr value stay numeric
                // only. The numeric and text fields come from the same column, so a change to a
                // column name must be made in both places. The contact and e-mail columns, the
                // user-defined xUserdefined fields and the status and location codes at the end
                // are plain string copies with no trimming or formatting, unlike SMSMessage.
                return new AgeingAcrossYearSC()
                {
                    ClientCode = BLLConverter.GetString(dr, "ClientCode"),
                    ClientName = BLLConverter.GetString(dr, "ClientName"),
                    Family = BLLConverter.GetString(dr, "Family"),
                    BranchCode = BLLConverter.GetString(dr, "BranchCode"),
                    SubFamily = BLLConverter.GetString(dr, "SubFamily"),
                    DealerCode = BLLConverter.GetString(dr, "DealerCode"),
                    TeamLeader = BLLConverter.GetString(dr, "TeamLeader"),
                    IntroducerCode = BLLConverter.GetString(dr, "IntroducerCode"),
                    RelationshipCode = BLLConverter.GetString(dr, "RelationshipCode"),
                    TermCode = BLLConverter.GetString(dr, "TermCode"),
                    Mobile = BLLConverter.GetString(dr, "Mobile"),
                    AcOpeningDate = BLLConverter.GetDateTime(dr, "AcOpeningDate"),
                    BenStockValue = BLLConverter.GetDouble(dr, "BenStockValue"),
                    POAStockValue = BLLConverter.GetDouble(dr, "POAStockValue"),
                    MarginStockValue = BLLConverter.GetDouble(dr, "MarginStockValue"),
                    TotalStockValue = BLLConverter.GetDouble(dr, "TotalStockValue"),
                    CollateralValue = BLLConverter.GetDouble(dr, "CollateralValue"),
                    Currbalance = BLLConverter.GetDouble(dr, "Currbalance"),
                    CCurrbalance = string.Format("{0:n2}", BLLConverter.GetDouble(dr, "Currbalance")),
                    Netfinaldrcr1 = BLLConverter.GetDouble(dr, "Netfinaldrcr1"),
                    CNetfinaldrcr1 = string.Format("{0:n2}", BLLConverter.GetDouble(dr, "Netfinaldrcr1")),
                    Netfinaldrcr2 = BLLConverter.GetDouble(dr, "Netfinaldrcr2"),
                    CNetfinaldrcr2 = string.Format("{0:n2}", BLLConverter.GetDouble(dr, "Netfinaldrcr2")),
                    Netfinaldrcr3 = BLLConverter.GetDouble(dr, "Netfinaldrcr3"),
                    CNetfinaldrcr3 = string.Format("{0:n2}", BLLConverter.GetDouble(dr, "Netfinaldrcr3")),
                    Netfinaldrcr4 = BLLConverter.GetDouble(dr, "Netfinaldrcr4"),
                    CNetfinaldrcr4 = string.Format("{0:n2}", BLLConverter.GetDouble(dr, "Netfinaldrcr4")),
                    Netfinaldrcr5 = BLLConverter.GetDouble(dr, "Netfinaldrcr5"),
                    Netfinaldrcr6 = BLLConverter.GetDouble(dr, "Netfinaldrcr6"),
                    Netfinaldrcr7 = BLLConverter.GetDouble(dr, "Netfinaldrcr7"),
                    Netfinaldrcr8 = BLLConverter.GetDouble(dr, "Netfinaldrcr8"),
                    Netfinaldrcr9 = BLLConverter.GetDouble(dr, "Netfinaldrcr9"),
                    Netfinaldrcr10 = BLLConverter.GetDouble(dr, "Netfinaldrcr10"),
                    Netfinaldrcr11 = BLLConverter.GetDouble(dr, "Netfinaldrcr11"),
                    Netfinaldrcr12 = BLLConverter.GetDouble(dr, "Netfinaldrcr12"),
                    Netonlydrcr1 = BLLConverter.GetDouble(dr, "Netonlydrcr1"),
                    Netonlydrcr2 = BLLConverter.GetDouble(dr, "Netonlydrcr2"),
                    Netonlydrcr3 = BLLConverter.GetDouble(dr, "Netonlydrcr3"),
                    Netonlydrcr4 = BLLConverter.GetDouble(dr, "Netonlydrcr4"),
                    Netonlydrcr5 = BLLConverter.GetDouble(dr, "Netonlydrcr5"),
                    Netonlydrcr6 = BLLConverter.GetDouble(dr, "Netonlydrcr6"),
                    Netonlydrcr7 = BLLConverter.GetDouble(dr, "Netonlydrcr7"),
                    Netonlydrcr8 = BLLConverter.GetDouble(dr, "Netonlydrcr8"),
                    Netonlydrcr9 = BLLConverter.GetDouble(dr, "Netonlydrcr9"),
                    Netonlydrcr10 = BLLConverter.GetDouble(dr, "Netonlydrcr10"),
                    Netonlydrcr11 = BLLConverter.GetDouble(dr, "Netonlydrcr11"),
                    Netonlydrcr12 = BLLConverter.GetDouble(dr, "Netonlydrcr12"),
                    NFIRDAYCLEAR1 = BLLConverter.GetDouble(dr, "NFIRDAYCLEAR1"),
                    NFIRDAYCLEAR2 = BLLConverter.GetDouble(dr, "NFIRDAYCLEAR2"),
                    NFIRDAYCLEAR3 = BLLConverter.GetDouble(dr, "NFIRDAYCLEAR3"),
                    NFIRDAYCLEAR4 = BLLConverter.GetDouble(dr, "NFIRDAYCLEAR4"),
                    NFIRDAYCLEAR5 = BLLConverter.GetDouble(dr, "NFIRDAYCLEAR5"),
                    Inactive = BLLConverter.GetDouble(dr, "Inactive"),
                    Difference = 0,
                    Cfamilyname = BLLConverter.GetString(dr, "Cfamilyname"),
                    Csubfamilyname = BLLConverter.GetString(dr, "Csubfamilyname"),
                    Cdealername = BLLConverter.GetString(dr, "Cdealername"),
                    Cteamleadername = BLLConverter.GetString(dr, "Cteamleadername"),
                    Cintroducername = BLLConverter.GetString(dr, "Cintroducername"),
                    Crelationshipname = BLLConverter.GetString(dr, "Crelationshipname"),
                    Cnationalheadcode = BLLConverter.GetString(dr, "Cnationalheadcode"),
                    Cnationalheadname = BLLConverter.GetString(dr, "Cnationalheadname"),
                    Cregionalheadcode = BLLConverter.GetString(dr, "Cregionalheadcode"),
                    Cregionalheadname = BLLConverter.GetString(dr, "Cregionalheadname"),
                    Cregionalmanagercode = BLLConverter.GetString(dr, "Cregionalmanagercode"),
                    Cregionalmanagername = BLLConverter.GetString(dr, "Cregionalmanagername"),
                    Careamanagercode = BLLConverter.GetString(dr, "Careamanagercode"),
                    Careamanagername = BLLConverter.GetString(dr, "Careamanagername"),
                    Cbranchmanagercode = BLLConverter.GetString(dr, "Cbranchmanagercode"),
                    Cbranchmanagername = BLLConverter.GetString(dr, "Cbranchmanagername"),
                    Cclusterheadcode = BLLConverter.GetString(dr, "Cclusterheadcode"),
                    Cclusterheadname = BLLConverter.GetString(dr, "Cclusterheadname"),
                    Cteammanagercode = BLLConverter.GetString(dr, "Cteammanagercode"),
                    Cteammanagername = BLLConverter.GetString(dr, "Cteammanagername"),
                    SendSMS = BLLConverter.GetString(dr, "SendSMS"),
                    SMSMessage = BLLConverter.GetString(dr, "SMSMessage").Trim(),
                    CREGIONCODE = BLLConverter.GetString(dr, "CREGIONCODE"),
                    CREGIONNAME = BLLConverter.GetString(dr, "CREGIONNAME"),
                    CZONALCODE = BLLConverter.GetString(dr, "CZONALCODE"),
                    CZONALNAME = BLLConverter.GetString(dr, "CZONALNAME"),
                    GroupCode = BLLConverter.GetString(dr, "GroupCode"),
                    FibsType = BLLConverter.GetString(dr, "FibsType"),
                    xUserdefined1 = BLLConverter.GetString(dr, "xUserdefined1"),
                    xUserdefined2 = BLLConverter.GetString(dr, "xUserdefined2"),
                    xUserdefined3 = BLLConverter.GetString(dr, "xUserdefined3"),
                    xUserdefined4 = BLLConverter.GetString(dr, "xUserdefined4"),
                    cAuthorizationtype = BLLConverter.GetString(dr, "cAuthorizationtype"),
                    dLastsettledate = BLLConverter.GetNullableDateTime(dr, "dLastsettledate"),
                    dLastreceiptdate = BLLConverter.GetDateTime(dr, "dLastreceiptdate"),
                    dMaxdate = BLLConverter.GetNullableDateTime(dr, "dMaxdate"),
                    nEarlycredit = BLLConverter.GetDouble(dr, "nEarlycredit"),
                    nfreepoastocks = BLLConverter.GetDouble(dr, "nfreepoastocks"),
                    CEMAILADDRESS = BLLConverter.GetString(dr, "CEMAILADDRESS"),
                    CEMAILCC = BLLConverter.GetString(dr, "CEMAILCC"),
                    CEMAILBCC = BLLConverter.GetString(dr, "CEMAILBCC"),
                    cLocationcode = BLLConverter.GetString(dr, "cLocationcode"),
                    cStatus = BLLConverter.GetString(dr, "cStatus")
                };
            }
        }
    }
}
