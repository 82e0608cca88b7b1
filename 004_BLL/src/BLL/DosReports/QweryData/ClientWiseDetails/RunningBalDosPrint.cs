/*
 * Writes a fixed-width, 108-column running balance report of interest calculation rows, grouped by
 * client and account, by branch, or by family. Each public print method on Ledger sets a 45-line
 * page limit. Then, for each requested copy, it resets the line and page counters, prints the
 * header and walks the groups in the order their keys first appear in the input list. Every group
 * gets a heading line, one line per row and a totals block. Page breaks reprint the report header
 * and, inside a group, that group's heading. The line counter, page number and current group
 * heading are fields shared with the inherited printing base, and the writer is closed when a
 * print method finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using BLL;
using Model;

namespace BLL.DosReports.QweryData.ClientWiseDetails
{
	/// <summary>
	/// Holds the Ledger printer as a nested type; the outer instance itself keeps no state of its
	/// own.
	/// </summary>
	public class RunningBalDosPrint : BllDisposable
	{
		#region Constructors

		public RunningBalDosPrint()
		{
			
		}

		#endregion Constructors

		#region Nested Types

		/// <summary>
		/// Builds report text on top of DosPrinting, whose counters lnPlineno, lnPageno and
		/// lnPgbreak and writer SW it reads and updates; each print method closes SW when it is
		/// done.
		/// </summary>
		public class Ledger : DosPrinting
		{
			#region Fields

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private modUser _currUserObj;

			/// <summary>
			/// Heading of the group being printed, kept in a field so page breaks and
			/// GetRunningBalancePageBreak can write it again after it was first printed.
			/// </summary>
			private string lcPrintLine = string.Empty;

			#endregion Fields

			#region Constructors

			/// <summary>
			/// The user object supplies the financial year for the heading and the run date, so it
			/// must be set before any print method runs.
			/// </summary>
			public Ledger(modUser vCurrUserObj)
			{
				CurrUserObj = vCurrUserObj;
			}

			#endregion Constructors

			#region Properties
			

			
			private modUser CurrUserObj
			{
				get { return _currUserObj; }
				set { _currUserObj = value; }
			}
			
			#endregion Properties

			#region Methods

			#region Printing Header

			/// <summary>
			/// Sets the report number, heading, column heading and date-range line, prints them
			/// through GetHeading at 108 columns, then adds 8 to the line counter. Any Header value
			/// other than "Branch Wise" or "Family Wise" gives the client wise heading. Callers
			/// that break a page overwrite the counter with 16 right after this call, so the added
			/// 8 only counts on the first page of a copy.
			/// </summary>
			private void GetRunningBalanceHeader(RunningBalanceCriteria _RunningBalanceCriteria,string Header)
			{
				lcReportnumber = "Report No :";

				if (Header == "Branch Wise")
					lcReportHeading = string.Format("Running Balance Report for Branch Wise for the  F.Y {0}", CurrUserObj.FinancialYear);
				else if (Header == "Family Wise")
					lcReportHeading = string.Format("Running Balance Report for Family Wise for the  F.Y {0}", CurrUserObj.FinancialYear);
				else
					lcReportHeading = string.Format("Running Balance Report for Client Wise for the  F.Y {0}", CurrUserObj.FinancialYear);

				#region Heading

				lcDataHeading = "Client Code";
				lcDataHeading = lcDataHeading + "         FI No";

				// Dates print as dd-MM-yyyy; a blank or whitespace special message adds nothing
				// after the transaction code but the trailing space.
				lcDateFrom = "Report From " + tdStartdate.ToString("dd-MM-yyyy") + " Upto " + tdEnddate.ToString("dd-MM-yyyy") + " T.Code " + tcTransactioncode + " " + (string.IsNullOrWhiteSpace(tcSpecialmessage) ? "" : tcSpecialmessage);

				#endregion Heading

				GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 108, false, false, false, false);

				lnPlineno = lnPlineno + 8;

			}
			#endregion Printing Header

			#region PageBreak
			/// <summary>
			/// Passes the current group heading to GetPageBreak with the flag inverted: true here
			/// becomes false there.
			/// </summary>
			private void GetRunningBalancePageBreak(bool lBottomShowing)
			{
				if (lBottomShowing == false)
				{
					GetPageBreak(lcPrintLine, 108, true);
				}
				else
				{
					GetPageBreak(lcPrintLine, 108, false);
				}
			}
			#endregion  PageBreak

			#region Printing Client Wise
			public void PrintBodyByClient(List<tblInterestCalculation> _listRunningBalEntity, RunningBalanceCriteria _RunningBalanceCriteria)
			{

				lnPgbreak = 45;

				GetOptionSelect(false, "");
				GetRundate(CurrUserObj);

				for (int tnPrintPerCopy = 0; tnPrintPerCopy <= Convert.ToInt32(tnTotcopies) - 1; tnPrintPerCopy++)
				{
					#region Printing Header

					lnPlineno = 0;
					lnPageno = 1;
					tnPageskip = 0;
					int count = 0;

					GetRunningBalanceHeader(_RunningBalanceCriteria, "Client Wise");

					#endregion Printing Header

					#region Printing Body

					// Number of distinct client and account pairs, compared with count to tell
					// whether the group just printed is the last one.
					var transactiongroup = _listRunningBalEntity.GroupBy(s => new { s.CCLIENTCODE, s.FIBSACCT }).Select(
													g => g.Key).Count();

					// Keys come out in the order they first appear in the list, and Where keeps
					// list order, so the input's ordering decides the print order of groups and of
					// rows within each.
					foreach (var clientgroup in _listRunningBalEntity.GroupBy(s => new { s.CCLIENTCODE, s.FIBSACCT }).Select(
													g => g.Key))
					{
						// Rows are picked by client code and account, so each group holds only
						// the rows of its own account.
						var listRunningBalEntityDet = _listRunningBalEntity.Where(vp => vp.CCLIENTCODE.Equals(Convert.ToString(clientgroup.CCLIENTCODE)) && vp.FIBSACCT == clientgroup.FIBSACCT).ToList();

						// Guards the [0] reads below against an empty group.
						if (listRunningBalEntityDet.Count == 0) { continue; }
						if (listRunningBalEntityDet.Count > 0)
						{
							llBottomconfirmation = false;
							// Before a new group heading, once the counter reaches 45 the page is
							// ended, the header printed on a new page and the counter restarted at
							// 16.
							if (lnPlineno >= lnPgbreak)
							{
								GetRunningBalancePageBreak(true);
								lnPageno = lnPageno + 1;
								GetRunningBalanceHeader(_RunningBalanceCriteria, "Client Wise");
								lnPlineno = 16;

							}

							// The account is padded or cut to exactly 43 characters so the term
							// column lines up; an 8-character account gets 35 trailing spaces.
							lcPrintLine = string.Format("Client :{0} A/C :{1} Term :{2}", listRunningBalEntityDet[0].CCLIENTCODE, listRunningBalEntityDet[0].FIBSACCT.PadRight(43).Substring(0, 43), listRunningBalEntityDet[0].CTERMCODE);


							count = count + 1;

							WritetoFile(lnSameLine, lcPrintLine);
							// The group heading is counted as two lines.
							lnPlineno = lnPlineno + 2;

							foreach (tblInterestCalculation obj in listRunningBalEntityDet)
							{
								// Fires only when the heading's two lines pushed the counter to 45
								// or more: at 44 the heading brings it to 46, so the header and
								// this group's heading are reprinted before the first row.
								if (lnPlineno >= lnPgbreak)
								{
									GetRunningBalancePageBreak(true);
									lnPageno += 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Client Wise");
									WritetoFile(lnSameLine, lcPrintLine);
									lnPlineno = 16;
								}

								llBottomconfirmation = false;

								string lcPrintline = "";

								// Fixed-width row: a 10-character date, product code cut to 4,
								// then debit, credit and balance right-aligned in 15 columns each.
								// Next come days padded to 4, then charge interest, credit
								// interest and interest in 12 columns each, with single spaces
								// between. Zero amounts print as blanks, and longer values keep
								// their leftmost characters. With days under five digits the line
								// is 107 characters before the two trailing spaces.
								lcPrintline += obj.DTRANDATE.ToString("dd-MM-yyyy").PadRight(11).Substring(0, 10) + " " + Convert.ToString(obj.NPRODUCTCODE.ToString().PadLeft(4).Substring(0, 4) + " " + Convert.ToString((Convert.ToString((obj.NDRLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NDRLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + Convert.ToString((Convert.ToString((obj.NCRLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCRLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + Convert.ToString((Convert.ToString((obj.NLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + (obj.NNOOFDAYS).ToString().PadLeft(4) + " " + Convert.ToString((Convert.ToString((obj.NCHARGEINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCHARGEINTEREST)))).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToString((Convert.ToString((obj.NCREDITINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCREDITINTEREST)))).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToString((Convert.ToString((obj.NINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NINTEREST)))).Trim().PadLeft(12).Substring(0, 12))))))));
								lcPrintline += " " + "" + " ";

								WritetoFile(lnSameLine, lcPrintline);

								lnPlineno = lnPlineno + 1;
								if (lnPlineno >= lnPgbreak)
								{
									GetRunningBalancePageBreak(true);
									lnPageno = lnPageno + 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Client Wise");
									WritetoFile(lnSameLine, lcPrintLine);	
									lnPlineno = 16;
								}
							}

							PrintTotalAmount(listRunningBalEntityDet);

							// After the totals, a full page breaks only if more groups follow;
							// after the last group the closing rule is written without a new page.
							if (lnPlineno >= lnPgbreak)
							{
								if (count != transactiongroup)
								{
									GetRunningBalancePageBreak(true);
									lnPageno += 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Client Wise");
									// lcPrintLine still holds the heading of the group just
									// totalled, so that heading is what appears on the new page.
									WritetoFile(lnSameLine, lcPrintLine);
									lnPlineno = 16;
								}
							}
						}


						// With PageSkipPerClient set to 1, every group but the last starts on a
						// new page; with three groups, breaks follow the first and second only.
						// This runs even if the overflow check above has just broken the page.
						if (count < transactiongroup)
						{
							if (_RunningBalanceCriteria.PageSkipPerClient == 1)
							{
								GetRunningBalancePageBreak(true);
								lnPageno = lnPageno + 1;
								GetRunningBalanceHeader(_RunningBalanceCriteria, "Client Wise");
								lnPlineno = 16;
							}
						}
					}

					#endregion  Printing Body

					// Closing rule of 108 dashes for this copy.
					WritetoFile(1, new string('-', 108) + "\r\n");



				}

				// Flushed and closed after the last copy, not per copy, so all copies go to the
				// same output in sequence.
				SW.Flush();
				SW.Close();
			}

			#endregion Printing Client Wise

			#region Printing Branch Wise

			/// <summary>
			/// Same flow as PrintBodyByClient, but with one group per distinct branch code and name
			/// pair, headed by both. PageSkipPerClient also drives the per-group page skip here.
			/// </summary>
			public void PrintBodyByBranch(List<tblInterestCalculation> _listRunningBalEntity, RunningBalanceCriteria _RunningBalanceCriteria)
			{
				lnPgbreak = 45;

				GetOptionSelect(false, "");
				GetRundate(CurrUserObj);

				for (int tnPrintPerCopy = 0; tnPrintPerCopy <= Convert.ToInt32(tnTotcopies) - 1; tnPrintPerCopy++)
				{
					#region Printing Header

					lnPlineno = 0;
					lnPageno = 1;
					tnPageskip = 0;
					int count = 0;

					GetRunningBalanceHeader(_RunningBalanceCriteria, "Branch Wise");

					#endregion Printing Header

					#region Printing Body

					// The grouping query is lazy and is evaluated twice, once for Count and once
					// for the loop, over the same list.
					var GetGroup = _listRunningBalEntity.GroupBy(s => new { s.BRCODE, s.Cbranchname }).Select(
													g => g.Key);
					var transactiongroup = GetGroup.Count();

					foreach (var branch in GetGroup)
					{
						// Rows are picked by branch code alone, so each key's list holds every row
						// carrying that code, whatever its branch name.
						var listRunningBalEntityDet = _listRunningBalEntity.Where(vp => vp.BRCODE.Equals(Convert.ToString(branch.BRCODE))).ToList();


						if (listRunningBalEntityDet.Count == 0) { continue; }

						if (listRunningBalEntityDet.Count > 0)
						{
							llBottomconfirmation = false;
							if (lnPlineno >= lnPgbreak)
							{
								GetRunningBalancePageBreak(true);
								lnPageno = lnPageno + 1;
								GetRunningBalanceHeader(_RunningBalanceCriteria, "Branch Wise");
								lnPlineno = 16;
							}

							// Unlike the client heading, the branch name is neither padded nor
							// cut.
							lcPrintLine = string.Format("BR Code :{0} Branch Name {1}", listRunningBalEntityDet[0].BRCODE, listRunningBalEntityDet[0].Cbranchname);

							count = count + 1;

							WritetoFile(lnSameLine, lcPrintLine);
							lnPlineno += 2;

							foreach (tblInterestCalculation obj in listRunningBalEntityDet)
							{
								if (lnPlineno >= lnPgbreak)
								{
									GetRunningBalancePageBreak(true);
									lnPageno = lnPageno + 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Branch Wise");
									WritetoFile(lnSameLine, lcPrintLine);
									lnPlineno = 16;
								}

								llBottomconfirmation = false;

								string lcPrintline = "";

								lcPrintline += obj.DTRANDATE.ToString("dd-MM-yyyy").PadRight(11).Substring(0, 10) + " " + Convert.ToString(obj.NPRODUCTCODE.ToString().PadLeft(4).Substring(0, 4) + " " + Convert.ToString((Convert.ToString((obj.NDRLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NDRLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + Convert.ToString((Convert.ToString((obj.NCRLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCRLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + Convert.ToString((Convert.ToString((obj.NLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + (obj.NNOOFDAYS).ToString().PadLeft(4) + " " + Convert.ToString((Convert.ToString((obj.NCHARGEINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCHARGEINTEREST)))).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToString((Convert.ToString((obj.NCREDITINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCREDITINTEREST)))).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToString((Convert.ToString((obj.NINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NINTEREST)))).Trim().PadLeft(12).Substring(0, 12))))))));
								lcPrintline += " " + "" + " ";

								WritetoFile(lnSameLine, lcPrintline);

								lnPlineno = lnPlineno + 1;
								if (lnPlineno >= lnPgbreak)
								{
									GetRunningBalancePageBreak(true);
									lnPageno = lnPageno + 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Branch Wise");
									WritetoFile(lnSameLine, lcPrintLine);

									lnPlineno = 16;
								}
							}

							PrintTotalAmount(listRunningBalEntityDet);


							if (lnPlineno >= lnPgbreak)
							{
								if (count != transactiongroup)
								{
									GetRunningBalancePageBreak(true);
									lnPageno = lnPageno + 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Branch Wise");
									WritetoFile(lnSameLine, lcPrintLine);
									lnPlineno = 16;
								}
							}

						}

						if (count < transactiongroup)
						{
							if (_RunningBalanceCriteria.PageSkipPerClient == 1)
							{
								GetRunningBalancePageBreak(true);
								lnPageno = lnPageno + 1;
								GetRunningBalanceHeader(_RunningBalanceCriteria, "Branch Wise");
								lnPlineno = 16;
							}
						}
					}

					#endregion  Printing Body

					WritetoFile(1, new string('-', 108) + "\r\n");

				}

				SW.Flush();
				SW.Close();
			}

			#endregion Printing Branch Wise

			#region Printing Family Wise

			/// <summary>
			/// Same flow as the other print methods, grouped by family code and name pair and
			/// headed with both.
			/// </summary>
			public void PrintBodyByFamily(List<tblInterestCalculation> _listRunningBalEntity, RunningBalanceCriteria _RunningBalanceCriteria)
			{
				lnPgbreak = 45;

				GetOptionSelect(false, "");
				GetRundate(CurrUserObj);

				for (int tnPrintPerCopy = 0; tnPrintPerCopy <= Convert.ToInt32(tnTotcopies) - 1; tnPrintPerCopy++)
				{
					#region Printing Header

					lnPlineno = 0;
					lnPageno = 1;
					tnPageskip = 0;
					int count = 0;

					GetRunningBalanceHeader(_RunningBalanceCriteria, "Family Wise");

					#endregion Printing Header

					#region Printing Body

					var GetGroup = _listRunningBalEntity.GroupBy(s => new { s.FAMILY, s.Cfamilyname }).Select(
													g => g.Key);
					var transactiongroup = GetGroup.Count();

					foreach (var family in GetGroup)
					{
						// Rows are picked by family code alone, so each key's list holds every row
						// carrying that code, whatever its family name.
						var listRunningBalEntityDet = _listRunningBalEntity.Where(vp => vp.FAMILY.Equals(Convert.ToString(family.FAMILY))).ToList();


						if (listRunningBalEntityDet.Count == 0) { continue; }

						if (listRunningBalEntityDet.Count > 0)
						{
							llBottomconfirmation = false;
							if (lnPlineno >= lnPgbreak)
							{
								GetRunningBalancePageBreak(true);
								lnPageno = lnPageno + 1;
								GetRunningBalanceHeader(_RunningBalanceCriteria, "Family Wise");
								lnPlineno = 16;
							}

							lcPrintLine = string.Format("Family Code :{0} Family Name {1}", listRunningBalEntityDet[0].FAMILY, listRunningBalEntityDet[0].Cfamilyname);

							count = count + 1;

							WritetoFile(lnSameLine, lcPrintLine);
							lnPlineno += 2;

							foreach (tblInterestCalculation obj in listRunningBalEntityDet)
							{
								if (lnPlineno >= lnPgbreak)
								{
									GetRunningBalancePageBreak(true);
									lnPageno = lnPageno + 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Family Wise");
									WritetoFile(lnSameLine, lcPrintLine);
									lnPlineno = 16;
								}

								llBottomconfirmation = false;

								string lcPrintline = "";

								lcPrintline += obj.DTRANDATE.ToString("dd-MM-yyyy").PadRight(11).Substring(0, 10) + " " + Convert.ToString(obj.NPRODUCTCODE.ToString().PadLeft(4).Substring(0, 4) + " " + Convert.ToString((Convert.ToString((obj.NDRLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NDRLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + Convert.ToString((Convert.ToString((obj.NCRLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCRLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + Convert.ToString((Convert.ToString((obj.NLEDBALANCE == 0) ? "" : (Convert.ToString(string.Format(Global.DosAmtFormat, obj.NLEDBALANCE))))).Trim().PadLeft(15).Substring(0, 15) + " " + (obj.NNOOFDAYS).ToString().PadLeft(4) + " " + Convert.ToString((Convert.ToString((obj.NCHARGEINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCHARGEINTEREST)))).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToString((Convert.ToString((obj.NCREDITINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NCREDITINTEREST)))).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToString((Convert.ToString((obj.NINTEREST == 0) ? "" : Convert.ToString(string.Format(Global.DosAmtFormat, obj.NINTEREST)))).Trim().PadLeft(12).Substring(0, 12))))))));
								lcPrintline += " " + "" + " ";

								WritetoFile(lnSameLine, lcPrintline);

								lnPlineno = lnPlineno + 1;
								if (lnPlineno >= lnPgbreak)
								{
									GetRunningBalancePageBreak(true);
									lnPageno = lnPageno + 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Family Wise");
									WritetoFile(lnSameLine, lcPrintLine);

									lnPlineno = 16;
								}
							}

							PrintTotalAmount(listRunningBalEntityDet);

							if (lnPlineno >= lnPgbreak)
							{
								if (count != transactiongroup)
								{
									GetRunningBalancePageBreak(true);
									lnPageno = lnPageno + 1;
									GetRunningBalanceHeader(_RunningBalanceCriteria, "Family Wise");
									WritetoFile(lnSameLine, lcPrintLine);
									lnPlineno = 16;
								}
							}

						}

						if (count < transactiongroup)
						{
							if (_RunningBalanceCriteria.PageSkipPerClient == 1)
							{
								GetRunningBalancePageBreak(true);
								lnPageno = lnPageno + 1;
								GetRunningBalanceHeader(_RunningBalanceCriteria, "Family Wise");
								lnPlineno = 16;
							}
						}
					}

					#endregion  Printing Body

					WritetoFile(1, new string('-', 108) + "\r\n");

				}

				SW.Flush();
				SW.Close();
			}

			#endregion Printing Family Wise

			/// <summary>
			/// Writes a rule, a totals line wrapped in lcDoubstrikestart and lcDoubstrikeend, and
			/// another rule for one group. Each sum is rounded to 2 places: crtotalInt holds the
			/// debit balance sum, totdramt the credit balance sum and drtotalInt the interest sum.
			/// </summary>
			private void PrintTotalAmount(List<tblInterestCalculation> listRunningBalEntityDet, bool IsTranPrinitng = false)
			{
				decimal drtotalInt = Math.Round(Convert.ToDecimal(listRunningBalEntityDet.Select(c => c.NINTEREST).Sum()), 2);
				decimal crtotalInt = Math.Round(Convert.ToDecimal(listRunningBalEntityDet.Select(c => c.NDRLEDBALANCE).Sum()), 2);
				decimal totdramt = Math.Round(Convert.ToDecimal(listRunningBalEntityDet.Select(c => c.NCRLEDBALANCE).Sum()), 2);
				string lcPrintline = string.Empty;
				WritetoFile(1, new string('-', 108));
				// Only this rule advances the counter; the totals line and the closing rule below
				// add nothing to it.
				lnPlineno = lnPlineno + 1;
				// After "Total" the debit sum takes 15 columns and the credit sum 16, then come 8
				// spaces and the interest sum in 15; zero sums print as blanks.
				lcPrintline = lcPrintline + lcDoubstrikestart + "Total";
				lcPrintline += (Convert.ToString((crtotalInt == 0) ? string.Empty : Convert.ToString(string.Format(Global.DosAmtFormat, crtotalInt))).Trim().PadLeft(15).Substring(0, 15));
				lcPrintline += (Convert.ToString((totdramt == 0) ? string.Empty : Convert.ToString(string.Format(Global.DosAmtFormat, totdramt))).Trim().PadLeft(16).Substring(0, 16));
				lcPrintline += "        ";
				lcPrintline = lcPrintline + (Convert.ToString((drtotalInt == 0) ? string.Empty : Convert.ToString(string.Format(Global.DosAmtFormat, drtotalInt))).Trim().PadLeft(15).Substring(0, 15)) + lcDoubstrikeend + "\r\n";
				WritetoFile(lnSameLine, lcPrintline);
				WritetoFile(1, new string('-', 108));
			}

			#endregion Methods
		}

		#endregion Nested Types
	}
}
