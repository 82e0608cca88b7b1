/*
 * Writes a ledger report as printer text through the DosPrinting base: one line per DataRow, a
 * running debit-minus-credit balance, and a total after each copy. PrintBody drives the work. For
 * each requested copy it resets the page and amount counters and prints a heading. It then formats
 * every row into fixed-width columns and breaks the page when the line count reaches the base's
 * limit. PageBreak and AddHeading share the running balance text loDrCrTotal, so the total printed
 * at the foot of one page reappears as the brought-forward balance at the top of the next.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Model;

public class CashBankLogRegDosPrint
{
	public CashBankLogRegDosPrint()
	{
	}

	//calls the base class DosPrinting
	public class Ledger : DosPrinting
	{
		public int tnEntirebranch { get; set; }
		/// <summary>
		/// Running balance as display text, such as "300.00 Dr.". PageBreak, AddHeading and the
		/// copy total all read it, and it stays null until the first row is printed.
		/// </summary>
		public string loDrCrTotal;
		private Model.modUser CurrUserObj { get; set; }
		private string lcDrAmt;
		private string lcCrAmt;
		private double _lnTotalDrAmt = 0;
		private double _lnTotalCrAmt = 0;
		/// <summary>
		/// _loDrAmtAmt sums tcramt and _lnTotalCrAmt sums tdramt over the current copy; _loCrAmtAmt
		/// holds their signed difference.
		/// </summary>
		private double _loDrAmtAmt = 0;
		private double _loCrAmtAmt = 0;

		public Ledger(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}


		public void PrintBody(DataTable loDataTable)
		{
			GetOptionSelect(false, "");
			GetRundate(CurrUserObj);

			// One full pass over the rows per copy. The writer is flushed and closed only after
			// the last copy.
			for (int i = 0; i <= (tnTotcopies - 1); i++)
			{
				// These counters restart for each copy so page numbers and sums are not carried
				// over; loDrCrTotal is not among them.
				lnPlineno = 0;
				lnPageno = 1;
				_lnTotalDrAmt = 0;
				_loCrAmtAmt = 0;
				_loDrAmtAmt = 0;
				_lnTotalCrAmt = 0;
				tnPageskip = 0;

				string lcOldaccno = tcClientcode;
				string lcOldaccname = tcClientName;
				string lcOldbrcode = tcBrCode;

				AddHeading(tcBrCode, lcOldbrcode);

				foreach (DataRow dr in loDataTable.Rows)
				{
					if (tnPageskip == 1)
					{
						lnPlineno = 0;
						lnPageno = 1;
					}

					// tcramt is shown with a Dr. suffix and tdramt with Cr. The length of the
					// plain ToString text guards the column: 1234.5 prints as 1,234.50 Dr., while
					// a value whose plain text reaches 12 characters prints as asterisks.
					if (Convert.ToDouble(dr["tcramt"]) > 0)
					{
						if (Convert.ToDouble(dr["tcramt"]).ToString().Length < 12)
							lcDrAmt = Convert.ToDouble(dr["tcramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + " Dr.";
						else
							lcDrAmt = "********* Dr.";


					}
					else if (Convert.ToDouble(dr["tdramt"]) > 0)
					{
						if (Convert.ToDouble(dr["tdramt"]).ToString().Length < 12)
							lcDrAmt = Convert.ToDouble(dr["tdramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + " Cr.";
						else
							lcDrAmt = "********* Cr.";
					}

					// A row with both amounts zero gets blanks in this column.
					if (Convert.ToDouble(dr["tcramt"]) == 0 && Convert.ToDouble(dr["tdramt"]) == 0)
						lcDrAmt = "      ";


					_loDrAmtAmt = _loDrAmtAmt + Convert.ToDouble(dr["tcramt"]);

					_lnTotalCrAmt = _lnTotalCrAmt + Convert.ToDouble(dr["tdramt"]);

					llBottomconfirmation = false;

					// The same formatting applies to the second pair of amounts, which fill the
					// column printed just left of lcDrAmt.
					if (Convert.ToDouble(dr["tcramtsy"]) > 0)
					{
						if (Convert.ToDouble(dr["tcramtsy"]).ToString().Length < 12)
							lcCrAmt = Convert.ToDouble(dr["tcramtsy"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + " Dr.";
						else
							lcCrAmt = "********* Dr.";
					}

					else if (Convert.ToDouble(dr["tdramtsy"]) > 0)
					{
						if (Convert.ToDouble(dr["tdramtsy"]).ToString().Length < 12)
							lcCrAmt = Convert.ToDouble(dr["tdramtsy"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + " Cr.";
						else
							lcCrAmt = "********* Cr.";
					}

					if (Convert.ToDouble(dr["tcramtsy"]) == 0 && Convert.ToDouble(dr["tdramtsy"]) == 0)
						lcCrAmt = "      ";


					// Add heading if linecount reaches the page break
					if (lnPlineno >= lnPgbreak)
					{
						if (lnPlineno >= lnPgbreak)
						{
							// The footer shows the balance as it stood after the previous row,
							// because this row is not yet added. The new heading repeats it as
							// Balance B/F, since lnPageno is then at least 2.
							PageBreak(Convert.ToString(dr["voucherno"]), Convert.ToString(dr["transdate"]), "");
							lnPageno = lnPageno + 1;

							// *** add the heading
							AddHeading(tcBrCode, lcOldbrcode);

						}
					}

					// An empty or whitespace effectdate prints as blanks. Any other value must
					// convert to a date, or the conversion throws.
					string lcTransDate = Convert.ToString(dr["effectdate"]);
					if (string.IsNullOrWhiteSpace(lcTransDate))
						lcTransDate = "";
					else
						lcTransDate = Convert.ToDateTime(dr["effectdate"]).ToString("dd/MM/yy");

					// Print body of report
					string lcBodyLine = lcCpi12 + lcCondensemode
						+ lcTransDate.Trim().PadRight(8).Substring(0, 8)
						+ Convert.ToString(dr["voucherno"]).Trim().PadRight(15).Substring(0, 15)
						+ Convert.ToString(dr["referenceno"]).Trim().PadRight(11).Substring(0, 11)
						+ Convert.ToString(dr["remarks"]).Trim().PadRight(16).Substring(0, 16)
						+ " "
						+ Convert.ToString(dr["empcode"]).Trim().PadRight(4).Substring(0, 4)
						+ " "
						+ Convert.ToString(dr["rbtype"]).Trim().PadRight(6).Substring(0, 6)
						+ Convert.ToString(dr["debitamt"]).Trim().PadRight(11).Substring(0, 11)
						+ Convert.ToString(dr["transdate"]).Trim().PadRight(17).Substring(0, 17)
						+ " "
						+ Convert.ToString(dr["creditamt"]).Trim().PadRight(11).Substring(0, 11)
						+ Convert.ToString(dr["narration"]).Trim().PadRight(45)
						+ lcCrAmt.Trim().PadLeft(13)
						+ lcDrAmt.Trim().PadLeft(17)
						+ lcCondensemodeoff;

					// Each non-empty print narration is appended to the same string, indented by
					// 100 spaces, so one WritetoFile call carries the row and its extra lines.
					if (dr["PRINTNARRATION1"].ToString() != "")
					{
						lcBodyLine = lcBodyLine + lcCpi12 + lcCondensemode + "".PadRight(100) + dr["PRINTNARRATION1"].ToString() + lcCondensemodeoff;
					}

					if (dr["PRINTNARRATION2"].ToString() != "")
					{
						lcBodyLine = lcBodyLine + lcCpi12 + lcCondensemode + "".PadRight(100) + dr["PRINTNARRATION2"].ToString() + lcCondensemodeoff;
					}

					if (dr["PRINTNARRATION3"].ToString() != "")
					{
						lcBodyLine = lcBodyLine + lcCpi12 + lcCondensemode + "".PadRight(100) + dr["PRINTNARRATION3"].ToString() + lcCondensemodeoff;
					}


					WritetoFile(lnSameLine, lcBodyLine);

					// Balance is debit sum minus credit sum. After rows with tcramt 500 and tdramt
					// 200 it is 300, shown as 300.00 Dr. A negative result is shown by its
					// magnitude with Cr.
					_loCrAmtAmt = _loDrAmtAmt - _lnTotalCrAmt;

					if (_loCrAmtAmt > 0)
					{
						loDrCrTotal = Math.Abs(Convert.ToDouble(_loCrAmtAmt)).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + " Dr.";
					}
					else if (_loCrAmtAmt < 0)
					{
						loDrCrTotal = Math.Abs(Convert.ToDouble(_loCrAmtAmt * -1)).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + " Cr.";
					}
					else
					{
						loDrCrTotal = "0.00";
					}

					// loDrCrTotal stays null until a row is printed, and it is not
					// reset per copy, so later copies start from the previous copy's last balance
					// until a row changes it.
					if (loDrCrTotal == null)
						loDrCrTotal = "0.00";

					// Counts one line per row, however many narration lines were appended.
					lnPlineno = lnPlineno + 1;
				}

				// With no rows on the first copy, the balance text is still null here, and PadLeft
				// below would throw on it.
				if (loDrCrTotal == null)
					loDrCrTotal = "0.00";

				WritetoFile(1, lcCpi12 + lcCondensemode + new String('-', 175) + lcCondensemodeoff);

				lcPrintLine = lcCpi12 + lcCondensemode + "Total Balance=" + loDrCrTotal.PadLeft(165);
				WritetoFile(1, lcPrintLine);

				WritetoFile(1, lcCpi12 + lcCondensemode + new String('-', 175) + lcCondensemodeoff);

			}

			SW.Flush();
			SW.Close();
		}

		private void AddHeading(string vcBrCdBr, string vcBrCdInit)
		{
			// All heading text is rebuilt on each call, so the date range and codes come from the
			// base fields current at that moment.
			lcReportnumber = "REPORT NO: ANYLAeco010";

			lcReportHeading = lcCpi12 + lcCondensemode + " LEDGER  AS ON ";

			lcDateFrom = lcCpi12 + lcCondensemode + "Selection= "
				+ tdStartdate.ToString("dd/MM/yyyy") + " TO "
				+ tdEnddate.ToString("dd/MM/yyyy")
				+ " ZONE: " + tcZonecode + " REG: " + tcRegioncode
				+ " REG: " + tcBranchcode + " REG: " + tcExchangecode
				+ " REG: " + tcProductcode;

			lcDataHeading = lcCpi12 + lcCondensemode + "DATE    V.NO             REF.NO        NARRATION        EMP.ID    TR. TYPE   DRAMT        CRAMT          CODE NAME                                                            CRAMT        DEBITAMT";

			base.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 184, true, true, false, false);

			// Only continuation pages show the balance brought forward from the previous page's
			// footer.
			if (lnPageno >= 2)
			{
				lcPrintLine = lcCpi12 + lcCondensemode + "Balance B/F= " + loDrCrTotal.PadLeft(145);
				WritetoFile(1, lcPrintLine);
				_lnTotalDrAmt = 0;
			}

			// The line counter restarts past the heading block, so the next page break is measured
			// from this point.
			lnPlineno = 12 + lnExtraline;
		}

		private void PageBreak(string voucherno, string transdate, string narration)
		{
			// The footer carries the balance text as it stood at the break and is handed to the
			// base with the same 184 width used for the heading.
			lcPrintLine = lcCpi12 + lcCondensemode + "Total Balance= " + loDrCrTotal.PadLeft(165);


			base.GetPageBreak(lcPrintLine, 184, true);
		}
	}
}
