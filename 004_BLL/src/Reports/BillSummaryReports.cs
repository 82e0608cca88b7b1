/*
 * Prints a fixed-width text report of bills, one block for each group of bills that share exchange
 * code, book type, settlement, bill date and settlement pay date. BillSummaryPrinter builds on
 * DosPrinting: PrintBillSummary reads the run date and option settings, then for each copy writes
 * a heading, each group's header, one padded line per bill and a subtotal row built from running
 * totals kept in fields. PrintHeading and the two page-break helpers wrap the inherited heading
 * and page-break routines at the report's width of 172 columns. The output writer is flushed and
 * closed at the end of PrintBillSummary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Model;

namespace Reports
{
	internal class BillSummaryReports
	{
		public class BillSummaryPrinter : DosPrinting
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private modUser currUserObj;

			/// <summary>
			/// Running totals for the current group only. Each bill adds to them, and they are
			/// zeroed after the group's subtotal row, so each subtotal covers just its own group.
			/// </summary>
			private double totalDebitAmount = 0.0;

			private double totalCreditAmount = 0.0;

			private double totalDebitMargin = 0.0;

			private double totalCreditMargin = 0.0;

			private double totalFinValue = 0.0;

			private double totalLedgerBalance = 0.0;

			private modUser CurrUserObj
			{
				get
				{
					return currUserObj;
				}
				set
				{
					currUserObj = value;
				}
			}

			/// <summary>
			/// Keeps the user object, which PrintBillSummary passes to GetRundate.
			/// </summary>
			public BillSummaryPrinter(modUser currUser)
			{
				CurrUserObj = currUser;
			}

			public void PrintBillSummary(List<BillSummaryMod> bills, string fromDate, string toDate)
			{
				GetRundate(CurrUserObj);
				lnPgbreak = 45;
				GetOptionSelect(false, "");
				// The whole report is written tnTotcopies times, and each copy resets the line and
				// page counters.
				for (int i = 0; i <= tnTotcopies - 1; i++)
				{
					lnPlineno = 0;
					lnPageno = 1;
					tnPageskip = 0;
					if (tnPageskip == 1)
					{
						lnPlineno = 0;
						lnPageno = 1;
					}
					PrintHeading(fromDate, toDate, tcBrCode);
					lnPlineno = 17;
					// GroupBy yields its keys in the order each key first appears in the list, so
					// groups print in input order.
					var groupKeys = from bill in bills
						group bill by new
						{
							bill.CEXCHCODE,
							bill.CBOOKTYPE,
							bill.NSETTLEMENT,
							bill.BILLDATE,
							bill.DSETTLEPAYDATE
						} into billGroup
						select billGroup.Key;
					foreach (var key in groupKeys)
					{
						// The full list is filtered again for each key. Bills inside a group keep
						// their original order.
						List<BillSummaryMod> groupBills = (from item in bills
							where item.CEXCHCODE.Equals(key.CEXCHCODE) & item.CBOOKTYPE.Equals(key.CBOOKTYPE) & item.NSETTLEMENT.Equals(key.NSETTLEMENT) & item.BILLDATE.Equals(key.BILLDATE) & item.DSETTLEPAYDATE.Equals(key.DSETTLEPAYDATE)
							select item).ToList();
						string groupHeader = string.Format(StringTable3.GetString(1466768), key.CEXCHCODE, key.CBOOKTYPE, key.NSETTLEMENT, key.BILLDATE.ToShortDateString(), key.DSETTLEPAYDATE.ToShortDateString(), fromDate, toDate);
						// A page break before a group header uses the plain break, while the
						// per-bill check below uses PageBreakWithLastLine.
						if (lnPlineno >= lnPgbreak)
						{
							PageBreak();
							lnPageno++;
							PrintHeading(fromDate, toDate, tcBrCode);
							lnPlineno = 17;
						}
						WritetoFile(lnSameLine, groupHeader);
						WritetoFile(lnSameLine, StringTable3.GetString(109889));
						lnPlineno++;
						using (List<BillSummaryMod>.Enumerator enumerator = groupBills.GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								BillSummaryMod bill = enumerator.Current;
								if (lnPlineno >= lnPgbreak)
								{
									// PageBreakWithLastLine passes whatever lcPrintLine currently
									// holds. That is the most recent subtotal row, or empty before
									// the first one.
									PageBreakWithLastLine();
									lnPageno++;
									PrintHeading(fromDate, toDate, tcBrCode);
									lnPlineno = 17;
								}
								llBottomconfirmation = false;
								string debitAmount = string.Empty;
								string creditAmount = string.Empty;
								string debitMargin = string.Empty;
								string creditMargin = string.Empty;
								// A zero amount prints as a blank column rather than a formatted
								// zero. The totals below still add the raw value.
								if (bill.BILLDAMOUNT == 0.0)
								{
									debitAmount = string.Empty;
								}
								else
								{
									debitAmount = Convert.ToString(string.Format(StringTable3.GetString(306558), bill.BILLDAMOUNT));
								}
								if (bill.BILLCAMOUNT == 0.0)
								{
									creditAmount = string.Empty;
								}
								else
								{
									creditAmount = Convert.ToString(string.Format(StringTable3.GetString(306558), bill.BILLCAMOUNT));
								}
								if (bill.DRMARGIN == 0.0)
								{
									debitMargin = string.Empty;
								}
								else
								{
									debitMargin = Convert.ToString(string.Format(StringTable3.GetString(306558), bill.DRMARGIN));
								}
								if (bill.CRMARGIN == 0.0)
								{
									creditMargin = string.Empty;
								}
								else
								{
									creditMargin = Convert.ToString(string.Format(StringTable3.GetString(306558), bill.CRMARGIN));
								}
								// Only the first non-blank telephone among 1, 2 and 3 is used,
								// joined to the mobile number. If the mobile is blank, the field
								// stays empty even when a later telephone is set.
								string contactNumbers = string.Empty;
								if (!string.IsNullOrWhiteSpace(bill.CTELEPHONE1))
								{
									if (!string.IsNullOrWhiteSpace(bill.CMOBILE))
									{
										contactNumbers = bill.CTELEPHONE1.Trim() + StringTable3.GetString(932663) + bill.CMOBILE.Trim();
									}
								}
								else if (!string.IsNullOrWhiteSpace(bill.CTELEPHONE2))
								{
									if (!string.IsNullOrWhiteSpace(bill.CMOBILE))
									{
										contactNumbers = bill.CTELEPHONE2.Trim() + StringTable3.GetString(932663) + bill.CMOBILE.Trim();
									}
								}
								else if (!string.IsNullOrWhiteSpace(bill.CTELEPHONE3) && !string.IsNullOrWhiteSpace(bill.CMOBILE))
								{
									contactNumbers = bill.CTELEPHONE3.Trim() + StringTable3.GetString(932663) + bill.CMOBILE.Trim();
								}
								// Each field is trimmed, padded, then cut to a fixed width: client
								// code 11, name 30, branch 4, bill number 15, four amounts
								// right-aligned in 12, and financial value and ledger balance in
								// 18. For example, a 35-character name is cut to 30, and a
								// 5-character code is padded to 11. Substring never throws because
								// padding always reaches the width first.
								string printLine = lcCpi12 + lcCondensemode + Convert.ToString(bill.CCLIENTCODE).Trim().PadRight(11)
									.Substring(0, 11) + Convert.ToString(bill.CCLIENTNAME).Trim().PadRight(30)
									.Substring(0, 30) + StringTable3.GetString(8730) + Convert.ToString(bill.BRCODE).Trim().PadRight(4)
									.Substring(0, 4) + StringTable3.GetString(8730) + Convert.ToString(bill.BILLNUMBER).Trim().PadRight(15)
									.Substring(0, 15) + StringTable3.GetString(8730) + debitAmount.Trim().PadLeft(12)
									.Substring(0, 12) + creditAmount.Trim().PadLeft(12).Substring(0, 12) + debitMargin.Trim().PadLeft(12)
									.Substring(0, 12) + creditMargin.Trim().PadLeft(12).Substring(0, 12) + Convert.ToString(string.Format(StringTable3.GetString(306558), bill.NFINVALUE)).Trim().PadLeft(18)
									.Substring(0, 18) + Convert.ToString(string.Format(StringTable3.GetString(306558), bill.NLEDBALANCE)).Trim().PadLeft(18)
									.Substring(0, 18) + StringTable3.GetString(8730) + contactNumbers;
								printLine += StringTable3.GetString(109889);
								totalDebitAmount += Convert.ToDouble(bill.BILLDAMOUNT);
								totalCreditAmount += Convert.ToDouble(bill.BILLCAMOUNT);
								totalDebitMargin += Convert.ToDouble(bill.DRMARGIN);
								totalCreditMargin += Convert.ToDouble(bill.CRMARGIN);
								totalFinValue += Convert.ToDouble(bill.NFINVALUE);
								totalLedgerBalance += Convert.ToDouble(bill.NLEDBALANCE);
								WritetoFile(lnSameLine, printLine);
								lnPlineno++;
							}
						}
						// The subtotal row uses invariant culture, so its number format does not
						// change with machine settings. Its 12 and 18 widths match the amount
						// columns of the bill lines.
						lcPrintLine = totalDebitAmount.ToString(StringTable3.GetString(110904), CultureInfo.InvariantCulture).PadLeft(75) + totalCreditAmount.ToString(StringTable3.GetString(110904), CultureInfo.InvariantCulture).PadLeft(12) + totalDebitMargin.ToString(StringTable3.GetString(110904), CultureInfo.InvariantCulture).PadLeft(12) + totalCreditMargin.ToString(StringTable3.GetString(110904), CultureInfo.InvariantCulture).PadLeft(12) + totalFinValue.ToString(StringTable3.GetString(110904), CultureInfo.InvariantCulture).PadLeft(18) + totalLedgerBalance.ToString(StringTable3.GetString(110904), CultureInfo.InvariantCulture).PadLeft(18);
						// The three rows are a rule, the subtotals and another rule. Each one
						// advances the line counter by one.
						WritetoFile(1, new string('-', 172));
						int lineNo = lnPlineno;
						lnPlineno = lineNo + 1;
						WritetoFile(1, lcPrintLine);
						lineNo = lnPlineno;
						lnPlineno = lineNo + 1;
						WritetoFile(1, new string('-', 172));
						lineNo = lnPlineno;
						lnPlineno = lineNo + 1;
						totalDebitAmount = 0.0;
						totalCreditAmount = 0.0;
						totalDebitMargin = 0.0;
						totalCreditMargin = 0.0;
						totalFinValue = 0.0;
						totalLedgerBalance = 0.0;
					}
					// A closing rule is written once per copy, after every group.
					WritetoFile(1, new string('-', 172) + StringTable3.GetString(8880));
				}
				// The writer is flushed and closed after all copies, so no more output can follow
				// on it.
				SW.Flush();
				SW.Close();
			}

			/// <summary>
			/// Fills the inherited heading fields and hands them to GetHeading at 172 columns. It
			/// is called at the start of each copy and after every page break.
			/// </summary>
			private void PrintHeading(string fromDate, string toDate, string branchCode)
			{
				lcReportNo = StringTable3.GetString(1466940);
				lcReportnumber = StringTable3.GetString(280088) + lcReportNo;
				lcReportHeading = StringTable3.GetString(1466947);
				lcDataHeading = lcCpi12 + lcCondensemode + StringTable3.GetString(1466992);
				lcDateFrom = StringTable3.GetString(903373) + fromDate + StringTable3.GetString(903412) + toDate;
				GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 172, true, true, false, false);
			}

			private void PageBreakWithLastLine()
			{
				// A null lcPrintLine becomes an empty string before it reaches GetPageBreak.
				GetPageBreak(lcPrintLine ?? string.Empty, 172, true);
			}

			private void PageBreak()
			{
				GetPageBreak(string.Empty, 172, true);
			}
		}

		public BillSummaryReports()
		{
		}
	}
}
