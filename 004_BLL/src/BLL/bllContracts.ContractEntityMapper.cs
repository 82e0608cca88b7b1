/*
 * Builds one report entity from one contract DataRow, filling a few hundred display, flag and
 * amount fields in a single pass. Most values are read through BLLConverter getters and passed
 * through bllBase.Double or bllBase.String, and optional columns are guarded by a Contains check
 * that falls back to 0, an empty string or Request.FromDate. Text building, masking, rounding and
 * number-to-words work goes to helpers on Request.Owner. Lookups in Request.PrimaryTable use a
 * ConvertedKeyMatcher bound to the current row, with projection delegates that are created on
 * first use and kept in SelectorCache. The code shown reads Request and ContractTable and returns
 * a new entity for each call.
 */
using System;
using System.Data;
using System.Linq;
using AldeRia.bll;
using Model;
using Strings = Reports.StringTable;

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        private sealed partial class ContractFilterContext
        {
            /// <summary>
            /// Maps a single row to a new CpmmonContractEntity and returns it; nothing is returned
            /// early, so every assignment below runs for every row. Columns read without a Contains
            /// guard are preconditions: a missing column makes row.Field throw ArgumentException.
            /// Field&lt;T&gt; on a non-nullable value type such as decimal or short throws
            /// InvalidCastException on DBNull or on a value of another stored type. Guards check
            /// either row.Table or ContractTable, and these agree only when the row belongs to
            /// ContractTable.
            /// </summary>
            internal Model.MainReport.CpmmonContractEntity ToContractEntity2(DataRow row)
            {
                // The matcher holds the current row so its instance methods can serve as Where
                // predicates over Request.PrimaryTable. targetRow must be set before the queries
                // for SettlementLanrorexDet and ProductDesc run. Those queries are executed by
                // FirstOrDefault inside this method, so the matcher is not used after the method
                // returns.
                ConvertedKeyMatcher matcher = new ConvertedKeyMatcher();
                matcher.targetRow = row;
                Model.MainReport.CpmmonContractEntity commonContractEntity = new Model.MainReport.CpmmonContractEntity();
                // Print and sort orders are optional and fall back to 0 when the row's table lacks
                // the column, which gives such rows the same sort key.
                commonContractEntity.NPRINTSORTORDER = row.Table.Columns.Contains("D_PRINTORDERNO") ? bllBase.Double(BLLConverter.GetDouble(row, "D_PRINTORDERNO")) : 0d;
                commonContractEntity.NSORTORDER = row.Table.Columns.Contains("N_SORTORDER") ? bllBase.Double(BLLConverter.GetDouble(row, "N_SORTORDER")) : 0d;
                commonContractEntity.CTRAN_TYPE = BLLConverter.GetString(row, "C_TRAN_TYPE");
                // The trading code is the account code unless the branch code is non-blank and the
                // contract code equals one of the two string-table values. For example, branch
                // "B01" with a matching contract code gives "". A blank or whitespace branch
                // always keeps the account code, whatever the contract code.
                commonContractEntity.TradingCode = (string.IsNullOrWhiteSpace(BLLConverter.GetString(row, "C_BRANCHCODE")) || (Request.ContractCode != Strings.Get(191481) && Request.ContractCode != Strings.Get(210876))) ? BLLConverter.GetString(row, "C_ACCOUNTCODE") : "";
                // Only an exact participation value of 1 builds the client label. Branch "B01" and
                // account "A9" become "B01 (A9) -". Any other value, including 0 or 2, gives an
                // empty string.
                commonContractEntity.ClientName = BLLConverter.GetDouble(row, "N_PARTICIP") == 1d ? string.Format("{0} ({1}) -", BLLConverter.GetString(row, "C_BRANCHCODE"), BLLConverter.GetString(row, "C_ACCOUNTCODE")) : "";
                commonContractEntity.UccCode = BLLConverter.GetString(row, "C_UCCCODE");
                commonContractEntity.BranchCode = BLLConverter.GetString(row, "C_BRANCHCODE");
                commonContractEntity.Family = BLLConverter.GetString(row, "C_FAMILY");
                // The whole row and the contract code go to the owner's helper, which decides
                // which address columns to use.
                commonContractEntity.BranchAdress = Request.Owner.BuildCustomerAddress(row, Request.ContractCode);
                commonContractEntity.NDPSCRIP = BLLConverter.GetDouble(row, "N_DPBILLSCRIP");
                commonContractEntity.CGSTNO = BLLConverter.GetString(row, "C_CGST_NO");
                // The identification text is the GSTIN column prefixed with "(", so "27AB" becomes
                // "(27AB". A table without the column gives "".
                commonContractEntity.CGSTIDENTIFICATIONNO = row.Table.Columns.Contains("C_CGST_NO") ? "(" + BLLConverter.GetString(row, "C_CGST_NO") : "";
                commonContractEntity.CGSTSTATE = BLLConverter.GetString(row, "C_CGST_STATECODE");
                commonContractEntity.NGSTSTATECODE = BLLConverter.GetDouble(row, "N_CGST_STATECODE");
                // The place-of-supply text joins "(", the state code, "-" and the numeric state
                // code. The text code is read through Field<string> with no guard, so that column
                // must exist. The numeric part is left empty when its column is absent.
                commonContractEntity.CPLACEOFSUPPLY = "(" + bllBase.String(row.Field<string>("C_CGST_STATECODE"), true) + "-" + (row.Table.Columns.Contains("N_CGST_STATECODE") ? bllBase.String(BLLConverter.GetDouble(row, "N_CGST_STATECODE"), true) : "");
                commonContractEntity.CGSTNUMBER = BLLConverter.GetString(row, "C_CGSTNO");
                commonContractEntity.CGSTINTRADINGMEMBER = row.Table.Columns.Contains("C_CGSTNO") ? ("(" + bllBase.String(row.Field<string>("C_CGSTNO"), true)) : "";
                // The invoice number is rebuilt by the owner from the raw invoice code, the
                // trading member GSTIN and the settlement date in yyMMdd form, a six-digit string
                // of two-digit year, month and day. Absent C_RRVNO gives "" and skips the date
                // read.
                commonContractEntity.CINVOICENUMBER = row.Table.Columns.Contains("C_RRVNO") ? Request.Owner.ReformatCodeForFirm(bllBase.String(row.Field<string>("C_RRVNO"), true), bllBase.String(row.Field<string>("C_CGSTNO"), true), BLLConverter.GetDateTime(row, Strings.Get(317026)).ToString("yyMMdd")) : "";
                // Three address lines, the city and the pin code are passed in that order, and the
                // owner joins them with newlines.
                commonContractEntity.ClientAddress = Request.Owner.JoinWithNewlines(BLLConverter.GetString(row, "C_ADDRESS1"), BLLConverter.GetString(row, "C_ADDRESS2"), BLLConverter.GetString(row, "C_ADDRESS3"), BLLConverter.GetString(row, "C_CITYNAME"), BLLConverter.GetString(row, "C_PINCODE"));
                // Convert.ToInt32 on a double rounds to the nearest integer, with halves going to
                // the even neighbour (2.5 gives 2, 3.5 gives 4). It throws OverflowException
                // outside the Int32 range.
                commonContractEntity.SettlementNumber = Convert.ToInt32(BLLConverter.GetDouble(row, "NSETTNO"));
                // Only the masked phone is kept. The PAN below is stored both raw in
                // ClientPANUnMask and masked in ClientPAN, so templates can choose between them.
                commonContractEntity.ClientTelephone = Request.Owner.MaskAllButLastFour(BLLConverter.GetString(row, "C_PHONE"));
                commonContractEntity.ClientPANUnMask = BLLConverter.GetString(row, "C_PANNO");
                commonContractEntity.ClientPAN = Request.Owner.MaskMiddleDigits(BLLConverter.GetString(row, "C_PANNO"));
                // The guard checks ContractTable rather than the row's own table. When the column
                // is absent there, the request's FromDate is used as the settlement date for every
                // row.
                commonContractEntity.SettlementDate = ContractTable.Columns.Contains(Strings.Get(317026)) ? BLLConverter.GetDateTime(row, Strings.Get(317026)) : Request.FromDate;
                // The nullable read lets an absent date stay null instead of being forced to a
                // default value.
                commonContractEntity.DIRNDATE = BLLConverter.GetNullableDateTime(row, "T96434133cf11b2e7b78933f8ecba530b");
                commonContractEntity.CIRNNUMBER = BLLConverter.GetString(row, "C_INVNO");
                commonContractEntity.CQRCODE = BLLConverter.GetString(row, "NQRCODEURL");
                // The stamp duty value comes from the same string-table column that NetRate reads
                // below. NetRate is zeroed for the two excluded transaction types, while this
                // value is not.
                commonContractEntity.NMASTERSTAMPDUTY = bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(1106373)));
                // The scrip value defaults to 0 when the column is absent. The description on the
                // next line adds " Rights Scrip", with a leading space, only when the same value
                // is exactly 1.
                commonContractEntity.NRIGHTSSCRIP = row.Table.Columns.Contains("T73f0a9ddded1aabc1feee2515c15ce47") ? bllBase.Double(BLLConverter.GetDouble(row, "T73f0a9ddded1aabc1feee2515c15ce47")) : 0d;
                commonContractEntity.CRIGHTSSCRIPDESC = bllBase.Double(BLLConverter.GetDouble(row, "T73f0a9ddded1aabc1feee2515c15ce47")) == 1d ? " Rights Scrip" : "";
                commonContractEntity.CREGNO = BLLConverter.GetString(row, "C_REGNO");
                commonContractEntity.CBANKACCTNO = BLLConverter.GetString(row, "C_BANKACCTNO");
                commonContractEntity.CDPID = BLLConverter.GetString(row, "C_DPID");
                commonContractEntity.CFINITYFISDOMFLAG = BLLConverter.GetString(row, "Td008c09fe04928eef24aa6309384d68f");
                commonContractEntity.NSCRIPSTTAMOUNT = BLLConverter.GetDouble(row, "T039e66a3652039cfb05000f5b7527d10");
                // UCC code and remisier code are trimmed before formatting, and the settlement
                // number uses default double formatting. For example, " X1", "B " and 123 give
                // "X1-B -SETTELEMNT NO 123".
                commonContractEntity.SettlementDet = string.Format("{0}-{1} -SETTELEMNT NO {2}", BLLConverter.GetString(row, "C_UCCCODE").Trim(), BLLConverter.GetString(row, "C_REMISIERCODE").Trim(), BLLConverter.GetDouble(row, "NSETTNO"));
                // Report type 53 in request mode 0 fills the format from the row's UCC, remisier
                // and settlement columns and looks up text with MatchesConvertedKey and
                // GetRowText4. Every other case uses three string-table columns, each guarded with
                // "" or 0, and looks up with MatchesConvertedKeyAlt and GetRowText5.
                // FirstOrDefault returns null when nothing matches, and string.Format renders that
                // null as empty text. Each selector delegate is created once and then reused from
                // SelectorCache.
                commonContractEntity.SettlementLanrorexDet = (Request.ReportType == 53 && Request.RequestMode == 0) ? string.Format(Strings.Get(1184221), BLLConverter.GetString(row, "C_UCCCODE").Trim(), BLLConverter.GetString(row, "C_REMISIERCODE").Trim(), BLLConverter.GetDouble(row, "NSETTNO"), Request.PrimaryTable.AsEnumerable().Where(new Func<DataRow, bool>(matcher.MatchesConvertedKey)).Select(SelectorCache.RowTextSelector4 ?? (SelectorCache.RowTextSelector4 = new Func<DataRow, string>(SelectorCache.Instance.GetRowText4))).FirstOrDefault()) : string.Format(Strings.Get(1184221), row.Table.Columns.Contains(Strings.Get(1184252)) ? BLLConverter.GetString(row, Strings.Get(1184252)).Trim() : "", row.Table.Columns.Contains(Strings.Get(1184273)) ? BLLConverter.GetString(row, Strings.Get(1184273)).Trim() : "", row.Table.Columns.Contains(Strings.Get(1033335)) ? BLLConverter.GetDouble(row, Strings.Get(1033335)) : 0d, Request.PrimaryTable.AsEnumerable().Where(new Func<DataRow, bool>(matcher.MatchesConvertedKeyAlt)).Select(SelectorCache.RowTextSelector5 ?? (SelectorCache.RowTextSelector5 = new Func<DataRow, string>(SelectorCache.Instance.GetRowText5))).FirstOrDefault());
                // The trimmed UCC code is compared with three string-table values in turn, and
                // each match reads its own column. The third match also requires that column to
                // exist. Anything else, including a third match without the column, falls through
                // to the default column.
                commonContractEntity.CPARTICIPANT = BLLConverter.GetString(row, "C_UCCCODE").Trim() == Strings.Get(344442) ? BLLConverter.GetString(row, Strings.Get(480991)) : (BLLConverter.GetString(row, "C_UCCCODE").Trim() == Strings.Get(534108) ? BLLConverter.GetString(row, Strings.Get(1184302)) : ((BLLConverter.GetString(row, "C_UCCCODE").Trim() == Strings.Get(384394) && row.Table.Columns.Contains(Strings.Get(1146295))) ? BLLConverter.GetString(row, Strings.Get(1146295)) : BLLConverter.GetString(row, Strings.Get(481016))));
                // The commodity value is normalized by the owner before it is stored as the
                // delivery mode.
                commonContractEntity.DeliveryMode = Request.Owner.NormalizeValue(BLLConverter.GetString(row, "C_COMMODITY"));
                commonContractEntity.ClientSebiRegNo = bllBase.String(BLLConverter.GetString(row, "C_CLIENOSEBIREGNO"), true);
                // The contract number column is read three ways: as text, as Int32 through
                // BLLConverter, and as Int64 parsed from the text by bllBase. The numeric forms
                // support sorting and grouping.
                commonContractEntity.ContractNumber = BLLConverter.GetString(row, "T4e566b801475c3a9f5280ffcc11ab80c");
                commonContractEntity.NContractNumber = BLLConverter.GetInt32(row, "T4e566b801475c3a9f5280ffcc11ab80c");
                commonContractEntity.IntContNo = bllBase.Int64(BLLConverter.GetString(row, "T4e566b801475c3a9f5280ffcc11ab80c"));
                commonContractEntity.OperationType = BLLConverter.GetString(row, "C_BROKCODE");
                commonContractEntity.Exchange = BLLConverter.GetString(row, "C_UCCCODE");
                // The segment is the owner's first match for the UCC code in
                // Request.SecondaryTable, not a column of this row.
                commonContractEntity.Segment = Request.Owner.FindFirstValue(BLLConverter.GetString(row, "C_UCCCODE"), Request.SecondaryTable);
                commonContractEntity.BookType = BLLConverter.GetString(row, "C_REMISIERCODE");
                commonContractEntity.ProductCode = BLLConverter.GetInt16(row, "N_PRODUCTCODE");
                // The product description is the first PrimaryTable row matched by
                // MatchesConvertedKeyThird and projected by GetRowText6. It stays null when no row
                // matches.
                commonContractEntity.ProductDesc = Request.PrimaryTable.AsEnumerable().Where(new Func<DataRow, bool>(matcher.MatchesConvertedKeyThird)).Select(SelectorCache.RowTextSelector6 ?? (SelectorCache.RowTextSelector6 = new Func<DataRow, string>(SelectorCache.Instance.GetRowText6))).FirstOrDefault();
                // The transaction type is kept only when it is "RIV" or equals the string-table
                // value. Every other type becomes an empty string, so templates see only these
                // two.
                commonContractEntity.TranType = (BLLConverter.GetString(row, "C_TRAN_TYPE") == Strings.Get(372739) || BLLConverter.GetString(row, "C_TRAN_TYPE") == "RIV") ? BLLConverter.GetString(row, "C_TRAN_TYPE") : string.Empty;
                // The four GST percentages are each optional and default to 0 when the column is
                // absent, so a table with none of them shows zero rates.
                commonContractEntity.CGSTPERCENT = row.Table.Columns.Contains("T5ee4bd7c077a04d7f5d5f1625df773ca") ? bllBase.Double(BLLConverter.GetDouble(row, "T5ee4bd7c077a04d7f5d5f1625df773ca")) : 0d;
                commonContractEntity.SGSTPERCENT = row.Table.Columns.Contains("T88e84f11ed849da2831eca20ae66fade") ? bllBase.Double(BLLConverter.GetDouble(row, "T88e84f11ed849da2831eca20ae66fade")) : 0d;
                commonContractEntity.IGSTPERCENT = row.Table.Columns.Contains("T743c1962ad7456ef60c59baccc2d29a8") ? bllBase.Double(BLLConverter.GetDouble(row, "T743c1962ad7456ef60c59baccc2d29a8")) : 0d;
                commonContractEntity.UGSTPERCENT = row.Table.Columns.Contains("T7baa2e9af7b898866dbd4475ade7084d") ? bllBase.Double(BLLConverter.GetDouble(row, "T7baa2e9af7b898866dbd4475ade7084d")) : 0d;
                commonContractEntity.CGSTSTATEADDRESS = row.Table.Columns.Contains("C_CGST_STATECODE") ? bllBase.String(BLLConverter.GetString(row, "C_CGST_STATECODE"), true) : "";
                // The GSTIN address text reads the state code through Field<string> after the
                // guard, so a DBNull value gives a null argument to bllBase.String.
                commonContractEntity.CGSTINADDRESS = row.Table.Columns.Contains("C_CGST_STATECODE") ? ("(GSTIN : " + bllBase.String(row.Field<string>("C_CGST_STATECODE"), true)) : "";
                commonContractEntity.CCLEARCORP = row.Table.Columns.Contains(Strings.Get(1184252)) ? BLLConverter.GetString(row, Strings.Get(1184252)) : "";
                commonContractEntity.CCLEAREXCHCODE = row.Table.Columns.Contains("C_BANKCODE") ? BLLConverter.GetString(row, "C_BANKCODE") : "";
                commonContractEntity.CCLEARBOOKTYPE = row.Table.Columns.Contains(Strings.Get(1184273)) ? BLLConverter.GetString(row, Strings.Get(1184273)) : "";
                // The clearing settlement number is rounded from double to Int32 with
                // Convert.ToInt32, which sends halves to the even neighbour. An absent column
                // gives 0.
                commonContractEntity.NCLEARVALLAN = row.Table.Columns.Contains(Strings.Get(1033335)) ? Convert.ToInt32(BLLConverter.GetDouble(row, Strings.Get(1033335))) : 0;
                // The owner builds the order label from the transaction type, the order number and
                // the normalized trade number.
                commonContractEntity.OrderNumber = Request.Owner.ResolveLabel(BLLConverter.GetString(row, "C_TRAN_TYPE"), BLLConverter.GetString(row, "C_ORDERNO"), bllBase.String(BLLConverter.GetString(row, "C_TRADENO"), true));
                // Order time, trade number and trade time are all blanked together when the firm
                // number equals the string-table value and the normalized trade number equals the
                // value compared on this line. The trade number test on the next line reads
                // through Field<string> rather than BLLConverter.
                commonContractEntity.OrderTime = (Request.Owner.CurrUserObj.FirmNumber == Strings.Get(65221) && bllBase.String(BLLConverter.GetString(row, "C_TRADENO"), true) == Strings.Get(14870)) ? "" : BLLConverter.GetString(row, "C_ORDERTIME");
                // In the non-blank branch, the contract number column is trimmed directly, so a
                // DBNull value there throws NullReferenceException before normalization.
                commonContractEntity.TradeNUmber = (Request.Owner.CurrUserObj.FirmNumber == Strings.Get(65221) && bllBase.String(row.Field<string>("C_TRADENO"), true) == Strings.Get(14870)) ? "" : Request.Owner.NormalizeContractNumber(row.Field<string>("Tb7923c047a84dfa19056d3b42e8d108f").Trim());
                commonContractEntity.TradeTime = (Request.Owner.CurrUserObj.FirmNumber == Strings.Get(65221) && bllBase.String(BLLConverter.GetString(row, "C_TRADENO"), true) == Strings.Get(14870)) ? "" : BLLConverter.GetString(row, "Te8f9e491680f55453121d7a3a43a20f4");
                commonContractEntity.ScripCode = bllBase.String(BLLConverter.GetString(row, "C_SCRIPCODE"), true);
                // Transaction types equal to the string-table value get " - RSB" appended to the
                // scrip name. The print name on the next line gets the same suffix in that case
                // and otherwise goes through AppendFirmSuffix with the transaction type.
                commonContractEntity.ScripName = ((BLLConverter.GetString(row, "C_TRAN_TYPE") == Strings.Get(14870)) ? (BLLConverter.GetString(row, "C_SCRIPNAME") + " - RSB") : BLLConverter.GetString(row, "C_SCRIPNAME"));
                commonContractEntity.cPrintscripname = ((BLLConverter.GetString(row, "C_TRAN_TYPE") == Strings.Get(14870)) ? (BLLConverter.GetString(row, "Tcb9aa35b6e6451bd783415b3609038ff") + " - RSB") : Request.Owner.AppendFirmSuffix(BLLConverter.GetString(row, "C_TRAN_TYPE"), BLLConverter.GetString(row, "Tcb9aa35b6e6451bd783415b3609038ff")));
                // The authorised-sign text is combined from one string-table column and two footer
                // columns, in that order.
                commonContractEntity.CBRANCHAUTHSIGN = Request.Owner.CombineCode(BLLConverter.GetString(row, Strings.Get(481191)), BLLConverter.GetString(row, "C_FOOTER2"), BLLConverter.GetString(row, "C_FOOTER3"));
                // The buy/sell flag is blanked for the two excluded transaction types. Quantity,
                // GrossRate, Brokerage, TRADEABLELOT, NetRate and CLosingRate below use the same
                // test and fall to 0 for those types.
                commonContractEntity.BuySellFlag = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870)) ? BLLConverter.GetString(row, "C_BUYSELLFLAG") : "");
                // The today totals check ContractTable, not the row's table, before reading. Each
                // absent column gives 0 independently of the others.
                commonContractEntity.NTODAYBUYQUANTITY = ContractTable.Columns.Contains("NTODAYBUYQNTY") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYBUYQNTY")) : 0d;
                commonContractEntity.NTODAYBUYVALUE = ContractTable.Columns.Contains("NTODAYBUYVALUE") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYBUYVALUE")) : 0d;
                commonContractEntity.NTODAYBUYAVERAGE = ContractTable.Columns.Contains("NTODAYBUYAVG") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYBUYAVG")) : 0d;
                commonContractEntity.NTODAYSELLQUANTITY = ContractTable.Columns.Contains("NTODAYSELLQNTY") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYSELLQNTY")) : 0d;
                commonContractEntity.NTODAYSELLVALUE = ContractTable.Columns.Contains("NTODAYSELLVALUE") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYSELLVALUE")) : 0d;
                commonContractEntity.NTODAYSELLAVERAGE = ContractTable.Columns.Contains("NTODAYSELLAVG") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYSELLAVG")) : 0d;
                commonContractEntity.NTODAYNETQUANTITY = ContractTable.Columns.Contains("NTODAYNETQTY") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYNETQTY")) : 0d;
                commonContractEntity.NTODAYNETVALUE = ContractTable.Columns.Contains("NTODAYNETVALUE") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYNETVALUE")) : 0d;
                commonContractEntity.NTODAYNETAVERAGE = ContractTable.Columns.Contains("NTODAYNETAVG") ? bllBase.Double(BLLConverter.GetDouble(row, "NTODAYNETAVG")) : 0d;
                commonContractEntity.NBILLSCRIPSUM = ContractTable.Columns.Contains("Ta773757a1536ddfa4c3d427c0d490a69") ? bllBase.Double(BLLConverter.GetDouble(row, "Ta773757a1536ddfa4c3d427c0d490a69")) : 0d;
                commonContractEntity.BuyQuantity = bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(292561)));
                commonContractEntity.NBUYAVERAGE = bllBase.Double(BLLConverter.GetDouble(row, "N_BUY_AVG"));
                commonContractEntity.NSELLAVERAGE = bllBase.Double(BLLConverter.GetDouble(row, "N_SELL_AVG"));
                commonContractEntity.NNETAVERAGE = bllBase.Double(BLLConverter.GetDouble(row, "N_NET_AVG"));
                commonContractEntity.SellQuantity = bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(292615)));
                commonContractEntity.NDELTOTAL = bllBase.Double(BLLConverter.GetDouble(row, "N_DEL_TOTAL"));
                // The square-off total is zeroed when it equals the value in the hashed column.
                // For example, both 150 gives 0, while 150 against 100 keeps 150.
                commonContractEntity.NSQOFFTOTAL = bllBase.Double(BLLConverter.GetDouble(row, "T11cf58690b85ecd6fcd5d90f0e397b3c")) == bllBase.Double(BLLConverter.GetDouble(row, "N_SQOFF_TOTAL")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_SQOFF_TOTAL"));
                // A square-off total above zero selects the charge label, and zero or negative
                // selects "SQUARE OFF AMOUNT". The MCX variant differs only in its positive label.
                commonContractEntity.SQOFFTOTALLABEL = ((bllBase.Double(BLLConverter.GetDouble(row, "N_SQOFF_TOTAL")) > 0.0) ? "(INDEMNITY CHARGES)" : "SQUARE OFF AMOUNT");
                commonContractEntity.SQOFFTOTALLABELMCX = ((bllBase.Double(BLLConverter.GetDouble(row, "N_SQOFF_TOTAL")) > 0.0) ? "(SQUARE OFF CHARGES)" : "SQUARE OFF AMOUNT");
                // The delivery label depends on the same hashed column that is stored as
                // NNETQUANTITY below. A positive value gives "DELIVERY AMOUNT", and zero or
                // negative gives the transaction charges label.
                commonContractEntity.DELTOTALLABEL = ((bllBase.Double(BLLConverter.GetDouble(row, "T007fbffb2c283bd93052ba9c71718733")) > 0.0) ? "DELIVERY AMOUNT" : "(Transaction Charges)");
                commonContractEntity.NDELDOLLARQTY = bllBase.Double(BLLConverter.GetDouble(row, "N_DELDOLLARQTY"));
                commonContractEntity.NSQOFFQTY = bllBase.Double(BLLConverter.GetDouble(row, "N_SQOFF_DOLLARQTY"));
                commonContractEntity.Quantity = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870)) ? BLLConverter.GetDouble(row, "N_QUANTITY") : 0.0);
                commonContractEntity.NNETQUANTITY = bllBase.Double(BLLConverter.GetDouble(row, "T007fbffb2c283bd93052ba9c71718733"));
                // The net value is taken only when the absolute buy and sell quantities differ,
                // both are non-zero, and none of the three flag columns equals the compared value.
                // For example, buy 100 and sell -60 keeps the net value column. Buy 100 with sell
                // -100, or buy 0, gives 0.
                commonContractEntity.NNETVALUE = ((bllBase.DoubleAbs(BLLConverter.GetDouble(row, Strings.Get(292561))) != bllBase.DoubleAbs(BLLConverter.GetDouble(row, Strings.Get(292615))) && bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(292615))) != 0.0 && bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(292561))) != 0.0 && BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870)) ? bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(10277))) : 0.0);
                commonContractEntity.SettleDate = BLLConverter.GetDateTime(row, "T976bfd9c8e845e74c5c84fa523c25ba3");
                // The text starts with "Admitted" when the hashed flag is exactly 1. Otherwise it
                // uses the string-table label when the other flag is 1, or "" when it is not. "
                // (Dummy)" is appended when ContractTable has the dummy column and its value is 1.
                // Both flags at 1 give "Admitted (Dummy)".
                commonContractEntity.LiquidationFlag = ((BLLConverter.GetDouble(row, "T950b5a0c9177be5c7772223591fcff2c") != 1.0) ? ((bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(1185227))) == 1.0) ? Strings.Get(1185246) : "") : "Admitted") + ((!ContractTable.Columns.Contains("T60b551338f0ce334835ef35c3a980214") || bllBase.Double(BLLConverter.GetDouble(row, "T60b551338f0ce334835ef35c3a980214")) != 1.0) ? "" : " (Dummy)");
                commonContractEntity.GrossRate = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870)) ? BLLConverter.GetDouble(row, "N_GROSSRATE_PRINT") : 0.0);
                // The exchange rate is written with eight decimals, so 83.25 becomes
                // "83.25000000". It is blank when the column is absent or for the two excluded
                // transaction types, which are read here through Field<string>.
                commonContractEntity.CrossCurrencyRate = (!row.Table.Columns.Contains("N_EXRATE") ? "" : ((row.Field<string>("C_TRAN_TYPE") != Strings.Get(372739) && row.Field<string>("C_TRAN_TYPE") != Strings.Get(14870)) ? BLLConverter.GetDecimal(row, "N_EXRATE").ToString("0.00000000") : ""));
                commonContractEntity.Brokerage = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870)) ? BLLConverter.GetDouble(row, "N_BROKAPPLIED") : 0.0);
                commonContractEntity.TRADEABLELOT = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870)) ? BLLConverter.GetDouble(row, "N_LOTSIZE") : 0.0);
                commonContractEntity.BROKERAGEAMOUNT = BLLConverter.GetDouble(row, Strings.Get(204711));
                // The GST taxable total is calculated by the owner from the whole row rather than
                // read from a single column.
                commonContractEntity.NTOTGSTTAXABLE = Request.Owner.CalculateBalance(row);
                commonContractEntity.NetRate = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870)) ? BLLConverter.GetDouble(row, Strings.Get(1106373)) : 0.0);
                // The closing rate is also zeroed for report types 50 and 51. The result is
                // converted to text, so a zeroed rate is stored as "0".
                commonContractEntity.CLosingRate = Convert.ToString((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870) && Request.ReportType != 50 && Request.ReportType != 51) ? BLLConverter.GetDouble(row, "N_LASTRATE") : 0.0);
                commonContractEntity.NetTotsl = bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL"));
                // These three flags test the same three columns that decide whether institutional
                // charges apply. Charges apply when the hashed NRI value is 0 and at least one of
                // the flags is set.
                commonContractEntity.INSTITUTE = BLLConverter.GetString(row, Strings.Get(206002)) == Strings.Get(14870);
                commonContractEntity.NRICLIENT = BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") == 1;
                commonContractEntity.WAREHOUSING = BLLConverter.GetString(row, Strings.Get(206066)) == Strings.Get(14870);
                commonContractEntity.FII = BLLConverter.GetString(row, Strings.Get(206034)) == Strings.Get(14870);
                commonContractEntity.NPRINTNETVALUE = bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL"));
                // The due amount is the net total, except for two transaction types that
                // contribute 0, plus the institutional charges when the rule above applies. Seven
                // charge columns are optional, and the last four are read unguarded. For example,
                // net 1000 with CGST 9, SGST 9, stamp 2 and everything else 0 gives 1020.
                commonContractEntity.NetTotslDueTo = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870) && BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(368550)) ? bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) : 0.0) + ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") == 0 && (BLLConverter.GetString(row, Strings.Get(206002)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206034)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206066)) == Strings.Get(14870))) ? ((!row.Table.Columns.Contains("N_INSTSERVICETAX")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSERVICETAX"))) + ((!row.Table.Columns.Contains("N_INSTCESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCESS"))) + ((!row.Table.Columns.Contains("N_INSTKKCESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTKKCESS"))) + ((!row.Table.Columns.Contains("N_INSTCGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCGST"))) + ((!row.Table.Columns.Contains("N_INSTSGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSGST"))) + ((!row.Table.Columns.Contains("N_INSTIGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTIGST"))) + ((!row.Table.Columns.Contains("N_INSTUGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTUGST"))) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTAMPCHARGE")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTTAMOUNT")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTTURNOVERTAX")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTOTHERCHARGE")) : 0.0);
                // The buy total is the absolute net total when the transaction type differs from
                // the compared value, the net total is positive, and the buy/sell flag equals
                // either of two values. The same institutional charge sum is then added. Net 500
                // gives 500 plus charges, and net -500 gives only the charges.
                commonContractEntity.BuyNetTotsl = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870) && ((BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(207291) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) > 0.0) || (BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(220993) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) > 0.0))) ? Math.Abs(bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL"))) : 0.0) + ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") == 0 && (BLLConverter.GetString(row, Strings.Get(206002)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206034)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206066)) == Strings.Get(14870))) ? ((!row.Table.Columns.Contains("N_INSTSERVICETAX")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSERVICETAX"))) + ((!row.Table.Columns.Contains("N_INSTCESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCESS"))) + ((!row.Table.Columns.Contains("N_INSTKKCESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTKKCESS"))) + ((!row.Table.Columns.Contains("N_INSTCGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCGST"))) + ((!row.Table.Columns.Contains("N_INSTSGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSGST"))) + ((!row.Table.Columns.Contains("N_INSTIGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTIGST"))) + ((!row.Table.Columns.Contains("N_INSTUGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTUGST"))) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTAMPCHARGE")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTTAMOUNT")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTTURNOVERTAX")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTOTHERCHARGE")) : 0.0);
                // This group variant repeats the buy-total expression exactly, so a change to
                // either one must also be made to the other.
                commonContractEntity.BuyNetTotslgrp = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870) && ((BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(207291) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) > 0.0) || (BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(220993) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) > 0.0))) ? Math.Abs(bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL"))) : 0.0) + ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") == 0 && (BLLConverter.GetString(row, Strings.Get(206002)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206034)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206066)) == Strings.Get(14870))) ? ((!row.Table.Columns.Contains("N_INSTSERVICETAX")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSERVICETAX"))) + ((!row.Table.Columns.Contains("N_INSTCESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCESS"))) + ((!row.Table.Columns.Contains("N_INSTKKCESS")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTKKCESS"))) + ((!row.Table.Columns.Contains("N_INSTCGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCGST"))) + ((!row.Table.Columns.Contains("N_INSTSGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSGST"))) + ((!row.Table.Columns.Contains("N_INSTIGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTIGST"))) + ((!row.Table.Columns.Contains("N_INSTUGST")) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTUGST"))) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTAMPCHARGE")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTTAMOUNT")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTTURNOVERTAX")) + bllBase.Double(BLLConverter.GetDouble(row, "N_INSTOTHERCHARGE")) : 0.0);
                // The sell total is the absolute net total when it is negative for either flag
                // value, so -500 becomes 500. Unlike the buy totals, no institutional charges are
                // added. The group variant on the next line is identical.
                commonContractEntity.SellNetTotsl = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870) && ((BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(220993) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) < 0.0) || (BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(207291) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) < 0.0))) ? Math.Abs(bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL"))) : 0.0);
                commonContractEntity.SellNetTotslgrp = ((BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870) && ((BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(220993) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) < 0.0) || (BLLConverter.GetString(row, "C_BUYSELLFLAG") == Strings.Get(207291) && bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL")) < 0.0))) ? Math.Abs(bllBase.Double(BLLConverter.GetDouble(row, "N_NET_TOTSL"))) : 0.0);
                commonContractEntity.INDEX = BLLConverter.GetInt32(row, "T07690c947c6cd25ff54d187868d1e6ac");
                // These three values are read through Field<decimal> with no column guard, so each
                // column must exist and hold a non-null decimal. The NEQ fields further down read
                // the same columns with a ContractTable guard.
                commonContractEntity.NBUYVALUE_T = bllBase.Double(row.Field<decimal>(Strings.Get(10466)));
                commonContractEntity.NSELLVALUE_T = bllBase.Double(row.Field<decimal>(Strings.Get(10533)));
                commonContractEntity.NNETVALUE_T = bllBase.Double(row.Field<decimal>(Strings.Get(10277)));
                // Buy and sell values pass the row twice, plus the raw amount, to two different
                // owner helpers. Those helpers decide the amount to report.
                commonContractEntity.NBuyValue = Request.Owner.SelectAmountIfChanged(row, row, bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(10466))), false);
                commonContractEntity.NSellValue = Request.Owner.SelectAmountForRow(row, row, bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(10533))), false);
                // Each NINST charge field is zero unless the institutional rule holds, and
                // optional columns give 0. These fields carry exactly the amounts that
                // NetTotslDueTo and BuyNetTotsl add. With the same row, their sum equals the added
                // part.
                commonContractEntity.NINSTSERVICETAX = ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : (row.Table.Columns.Contains("N_INSTSERVICETAX") ? bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSERVICETAX")) : 0.0));
                commonContractEntity.NINSTCESS = ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : (row.Table.Columns.Contains("N_INSTCESS") ? bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCESS")) : 0.0));
                // KKCESS is derived with if/else but follows the same rule. It is zero when the
                // rule fails or the column is absent, and otherwise is the column value.
                double nINSTKKCESS;
                if (BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") == 0 && (BLLConverter.GetString(row, Strings.Get(206002)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206034)) == Strings.Get(14870) || BLLConverter.GetString(row, Strings.Get(206066)) == Strings.Get(14870)))
                {
                    if (!(row.Table.Columns.Contains("N_INSTKKCESS")))
                    {
                        nINSTKKCESS = 0.0;
                    }
                    else
                    {
                        nINSTKKCESS = bllBase.Double(BLLConverter.GetDouble(row, "N_INSTKKCESS"));
                    }
                }
                else
                {
                    nINSTKKCESS = 0.0;
                }
                commonContractEntity.NINSTKKCESS = nINSTKKCESS;
                // For GST parts the column check comes first, so an absent column gives 0 before
                // the rule is evaluated. The result is the same as the order used for service tax.
                commonContractEntity.NINSTCGST = (!(row.Table.Columns.Contains("N_INSTCGST")) ? 0.0 : ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTCGST"))));
                commonContractEntity.NINSTSGST = (!(row.Table.Columns.Contains("N_INSTSGST")) ? 0.0 : ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSGST"))));
                commonContractEntity.NINSTIGST = (!(row.Table.Columns.Contains("N_INSTIGST")) ? 0.0 : ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTIGST"))));
                commonContractEntity.NINSTUGST = (!(row.Table.Columns.Contains("N_INSTUGST")) ? 0.0 : ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTUGST"))));
                // The group GST values apply the same rule through direct Field reads. The NRI
                // column must unbox to short and the amount columns to decimal, and DBNull in any
                // of them throws InvalidCastException.
                commonContractEntity.NgrpNSTCGST = (!(row.Table.Columns.Contains("N_INSTCGST")) ? 0.0 : ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTCGST"))));
                commonContractEntity.NgrpNSTSGST = (!(row.Table.Columns.Contains("N_INSTSGST")) ? 0.0 : ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTSGST"))));
                commonContractEntity.NgrpNSTIGST = (!(row.Table.Columns.Contains("N_INSTIGST")) ? 0.0 : ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTIGST"))));
                commonContractEntity.NgrpNSTUGST = (!(row.Table.Columns.Contains("N_INSTUGST")) ? 0.0 : ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTUGST"))));
                // The group STT, turnover, stamp and other charge values have no column guard at
                // all. Each column must be present and non-null even when the rule makes the
                // result 0, because the short and string fields are read first.
                commonContractEntity.NgrpNSTSTTAMOUNT = ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTSTTAMOUNT")));
                commonContractEntity.NgrpNSTTURNOVERTAX = ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTTURNOVERTAX")));
                commonContractEntity.NgrpNSTSTAMPCHARGE = ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTSTAMPCHARGE")));
                commonContractEntity.NgrpNSTOTHERCHARGE = ((row.Field<short>("T4755159949b5c0464a9642cbfca0c3e9") != 0 || (row.Field<string>(Strings.Get(206002)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206034)) != Strings.Get(14870) && row.Field<string>(Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(row.Field<decimal>("N_INSTOTHERCHARGE")));
                commonContractEntity.NINSTSTAMPCHARGE = ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTAMPCHARGE")));
                commonContractEntity.NINSTSTTAMOUNT = ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTSTTAMOUNT")));
                commonContractEntity.NINSTTURNOVERTAX = ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTTURNOVERTAX")));
                commonContractEntity.NINSTOTHERCHARGE = ((BLLConverter.GetInt16(row, "T4755159949b5c0464a9642cbfca0c3e9") != 0 || (BLLConverter.GetString(row, Strings.Get(206002)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206034)) != Strings.Get(14870) && BLLConverter.GetString(row, Strings.Get(206066)) != Strings.Get(14870))) ? 0.0 : bllBase.Double(BLLConverter.GetDouble(row, "N_INSTOTHERCHARGE")));
                // Service tax, KKCESS, CESS and UGST included amounts are optional and default to
                // 0. The next six are read without a guard and so depend on BLLConverter's
                // handling of the column.
                commonContractEntity.NINCLUDESERVICETAX = (row.Table.Columns.Contains("N_INCLUDESERVICETAX") ? bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESERVICETAX")) : 0.0);
                commonContractEntity.NINCLUDEKKCESS = (row.Table.Columns.Contains("N_INCLUDEKKCESS") ? bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEKKCESS")) : 0.0);
                commonContractEntity.NINCLUDECESS = (row.Table.Columns.Contains("N_INCLUDECESS") ? bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDECESS")) : 0.0);
                commonContractEntity.NINCLUDEUGST = (row.Table.Columns.Contains("N_INCLUDEUGST") ? bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEUGST")) : 0.0);
                commonContractEntity.NINCLUDESTTAMOUNT = BLLConverter.GetDouble(row, "N_INCLUDESTTAMOUNT");
                commonContractEntity.NINCLUDETURNOVERTAX = BLLConverter.GetDouble(row, "N_INCLUDETURNOVERTAX");
                commonContractEntity.NINCLUDESTAMPCHARGES = BLLConverter.GetDouble(row, "N_INCLUDESTAMPCHARGES");
                commonContractEntity.NINCLUDESGST = BLLConverter.GetDouble(row, "N_INCLUDESGST");
                commonContractEntity.NINCLUDEIGST = BLLConverter.GetDouble(row, "N_INCLUDEIGST");
                commonContractEntity.NINCLUDEOTHERCHARGES = BLLConverter.GetDouble(row, "N_INCLUDEOTHERCHARGES");
                // The group included amounts read Field<decimal> after the guard, so a present
                // column with DBNull throws InvalidCastException.
                commonContractEntity.NgrpNCLUDESERVICETAX = (row.Table.Columns.Contains("N_INCLUDESERVICETAX") ? bllBase.Double(row.Field<decimal>("N_INCLUDESERVICETAX")) : 0.0);
                commonContractEntity.NgrpNCLUDEKKCESS = (row.Table.Columns.Contains("N_INCLUDEKKCESS") ? bllBase.Double(row.Field<decimal>("N_INCLUDEKKCESS")) : 0.0);
                commonContractEntity.NgrpNCLUDECESS = (row.Table.Columns.Contains("N_INCLUDECESS") ? bllBase.Double(row.Field<decimal>("N_INCLUDECESS")) : 0.0);
                commonContractEntity.NgrpNCLUDEUGST = (row.Table.Columns.Contains("N_INCLUDEUGST") ? bllBase.Double(row.Field<decimal>("N_INCLUDEUGST")) : 0.0);
                // These header columns hold key text that is copied as-is. The net amount key is
                // also passed to the number-to-words and rounding helpers below.
                commonContractEntity.CINSTSERVICETAXHEADER = BLLConverter.GetString(row, "C_INST_KEY_SERVICETAX");
                commonContractEntity.CINSTDELTAXHEADER = BLLConverter.GetString(row, "C_INST_KEY_TURNOVERTAX");
                commonContractEntity.CINSTOTHERHEADER = BLLConverter.GetString(row, "C_INST_KEY_OTHERCHARGES");
                commonContractEntity.CINSTSTAMPHEADER = BLLConverter.GetString(row, "C_INST_KEY_STAMPCHARGES");
                commonContractEntity.CROUNDOFFNETAMOUNT = BLLConverter.GetString(row, "C_INST_KEY_NETAMOUNT");
                // The exchange scrip value is a double column converted to an integer by bllBase.
                commonContractEntity.NEXCHANGESCRIP = bllBase.Int32(BLLConverter.GetDouble(row, "N_EXSCRIPO"));
                // Included service tax wins: when that column exists, the owner's amount summary
                // is built even if CGST columns also exist. Otherwise CGST presence selects the
                // adjustment text, and neither gives "". The two flags on the following lines
                // record which columns exist. The group copy after them repeats this expression.
                commonContractEntity.InclCharges = (row.Table.Columns.Contains("N_INCLUDESERVICETAX") ? Request.Owner.BuildAmountSummary(bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESERVICETAX")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTTAMOUNT")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDETURNOVERTAX")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTAMPCHARGES")), Request.ContractCode, bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDECESS")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEKKCESS")), bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(204711)))) : (row.Table.Columns.Contains("N_INCLUDECGST") ? Request.Owner.BuildAdjustmentText(bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDECGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEIGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEUGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTTAMOUNT")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDETURNOVERTAX")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTAMPCHARGES")), bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(204711))), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEOTHERCHARGES")), Request.ContractCode) : ""));
                commonContractEntity.InclChargesFlag = row.Table.Columns.Contains("N_INCLUDESERVICETAX");
                commonContractEntity.IncludeChargesGSTFlag = row.Table.Columns.Contains("N_INCLUDECGST");
                commonContractEntity.InclChargesgrp = (row.Table.Columns.Contains("N_INCLUDESERVICETAX") ? Request.Owner.BuildAmountSummary(bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESERVICETAX")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTTAMOUNT")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDETURNOVERTAX")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTAMPCHARGES")), Request.ContractCode, bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDECESS")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEKKCESS")), bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(204711)))) : (row.Table.Columns.Contains("N_INCLUDECGST") ? Request.Owner.BuildAdjustmentText(bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDECGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEIGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEUGST")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTTAMOUNT")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDETURNOVERTAX")), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDESTAMPCHARGES")), bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(204711))), bllBase.Double(BLLConverter.GetDouble(row, "N_INCLUDEOTHERCHARGES")), Request.ContractCode) : ""));
                commonContractEntity.NINCLUDECGST = BLLConverter.GetDouble(row, "N_INCLUDECGST");
                commonContractEntity.NSCRIPMARKER = bllBase.Double(BLLConverter.GetDouble(row, "N_SCRIPMARKER"));
                // The condition is the reverse of the one above. The double negation is true when
                // the transaction type equals either excluded value, and only then is the
                // square-off total stored as the margin amount.
                commonContractEntity.MARGINSQOFF = ((!(BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(372739)) || !(BLLConverter.GetString(row, "C_TRAN_TYPE") != Strings.Get(14870))) ? bllBase.Double(BLLConverter.GetDouble(row, "N_SQOFF_TOTAL")) : 0.0);
                commonContractEntity.PRINTOPTIONTYPE = BLLConverter.GetString(row, Strings.Get(207420));
                commonContractEntity.CISINCODE = BLLConverter.GetString(row, "C_ISINCODE");
                // This uses the same label test as the middle branch of LiquidationFlag, without
                // the "Admitted" and dummy parts.
                commonContractEntity.NSIPTRADE = ((bllBase.Double(BLLConverter.GetDouble(row, Strings.Get(1185227))) == 1.0) ? Strings.Get(1185246) : "");
                commonContractEntity.LATHOPRINTCONTRACT = BLLConverter.GetString(row, Strings.Get(481191)) == Strings.Get(14870);
                // This net value checks the row's own table, while NEQNETVALUE reads the same
                // column with a ContractTable check. The two agree when the row belongs to
                // ContractTable.
                commonContractEntity.NNETVALUE22 = row.Table.Columns.Contains(Strings.Get(10277)) ? bllBase.Double(row.Field<decimal>(Strings.Get(10277))) : 0.0;
                // Every SUM column is optional on ContractTable and defaults to 0. Once present,
                // it is read through Field<decimal> and must not be DBNull.
                commonContractEntity.NSUMSTTAMOUNT = (ContractTable.Columns.Contains("SUMSTTAMOUNT") ? bllBase.Double(row.Field<decimal>("SUMSTTAMOUNT")) : 0.0);
                commonContractEntity.NSUMCTTAMOUNT = (ContractTable.Columns.Contains("SUMCTTAMOUNT") ? bllBase.Double(row.Field<decimal>("SUMCTTAMOUNT")) : 0.0);
                commonContractEntity.NSUMTURNCHARGE = (ContractTable.Columns.Contains("SUMTURNCHARGE") ? bllBase.Double(row.Field<decimal>("SUMTURNCHARGE")) : 0.0);
                commonContractEntity.NSUMSEBITURNCHARGE = (ContractTable.Columns.Contains("SUMSEBITURNCHARGE") ? bllBase.Double(row.Field<decimal>("SUMSEBITURNCHARGE")) : 0.0);
                commonContractEntity.NSUMSTAMPCHARGE = (ContractTable.Columns.Contains("SUMSTAMPCHARGE") ? bllBase.Double(row.Field<decimal>("SUMSTAMPCHARGE")) : 0.0);
                commonContractEntity.NSUMOTHERCHARGE = (ContractTable.Columns.Contains("SUMOTHERCHARGE") ? bllBase.Double(row.Field<decimal>("SUMOTHERCHARGE")) : 0.0);
                commonContractEntity.NSUMMARGINDR = (ContractTable.Columns.Contains("SUMMARGINDR") ? bllBase.Double(row.Field<decimal>("SUMMARGINDR")) : 0.0);
                commonContractEntity.NSUMCGST = (ContractTable.Columns.Contains("SUMCGST") ? bllBase.Double(row.Field<decimal>("SUMCGST")) : 0.0);
                commonContractEntity.NSUMSGST = (ContractTable.Columns.Contains("SUMSGST") ? bllBase.Double(row.Field<decimal>("SUMSGST")) : 0.0);
                commonContractEntity.NSUMIGST = (ContractTable.Columns.Contains("SUMIGST") ? bllBase.Double(row.Field<decimal>("SUMIGST")) : 0.0);
                commonContractEntity.NSUMUGST = (ContractTable.Columns.Contains("SUMUGST") ? bllBase.Double(row.Field<decimal>("SUMUGST")) : 0.0);
                commonContractEntity.NSUMTAXABLEVALUE = (ContractTable.Columns.Contains("SUMTAXABLEVALUE") ? bllBase.Double(row.Field<decimal>("SUMTAXABLEVALUE")) : 0.0);
                commonContractEntity.NSUMCFTOTAL = (ContractTable.Columns.Contains("SUMCFTOTAL") ? bllBase.Double(row.Field<decimal>("SUMCFTOTAL")) : 0.0);
                commonContractEntity.NSUMPAYINPAYOUT = (ContractTable.Columns.Contains("SUMPAYINPAYOUT") ? bllBase.Double(row.Field<decimal>("SUMPAYINPAYOUT")) : 0.0);
                commonContractEntity.NSUMPRINTNETVALUE = (ContractTable.Columns.Contains("SUMPRINTNETVALUE") ? bllBase.Double(row.Field<decimal>("SUMPRINTNETVALUE")) : 0.0);
                // A positive printed total means " DUE TO YOU", and zero or negative means " DUE
                // TO US", with a leading space. The words and amount fields below use the same
                // sign test and the same column guard.
                commonContractEntity.CDUETOUS_DUETOYOU = (ContractTable.Columns.Contains("SUMPRINTNETVALUE") ? ((bllBase.Double(row.Field<decimal>("SUMPRINTNETVALUE")) > 0.0) ? " DUE TO YOU" : " DUE TO US") : "");
                // The amount in words is prefixed by one of two string-table labels chosen by
                // sign. The owner receives the total, the net amount key and the three flag
                // columns.
                commonContractEntity.CNETAMOUNTDUETOUS_DUETOYOU = (ContractTable.Columns.Contains("SUMPRINTNETVALUE") ? (!(bllBase.Double(row.Field<decimal>("SUMPRINTNETVALUE")) > 0.0) ? (Strings.Get(1186201) + Request.Owner.GetNoInWords(BLLConverter.GetDouble(row, "SUMPRINTNETVALUE"), row.Field<string>("C_INST_KEY_NETAMOUNT"), BLLConverter.GetString(row, Strings.Get(206002)), BLLConverter.GetString(row, Strings.Get(206066)), BLLConverter.GetString(row, Strings.Get(206034)))) : (Strings.Get(1186264) + Request.Owner.GetNoInWords(BLLConverter.GetDouble(row, "SUMPRINTNETVALUE"), row.Field<string>("C_INST_KEY_NETAMOUNT"), BLLConverter.GetString(row, Strings.Get(206002)), BLLConverter.GetString(row, Strings.Get(206066)), BLLConverter.GetString(row, Strings.Get(206034))))) : "");
                // The displayed due amount is the printed total plus the owner's rounding
                // difference for that total, the net amount key and the flag columns. An absent
                // SUM column gives 0.
                commonContractEntity.NNETAMOUNTDUETOUS_DUETOYOU = (ContractTable.Columns.Contains("SUMPRINTNETVALUE") ? (bllBase.Double(row.Field<decimal>("SUMPRINTNETVALUE")) + Request.Owner.NROUNDOFFDIFFERENCE(bllBase.Double(row.Field<decimal>("SUMPRINTNETVALUE")), row.Field<string>("C_INST_KEY_NETAMOUNT"), BLLConverter.GetString(row, Strings.Get(206002)), BLLConverter.GetString(row, Strings.Get(206066)), BLLConverter.GetString(row, Strings.Get(206034)))) : 0.0);
                commonContractEntity.CPAYINPAYOUTDESC = (ContractTable.Columns.Contains("PAYINPAYOUTDESC") ? row.Field<string>("PAYINPAYOUTDESC") : "");
                // The rounding difference text is produced from the printed total only, with no
                // key or flags.
                commonContractEntity.CROUNDOFFDIFF = (ContractTable.Columns.Contains("SUMPRINTNETVALUE") ? Request.Owner.ROUNDOFFDIFFERENCE(bllBase.Double(row.Field<decimal>("SUMPRINTNETVALUE"))) : "");
                // NBUYMKTVALUE and NTODAYMKTBFBUYVALUE read the same column, as do NSELLMKTVALUE
                // and NTODAYMKTBFSELLVALUE. Changing one column name means updating both fields.
                commonContractEntity.NBUYMKTVALUE = (ContractTable.Columns.Contains("MKTBFBUYVALUE") ? bllBase.Double(row.Field<decimal>("MKTBFBUYVALUE")) : 0.0);
                commonContractEntity.NBROKBUYSUMPSHARE = (ContractTable.Columns.Contains("BROKBUYSUMPSHARE") ? bllBase.Double(row.Field<decimal>("BROKBUYSUMPSHARE")) : 0.0);
                commonContractEntity.NSELLMKTVALUE = (ContractTable.Columns.Contains("MKTBFSELLVALUE") ? bllBase.Double(row.Field<decimal>("MKTBFSELLVALUE")) : 0.0);
                commonContractEntity.NBROKBUYSUMSSHARE = (ContractTable.Columns.Contains("BROKBUYSUMSSHARE") ? bllBase.Double(row.Field<decimal>("BROKBUYSUMSSHARE")) : 0.0);
                // These repeat the buy, sell and net value columns with a ContractTable guard,
                // giving 0 instead of an exception when a column is absent.
                commonContractEntity.NEQBUYVALUE = (ContractTable.Columns.Contains(Strings.Get(10466)) ? bllBase.Double(row.Field<decimal>(Strings.Get(10466))) : 0.0);
                commonContractEntity.NEQNSELLVALUE = (ContractTable.Columns.Contains(Strings.Get(10533)) ? bllBase.Double(row.Field<decimal>(Strings.Get(10533))) : 0.0);
                commonContractEntity.NEQNETVALUE = (ContractTable.Columns.Contains(Strings.Get(10277)) ? bllBase.Double(row.Field<decimal>(Strings.Get(10277))) : 0.0);
                commonContractEntity.NBROKSELLSUMPSHARE = (ContractTable.Columns.Contains("BROKSELLSUMPSHARE") ? bllBase.Double(row.Field<decimal>("BROKSELLSUMPSHARE")) : 0.0);
                commonContractEntity.NTODAYFOSELLAVG = (ContractTable.Columns.Contains("FOSELLAVG") ? bllBase.Double(row.Field<decimal>("FOSELLAVG")) : 0.0);
                commonContractEntity.NTODAYMKTBFBUYQTY = (ContractTable.Columns.Contains("MKTBFBUYQTY") ? bllBase.Double(row.Field<decimal>("MKTBFBUYQTY")) : 0.0);
                commonContractEntity.NTODAYMKTBFSELLQTY = (ContractTable.Columns.Contains("MKTBFSELLQTY") ? bllBase.Double(row.Field<decimal>("MKTBFSELLQTY")) : 0.0);
                commonContractEntity.NMKTBFAVERAGE = (ContractTable.Columns.Contains("MKTBFAVERAGE") ? bllBase.Double(row.Field<decimal>("MKTBFAVERAGE")) : 0.0);
                commonContractEntity.NTODAYMKTBFBUYVALUE = (ContractTable.Columns.Contains("MKTBFBUYVALUE") ? bllBase.Double(row.Field<decimal>("MKTBFBUYVALUE")) : 0.0);
                commonContractEntity.NTODAYMKTBFSELLVALUE = (ContractTable.Columns.Contains("MKTBFSELLVALUE") ? bllBase.Double(row.Field<decimal>("MKTBFSELLVALUE")) : 0.0);
                commonContractEntity.NTODAYFOBUYAVG = (ContractTable.Columns.Contains("FOBUYAVG") ? bllBase.Double(row.Field<decimal>("FOBUYAVG")) : 0.0);
                commonContractEntity.CCLEARBOOKTYPECODE = BLLConverter.GetString(row, "C_CLEARBOOKTYPECODE");
                // Market averages, strike price and the carried-forward total are optional,
                // guarded on ContractTable, and default to 0.
                commonContractEntity.NBUYMKTAVERAGE = (ContractTable.Columns.Contains("N_BUY_MKTAVERAGE") ? bllBase.Double(row.Field<decimal>("N_BUY_MKTAVERAGE")) : 0.0);
                commonContractEntity.NSELLMKTAVERAGE = (ContractTable.Columns.Contains("N_SELL_MKTAVERAGE") ? bllBase.Double(row.Field<decimal>("N_SELL_MKTAVERAGE")) : 0.0);
                commonContractEntity.NSTRIKEPRICE = (ContractTable.Columns.Contains("N_STRIKEPRICE") ? bllBase.Double(row.Field<decimal>("N_STRIKEPRICE")) : 0.0);
                commonContractEntity.NCFTOTAL = (ContractTable.Columns.Contains("N_CFTOTAL") ? bllBase.Double(row.Field<decimal>("N_CFTOTAL")) : 0.0);
                // The page-break value is copied as text for the report layout and does not change
                // any amount.
                commonContractEntity.CCONTPAGEBREAK = BLLConverter.GetString(row, "T093907370134ac56f8bad3e8a520a8f4");
                // The caller receives a fully populated entity, and no field is left at its
                // constructor default by an early exit.
                return commonContractEntity;
            }
        }
    }
}
