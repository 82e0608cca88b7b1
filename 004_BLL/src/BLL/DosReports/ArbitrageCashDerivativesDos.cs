/*
 * Writes a fixed-width text report of arbitrage cash and derivative positions through the
 * DosPrinting base. PrintBody stores the filter values from the criteria and prints the report
 * tnTotcopies times. In each copy it prints a heading and, for option type "D", groups rows by
 * client code and name. For each client it prints a caption and then the detail rows through
 * ArbitrageCashDerivativeDetail, which handles page breaks and ends each client with a line of
 * three profit/loss totals. The output stream is flushed and closed only after every copy is
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL.DosReports
{
	public class ArbitrageCashDerivativesDos : BllDisposable
	{
		public class Ledger : DosPrinting
		{
			#region Variables
			/// <summary>
			/// User passed to GetRundate when PrintBody starts.
			/// </summary>
			private modUser CurrUserObj { get; }
			private List<getClientlisttable> _ClientList = null;
			/// <summary>
			/// Rows of the client currently being printed; PrintBody must set this before calling
			/// ArbitrageCashDerivativeDetail, which reads only this field.
			/// </summary>
			private List<getArbitrageCashDerivative> listArbitrageCashDerivative = null;
			/// <summary>
			/// Per-client sums of the cash, F&amp;O and overall profit/loss, printed in the totals
			/// line.
			/// </summary>
			private double tnDrTot1 = 0;
			private double tnDrTot2 = 0;
			private double tnDrTot3 = 0;
			private string lcExchange = string.Empty;
			private string lcBookType = string.Empty;
			private string lcSettlement = string.Empty;
			private string lcRmsno = string.Empty;
			private string lcfibsacct = string.Empty;
			#endregion

			#region Init
			// Init for Print
			public Ledger(modUser vCurrUserObj)
			{
				CurrUserObj = vCurrUserObj;
			}
			#endregion

			#region Body
			public void PrintBody(List<getArbitrageCashDerivative> DosBillSumm
				, CashSegmentClientEntitySC objCashSegCriteria
				, string ClientCode, List<getClientlisttable> _ClientList)
			{
				this._ClientList = _ClientList;
				// A null OOWNCODE leaves the previous value, and a whitespace-only one becomes
				// empty; the same applies to FIBSACCT on the next line.
				if (objCashSegCriteria.OOWNCODE != null) lcRmsno = (!string.IsNullOrWhiteSpace(objCashSegCriteria.OOWNCODE.Trim()) ? objCashSegCriteria.OOWNCODE.Trim() : string.Empty);
				if (objCashSegCriteria.FIBSACCT != null) lcfibsacct = (!string.IsNullOrWhiteSpace(objCashSegCriteria.FIBSACCT.Trim()) ? objCashSegCriteria.FIBSACCT.Trim() : string.Empty);
				lcExchange = objCashSegCriteria.SelectedExchange;
				lcBookType = objCashSegCriteria.SelectedBookType;
				lcSettlement = objCashSegCriteria.SelectedSettlement;

				GetOptionSelect();
				GetRundate(CurrUserObj);
				// Page length in lines: the detail loop starts a new page once the line counter
				// reaches 69.
				lnPgbreak = 69;
				for (var tcz = 0; tcz <= tnTotcopies - 1; tcz++)
				{
					lnPlineno = 0;
					lnPageno = 1;
					tnPageskip = 0;

					if (tnPageskip == 1)
					{
						lnPlineno = 0;
						lnPageno = 1;
					}
					//First Header
					PrintHeading(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);

					if (objCashSegCriteria.OptionType == "D")
					{
						// Distinct client code and name pairs in first-appearance order, so one
						// code with two different names is printed as two client blocks.
						var _tempArbitrageCashDerivativeHeading = DosBillSumm.Select(p => new { p.CCLIENTCODE, p.CCLIENTNAME }).GroupBy(p => new { p.CCLIENTCODE, p.CCLIENTNAME }).Select(x => x.Key).ToList();
						foreach (var _objArbitrageCashDerivativeHeading in _tempArbitrageCashDerivativeHeading)
						{
							listArbitrageCashDerivative = DosBillSumm.Where(x => x.CCLIENTCODE.Equals(_objArbitrageCashDerivativeHeading.CCLIENTCODE) & x.CCLIENTNAME.Equals(_objArbitrageCashDerivativeHeading.CCLIENTNAME)).ToList();

							string HedingPrint = string.Format("Client Code :{0}  Client Name :{1}", _objArbitrageCashDerivativeHeading.CCLIENTCODE, _objArbitrageCashDerivativeHeading.CCLIENTNAME);
							WritetoFile(lnSameLine, HedingPrint);
							WritetoFile(lnSameLine,
								" ");
							// The caption pair is counted as one line against the page break.
							lnPlineno = lnPlineno + 1;

							ArbitrageCashDerivativeDetail(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
						}
					}
				}

				//Close Files
				SW.Flush();
				SW.Close();
			}
			private void ArbitrageCashDerivativeDetail(string ClientCode, string BrCode, string OptionType)
			{
				string _CashSegmentClientData = string.Empty;
				foreach (getArbitrageCashDerivative _objArbitrageCashDerivative in listArbitrageCashDerivative)
				{
					// The check runs before a row is written, so a page breaks only when the next
					// row would start at or past lnPgbreak; PrintHeading then resets the counter.
					if (lnPlineno >= lnPgbreak)
					{
						//Print BreakPage
						PrintPageBreak();
						lnPageno = lnPageno + 1;
						//Print Header
						PrintHeading(ClientCode, BrCode, OptionType);
					}

					if (OptionType == "D")
					{
						// PadRight followed by Substring forces exactly 10 and 15 characters, e.g.
						// a 12-character scrip code is cut to its first 10.
						_CashSegmentClientData = (Convert.ToString(_objArbitrageCashDerivative.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10)) +
											 (Convert.ToString(_objArbitrageCashDerivative.CSCRIPNAME).Trim().PadRight(15).Substring(0, 15));
					}
					llBottomconfirmation = false;
					string DetailsBillDataValue = string.Empty;
					if (OptionType == "D")
					{
						// Each numeric column is blank when the value is zero, otherwise formatted
						// with invariant culture and right-aligned, e.g. strike 12345.5 becomes
						// "12,345.50", exactly filling its 9 columns. Only the strike column is
						// cut to width; wider numbers in other columns push the rest of the row
						// right.
						DetailsBillDataValue = lcCpi12 + lcCondensemode +
											   _CashSegmentClientData +
											   ((Convert.ToString(
													_objArbitrageCashDerivative.NSTRIKEPRICE == 0 ? "" : Convert.ToString(String.Format("{0:0,0.00}", _objArbitrageCashDerivative.NSTRIKEPRICE)))
												).Trim().PadLeft(9)).Substring(0, 9) +
												" " + ((Convert.ToString(_objArbitrageCashDerivative.OPTIONTYPE).Trim().PadRight(3)).Substring(0, 3)) +
											   (Convert.ToString(_objArbitrageCashDerivative.EXPIRYDATE != null ? _objArbitrageCashDerivative.EXPIRYDATE.Value.ToString("ddMMM").Trim().PadRight(5).Substring(0, 5) : " ")) +
												((Convert.ToString(_objArbitrageCashDerivative.NCASHNETQTY == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NCASHNETQTY).ToString("##,##,##0", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(8)) +
												((Convert.ToString(_objArbitrageCashDerivative.NCASHNETVALUE == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NCASHNETVALUE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(14)) +
												((Convert.ToString(_objArbitrageCashDerivative.NCASHNETAVERAGE == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NCASHNETAVERAGE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(12)) +
												((Convert.ToString(_objArbitrageCashDerivative.NCASHCLOSINGMARKET == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NCASHCLOSINGMARKET).ToString("##,##,##0", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(8)) +
												((Convert.ToString(_objArbitrageCashDerivative.NCASHPROLOSS == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NCASHPROLOSS).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(14)) +
												((Convert.ToString(_objArbitrageCashDerivative.NFONETQTY == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NFONETQTY).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(12)) +
												((Convert.ToString(_objArbitrageCashDerivative.NFONETVALUE == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NFONETVALUE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(14)) +
												((Convert.ToString(_objArbitrageCashDerivative.NFONETAVERAGE == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NFONETAVERAGE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(11)) +
												((Convert.ToString(_objArbitrageCashDerivative.NFOCLOSINGMARKET == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NFOCLOSINGMARKET).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(13)) +
												((Convert.ToString(_objArbitrageCashDerivative.NFOPROLOSS == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NFOPROLOSS).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(10)) +
												((Convert.ToString(_objArbitrageCashDerivative.NFINALQTY == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NFINALQTY).ToString("##,##,##0", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(7)) +
												((Convert.ToString(_objArbitrageCashDerivative.NOVERALLPROLOSS == 0 ? "" : Convert.ToString(Convert.ToDouble(_objArbitrageCashDerivative.NOVERALLPROLOSS).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture)))).PadLeft(13));
					}
					// Every detail row ends with lcSplitline.
					DetailsBillDataValue = DetailsBillDataValue + lcSplitline;

					WritetoFile(lnSameLine, DetailsBillDataValue);
					lnPlineno = lnPlineno + 1;
				}

				// Totals are taken over all rows of the current client after its rows are printed,
				// so each client block shows its own sums.
				tnDrTot1 = listArbitrageCashDerivative.Sum(x => x.NCASHPROLOSS);
				tnDrTot2 = listArbitrageCashDerivative.Sum(x => x.NFOPROLOSS);
				tnDrTot3 = listArbitrageCashDerivative.Sum(x => x.NOVERALLPROLOSS);

				// After the control codes, the blank and padded fields place the right edges of
				// the three totals at columns 94, 154 and 174.
				lcPrintLine = lcCpi12
					+ lcCondensemode
					+ (" ").PadLeft(47)
					+ tnDrTot1.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(47)
					+ tnDrTot2.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(60)
					+ tnDrTot3.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(20);

				// The totals line sits between two 180-character rules, matching the report width
				// passed to GetHeading, and the counter advances by the three lines written.
				WritetoFile(1, new string('-', 180));
				WritetoFile(1, lcPrintLine);
				WritetoFile(1, new string('-', 180));
				lnPlineno = lnPlineno + 3;

				// Clearing the sums leaves no totals in the fields between client blocks.
				tnDrTot1 = 0;
				tnDrTot2 = 0;
				tnDrTot3 = 0;
			}
			#endregion

			/// <summary>
			/// Sets up the run date and time flags, the fixed report number, title, column heading
			/// and a filter line, then prints them with GetHeading at width 180. Afterwards it sets
			/// the line counter to 12 plus lnExtraline, so rows on every page count from that
			/// point.
			/// </summary>
			private void PrintHeading(string ClientCode, string BrCode, string OptionType)
			{
				//Print Header
				gcSetUpRunDate = true;
				gcSetUpRunTime = true;
				lcReportNo = "23.50.00";
				lcReportnumber = "Report No : " + lcReportNo;
				if (OptionType == "D")
				{
					lcReportHeading = "                            ARBITRAGE CASH DERIVATIVE";
					lcDataHeading = lcCpi12
						+ lcCondensemode
						+ "SCRIP           STRIKE  OPTION  EXPIRY    QTY    PR/RATE       VALUE       AVERAGE  MARKET  PROF/LOSS    FO QTY    FO RATE     FO VALUE    FO AVERAGE MARKET  PROF/LOSS    FINAL QTY   NET PRO/LOS     R S ";
				}

				// The branch prefix appears only when the RMS code is non-empty, does not contain
				// "ALL" and the option is not "C". Exchange and book type longer than 10
				// characters are cut to 10 plus "...", e.g. a 13-character exchange shows its
				// first 10 characters and "...".
				lcDateFrom = ((!lcRmsno.Contains("ALL") && lcRmsno != string.Empty && OptionType != "C")
						? "Branch -" + lcfibsacct + ".From : " + lcRmsno + " "
						: "")
					          + (" Exchange : " + (lcExchange.Length > 10 ? lcExchange.Substring(0, 10) + "..." : lcExchange))
					          + (".From : " + (lcBookType.Length > 10 ? lcBookType.Substring(0, 10) + "..." : lcBookType))
					          + (" Product : " + lcSettlement)
					          + (" Start : " + tdStartdate.ToString("ddMMMyyyy"))
					          + (" End:  " + tdEnddate.ToString("ddMMMyyyy"))
					          + (" MarketPrice:  " + tdMarketdate.ToString("ddMMMyyyy"));
				GetHeading(
					lcReportnumber,
					lcReportHeading,
					lcDataHeading,
					lcDateFrom, 180, true, true);
				// Resetting here rather than adding keeps the page-break count correct after both
				// the first heading and each repeated one.
				lnPlineno = 12 + lnExtraline;
			}

			/// <summary>
			/// Passes the current lcPrintLine, which this class assigns only when it builds a
			/// client totals line, to the base page-break routine at width 180.
			/// </summary>
			private void PrintPageBreak()
			{
				//Page Break
				GetPageBreak(lcPrintLine, 180, true);
			}
		}
	}
}
