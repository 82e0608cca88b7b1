/*
 * Builds one Model.ModMarginMoneySC from a DataRow of an imported margin-money table, reading each
 * field only when the import table has a matching column. It is an instance method of the nested
 * ImportContext and uses two of that context's members: Table, whose columns decide which fields
 * are read, and OptionalAmount, the fallback for every numeric amount. Text goes through bllBase
 * string helpers, amounts through BLLConverter.GetDouble, flags through bllBase.StringToBool and
 * dates through bllBase.DateTime. A missing column leaves an empty string, false, zero or
 * default(DateTime), depending on the field.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        private sealed partial class ImportContext
        {
            /// <summary>
            /// Maps one row of the context's Table into a margin-money record. The column checks
            /// look at Table, not at row.Table, so the row must come from Table or from a table
            /// with the same columns. Otherwise a column found in Table but missing from the row's
            /// own table makes the row indexer throw. Each check runs again for every row. When
            /// mapping many rows, the cost grows with the number of rows times the number of
            /// fields. Every field except the transaction date can be left out of the source. A
            /// table with only a date column still gives a full record made of defaults.
            /// </summary>
            internal Model.ModMarginMoneySC MapMarginMoney(DataRow row)
            {
                // Some fields accept more than one column name and take the first one present.
                // Family code tries FamilyCode, then cFamilyCode, then CUSTODIANCODE, so a table
                // holding only CUSTODIANCODE still fills CFAMILYCODE. Dealer, sub-family, terminal
                // and branch codes try the plain name before the c-prefixed one. The date reads
                // TransDate when present and otherwise dTranDate, so a table with neither throws.
                // Subcode, cRoCode, cZoCode, cRoName, cZoName and cclifomarac use bllBase.String
                // instead of StringWithoutTrim. Fields ending in ?? "" turn a null from the helper
                // into an empty string. nbroktranno and pincode fall back to 0 rather than
                // OptionalAmount.
                return new Model.ModMarginMoneySC
                {
                    CSCRIPCODE = Table.Columns.Contains("Scripcode") ? bllBase.StringWithoutTrim(row["Scripcode"], true) : string.Empty,
                    CSCRIPNAME = Table.Columns.Contains("Scripname") ? bllBase.StringWithoutTrim(row["Scripname"], true) : string.Empty,
                    CCLIENTCODE = Table.Columns.Contains("ClientCode") ? bllBase.StringWithoutTrim(row["ClientCode"], true) : string.Empty,
                    CEXCHCODE = Table.Columns.Contains("ExchCode") ? bllBase.StringWithoutTrim(row["ExchCode"], true) : string.Empty,
                    CBOOKTYPECODE = Table.Columns.Contains("BookTypeCode") ? bllBase.StringWithoutTrim(row["BookTypeCode"], true) : string.Empty,
                    CBOOKTYPE = Table.Columns.Contains("BookType") ? bllBase.StringWithoutTrim(row["BookType"], true) : string.Empty,
                    NSETTLEMENT = Table.Columns.Contains("Settlement") ? BLLConverter.GetDouble(row, "Settlement") : OptionalAmount,
                    DTRANSACTIONDATE = bllBase.DateTime(Table.Columns.Contains("TransDate") ? row["TransDate"] : row["dTranDate"]),
                    CCLIENTNAME = Table.Columns.Contains("ClientName") ? bllBase.StringWithoutTrim(row["ClientName"], true) : string.Empty,
                    CFAMILYCODE = Table.Columns.Contains("FamilyCode") ? bllBase.StringWithoutTrim(row["FamilyCode"], true) : Table.Columns.Contains("cFamilyCode") ? bllBase.StringWithoutTrim(row["cFamilyCode"], true) : Table.Columns.Contains("CUSTODIANCODE") ? bllBase.StringWithoutTrim(row["CUSTODIANCODE"], true) : string.Empty,
                    CDEALERCODE = Table.Columns.Contains("DealerCode") ? bllBase.StringWithoutTrim(row["DealerCode"], true) : Table.Columns.Contains("cDealerCode") ? bllBase.StringWithoutTrim(row["cDealerCode"], true) : String.Empty,
                    CTEAMLEADER = Table.Columns.Contains("TeamLeaderCode") ? bllBase.StringWithoutTrim(row["TeamLeaderCode"], true) : string.Empty,
                    CINTRODUCERCODE = Table.Columns.Contains("IntroducerCode") ? bllBase.StringWithoutTrim(row["IntroducerCode"], true) : string.Empty,
                    CRELATIONSHIPCODE = Table.Columns.Contains("RelationshipCode") ? bllBase.StringWithoutTrim(row["RelationshipCode"], true) : string.Empty,
                    CSUBFAMILY = Table.Columns.Contains("SubFamily") ? bllBase.StringWithoutTrim(row["SubFamily"], true) : Table.Columns.Contains("cSubFamily") ? bllBase.StringWithoutTrim(row["cSubFamily"], true) : string.Empty,
                    CTERMINALCODE = Table.Columns.Contains("TerminalCode") ? bllBase.StringWithoutTrim(row["TerminalCode"], true) : Table.Columns.Contains("cTerminalCode") ? bllBase.StringWithoutTrim(row["cTerminalCode"], true) : string.Empty,
                    CBRANCHCODE = Table.Columns.Contains("BranchCode") ? bllBase.StringWithoutTrim(row["BranchCode"], true) : Table.Columns.Contains("cBranchCode") ? bllBase.StringWithoutTrim(row["cBranchCode"], true) : string.Empty,
                    NDRMARGIN = Table.Columns.Contains("DRMarginPayable") ? BLLConverter.GetDouble(row, "DRMarginPayable") : OptionalAmount,
                    NCRMARGIN = Table.Columns.Contains("CRMarginPayable") ? BLLConverter.GetDouble(row, "CRMarginPayable") : OptionalAmount,
                    NDIFFERENCE = Table.Columns.Contains("Difference") ? BLLConverter.GetDouble(row, "Difference") : OptionalAmount,
                    SUBCODE = Table.Columns.Contains("Subcode") ? bllBase.String(row["Subcode"], true) : string.Empty,
                    NSPANMARGIN = Table.Columns.Contains("SPANMARGIN") ? BLLConverter.GetDouble(row, "SPANMARGIN") : OptionalAmount,
                    NMVMMARGIN = Table.Columns.Contains("MVMMARGIN") ? BLLConverter.GetDouble(row, "MVMMARGIN") : OptionalAmount,
                    NTOTALMARGIN = Table.Columns.Contains("TOTALMARGIN") ? BLLConverter.GetDouble(row, "TOTALMARGIN") : OptionalAmount,
                    NSPANPER = Table.Columns.Contains("SPAN-PER") ? BLLConverter.GetDouble(row, "SPAN-PER") : OptionalAmount,
                    NGROSSQTY = Table.Columns.Contains("GROSS-QTY") ? BLLConverter.GetDouble(row, "GROSS-QTY") : OptionalAmount,
                    NBULLISHPOSITION = Table.Columns.Contains("BULLISH-POSITION") ? BLLConverter.GetDouble(row, "BULLISH-POSITION") : OptionalAmount,
                    NBEARISHPOSITION = Table.Columns.Contains("BEARISH-POSITION") ? BLLConverter.GetDouble(row, "BEARISH-POSITION") : OptionalAmount,
                    NNETQTY = Table.Columns.Contains("NETQTY") ? BLLConverter.GetDouble(row, "NETQTY") : OptionalAmount,
                    NNETVALUE = Table.Columns.Contains("NET_VALUE") ? BLLConverter.GetDouble(row, "NET_VALUE") : OptionalAmount,
                    NGRSEXPOSURE = Table.Columns.Contains("GRS-EXPO") ? BLLConverter.GetDouble(row, "GRS-EXPO") : OptionalAmount,
                    NPROLOSS = Table.Columns.Contains("PRO-LOSS") ? BLLConverter.GetDouble(row, "PRO-LOSS") : OptionalAmount,
                    NBULLBEAREXPOSURE = Table.Columns.Contains("BULL/BEAR-EXPOSURE") ? BLLConverter.GetDouble(row, "BULL/BEAR-EXPOSURE") : OptionalAmount,
                    NBULLBEARNET = Table.Columns.Contains("BULL/BEAR-NET") ? BLLConverter.GetDouble(row, "BULL/BEAR-NET") : OptionalAmount,
                    NEXPPER = Table.Columns.Contains("EXP-PER") ? BLLConverter.GetDouble(row, "EXP-PER") : OptionalAmount,
                    NCLISTT = Table.Columns.Contains("C-LIST-T") ? BLLConverter.GetDouble(row, "C-LIST-T") : OptionalAmount,
                    NEXCHANGESTT = Table.Columns.Contains("EXCHANGE-ST") ? BLLConverter.GetDouble(row, "EXCHANGE-ST") : OptionalAmount,
                    NSTTDIFF = Table.Columns.Contains("STT-DIFF") ? BLLConverter.GetDouble(row, "STT-DIFF") : OptionalAmount,
                    NDRPREVMARGIN = Table.Columns.Contains("DRPREVMARGIN") ? BLLConverter.GetDouble(row, "DRPREVMARGIN") : OptionalAmount,
                    NCRPREVMARGIN = Table.Columns.Contains("CRPREVMARGIN") ? BLLConverter.GetDouble(row, "CRPREVMARGIN") : OptionalAmount,
                    NPREVDIFFERENCE = Table.Columns.Contains("PREVDIFFERENCE") ? BLLConverter.GetDouble(row, "PREVDIFFERENCE") : OptionalAmount,
                    Cfamilyname = Table.Columns.Contains("cFamilyName") ? bllBase.StringWithoutTrim(row["cFamilyName"], true) : "",
                    Csubfamilyname = Table.Columns.Contains("cSubFamilyName") ? bllBase.StringWithoutTrim(row["cSubFamilyName"], true) : "",
                    Cdealername = Table.Columns.Contains("cDealerName") ? bllBase.StringWithoutTrim(row["cDealerName"], true) : "",
                    Cteamleadername = Table.Columns.Contains("cTeamLeaderName") ? bllBase.StringWithoutTrim(row["cTeamLeaderName"], true) : "",
                    Cintroducername = Table.Columns.Contains("cIntroducerName") ? bllBase.StringWithoutTrim(row["cIntroducerName"], true) : "",
                    Crelationshipname = Table.Columns.Contains("cRelationshipName") ? bllBase.StringWithoutTrim(row["cRelationshipName"], true) : "",
                    Cnationalheadcode = Table.Columns.Contains("cNationalHeadCode") ? bllBase.StringWithoutTrim(row["cNationalHeadCode"], true) : "",
                    Cnationalheadname = Table.Columns.Contains("cNationalHeadName") ? bllBase.StringWithoutTrim(row["cNationalHeadName"], true) : "",
                    Cregionalheadcode = Table.Columns.Contains("cRegionalHeadCode") ? bllBase.StringWithoutTrim(row["cRegionalHeadCode"], true) : "",
                    Cregionalheadname = Table.Columns.Contains("cRegionalHeadName") ? bllBase.StringWithoutTrim(row["cRegionalHeadName"], true) : "",
                    Cregionalmanagercode = Table.Columns.Contains("cRegionalManagerCode") ? bllBase.StringWithoutTrim(row["cRegionalManagerCode"], true) : "",
                    Cregionalmanagername = Table.Columns.Contains("cRegionalManagerName") ? bllBase.StringWithoutTrim(row["cRegionalManagerName"], true) : "",
                    Careamanagercode = Table.Columns.Contains("cAreaManagerCode") ? bllBase.StringWithoutTrim(row["cAreaManagerCode"], true) : "",
                    Careamanagername = Table.Columns.Contains("cAreaManagerName") ? bllBase.StringWithoutTrim(row["cAreaManagerName"], true) : "",
                    Cbranchmanagercode = Table.Columns.Contains("cBranchManagerCode") ? bllBase.StringWithoutTrim(row["cBranchManagerCode"], true) : "",
                    Cbranchmanagername = Table.Columns.Contains("cBranchManagerName") ? bllBase.StringWithoutTrim(row["cBranchManagerName"], true) : "",
                    Cclusterheadcode = Table.Columns.Contains("cClusterHeadCode") ? bllBase.StringWithoutTrim(row["cClusterHeadCode"], true) : "",
                    Cclusterheadname = Table.Columns.Contains("cClusterHeadName") ? bllBase.StringWithoutTrim(row["cClusterHeadName"], true) : "",
                    Cteammanagercode = Table.Columns.Contains("cTeamManagerCode") ? bllBase.StringWithoutTrim(row["cTeamManagerCode"], true) : "",
                    Cteammanagername = Table.Columns.Contains("cTeamManagerName") ? bllBase.StringWithoutTrim(row["cTeamManagerName"], true) : "",
                    Cbranchname = Table.Columns.Contains("cBranchName") ? bllBase.StringWithoutTrim(row["cBranchName"], true) : "",
                    CROCODE = Table.Columns.Contains("cRoCode") ? bllBase.String(row["cRoCode"], true) ?? "" : "",
                    CZOCODE = Table.Columns.Contains("cZoCode") ? bllBase.String(row["cZoCode"], true) ?? "" : "",
                    CRONAME = Table.Columns.Contains("cRoName") ? bllBase.String(row["cRoName"], true) ?? "" : "",
                    CZONAME = Table.Columns.Contains("cZoName") ? bllBase.String(row["cZoName"], true) ?? "" : "",
                    NCLISTAMP = Table.Columns.Contains("C-LIST-AMP") ? BLLConverter.GetDouble(row, "C-LIST-AMP") : OptionalAmount,
                    NEXCHANGESTAMP = Table.Columns.Contains("EXCHANGE-STAMP") ? BLLConverter.GetDouble(row, "EXCHANGE-STAMP") : OptionalAmount,
                    NSTAMPDIFF = Table.Columns.Contains("STAMP-DIFF") ? BLLConverter.GetDouble(row, "STAMP-DIFF") : OptionalAmount,
                    CMarginsep = Table.Columns.Contains("cmarginsep") ? bllBase.StringToBool(row["cmarginsep"], true) : false,
                    CChargecf = Table.Columns.Contains("cchargecf") ? bllBase.StringToBool(row["cchargecf"], true) : false,
                    CCspanextra = Table.Columns.Contains("ccspanextra") ? bllBase.StringToBool(row["ccspanextra"], true) : false,
                    CCincludemtmmargin = Table.Columns.Contains("ccincludemtmmargin") ? bllBase.StringToBool(row["ccincludemtmmargin"], true) : false,
                    CCpostmargintomarginaccount = Table.Columns.Contains("ccpostmargintomarginaccount") ? bllBase.StringToBool(row["ccpostmargintomarginaccount"], true) : false,
                    CClifomarac = Table.Columns.Contains("cclifomarac") ? bllBase.String(row["cclifomarac"], true) ?? "" : "",
                    ChargeCode = Table.Columns.Contains("chargecode") ? bllBase.StringWithoutTrim(row["chargecode"], true) ?? "" : "",
                    nbroktranno = Table.Columns.Contains("nbroktranno") ? bllBase.Double(row["nbroktranno"]) : 0,
                    dvalidupto = Table.Columns.Contains("dvalidupto") ? bllBase.DateTime(row["dvalidupto"]) : default(DateTime),
                    CADDRESS1 = Table.Columns.Contains("address1") ? bllBase.StringWithoutTrim(row["address1"], true) ?? "" : "",
                    CADDRESS2 = Table.Columns.Contains("address2") ? bllBase.StringWithoutTrim(row["address2"], true) ?? "" : "",
                    CADDRESS3 = Table.Columns.Contains("address3") ? bllBase.StringWithoutTrim(row["address3"], true) ?? "" : "",
                    CCITY = Table.Columns.Contains("city") ? bllBase.StringWithoutTrim(row["city"], true) ?? "" : "",
                    NPINCODE = Table.Columns.Contains("pincode") ? bllBase.Int32(row["pincode"]) : 0,
                    CCOUNTRY = Table.Columns.Contains("country") ? bllBase.StringWithoutTrim(row["country"], true) ?? "" : "",
                    CSTATE = Table.Columns.Contains("state") ? bllBase.StringWithoutTrim(row["state"], true) ?? "" : "",
                };
            }
        }
    }
}
