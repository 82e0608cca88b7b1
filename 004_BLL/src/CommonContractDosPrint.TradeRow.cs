/*
 * Builds one fixed-width text line for a trade entity, writes it at the current line number
 * lnPlineno, then copies the entity's totals, charges and labels into shared fields of the Ledger
 * object. Column positions come from layout fields such as CopyCount, RowIndex, ColumnIndex,
 * LineCount and TotalItems, and each gap between columns is derived from them. ReceivedAmount,
 * PaidAmount and UnpaidAmount keep adding up across calls, so they act as running totals. When
 * lnPlineno reaches PageLineLimit it is reset to zero and WriteContractBlock is called.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Model;
using Model.MainReport;
using BLL;

public partial class CommonContractDosPrint
{
	public partial class Ledger : DosPrinting
	{

        private void WriteLedgerRow(Model.MainReport.CpmmonContractEntity ent, DataTable dtSettHeaders, DataSet ds)
        {

            // Quantity is printed as an absolute value with two decimals and thousands separators,
            // so -1500 becomes "1,500.00". A zero value is blanked on the next line so the column
            // stays empty instead of showing "0.00".
            this.Item36Name = Math.Abs(Convert.ToDouble(ent.Quantity)).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);

            if (Convert.ToDouble(ent.Quantity) == 0)
                Item36Name = "";

            this.Item37Name = Convert.ToDouble(ent.GrossRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);

            if (Convert.ToDouble(ent.GrossRate) == 0)
                Item37Name = "";

            this.Item38Name = Convert.ToDouble(ent.Brokerage).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
            if (Convert.ToDouble(ent.Brokerage) == 0)
                Item38Name = "";

            this.Item39Name = Convert.ToDouble(ent.NetRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
            if (Convert.ToDouble(ent.NetRate) == 0)
                Item39Name = "";

            // The closing rate and the net value use three decimals, unlike the two used for the
            // other amounts.
            this.Item40Name = Convert.ToDouble(ent.CLosingRate).ToString("#,##0.000", System.Globalization.CultureInfo.InvariantCulture);
            if (Convert.ToDouble(ent.CLosingRate) == 0)
                Item40Name = "";


            this.Item41Name = Convert.ToDouble(ent.NPRINTNETVALUE).ToString("#,##0.000", System.Globalization.CultureInfo.InvariantCulture);
            if (Convert.ToDouble(ent.NPRINTNETVALUE) == 0)
                Item41Name = "";

            // Each of these values is a count of blanks put between two printed columns.
            int MinEmpty = 0;
            int orderspace = 0;
            int dtSpace = 0;
            int Trnospace = 0;
            int InterSpace = 0;
            int boysellspcae = 0;
            int dblRateSpace = 0;
            int QTYSpace = 0;
            int ValueSpace = 0;
            int NetrateSpace = 0;
            int ClosingRateSpace = 0;
            int NetValueSapce = 0;
            // DetailsLen is the fixed width of the scrip name column; the name is padded or cut to
            // exactly this many characters.
            int DetailsLen = 30;



            if ((CurrUserObj.FirmNumber.ToString() == "NA0165" || CurrUserObj.FirmNumber.ToString() == "NA0173") || CurrUserObj.FirmNumber.ToString() == "WB01A")
                DetailsLen = 40;

            // QtySapce is the right edge of the last numeric column and is used below to size the
            // net value gap.
            int QtySapce = (CurrUserObj.FirmNumber.ToString() == "712360") ? 187 : 175;              

            // Blank text fields become a single space so the Length values used below are at least
            // 1.
            string OrderTime = string.IsNullOrWhiteSpace(ent.OrderTime) ? " " : ent.OrderTime;
            string TradeNo = string.IsNullOrWhiteSpace(ent.TradeNUmber) ? " " : ent.TradeNUmber;
            string TradeTime = string.IsNullOrWhiteSpace(ent.TradeTime) ? " " : ent.TradeTime;
            string ScripName = string.IsNullOrWhiteSpace(ent.cPrintscripname) ? " " : ent.cPrintscripname;
            string BorS = string.IsNullOrWhiteSpace(ent.BuySellFlag) ? " " : ent.BuySellFlag;
           
         
            string OrderNO = ent.OrderNumber;
            if (ContractNo == "038955" && ent.OrderNumber.Length > 8)
                OrderNO = ent.OrderNumber.Substring(8);

                MinEmpty = CopyCount;
                // Each gap is the next column position minus the previous position minus the
                // text's length. With RowIndex 20, CopyCount 2 and a 5-character order number,
                // orderspace is 20-5-2 = 13. If the text is longer than its column, the gap falls
                // back to the full column width and the text runs past its column.
                orderspace = RowIndex - OrderNO.Length - CopyCount < 0 ? RowIndex - CopyCount : RowIndex - OrderNO.Length - CopyCount;
                dtSpace = ColumnIndex - OrderTime.Length - RowIndex < 0 ? ColumnIndex - RowIndex : ColumnIndex - OrderTime.Length - RowIndex;
                Trnospace = LineCount - TradeNo.Length - ColumnIndex < 0 ? LineCount - ColumnIndex : LineCount - TradeNo.Length - ColumnIndex;

            // For this firm number the fallback test also subtracts the order number length and
            // CopyCount, so the gap falls back to TotalItems - LineCount on a different condition.
            if (CurrUserObj.FirmNumber.ToString() == "712360")
                InterSpace = ent.OrderNumber.Length - CopyCount - TotalItems - TradeTime.Length - LineCount < 0 ? TotalItems - LineCount : TotalItems - TradeTime.Length - LineCount;
            else
                InterSpace = TotalItems - TradeTime.Length - LineCount < 0 ? TotalItems - LineCount : TotalItems - TradeTime.Length - LineCount;


            boysellspcae = MarginLeft - DetailsLen - TotalItems < 0 ? MarginLeft - TotalItems : MarginLeft - DetailsLen - TotalItems;
            
			// The numeric columns are right-aligned with PadLeft, so each gap is the distance
			// between consecutive right edges. With LastPageNo 120 and FirstPageNo 108,
			// dblRateSpace is 12 and "1,234.50" gets 4 leading blanks.
			dblRateSpace = LastPageNo - FirstPageNo;
			 QTYSpace = PrintedPages - MarginLeft;
            ValueSpace = ItemIndex - LastPageNo;
            NetrateSpace = SectionIndex - ItemIndex;
            ClosingRateSpace = FontSize - SectionIndex;
            NetValueSapce = QtySapce - FontSize;

            // The log text is appended with no newline, so successive markers run together on one
            // line.
            File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + "LedgerPrint.log", "End internal details");

            // String.PadRight and PadLeft throw ArgumentOutOfRangeException on a negative width. A
            // negative gap here ends in the catch block, and no line is written for that row.
            try
            {

                if (!string.IsNullOrWhiteSpace(OrderNO) && !string.IsNullOrWhiteSpace(OrderTime))
                {
                    // The length of this all-blank string equals the combined width of the order
                    // number, order time, trade number and trade time columns. BaseAmount is a
                    // field, so it keeps the value from the last row that had both an order number
                    // and an order time.
                    BaseAmount = (" ".PadRight(MinEmpty) + " ".PadRight(OrderNO.Length) + " ".PadRight(orderspace) + " ".PadRight(OrderTime.Length) + " ".PadRight(dtSpace) + " ".PadRight(TradeNo.Length) + " ".PadRight(Trnospace) + " ".PadRight(TradeTime.Length)).Length;
                }

                if (CurrUserObj.FirmNumber.ToString() == "712360" && string.IsNullOrWhiteSpace(OrderNO) && string.IsNullOrWhiteSpace(OrderTime))
                {
                    // For this firm, a row with no order number and no order time is indented by
                    // BaseAmount + 3 blanks. This places the scrip name where it would start after
                    // those four columns.
                    Item35Name = " ".PadLeft(Convert.ToInt32(BaseAmount) + 3) + ScripName.PadRight(DetailsLen, ' ').Substring(0, DetailsLen) + " ".PadRight(boysellspcae) + (ent.BuySellFlag == string.Empty ? " " : ent.BuySellFlag) + " " + Item36Name.PadLeft(QTYSpace) + Item37Name.PadLeft(dblRateSpace) + Item38Name.PadLeft(ValueSpace) + Item39Name.PadLeft(NetrateSpace) + Item40Name.PadLeft(ClosingRateSpace) + Item41Name.PadLeft(NetValueSapce + 2) + "";
                }
                else
                {
                    // ScripName.PadRight(DetailsLen).Substring(0, DetailsLen) pads a short name
                    // and cuts a long one, so with DetailsLen 30 a 35-character name keeps its
                    // first 30 characters.
                    Item35Name = " ".PadRight(MinEmpty) + OrderNO + " ".PadRight(orderspace) + OrderTime + " ".PadRight(dtSpace) + TradeNo + " ".PadRight(Trnospace) + TradeTime + " ".PadLeft(InterSpace) + ScripName.PadRight(DetailsLen, ' ').Substring(0, DetailsLen) + " ".PadRight(boysellspcae) + (ent.BuySellFlag == string.Empty ? " " : ent.BuySellFlag) + " " + Item36Name.PadLeft(QTYSpace) + Item37Name.PadLeft(dblRateSpace) + Item38Name.PadLeft(ValueSpace) + Item39Name.PadLeft(NetrateSpace) + Item40Name.PadLeft(ClosingRateSpace) + Item41Name.PadLeft(NetValueSapce) + "";
                }

                // The line number is advanced only after a successful write, so a failed row
                // leaves no gap in numbering.
                WritetoFile(lnPlineno, Item35Name);
                lnPlineno = lnPlineno + 1;
            }
            catch (Exception e)
            {
                // The line number is taken from the first " line N" in the stack trace. It stays 0
                // when no match exists or the match sits at index 0.
                int line = 0;
                if (Regex.IsMatch(e.StackTrace, @" line \d+"))
                {
                    Match lineMatch = Regex.Match(e.StackTrace, @" line \d+");
                    if (lineMatch.Index > 0)
                        line = Convert.ToInt32(lineMatch.Value.Substring(" line ".Length));
                }
                string sMessage = $"{e.Message}{Environment.NewLine}" +
                    $"Function Name: {MethodBase.GetCurrentMethod().Name}-Line no:" + line.ToString();
                File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + "LedgerPrint.log", sMessage + Environment.NewLine);
            }

            // When the buy quantity is zero, the buy average and buy value are also zeroed, even
            // if the entity holds non-zero values for them.
            if (Convert.ToDouble(ent.BuyQuantity) != 0)
            {
                ItemPrice = Convert.ToDouble(ent.BuyQuantity);
                ItemTotal = Convert.ToDouble(ent.NBUYAVERAGE);
                TaxAmount = Convert.ToDouble(ent.NBuyValue);
            }
            else
            {
                ItemPrice = 0;
                ItemTotal = 0;
                TaxAmount = 0;
            }

            if (Convert.ToDouble(ent.SellQuantity) != 0)
            {
                DiscountAmount = Convert.ToDouble(ent.SellQuantity);
                SubTotal = Convert.ToDouble(ent.NSELLAVERAGE);
                GrandTotal = Convert.ToDouble(ent.NSellValue);

            }
            else
            {
                DiscountAmount = 0;
                SubTotal = 0;
                GrandTotal = 0;
            }

            // PenaltyAmount is set only in the else branch, so with a non-zero net quantity it
            // keeps whatever value it had before.
            if (Convert.ToDouble(ent.NNETQUANTITY) != 0)
            {
                DepositAmount = Convert.ToDouble(ent.NNETQUANTITY);
                BalanceAmount = Convert.ToDouble(ent.NNETAVERAGE);
            }
            else
            {
                DepositAmount = 0;
                BalanceAmount = 0;
                PenaltyAmount = 0;
            }

            if (Convert.ToDouble(ent.NSQOFFTOTAL) != 0)
                FreightAmount = Convert.ToDouble(ent.NSQOFFTOTAL);
            else
                FreightAmount = 0;

            if (Convert.ToDouble(ent.NDELTOTAL) != 0)
                InsuranceAmount = Convert.ToDouble(ent.NDELTOTAL);
            else
                InsuranceAmount = 0;

            // The test reads NSTTPDELVALUE but the value stored is BUYSTT. The sell side below
            // follows the same pattern with NSTTSDELVALUE and SELLSTT.
            if (Convert.ToDouble(ent.NSTTPDELVALUE) != 0)
                ServiceAmount = Convert.ToDouble(ent.BUYSTT);
            else
                ServiceAmount = 0;

            if (Convert.ToDouble(ent.NSTTSDELVALUE) != 0)
                InstallmentAmount = Convert.ToDouble(ent.SELLSTT);
            else
                InstallmentAmount = 0;

            if (Convert.ToDouble(ent.sttjobvalue) != 0)
                AdvanceAmount = Convert.ToDouble(ent.sttjobvalue);
            else
                AdvanceAmount = 0;

            if (Convert.ToDouble(ent.NSTTPONFUT) != 0)
                RetentionAmount = Convert.ToDouble(ent.NSTTPONFUT);
            else
                RetentionAmount = 0;

            if (Convert.ToDouble(ent.NSTTPONOPT) != 0)
                RoundingAmount = Convert.ToDouble(ent.NSTTPONOPT);
            else
                RoundingAmount = 0;

            if (Convert.ToDouble(ent.STT) != 0)
                OtherAmount = Convert.ToDouble(ent.STT);
            else
                OtherAmount = 0;
            // The entity's value is added to a running total and the total is printed. "#,#0.##"
            // drops trailing zeros, so 1234.50 prints as "1,234.5". A zero entity value with a
            // non-zero running total leaves Item1Name unchanged.
            if (Convert.ToDouble(ent.BuyNetTotsl) != 0)
            {
                ReceivedAmount += Convert.ToDouble(ent.BuyNetTotsl);
                Item1Name = ReceivedAmount.ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture); 
            }
            else if (ReceivedAmount==0)
                Item1Name = "";

            if (Convert.ToDouble(ent.SellNetTotsl) != 0)
            {
                PaidAmount += Convert.ToDouble(ent.SellNetTotsl);
                Item2Name = PaidAmount.ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (PaidAmount == 0)
                Item2Name ="";

            if (Convert.ToDouble(ent.NetTotslDueTo) != 0)
            {
                UnpaidAmount += Convert.ToDouble(ent.NetTotslDueTo);
                Item3Name = UnpaidAmount.ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (UnpaidAmount == 0)
                Item3Name = "";

            // These charges are shown as absolute values with up to two decimals. A zero value
            // gives an empty string.
            if (Convert.ToDouble(ent.NINSTTURNOVERTAX) != 0)
                Item15Name = Math.Abs(Convert.ToDouble(ent.NINSTTURNOVERTAX)).ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            else
                Item15Name = "";

            if (Convert.ToDouble(ent.NINSTOTHERCHARGE) != 0)
                Item16Name = Math.Abs(Convert.ToDouble(ent.NINSTOTHERCHARGE)).ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            else
                Item16Name = "";

            if (Convert.ToDouble(ent.NINSTSERVICETAX) != 0)
                Item17Name = Math.Abs(Convert.ToDouble(ent.NINSTSERVICETAX)).ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            else
                Item17Name = "";

            if (Convert.ToDouble(ent.NINSTCESS) != 0)
                Item28Name = Math.Abs(Convert.ToDouble(ent.NINSTCESS)).ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            else
                Item28Name = "";

            if (Convert.ToDouble(ent.NINSTSTAMPCHARGE) != 0)
                Item18Name = Math.Abs(Convert.ToDouble(ent.NINSTSTAMPCHARGE)).ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            else
                Item18Name = "";

            if (Convert.ToDouble(ent.NINSTSTTAMOUNT) != 0)
                Item19Name = Math.Abs(Convert.ToDouble(ent.NINSTSTTAMOUNT)).ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            else
                Item19Name = string.Empty;

            // The fixed phrase is removed from the charges text, and ClauseSeven keeps the rest.
            if (!string.IsNullOrWhiteSpace(ent.InclCharges))
                ClauseSeven = ent.InclCharges.Replace("from/to your bank/depository", string.Empty);
            else
                ClauseSeven = string.Empty;

            if (!string.IsNullOrWhiteSpace(ent.CISINCODE))
                Item26Name = ent.CISINCODE;
            else
                Item26Name = string.Empty;

            if (Convert.ToDouble(ent.NINSTKKCESS) != 0)
                Item30Name = Math.Abs(Convert.ToDouble(ent.NINSTKKCESS)).ToString("#,#0.##", System.Globalization.CultureInfo.InvariantCulture);
            else
                Item30Name = "";

            // Blank labels become a single space rather than an empty string, so these fields are
            // never empty.
            Item42Name = string.IsNullOrWhiteSpace(ent.ContractNumber) ? " " : ent.ContractNumber;
            ClauseOne = string.IsNullOrWhiteSpace(ent.SQOFFTOTALLABEL) ? " " : ent.SQOFFTOTALLABEL;
            ClauseTwo = string.IsNullOrWhiteSpace(ent.CINSTSERVICETAXHEADER) ? " " : ent.CINSTSERVICETAXHEADER;
            ClauseThree = string.IsNullOrWhiteSpace(ent.CINSTDELTAXHEADER) ? " " : ent.CINSTDELTAXHEADER;
            ClauseFour = string.IsNullOrWhiteSpace(ent.CINSTOTHERHEADER) ? " " : ent.CINSTOTHERHEADER;
            ClauseFive = string.IsNullOrWhiteSpace(ent.CINSTSTAMPHEADER) ? " " : ent.CINSTSTAMPHEADER;
            ClauseSix = string.IsNullOrWhiteSpace(ent.sttdeliver) ? " " : ent.sttdeliver;

            IsLoaded = ent.INSTITUTE;
            ClauseEight = string.IsNullOrWhiteSpace(ent.BuySellFlag) ? " " : ent.BuySellFlag;



            // The scrip-name gap and the net value gap computed for this row are kept in shared
            // fields for later use.
            ClauseIndex = InterSpace;
            ClauseCount = NetValueSapce;
            Item43Name = string.IsNullOrWhiteSpace(ent.cPrintscripname) ? " " : ent.cPrintscripname;

            File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + "LedgerPrint.log", "End Settl details");

            // lnPlineno is set to zero before WriteContractBlock runs, and the same headers,
            // entity and dataset are passed on to it.
            if (lnPlineno >= PageLineLimit)
            {
                lnPlineno = 0;
                WriteContractBlock(dtSettHeaders, ent, ds);
            }


           
        }
	}

}
