/*
 * Builds one contract-note entity for printing from a single trade row, `dataRows.dataRows1`, and
 * from a second row, `dataTable`, that carries the NETT_T-numbered totals. BuildContractEntity
 * reads each value through the BLLConverter getters and the bllBase normalisers. It hands address
 * joining, masking, label and charge-summary text to helpers on `context.Contracts`, and it looks
 * up the product description in `context.Table`. It also uses the shared `context` settings
 * (ContractMode, DefaultDate, DefaultSegment, ExchangeCode2) and the `table` member for column
 * checks. Each property is computed from the rows and never from another property already set, so
 * the assignments can be reordered without changing any result.
 */
using System;
using Model;
using System.Data;
using System.Collections.Generic;
using BLL;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Data.SqlTypes;
using System.Text;
using System.Collections;
using Model.MainReport;
using Reports;

namespace BLL
{
    /// <summary>
    /// 合同的业务逻辑类
    /// </summary>

    public partial class bllContracts : BllDisposable
    {
        private sealed partial class ContractBuildState
        {
            /// <summary>
            /// Returns a new entity on every call and mutates neither input row. Optional columns
            /// are guarded with Columns.Contains and fall back to 0.0 or "". Columns read through
            /// Field&lt;T&gt; with no guard must exist: a missing column makes Field&lt;T&gt; throw
            /// ArgumentException. For value types such as decimal, a DBNull value makes it throw
            /// InvalidCastException, so `dataTable` must supply every NETT_T column used below as a
            /// non-null decimal.
            /// </summary>
            internal CpmmonContractEntity BuildContractEntity(DataRowsIndexPair<DataRow, IEnumerable<DataRow>> dataRows, DataRow dataTable)
            {
                CpmmonContractEntity CommonContractEntity = new CpmmonContractEntity();
                // CTRAN_TYPE is stored raw here. TranType further down blanks the values "T" and
                // "P", so the two properties differ for those codes.
                CommonContractEntity.CTRAN_TYPE = BLLConverter.GetString(dataRows.dataRows1, "CTRAN_TYPE");

                // The trading code is blanked only for client codes "FII" and "RFII". "FTII",
                // which the tax branches below group with these two, still gets its TRADINGCODE
                // printed.
                CommonContractEntity.TradingCode = ((BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII") ? "" : BLLConverter.GetString(dataRows.dataRows1, "TRADINGCODE"));
                // The name is filled only when FIRSTAXPAYER is exactly 1.0, as
                // "VCLIENTNAME/CCLIENTFISTNAME". For example, "SMITH" and "JOHN" give
                // "SMITH/JOHN". Any other value, including 0 or 2, leaves it empty.
                CommonContractEntity.ClientName = ((BLLConverter.GetDouble(dataRows.dataRows1, "FIRSTAXPAYER") == 1.0) ? string.Format("{0}/{1}", BLLConverter.GetString(dataRows.dataRows1, "VCLIENTNAME"), BLLConverter.GetString(dataRows.dataRows1, "CCLIENTFISTNAME")) : "");
                CommonContractEntity.UccCode = BLLConverter.GetString(dataRows.dataRows1, "UCC_CODE");
                CommonContractEntity.BranchCode = BLLConverter.GetString(dataRows.dataRows1, "VBRANCHCODE");
                CommonContractEntity.Family = BLLConverter.GetString(dataRows.dataRows1, "FAMILY");
                // The branch address text depends on the current ContractMode as well as the row,
                // so the same row can print differently in different modes.
                CommonContractEntity.BranchAdress = context.Contracts.BuildCustomerAddress(dataRows.dataRows1, context.ContractMode);
                CommonContractEntity.NDPSCRIP = BLLConverter.GetDouble(dataRows.dataRows1, "NDPSCRIP");
                CommonContractEntity.CGSTNO = BLLConverter.GetString(dataRows.dataRows1, "VSGSTNO");
                // The label is added whenever the VSGSTNO column exists, even if its value is
                // empty, and no space is inserted. A value "27AB" prints as "GST Identification
                // No.27AB", and an empty value prints the bare label.
                CommonContractEntity.CGSTIDENTIFICATIONNO = (dataRows.dataRows1.Table.Columns.Contains("VSGSTNO") ? ("GST Identification No." + BLLConverter.GetString(dataRows.dataRows1, "VSGSTNO")) : "");
                CommonContractEntity.CGSTSTATE = BLLConverter.GetString(dataRows.dataRows1, "CGSTSTATE");
                CommonContractEntity.NGSTSTATECODE = BLLConverter.GetDouble(dataRows.dataRows1, "NGSTSTATECODE");
                // CGSTSTATE is read with Field<string> and no guard, so this column is required.
                // When NGSTSTATECODE is absent the text still ends with the separating space, e.g.
                // "Place of Supply : S " instead of "Place of Supply : S C".
                CommonContractEntity.CPLACEOFSUPPLY = "Place of Supply : " + bllBase.String(dataRows.dataRows1.Field<string>("CGSTSTATE"), true) + " " + (dataRows.dataRows1.Table.Columns.Contains("NGSTSTATECODE") ? bllBase.String(BLLConverter.GetDouble(dataRows.dataRows1, "NGSTSTATECODE"), true) : "");
                CommonContractEntity.CGSTNUMBER = BLLConverter.GetString(dataRows.dataRows1, "CGSTNUMBER");
                // The "CRM ID: " prefix appears only when the VCRMID column exists. Otherwise the
                // whole field is empty rather than a bare label.
                CommonContractEntity.CGSTINTRADINGMEMBER = (dataRows.dataRows1.Table.Columns.Contains("VCRMID") ? ("CRM ID: " + bllBase.String(dataRows.dataRows1.Field<string>("VCRMID"), true)) : "");
                // VCRMID is read with Field<string> inside this branch, so any row set that has
                // INVOICE_NO must also have VCRMID. The month is the full month name of DTRADEDATE
                // from the "MMMM" format, e.g. "March" in an English culture, so it follows the
                // current culture.
                CommonContractEntity.CINVOICENUMBER = (dataRows.dataRows1.Table.Columns.Contains("INVOICE_NO") ? context.Contracts.ReformatCodeForFirm(bllBase.String(dataRows.dataRows1.Field<string>("INVOICE_NO"), true), bllBase.String(dataRows.dataRows1.Field<string>("VCRMID"), true), BLLConverter.GetDateTime(dataRows.dataRows1, "DTRADEDATE").ToString("MMMM")) : "");
                // Address parts are passed in print order: three address lines, then city, then
                // state. How empty parts are handled is decided by JoinWithNewlines.
                CommonContractEntity.ClientAddress = context.Contracts.JoinWithNewlines(BLLConverter.GetString(dataRows.dataRows1, "CADDRESS1"), BLLConverter.GetString(dataRows.dataRows1, "CADDRESS2"), BLLConverter.GetString(dataRows.dataRows1, "CADDRESS3"), BLLConverter.GetString(dataRows.dataRows1, "CCITY"), BLLConverter.GetString(dataRows.dataRows1, "CSTATE"));
                // Convert.ToInt32(double) rounds half to even, so 12.5 becomes 12 and 13.5 becomes
                // 14. A value outside the Int32 range throws OverflowException and aborts the
                // whole build.
                CommonContractEntity.SettlementNumber = Convert.ToInt32(BLLConverter.GetDouble(dataRows.dataRows1, "SETT_NO"));
                // Only the masked telephone is kept. For the PAN below, both the raw and the
                // masked forms are kept, so layouts can choose either.
                CommonContractEntity.ClientTelephone = context.Contracts.MaskAllButLastFour(BLLConverter.GetString(dataRows.dataRows1, "TELEX"));
                CommonContractEntity.ClientPANUnMask = BLLConverter.GetString(dataRows.dataRows1, "VPANNUMBER");
                CommonContractEntity.ClientPAN = context.Contracts.MaskMiddleDigits(BLLConverter.GetString(dataRows.dataRows1, "VPANNUMBER"));
                // The guard tests the columns of `table`, not `dataRows1.Table`, before reading
                // from the row. When DTRADEDATE is absent there, the shared DefaultDate is used
                // instead.
                CommonContractEntity.SettlementDate = (table.Columns.Contains("DTRADEDATE") ? BLLConverter.GetDateTime(dataRows.dataRows1, "DTRADEDATE") : context.DefaultDate);
                // This value stays nullable, unlike SettlementDate, so a missing IRN date reaches
                // the report as null rather than as a default date.
                CommonContractEntity.DIRNDATE = BLLConverter.GetNullableDateTime(dataRows.dataRows1, "DIRNDATE");
                CommonContractEntity.CIRNNUMBER = BLLConverter.GetString(dataRows.dataRows1, "CIRNNUMBER");
                CommonContractEntity.CQRCODE = BLLConverter.GetString(dataRows.dataRows1, "VQRCODE");
                CommonContractEntity.NMASTERSTAMPDUTY = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NMASTERSTAMPDUTY"));
                // The NRIGHTSSCRIP amount falls back to 0.0 when the column is missing. The
                // description on the next line is set only when the normalised value is exactly
                // 1.0.
                CommonContractEntity.NRIGHTSSCRIP = (dataRows.dataRows1.Table.Columns.Contains("NRIGHTSSCRIP") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NRIGHTSSCRIP")) : 0.0);
                CommonContractEntity.CRIGHTSSCRIPDESC = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NRIGHTSSCRIP")) == 1.0) ? "RIGHT / BONUS APPEARING IN THE SECURITIES ARE RECEIVED FROM THE ISSUER" : "");
                CommonContractEntity.CREGNO = BLLConverter.GetString(dataRows.dataRows1, "CREGNO");
                CommonContractEntity.CBANKACCTNO = BLLConverter.GetString(dataRows.dataRows1, "CBANKACCTNO");
                CommonContractEntity.CDPID = BLLConverter.GetString(dataRows.dataRows1, "VDPACCOUNT");
                CommonContractEntity.CFINITYFISDOMFLAG = BLLConverter.GetString(dataRows.dataRows1, "CFIDOM");
                CommonContractEntity.NSCRIPSTTAMOUNT = BLLConverter.GetDouble(dataRows.dataRows1, "NETT_VANAME");
                // Format "{0}/{1}/20{2}" glues the settlement number onto the literal "20". For
                // example, EXPIRYDATE "EQ", CSDEL_COMMODITY "N" and SETT_NO 23 give "EQ/N/2023".
                // Because SETT_NO is formatted as a double, 123 would give "20123", and a fraction
                // would appear as written.
                CommonContractEntity.SettlementDet = string.Format("{0}/{1}/20{2}", BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE").Trim(), BLLConverter.GetString(dataRows.dataRows1, "CSDEL_COMMODITY").Trim(), BLLConverter.GetDouble(dataRows.dataRows1, "SETT_NO"));
                // For client codes "9326", "9327" and "9996", the text is built only if
                // CHOLACONTRACTINSTR exists, and is "" otherwise. Its first part is that column
                // trimmed. Its second part is filled only when a column named
                // CHOLACHOLACONTRACTINSTR also exists. For example, CHOLACONTRACTINSTR "X" with
                // SETT_NO 23 and no second column gives "X//2023". All other clients get the same
                // text as SettlementDet.
                CommonContractEntity.SettlementLanrorexDet = ((BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "9326" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "9327" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "9996") ? ((dataRows.dataRows1.Table.Columns.Contains("CHOLACONTRACTINSTR") ? string.Format("{0}/{1}/20{2}", dataRows.dataRows1.Table.Columns.Contains("CHOLACONTRACTINSTR") ? BLLConverter.GetString(dataRows.dataRows1, "CHOLACONTRACTINSTR").Trim() : "", dataRows.dataRows1.Table.Columns.Contains("CHOLACHOLACONTRACTINSTR") ? BLLConverter.GetString(dataRows.dataRows1, "CHOLACONTRACTINSTR").Trim() : "", dataRows.dataRows1.Table.Columns.Contains("CHOLACONTRACTINSTR") ? BLLConverter.GetDouble(dataRows.dataRows1, "SETT_NO") : 0.0) : "")) : string.Format("{0}/{1}/20{2}", BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE").Trim(), BLLConverter.GetString(dataRows.dataRows1, "CSDEL_COMMODITY").Trim(), BLLConverter.GetDouble(dataRows.dataRows1, "SETT_NO")));
                // EXPIRYDATE is trimmed before comparing. "ST", "TT" and "PA" each take
                // VCMRORDERREFNO, or "" when that column is absent. Every other value takes CTMID,
                // so the two VCMRORDERREFNO branches give identical results.
                CommonContractEntity.CPARTICIPANT = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE").Trim() == "ST" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE").Trim() == "TT") ? (dataRows.dataRows1.Table.Columns.Contains("VCMRORDERREFNO") ? BLLConverter.GetString(dataRows.dataRows1, "VCMRORDERREFNO") : "") : ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE").Trim() == "PA") ? (dataRows.dataRows1.Table.Columns.Contains("VCMRORDERREFNO") ? BLLConverter.GetString(dataRows.dataRows1, "VCMRORDERREFNO") : "") : BLLConverter.GetString(dataRows.dataRows1, "CTMID")));
                CommonContractEntity.DeliveryMode = context.Contracts.NormalizeValue(BLLConverter.GetString(dataRows.dataRows1, "CPAYIN"));
                CommonContractEntity.ClientSebiRegNo = bllBase.String(BLLConverter.GetString(dataRows.dataRows1, "VSEBIREGNO"), true);
                CommonContractEntity.ContractNumber = BLLConverter.GetString(dataRows.dataRows1, "VCONTRACTNO");
                // Convert.ToInt32(string) parses VCONTRACTNO with the current culture. A null
                // value gives 0, non-numeric text throws FormatException, and numbers beyond Int32
                // throw OverflowException. IntContNo on the next statement holds the same text as
                // an Int64 through bllBase.Int64.
                CommonContractEntity.NContractNumber = Convert.ToInt32(dataRows.dataRows1.Field<string>("VCONTRACTNO"));

                CommonContractEntity.IntContNo = bllBase.Int64(BLLConverter.GetString(dataRows.dataRows1, "VCONTRACTNO"));
                CommonContractEntity.OperationType = BLLConverter.GetString(dataRows.dataRows1, "SBTYPE");
                CommonContractEntity.Exchange = BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE");
                // Segment is derived from the raw EXPIRYDATE. DefaultSegment is supplied as the
                // fallback value that FindFirstValue is given to use.
                CommonContractEntity.Segment = context.Contracts.FindFirstValue(BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE"), context.DefaultSegment);
                CommonContractEntity.BookType = BLLConverter.GetString(dataRows.dataRows1, "CSDEL_COMMODITY");
                CommonContractEntity.ProductCode = BLLConverter.GetInt16(dataRows.dataRows1, "PRODUCTCODE");
                // Scans context.Table for rows whose NPRODCODE, read as a byte, equals this row's
                // PRODUCTCODE, and returns the first CPRODDES. With no match, FirstOrDefault
                // yields null. NPRODCODE must be typed byte, because Field<byte> throws
                // InvalidCastException on another type or on DBNull. The byte is widened for the
                // comparison, so a code above 255 can never match.
                CommonContractEntity.ProductDesc = context.Table.AsEnumerable().Where((DataRow x) => x.Field<byte>("NPRODCODE") == BLLConverter.GetInt16(dataRows.dataRows1, "PRODUCTCODE")).Select(delegate (DataRow bt)
                {
                    DataRow bt2 = bt;
                    return BLLConverter.GetString(bt2, "CPRODDES");
                }).FirstOrDefault<string>();

                // Transaction types "T" and "P" print as blank. Any other code, including an empty
                // one, is shown as stored.
                CommonContractEntity.TranType = ((BLLConverter.GetString(dataRows.dataRows1, "CTRAN_TYPE") == "T") || (BLLConverter.GetString(dataRows.dataRows1, "CTRAN_TYPE") == "P")
                    ? string.Empty
                    : BLLConverter.GetString(dataRows.dataRows1, "CTRAN_TYPE"));
                // Each of the four GST percentages is read only if its column exists, and is 0.0
                // otherwise. The UGST rate comes from the column UTTGSTTAXRATE.
                CommonContractEntity.CGSTPERCENT = (dataRows.dataRows1.Table.Columns.Contains("CGSTTAXRATE") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "CGSTTAXRATE")) : 0.0);
                CommonContractEntity.SGSTPERCENT = (dataRows.dataRows1.Table.Columns.Contains("SGSTTAXRATE") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "SGSTTAXRATE")) : 0.0);
                CommonContractEntity.IGSTPERCENT = (dataRows.dataRows1.Table.Columns.Contains("IGSTTAXRATE") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "IGSTTAXRATE")) : 0.0);
                CommonContractEntity.UGSTPERCENT = (dataRows.dataRows1.Table.Columns.Contains("UTTGSTTAXRATE") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "UTTGSTTAXRATE")) : 0.0);
                CommonContractEntity.CGSTSTATEADDRESS = (dataRows.dataRows1.Table.Columns.Contains("CGSTSTATEADDRESS") ? bllBase.String(BLLConverter.GetString(dataRows.dataRows1, "CGSTSTATEADDRESS"), true) : "");
                // The three clearing fields are plain strings, each "" when its column is missing.
                // NCLEARVALLAN on the following line is numeric and follows the same half-to-even
                // rounding as SettlementNumber.
                CommonContractEntity.CCLEARCORP = (dataRows.dataRows1.Table.Columns.Contains("CCLEARINGCORPORATION") ? BLLConverter.GetString(dataRows.dataRows1, "CCLEARINGCORPORATION") : "");
                CommonContractEntity.CCLEAREXCHCODE = (dataRows.dataRows1.Table.Columns.Contains("NCLEAREXCHCODE") ? BLLConverter.GetString(dataRows.dataRows1, "NCLEAREXCHCODE") : "");
                CommonContractEntity.CCLEARBOOKTYPE = (dataRows.dataRows1.Table.Columns.Contains("CCLEARCORPBOOKTYPE") ? BLLConverter.GetString(dataRows.dataRows1, "CCLEARCORPBOOKTYPE") : "");
                CommonContractEntity.NCLEARVALLAN = (dataRows.dataRows1.Table.Columns.Contains("NCLEARVALLAN") ? Convert.ToInt32(BLLConverter.GetDouble(dataRows.dataRows1, "NCLEARVALLAN")) : 0);
                // The trade date and contract number go in as raw strings, and the order number is
                // normalised through bllBase.String first. ResolveLabel decides which of these
                // becomes the printed order text.
                CommonContractEntity.OrderNumber = context.Contracts.ResolveLabel(BLLConverter.GetString(dataRows.dataRows1, "DTRADEDATE"), BLLConverter.GetString(dataRows.dataRows1, "VCONTRACTNO"), bllBase.String(BLLConverter.GetString(dataRows.dataRows1, "NORDERNOPK"), true));
                // Order time, trade number and trade time are filled only when the current user's
                // firm number is "60003" and the normalised NORDERNOPK equals "N". In every other
                // case all three are empty.
                CommonContractEntity.OrderTime = ((context.Contracts.CurrUserObj.FirmNumber == "60003" && bllBase.String(BLLConverter.GetString(dataRows.dataRows1, "NORDERNOPK"), true) == "N") ? BLLConverter.GetString(dataRows.dataRows1, "CINSTIME") : "");
                // An untrimmed CBOID equal to "CP" is printed trimmed, which is still "CP". Any
                // other CBOID prints NRESNO instead.
                CommonContractEntity.TradeNUmber = ((context.Contracts.CurrUserObj.FirmNumber == "60003" && bllBase.String(BLLConverter.GetString(dataRows.dataRows1, "NORDERNOPK"), true) == "N") ? ((BLLConverter.GetString(dataRows.dataRows1, "CBOID") == "CP") ? BLLConverter.GetString(dataRows.dataRows1, "CBOID").Trim() : BLLConverter.GetString(dataRows.dataRows1, "NRESNO")) : "");
                CommonContractEntity.TradeTime = ((context.Contracts.CurrUserObj.FirmNumber == "60003" && bllBase.String(BLLConverter.GetString(dataRows.dataRows1, "NORDERNOPK"), true) == "N") ? BLLConverter.GetString(dataRows.dataRows1, "CTRADETIME") : "");
                CommonContractEntity.ScripCode = bllBase.String(BLLConverter.GetString(dataRows.dataRows1, "SCRIPCODE"), true);
                // For "FO" the scrip name gets "/" plus CPRODCODE, e.g. "ABC" and "CE" give
                // "ABC/CE". This comparison is on the untrimmed EXPIRYDATE, unlike the trimmed
                // checks above.
                CommonContractEntity.ScripName = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO") ? (BLLConverter.GetString(dataRows.dataRows1, "VSCRIPNAME") + "/" + BLLConverter.GetString(dataRows.dataRows1, "CPRODCODE")) : BLLConverter.GetString(dataRows.dataRows1, "VSCRIPNAME"));
                // The printed name uses VNEWSCRIPNAME, not VSCRIPNAME. For non-"FO" rows it goes
                // through AppendFirmSuffix, which also receives the exchange text.
                CommonContractEntity.cPrintscripname = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO") ? (BLLConverter.GetString(dataRows.dataRows1, "VNEWSCRIPNAME") + "/" + BLLConverter.GetString(dataRows.dataRows1, "CPRODCODE")) : context.Contracts.AppendFirmSuffix(BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE"), BLLConverter.GetString(dataRows.dataRows1, "VNEWSCRIPNAME")));
                CommonContractEntity.CBRANCHAUTHSIGN = context.Contracts.CombineCode(BLLConverter.GetString(dataRows.dataRows1, "VAUTHORIZEDSIGNATORY"), BLLConverter.GetString(dataRows.dataRows1, "DAUTHSIGN"), BLLConverter.GetString(dataRows.dataRows1, "DAUTHSIGNENCODEDDATE"));
                // The buy/sell flag is suppressed for "FO" and "FU" rows. The quantity, rate,
                // brokerage and lot fields below are the reverse: they are filled only for those
                // two values and are 0.0 otherwise.
                CommonContractEntity.BuySellFlag = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? "" : BLLConverter.GetString(dataRows.dataRows1, "CBUYSELLFLAG"));
                // These today-position values are guarded by columns of `table` but read from the
                // row. Each defaults to 0.0 when its column is missing from `table`. Every
                // property takes exactly the column written on its own line.
                CommonContractEntity.NTODAYBUYQUANTITY = (table.Columns.Contains("NBUYRQTY") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYRQTY")) : 0.0);
                CommonContractEntity.NTODAYBUYVALUE = (table.Columns.Contains("NBUYRTAVG") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYRTAVG")) : 0.0);
                CommonContractEntity.NTODAYBUYAVERAGE = (table.Columns.Contains("NBUYRTVAL") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYRTVAL")) : 0.0);
                CommonContractEntity.NTODAYSELLQUANTITY = (table.Columns.Contains("NSELLRQTY") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLRQTY")) : 0.0);
                CommonContractEntity.NTODAYSELLVALUE = (table.Columns.Contains("NSELLRTAVG") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLRTAVG")) : 0.0);
                CommonContractEntity.NTODAYSELLAVERAGE = (table.Columns.Contains("NSELLRTVAL") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLRTVAL")) : 0.0);
                CommonContractEntity.NTODAYNETQUANTITY = (table.Columns.Contains("NNETRQTY") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NNETRQTY")) : 0.0);
                CommonContractEntity.NTODAYNETVALUE = (table.Columns.Contains("NNETRTAVG") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NNETRTAVG")) : 0.0);
                CommonContractEntity.NTODAYNETAVERAGE = (table.Columns.Contains("NNETRTVAL") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NNETRTVAL")) : 0.0);
                CommonContractEntity.NBILLSCRIPSUM = (table.Columns.Contains("NBSCRIPSUM") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBSCRIPSUM")) : 0.0);
                CommonContractEntity.BuyQuantity = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYQTY"));
                CommonContractEntity.NBUYAVERAGE = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYAVG"));
                CommonContractEntity.NSELLAVERAGE = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLAVG"));
                CommonContractEntity.NNETAVERAGE = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NNETAVG"));
                CommonContractEntity.SellQuantity = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLQTY"));
                CommonContractEntity.NDELTOTAL = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NDELTOTAL"));
                // Returns 0.0 when NSQOFFTOTAL and NSQOFFTOTALMCX sum to zero, and NSQOFFTOTALMCX
                // otherwise. For example, 5 and 0 give 0 (the MCX value), and 3 and -3 give 0
                // through the sum test. The result therefore differs from the raw MCX value only
                // when the two cancel each other out.
                CommonContractEntity.NSQOFFTOTAL = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSQOFFTOTAL")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSQOFFTOTALMCX")) == 0.0) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSQOFFTOTALMCX")));
                // Both square-off labels switch on the sign of NSQOFFTOTALMCX. Zero or negative
                // prints a quantity caption, and positive prints a value caption.
                CommonContractEntity.SQOFFTOTALLABEL = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSQOFFTOTALMCX")) <= 0.0) ? "Total Off Quantity : " : "Total Off Value : ");
                CommonContractEntity.SQOFFTOTALLABELMCX = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSQOFFTOTALMCX")) <= 0.0) ? "Off Quantity : " : "Off Value :");
                // The delivery label uses the opposite mapping. NDELTOTAL at or below zero prints
                // "Delivery Value", and a positive total prints "Delivery Qty".
                CommonContractEntity.DELTOTALLABEL = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NDELTOTAL")) <= 0.0) ? "Delivery Value : " : "Delivery Qty : ");
                CommonContractEntity.NDELDOLLARQTY = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NDELDOLLARQTY"));
                CommonContractEntity.NSQOFFQTY = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSQOFFQTY"));
                CommonContractEntity.Quantity = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? BLLConverter.GetDouble(dataRows.dataRows1, "NQTY_EX") : 0.0);
                // NNETQUANTITY is taken from NDELTOTAL, so it always equals NDELTOTAL set a few
                // lines above.
                CommonContractEntity.NNETQUANTITY = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NDELTOTAL"));
                // NNETRTVAL is used only when the absolute buy and sell values differ, both are
                // non-zero, and CDERIVATIVE is none of "TBILL", "NBILL" or "FUT_EQ". For example,
                // buy 100 and sell 60 qualify, while buy 100 and sell -100 give 0.0 because their
                // absolute values match.
                CommonContractEntity.NNETVALUE = ((bllBase.DoubleAbs(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYRTVAL")) != bllBase.DoubleAbs(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLRTVAL")) && bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLRTVAL")) != 0.0 && bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYRTVAL")) != 0.0 && BLLConverter.GetString(dataRows.dataRows1, "CDERIVATIVE") != "TBILL" && BLLConverter.GetString(dataRows.dataRows1, "CDERIVATIVE") != "NBILL" && BLLConverter.GetString(dataRows.dataRows1, "CDERIVATIVE") != "FUT_EQ") ? BLLConverter.GetDouble(dataRows.dataRows1, "NNETRTVAL") : 0.0);
                // These values come from the totals row `dataTable`, not from the trade row.
                CommonContractEntity.sttjobvalue = bllBase.Double(dataTable.Field<decimal>("NETT_T5"));
                // When NETT_T6 is zero the value falls back to NETT_T7, and the caption on the
                // next line follows the same test. T6 = 0 and T7 = 12.5 give "12.5" with "Gross
                // Settlement Value", while T6 = 8 gives "8" with "Net Delivery Value".
                CommonContractEntity.sttdelvalue = Convert.ToString((bllBase.Double(dataTable.Field<decimal>("NETT_T6")) == 0.0) ? bllBase.Double(dataTable.Field<decimal>("NETT_T7")) : bllBase.Double(dataTable.Field<decimal>("NETT_T6")));
                CommonContractEntity.sttdeliver = ((bllBase.Double(dataTable.Field<decimal>("NETT_T6")) == 0.0) ? "Gross Settlement Value" : "Net Delivery Value");
                CommonContractEntity.SettleDate = BLLConverter.GetDateTime(dataRows.dataRows1, "SETTDATE");
                // CDERIVATIVE is read here as a number, while other lines compare it as text. Two
                // parts are concatenated. The first is "SQUARE OFF " unless the number is 1.0. The
                // second is "ASSEMBLED POSITION" when CSQOFFFLAG exists and equals 1.0. Values 0
                // and 1 give "SQUARE OFF ASSEMBLED POSITION", and 1 and 1 give "ASSEMBLED
                // POSITION".
                CommonContractEntity.LiquidationFlag = (((BLLConverter.GetDouble(dataRows.dataRows1, "CDERIVATIVE") == 1.0) ? "" : "SQUARE OFF ") + ((dataRows.dataRows1.Table.Columns.Contains("CSQOFFFLAG") && BLLConverter.GetDouble(dataRows.dataRows1, "CSQOFFFLAG") == 1.0) ? "ASSEMBLED POSITION" : ""));
                CommonContractEntity.GrossRate = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? BLLConverter.GetDouble(dataRows.dataRows1, "NBROK_RATE") : 0.0);
                // The inner test repeats the outer one with Field<string>, so EXPIRYDATE must
                // exist as a string column. The "0.####" format keeps at most four decimals and
                // drops trailing zeros, so 1.23456 gives "1.2346" and 2 gives "2".
                CommonContractEntity.CrossCurrencyRate = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? ((dataRows.dataRows1.Field<string>("EXPIRYDATE") == "FO" || dataRows.dataRows1.Field<string>("EXPIRYDATE") == "FU") ? BLLConverter.GetDecimal(dataRows.dataRows1, "NCROSCURRATE").ToString("0.####") : "") : "");
                // Brokerage and GrossRate above both read NBROK_RATE under the same condition, so
                // they always hold the same value.
                CommonContractEntity.Brokerage = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? BLLConverter.GetDouble(dataRows.dataRows1, "NBROK_RATE") : 0.0);
                CommonContractEntity.TRADEABLELOT = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? BLLConverter.GetDouble(dataRows.dataRows1, "TRADEABLELOT") : 0.0);
                CommonContractEntity.BROKERAGEAMOUNT = BLLConverter.GetDouble(dataRows.dataRows1, "BROKERAGE_AMT");
                // The GST-taxable total is computed by CalculateBalance from the whole row, not
                // from any single column.
                CommonContractEntity.NTOTGSTTAXABLE = context.Contracts.CalculateBalance(dataRows.dataRows1);
                CommonContractEntity.NetRate = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? BLLConverter.GetDouble(dataRows.dataRows1, "NRATE_PER") : 0.0);
                // The closing rate is used only when EXPIRYDATE is neither "FO" nor "FU" and
                // ExchangeCode2 is neither 50 nor 51. Otherwise it is the text of 0.0, which is
                // "0".
                CommonContractEntity.CLosingRate = Convert.ToString((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") != "FO" && BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") != "FU" && context.ExchangeCode2 != 50 && context.ExchangeCode2 != 51) ? BLLConverter.GetDouble(dataRows.dataRows1, "NETT_EX") : 0.0);
                CommonContractEntity.NetTotsl = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NET_OBLI"));
                // These three flags test exact client codes: "FII" sets INSTITUTE, "RFII" sets
                // WAREHOUSING, and "FTII" sets the property named FII.
                CommonContractEntity.INSTITUTE = ((BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII") ? true : false);
                CommonContractEntity.NRICLIENT = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 1) ? true : false);
                CommonContractEntity.WAREHOUSING = ((BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII") ? true : false);
                CommonContractEntity.FII = ((BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII") ? true : false);
                CommonContractEntity.NPRINTNETVALUE = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NET_OBLI"));
                // The institutional case requires all three: CDERIVATIVE "I", NRICLIENT 0, and
                // client code "FII", "RFII" or "FTII". Otherwise the result is |NET_OBLI|. In the
                // institutional case NET_OBLI is left out and the charges are summed instead, with
                // each optional tax column counting 0 when absent. For example, CGST 9, SGST 9 and
                // stamp 1 with the rest zero give 19.
                CommonContractEntity.NetTotslDueTo = ((!(BLLConverter.GetString(dataRows.dataRows1, "CDERIVATIVE") == "I") || !(BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0) || (!(BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII") && !(BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII") && !(BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII"))) ? Math.Abs(bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NET_OBLI"))) : ((dataRows.dataRows1.Table.Columns.Contains("NSERVICETAX") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSERVICETAX")) : 0.0) + (dataRows.dataRows1.Table.Columns.Contains("NECESS") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NECESS")) : 0.0) + (dataRows.dataRows1.Table.Columns.Contains("NKKECESS") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NKKECESS")) : 0.0) + (dataRows.dataRows1.Table.Columns.Contains("NCGST") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NCGST")) : 0.0) + (dataRows.dataRows1.Table.Columns.Contains("NSGST") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSGST")) : 0.0) + (dataRows.dataRows1.Table.Columns.Contains("NIGST") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NIGST")) : 0.0) + (dataRows.dataRows1.Table.Columns.Contains("NUGST") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NUGST")) : 0.0) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSTAMP_CHARGE")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NOTHER_CHARGE")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTURNOVER_TAX")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NDPCHARGAMT")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTRANSCHARGAMT"))));
                // This is set only when NET_OBLI is positive, the row is institutional (as above)
                // or NRICLIENT is non-zero, and EXPIRYDATE is not "FO" or "FU". The result is then
                // |NET_OBLI| plus the same charge sum, so NET_OBLI 1000 with charges 19 gives
                // 1019. Otherwise it is 0.0.
                CommonContractEntity.BuyNetTotsl = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NET_OBLI")) > 0.0 && ((BLLConverter.GetString(dataRows.dataRows1, "CDERIVATIVE") == "I" && BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) || BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") != 0.0) && BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") != "FO" && BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") != "FU") ? (Math.Abs(bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NET_OBLI"))) + ((!dataRows.dataRows1.Table.Columns.Contains("NSERVICETAX")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSERVICETAX"))) + ((!dataRows.dataRows1.Table.Columns.Contains("NECESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NECESS"))) + ((!dataRows.dataRows1.Table.Columns.Contains("NKKECESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NKKECESS"))) + ((!dataRows.dataRows1.Table.Columns.Contains("NCGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NCGST"))) + ((!dataRows.dataRows1.Table.Columns.Contains("NSGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSGST"))) + ((!dataRows.dataRows1.Table.Columns.Contains("NIGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NIGST"))) + ((!dataRows.dataRows1.Table.Columns.Contains("NUGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NUGST"))) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSTAMP_CHARGE")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NOTHER_CHARGE")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTURNOVER_TAX")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NDPCHARGAMT")) + bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTRANSCHARGAMT"))) : 0.0);
                // The sell side has the same conditions with NET_OBLI negative, but adds no
                // charges, so -1000 gives 1000. A zero NET_OBLI leaves both the buy and sell
                // totals at 0.0.
                CommonContractEntity.SellNetTotsl = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NET_OBLI")) < 0.0 && ((BLLConverter.GetString(dataRows.dataRows1, "CDERIVATIVE") == "I" && BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) || BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") != 0.0) && BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") != "FO" && BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") != "FU") ? Math.Abs(bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NET_OBLI"))) : 0.0);
                CommonContractEntity.INDEX = BLLConverter.GetInt32(dataRows.dataRows1, "NSLNO");
                // NBUYRT, NSELLRT and NNETRT are read with unguarded Field<decimal>, so these
                // columns must exist and be non-null. The guarded reads of the same columns near
                // the end therefore only add the `table` check.
                CommonContractEntity.NBUYVALUE_T = bllBase.Double(dataRows.dataRows1.Field<decimal>("NBUYRT"));
                CommonContractEntity.NSELLVALUE_T = bllBase.Double(dataRows.dataRows1.Field<decimal>("NSELLRT"));
                CommonContractEntity.NNETVALUE_T = bllBase.Double(dataRows.dataRows1.Field<decimal>("NNETRT"));
                // Buy and sell amounts go through two different helpers, each given the same row
                // twice, the normalised raw amount and false.
                CommonContractEntity.NBuyValue = context.Contracts.SelectAmountIfChanged(dataRows.dataRows1, dataRows.dataRows1, bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NBUYRT")), false);
                CommonContractEntity.NSellValue = context.Contracts.SelectAmountForRow(dataRows.dataRows1, dataRows.dataRows1, bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSELLRT")), false);
                // These institutional charges use a narrower test than NetTotslDueTo: NRICLIENT 0
                // and client code "FII", "RFII" or "FTII", with no CDERIVATIVE check. Clients
                // outside that set get 0.0. NINSTSTTAMOUNT takes NTRANSCHARGAMT.
                CommonContractEntity.NINSTSERVICETAX = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? (dataRows.dataRows1.Table.Columns.Contains("NSERVICETAX") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSERVICETAX")) : 0.0) : 0.0);
                CommonContractEntity.NINSTCESS = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? (dataRows.dataRows1.Table.Columns.Contains("NECESS") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NECESS")) : 0.0) : 0.0);
                CommonContractEntity.NINSTKKCESS = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? (dataRows.dataRows1.Table.Columns.Contains("NKKECESS") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NKKECESS")) : 0.0) : 0.0);
                // For the four GST amounts the column check comes first, so a missing column
                // yields 0.0 whatever the client type.
                CommonContractEntity.NINSTCGST = ((!dataRows.dataRows1.Table.Columns.Contains("NCGST")) ? 0.0 : ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NCGST")) : 0.0));
                CommonContractEntity.NINSTSGST = ((!dataRows.dataRows1.Table.Columns.Contains("NSGST")) ? 0.0 : ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSGST")) : 0.0));
                CommonContractEntity.NINSTIGST = ((!dataRows.dataRows1.Table.Columns.Contains("NIGST")) ? 0.0 : ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NIGST")) : 0.0));
                CommonContractEntity.NINSTUGST = ((!dataRows.dataRows1.Table.Columns.Contains("NUGST")) ? 0.0 : ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NUGST")) : 0.0));
                CommonContractEntity.NINSTSTAMPCHARGE = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSTAMP_CHARGE")) : 0.0);
                CommonContractEntity.NINSTSTTAMOUNT = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTRANSCHARGAMT")) : 0.0);
                CommonContractEntity.NINSTTURNOVERTAX = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTURNOVER_TAX")) : 0.0);
                CommonContractEntity.NINSTOTHERCHARGE = ((BLLConverter.GetInt16(dataRows.dataRows1, "NRICLIENT") == 0.0 && (BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "RFII" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "FTII")) ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NOTHER_CHARGE")) : 0.0);
                // The INCLUDE values ignore client type and depend only on whether each column
                // exists.
                CommonContractEntity.NINCLUDESERVICETAX = (dataRows.dataRows1.Table.Columns.Contains("NSERVICETAX") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSERVICETAX")) : 0.0);
                CommonContractEntity.NINCLUDEKKCESS = (dataRows.dataRows1.Table.Columns.Contains("NKKECESS") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NKKECESS")) : 0.0);
                CommonContractEntity.NINCLUDECESS = (dataRows.dataRows1.Table.Columns.Contains("NECESS") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NECESS")) : 0.0);
                CommonContractEntity.NINCLUDEUGST = (dataRows.dataRows1.Table.Columns.Contains("NUGST") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NUGST")) : 0.0);
                // These header fields copy text straight from the named columns with no guard or
                // formatting.
                CommonContractEntity.CINSTSERVICETAXHEADER = BLLConverter.GetString(dataRows.dataRows1, "NIT_SERVICETAX");
                CommonContractEntity.CINSTDELTAXHEADER = BLLConverter.GetString(dataRows.dataRows1, "NDP_CHARGAMT");
                CommonContractEntity.CINSTOTHERHEADER = BLLConverter.GetString(dataRows.dataRows1, "OT_CHARGE");
                CommonContractEntity.CINSTSTAMPHEADER = BLLConverter.GetString(dataRows.dataRows1, "STAMP_DUTY");
                CommonContractEntity.CROUNDOFFNETAMOUNT = BLLConverter.GetString(dataRows.dataRows1, "NETAMT_DES");
                CommonContractEntity.NEXCHANGESCRIP = bllBase.Int32(BLLConverter.GetDouble(dataRows.dataRows1, "EXSETORDER"));
                // With an NSERVICETAX column, BuildAmountSummary formats the service-tax, cess and
                // charge amounts. Otherwise, if NIGST exists, BuildAdjustmentText gets GST amounts
                // and the per-charge percentage columns, read without further guards. With neither
                // column the text is empty. Both helpers also receive ContractMode.
                CommonContractEntity.InclCharges = ((!dataRows.dataRows1.Table.Columns.Contains("NSERVICETAX")) ? (dataRows.dataRows1.Table.Columns.Contains("NIGST") ? context.Contracts.BuildAdjustmentText(bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NIGST")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NUGST")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NIGSTPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NUGSTPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSTAMP_CHARGEPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTRANSCHARGAMTPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTURNOVER_TAXPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NOTHER_CHARGEPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NCGSTPER")), context.ContractMode) : "") : context.Contracts.BuildAmountSummary(bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSERVICETAX")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NECESSPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NECESS")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NKKECESSPER")), context.ContractMode, bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSERVICETAXPER")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NOTHER_CHARGE")), bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NTRANSCHARGAMT"))));
                // The decimals are added before conversion, so the sum is exact in decimal
                // arithmetic. For example, 1.10 + 2.20 is exactly 3.30 before bllBase.Double sees
                // it. A decimal overflow would throw OverflowException.
                CommonContractEntity.FUTSTT = bllBase.Double(dataTable.Field<decimal>("NETT_T8") + dataTable.Field<decimal>("NETT_T10"));
                // STT adds NETT_T5, T6, T7, T8, T10, T12 and T13. T9 and T11 are left out of this
                // sum and exposed on their own in the next two properties.
                CommonContractEntity.STT = bllBase.Double(dataTable.Field<decimal>("NETT_T5") + dataTable.Field<decimal>("NETT_T6") + dataTable.Field<decimal>("NETT_T7") + dataTable.Field<decimal>("NETT_T8") + dataTable.Field<decimal>("NETT_T10") + dataTable.Field<decimal>("NETT_T12") + dataTable.Field<decimal>("NETT_T13"));
                CommonContractEntity.NSTTPDELVALUE = bllBase.Double(dataTable.Field<decimal>("NETT_T9"));
                CommonContractEntity.NSTTSDELVALUE = bllBase.Double(dataTable.Field<decimal>("NETT_T11"));
                CommonContractEntity.NSTTJOBVALUE = bllBase.Double(dataTable.Field<decimal>("NETT_T12"));
                // BUYSTT and JOBSTT both read NETT_T7, so they are always equal. SELLSTT reads
                // NETT_T5, the same column as sttjobvalue.
                CommonContractEntity.BUYSTT = bllBase.Double(dataTable.Field<decimal>("NETT_T7"));
                CommonContractEntity.SELLSTT = bllBase.Double(dataTable.Field<decimal>("NETT_T5"));
                CommonContractEntity.JOBSTT = bllBase.Double(dataTable.Field<decimal>("NETT_T7"));
                CommonContractEntity.NWAP = bllBase.Double(dataTable.Field<decimal>("NETT_T16"));
                CommonContractEntity.NSCRIPMARKER = bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSCRIPMARKER"));
                CommonContractEntity.MARGINSQOFF = ((BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FO" || BLLConverter.GetString(dataRows.dataRows1, "EXPIRYDATE") == "FU") ? bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NSQOFFTOTAL")) : 0.0);
                CommonContractEntity.PRINTOPTIONTYPE = BLLConverter.GetString(dataRows.dataRows1, "OPTIONTYPE");
                CommonContractEntity.CISINCODE = BLLConverter.GetString(dataRows.dataRows1, "CISINCODE");
                // The SIPT caption appears only when NIPTRADE is exactly 1.0 after normalisation.
                CommonContractEntity.NSIPTRADE = ((bllBase.Double(BLLConverter.GetDouble(dataRows.dataRows1, "NIPTRADE")) == 1.0) ? "A SCRIPT INFORMAL PARTICIPANT TRADE (SIPT)" : "");
                // These four values also come from `dataTable`. NSTTPONFUT and NSTTPONOPT reuse
                // NETT_T5 and NETT_T6, which feed STT above as well.
                CommonContractEntity.NFUTSTTAMOUNT = bllBase.Double(dataTable.Field<decimal>("NETT_T28"));
                CommonContractEntity.NOPTSTTAMOUNT = bllBase.Double(dataTable.Field<decimal>("NETT_T40"));
                CommonContractEntity.NSTTPONFUT = bllBase.Double(dataTable.Field<decimal>("NETT_T5"));
                CommonContractEntity.NSTTPONOPT = bllBase.Double(dataTable.Field<decimal>("NETT_T6"));
                // The client-code set here is the same one that switches SettlementLanrorexDet to
                // its alternate format.
                CommonContractEntity.LATHOPRINTCONTRACT = ((BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "9326" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "9327" || BLLConverter.GetString(dataRows.dataRows1, "VCLIENTCODE") == "9996") ? true : false);
                // This guard checks the row's own table, while the guarded decimals that follow
                // check `table`. Each then reads a non-null decimal from the row and yields 0.0
                // when the column is missing.
                CommonContractEntity.NNETVALUE22 = (dataRows.dataRows1.Table.Columns.Contains("NNETRT") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NNETRT")) : 0.0);
                CommonContractEntity.NBUYMKTVALUE = (table.Columns.Contains("NBUYRT") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBUYRT")) : 0.0);
                CommonContractEntity.NBROKBUYSUMPSHARE = (table.Columns.Contains("NBUYRT") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBUYRT")) : 0.0);
                CommonContractEntity.NSELLMKTVALUE = (table.Columns.Contains("NSELLRT") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NSELLRT")) : 0.0);
                CommonContractEntity.NBROKBUYSUMSSHARE = (table.Columns.Contains("NBROKSELLSUMSSHARE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBROKSELLSUMSSHARE")) : 0.0);
                CommonContractEntity.NEQBUYVALUE = (table.Columns.Contains("NBUYRT") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBUYRT")) : 0.0);
                CommonContractEntity.NEQNSELLVALUE = (table.Columns.Contains("NSELLRT") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NSELLRT")) : 0.0);
                CommonContractEntity.NEQNETVALUE = (table.Columns.Contains("NNETRT") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NNETRT")) : 0.0);
                CommonContractEntity.NBROKSELLSUMPSHARE = (table.Columns.Contains("NBROKSELLSUMPSHARE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBROKSELLSUMPSHARE")) : 0.0);
                CommonContractEntity.NTODAYFOSELLAVG = (table.Columns.Contains("NTODAYFOSELLAVG") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NTODAYFOSELLAVG")) : 0.0);
                CommonContractEntity.NTODAYMKTBFBUYQTY = (table.Columns.Contains("NBFBUYQTY") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBFBUYQTY")) : 0.0);
                CommonContractEntity.NTODAYMKTBFSELLQTY = (table.Columns.Contains("NBFSELLQTY") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBFSELLQTY")) : 0.0);
                CommonContractEntity.NMKTBFAVERAGE = (table.Columns.Contains("NBFAVERAGE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBFAVERAGE")) : 0.0);
                CommonContractEntity.NTODAYMKTBFBUYVALUE = (table.Columns.Contains("NBFBUYVALUE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBFBUYVALUE")) : 0.0);
                CommonContractEntity.NTODAYMKTBFSELLVALUE = (table.Columns.Contains("NBFSELLVALUE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBFSELLVALUE")) : 0.0);
                CommonContractEntity.NTODAYFOBUYAVG = (table.Columns.Contains("NTODAYFOBUYAVG") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NTODAYFOBUYAVG")) : 0.0);
                // CCLEARCORPBOOKTYPECODE is read without a guard, unlike the CCLEARCORPBOOKTYPE
                // value set earlier.
                CommonContractEntity.CCLEARBOOKTYPECODE = BLLConverter.GetString(dataRows.dataRows1, "CCLEARCORPBOOKTYPECODE");
                CommonContractEntity.NBUYMKTAVERAGE = (table.Columns.Contains("NBUYMKTAVERAGE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NBUYMKTAVERAGE")) : 0.0);
                CommonContractEntity.NSELLMKTAVERAGE = (table.Columns.Contains("NSELLMKTAVERAGE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NSELLMKTAVERAGE")) : 0.0);
                CommonContractEntity.NSTRIKEPRICE = (table.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NSTRIKEPRICE")) : 0.0);
                CommonContractEntity.NCFTOTAL = (table.Columns.Contains("NCFTOTAL") ? bllBase.Double(dataRows.dataRows1.Field<decimal>("NCFTOTAL")) : 0.0);
                // The entity goes back to the caller fully populated. Nothing here caches it or
                // stores it in `context`.
                return CommonContractEntity;
            }
        }

    }
}
