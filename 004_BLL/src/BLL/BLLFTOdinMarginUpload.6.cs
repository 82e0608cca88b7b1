using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using Reports;
using DAL.Branch;
using DAL;

namespace BLL
{
    public partial class BLLFTOdinMarginUpload : BllDisposable
    {
        private sealed partial class MarRiskMonitorBuilder
        {
            /// <summary>
            /// Builds one risk-monitor record from a single uploaded report row; the row must come
            /// from Table, because optional columns are checked against Table.Columns rather than
            /// against the row itself.
            /// </summary>
            internal Model.ModelMarRiskMonitor MapRiskMonitor(DataRow row)
            {
                return new Model.ModelMarRiskMonitor()
                {
                    ClientCode = bllBase.String(row["Account Code"], true) ?? "",
                    ClientName = bllBase.String(row["Account Name"], true) ?? "",
                    BranchCode = bllBase.String(row["Branch Code"], true) ?? "",
                    EltalioBranchcode = bllBase.String(row["ELTALIO Branch Code"], true) ?? "",
                    EltalioIpaddress = bllBase.String(row["ELTALIO IP Address"], true) ?? "",
                    Family = bllBase.String(row["Family"], true) ?? "",
                    SubCode = bllBase.String(row["BK Code"], true) ?? "",
                    TermCode = bllBase.String(row["Terminal Code"], true) ?? "",
                    SubFamily = bllBase.String(row["Sub Family"], true) ?? "",
                    DealerCode = bllBase.String(row["Dealer Code"], true) ?? "",
                    TeamLeader = bllBase.String(row["Team Leader"], true) ?? "",
                    IntroducerCode = bllBase.String(row["Introducer Code"], true) ?? "",
                    RelationshipCode = bllBase.String(row["Relationship Code"], true) ?? "",
                    ProductCode = bllBase.Double(row["Product Code"]),
                    MinDate = bllBase.DateTime(row["From Date"]),
                    MaxDate = bllBase.DateTime(row["To Date"]),
                    TotalDays = bllBase.Double(row["Total Days"]),
                    TotalCheques = bllBase.Double(row["Total Cheques"]),
                    Ledbal = bllBase.Double(row["OPEN BALANCE"]),
                    UnrealizedBal = bllBase.Double(row["Unrealized Balance"]),
                    MfNotional = bllBase.Double(row["MF Notional"]),
                    BenStocks = bllBase.Double(row["Ben. Stocks"]),
                    BenbStocks = bllBase.Double(row["Ben. b Stocks"]),
                    BenbApproved = bllBase.Double(row["Ben. b Approved"]),
                    BenbnonApproved = bllBase.Double(row["Ben. b NonApproved"]),
                    BenApproved = bllBase.Double(row["Ben.Approved"]),
                    BennonApproved = bllBase.Double(row["Ben. NonApproved"]),
                    BenbLiquid = bllBase.Double(row["Ben. b Liquid"]),
                    BenbnonLiquid = bllBase.Double(row["Ben. b NonLiquid"]),
                    BenLiquid = bllBase.Double(row["Ben. Liquid"]),
                    BennonLiquid = bllBase.Double(row["Ben. NonLiquid"]),
                    POAStocks = bllBase.Double(row["POA Stocks"]),
                    POAbStocks = bllBase.Double(row["POA b Stocks"]),
                    PoabApproved = bllBase.Double(row["POA b Approved"]),
                    PoabnonApproved = bllBase.Double(row["POA b NonApproved"]),
                    PoaApproved = bllBase.Double(row["POA.Approved"]),
                    PoanonApproved = bllBase.Double(row["POA.NonApproved"]),
                    PoabLiquid = bllBase.Double(row["POA b Liquid"]),
                    PoabnonLiquid = bllBase.Double(row["POA b NonLiquid"]),
                    PoaLiquid = bllBase.Double(row["POA.Liquid"]),
                    PoanonLiquid = bllBase.Double(row["POA.NonLiquid"]),
                    MfStocks = bllBase.Double(row["MF Stocks"]),
                    MfbStocks = bllBase.Double(row["MF b Stocks"]),
                    MfPOAStocks = bllBase.Double(row["MF POA Stocks"]),
                    MFPOAbStocks = bllBase.Double(row["MF POA b Stocks"]),
                    CollStocks = bllBase.Double(row["Coll Stocks"]),
                    CollbStocks = bllBase.Double(row["Coll b Stocks"]),
                    CollbApproved = bllBase.Double(row["Coll b Approved"]),
                    CollbnonApproved = bllBase.Double(row["Coll b NonApproved"]),
                    CollApproved = bllBase.Double(row["Coll Approved"]),
                    CollnonApproved = bllBase.Double(row["Coll NonApproved"]),
                    CollbLiquid = bllBase.Double(row["Coll b Liquid"]),
                    CollbnonLiquid = bllBase.Double(row["Coll b NonLiquid"]),
                    CollLiquid = bllBase.Double(row["Coll Liquid"]),
                    CollnonLiquid = bllBase.Double(row["Coll NonLiquid"]),
                    FDExposure = bllBase.Double(row["FD Exposure"]),
                    MaxPosStockLimit = bllBase.Double(row["Max Position Stock Limit"]),
                    MaxPosBHCutLimit = bllBase.Double(row["Max Position Stock Limit BH Cut"]),
                    CashMargin = bllBase.Double(row["Cash Margin"]),
                    BillMargin = bllBase.Double(row["Bill Margin"]),
                    FONotional = bllBase.Double(row["FO Notional"]),
                    NetMarginStockLimit = bllBase.Double(row["Net Mrgn Stock Limit"]),
                    NetMarginStockLimitBHCut = bllBase.Double(row["Net Mrgn Stock Limit BH Cut"]),
                    NetMargin = bllBase.Double(row["NET SALES MARGIN"]),
                    NetbMargin = bllBase.Double(row["Net b Mrgn"]),
                    FOExposure = bllBase.Double(row["FO Exposure"]),
                    OsSales = bllBase.Double(row["O/S Sales for T+0"]),
                    ApprovedosSales = bllBase.Double(row["O/S Sales approved"]),
                    NonApprovedosSales = bllBase.Double(row["O/S Sales non approved"]),
                    LiquidosSales = bllBase.Double(row["O/S Sales liquid"]),
                    NonLiquidosSales = bllBase.Double(row["O/S Sales non liquid"]),
                    GrossExposure = bllBase.Double(row["Gross Exposure"]),
                    GebHaircut = bllBase.Double(row["Geb Haircut"]),
                    MaxStockPer = bllBase.Double(row["Max Stock %"]),
                    MaxStockBHCutPer = bllBase.Double(row["Max Stock % BH Cut"]),
                    PerMargin = bllBase.Double(row["Per Margin"]),
                    PerbMargin = bllBase.Double(row["Netb Mrgn"]),
                    BhLevel = bllBase.Double(row["BH Level"]),
                    BhbLevel = bllBase.Double(row["BHb Level"]),
                    TillDateBal = bllBase.Double(row["Till Date Bal"]),
                    TillMarbal = bllBase.Double(row["Till Date Mar"]),
                    NPLEDGESTOCKS = bllBase.Double(row["Non Pledge Stocks"]),
                    NPLEDGEBSTOCKS = bllBase.Double(row["Non Pledge B Stocks"]),
                    NPLEDGENETSTOCKSVALUE = bllBase.Double(row["Non Pledge Net Stocks Value"]),
                    CMESSAGE = bllBase.String(row["Margin Message"], true),
                    NPICKUPNETMARGIN = bllBase.Double(row["Pickup Net Margin"]),
                    cAuthorisationType = Table.Columns.Contains("cAuthorisationType") ? bllBase.String(row["cAuthorisationType"], true) : "",
                    nNriclient = bllBase.String(row["NRI Client"], true) == "Y" ? "Y" : "N",
                    nAgeingClient = bllBase.String(row["FTO Ageing Client"], true) == "Y" ? "Y" : "N",
                    nFreeMfpoastocks = Table.Columns.Contains("nFreeMfpoastocks") ? bllBase.Double(row["nFreeMfpoastocks"]) : 0,
                    nFreeMfpoabstocks = Table.Columns.Contains("nFreeMfpoabstocks") ? bllBase.Double(row["nFreeMfpoabstocks"]) : 0,
                    nFreePoabApproved = Table.Columns.Contains("nFreePoabApproved") ? bllBase.Double(row["nFreePoabApproved"]) : 0,
                    nFreePoabnonApproved = Table.Columns.Contains("nFreePoabnonApproved") ? bllBase.Double(row["nFreePoabnonApproved"]) : 0,
                    nFreePoaApproved = Table.Columns.Contains("nFreePoaApproved") ? bllBase.Double(row["nFreePoaApproved"]) : 0,
                    nFreePoaNonApproved = Table.Columns.Contains("nFreePoaNonApproved") ? bllBase.Double(row["nFreePoaNonApproved"]) : 0,
                    nFreePoabLiquid = Table.Columns.Contains("nFreePoabLiquid") ? bllBase.Double(row["nFreePoabLiquid"]) : 0,
                    nFreePoabnonLiquid = Table.Columns.Contains("nFreePoabnonLiquid") ? bllBase.Double(row["nFreePoabnonLiquid"]) : 0,
                    nFreePoaLiquid = Table.Columns.Contains("nFreePoaLiquid") ? bllBase.Double(row["nFreePoaLiquid"]) : 0,
                    nFreePoanonliquid = Table.Columns.Contains("nFreePoanonliquid") ? bllBase.Double(row["nFreePoanonliquid"]) : 0,
                    nFreePoavalue = Table.Columns.Contains("nFreePoavalue") ? bllBase.Double(row["nFreePoavalue"]) : 0,
                    nFreePoabvalue = Table.Columns.Contains("nFreePoabvalue") ? bllBase.Double(row["nFreePoabvalue"]) : 0,

                    Cfamilyname = Table.Columns.Contains("Cfamilyname") ? bllBase.String(row["Cfamilyname"], true) : "",
                    Csubfamilyname = Table.Columns.Contains("Csubfamilyname") ? bllBase.String(row["Csubfamilyname"], true) : "",
                    Cdealername = Table.Columns.Contains("Cdealername") ? bllBase.String(row["Cdealername"], true) : "",
                    Cteamleadername = Table.Columns.Contains("Cteamleadername") ? bllBase.String(row["Cteamleadername"], true) : "",
                    Cintroducername = Table.Columns.Contains("Cintroducername") ? bllBase.String(row["Cintroducername"], true) : "",
                    Crelationshipname = Table.Columns.Contains("Crelationshipname") ? bllBase.String(row["Crelationshipname"], true) : "",
                    Cnationalheadcode = Table.Columns.Contains("Cnationalheadcode") ? bllBase.String(row["Cnationalheadcode"], true) : "",
                    Cnationalheadname = Table.Columns.Contains("Cnationalheadname") ? bllBase.String(row["Cnationalheadname"], true) : "",
                    Cregionalheadcode = Table.Columns.Contains("Cregionalheadcode") ? bllBase.String(row["Cregionalheadcode"], true) : "",
                    Cregionalheadname = Table.Columns.Contains("Cregionalheadname") ? bllBase.String(row["Cregionalheadname"], true) : "",
                    Cregionalmanagercode = Table.Columns.Contains("Cregionalmanagercode") ? bllBase.String(row["Cregionalmanagercode"], true) : "",
                    Cregionalmanagername = Table.Columns.Contains("Cregionalmanagername") ? bllBase.String(row["Cregionalmanagername"], true) : "",
                    Careamanagercode = Table.Columns.Contains("Careamanagercode") ? bllBase.String(row["Careamanagercode"], true) : "",
                    Careamanagername = Table.Columns.Contains("Careamanagername") ? bllBase.String(row["Careamanagername"], true) : "",
                    Cbranchmanagercode = Table.Columns.Contains("Cbranchmanagercode") ? bllBase.String(row["Cbranchmanagercode"], true) : "",
                    Cbranchmanagername = Table.Columns.Contains("Cbranchmanagername") ? bllBase.String(row["Cbranchmanagername"], true) : "",
                    Cclusterheadcode = Table.Columns.Contains("Cclusterheadcode") ? bllBase.String(row["Cclusterheadcode"], true) : "",
                    Cclusterheadname = Table.Columns.Contains("Cclusterheadname") ? bllBase.String(row["Cclusterheadname"], true) : "",
                    Cteammanagercode = Table.Columns.Contains("Cteammanagercode") ? bllBase.String(row["Cteammanagercode"], true) : "",
                    Cteammanagername = Table.Columns.Contains("Cteammanagername") ? bllBase.String(row["Cteammanagername"], true) : "",


                    CRocode = Table.Columns.Contains("CRocode") ? bllBase.String(row["CRocode"], true) ?? "" : "",
                    CZocode = Table.Columns.Contains("CZocode") ? bllBase.String(row["CZocode"], true) ?? "" : "",
                    CRoname = Table.Columns.Contains("CRoname") ? bllBase.String(row["CRoname"], true) ?? "" : "",
                    CZoname = Table.Columns.Contains("CZoname") ? bllBase.String(row["CZoname"], true) ?? "" : "",
                    CBrname = Table.Columns.Contains("CBrname") ? bllBase.String(row["CBrname"], true) ?? "" : "",
                    NCUSABSTOCKS = BLLConverter.GetDouble(row, "NCUSA B Stocks"),
                    NCUSASTOCKS = BLLConverter.GetDouble(row, "NCUSA Stocks"),
                    NTDAYLEDBAL = BLLConverter.GetDouble(row, "TODAYS LEDGER BAL"),
                    NCASHVARMARGIN = BLLConverter.GetDouble(row, "CASH VAR MARGIN"),
                    NFOMARGIN = BLLConverter.GetDouble(row, "FO MARGIN"),
                    NEARLYCREDIT = BLLConverter.GetDouble(row, "EARLY CREDIT")
                };
            }
        }
    }
}
