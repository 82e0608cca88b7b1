/*
 * Builds one Model.MainReport.CpmmonContractEntity from a single row of contract data for the main
 * contract report. ToContractEntity first decides whether the row belongs to an institutional
 * client and, if so, adds up that client's charges. It then fills each property of the entity from
 * the row's columns, from the shared Request settings, and from formatting helpers reached through
 * Request.Contracts. Columns that may be missing are checked first and fall back to an empty
 * string or zero; the other columns are read directly. Side lookups, such as the product
 * description, search Request.Table using predicates from a RowContext bound to the current row.
 */
#region Using Directives

using DAL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

#endregion Using Directives

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        private sealed partial class ContractFilterContext
        {
            /// <summary>
            /// Reads one DataRow and returns a new, filled entity. The caller must pass a row whose
            /// table has every column read without a Contains guard, for example CENAME,
            /// CTRAN_TYPE, NNETAMOUNT, CEXCGNAME and BUYSELLFLAG. Field&lt;T&gt; throws when a
            /// column is absent, and Field&lt;T&gt; for a value type such as decimal or short
            /// throws when the cell holds DBNull. CENAME must also hold an integer string, because
            /// Convert.ToInt32 parses it for NContractNumber.
            /// </summary>
            internal Model.MainReport.CpmmonContractEntity ToContractEntity(DataRow pDataRow)
            {
                // Binds the current row into a RowContext so that its IsSameShortKey,
                // IsSameShortKeyAlt and IsSameShortKeyThird methods can act as Where predicates
                // over the rows of Request.Table below. Each lookup passes the matching rows
                // through a text selector from SelectorCache.Instance and keeps the first result.
                // Because FirstOrDefault returns null when no row matches, ProductDesc is null for
                // a row that has no counterpart in Request.Table.
                RowContext rowContext = new RowContext { targetRow = pDataRow };

                // A row counts as institutional only when NCUSTODIALPART is 0 and either CFII or
                // CWAREHOUSING is "Y". A row with NCUSTODIALPART 1 is never institutional, even if
                // one of those flags is set; the initializer below marks it through NRICLIENT
                // instead. This flag controls institutionCharges and all of the NINST and NgrpNST
                // charge properties, which fall to zero for rows that are not institutional. The
                // NINCLUDE and NgrpNCLUDE totals ignore the flag.
                bool isInstitution = pDataRow.Field<short>("NCUSTODIALPART") == 0 && (pDataRow.Field<string>("CFII") == "Y" || pDataRow.Field<string>("CFII") == "Y" || pDataRow.Field<string>("CWAREHOUSING") == "Y");

                // For institutional rows, sums the seven optional tax and charge columns, counting
                // each absent one as 0, plus the always-present NSTAMPCHG, NOTHERCHARGES,
                // NPRICERATE and NNETAMOUNT. For example, suppose only NTRNCHG 2 and NSERVICETAX
                // 0.36 exist among the optional columns, and the required ones give 1, 5, 0.5 and
                // 1000 after bllBase.Double. The total is then 1008.86. The result is added to
                // NetTotslDueTo, BuyNetTotsl and BuyNetTotslgrp, but not to the sell totals. A
                // non-institutional row gets 0 here and so leaves those totals unchanged.
                double institutionCharges = isInstitution
                    ? (pDataRow.Table.Columns.Contains("NTRNCHG") ? bllBase.Double(pDataRow.Field<decimal>("NTRNCHG")) : 0d)
                    + (pDataRow.Table.Columns.Contains("NSERVICETAX") ? bllBase.Double(pDataRow.Field<decimal>("NSERVICETAX")) : 0d)
                    + (pDataRow.Table.Columns.Contains("NSB") ? bllBase.Double(pDataRow.Field<decimal>("NSB")) : 0d)
                    + (pDataRow.Table.Columns.Contains("NTAXFORSERVICE") ? bllBase.Double(pDataRow.Field<decimal>("NTAXFORSERVICE")) : 0d)
                    + (pDataRow.Table.Columns.Contains("NUTAXRATE") ? bllBase.Double(pDataRow.Field<decimal>("NUTAXRATE")) : 0d)
                    + (pDataRow.Table.Columns.Contains("NITAXRATE") ? bllBase.Double(pDataRow.Field<decimal>("NITAXRATE")) : 0d)
                    + (pDataRow.Table.Columns.Contains("NUTAXFORSERVICE") ? bllBase.Double(pDataRow.Field<decimal>("NUTAXFORSERVICE")) : 0d)
                    + bllBase.Double(pDataRow.Field<decimal>("NSTAMPCHG"))
                    + bllBase.Double(pDataRow.Field<decimal>("NOTHERCHARGES"))
                    + bllBase.Double(pDataRow.Field<decimal>("NPRICERATE"))
                    + bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT"))
                    : 0d;

                // A CTRAN_TYPE of "B" or "Y" blanks the per-trade fields (Quantity, GrossRate,
                // Brokerage, NetRate, TRADEABLELOT, BuySellFlag) and fills MARGINSQOFF instead;
                // "Y" also appends AUCTION to the scrip names. A positive NNETAMOUNT goes to the
                // buy totals and a negative one, as an absolute value, to the sell totals. For
                // example, -250 gives SellNetTotsl 250 and BuyNetTotsl 0 plus institutionCharges.
                // LiquidationFlag yields "N" on a non-trade day, else "Y" for an IP trade, then
                // appends ":D" when NPLQQTY is 1, so a non-trade day gives "N:D". NSQOFFTOTAL
                // becomes 0 when it equals NTOTAL.
                return new Model.MainReport.CpmmonContractEntity
                {
                    NPRINTSORTORDER = pDataRow.Table.Columns.Contains("NPRINTSORTORDER") ? bllBase.Double(BLLConverter.GetDouble(pDataRow, "NPRINTSORTORDER")) : 0d,
                    NSORTORDER = pDataRow.Table.Columns.Contains("NSORTORDER") ? bllBase.Double(BLLConverter.GetDouble(pDataRow, "NSORTORDER")) : 0d,
                    CTRAN_TYPE = pDataRow.Table.Columns.Contains("CTRAN_TYPE") ? bllBase.String(pDataRow.Field<string>("CTRAN_TYPE"), true) : "",
                    TradingCode = !string.IsNullOrWhiteSpace(BLLConverter.GetString(pDataRow, "CMEMBER_TYPE")) && (Request.ContractMode == "AFI" || Request.ContractMode == "AFP") ? "" : BLLConverter.GetString(pDataRow, "CSHORT_NAME"),
                    ClientName = BLLConverter.GetDouble(pDataRow, "NPRINTCLIENTCODE") == 1 ? string.Format("{0} | {1}", BLLConverter.GetString(pDataRow, "CCODEDESC"), BLLConverter.GetString(pDataRow, "CREGCODE")) : "",
                    UccCode = BLLConverter.GetString(pDataRow, "CUCCCODE"),
                    BranchCode = BLLConverter.GetString(pDataRow, "BRANCH_CODE"),
                    Family = BLLConverter.GetString(pDataRow, "CPARENTCODE"),
                    BranchAdress = Request.Contracts.BuildCustomerAddress(pDataRow, Request.ContractMode),

                    NDPSCRIP = pDataRow.Table.Columns.Contains("NDPSCRIP") ? bllBase.Double(BLLConverter.GetDouble(pDataRow, "NDPSCRIP")) : 0d,

                    CGSTNO = pDataRow.Table.Columns.Contains("CBUYERWISEGSTNO") ? BLLConverter.GetString(pDataRow, "CBUYERWISEGSTNO") : "",
                    CGSTIDENTIFICATIONNO = pDataRow.Table.Columns.Contains("CBUYERWISEGSTNO") ? ("GSTIN : " + BLLConverter.GetString(pDataRow, "CBUYERWISEGSTNO")) : "",
                    CGSTSTATE = pDataRow.Table.Columns.Contains("CSTATEDESC") ? bllBase.String(pDataRow.Field<string>("CSTATEDESC"), true) : "",
                    NGSTSTATECODE = pDataRow.Table.Columns.Contains("CNOSTATEGSTCODE") ? bllBase.Double(BLLConverter.GetDouble(pDataRow, "CNOSTATEGSTCODE")) : 0d,
                    CPLACEOFSUPPLY = "Place Of Supply : " + bllBase.String(pDataRow.Field<string>("CSTATEDESC"), true) + " - " + (pDataRow.Table.Columns.Contains("CNOSTATEGSTCODE") ? bllBase.String(BLLConverter.GetDouble(pDataRow, "CNOSTATEGSTCODE"), true) : ""),
                    CGSTNUMBER = pDataRow.Table.Columns.Contains("CREGNO") ? bllBase.String(pDataRow.Field<string>("CREGNO"), true) : "",
                    CGSTINTRADINGMEMBER = pDataRow.Table.Columns.Contains("CREGNO") ? ("Exchange Trading Member ID : " + bllBase.String(pDataRow.Field<string>("CREGNO"), true)) : "",
                    CINVOICENUMBER = pDataRow.Table.Columns.Contains("CINVOICENO") ? Request.Contracts.ReformatCodeForFirm(bllBase.String(pDataRow.Field<string>("CINVOICENO"), true), bllBase.String(pDataRow.Field<string>("CREGNO"), true), BLLConverter.GetDateTime(pDataRow, "CSETT_NO").ToString("yyyy-MM-dd")) : "",

                    ClientAddress = Request.Contracts.JoinWithNewlines(BLLConverter.GetString(pDataRow, "CCOMM_ADD1"), BLLConverter.GetString(pDataRow, "CCOMM_ADD2"), BLLConverter.GetString(pDataRow, "CCOMM_ADD3"), BLLConverter.GetString(pDataRow, "CCOMM_ADD4"), BLLConverter.GetString(pDataRow, "CCOMM_ADD5")),
                    SettlementNumber = Convert.ToInt32(BLLConverter.GetDouble(pDataRow, "CSETT_NO")),
                    ClientTelephone = Request.Contracts.MaskAllButLastFour(BLLConverter.GetString(pDataRow, "CTELEPHONE")),
                    ClientPANUnMask = BLLConverter.GetString(pDataRow, "CPAN"),
                    ClientPAN = Request.Contracts.MaskMiddleDigits(BLLConverter.GetString(pDataRow, "CPAN")),

                    SettlementDate = (ContractTable.Columns.Contains("CSETT_NO") ? BLLConverter.GetDateTime(pDataRow, "CSETT_NO") : Request.DefaultDate),
                    DIRNDATE = BLLConverter.GetNullableDateTime(pDataRow, "DDIRNDATE"),
                    CIRNNUMBER = (pDataRow.Table.Columns.Contains("CIRNNO") ? pDataRow.Field<string>("CIRNNO") : ""),
                    CQRCODE = (pDataRow.Table.Columns.Contains("CQRCodeBase64") ? pDataRow.Field<string>("CQRCodeBase64") : ""),
                    NMASTERSTAMPDUTY = bllBase.Double(BLLConverter.GetDouble(pDataRow, "NDELTRAN_BILLDET_AMOUNT")),
                    NRIGHTSSCRIP = pDataRow.Table.Columns.Contains("NTOTHERCHARGES") ? bllBase.Double(BLLConverter.GetDouble(pDataRow, "NTOTHERCHARGES")) : 0d,
                    CRIGHTSSCRIPDESC = bllBase.Double(BLLConverter.GetDouble(pDataRow, "NTOTHERCHARGES")) == 1d ? "Sponser/Selling Member/Approved User/Registered Sub-Broker ID" : "",
                    CREGNO = pDataRow.Table.Columns.Contains("CREGNO") ? BLLConverter.GetString(pDataRow, "CREGNO") : "",
                    CBANKACCTNO = pDataRow.Table.Columns.Contains("CBOID") ? BLLConverter.GetString(pDataRow, "CBOID") : "",
                    CDPID = pDataRow.Table.Columns.Contains("CDPID") ? BLLConverter.GetString(pDataRow, "CDPID") : "",
                    CFINITYFISDOMFLAG = pDataRow.Table.Columns.Contains("CFINITYFISDOMFLAG") ? BLLConverter.GetString(pDataRow, "CFINITYFISDOMFLAG") : "",
                    NSCRIPSTTAMOUNT = pDataRow.Table.Columns.Contains("NSCRIPSTTAMOUNT") ? bllBase.Double(BLLConverter.GetDouble(pDataRow, "NSCRIPSTTAMOUNT")) : 0d,

                    SettlementDet = string.Format("{0}{1}{2}", BLLConverter.GetString(pDataRow, "CEXCGNAME").Trim(), BLLConverter.GetString(pDataRow, "BOOK_TYPE").Trim(), BLLConverter.GetDouble(pDataRow, "CSETT_NO")),
                    SettlementLanrorexDet = Request.ExchangeCode2 == 53 && Request.Flag == 0
                        ? string.Format("{0}{1}{2}", pDataRow.Field<string>("CEXCGNAME").Trim(), pDataRow.Field<string>("BOOK_TYPE").Trim(), pDataRow.Field<decimal>("CSETT_NO"),
                            Request.Table.AsEnumerable().Where(rowContext.IsSameShortKey).Select(SelectorCache.Instance.GetRowText1).FirstOrDefault())
                        : string.Format("{0}{1}{2}", pDataRow.Table.Columns.Contains("CEXCGNAME") ? pDataRow.Field<string>("CEXCGNAME").Trim() : "", pDataRow.Table.Columns.Contains("BOOK_TYPE") ? pDataRow.Field<string>("BOOK_TYPE").Trim() : "", pDataRow.Table.Columns.Contains("CSETT_NO") ? pDataRow.Field<decimal>("CSETT_NO") : 0m,
                            Request.Table.AsEnumerable().Where(rowContext.IsSameShortKeyAlt).Select(SelectorCache.Instance.GetRowText2).FirstOrDefault()),

                    CPARTICIPANT = pDataRow.Field<string>("CEXCGNAME").Trim() == "MCX" ? pDataRow.Field<string>("CEXCGCODE")
                        : pDataRow.Field<string>("CEXCGNAME").Trim() == "NCDEX" ? pDataRow.Field<string>("CEXCGCODE")
                        : pDataRow.Field<string>("CEXCGNAME").Trim() == Reports.StringTable.GetString(384394) && pDataRow.Table.Columns.Contains("CCOMPANY_NAME") ? pDataRow.Field<string>("CCOMPANY_NAME")
                        : pDataRow.Field<string>("CEXCGCODE"),
                    DeliveryMode = Request.Contracts.NormalizeValue(BLLConverter.GetString(pDataRow, "CSETT_TYPE")),
                    ClientSebiRegNo = bllBase.String(BLLConverter.GetString(pDataRow, "CREGNO"), true),
                    ContractNumber = pDataRow.Field<string>("CENAME"),
                    NContractNumber = Convert.ToInt32(pDataRow.Field<string>("CENAME")),
                    IntContNo = bllBase.Int64(pDataRow.Field<string>("CENAME")),
                    OperationType = pDataRow.Field<string>("COPERATION"),
                    Exchange = pDataRow.Field<string>("CEXCGNAME"),
                    Segment = Request.Contracts.FindFirstValue(pDataRow.Field<string>("CEXCGNAME"), Request.DefaultSegment),
                    BookType = pDataRow.Field<string>("BOOK_TYPE"),
                    ProductCode = pDataRow.Field<short>("NSHORT_NAME"),
                    ProductDesc = Request.Table.AsEnumerable().Where(rowContext.IsSameShortKeyThird).Select(SelectorCache.Instance.GetRowText3).FirstOrDefault(),
                    TranType = (pDataRow.Field<string>("CTRAN_TYPE") == "B" || pDataRow.Field<string>("CTRAN_TYPE") == "S") ? pDataRow.Field<string>("CTRAN_TYPE") : string.Empty,
                    CGSTPERCENT = pDataRow.Table.Columns.Contains("NCGSTPER") ? bllBase.Double(pDataRow.Field<decimal>("NCGSTPER")) : 0d,
                    SGSTPERCENT = pDataRow.Table.Columns.Contains("NSGSTPER") ? bllBase.Double(pDataRow.Field<decimal>("NSGSTPER")) : 0d,
                    IGSTPERCENT = pDataRow.Table.Columns.Contains("NIGSTPER") ? bllBase.Double(pDataRow.Field<decimal>("NIGSTPER")) : 0d,
                    UGSTPERCENT = pDataRow.Table.Columns.Contains("NUGSTPER") ? bllBase.Double(pDataRow.Field<decimal>("NUGSTPER")) : 0d,
                    CGSTSTATEADDRESS = pDataRow.Table.Columns.Contains("CSTATEDESC") ? bllBase.String(pDataRow.Field<string>("CSTATEDESC"), true) : "",
                    CGSTINADDRESS = pDataRow.Table.Columns.Contains("CSTATEDESC") ? "GSTIN of Address : " + bllBase.String(pDataRow.Field<string>("CSTATEDESC"), true) : "",
                    CCLEARCORP = pDataRow.Table.Columns.Contains("CEXCGNAME") ? pDataRow.Field<string>("CEXCGNAME") : "",
                    CCLEAREXCHCODE = pDataRow.Table.Columns.Contains("CEXCSEGMENT") ? pDataRow.Field<string>("CEXCSEGMENT") : "",
                    CCLEARBOOKTYPE = pDataRow.Table.Columns.Contains("BOOK_TYPE") ? pDataRow.Field<string>("BOOK_TYPE") : "",
                    NCLEARVALLAN = pDataRow.Table.Columns.Contains("CSETT_NO") ? Convert.ToInt32(pDataRow.Field<decimal>("CSETT_NO")) : 0,
                    OrderNumber = Request.Contracts.ResolveLabel(pDataRow.Field<string>("CTRAN_TYPE"), pDataRow.Field<string>("CORDERNO"), bllBase.String(pDataRow.Field<string>("CREFORDERNO"), true)),
                    OrderTime = Request.Contracts.CurrUserObj.FirmNumber == "SHOWMYINTEREST" && bllBase.String(pDataRow.Field<string>("CREFORDERNO"), true) == "Y" ? "" : pDataRow.Field<string>("CORDERTIME"),
                    TradeNUmber = Request.Contracts.CurrUserObj.FirmNumber == "SHOWMYINTEREST" && bllBase.String(pDataRow.Field<string>("CREFORDERNO"), true) == "Y" ? "" : pDataRow.Field<string>("CTRADENO").Trim(),
                    TradeTime = Request.Contracts.CurrUserObj.FirmNumber == "SHOWMYINTEREST" && bllBase.String(pDataRow.Field<string>("CREFORDERNO"), true) == "Y" ? "" : pDataRow.Field<string>("CTRADETIME"),
                    ScripCode = bllBase.String(pDataRow.Field<string>("CSCRIP_CD"), true),
                    ScripName = pDataRow.Field<string>("CTRAN_TYPE") == "Y" ? string.Format("{0}{1}", pDataRow.Field<string>("CSCRIPNAME"), "                            AUCTION") : pDataRow.Field<string>("CSCRIPNAME"),
                    cPrintscripname = pDataRow.Field<string>("CTRAN_TYPE") == "Y" ? string.Format("{0}{1}", pDataRow.Field<string>("CFIELD_VALUE"), "                            AUCTION") : Request.Contracts.AppendFirmSuffix(pDataRow.Field<string>("CTRAN_TYPE"), pDataRow.Field<string>("CFIELD_VALUE")),
                    CBRANCHAUTHSIGN = Request.Contracts.CombineCode(pDataRow.Field<string>("COFF_PHONE1"), pDataRow.Field<string>("AUTHORISED_PERSON_SIGNATORY"), pDataRow.Field<string>("AUTHPOS")),
                    BuySellFlag = (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y") ? pDataRow.Field<string>("BUYSELLFLAG") : "",
                    NTODAYBUYQUANTITY = ContractTable.Columns.Contains("NTODAYSBUYQNTY") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYSBUYQNTY")) : 0d,
                    NTODAYBUYVALUE = ContractTable.Columns.Contains("NTODAYBUYVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYBUYVALUE")) : 0d,
                    NTODAYBUYAVERAGE = ContractTable.Columns.Contains("NTODAYBUYAVGPRICE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYBUYAVGPRICE")) : 0d,
                    NTODAYSELLQUANTITY = ContractTable.Columns.Contains("NTODAYSSELLQNTY") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYSSELLQNTY")) : 0d,
                    NTODAYSELLVALUE = ContractTable.Columns.Contains("NTODAYSELLVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYSELLVALUE")) : 0d,
                    NTODAYSELLAVERAGE = ContractTable.Columns.Contains("NTODAYSELLAVGPRICE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYSELLAVGPRICE")) : 0d,
                    NTODAYNETQUANTITY = ContractTable.Columns.Contains("NTODAYNETQNTY") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYNETQNTY")) : 0d,
                    NTODAYNETVALUE = ContractTable.Columns.Contains("NTODAYNETVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYNETVALUE")) : 0d,
                    NTODAYNETAVERAGE = ContractTable.Columns.Contains("NTODAYNETAVGPRICE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYNETAVGPRICE")) : 0d,
                    NBILLSCRIPSUM = ContractTable.Columns.Contains("NBILLSCRIPSUM") ? bllBase.Double(pDataRow.Field<decimal>("NBILLSCRIPSUM")) : 0d,
                    BuyQuantity = bllBase.Double(pDataRow.Field<decimal>("NBUYQUANTITY")),
                    NBUYAVERAGE = bllBase.Double(pDataRow.Field<decimal>("NBUYAVERAGE")),
                    NSELLAVERAGE = bllBase.Double(pDataRow.Field<decimal>("NSELLAVERAGE")),
                    NNETAVERAGE = bllBase.Double(pDataRow.Field<decimal>("NNETAVERAGE")),
                    SellQuantity = bllBase.Double(pDataRow.Field<decimal>("NSELLQUANTITY")),
                    NDELTOTAL = bllBase.Double(pDataRow.Field<decimal>("NDELTOTAL")),
                    NSQOFFTOTAL = bllBase.Double(pDataRow.Field<decimal>("NTOTAL")) == bllBase.Double(pDataRow.Field<decimal>("NSQOFFTOTAL")) ? 0d : (bllBase.Double(pDataRow.Field<decimal>("NSQOFFTOTAL"))),
                    SQOFFTOTALLABEL = bllBase.Double(pDataRow.Field<decimal>("NSQOFFTOTAL")) > 0d ? "Squared off Total" : "Squared off Total ",
                    SQOFFTOTALLABELMCX = bllBase.Double(pDataRow.Field<decimal>("NSQOFFTOTAL")) > 0d ? "Less Squared off Amount Total " : "Squared off Total ",
                    DELTOTALLABEL = bllBase.Double(pDataRow.Field<decimal>("NDELQTY")) > 0d ? "Delivery Amount Total" : "Delivery Amount Total ",
                    NDELDOLLARQTY = bllBase.Double(pDataRow.Field<decimal>("SUMNDELDOLLARQTY")),
                    NSQOFFQTY = bllBase.Double(pDataRow.Field<decimal>("NSQOFFQTY")),
                    Quantity = (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y") ? BLLConverter.GetDouble(pDataRow, "QUANTITY") : 0d,
                    NNETQUANTITY = bllBase.Double(pDataRow.Field<decimal>("NDELQTY")),
                    NNETVALUE = (bllBase.DoubleAbs(pDataRow.Field<decimal>("NBUYQUANTITY")) != bllBase.DoubleAbs(pDataRow.Field<decimal>("NSELLQUANTITY")) && bllBase.Double(pDataRow.Field<decimal>("NSELLQUANTITY")) != 0d && bllBase.Double(pDataRow.Field<decimal>("NBUYQUANTITY")) != 0d && pDataRow.Field<string>("CFII") != "Y" && pDataRow.Field<string>("CFII") != "Y" && pDataRow.Field<string>("CWAREHOUSING") != "Y") ? bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")) : 0d,
                    SettleDate = pDataRow.Field<DateTime>("CSETTLEMENT_DATE"),
                    LiquidationFlag = string.Concat((pDataRow.Field<decimal>("NISNONTRADEDAY") == 1 ? "N" : (bllBase.Double(pDataRow.Field<decimal>("NISIPTRADING")) == 1d ? "Y" : "")), ContractTable.Columns.Contains("NPLQQTY") && bllBase.Double(pDataRow.Field<decimal>("NPLQQTY")) == 1d ? ":D" : ""),
                    GrossRate = (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y") ? BLLConverter.GetDouble(pDataRow, "NGROSSRATE") : 0d,
                    CrossCurrencyRate = !pDataRow.Table.Columns.Contains("NCONVRATE") ? "" : (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y") ? BLLConverter.GetDecimal(pDataRow, "NCONVRATE").ToString("0.000000") : "",
                    Brokerage = (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y") ? BLLConverter.GetDouble(pDataRow, "NBROKERAGE") : 0d,
                    TRADEABLELOT = (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y") ? BLLConverter.GetDouble(pDataRow, "NLOT_QTY") : 0d,
                    BROKERAGEAMOUNT = BLLConverter.GetDouble(pDataRow, "NBROKERAGES"),
                    NTOTGSTTAXABLE = Request.Contracts.CalculateBalance(pDataRow),
                    NetRate = (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y") ? BLLConverter.GetDouble(pDataRow, "NDELTRAN_BILLDET_AMOUNT") : 0d,
                    CLosingRate = (pDataRow.Field<string>("CTRAN_TYPE") != "B" && pDataRow.Field<string>("CTRAN_TYPE") != "Y" && Request.ExchangeCode2 != 50 && Request.ExchangeCode2 != 51) ? BLLConverter.GetDouble(pDataRow, "NCLOSE_PRICE") : 0d,
                    NetTotsl = bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")),
                    INSTITUTE = BLLConverter.GetString(pDataRow, "CFII") == "Y",
                    NRICLIENT = BLLConverter.GetInt16(pDataRow, "NCUSTODIALPART") == 1,
                    WAREHOUSING = BLLConverter.GetString(pDataRow, "CWAREHOUSING") == "Y",
                    FII = BLLConverter.GetString(pDataRow, "CFII") == "Y",
                    NPRINTNETVALUE = bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")),
                    NetTotslDueTo = ((pDataRow.Field<string>("CTRAN_TYPE") != "Y" && pDataRow.Field<string>("CTRAN_TYPE") != Reports.StringTable.GetString(368550)) ? bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) : 0d) + institutionCharges,

                    BuyNetTotsl = ((pDataRow.Field<string>("CTRAN_TYPE") != "Y" && ((pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(207291) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) > 0d) || (pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(220993) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) > 0d)))
                        ? Math.Abs(bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT"))) : 0d) + institutionCharges,

                    BuyNetTotslgrp = ((pDataRow.Field<string>("CTRAN_TYPE") != "Y" && ((pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(207291) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) > 0d) || (pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(220993) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) > 0d)))
                        ? Math.Abs(bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT"))) : 0d) + institutionCharges,

                    SellNetTotsl = (pDataRow.Field<string>("CTRAN_TYPE") != "Y" && ((pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(220993) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) < 0d) || (pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(207291) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) < 0d)))
                        ? Math.Abs(bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT"))) : 0d,

                    SellNetTotslgrp = (pDataRow.Field<string>("CTRAN_TYPE") != "Y" && ((pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(220993) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) < 0d) || (pDataRow.Field<string>("BUYSELLFLAG") == Reports.StringTable.GetString(207291) && bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) < 0d)))
                        ? Math.Abs(bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT"))) : 0d,
                    INDEX = Request.Contracts.GetKeyIndex(BLLConverter.GetString(pDataRow, "CSHORT_NAME")),
                    NBUYVALUE_T = bllBase.Double(pDataRow.Field<decimal>("NBUYVALUE")),
                    NSELLVALUE_T = bllBase.Double(pDataRow.Field<decimal>("NSELLVALUE")),
                    NNETVALUE_T = bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")),
                    NBuyValue = Request.Contracts.SelectAmountIfChanged(pDataRow, pDataRow, bllBase.Double(pDataRow.Field<decimal>("NBUYVALUE")), false),
                    NSellValue = Request.Contracts.SelectAmountForRow(pDataRow, pDataRow, bllBase.Double(pDataRow.Field<decimal>("NSELLVALUE")), false),

                    NINSTSERVICETAX = isInstitution ? (pDataRow.Table.Columns.Contains("NTRNCHG") ? bllBase.Double(pDataRow.Field<decimal>("NTRNCHG")) : 0d) : 0d,
                    NINSTCESS = isInstitution ? (pDataRow.Table.Columns.Contains("NSERVICETAX") ? bllBase.Double(pDataRow.Field<decimal>("NSERVICETAX")) : 0d) : 0d,
                    NINSTKKCESS = isInstitution ? (pDataRow.Table.Columns.Contains("NSB") ? bllBase.Double(pDataRow.Field<decimal>("NSB")) : 0d) : 0d,

                    NINSTCGST = !pDataRow.Table.Columns.Contains("NTAXFORSERVICE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NTAXFORSERVICE")) : 0d,
                    NINSTSGST = !pDataRow.Table.Columns.Contains("NUTAXRATE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NUTAXRATE")) : 0d,
                    NINSTIGST = !pDataRow.Table.Columns.Contains("NITAXRATE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NITAXRATE")) : 0d,
                    NINSTUGST = !pDataRow.Table.Columns.Contains("NUTAXFORSERVICE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NUTAXFORSERVICE")) : 0d,

                    NgrpNSTCGST = !pDataRow.Table.Columns.Contains("NTAXFORSERVICE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NTAXFORSERVICE")) : 0d,
                    NgrpNSTSGST = !pDataRow.Table.Columns.Contains("NUTAXRATE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NUTAXRATE")) : 0d,
                    NgrpNSTIGST = !pDataRow.Table.Columns.Contains("NITAXRATE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NITAXRATE")) : 0d,
                    NgrpNSTUGST = !pDataRow.Table.Columns.Contains("NUTAXFORSERVICE") ? 0d : isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NUTAXFORSERVICE")) : 0d,

                    NINSTSTAMPCHARGE = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NSTAMPCHG")) : 0d,
                    NINSTSTTAMOUNT = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NOTHERCHARGES")) : 0d,
                    NINSTTURNOVERTAX = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NPRICERATE")) : 0d,
                    NINSTOTHERCHARGE = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) : 0d,

                    NgrpNSTSTAMPCHARGE = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NSTAMPCHG")) : 0d,
                    NgrpNSTSTTAMOUNT = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NOTHERCHARGES")) : 0d,
                    NgrpNSTTURNOVERTAX = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NPRICERATE")) : 0d,
                    NgrpNSTOTHERCHARGE = isInstitution ? bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) : 0d,

                    NINCLUDESERVICETAX = pDataRow.Table.Columns.Contains("NSERVICETAX") ? bllBase.Double(pDataRow.Field<decimal>("NSERVICETAX")) : 0d,
                    NINCLUDEKKCESS = pDataRow.Table.Columns.Contains("NSB") ? bllBase.Double(pDataRow.Field<decimal>("NSB")) : 0d,
                    NINCLUDECESS = pDataRow.Table.Columns.Contains("NTRNCHG") ? bllBase.Double(pDataRow.Field<decimal>("NTRNCHG")) : 0d,
                    NINCLUDEUGST = pDataRow.Table.Columns.Contains("NUTAXFORSERVICE") ? bllBase.Double(pDataRow.Field<decimal>("NUTAXFORSERVICE")) : 0d,
                    NINCLUDESTTAMOUNT = BLLConverter.GetDouble(pDataRow, "NOTHERCHARGES"),
                    NINCLUDETURNOVERTAX = BLLConverter.GetDouble(pDataRow, "NPRICERATE"),
                    NINCLUDESTAMPCHARGES = BLLConverter.GetDouble(pDataRow, "NSTAMPCHG"),
                    NINCLUDESGST = BLLConverter.GetDouble(pDataRow, "NUTAXRATE"),
                    NINCLUDEIGST = BLLConverter.GetDouble(pDataRow, "NITAXRATE"),
                    NINCLUDEOTHERCHARGES = BLLConverter.GetDouble(pDataRow, "NNETAMOUNT"),

                    NgrpNCLUDESERVICETAX = pDataRow.Table.Columns.Contains("NSERVICETAX") ? bllBase.Double(pDataRow.Field<decimal>("NSERVICETAX")) : 0d,
                    NgrpNCLUDEKKCESS = pDataRow.Table.Columns.Contains("NSB") ? bllBase.Double(pDataRow.Field<decimal>("NSB")) : 0d,
                    NgrpNCLUDECESS = pDataRow.Table.Columns.Contains("NTRNCHG") ? bllBase.Double(pDataRow.Field<decimal>("NTRNCHG")) : 0d,
                    NgrpNCLUDEUGST = pDataRow.Table.Columns.Contains("NUTAXFORSERVICE") ? bllBase.Double(pDataRow.Field<decimal>("NUTAXFORSERVICE")) : 0d,

                    CINSTSERVICETAXHEADER = pDataRow.Field<string>("CSERVICETAXNAME"),
                    CINSTDELTAXHEADER = pDataRow.Field<string>("CDELTAXNAME"),
                    CINSTOTHERHEADER = pDataRow.Field<string>("COTHERHEADER"),
                    CINSTSTAMPHEADER = pDataRow.Field<string>("CSTAMPHEADER"),
                    CROUNDOFFNETAMOUNT = pDataRow.Field<string>("CSIGN"),
                    NEXCHANGESCRIP = bllBase.Int32(pDataRow.Field<decimal>("CEXCGSCRIPCODE")),
                    InclCharges = !pDataRow.Table.Columns.Contains("NSERVICETAX")
                        ? (!pDataRow.Table.Columns.Contains(Reports.StringTable.GetString(1106013)) ? "" : Request.Contracts.BuildAdjustmentText(bllBase.Double(pDataRow.Field<decimal>(Reports.StringTable.GetString(1106013))), bllBase.Double(pDataRow.Field<decimal>("NUTAXRATE")), bllBase.Double(pDataRow.Field<decimal>("NITAXRATE")), bllBase.Double(pDataRow.Field<decimal>("NUTAXFORSERVICE")), bllBase.Double(pDataRow.Field<decimal>("NOTHERCHARGES")), bllBase.Double(pDataRow.Field<decimal>("NPRICERATE")), bllBase.Double(pDataRow.Field<decimal>("NSTAMPCHG")), bllBase.Double(pDataRow.Field<decimal>(Reports.StringTable.GetString(204711))), bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")), Request.ContractMode))
                        : Request.Contracts.BuildAmountSummary(bllBase.Double(pDataRow.Field<decimal>("NSERVICETAX")), bllBase.Double(pDataRow.Field<decimal>("NOTHERCHARGES")), bllBase.Double(pDataRow.Field<decimal>("NPRICERATE")), bllBase.Double(pDataRow.Field<decimal>("NSTAMPCHG")), Request.ContractMode, bllBase.Double(pDataRow.Field<decimal>("NTRNCHG")), bllBase.Double(pDataRow.Field<decimal>("NSB")), bllBase.Double(pDataRow.Field<decimal>(Reports.StringTable.GetString(204711)))),
                    NSCRIPMARKER = bllBase.Double(pDataRow.Field<decimal>("NETTFCTSCRIPRATE")),
                    MARGINSQOFF = (pDataRow.Field<string>("CTRAN_TYPE") == "B" || pDataRow.Field<string>("CTRAN_TYPE") == "Y") ? bllBase.Double(pDataRow.Field<decimal>("NSQOFFTOTAL")) : 0d,
                    PRINTOPTIONTYPE = pDataRow.Field<string>("CPRINTOPTIONTYPE"),
                    CISINCODE = pDataRow.Field<string>("COSISINCODE"),
                    NSIPTRADE = bllBase.Double(pDataRow.Field<decimal>("NISIPTRADING")) == 1d ? "Y" : "",
                    LATHOPRINTCONTRACT = BLLConverter.GetString(pDataRow, "COFF_PHONE1") == "Y",
                    NNETVALUE22 = pDataRow.Table.Columns.Contains("NNETVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")) : 0d,
                    NSUMSTTAMOUNT = ContractTable.Columns.Contains("OTHERCHARGE") ? bllBase.Double(pDataRow.Field<decimal>("OTHERCHARGE")) : 0d,
                    NSUMCTTAMOUNT = ContractTable.Columns.Contains("SERVICETAX") ? bllBase.Double(pDataRow.Field<decimal>("SERVICETAX")) : 0d,
                    NSUMTURNCHARGE = ContractTable.Columns.Contains("PRICERATE") ? bllBase.Double(pDataRow.Field<decimal>("PRICERATE")) : 0d,
                    NSUMSEBITURNCHARGE = ContractTable.Columns.Contains("KKCESS") ? bllBase.Double(pDataRow.Field<decimal>("KKCESS")) : 0d,
                    NSUMSTAMPCHARGE = ContractTable.Columns.Contains("SEBISTAMP") ? bllBase.Double(pDataRow.Field<decimal>("SEBISTAMP")) : 0d,
                    NSUMOTHERCHARGE = ContractTable.Columns.Contains("NNETAMOUNT") ? bllBase.Double(pDataRow.Field<decimal>("NNETAMOUNT")) : 0d,
                    NSUMMARGINDR = ContractTable.Columns.Contains("SPL") ? bllBase.Double(pDataRow.Field<decimal>("SPL")) : 0d,

                    NSUMCGST = ContractTable.Columns.Contains("TAXFORSERVICE") ? bllBase.Double(pDataRow.Field<decimal>("TAXFORSERVICE")) : 0d,
                    NSUMSGST = ContractTable.Columns.Contains("UTAXRATE") ? bllBase.Double(pDataRow.Field<decimal>("UTAXRATE")) : 0d,
                    NSUMIGST = ContractTable.Columns.Contains("ITAXRATE") ? bllBase.Double(pDataRow.Field<decimal>("ITAXRATE")) : 0d,
                    NSUMUGST = ContractTable.Columns.Contains("UTAXFORSERVICE") ? bllBase.Double(pDataRow.Field<decimal>("UTAXFORSERVICE")) : 0d,
                    NSUMTAXABLEVALUE = ContractTable.Columns.Contains("PRICERATE") ? bllBase.Double(pDataRow.Field<decimal>("PRICERATE")) : 0d,
                    NSUMCFTOTAL = ContractTable.Columns.Contains("CONCTT_FINAGR_TOTAL") ? bllBase.Double(pDataRow.Field<decimal>("CONCTT_FINAGR_TOTAL")) : 0d,
                    NSUMPAYINPAYOUT = ContractTable.Columns.Contains("CCOMPANYPAY") ? bllBase.Double(pDataRow.Field<decimal>("CCOMPANYPAY")) : 0d,
                    NSUMPRINTNETVALUE = ContractTable.Columns.Contains("NNETVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")) : 0d,

                    CDUETOUS_DUETOYOU = ContractTable.Columns.Contains("NNETVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")) > 0d ? "Due to us : " : "Due to you" : "",
                    CNETAMOUNTDUETOUS_DUETOYOU = !ContractTable.Columns.Contains("NNETVALUE") ? "" : bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")) <= 0d ? "(Rupees " + Request.Contracts.GetNoInWords(BLLConverter.GetDouble(pDataRow, "NNETVALUE"), pDataRow.Field<string>("CSIGN"), BLLConverter.GetString(pDataRow, "CFII"), BLLConverter.GetString(pDataRow, "CWAREHOUSING"), BLLConverter.GetString(pDataRow, "CFII")) : "(Rupees " + Request.Contracts.GetNoInWords(BLLConverter.GetDouble(pDataRow, "NNETVALUE"), pDataRow.Field<string>("CSIGN"), BLLConverter.GetString(pDataRow, "CFII"), BLLConverter.GetString(pDataRow, "CWAREHOUSING"), BLLConverter.GetString(pDataRow, "CFII")),
                    NNETAMOUNTDUETOUS_DUETOYOU = ContractTable.Columns.Contains("NNETVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")) + Request.Contracts.NROUNDOFFDIFFERENCE(bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")), pDataRow.Field<string>("CSIGN"), BLLConverter.GetString(pDataRow, "CFII"), BLLConverter.GetString(pDataRow, "CWAREHOUSING"), BLLConverter.GetString(pDataRow, "CFII")) : 0d,
                    CPAYINPAYOUTDESC = ContractTable.Columns.Contains("CCOMPANYPAYT") ? pDataRow.Field<string>("CCOMPANYPAYT") : "",
                    CROUNDOFFDIFF = ContractTable.Columns.Contains("NNETVALUE") ? Request.Contracts.ROUNDOFFDIFFERENCE(bllBase.Double(pDataRow.Field<decimal>("NNETVALUE"))) : "",

                    NBUYMKTVALUE = ContractTable.Columns.Contains("NBUYMKTVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NBUYMKTVALUE")) : 0d,
                    NBROKBUYSUMPSHARE = ContractTable.Columns.Contains("NBROKBUYSUMPSHARE") ? bllBase.Double(pDataRow.Field<decimal>("NBROKBUYSUMPSHARE")) : 0d,
                    NSELLMKTVALUE = ContractTable.Columns.Contains("NSELLMKTVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NSELLMKTVALUE")) : 0d,
                    NBROKBUYSUMSSHARE = ContractTable.Columns.Contains("NBROKBUYSUMSSHARE") ? bllBase.Double(pDataRow.Field<decimal>("NBROKBUYSUMSSHARE")) : 0d,

                    NEQBUYVALUE = ContractTable.Columns.Contains("NBUYVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NBUYVALUE")) : 0d,
                    NEQNSELLVALUE = ContractTable.Columns.Contains("NSELLVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NSELLVALUE")) : 0d,
                    NEQNETVALUE = ContractTable.Columns.Contains("NNETVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NNETVALUE")) : 0d,

                    NBROKSELLSUMPSHARE = ContractTable.Columns.Contains("NBROKSELLSUMPSHARE") ? bllBase.Double(pDataRow.Field<decimal>("NBROKSELLSUMPSHARE")) : 0d,
                    NTODAYFOSELLAVG = ContractTable.Columns.Contains("NTODAYFOSELLAVG") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYFOSELLAVG")) : 0d,
                    NTODAYMKTBFBUYQTY = ContractTable.Columns.Contains("NTODAYMKTBFBUYQTY") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYMKTBFBUYQTY")) : 0d,
                    NTODAYMKTBFSELLQTY = ContractTable.Columns.Contains("NTODAYMKTBFSELLQTY") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYMKTBFSELLQTY")) : 0d,
                    NMKTBFAVERAGE = ContractTable.Columns.Contains("NMKTBFAVERAGE") ? bllBase.Double(pDataRow.Field<decimal>("NMKTBFAVERAGE")) : 0d,
                    NTODAYMKTBFBUYVALUE = ContractTable.Columns.Contains("NTODAYMKTBFBUYVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYMKTBFBUYVALUE")) : 0d,
                    NTODAYMKTBFSELLVALUE = ContractTable.Columns.Contains("NTODAYMKTBFSELLVALUE") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYMKTBFSELLVALUE")) : 0d,
                    NTODAYFOBUYAVG = ContractTable.Columns.Contains("NTODAYFOBUYAVG") ? bllBase.Double(pDataRow.Field<decimal>("NTODAYFOBUYAVG")) : 0d,
                    CCLEARBOOKTYPECODE = BLLConverter.GetString(pDataRow, "CCLEARBOOKTYPE"),
                    NBUYMKTAVERAGE = ContractTable.Columns.Contains("NBUYMKTAVERAGE") ? bllBase.Double(pDataRow.Field<decimal>("NBUYMKTAVERAGE")) : 0d,
                    NSELLMKTAVERAGE = ContractTable.Columns.Contains("NSELLMKTAVERAGE") ? bllBase.Double(pDataRow.Field<decimal>("NSELLMKTAVERAGE")) : 0d,
                    NSTRIKEPRICE = ContractTable.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(pDataRow.Field<decimal>("NSTRIKEPRICE")) : 0d,
                    NCFTOTAL = ContractTable.Columns.Contains("CONCTT_FINAGR_TOTAL") ? bllBase.Double(pDataRow.Field<decimal>("CONCTT_FINAGR_TOTAL")) : 0d,

                    InclChargesgrp = !pDataRow.Table.Columns.Contains("NSERVICETAX")
                        ? (!pDataRow.Table.Columns.Contains(Reports.StringTable.GetString(1106013)) ? "" : Request.Contracts.BuildAdjustmentText(bllBase.Double(BLLConverter.GetDouble(pDataRow, Reports.StringTable.GetString(1106013))), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NUTAXRATE")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NITAXRATE")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NUTAXFORSERVICE")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NOTHERCHARGES")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NPRICERATE")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NSTAMPCHG")), bllBase.Double(BLLConverter.GetDouble(pDataRow, Reports.StringTable.GetString(204711))), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NNETAMOUNT")), Request.ContractMode))
                        : Request.Contracts.BuildAmountSummary(bllBase.Double(BLLConverter.GetDouble(pDataRow, "NSERVICETAX")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NOTHERCHARGES")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NPRICERATE")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NSTAMPCHG")), Request.ContractMode, bllBase.Double(BLLConverter.GetDouble(pDataRow, "NTRNCHG")), bllBase.Double(BLLConverter.GetDouble(pDataRow, "NSB")), bllBase.Double(BLLConverter.GetDouble(pDataRow, Reports.StringTable.GetString(204711)))),
                };
            }
        }
    }
}
