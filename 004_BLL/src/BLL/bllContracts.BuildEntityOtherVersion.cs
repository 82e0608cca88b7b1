/*
 * Builds one contract-note line object from database rows for the nested ContractBuildState helper
 * of bllContracts. BuildContractEntity2 takes a main trade row (rowSource.dataRows1) and a
 * separate STT row, and copies, combines or relabels columns into a new CpmmonContractEntity.
 * Optional columns are checked with Columns.Contains and fall back to 0 or an empty string, while
 * unchecked columns must exist. Settings such as ContractMode, ExchangeCode2, Flag, DefaultDate
 * and DefaultSegment come from the shared context. Formatting helpers come from context.Contracts.
 * Descriptive lookups scan context.Table with predicates bound to a per-call ContractRowContext,
 * so that object is filled before the entity is built.
 */
#region Reference
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model.MainReport;
#endregion

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        #region "Contracts"        
        private sealed partial class ContractBuildState
        {
            /// <summary>
            /// Returns a new entity each call and keeps no state between calls. Initializer members
            /// are evaluated in the order written, so a missing required column or a DBNull in a
            /// value-typed Field&lt;T&gt; read throws and no entity is returned. When CBOOKTYPE is
            /// "CO" or "CU", Quantity, GrossRate, Brokerage, TRADEABLELOT and NetRate are all
            /// forced to 0. CLosingRate is also 0 when ExchangeCode2 is 50 or 51. When CBOOKTYPE is
            /// "CO", " (like for like)" is added to the scrip names.
            /// </summary>
            internal CpmmonContractEntity BuildContractEntity2(Reports.DataRowsIndexPair<DataRow, IEnumerable<DataRow>> rowSource, DataRow sttRow)
            {
                // A fresh context per call holds what the predicates IsSameShortKey,
                // IsSameShortKeyCopy and IsSameShortKeyDuplicate work with. They are passed as
                // method groups bound to this instance, so separate calls do not share match state
                // through it.
                ContractRowContext rowContext = new ContractRowContext();
                // Must be set before the return expression runs, because the context.Table lookups
                // for SettlementLanrorexDet and ProductDesc call predicates on rowContext. Each
                // lookup takes FirstOrDefault, so if no row matches it yields null rather than
                // throwing.
                rowContext.rowSource = rowSource;
                // Almost every field reads this main row. Field<string> returns null for DBNull,
                // so the unguarded .Trim() calls on CBOOKTYPE, CSCRIP_CD and CTRADENUM need
                // non-null values. Guarded reads check dataRows1.Table, while the NSELF_*, NTODAY*
                // and similar fields check the table member instead. Changing the source table of
                // either one changes which columns count as present.
                DataRow dataRows1 = rowSource.dataRows1;

                // True only when CRESIDENT_FLAG is 0 and at least one of CCLIENT_TYPE, CFIIFLAG or
                // CFII equals "CA". Example: a flag of 0 with CFII "CA" gives true, while a flag
                // of 1 gives false whatever the type columns hold. This value gates every NINST*
                // field below. NNETVALUE tests the same three columns again but without the
                // resident flag, so the two conditions can differ for the same row.
                bool isInstitutional = dataRows1.Field<short>("CRESIDENT_FLAG") == 0
                    && (dataRows1.Field<string>("CCLIENT_TYPE") == "CA" || dataRows1.Field<string>("CFIIFLAG") == "CA" || dataRows1.Field<string>("CFII") == "CA");
                // Sums the institutional charges once so that NetTotslDueTo and BuyNetTotsl can
                // each add them. The seven tax and cess columns count as 0 when absent. Stamp,
                // STT, turnover tax and other charge have no such check. Those four are read only
                // when isInstitutional is true, so a non-institutional row never touches them.
                // Example: service tax 10, CGST 9, stamp 1 and the rest 0 give 20. SellNetTotsl
                // does not add this amount.
                double instCharges = isInstitutional
                    ? (dataRows1.Table.Columns.Contains("NINSTSERVICETAX") ? dataRows1.Field<decimal>("NINSTSERVICETAX").Double() : 0) +
                      (dataRows1.Table.Columns.Contains("NINSTCESS") ? dataRows1.Field<decimal>("NINSTCESS").Double() : 0) +
                      (dataRows1.Table.Columns.Contains("NINSTKKCESS") ? dataRows1.Field<decimal>("NINSTKKCESS").Double() : 0) +
                      (dataRows1.Table.Columns.Contains("NINSTCGST") ? dataRows1.Field<decimal>("NINSTCGST").Double() : 0) +
                      (dataRows1.Table.Columns.Contains("NINSTSGST") ? dataRows1.Field<decimal>("NINSTSGST").Double() : 0) +
                      (dataRows1.Table.Columns.Contains("NINSTIGST") ? dataRows1.Field<decimal>("NINSTIGST").Double() : 0) +
                      (dataRows1.Table.Columns.Contains("NINSTUGST") ? dataRows1.Field<decimal>("NINSTUGST").Double() : 0) +
                      dataRows1.Field<decimal>("NINSTSTAMPCHARGE").Double() +
                      dataRows1.Field<decimal>("NINSTSTTAMOUNT").Double() +
                      dataRows1.Field<decimal>("NINSTTURNOVERTAX").Double() +
                      dataRows1.Field<decimal>("NINSTOTHERCHARGE").Double()
                    : 0;
                // Both side flags come from the string table and are compared with CSELL_BUY in
                // BuyNetTotsl and SellNetTotsl. Each of those tests accepts either flag, so the
                // sign of NETAMT alone decides whether a row counts toward the buy total or the
                // sell total.
                string firstSideFlag = Reports.StringTable.GetString(207291);
                // Fetched once before the initializer so that both net-total expressions compare
                // against the same value instead of calling the string table for each field.
                string secondSideFlag = Reports.StringTable.GetString(220993);

                // Example for a CBOOKTYPE other than "CA" with a matching CSELL_BUY and
                // instCharges of 20: NETAMT 500 gives BuyNetTotsl 520 and SellNetTotsl 0. NETAMT
                // -500 gives BuyNetTotsl 20 and SellNetTotsl 500. For "CA", NetTotslDueTo is just
                // instCharges. NSQOFFTOTAL is 0 when NSQOFFTOTAL equals NTRDQTY_NMKT_NETQTY. Firm
                // "63450" with order number "A" blanks OrderTime, TradeNUmber and TradeTime.
                // CPARTICIPANT reads a different column for CA, CT and SO book types.
                return new CpmmonContractEntity
                {
                    CTRAN_TYPE = dataRows1.Table.Columns.Contains("CTRAN_TYPE") == true ? dataRows1.Field<string>("CTRAN_TYPE").String(true) : "",
                    TradingCode = (string.IsNullOrWhiteSpace(dataRows1.GetString("CPARTICIPANT")) || context.ContractMode != "60047" && context.ContractMode != "63450") ? dataRows1.GetString("CTRADING_CODE") : "",
                    ClientName = (dataRows1.GetDouble("NISINSTITUTIONAL") == 1) ? string.Format("{0}/{1}", dataRows1.GetString("CTRADING_CODE"), dataRows1.GetString("CCONTACT")) : "",
                    UccCode = dataRows1.GetString("CUCCCODE"),
                    BranchCode = dataRows1.GetString("CBRANCH_CODE"),
                    Family = dataRows1.GetString("CCONNECTEDFAMILY"),
                    BranchAdress = context.Contracts.BuildCustomerAddress(dataRows1, context.ContractMode),
                    NDPSCRIP = dataRows1.Table.Columns.Contains("NRIGHTSSCRIP") == true ? (dataRows1.GetDouble("NRIGHTSSCRIP").Double()) : 0,
                    CGSTNO = dataRows1.Table.Columns.Contains("CSRVCTAX_NO") == true ? dataRows1.GetString("CSRVCTAX_NO") : "",
                    CGSTIDENTIFICATIONNO = dataRows1.Table.Columns.Contains("CSRVCTAX_NO") == true ? "IN" + dataRows1.GetString("CSRVCTAX_NO") : "",
                    CGSTSTATE = dataRows1.Table.Columns.Contains("CSTATENAME") == true ? dataRows1.Field<string>("CSTATENAME").String(true) : "",
                    NGSTSTATECODE = dataRows1.Table.Columns.Contains("NSTATECODE") == true ? dataRows1.GetDouble("NSTATECODE").Double() : 0,
                    CPLACEOFSUPPLY = "IN" + dataRows1.Field<string>("CSTATENAME").String(true) + ", " + ((dataRows1.Table.Columns.Contains("NSTATECODE")) == true ? dataRows1.GetDouble("NSTATECODE").String(true) : String.Empty),
                    CGSTNUMBER = dataRows1.Table.Columns.Contains("CGSTTAXNO") == true ? dataRows1.Field<string>("CGSTTAXNO").String(true) : "",
                    CGSTINTRADINGMEMBER = dataRows1.Table.Columns.Contains("CGSTTAXNO") == true ? "GSTIN/Unique ID of the Trading Member : " + dataRows1.Field<string>("CGSTTAXNO").String(true) : "",
                    CINVOICENUMBER = dataRows1.Table.Columns.Contains("CIRNNO") == true ? context.Contracts.ReformatCodeForFirm(dataRows1.Field<string>("CIRNNO").String(true), dataRows1.Field<string>("CSRVCTAX_NO").String(true), dataRows1.GetDateTime("DCONTRACT_DATE").ToString("MMM-yyyy")) : "",
                    ClientAddress = context.Contracts.JoinWithNewlines(dataRows1.GetString("CCLTADDLINE1"), dataRows1.GetString("CCLTADDLINE2"), dataRows1.GetString("CCLTADDLINE3"), dataRows1.GetString("CCLTADDLINECITY"), dataRows1.GetString("CCLTADDLINEPINCODE")),
                    SettlementNumber = Convert.ToInt32(dataRows1.GetDouble("CTRAN_NO")),
                    ClientTelephone = context.Contracts.MaskAllButLastFour(dataRows1.GetString("CCLIENT_TEL1")),
                    ClientPANUnMask = dataRows1.GetString("CSCRIP_CD_TASE"),
                    ClientPAN = context.Contracts.MaskMiddleDigits(dataRows1.GetString("CSCRIP_CD_TASE")),
                    SettlementDate = table.Columns.Contains("DCONTRACT_DATE") == true ? dataRows1.GetDateTime("DCONTRACT_DATE") : context.DefaultDate,
                    DIRNDATE = dataRows1.GetNullableDateTime("DIRNDATE"),
                    CIRNNUMBER = dataRows1.Table.Columns.Contains("CIRNNUMBER") == true ? dataRows1.Field<string>("CIRNNUMBER") : "",
                    CQRCODE = dataRows1.Table.Columns.Contains("CQRCODE") == true ? dataRows1.Field<string>("CQRCODE") : "",
                    NMASTERSTAMPDUTY = dataRows1.GetDouble("NSTAMPDUTY").Double(),
                    NRIGHTSSCRIP = dataRows1.Table.Columns.Contains("NRIGHTSSCRIP") == true ? (dataRows1.GetDouble("NRIGHTSSCRIP").Double()) : 0,
                    CRIGHTSSCRIPDESC = (dataRows1.GetDouble("NRIGHTSSCRIP").Double()) == 1 ? "RIGHTS SCRIP" : "",
                    CREGNO = dataRows1.Table.Columns.Contains("CMEMBERREGNO") == true ? dataRows1.GetString("CMEMBERREGNO") : "",
                    CBANKACCTNO = dataRows1.Table.Columns.Contains("CNEFT_ACCT_NO") == true ? dataRows1.GetString("CNEFT_ACCT_NO") : "",
                    CDPID = dataRows1.Table.Columns.Contains("CDPBEN_ACCT_NO") == true ? dataRows1.GetString("CDPBEN_ACCT_NO") : "",
                    CFINITYFISDOMFLAG = dataRows1.Table.Columns.Contains("CFINITYFISDOMFLAG") == true ? dataRows1.GetString("CFINITYFISDOMFLAG") : "",
                    NSCRIPSTTAMOUNT = dataRows1.Table.Columns.Contains("NSTTSCRIPVAL") == true ? (dataRows1.GetDouble("NSTTSCRIPVAL").Double()) : 0,
                    SettlementDet = string.Format("{0}:{1}:{2}", dataRows1.GetString("CBOOKTYPE").Trim(), dataRows1.GetString("CSCRIP_CD").Trim(), dataRows1.GetDouble("CTRAN_NO")),//Settlement Number
                    SettlementLanrorexDet = (context.ExchangeCode2 == 53 && context.Flag == 0)
                                         ? string.Format("{0}:{1}:{2}", (dataRows1.Field<string>("CBOOKTYPE").Trim())
                                                                    , (dataRows1.Field<string>("CSCRIP_CD").Trim())
                                                                    , (dataRows1.Field<decimal>("CTRAN_NO"))
                                                                    , context.Table.AsEnumerable().Where(rowContext.IsSameShortKey).Select(SelectorCache.Instance.GetRowTextAlt1).FirstOrDefault())
                                         : string.Format("{0}:{1}:{2}", dataRows1.Table.Columns.Contains("CPARTICIPANT") ? dataRows1.Field<string>("CPARTICIPANT").Trim() : ""
                                                                    , dataRows1.Table.Columns.Contains("CBOOKTYPE") ? dataRows1.Field<string>("CBOOKTYPE").Trim() : ""
                                                                    , dataRows1.Table.Columns.Contains("CREF_BILL_NUMBER") ? dataRows1.Field<decimal>("CREF_BILL_NUMBER") : 0m
                                                                    , context.Table.AsEnumerable().Where(rowContext.IsSameShortKeyCopy).Select(SelectorCache.Instance.GetRowTextAlt2).FirstOrDefault()),
                    CPARTICIPANT = dataRows1.Field<string>("CBOOKTYPE").Trim() == "CA" ? dataRows1.Field<string>(Reports.StringTable.GetString(480991))
                                 : dataRows1.Field<string>("CBOOKTYPE").Trim() == "CT" ? dataRows1.Field<string>(Reports.StringTable.GetString(1184302))
                                 : dataRows1.Field<string>("CBOOKTYPE").Trim() == "SO" && dataRows1.Table.Columns.Contains("CSUBPARTICIPANT") ? dataRows1.Field<string>("CSUBPARTICIPANT")
                                 : dataRows1.Field<string>("CPARTICIPANT"),
                    DeliveryMode = context.Contracts.NormalizeValue(dataRows1.GetString("CDELIVERY_FLAG")),
                    ClientSebiRegNo = dataRows1.GetString("CCLIENT_SEBI_REGN_NO").String(true),
                    ContractNumber = dataRows1.Field<string>("CTRAN_NO"), NContractNumber = Convert.ToInt32(dataRows1.Field<string>("CTRAN_NO")), IntContNo = dataRows1.Field<string>("CTRAN_NO").Int64(),
                    OperationType = dataRows1.Field<string>(Reports.StringTable.GetString(205958)),
                    Exchange = dataRows1.Field<string>("CBOOKTYPE"),
                    Segment = context.Contracts.FindFirstValue(dataRows1.Field<string>("CBOOKTYPE"), context.DefaultSegment),
                    BookType = dataRows1.Field<string>("CBOOKTYPE"),
                    ProductCode = dataRows1.Field<short>("NPRODUCT_CODE"),
                    ProductDesc = context.Table.AsEnumerable().Where(rowContext.IsSameShortKeyDuplicate).Select(SelectorCache.Instance.ReadPrimaryKey).FirstOrDefault(),
                    TranType = (dataRows1.Field<string>("CTRAN_TYPE") == "C" || dataRows1.Field<string>("CTRAN_TYPE") == "D") ? dataRows1.Field<string>("CTRAN_TYPE") : string.Empty,
                    CGSTPERCENT = dataRows1.Table.Columns.Contains("NCGST") ? (dataRows1.Field<decimal>("NCGST").Double()) : 0,
                    SGSTPERCENT = (dataRows1.Table.Columns.Contains("NSGST") ? (dataRows1.Field<decimal>("NSGST").Double()) : 0),
                    IGSTPERCENT = (dataRows1.Table.Columns.Contains("NIGST") ? (dataRows1.Field<decimal>("NIGST").Double()) : 0),
                    UGSTPERCENT = (dataRows1.Table.Columns.Contains("NUGST") ? (dataRows1.Field<decimal>("NUGST").Double()) : 0),
                    CGSTSTATEADDRESS = dataRows1.Table.Columns.Contains("CPANADDRESS") == true ? dataRows1.Field<string>("CPANADDRESS").String(true) : "",
                    CGSTINADDRESS = dataRows1.Table.Columns.Contains("CPANADDRESS") == true ? "IN" + dataRows1.Field<string>("CPANADDRESS").String(true) : "",
                    CCLEARCORP = dataRows1.Table.Columns.Contains("CPARTICIPANT") == true ? dataRows1.Field<string>("CPARTICIPANT") : "",
                    CCLEAREXCHCODE = dataRows1.Table.Columns.Contains("CCLEAREXCHCODE") == true ? dataRows1.Field<string>("CCLEAREXCHCODE") : "",
                    CCLEARBOOKTYPE = dataRows1.Table.Columns.Contains("CBOOKTYPE") == true ? dataRows1.Field<string>("CBOOKTYPE") : "",
                    NCLEARVALLAN = dataRows1.Table.Columns.Contains("CREF_BILL_NUMBER") == true ? Convert.ToInt32(dataRows1.Field<decimal>("CREF_BILL_NUMBER")) : 0,
                    OrderNumber = context.Contracts.ResolveLabel(
                                   dataRows1.Field<string>("CBOOKTYPE"),
                                   dataRows1.Field<string>("CTERMINALNO"),
                                   dataRows1.Field<string>("CORDER_NUMBER").String(true)),
                    OrderTime = context.Contracts.CurrUserObj.FirmNumber == "63450" && dataRows1.Field<string>("CORDER_NUMBER").String(true) == "A" ? "" : dataRows1.Field<string>("CTERMINALTIME"),
                    TradeNUmber = context.Contracts.CurrUserObj.FirmNumber == "63450" && dataRows1.Field<string>("CORDER_NUMBER").String(true) == "A" ? "" : dataRows1.Field<string>("CTRADENUM").Trim(),
                    TradeTime = context.Contracts.CurrUserObj.FirmNumber == "63450" && dataRows1.Field<string>("CORDER_NUMBER").String(true) == "A" ? "" : dataRows1.Field<string>("CTRADETIME"),
                    ScripCode = dataRows1.Field<string>("CSCRIP_CD").String(true),
                    ScripName = dataRows1.Field<string>("CBOOKTYPE") == "CO" ? (dataRows1.Field<string>("CSCRIP_NAME") + " (like for like)") : dataRows1.Field<string>("CSCRIP_NAME"),
                    cPrintscripname = dataRows1.Field<string>("CBOOKTYPE") == "CO" ? (dataRows1.Field<string>("csymbol") + " (like for like)") : context.Contracts.AppendFirmSuffix(dataRows1.Field<string>("CBOOKTYPE"), dataRows1.Field<string>("csymbol")),
                    CBRANCHAUTHSIGN = context.Contracts.CombineCode(dataRows1.Field<string>("CCONTRACTPRINTNAME"), dataRows1.Field<string>("CBRANCHNAME"), dataRows1.Field<string>("CBRANCHCITY")),
                    BuySellFlag = (dataRows1.Field<string>("CBOOKTYPE") == "CA" || dataRows1.Field<string>("CBOOKTYPE") == "CO") ? "" : dataRows1.Field<string>("CSELL_BUY"),
                    NTODAYBUYQUANTITY = table.Columns.Contains("NSELF_TOTBUYQTY") == true ? (dataRows1.Field<decimal>("NSELF_TOTBUYQTY").Double()) : 0,
                    NTODAYBUYVALUE = table.Columns.Contains("NSELF_TOTBUYVAL") == true ? (dataRows1.Field<decimal>("NSELF_TOTBUYVAL").Double()) : 0,
                    NTODAYBUYAVERAGE = table.Columns.Contains("NSELF_TOTBUYAVG") == true ? (dataRows1.Field<decimal>("NSELF_TOTBUYAVG").Double()) : 0,
                    NTODAYSELLQUANTITY = table.Columns.Contains("NSELF_TOTSELLQTY") == true ? (dataRows1.Field<decimal>("NSELF_TOTSELLQTY").Double()) : 0,
                    NTODAYSELLVALUE = table.Columns.Contains("NSELF_TOTSELLVAL") == true ? (dataRows1.Field<decimal>("NSELF_TOTSELLVAL").Double()) : 0,
                    NTODAYSELLAVERAGE = table.Columns.Contains("NSELF_TOTSELLAVG") == true ? (dataRows1.Field<decimal>("NSELF_TOTSELLAVG").Double()) : 0,
                    NTODAYNETQUANTITY = table.Columns.Contains("NSELF_TOTNETQTY") == true ? (dataRows1.Field<decimal>("NSELF_TOTNETQTY").Double()) : 0,
                    NTODAYNETVALUE = table.Columns.Contains("NSELF_TOTNETVAL") == true ? (dataRows1.Field<decimal>("NSELF_TOTNETVAL").Double()) : 0,
                    NTODAYNETAVERAGE = table.Columns.Contains("NSELF_TOTNETAVG") == true ? (dataRows1.Field<decimal>("NSELF_TOTNETAVG").Double()) : 0,
                    NBILLSCRIPSUM = table.Columns.Contains("NBILLSCRIPSUM") == true ? (dataRows1.Field<decimal>("NBILLSCRIPSUM").Double()) : 0,
                    BuyQuantity = dataRows1.Field<decimal>("NTRDQTY").Double(),//Buy Qty
                    NBUYAVERAGE = dataRows1.Field<decimal>("NTRDWAP").Double(),//net Buy Rate
                    NSELLAVERAGE = dataRows1.Field<decimal>("NMKT_NETWAP").Double(),//net Sell rate
                    NNETAVERAGE = dataRows1.Field<decimal>("NMKTWAPP_NTRDWAP").Double(),
                    SellQuantity = dataRows1.Field<decimal>("NMKT_NETQTY").Double(),//sell qty
                    NDELTOTAL = dataRows1.Field<decimal>("NDELIVERABLETOTAL").Double(),//deliverlabl total
                    NSQOFFTOTAL = dataRows1.Field<decimal>("NSQOFFTOTAL").Double() == dataRows1.Field<decimal>("NTRDQTY_NMKT_NETQTY").Double() ? 0 : dataRows1.Field<decimal>("NTRDQTY_NMKT_NETQTY").Double(),//squareoff
                    SQOFFTOTALLABEL = dataRows1.Field<decimal>("NTRDQTY_NMKT_NETQTY").Double() > 0 ? "Squared Off Profit " : "Squared Off Loss",
                    SQOFFTOTALLABELMCX = dataRows1.Field<decimal>("NTRDQTY_NMKT_NETQTY").Double() > 0 ? "Net Quantity Profit" : "Net Quantity Loss",
                    DELTOTALLABEL = dataRows1.Field<decimal>("NDELIVERABLETOTAL").Double() > 0 ? "Deliverable Profit" : "Deliverable Loss",
                    NDELDOLLARQTY = dataRows1.Field<decimal>("NDELDOLLARQTY").Double(),//dollar 
                    NSQOFFQTY = dataRows1.Field<decimal>("NSQOFF_QTY").Double(),//sqofff qty
                    Quantity = (dataRows1.Field<string>("CBOOKTYPE") == "CO" || dataRows1.Field<string>("CBOOKTYPE") == "CU") ? 0 : dataRows1.GetDouble("NTRANQTY"),
                    NNETQUANTITY = dataRows1.Field<decimal>("NDELIVERABLETOTAL").Double(),
                    NNETVALUE = (dataRows1.Field<decimal>("NTRDQTY").DoubleAbs() != dataRows1.Field<decimal>("NMKT_NETQTY").DoubleAbs() && (dataRows1.Field<decimal>("NMKT_NETQTY").Double() != 0 && dataRows1.Field<decimal>("NTRDQTY").Double() != 0))
                                 && !(dataRows1.Field<string>("CCLIENT_TYPE") == "CA" || dataRows1.Field<string>("CFIIFLAG") == "CA" || dataRows1.Field<string>("CFII") == "CA")
                                 ? (dataRows1.Field<decimal>("NNETBUYVALUE").Double()) : 0,//net value
                    sttjobvalue = sttRow.Field<decimal>("NSTTJOBVALUE").Double(),
                    sttdelvalue = sttRow.Field<decimal>("NFUTSTT_PREMPAISE").Double() == 0 ? sttRow.Field<decimal>("NSTT").Double() : sttRow.Field<decimal>("NFUTSTT_PREMPAISE").Double(),
                    sttdeliver = sttRow.Field<decimal>("NFUTSTT_PREMPAISE").Double() == 0 ? Reports.StringTable.GetString(1186833) : Reports.StringTable.GetString(930139),
                    SettleDate = dataRows1.Field<DateTime>(Reports.StringTable.GetString(1185177)),
                    LiquidationFlag = (dataRows1.Field<decimal>(Reports.StringTable.GetString(1185204)) == 1 ? Reports.StringTable.GetString(656157) : dataRows1.Field<decimal>("NSIPTRADEFLAG").Double() == 1 ? "[SIP]" : "")
                                      + (table.Columns.Contains(Reports.StringTable.GetString(1185253)) && dataRows1.Field<decimal>(Reports.StringTable.GetString(1185253)).Double() == 1 ? Reports.StringTable.GetString(12657) : ""),
                    GrossRate = (dataRows1.Field<string>("CBOOKTYPE") == "CO") || (dataRows1.Field<string>("CBOOKTYPE") == "CU")
                                 ? 0
                                 : dataRows1.GetDouble("NTRD_RATE"),
                    CrossCurrencyRate = dataRows1.Table.Columns.Contains("NRATE") && dataRows1.Field<string>("CBOOKTYPE") != "CO" && dataRows1.Field<string>("CBOOKTYPE") != "CU" ? dataRows1.GetDecimal("NRATE").ToString(Reports.StringTable.GetString(214878)) : "",
                    Brokerage = (dataRows1.Field<string>("CBOOKTYPE") == "CO" || dataRows1.Field<string>("CBOOKTYPE") == "CU")
                                ? 0
                                : dataRows1.GetDouble("NBROKAMT"),
                    TRADEABLELOT = ((dataRows1.Field<string>("CBOOKTYPE") == "CO") || (dataRows1.Field<string>("CBOOKTYPE") == "CU")) ? 0 : dataRows1.GetDouble("NLOT_QTY"),
                    BROKERAGEAMOUNT = dataRows1.GetDouble("NBROKERAGEAMT"),
                    NTOTGSTTAXABLE = context.Contracts.CalculateBalance(dataRows1),
                    NetRate = (dataRows1.Field<string>("CBOOKTYPE") == "CO" || dataRows1.Field<string>("CBOOKTYPE") == "CU")
                                  ? 0
                                  : dataRows1.GetDouble("NMKT_NETRATE"),
                    CLosingRate = dataRows1.Field<string>("CBOOKTYPE") == "CO" || dataRows1.Field<string>("CBOOKTYPE") == "CU" || context.ExchangeCode2 == 50 || context.ExchangeCode2 == 51
                                  ? 0
                                  : dataRows1.GetDouble("NMKT_NETWAP"),
                    NetTotsl = dataRows1.Field<decimal>("NETAMT").Double(),
                    INSTITUTE = dataRows1.GetString("CCLIENT_TYPE") == "CA" ? true : false,
                    NRICLIENT = dataRows1.GetInt16("CRESIDENT_FLAG") == 1 ? true : false,
                    WAREHOUSING = dataRows1.GetString("CFII") == "CA" ? true : false,
                    FII = dataRows1.GetString("CFIIFLAG") == "CA" ? true : false,
                    NPRINTNETVALUE = dataRows1.Field<decimal>("NETAMT").Double(),
                    NetTotslDueTo =
                    (dataRows1.Field<string>("CBOOKTYPE") != "CA" ? dataRows1.Field<decimal>("NETAMT").Double() : 0) + instCharges,
                    BuyNetTotsl =
                    (dataRows1.Field<string>("CBOOKTYPE") != "CA"
                        && (dataRows1.Field<string>("CSELL_BUY") == firstSideFlag || dataRows1.Field<string>("CSELL_BUY") == secondSideFlag)
                        && dataRows1.Field<decimal>("NETAMT").Double() > 0 ? Math.Abs(dataRows1.Field<decimal>("NETAMT").Double()) : 0) + instCharges,
                    SellNetTotsl =
                    dataRows1.Field<string>("CBOOKTYPE") != "CA"
                        && (dataRows1.Field<string>("CSELL_BUY") == secondSideFlag || dataRows1.Field<string>("CSELL_BUY") == firstSideFlag)
                        && dataRows1.Field<decimal>("NETAMT").Double() < 0 ? Math.Abs(dataRows1.Field<decimal>("NETAMT").Double()) : 0,
                    INDEX = context.Contracts.GetKeyIndex(dataRows1.GetString("CSCRIP_CD")),//INDEX
                    NBUYVALUE_T = dataRows1.Field<decimal>("NBUYVALUE").Double(),
                    NSELLVALUE_T = dataRows1.Field<decimal>("NSELLVALUE").Double(),
                    NNETVALUE_T = dataRows1.Field<decimal>("NNETVALUE").Double(),
                    NBuyValue = context.Contracts.SelectAmountIfChanged(dataRows1, dataRows1, dataRows1.Field<decimal>("NBUYVALUE").Double(), false),
                    NSellValue = context.Contracts.SelectAmountForRow(dataRows1, dataRows1, dataRows1.Field<decimal>("NSELLVALUE").Double(), false),
                    NINSTSERVICETAX = isInstitutional && dataRows1.Table.Columns.Contains("NINSTSERVICETAX") ? dataRows1.Field<decimal>("NINSTSERVICETAX").Double() : 0,
                    NINSTCESS = isInstitutional && dataRows1.Table.Columns.Contains("NINSTCESS") ? dataRows1.Field<decimal>("NINSTCESS").Double() : 0,
                    NINSTKKCESS = isInstitutional && dataRows1.Table.Columns.Contains("NINSTKKCESS") ? dataRows1.Field<decimal>("NINSTKKCESS").Double() : 0,
                    NINSTCGST = isInstitutional && dataRows1.Table.Columns.Contains("NINSTCGST") ? dataRows1.Field<decimal>("NINSTCGST").Double() : 0,
                    NINSTSGST = isInstitutional && dataRows1.Table.Columns.Contains("NINSTSGST") ? dataRows1.Field<decimal>("NINSTSGST").Double() : 0,
                    NINSTIGST = isInstitutional && dataRows1.Table.Columns.Contains("NINSTIGST") ? dataRows1.Field<decimal>("NINSTIGST").Double() : 0,
                    NINSTUGST = isInstitutional && dataRows1.Table.Columns.Contains("NINSTUGST") ? dataRows1.Field<decimal>("NINSTUGST").Double() : 0,
                    NINSTSTAMPCHARGE = isInstitutional ? dataRows1.Field<decimal>("NINSTSTAMPCHARGE").Double() : 0,
                    NINSTSTTAMOUNT = isInstitutional ? dataRows1.Field<decimal>("NINSTSTTAMOUNT").Double() : 0,
                    NINSTTURNOVERTAX = isInstitutional ? dataRows1.Field<decimal>("NINSTTURNOVERTAX").Double() : 0,
                    NINSTOTHERCHARGE = isInstitutional ? dataRows1.Field<decimal>("NINSTOTHERCHARGE").Double() : 0,
                    NINCLUDESERVICETAX = dataRows1.Table.Columns.Contains("NINCLUDESERVICETAX") ? dataRows1.Field<decimal>("NINCLUDESERVICETAX").Double() : 0,
                    NINCLUDEKKCESS = dataRows1.Table.Columns.Contains("NINCLUDEKKCESS") ? dataRows1.Field<decimal>("NINCLUDEKKCESS").Double() : 0,
                    NINCLUDECESS = dataRows1.Table.Columns.Contains("NINCLUDECESS") ? dataRows1.Field<decimal>("NINCLUDECESS").Double() : 0,
                    NINCLUDEUGST = dataRows1.Table.Columns.Contains("NINCLUDEUGST") ? dataRows1.Field<decimal>("NINCLUDEUGST").Double() : 0,
                    CINSTSERVICETAXHEADER = dataRows1.Field<string>("CINSTSERVICETAXHEADER"),
                    CINSTDELTAXHEADER = dataRows1.Field<string>("CINSTDELTAXHEADER"),
                    CINSTOTHERHEADER = dataRows1.Field<string>("CINSTOTHERHEADER"),
                    CINSTSTAMPHEADER = dataRows1.Field<string>("CINSTSTAMPHEADER"),
                    CROUNDOFFNETAMOUNT = dataRows1.Field<string>("CROUNDOFFNETAMOUNT"),
                    NEXCHANGESCRIP = dataRows1.Field<decimal>("NEXCHANGESCRIP").Int32(),
                    InclCharges = dataRows1.Table.Columns.Contains("NINCLUDESERVICETAX")
                                  ? context.Contracts.BuildAmountSummary(dataRows1.Field<decimal>("NINCLUDESERVICETAX").Double(), dataRows1.Field<decimal>("NINSTSERVICETAX").Double(), dataRows1.Field<decimal>("NINSTCESS").Double(), dataRows1.Field<decimal>("NINSTKKCESS").Double(), context.ContractMode, dataRows1.Field<decimal>("NINCLUDECESS").Double(), dataRows1.Field<decimal>("NINCLUDEKKCESS").Double(), dataRows1.Field<decimal>("NINCLUDEUGST").Double())
                                  : dataRows1.Table.Columns.Contains("NINCLUDEUGST")
                                  ? context.Contracts.BuildAdjustmentText(dataRows1.Field<decimal>("NINCLUDESERVICETAX").Double(), dataRows1.Field<decimal>("NINCLUDEKKCESS").Double(), dataRows1.Field<decimal>("NINCLUDECESS").Double(), dataRows1.Field<decimal>("NINCLUDEUGST").Double(), dataRows1.Field<decimal>("NINSTSERVICETAX").Double(), dataRows1.Field<decimal>("NINSTKKCESS").Double(), dataRows1.Field<decimal>("NINSTCESS").Double(), dataRows1.Field<decimal>("NINSTUGST").Double(), dataRows1.Field<decimal>(Reports.StringTable.GetString(484628)).Double(), context.ContractMode)
                                  : "",
                    FUTSTT = sttRow.Field<decimal>("NFUTSTT").Double() + sttRow.Field<decimal>("NOPTSTT_EXPSTT").Double(),
                    STT = sttRow.Field<decimal>("NSTT").Double()
                        + sttRow.Field<decimal>("NFUTSTT_PREMPAISE").Double()
                        + sttRow.Field<decimal>("NOPTSTT_EXPSTT").Double()
                        + sttRow.Field<decimal>("NSTTPDELVALUE").Double()
                        + sttRow.Field<decimal>("NSTTSDELVALUE").Double()
                        + sttRow.Field<decimal>("NSTTPONFUT").Double()
                        + sttRow.Field<decimal>("NSTTPONOPT").Double(),
                    NSTTPDELVALUE = sttRow.Field<decimal>("NSTTPDELVALUE").Double(),
                    NSTTSDELVALUE = sttRow.Field<decimal>("NSTTSDELVALUE").Double(),
                    NSTTJOBVALUE = sttRow.Field<decimal>("NSTTJOBVALUE").Double(),
                    BUYSTT = sttRow.Field<decimal>("NSTT").Double(),
                    SELLSTT = sttRow.Field<decimal>("NFUTSTT_PREMPAISE").Double(),
                    JOBSTT = sttRow.Field<decimal>("NSTTJOBVALUE").Double(),
                    NWAP = sttRow.Field<decimal>("NWAP").Double(),
                    NSCRIPMARKER = dataRows1.Field<decimal>("NSCRIPMARKER").Double(),
                    MARGINSQOFF = (dataRows1.Field<string>("CBOOKTYPE") == "CA" || dataRows1.Field<string>("CBOOKTYPE") == "CO" ? dataRows1.Field<decimal>("NTRDQTY_NMKT_NETQTY").Double() : 0),
                    PRINTOPTIONTYPE = dataRows1.Field<string>("CPRINTOPTIONTYPE"),
                    CISINCODE = dataRows1.Field<string>("CSYMBOL"),
                    NFUTSTTAMOUNT = sttRow.Field<decimal>("NSTT").Double(),
                    NOPTSTTAMOUNT = sttRow.Field<decimal>("NFUTSTT").Double(),
                    NSTTPONFUT = sttRow.Field<decimal>("NSTTPONFUT").Double(),
                    NSTTPONOPT = sttRow.Field<decimal>("NSTTPONOPT").Double(),
                    NSIPTRADE = dataRows1.Field<decimal>("NSIPTRADEFLAG").Double() == 1 ? "[SIP]" : "",
                    LATHOPRINTCONTRACT = (dataRows1.GetString("CCLIENT_SEBI_REGN_NO") == "0" ? true : false),
                    NNETVALUE22 = dataRows1.Table.Columns.Contains("NNETBUYVALUE") ? dataRows1.Field<decimal>("NNETBUYVALUE").Double() : 0,
                    NBUYMKTVALUE = table.Columns.Contains("NBUYMKTVALUE") == true ? (dataRows1.Field<decimal>("NBUYMKTVALUE").Double()) : 0,
                    NBROKBUYSUMPSHARE = table.Columns.Contains("BROKBUYSUMPSHARE") == true ? (dataRows1.Field<decimal>("BROKBUYSUMPSHARE").Double()) : 0,
                    NSELLMKTVALUE = table.Columns.Contains("NSELLMKTVALUE") == true ? (dataRows1.Field<decimal>("NSELLMKTVALUE").Double()) : 0,
                    NBROKBUYSUMSSHARE = table.Columns.Contains("BROKBUYSUMSSHARE") == true ? (dataRows1.Field<decimal>("BROKBUYSUMSSHARE").Double()) : 0,
                    NEQBUYVALUE = table.Columns.Contains("NBUYVALUE_T") == true ? (dataRows1.Field<decimal>("NBUYVALUE_T").Double()) : 0,
                    NEQNSELLVALUE = table.Columns.Contains("NSELLVALUE_T") == true ? (dataRows1.Field<decimal>("NSELLVALUE_T").Double()) : 0,
                    NEQNETVALUE = table.Columns.Contains("NNETVALUE") == true ? (dataRows1.Field<decimal>("NNETVALUE").Double()) : 0,
                    NBROKSELLSUMPSHARE = table.Columns.Contains("BROKSELLSUMPSHARE") == true ? (dataRows1.Field<decimal>("BROKSELLSUMPSHARE").Double()) : 0,
                    NTODAYFOSELLAVG = table.Columns.Contains("NTODAYFOSELLAVG") == true ? (dataRows1.Field<decimal>("NTODAYFOSELLAVG").Double()) : 0,
                    NTODAYMKTBFBUYQTY = table.Columns.Contains("NTODAYMKTBFBUYQTY") == true ? (dataRows1.Field<decimal>("NTODAYMKTBFBUYQTY").Double()) : 0,
                    NTODAYMKTBFSELLQTY = table.Columns.Contains("NTODAYMKTBFSELLQTY") == true ? (dataRows1.Field<decimal>("NTODAYMKTBFSELLQTY").Double()) : 0,
                    NMKTBFAVERAGE = table.Columns.Contains("NMKTBFAVERAGE") == true ? (dataRows1.Field<decimal>("NMKTBFAVERAGE").Double()) : 0,
                    NTODAYMKTBFBUYVALUE = table.Columns.Contains("NTODAYMKTBFBUYVALUE") == true ? (dataRows1.Field<decimal>("NTODAYMKTBFBUYVALUE").Double()) : 0,
                    NTODAYMKTBFSELLVALUE = table.Columns.Contains("NTODAYMKTBFSELLVALUE") == true ? (dataRows1.Field<decimal>("NTODAYMKTBFSELLVALUE").Double()) : 0,
                    NTODAYFOBUYAVG = table.Columns.Contains("NTODAYFOBUYAVG") == true ? (dataRows1.Field<decimal>("NTODAYFOBUYAVG").Double()) : 0,
                    NBUYMKTAVERAGE = table.Columns.Contains("NBUYMKTAVERAGE") == true ? (dataRows1.Field<decimal>("NBUYMKTAVERAGE").Double()) : 0,
                    NSELLMKTAVERAGE = table.Columns.Contains("NSELLMKTAVERAGE") == true ? (dataRows1.Field<decimal>("NSELLMKTAVERAGE").Double()) : 0,
                    NSTRIKEPRICE = table.Columns.Contains("NSTRIKEPRICE") == true ? (dataRows1.Field<decimal>("NSTRIKEPRICE").Double()) : 0,
                    NCFTOTAL = table.Columns.Contains("NCFTOTAL") == true ? (dataRows1.Field<decimal>("NCFTOTAL").Double()) : 0,
                    CCLEARBOOKTYPECODE = BLLConverter.GetString(dataRows1, "CCLEARBOOKTYPECODE"),
                };
            }
        }
        #endregion        
    }
}
