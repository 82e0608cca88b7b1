/*
 * Builds one of two long Oracle command texts for a client pledge report, runs it on the shared
 * connection held by the Ldcommon.ldclasslibrary object, and returns the filled DataTable. The
 * caller's integer switches, dates and client filters decide which fixed fragments go into the
 * text, and escaped client codes and names, branch filters and firm values are spliced in at fixed
 * places. When tnAngleselection is 2, the rows are also written to a delimited export file and to
 * a second file with no rows. Both file names are returned through the out parameters, and each
 * file's statistics are recorded with setUserImportFilesstat. Every exit that finds the shared
 * connection open closes it, and failures are reported through gcErrormessage and WriteToErrorLog
 * with a null result.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Oracle.ManagedDataAccess.Client;

namespace jalletro
{
	public partial class Sebienreport
	{
		/// <summary>
		/// Parameters prefixed tn are integer switches compared with 0, 1 or 2, and parameters
		/// prefixed td are dates written into the command text with one shared format fragment. The
		/// result is the filled pledge table on success. It is null when the connection is not
		/// open, when a 32-bit process runs on a 64-bit OS, when the export directory cannot be
		/// created, or when any exception is thrown. The method leaves the shared connection
		/// closed, so a caller must reopen it before the next call.
		/// </summary>
		public DataTable ClientPledgereport(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, 
		int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, DateTime tdSpandate, int tnRecomade, int tnEntireClientDetails, string tcFilepath, out string tcExportfile, int tnSegmentactivation, string tcOperation, DateTime tdHoldingdate, int tnIncludebentopoolstk, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnFutureflag, DateTime tdFuturedate, int tnIgnoreeconfirm, int tnAngleselection, int tnExcludesebiexceptional, int tnDaytodaypledge, out string tcBlankexportfile)
		{
			// Stays null until the last step of the success path, so every early return and the
			// catch branch hand back null.
			DataTable loResulttable = null;
			// Declared outside the try so the catch can pass the last command text built to
			// WriteToErrorLog. That is the pledge query, or the prefix query if the failure came
			// after it was started.
			string lcSql = string.Empty;
			// Declared outside the try so the catch can close a half-written export file. A null
			// value means no file was opened yet.
			StreamWriter loWriter = null;
			// Out parameters must be assigned on every path. Setting them here means early returns
			// and the catch leave both as null, and callers must test for null before opening
			// either file.
			tcExportfile = null;
			tcBlankexportfile = null;
			try
			{
				// Precondition: the caller has already opened gcConn. If it has not, a fragment is
				// appended with += so earlier text in gcErrormessage is kept, and the method
				// returns null without touching the connection.
				if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
				{
					loLdcommon.gcErrormessage += Conversions.ToString(613723);
					loResulttable = null;
				}
				else
				{
					// Rejects a 32-bit process on a 64-bit OS. Unlike the closed-connection case,
					// this replaces gcErrormessage. It also closes the connection, which was open
					// by this point, before returning null.
					if (Environment.Is64BitOperatingSystem)
					{
						if (!Environment.Is64BitProcess)
						{
							loLdcommon.gcErrormessage = Conversions.ToString(205);
							if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
							{
								loLdcommon.gcConn.Close();
							}

							return null;
						}
					}

					// Doubles every single quote so each value can sit inside a quoted literal in
					// the command text, e.g. A'B becomes A''B. Null stays null, so the later
					// emptiness checks still treat the value as missing. Escaping happens only
					// here, and the values are later spliced in unchanged, so a second Replace
					// would double the quotes again.
					tcStartclientcode = tcStartclientcode == null ? null : tcStartclientcode.Replace("'", "''");
					tcEndclientcode = tcEndclientcode == null ? null : tcEndclientcode.Replace("'", "''");
					tcStartclientname = tcStartclientname == null ? null : tcStartclientname.Replace("'", "''");
					tcEndclientname = tcEndclientname == null ? null : tcEndclientname.Replace("'", "''");

					// The branch filter stays empty unless gcBranchid starts with the 24442
					// fragment and is not equal to the 24445 fragment. An empty filter adds
					// nothing wherever it is spliced in.
					string lcBranchfilter = string.Empty;
					if (StringType.StrCmp(Strings.Left(loLdcommon.gcBranchid, 1), Conversions.ToString(24442), false) == 0)
					{
						if (StringType.StrCmp(loLdcommon.gcBranchid, Conversions.ToString(24445), false) != 0)
						{
							if (loLdcommon.gnSubho == 1)
							{
								// When gnSubho is 1, the filter starts with one fragment and lists
								// every entry of gaSubbranchho, each wrapped between the 446363
								// and 8864 fragments.
								lcBranchfilter = Conversions.ToString(25546);
								// Trace for ["A","B",""]. The loop appends A, and because the next
								// entry is non-blank it appends the 24611 separator. It then
								// appends B, sees that the next entry is blank, appends the 24620
								// fragment and stops, so the blank entry is never added. For
								// ["A","B"] the last entry has no successor, so neither fragment
								// follows it.
								for (int lnIndex = 0; lnIndex <= loLdcommon.gaSubbranchho.Length - 1; lnIndex++)
								{
									lcBranchfilter = lcBranchfilter + Conversions.ToString(446363) + loLdcommon.gaSubbranchho[lnIndex] + Conversions.ToString(8864);
									// Guards the look-ahead so the check on the next entry never
									// reads past the end of the array.
									if (lnIndex + 1 <= loLdcommon.gaSubbranchho.Length - 1)
									{
										// Trim means an entry of only spaces counts as blank and
										// ends the list just like an empty one.
										if (StringType.StrCmp(loLdcommon.gaSubbranchho[lnIndex + 1].Trim(), string.Empty, false) != 0)
										{
											lcBranchfilter += Conversions.ToString(24611);
										}
										else
										{
											lcBranchfilter += Conversions.ToString(24620);
											break;
										}
									}
								}
							}
							else
							{
								// Without sub-branches, only gcBranchcode goes into the filter,
								// wrapped between two fragments.
								lcBranchfilter = Conversions.ToString(446570) + loLdcommon.gcBranchcode + Conversions.ToString(8864);
							}
						}
					}

					// tcOperation is escaped like the client fields. Every occurrence of the 371
					// fragment, the same piece placed between export fields, is then replaced by
					// the 14329381 fragment, and the result is wrapped. The same lcOperationfilter
					// is spliced into the pledge query and into the prefix query, so both select
					// the same operations.
					string lcOperationvalues = tcOperation == null ? null : tcOperation.Replace("'", "''");
					// Strings.Replace with start 1, count -1 and CompareMethod.Binary replaces
					// every occurrence from the first character and compares case-sensitively.
					string lcOperationfilter = Conversions.ToString(14329336) + Strings.Replace(lcOperationvalues, Conversions.ToString(371), Conversions.ToString(14329381), 1, -1, CompareMethod.Binary) + Conversions.ToString(417);
					// These three filters belong to three sections of the query: pledge, holding
					// and balance. Each one is later appended after the 5262 fragment in its own
					// section.
					string lcPledgefilter = string.Empty;
					string lcHoldingfilter = string.Empty;
					string lcBalancefilter = string.Empty;
					// A non-empty client filter goes through Inputstringsplitter once per section,
					// with a different selector number for each. Pledge uses 26, or 39 when
					// tnDaytodaypledge is non-zero, holding uses 25 and balance uses 24. The
					// result becomes the start of that section's filter.
					if (!string.IsNullOrEmpty(tcClientfilter))
					{
						if (tnDaytodaypledge == 0)
						{
							lcPledgefilter = loLdcommon.Inputstringsplitter(tcClientfilter, 26);
						}
						else
						{
							lcPledgefilter = loLdcommon.Inputstringsplitter(tcClientfilter, 39);
						}

						lcHoldingfilter = loLdcommon.Inputstringsplitter(tcClientfilter, 25);
						lcBalancefilter = loLdcommon.Inputstringsplitter(tcClientfilter, 24);
					}

					// The client code range applies only when both start and end codes are
					// non-empty, so a start code with no end code adds nothing. The range is
					// appended after the splitter output, so both restrictions apply together.
					if (!string.IsNullOrEmpty(tcStartclientcode))
					{
						if (!string.IsNullOrEmpty(tcEndclientcode))
						{
							// The pledge range uses different fragments for the two query variants
							// chosen by tnDaytodaypledge, matching the fragments each variant uses
							// elsewhere.
							if (tnDaytodaypledge == 0)
							{
								lcPledgefilter = lcPledgefilter + Conversions.ToString(14401628) + tcStartclientcode + Conversions.ToString(14401711) + tcEndclientcode + Conversions.ToString(417);
							}
							else
							{
								lcPledgefilter = lcPledgefilter + Conversions.ToString(14401794) + tcStartclientcode + Conversions.ToString(7070851) + tcEndclientcode + Conversions.ToString(417);
							}

							// Holding and balance range fragments are the same for both variants,
							// and like the others they end with the 417 fragment.
							lcHoldingfilter = lcHoldingfilter + Conversions.ToString(10399437) + tcStartclientcode + Conversions.ToString(7070459) + tcEndclientcode + Conversions.ToString(417);
							lcBalancefilter = lcBalancefilter + Conversions.ToString(10258369) + tcStartclientcode + Conversions.ToString(10258418) + tcEndclientcode + Conversions.ToString(417);
						}
					}

					// This one table is both the export source and the value returned, so rows
					// skipped in the export are still returned to the caller.
					DataTable loPledgedata = new DataTable();
					lcSql = string.Empty;
					// tnDaytodaypledge chooses between two variants of the query. Both append most
					// fragments in the same order and differ at only a few points: the second
					// fragment, the financial-year lead-in, one fragment in the holding section,
					// one operation-dependent fragment, an extra block before the pledge section,
					// and one column fragment. A change to a shared part must be made in both
					// branches to keep them in step.
					if (tnDaytodaypledge == 0)
					{
						lcSql += Conversions.ToString(14401883);
						lcSql += Conversions.ToString(14401930);
						lcSql += Conversions.ToString(14402062);
						lcSql += Conversions.ToString(398684);
						lcSql += Conversions.ToString(14402155);
						lcSql += Conversions.ToString(8633221);
						lcSql += Conversions.ToString(14402291);
						lcSql += Conversions.ToString(14402402);
						lcSql += Conversions.ToString(14402544);
						lcSql += Conversions.ToString(14255856);
						lcSql += Conversions.ToString(14402678);
						lcSql += Conversions.ToString(14402818);
						lcSql += Conversions.ToString(14402972);
						lcSql += Conversions.ToString(14403112);
						// Integer switches are appended as their decimal text. For example,
						// tnIncludemarginaccount = 1 puts "1" between the 14403270 and 14403317
						// fragments.
						lcSql = lcSql + Conversions.ToString(14403270) + tnIncludemarginaccount + Conversions.ToString(14403317);
						// The numeric gnFinancialyear is used here. The later prefix query uses
						// the string gcFinancialyear instead.
						lcSql = lcSql + Conversions.ToString(8651674) + loLdcommon.gnFinancialyear + Conversions.ToString(5262);
						lcSql += Conversions.ToString(14403382);
						lcSql += Conversions.ToString(14403530);
						lcSql += Conversions.ToString(14403686);
						// When tnExcludesebiexceptional is 1, extra fragments are added at many
						// points across the balance, spread, holding and pledge sections. Any
						// other value adds none of them, so a change to one of these insertions
						// should be checked against the others driven by the same flag.
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14403844);
							lcSql += Conversions.ToString(14403967);
							lcSql += Conversions.ToString(14404111);
						}

						// The firm number closes with the 8864 fragment, the same closing piece
						// used for the branch code and client names.
						lcSql = lcSql + Conversions.ToString(14404251) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						// Every date in both queries is formatted with the 1989 fragment, so all
						// dates appear in one textual form, here closed by the 27717 fragment.
						lcSql = lcSql + Conversions.ToString(11965605) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						lcSql += Conversions.ToString(14330923);
						// tnRecomade is written twice, with a different surrounding fragment each
						// time.
						lcSql = lcSql + Conversions.ToString(14331111) + tnRecomade + Conversions.ToString(14257754);
						lcSql = lcSql + Conversions.ToString(14331303) + tnRecomade + Conversions.ToString(14257951);
						// tnReconciledbalanceonly is also written twice in one step. Passing 0 or
						// 1 puts that digit in both places.
						lcSql = lcSql + Conversions.ToString(14331495) + tnReconciledbalanceonly + Conversions.ToString(6141483) + tnReconciledbalanceonly + Conversions.ToString(26674);
						// The balance filter always follows the 5262 fragment. When the filter is
						// empty, only that fragment is added.
						lcSql = lcSql + Conversions.ToString(5262) + lcBalancefilter;
						// The name range applies only when both names are non-empty.
						// StringType.StrCmp treats null as empty, so a null name also skips it.
						// The same check is repeated in the holding, bentopool and pledge
						// sections.
						if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
						{
							lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
							lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
						}

						// Closes the balance section. The fragments that follow build the next
						// section, which has its own firm and date conditions.
						lcSql += Conversions.ToString(14404326);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14340178);
						}

						lcSql += Conversions.ToString(1721566);
						lcSql += Conversions.ToString(14332793);
						lcSql += Conversions.ToString(14404453);
						lcSql += Conversions.ToString(14404518);
						lcSql += Conversions.ToString(14404591);
						lcSql += Conversions.ToString(14404646);
						lcSql += Conversions.ToString(14404745);
						lcSql += Conversions.ToString(14404860);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14404943);
							lcSql += Conversions.ToString(14405070);
							lcSql += Conversions.ToString(14405220);
						}

						// This section filters by firm number and by the transaction date twice,
						// each time with a different lead-in fragment.
						lcSql = lcSql + Conversions.ToString(8660319) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14405366);
						lcSql = lcSql + Conversions.ToString(8660509) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						lcSql = lcSql + Conversions.ToString(14405459) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14340178);
						}

						lcSql += Conversions.ToString(14405570);
						lcSql += Conversions.ToString(14405611);
						lcSql += Conversions.ToString(14405696);
						lcSql += Conversions.ToString(9021431);
						lcSql += Conversions.ToString(14405747);
						lcSql += Conversions.ToString(14406031);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14404943);
							lcSql += Conversions.ToString(14406130);
							lcSql += Conversions.ToString(14406290);
						}

						lcSql = lcSql + Conversions.ToString(14406450) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						// tdSpandate is used only at this point in each variant.
						lcSql = lcSql + Conversions.ToString(14406555) + tdSpandate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14406674);
						}

						lcSql += Conversions.ToString(9601456);
						lcSql += Conversions.ToString(14406793);
						lcSql += Conversions.ToString(14406894);
						lcSql += Conversions.ToString(14406941);
						lcSql += Conversions.ToString(14407046);
						lcSql += Conversions.ToString(14407151);
						lcSql += Conversions.ToString(14407254);
						lcSql += Conversions.ToString(11584);
						// tnIncludemarginaccount is written here a second time, with a different
						// closing fragment than in the balance section.
						lcSql = lcSql + Conversions.ToString(14407404) + tnIncludemarginaccount + Conversions.ToString(1721820);
						lcSql += Conversions.ToString(14407477);
						lcSql += Conversions.ToString(14407609);
						lcSql += Conversions.ToString(460702);
						lcSql += Conversions.ToString(14407680);
						lcSql += Conversions.ToString(14407767);
						lcSql += Conversions.ToString(14407852);
						lcSql += Conversions.ToString(14407963);
						lcSql += Conversions.ToString(14408111);
						lcSql += Conversions.ToString(14408214);
						lcSql += Conversions.ToString(2400215);
						lcSql += Conversions.ToString(14408364);
						lcSql += Conversions.ToString(14408407);
						lcSql += Conversions.ToString(14408494);
						lcSql += Conversions.ToString(14408597);
						// The firm number is spliced in again for this section. Each section
						// carries its own firm condition.
						lcSql = lcSql + Conversions.ToString(1193605) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(1193688);
						lcSql += Conversions.ToString(14408656);
						lcSql += Conversions.ToString(14348683);
						lcSql += Conversions.ToString(14408767);
						// Both tnIncludebentopoolstk and tnEntireClientDetails must be 1 to choose
						// the 14408838 fragment. Any other combination chooses 14408895. The same
						// combined test gates the two bentopool blocks further on.
						if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(14408838);
						}
						else
						{
							lcSql += Conversions.ToString(14408895);
						}

						lcSql += Conversions.ToString(14408940);
						lcSql += Conversions.ToString(14409047);
						lcSql += Conversions.ToString(14409142);
						lcSql += Conversions.ToString(14409245);
						lcSql += Conversions.ToString(14409379);
						lcSql += Conversions.ToString(14409496);
						lcSql += Conversions.ToString(4387608);
						lcSql += Conversions.ToString(14409692);
						lcSql += Conversions.ToString(14409793);
						lcSql += Conversions.ToString(14409931);
						lcSql += Conversions.ToString(14410050);
						// tnIncludebenmarginaccount appears only here in each variant, closed by
						// the 26674 fragment.
						lcSql = lcSql + Conversions.ToString(14410177) + tnIncludebenmarginaccount + Conversions.ToString(26674);
						lcSql += Conversions.ToString(14410307);
						lcSql += Conversions.ToString(14410388);
						// The two choices differ only in their first fragment. Both end with
						// tdMarketdate in the shared date format.
						if (tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(1687121);
							lcSql += Conversions.ToString(14410505);
							lcSql += Conversions.ToString(14410628);
							lcSql = lcSql + Conversions.ToString(441879) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						}
						else
						{
							lcSql += Conversions.ToString(14410735);
							lcSql += Conversions.ToString(14410505);
							lcSql += Conversions.ToString(14410628);
							lcSql = lcSql + Conversions.ToString(441879) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						}

						lcSql += Conversions.ToString(11020504);
						// The firm number is spliced in twice in this holding section, first
						// between the 14410826 and 8864 fragments, then after the 408187 fragment.
						lcSql = lcSql + Conversions.ToString(14410826) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14410911);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14404943);
							lcSql += Conversions.ToString(14411026);
							lcSql += Conversions.ToString(14411166);
						}

						lcSql = lcSql + Conversions.ToString(408187) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						// Only this variant adds a fragment when the first character of
						// tcOperation matches the 568771 fragment. The variant for non-zero
						// tnDaytodaypledge has no such step.
						if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568771), false) == 0)
						{
							lcSql += Conversions.ToString(14411308);
						}

						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14340178);
						}

						// With tnEntireClientDetails set to 1, holdings are matched on
						// tdHoldingdate. Otherwise they are matched on tdTransactiondate, so
						// tdHoldingdate is ignored.
						if (tnEntireClientDetails == 1)
						{
							lcSql = lcSql + Conversions.ToString(14411476) + tdHoldingdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(1706228);
						}
						else
						{
							lcSql = lcSql + Conversions.ToString(14411476) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(1706228);
						}

						// The future date and tnFutureflag are always appended, whatever
						// tnFutureflag's value. The flag's digit goes into the text and the date
						// is formatted either way.
						lcSql = lcSql + Conversions.ToString(14411569) + tdFuturedate.ToString(Conversions.ToString(1989)) + Conversions.ToString(248299);
						lcSql = lcSql + Conversions.ToString(14411656) + tnFutureflag + Conversions.ToString(14411689);
						// This fragment is added only in the variant where tnDaytodaypledge is 0.
						lcSql += Conversions.ToString(1863255);
						// Every occurrence of the 3189125 fragment in lcBranchfilter is replaced
						// by the 7092698 fragment for this section only. The variable itself is
						// unchanged, so each later use starts from the original text.
						lcSql = lcSql + Conversions.ToString(2095286) + Strings.Replace(lcBranchfilter, Conversions.ToString(3189125), Conversions.ToString(7092698), 1, -1, CompareMethod.Binary);
						// The holding filter, which holds the splitter output plus any code range,
						// follows the 5262 fragment.
						lcSql = lcSql + Conversions.ToString(5262) + lcHoldingfilter;
						if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
						{
							lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
							lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
						}

						lcSql += Conversions.ToString(14411752);
						lcSql += Conversions.ToString(14411835);
						lcSql += Conversions.ToString(14411912);
						lcSql += Conversions.ToString(14412015);
						lcSql += Conversions.ToString(14412096);
						// When both flags are 1, an extra block repeats the holding-section
						// pattern: firm, branch filter, holding filter and name range. It also
						// adds the bentopool date window and the transaction date.
						if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(1455163);
							lcSql += Conversions.ToString(14412203);
							lcSql += Conversions.ToString(14412308);
							lcSql += Conversions.ToString(14412401);
							lcSql += Conversions.ToString(14412502);
							lcSql += Conversions.ToString(14412603);
							lcSql += Conversions.ToString(14412718);
							lcSql += Conversions.ToString(7164683);
							lcSql += Conversions.ToString(14336769);
							lcSql += Conversions.ToString(14336858);
							lcSql += Conversions.ToString(14338666);
							lcSql += Conversions.ToString(14338804);
							lcSql += Conversions.ToString(14338956);
							lcSql += Conversions.ToString(11020504);
							lcSql = lcSql + Conversions.ToString(14410826) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
							lcSql += Conversions.ToString(14410911);
							lcSql += Conversions.ToString(9095507);
							lcSql += Conversions.ToString(14339110);
							lcSql += Conversions.ToString(1260072);
							lcSql += Conversions.ToString(14339231);
							lcSql += Conversions.ToString(1260296);
							if (tnEntireClientDetails == 1)
							{
								lcSql += Conversions.ToString(14412882);
								lcSql += Conversions.ToString(14412997);
								lcSql += Conversions.ToString(14410628);
								lcSql = lcSql + Conversions.ToString(441879) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
							}
							else
							{
								lcSql += Conversions.ToString(14413124);
								lcSql += Conversions.ToString(14413217);
								lcSql += Conversions.ToString(14413342);
								lcSql = lcSql + Conversions.ToString(14413451) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
							}

							lcSql = lcSql + Conversions.ToString(1778296) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
							lcSql += Conversions.ToString(14339342);
							lcSql += Conversions.ToString(14339423);
							// tdBentopoolstartdate and tdBentopoolenddate are read only inside
							// this block and are ignored whenever the block is skipped.
							lcSql = lcSql + Conversions.ToString(14339506) + tdBentopoolstartdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2010);
							lcSql = lcSql + Conversions.ToString(10854200) + tdBentopoolenddate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2010);
							lcSql += Conversions.ToString(14339595);
							lcSql += Conversions.ToString(14339656);
							lcSql += Conversions.ToString(8029641);
							lcSql += Conversions.ToString(14339719);
							lcSql += Conversions.ToString(14339820);
							lcSql += Conversions.ToString(14339913);
							lcSql += Conversions.ToString(14340004);
							lcSql = lcSql + Conversions.ToString(14340089) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2010);
							lcSql += Conversions.ToString(14340178);
							lcSql = lcSql + Conversions.ToString(2095286) + Strings.Replace(lcBranchfilter, Conversions.ToString(3189125), Conversions.ToString(7092698), 1, -1, CompareMethod.Binary);
							lcSql = lcSql + Conversions.ToString(5262) + lcHoldingfilter;
							if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
							{
								lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
								lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
							}

							lcSql += Conversions.ToString(14411752);
							lcSql += Conversions.ToString(14411835);
							lcSql += Conversions.ToString(14411912);
							lcSql += Conversions.ToString(14412015);
							lcSql += Conversions.ToString(14413556);
						}

						// The 65466 fragment is always added, whether or not the bentopool block
						// ran.
						lcSql += Conversions.ToString(65466);
						// A second block gated by the same two flags, adding only fixed fragments
						// with no values.
						if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(14413633);
							lcSql += Conversions.ToString(14413668);
							lcSql += Conversions.ToString(14413785);
							lcSql += Conversions.ToString(14413890);
							lcSql += Conversions.ToString(14413999);
							lcSql += Conversions.ToString(14414118);
							lcSql += Conversions.ToString(14414215);
							lcSql += Conversions.ToString(14414340);
							lcSql += Conversions.ToString(38639);
							lcSql += Conversions.ToString(14414425);
							lcSql += Conversions.ToString(14414518);
							lcSql += Conversions.ToString(14414605);
							lcSql += Conversions.ToString(14414694);
							lcSql += Conversions.ToString(36354);
						}

						// This is the start of the pledge section. It uses tdMarketdate, the firm
						// number in two places, the transaction date, lcPledgefilter and the name
						// range, in that order.
						lcSql += Conversions.ToString(14414775);
						lcSql += Conversions.ToString(14414822);
						lcSql += Conversions.ToString(14414960);
						lcSql += Conversions.ToString(14415102);
						lcSql += Conversions.ToString(14415236);
						lcSql += Conversions.ToString(14415357);
						lcSql += Conversions.ToString(14415478);
						lcSql += Conversions.ToString(291925);
						lcSql += Conversions.ToString(14415579);
						lcSql += Conversions.ToString(14415741);
						lcSql += Conversions.ToString(14415937);
						lcSql += Conversions.ToString(291925);
						lcSql += Conversions.ToString(14415579);
						lcSql += Conversions.ToString(14416038);
						lcSql += Conversions.ToString(14416234);
						lcSql += Conversions.ToString(291925);
						lcSql += Conversions.ToString(14416398);
						lcSql += Conversions.ToString(14416560);
						lcSql += Conversions.ToString(14416756);
						lcSql += Conversions.ToString(14416883);
						lcSql += Conversions.ToString(14417031);
						lcSql += Conversions.ToString(14417158);
						lcSql += Conversions.ToString(14417314);
						lcSql += Conversions.ToString(14417415);
						lcSql += Conversions.ToString(14417623);
						lcSql += Conversions.ToString(14417736);
						lcSql += Conversions.ToString(14417861);
						lcSql += Conversions.ToString(14418043);
						lcSql += Conversions.ToString(14418229);
						lcSql += Conversions.ToString(11975240);
						lcSql += Conversions.ToString(14418407);
						lcSql += Conversions.ToString(14418579);
						// tdMarketdate here closes with the 2454889 fragment rather than the 27717
						// fragment used in the earlier sections.
						lcSql = lcSql + Conversions.ToString(14344555) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2454889);
						lcSql += Conversions.ToString(14418737);
						lcSql += Conversions.ToString(14418848);
						lcSql += Conversions.ToString(14419024);
						lcSql += Conversions.ToString(14419204);
						lcSql += Conversions.ToString(401738);
						lcSql = lcSql + Conversions.ToString(13047899) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14419309);
						lcSql = lcSql + Conversions.ToString(14344668) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql = lcSql + Conversions.ToString(14419457) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2454889);
						// The pledge filter built from Inputstringsplitter and the code range is
						// spliced in here, after the 5262 fragment.
						lcSql = lcSql + Conversions.ToString(5262) + lcPledgefilter;
						if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
						{
							lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
							lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
						}

						lcSql += Conversions.ToString(31290);
						lcSql += Conversions.ToString(14419570);
						lcSql += Conversions.ToString(14419621);
						lcSql += Conversions.ToString(13018659);
						lcSql += Conversions.ToString(14419732);
						lcSql += Conversions.ToString(14419857);
						lcSql += Conversions.ToString(7858596);
						lcSql += Conversions.ToString(14419962);
						lcSql += Conversions.ToString(14420035);
						lcSql += Conversions.ToString(13018659);
						lcSql += Conversions.ToString(14420112);
						lcSql += Conversions.ToString(14419857);
						lcSql += Conversions.ToString(7858596);
						lcSql += Conversions.ToString(14419962);
						lcSql += Conversions.ToString(14420235);
						lcSql += Conversions.ToString(14420312);
						lcSql += Conversions.ToString(1708595);
						lcSql += Conversions.ToString(14420381);
						lcSql += Conversions.ToString(14350545);
						lcSql += Conversions.ToString(14350594);
						lcSql += Conversions.ToString(14350740);
						lcSql += Conversions.ToString(14350859);
						lcSql += Conversions.ToString(14350964);
						lcSql += Conversions.ToString(14351128);
						lcSql = lcSql + Conversions.ToString(14351276) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						// lcOperationfilter sits between the 15616 and 14351387 fragments. The
						// same filter text is reused in the prefix query, so both queries see the
						// same operation list.
						lcSql = lcSql + Conversions.ToString(15616) + lcOperationfilter + Conversions.ToString(14351387);
						lcSql += Conversions.ToString(14068885);
						// When tnAngleselection is 2, one fragment is added here and a trailing
						// block is added at the end of the text. The same value is what enables
						// writing the export files.
						if (tnAngleselection == 2)
						{
							lcSql += Conversions.ToString(14420476);
						}

						lcSql += Conversions.ToString(14420521);
						lcSql += Conversions.ToString(14420620);
						lcSql += Conversions.ToString(398684);
						lcSql += Conversions.ToString(14420719);
						lcSql += Conversions.ToString(14420834);
						lcSql += Conversions.ToString(14420990);
						lcSql += Conversions.ToString(14421146);
						lcSql += Conversions.ToString(14421302);
						lcSql += Conversions.ToString(14421442);
						lcSql += Conversions.ToString(14421561);
						lcSql += Conversions.ToString(14421713);
						lcSql += Conversions.ToString(14421853);
						lcSql += Conversions.ToString(14421993);
						lcSql += Conversions.ToString(14422133);
						lcSql += Conversions.ToString(14422269);
						lcSql += Conversions.ToString(14422417);
						lcSql += Conversions.ToString(14422573);
						lcSql += Conversions.ToString(14422719);
						lcSql += Conversions.ToString(14422832);
						lcSql += Conversions.ToString(14422972);
						lcSql += Conversions.ToString(14423087);
						lcSql += Conversions.ToString(14423247);
						lcSql += Conversions.ToString(14423401);
						lcSql += Conversions.ToString(14423575);
						lcSql += Conversions.ToString(14423749);
						lcSql += Conversions.ToString(14423923);
						lcSql += Conversions.ToString(14424081);
						lcSql += Conversions.ToString(14424219);
						lcSql += Conversions.ToString(14424389);
						lcSql += Conversions.ToString(14424551);
						lcSql += Conversions.ToString(14424662);
						lcSql += Conversions.ToString(14424763);
						lcSql += Conversions.ToString(14424864);
						lcSql += Conversions.ToString(14424963);
						lcSql += Conversions.ToString(14425062);
						lcSql += Conversions.ToString(14425163);
						lcSql += Conversions.ToString(14425272);
						lcSql += Conversions.ToString(14425379);
						lcSql += Conversions.ToString(14425561);
						lcSql += Conversions.ToString(14425676);
						lcSql += Conversions.ToString(14425816);
						lcSql += Conversions.ToString(14425917);
						lcSql += Conversions.ToString(14426053);
						lcSql += Conversions.ToString(14426180);
						lcSql += Conversions.ToString(14426269);
						lcSql += Conversions.ToString(14426382);
						// The two choices differ in both count and content: six fragments when
						// tnEntireClientDetails is 1, five different ones otherwise.
						if (tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(14426457);
							lcSql += Conversions.ToString(14426540);
							lcSql += Conversions.ToString(14426661);
							lcSql += Conversions.ToString(14426760);
							lcSql += Conversions.ToString(14426887);
							lcSql += Conversions.ToString(14427006);
						}
						else
						{
							lcSql += Conversions.ToString(14427077);
							lcSql += Conversions.ToString(14427162);
							lcSql += Conversions.ToString(14427285);
							lcSql += Conversions.ToString(14427376);
							lcSql += Conversions.ToString(14427506);
						}

						lcSql += Conversions.ToString(401738);
						lcSql = lcSql + Conversions.ToString(9048285) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14427627);
						// These fragments are added only when tnEntireClientDetails is exactly 0.
						// A value such as 2 takes neither this block nor the value-1 branches
						// above.
						if (tnEntireClientDetails == 0)
						{
							lcSql += Conversions.ToString(14427803);
							lcSql += Conversions.ToString(14427904);
							lcSql += Conversions.ToString(14428038);
							lcSql += Conversions.ToString(14428194);
							lcSql += Conversions.ToString(14428342);
						}

						lcSql += Conversions.ToString(10423672);
						lcSql += Conversions.ToString(14428592);
						lcSql = lcSql + Conversions.ToString(1631927) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14428711);
						lcSql = lcSql + Conversions.ToString(14428853) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14428962);
						// With tnSegmentactivation set to 1, two more fragments are added. Any
						// other value adds none.
						if (tnSegmentactivation == 1)
						{
							lcSql += Conversions.ToString(14429098);
							lcSql += Conversions.ToString(14429205);
						}

						lcSql += Conversions.ToString(6173368);
						lcSql = lcSql + Conversions.ToString(14375002) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14429399);
						// tnIgnoreeconfirm chooses one of two fragments for the values 1 and 2.
						// Any other value, including 0, adds nothing at this point.
						if (tnIgnoreeconfirm == 1)
						{
							lcSql += Conversions.ToString(11597940);
						}
						else if (tnIgnoreeconfirm == 2)
						{
							lcSql += Conversions.ToString(11598031);
						}

						lcSql += Conversions.ToString(14429510);
						lcSql = lcSql + Conversions.ToString(14429633) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						// The transaction date appears once more near the end, with its own
						// lead-in fragment.
						lcSql = lcSql + Conversions.ToString(14429736) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2454889);
						lcSql += Conversions.ToString(554651);
						lcSql += Conversions.ToString(14429866);
						lcSql += Conversions.ToString(14429921);
						// This is the trailing block for tnAngleselection 2. It is the last text
						// appended in this variant.
						if (tnAngleselection == 2)
						{
							lcSql += Conversions.ToString(231163);
							lcSql += Conversions.ToString(14429974);
							lcSql += Conversions.ToString(14430067);
							lcSql += Conversions.ToString(14430160);
							lcSql += Conversions.ToString(14430255);
							lcSql += Conversions.ToString(14430366);
							lcSql += Conversions.ToString(14430473);
							lcSql += Conversions.ToString(14430576);
							lcSql += Conversions.ToString(14430683);
							lcSql += Conversions.ToString(14430788);
							lcSql += Conversions.ToString(242738);
							lcSql += Conversions.ToString(14430863);
							lcSql += Conversions.ToString(14430942);
						}
					}
					else
					{
						lcSql += Conversions.ToString(14401883);
						// This is the first point where the variants differ: the 398360 fragment
						// is used in place of the 14401930 fragment.
						lcSql += Conversions.ToString(398360);
						lcSql += Conversions.ToString(14402062);
						lcSql += Conversions.ToString(398684);
						lcSql += Conversions.ToString(14402155);
						lcSql += Conversions.ToString(8633221);
						lcSql += Conversions.ToString(14402291);
						lcSql += Conversions.ToString(14402402);
						lcSql += Conversions.ToString(14402544);
						lcSql += Conversions.ToString(14255856);
						lcSql += Conversions.ToString(14402678);
						lcSql += Conversions.ToString(14402818);
						lcSql += Conversions.ToString(14402972);
						lcSql += Conversions.ToString(14403112);
						lcSql = lcSql + Conversions.ToString(14403270) + tnIncludemarginaccount + Conversions.ToString(14403317);
						// The financial year uses the 4565416 lead-in fragment here instead of the
						// 8651674 fragment.
						lcSql = lcSql + Conversions.ToString(4565416) + loLdcommon.gnFinancialyear + Conversions.ToString(5262);
						lcSql += Conversions.ToString(14403382);
						lcSql += Conversions.ToString(14403530);
						lcSql += Conversions.ToString(14403686);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14403844);
							lcSql += Conversions.ToString(14403967);
							lcSql += Conversions.ToString(14404111);
						}

						lcSql = lcSql + Conversions.ToString(14404251) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql = lcSql + Conversions.ToString(11965605) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						lcSql += Conversions.ToString(14330923);
						lcSql = lcSql + Conversions.ToString(14331111) + tnRecomade + Conversions.ToString(14257754);
						lcSql = lcSql + Conversions.ToString(14331303) + tnRecomade + Conversions.ToString(14257951);
						lcSql = lcSql + Conversions.ToString(14331495) + tnReconciledbalanceonly + Conversions.ToString(6141483) + tnReconciledbalanceonly + Conversions.ToString(26674);
						lcSql = lcSql + Conversions.ToString(5262) + lcBalancefilter;
						if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
						{
							lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
							lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
						}

						lcSql += Conversions.ToString(14404326);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14340178);
						}

						lcSql += Conversions.ToString(1721566);
						lcSql += Conversions.ToString(14332793);
						lcSql += Conversions.ToString(14404453);
						lcSql += Conversions.ToString(14404518);
						lcSql += Conversions.ToString(14404591);
						// An extra fragment in this section exists only in this variant.
						lcSql += Conversions.ToString(14431019);
						lcSql += Conversions.ToString(14404745);
						lcSql += Conversions.ToString(14404860);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14404943);
							lcSql += Conversions.ToString(14405070);
							lcSql += Conversions.ToString(14405220);
						}

						lcSql = lcSql + Conversions.ToString(8660319) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14405366);
						lcSql = lcSql + Conversions.ToString(8660509) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						lcSql = lcSql + Conversions.ToString(14405459) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14340178);
						}

						lcSql += Conversions.ToString(14405570);
						lcSql += Conversions.ToString(14405611);
						lcSql += Conversions.ToString(14405696);
						lcSql += Conversions.ToString(9021431);
						lcSql += Conversions.ToString(14405747);
						lcSql += Conversions.ToString(14406031);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14404943);
							lcSql += Conversions.ToString(14406130);
							lcSql += Conversions.ToString(14406290);
						}

						lcSql = lcSql + Conversions.ToString(14406450) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql = lcSql + Conversions.ToString(14406555) + tdSpandate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14406674);
						}

						lcSql += Conversions.ToString(9601456);
						lcSql += Conversions.ToString(14406793);
						lcSql += Conversions.ToString(14406894);
						lcSql += Conversions.ToString(14406941);
						lcSql += Conversions.ToString(14407046);
						lcSql += Conversions.ToString(14407151);
						lcSql += Conversions.ToString(14407254);
						lcSql += Conversions.ToString(11584);
						lcSql = lcSql + Conversions.ToString(14407404) + tnIncludemarginaccount + Conversions.ToString(1721820);
						lcSql += Conversions.ToString(14407477);
						lcSql += Conversions.ToString(14407609);
						lcSql += Conversions.ToString(460702);
						lcSql += Conversions.ToString(14407680);
						lcSql += Conversions.ToString(14407767);
						lcSql += Conversions.ToString(14407852);
						lcSql += Conversions.ToString(14407963);
						lcSql += Conversions.ToString(14408111);
						lcSql += Conversions.ToString(14408214);
						lcSql += Conversions.ToString(2400215);
						lcSql += Conversions.ToString(14408364);
						lcSql += Conversions.ToString(14408407);
						lcSql += Conversions.ToString(14408494);
						lcSql += Conversions.ToString(14408597);
						lcSql = lcSql + Conversions.ToString(1193605) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(1193688);
						lcSql += Conversions.ToString(14408656);
						lcSql += Conversions.ToString(14348683);
						lcSql += Conversions.ToString(14408767);
						if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(14408838);
						}
						else
						{
							lcSql += Conversions.ToString(14408895);
						}

						lcSql += Conversions.ToString(14408940);
						lcSql += Conversions.ToString(14409047);
						lcSql += Conversions.ToString(14409142);
						lcSql += Conversions.ToString(14409245);
						lcSql += Conversions.ToString(14409379);
						lcSql += Conversions.ToString(14409496);
						lcSql += Conversions.ToString(4387608);
						lcSql += Conversions.ToString(14409692);
						lcSql += Conversions.ToString(14409793);
						lcSql += Conversions.ToString(14409931);
						lcSql += Conversions.ToString(14410050);
						lcSql = lcSql + Conversions.ToString(14410177) + tnIncludebenmarginaccount + Conversions.ToString(26674);
						lcSql += Conversions.ToString(14410307);
						lcSql += Conversions.ToString(14410388);
						if (tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(1687121);
							lcSql += Conversions.ToString(14410505);
							lcSql += Conversions.ToString(14410628);
							lcSql = lcSql + Conversions.ToString(441879) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						}
						else
						{
							lcSql += Conversions.ToString(14410735);
							lcSql += Conversions.ToString(14410505);
							lcSql += Conversions.ToString(14410628);
							lcSql = lcSql + Conversions.ToString(441879) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
						}

						lcSql += Conversions.ToString(11020504);
						lcSql = lcSql + Conversions.ToString(14410826) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14410911);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14404943);
							lcSql += Conversions.ToString(14411026);
							lcSql += Conversions.ToString(14411166);
						}

						// Unlike the first variant, there is no operation-dependent fragment at
						// this point.
						lcSql = lcSql + Conversions.ToString(408187) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						if (tnExcludesebiexceptional == 1)
						{
							lcSql += Conversions.ToString(14340178);
						}

						if (tnEntireClientDetails == 1)
						{
							lcSql = lcSql + Conversions.ToString(14411476) + tdHoldingdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(1706228);
						}
						else
						{
							lcSql = lcSql + Conversions.ToString(14411476) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(1706228);
						}

						lcSql = lcSql + Conversions.ToString(14411569) + tdFuturedate.ToString(Conversions.ToString(1989)) + Conversions.ToString(248299);
						lcSql = lcSql + Conversions.ToString(14411656) + tnFutureflag + Conversions.ToString(14411689);
						// The same branch-filter replacement as in the first variant. There is no
						// extra fragment before it here.
						lcSql = lcSql + Conversions.ToString(2095286) + Strings.Replace(lcBranchfilter, Conversions.ToString(3189125), Conversions.ToString(7092698), 1, -1, CompareMethod.Binary);
						lcSql = lcSql + Conversions.ToString(5262) + lcHoldingfilter;
						if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
						{
							lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
							lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
						}

						lcSql += Conversions.ToString(14411752);
						lcSql += Conversions.ToString(14411835);
						lcSql += Conversions.ToString(14411912);
						lcSql += Conversions.ToString(14412015);
						lcSql += Conversions.ToString(14412096);
						if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(1455163);
							lcSql += Conversions.ToString(14412203);
							lcSql += Conversions.ToString(14412308);
							lcSql += Conversions.ToString(14412401);
							lcSql += Conversions.ToString(14412502);
							lcSql += Conversions.ToString(14412603);
							lcSql += Conversions.ToString(14412718);
							lcSql += Conversions.ToString(7164683);
							lcSql += Conversions.ToString(14336769);
							lcSql += Conversions.ToString(14336858);
							lcSql += Conversions.ToString(14338666);
							lcSql += Conversions.ToString(14338804);
							lcSql += Conversions.ToString(14338956);
							// Compared with the first variant, this bentopool block lacks the
							// firm-number step and a few fixed fragments, but otherwise keeps the
							// same order.
							lcSql += Conversions.ToString(9095507);
							lcSql += Conversions.ToString(14339110);
							lcSql += Conversions.ToString(1260072);
							lcSql += Conversions.ToString(14339231);
							lcSql += Conversions.ToString(1260296);
							if (tnEntireClientDetails == 1)
							{
								lcSql += Conversions.ToString(14412882);
								lcSql += Conversions.ToString(14412997);
								lcSql += Conversions.ToString(14410628);
								lcSql = lcSql + Conversions.ToString(441879) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
							}
							else
							{
								lcSql += Conversions.ToString(14413124);
								lcSql += Conversions.ToString(14413217);
								lcSql += Conversions.ToString(14413342);
								lcSql = lcSql + Conversions.ToString(14413451) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(27717);
							}

							lcSql = lcSql + Conversions.ToString(1778296) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
							lcSql += Conversions.ToString(14339342);
							lcSql += Conversions.ToString(14339423);
							lcSql = lcSql + Conversions.ToString(14339506) + tdBentopoolstartdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2010);
							lcSql = lcSql + Conversions.ToString(10854200) + tdBentopoolenddate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2010);
							lcSql += Conversions.ToString(14339595);
							lcSql += Conversions.ToString(14339656);
							lcSql += Conversions.ToString(14339719);
							lcSql += Conversions.ToString(14339820);
							lcSql += Conversions.ToString(14339913);
							lcSql += Conversions.ToString(14340004);
							lcSql = lcSql + Conversions.ToString(14340089) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2010);
							lcSql += Conversions.ToString(14340178);
							lcSql = lcSql + Conversions.ToString(2095286) + Strings.Replace(lcBranchfilter, Conversions.ToString(3189125), Conversions.ToString(7092698), 1, -1, CompareMethod.Binary);
							lcSql = lcSql + Conversions.ToString(5262) + lcHoldingfilter;
							if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
							{
								lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
								lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
							}

							lcSql += Conversions.ToString(14411752);
							lcSql += Conversions.ToString(14411835);
							lcSql += Conversions.ToString(14411912);
							lcSql += Conversions.ToString(14412015);
							lcSql += Conversions.ToString(14413556);
						}

						lcSql += Conversions.ToString(65466);
						if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(14413633);
							lcSql += Conversions.ToString(14413668);
							lcSql += Conversions.ToString(14413785);
							lcSql += Conversions.ToString(14413890);
							lcSql += Conversions.ToString(14413999);
							lcSql += Conversions.ToString(14414118);
							lcSql += Conversions.ToString(14414215);
							lcSql += Conversions.ToString(14414340);
							lcSql += Conversions.ToString(38639);
							lcSql += Conversions.ToString(14414425);
							lcSql += Conversions.ToString(14414518);
							lcSql += Conversions.ToString(14414605);
							lcSql += Conversions.ToString(14414694);
							lcSql += Conversions.ToString(36354);
						}

						// This block exists only in this variant. It brings in the firm number,
						// closed by the 242985 fragment, and the transaction date before the
						// pledge section.
						lcSql += Conversions.ToString(14341182);
						lcSql += Conversions.ToString(14341233);
						lcSql += Conversions.ToString(14341367);
						lcSql += Conversions.ToString(14341499);
						lcSql += Conversions.ToString(14341643);
						lcSql += Conversions.ToString(14341825);
						lcSql = lcSql + Conversions.ToString(14341957) + loLdcommon.gcFirmnumber + Conversions.ToString(242985);
						lcSql += Conversions.ToString(14342078);
						lcSql = lcSql + Conversions.ToString(2664578) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2010);
						lcSql += Conversions.ToString(14342203);
						lcSql += Conversions.ToString(14342312);
						lcSql += Conversions.ToString(14342421);
						lcSql += Conversions.ToString(146897);
						lcSql += Conversions.ToString(14414775);
						// From here the pledge-section fragments differ from the first variant,
						// while the values spliced in stay the same.
						lcSql += Conversions.ToString(14431157);
						lcSql += Conversions.ToString(14431301);
						lcSql += Conversions.ToString(14431465);
						lcSql += Conversions.ToString(14431605);
						lcSql += Conversions.ToString(14431755);
						lcSql += Conversions.ToString(14431973);
						lcSql += Conversions.ToString(291925);
						lcSql += Conversions.ToString(14432084);
						lcSql += Conversions.ToString(14432252);
						lcSql += Conversions.ToString(14432454);
						lcSql += Conversions.ToString(291925);
						lcSql += Conversions.ToString(14432084);
						lcSql += Conversions.ToString(14432584);
						lcSql += Conversions.ToString(14432786);
						lcSql += Conversions.ToString(14432911);
						lcSql += Conversions.ToString(291925);
						lcSql += Conversions.ToString(14432084);
						lcSql += Conversions.ToString(14433045);
						lcSql += Conversions.ToString(14433247);
						lcSql += Conversions.ToString(14433354);
						lcSql += Conversions.ToString(14433614);
						lcSql += Conversions.ToString(14433727);
						lcSql += Conversions.ToString(14433985);
						lcSql += Conversions.ToString(14434066);
						lcSql += Conversions.ToString(1453986);
						lcSql += Conversions.ToString(14434280);
						lcSql += Conversions.ToString(14434414);
						lcSql += Conversions.ToString(14434594);
						lcSql += Conversions.ToString(14434772);
						lcSql += Conversions.ToString(11975240);
						lcSql += Conversions.ToString(14434962);
						lcSql += Conversions.ToString(14435140);
						lcSql = lcSql + Conversions.ToString(14344555) + tdMarketdate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2454889);
						lcSql += Conversions.ToString(14435304);
						lcSql += Conversions.ToString(14435375);
						lcSql += Conversions.ToString(14435541);
						lcSql += Conversions.ToString(401738);
						lcSql = lcSql + Conversions.ToString(13047899) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14435701);
						lcSql = lcSql + Conversions.ToString(14435855) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql = lcSql + Conversions.ToString(14435962) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2454889);
						lcSql = lcSql + Conversions.ToString(5262) + lcPledgefilter;
						if (StringType.StrCmp(tcStartclientname, string.Empty, false) != 0 && StringType.StrCmp(tcEndclientname, string.Empty, false) != 0)
						{
							lcSql = lcSql + Conversions.ToString(457661) + tcStartclientname + Conversions.ToString(8864);
							lcSql = lcSql + Conversions.ToString(457708) + tcEndclientname + Conversions.ToString(8864);
						}

						lcSql += Conversions.ToString(31290);
						lcSql += Conversions.ToString(14419570);
						lcSql += Conversions.ToString(14419621);
						lcSql += Conversions.ToString(13018659);
						lcSql += Conversions.ToString(14419732);
						lcSql += Conversions.ToString(14419857);
						lcSql += Conversions.ToString(7858596);
						lcSql += Conversions.ToString(14419962);
						lcSql += Conversions.ToString(14420035);
						lcSql += Conversions.ToString(13018659);
						lcSql += Conversions.ToString(14420112);
						lcSql += Conversions.ToString(14419857);
						lcSql += Conversions.ToString(7858596);
						lcSql += Conversions.ToString(14419962);
						lcSql += Conversions.ToString(14420235);
						lcSql += Conversions.ToString(14420312);
						lcSql += Conversions.ToString(1708595);
						lcSql += Conversions.ToString(14420381);
						lcSql += Conversions.ToString(14350545);
						lcSql += Conversions.ToString(14350594);
						lcSql += Conversions.ToString(14350740);
						lcSql += Conversions.ToString(14350859);
						lcSql += Conversions.ToString(14350964);
						lcSql += Conversions.ToString(14351128);
						lcSql = lcSql + Conversions.ToString(14351276) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql = lcSql + Conversions.ToString(15616) + lcOperationfilter + Conversions.ToString(14351387);
						lcSql += Conversions.ToString(14068885);
						if (tnAngleselection == 2)
						{
							lcSql += Conversions.ToString(14420476);
						}

						lcSql += Conversions.ToString(14420521);
						lcSql += Conversions.ToString(14420620);
						lcSql += Conversions.ToString(398684);
						lcSql += Conversions.ToString(14420719);
						lcSql += Conversions.ToString(14420834);
						lcSql += Conversions.ToString(14420990);
						lcSql += Conversions.ToString(14421146);
						lcSql += Conversions.ToString(14421302);
						lcSql += Conversions.ToString(14421442);
						lcSql += Conversions.ToString(14421561);
						lcSql += Conversions.ToString(14421713);
						lcSql += Conversions.ToString(14421853);
						lcSql += Conversions.ToString(14421993);
						lcSql += Conversions.ToString(14422133);
						lcSql += Conversions.ToString(14422269);
						lcSql += Conversions.ToString(14422417);
						lcSql += Conversions.ToString(14422573);
						lcSql += Conversions.ToString(14422719);
						lcSql += Conversions.ToString(14422832);
						lcSql += Conversions.ToString(14422972);
						lcSql += Conversions.ToString(14423087);
						lcSql += Conversions.ToString(14423247);
						lcSql += Conversions.ToString(14423401);
						lcSql += Conversions.ToString(14423575);
						lcSql += Conversions.ToString(14423749);
						lcSql += Conversions.ToString(14423923);
						lcSql += Conversions.ToString(14424081);
						lcSql += Conversions.ToString(14424219);
						lcSql += Conversions.ToString(14424389);
						lcSql += Conversions.ToString(14424551);
						lcSql += Conversions.ToString(14424662);
						lcSql += Conversions.ToString(14424763);
						lcSql += Conversions.ToString(14424864);
						lcSql += Conversions.ToString(14424963);
						lcSql += Conversions.ToString(14425062);
						lcSql += Conversions.ToString(14425163);
						lcSql += Conversions.ToString(14425272);
						lcSql += Conversions.ToString(14425379);
						lcSql += Conversions.ToString(14425561);
						// The only column fragment that differs between the variants in this long
						// run.
						lcSql += Conversions.ToString(14436094);
						lcSql += Conversions.ToString(14425816);
						lcSql += Conversions.ToString(14425917);
						lcSql += Conversions.ToString(14426053);
						lcSql += Conversions.ToString(14426180);
						lcSql += Conversions.ToString(14426269);
						lcSql += Conversions.ToString(14426382);
						if (tnEntireClientDetails == 1)
						{
							lcSql += Conversions.ToString(14426457);
							lcSql += Conversions.ToString(14426540);
							lcSql += Conversions.ToString(14426661);
							lcSql += Conversions.ToString(14426760);
							lcSql += Conversions.ToString(14426887);
							lcSql += Conversions.ToString(14427006);
						}
						else
						{
							lcSql += Conversions.ToString(14427077);
							lcSql += Conversions.ToString(14427162);
							lcSql += Conversions.ToString(14427285);
							lcSql += Conversions.ToString(14427376);
							lcSql += Conversions.ToString(14427506);
						}

						lcSql += Conversions.ToString(401738);
						lcSql = lcSql + Conversions.ToString(9048285) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14427627);
						if (tnEntireClientDetails == 0)
						{
							lcSql += Conversions.ToString(14427803);
							lcSql += Conversions.ToString(14427904);
							lcSql += Conversions.ToString(14428038);
							lcSql += Conversions.ToString(14428194);
							lcSql += Conversions.ToString(14428342);
						}

						lcSql += Conversions.ToString(10423672);
						lcSql += Conversions.ToString(14428592);
						lcSql = lcSql + Conversions.ToString(1631927) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14428711);
						lcSql = lcSql + Conversions.ToString(14428853) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14428962);
						if (tnSegmentactivation == 1)
						{
							lcSql += Conversions.ToString(14429098);
							lcSql += Conversions.ToString(14429205);
						}

						lcSql += Conversions.ToString(6173368);
						lcSql = lcSql + Conversions.ToString(14375002) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql += Conversions.ToString(14429399);
						if (tnIgnoreeconfirm == 1)
						{
							lcSql += Conversions.ToString(11597940);
						}
						else if (tnIgnoreeconfirm == 2)
						{
							lcSql += Conversions.ToString(11598031);
						}

						lcSql += Conversions.ToString(14429510);
						lcSql = lcSql + Conversions.ToString(14429633) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
						lcSql = lcSql + Conversions.ToString(14429736) + tdTransactiondate.ToString(Conversions.ToString(1989)) + Conversions.ToString(2454889);
						lcSql += Conversions.ToString(554651);
						lcSql += Conversions.ToString(14429866);
						lcSql += Conversions.ToString(14429921);
						if (tnAngleselection == 2)
						{
							lcSql += Conversions.ToString(231163);
							lcSql += Conversions.ToString(14429974);
							lcSql += Conversions.ToString(14430067);
							lcSql += Conversions.ToString(14430160);
							lcSql += Conversions.ToString(14430255);
							lcSql += Conversions.ToString(14430366);
							lcSql += Conversions.ToString(14430473);
							lcSql += Conversions.ToString(14430576);
							lcSql += Conversions.ToString(14430683);
							lcSql += Conversions.ToString(14430788);
							lcSql += Conversions.ToString(242738);
							lcSql += Conversions.ToString(14430863);
							lcSql += Conversions.ToString(14430942);
						}
					}

					// The adapter is stored in the shared moDataadapter field on loLdcommon, so it
					// outlives this call and is replaced again by the prefix query. Because gcConn
					// is already open, Fill leaves it open for that next query. The row count Fill
					// returns is not used here.
					loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
					loLdcommon.moDataadapter.Fill(loPledgedata);
					string lcExportpath;
					// An empty or whitespace-only path falls back to Path.GetTempPath(), which
					// ends in a directory separator. A null tcFilepath throws on Trim, and the
					// outer catch then returns null.
					if (StringType.StrCmp(tcFilepath.Trim(), string.Empty, false) == 0)
					{
						lcExportpath = Path.GetTempPath();
					}
					else
					{
						lcExportpath = tcFilepath.Trim();
					}

					// The directory is checked and created even when tnAngleselection is not 2 and
					// no file will be written. Creating it also makes any missing parent
					// directories.
					if (!Directory.Exists(lcExportpath))
					{
						try
						{
							// If creation fails, the error is handled locally rather than in the
							// outer catch. The message wraps the path, the log entry carries the
							// pledge command text, the connection is closed, and null is returned,
							// so the rows already fetched are discarded.
							Directory.CreateDirectory(lcExportpath);
						}
						catch (Exception loDirectoryerror)
						{
							loLdcommon.gcErrormessage = Conversions.ToString(443002) + lcExportpath + Conversions.ToString(443029);
							loLdcommon.WriteToErrorLog(Conversions.ToString(14436215), loDirectoryerror.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, Conversions.ToString(5262), lcSql);
							if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
							{
								loLdcommon.gcConn.Close();
							}

							return null;
						}
					}

					// A second query, filtered by the string financial year, firm number and the
					// same operation filter, supplies the prefix placed at the start of every
					// export file name.
					DataTable loPrefixdata = new DataTable();
					lcSql = Conversions.ToString(14328208);
					lcSql += Conversions.ToString(21257);
					lcSql += Conversions.ToString(14328340);
					lcSql += Conversions.ToString(6727502);
					lcSql += Conversions.ToString(14328441);
					lcSql += Conversions.ToString(14328575);
					lcSql = lcSql + Conversions.ToString(14328700) + loLdcommon.gcFinancialyear + Conversions.ToString(8864);
					lcSql = lcSql + Conversions.ToString(14328791) + loLdcommon.gcFirmnumber + Conversions.ToString(8864);
					lcSql = lcSql + Conversions.ToString(14436252) + lcOperationfilter;
					lcSql += Conversions.ToString(531939);
					lcSql += Conversions.ToString(14328929);
					loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
					// Fill returns the number of rows added. Zero rows leaves the prefix empty,
					// and when there are several rows only the first is read, trimmed.
					int lnPrefixcount = loLdcommon.moDataadapter.Fill(loPrefixdata);
					string lcFileprefix = string.Empty;
					if (lnPrefixcount > 0)
					{
						lcFileprefix = Convert.ToString(loPrefixdata.Rows[0][Conversions.ToString(6171446)]).Trim();
					}

					// The sequence is never changed, so PadLeft(2, '0') always turns it into "01"
					// in the file names.
					long lnFilesequence = 1L;
					string lcFilename = string.Empty;
					// Only tnAngleselection 2 writes files. For any other value both out
					// parameters stay null and the filled table is returned as it is.
					if (tnAngleselection == 2)
					{
						// The file name depends on the first character of tcOperation. Each form
						// joins lcExportpath, the prefix, parts of tdTransactiondate in the
						// formats given, fixed pieces and, for three forms, the "01" sequence,
						// then ends with the 4094957 fragment. For example, with a temp path and
						// prefix PF, one form gives the temp directory, then PF, then the date
						// parts, a fixed piece, 01, and the ending fragment.
						if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(3637), false) == 0)
						{
							lcFilename = lcExportpath + lcFileprefix + Conversions.ToString(14436269) + tdTransactiondate.ToString(Conversions.ToString(568801)) + Conversions.ToString(4094957);
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568771), false) == 0)
						{
							lcFilename = lcExportpath + lcFileprefix + tdTransactiondate.ToString(Conversions.ToString(14436296)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436301)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436308)) + Conversions.ToString(14436313) + lnFilesequence.ToString().PadLeft(2, '0') + Conversions.ToString(4094957);
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568774), false) == 0)
						{
							lcFilename = lcExportpath + lcFileprefix + tdTransactiondate.ToString(Conversions.ToString(14436296)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436301)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436308)) + Conversions.ToString(14436320) + lnFilesequence.ToString().PadLeft(2, '0') + Conversions.ToString(4094957);
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568787), false) == 0)
						{
							lcFilename = lcExportpath + lcFileprefix + Conversions.ToString(14436327) + tdTransactiondate.ToString(Conversions.ToString(14436356)) + Conversions.ToString(4094957);
						}
						else
						{
							lcFilename = lcExportpath + lcFileprefix + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436301)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436308)) + Conversions.ToString(14436369) + lnFilesequence.ToString().PadLeft(2, '0') + Conversions.ToString(4094957);
						}

						// Any file left from an earlier run with the same name is removed, so the
						// new writer starts from an empty file.
						if (File.Exists(lcFilename))
						{
							File.Delete(lcFilename);
						}

						// The total counts every fetched row, including rows the layouts below
						// skip, so the recorded total can be larger than the written count.
						long lnTotalrecords = loPledgedata.Rows.Count;
						long lnWrittenrecords = 0L;
						// StreamWriter(path) creates the file with its default UTF-8 encoding.
						// From here until it is closed, any exception goes to the catch, which
						// closes it.
						loWriter = new StreamWriter(lcFilename);
						// The header line or lines also depend on tcOperation's first character.
						// The 568771 operation writes two lines, and a character matching none of
						// the five fragments writes no header. The 21625 operation has a header
						// here but no branch of its own in the naming above, so its name comes
						// from the final else.
						if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(21625), false) == 0)
						{
							loWriter.WriteLine(Conversions.ToString(14436376));
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(3637), false) == 0)
						{
							loWriter.WriteLine(Conversions.ToString(14436704));
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568771), false) == 0)
						{
							loWriter.WriteLine(Conversions.ToString(14437036));
							loWriter.WriteLine(Conversions.ToString(14437161));
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568774), false) == 0)
						{
							loWriter.WriteLine(Conversions.ToString(14437505));
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568787), false) == 0)
						{
							loWriter.WriteLine(Conversions.ToString(14437843));
						}

						// tcOperation does not change during the loop, so every row uses the same
						// layout, chosen by the same first-character test as the header.
						int lnRow = 0;
						while (lnRow <= loPledgedata.Rows.Count - 1)
						{
							if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(3637), false) == 0)
							{
								// This layout joins six trimmed column values, with the 371
								// fragment between them and the 10957459 fragment at the end.
								// Convert.ToString turns a DBNull column into an empty string, so
								// a missing value leaves an empty field rather than throwing.
								string[] laFields = new string[12]
								{
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(318814)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(576044)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(2121841)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(1732875)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(8903636)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(14438087)]).Trim(),
									Conversions.ToString(10957459)
								};
								loWriter.WriteLine(string.Concat(laFields));
								lnWrittenrecords++;
							}
							else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568771), false) == 0 || StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568774), false) == 0)
							{
								// A row whose value in the 576044 column starts with the three
								// characters of the 14438108 fragment is not written and not
								// counted. For example, with 10 rows of which 3 match, the
								// recorded total is 10 and the written count is 7.
								if (!(Strings.Left(Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(576044)]), 3) == Conversions.ToString(14438108)))
								{
									// Fifteen pieces: seven trimmed column values separated by the
									// 371 fragment, with no closing fragment.
									string[] laFields = new string[15]
									{
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(569815)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(318814)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(2279621)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(576044)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(2121841)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(1732875)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(8903636)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(14438087)]).Trim()
									};
									loWriter.WriteLine(string.Concat(laFields));
									lnWrittenrecords++;
								}
							}
							else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568787), false) == 0)
							{
								// The same three-character skip rule as the layout above, applied
								// to this operation's rows.
								if (!(Strings.Left(Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(576044)]), 3) == Conversions.ToString(14438108)))
								{
									// This layout starts with tdTransactiondate in the shared
									// format. A different separator, 14438115, follows the second
									// field, and the line ends with the 371 fragment. It reads two
									// columns, 1590900 and 14438122, that the other layouts do
									// not.
									string[] laFields = new string[16]
									{
										tdTransactiondate.ToString(Conversions.ToString(1989)),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(318814)]).Trim(),
										Conversions.ToString(14438115),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(2121841)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(576044)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(1732875)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(1590900)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(8903636)]).Trim(),
										Conversions.ToString(371),
										Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(14438122)]).Trim(),
										Conversions.ToString(371)
									};
									loWriter.WriteLine(string.Concat(laFields));
									lnWrittenrecords++;
								}
							}
							else
							{
								// The default layout, used for any other first character including
								// the 21625 operation. It has the same six columns as the first
								// layout but no closing fragment, and no rows are skipped.
								string[] laFields = new string[11]
								{
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(318814)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(576044)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(2121841)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(1732875)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(8903636)]).Trim(),
									Conversions.ToString(371),
									Convert.ToString(loPledgedata.Rows[lnRow][Conversions.ToString(14438087)]).Trim()
								};
								loWriter.WriteLine(string.Concat(laFields));
								lnWrittenrecords++;
							}

							lnRow++;
						}

						// The export path is handed back before closing, so it is set even though
						// the writer is closed next.
						tcExportfile = lcFilename;
						// Closing first flushes buffered text, so the FileInfo length and
						// last-write time recorded below describe the complete file.
						if (loWriter != null)
						{
							loWriter.Close();
						}

						// Records the current time, the file path, a total of 0 in one count slot,
						// the fetched and written counts, the file size and its last write time.
						loLdcommon.setUserImportFilesstat(DateAndTime.Now, Conversions.ToString(14438143), lcFilename, Conversions.ToString(5262), Conversions.ToString(5262), 0, lnTotalrecords, lnWrittenrecords, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
						// The second file follows the same naming rules with a different ending
						// fragment, 14438172 or 14438193. The 568787 operation has no branch of
						// its own in this chain, so its name comes from the final else. The 568771
						// and 568774 forms start from the formatted month part instead of the full
						// date.
						if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(3637), false) == 0)
						{
							lcFilename = lcExportpath + lcFileprefix + Conversions.ToString(14436269) + tdTransactiondate.ToString(Conversions.ToString(568801)) + Conversions.ToString(14438172);
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568771), false) == 0)
						{
							lcFilename = lcExportpath + lcFileprefix + tdTransactiondate.ToString(Conversions.ToString(14436301)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436308)) + Conversions.ToString(14436313) + lnFilesequence.ToString().PadLeft(2, '0') + Conversions.ToString(14438193);
						}
						else if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(568774), false) == 0)
						{
							lcFilename = lcExportpath + lcFileprefix + tdTransactiondate.ToString(Conversions.ToString(14436301)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436308)) + Conversions.ToString(14436320) + lnFilesequence.ToString().PadLeft(2, '0') + Conversions.ToString(14438193);
						}
						else
						{
							lcFilename = lcExportpath + lcFileprefix + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436301)) + Conversions.ToString(588692) + tdTransactiondate.ToString(Conversions.ToString(14436308)) + Conversions.ToString(14436369) + lnFilesequence.ToString().PadLeft(2, '0') + Conversions.ToString(14438193);
						}

						// A stale file with this name is removed first, just as for the data file.
						if (File.Exists(lcFilename))
						{
							File.Delete(lcFilename);
						}

						// Both counts are reset because this file never carries rows.
						lnTotalrecords = 0L;
						lnWrittenrecords = 0L;
						loWriter = new StreamWriter(lcFilename);
						// Only the 21625 operation gets a header line in this second file. For
						// every other operation the file is created empty, with a recorded size of
						// zero.
						if (StringType.StrCmp(Strings.Left(tcOperation, 1), Conversions.ToString(21625), false) == 0)
						{
							loWriter.WriteLine(Conversions.ToString(14436376));
						}

						// The second file's path goes back through the other out parameter, so on
						// this path both out values are set.
						tcBlankexportfile = lcFilename;
						if (loWriter != null)
						{
							loWriter.Close();
						}

						// The statistics for the second file always record zero total and zero
						// written rows.
						loLdcommon.setUserImportFilesstat(DateAndTime.Now, Conversions.ToString(14438143), lcFilename, Conversions.ToString(5262), Conversions.ToString(5262), 0, lnTotalrecords, lnWrittenrecords, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
					}

					// On success, gcErrormessage is replaced with a fixed fragment, which
					// overwrites any earlier text left by other calls.
					loLdcommon.gcErrormessage = Conversions.ToString(23245);
					// The connection is closed on success too, so the shared connection is never
					// left open by this method.
					if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}

					// The full pledge table is returned whether or not files were written,
					// including rows the export skipped.
					loResulttable = loPledgedata;
				}
			}
			catch (Exception loError)
			{
				// lnLine stays 0 unless the stack trace yields a number. A failed TryParse also
				// leaves it at 0.
				int lnLine = 0;
				if (Regex.IsMatch(loError.StackTrace, Conversions.ToString(23252)))
				{
					// A line number is looked for only when the 23252 pattern matches at a
					// position after the first character of the trace.
					if (Regex.Match(loError.StackTrace, Conversions.ToString(23252)).Index > 0)
					{
						// Trace: the text is cut 6 characters past the first occurrence of the
						// 23263 fragment, and the leading digits are parsed. If the text there
						// begins "128 ...", lnLine becomes 128. If it begins with anything but a
						// digit, the match is empty and lnLine stays 0.
						int.TryParse(Regex.Match(loError.StackTrace.Substring(loError.StackTrace.IndexOf(Conversions.ToString(23263), 0) + 6), "^\\d+").Value, out lnLine);
					}
				}

				// The message joins a fragment, the exception message, a new line, the method name
				// from MethodBase.GetCurrentMethod() and the parsed line number, and replaces any
				// earlier text in gcErrormessage.
				loLdcommon.gcErrormessage = Conversions.ToString(23276) + loError.Message + Environment.NewLine + Conversions.ToString(23323) + MethodBase.GetCurrentMethod().Name + Conversions.ToString(218294) + lnLine;
				// Closing the writer releases the file handle. A partly written export file stays
				// on disk, and the out parameter for it may still be null.
				if (loWriter != null)
				{
					loWriter.Close();
				}

				// The connection is closed here as well, so a failure anywhere in the method still
				// leaves it closed.
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}

				// The log entry carries the stack trace, the composed message, the firm number,
				// the user id joined with the login IP address, and the last command text held in
				// lcSql.
				loLdcommon.WriteToErrorLog(Conversions.ToString(14436215), loError.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
				// Forces a null result even if the failure happened after the table was filled, so
				// callers cannot use a partial result.
				loResulttable = null;
			}

			return loResulttable;
		}
	}
}
