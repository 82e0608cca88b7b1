/*
 * Writes a fixed-width master ledger report, one row per data row, through the inherited
 * DosPrinting writer. PrintBody repeats the report once for each requested copy. It prints a
 * heading first, and again whenever the inherited line counter reaches the page-break limit. Each
 * copy ends with a dashed rule. The inherited output stream is flushed and closed at the end, so
 * PrintBody runs once per writer.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.VisualBasic;

public class UseUnusedChequeDosPrinting
{
	public class Ledger : DosPrinting
	{
		public void PrintBody(DataTable loDataTable)
		{
			GetOptionSelect(false, "");
			// With tnTotcopies zero or less the loop body never runs, yet the stream is still
			// flushed and closed.
			for (int PcopyCounter = 0; PcopyCounter <= tnTotcopies - 1; PcopyCounter++)
			{
				lnPlineno = 0;
				lnPageno = 1;
				tnPageskip = 0;
				Ledger_PrintHeading(tcClientcode, tcClientName, tcBrCode);
				if (tnPageskip == 1) // if a new page is being forced, reset counters.
				{
					lnPlineno = 0;
					lnPageno = 1;
				}

				foreach (DataRow dr in loDataTable.Rows)
				{
					llBottomconfirmation = false;
					if (lnPlineno >= lnPgbreak)
					{
						Ledger_BottomTextBox(dr["clcode"].ToString(), dr["name"].ToString(), "");
						lnPageno = lnPageno + 1;
						Ledger_PrintHeading(dr["clcode"].ToString(), dr["name"].ToString(), "");
					}
					// PadRight followed by Substring forces exact column widths and truncates
					// longer text, so code "A1" becomes "A1" plus 13 spaces, 15 characters in all.
					string pcStringToBeTakenOut = dr["clcode"].ToString().Trim().PadRight(15).Substring(0, 15) + dr["name"].ToString().Trim().PadRight(30).Substring(0, 30) + Convert.ToDouble(dr["opening"]).ToString().PadLeft(8) + Convert.ToDouble(dr["debit"]).ToString().PadLeft(12) + Convert.ToDouble(dr["credit"]).ToString().PadLeft(12) + Convert.ToDouble(dr["coursecharge"]).ToString().PadLeft(10) + Convert.ToDouble(dr["PreviousRegistrationDues"]).ToString().PadLeft(12) + Convert.ToDouble(dr["previousCarry"]).ToString().PadLeft(13) + " ";
					WritetoFile(lnSameLine, pcStringToBeTakenOut);
					lnPlineno = lnPlineno + 1;
				} // datarow
				// The closing rule line ends with a carriage return control character.
				WritetoFile(1, new string('-', 153) + "\r");
			}
			SW.Flush();
			SW.Close();
		}

		private void Ledger_PrintHeading(string pcClientcode, string pcClientName, string pcBrCode)
		{
			lcReportnumber = "MST-017";
			lcReportHeading = "MASTER LEDGER";
			lcDataHeading = "  Code                           Name                                 Opening   Debit        Credit       CourseCharge  PgiPrevChg     CarryFwd";
			lcDateFrom = null;
			// The width 156 passed here matches the width given to GetPageBreak.
			GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);
		}

		private void Ledger_BottomTextBox(string pcClientcode, string pcClientName, String pcBrCode)
		{
			GetPageBreak("\r", 156, true);
		} // function bottomtextbox
	}
}
