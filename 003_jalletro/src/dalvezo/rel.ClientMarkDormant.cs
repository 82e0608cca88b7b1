/*
 * Builds one long query text from numbered string-table fragments, runs it against the Oracle
 * connection held by the shared `loLdcommon` object, and returns the rows as a new `DataTable`.
 * The firm number from that object is spliced in at several fixed points. The day count, the
 * transaction date and one of two fragments chosen by `tldormant` are also spliced in. The
 * connection, the data adapter and the message text all live on `loLdcommon`, so the caller must
 * open `gcConn` before calling and should read `gcErrormessage` afterwards. Every path that gets
 * past the open-connection check closes the connection before returning, and each failure returns
 * null.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace dalvezo
{
	public partial class rel
	{
		/// <summary>
		/// Returns null in three cases: the connection is not open, the process is 32-bit on a
		/// 64-bit OS, or any step throws. Each case leaves a message in `gcErrormessage`. On
		/// success it returns a copy of the fetched rows, and `gcErrormessage` holds a row-count
		/// message rather than being cleared.
		/// </summary>
		public DataTable Clientmarkdormant(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, int tnTotaldays, bool tldormant)
		{
			// This starts as null and is declared outside the try so the catch block can log
			// however much text had been built. The first `+=` on a null string simply yields the
			// fragment, because C# concatenation treats null as empty.
			string lcSql = null;
			DataTable result;
			try
			{
				// Any state other than Open (Closed, Broken, Connecting and so on) stops the
				// method here without running a query. The connection is not touched on this path.
				if (loLdcommon.gcConn.State != ConnectionState.Open)
				{
					loLdcommon.gcErrormessage = StringTable.Get(1);
					result = null;
				}
				else
				{
					// A 32-bit process on a 64-bit OS is refused before any query is built. The
					// connection is closed here so it does not stay open after the early null
					// return.
					if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
					{
						loLdcommon.gcErrormessage = StringTable.Get(205);
						if (loLdcommon.gcConn.State == ConnectionState.Open)
						{
							loLdcommon.gcConn.Close();
						}
						result = null;
					}
					else
					{
						// This is filled by the adapter below and is the source for the returned
						// copy.
						DataTable loData = new DataTable();
						// Fragments are appended strictly in this order; moving or dropping one
						// changes the final query text that Oracle receives.
						lcSql += StringTable.Get(13340667);
						lcSql += StringTable.Get(374767);
						lcSql += StringTable.Get(13340716);
						lcSql += StringTable.Get(13340817);
						// `string.Concat(object[])` calls `ToString` on each element, so
						// `gcFirmnumber` goes into the text as is, between two fixed fragments.
						// The same splice pattern repeats below with different leading fragments.
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(375562),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13340916);
						lcSql += StringTable.Get(13341043);
						lcSql += StringTable.Get(13341074);
						lcSql += StringTable.Get(13341157);
						lcSql += StringTable.Get(13341260);
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(13341359),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13341448);
						lcSql += StringTable.Get(3157120);
						lcSql += StringTable.Get(13341074);
						lcSql += StringTable.Get(13341565);
						lcSql += StringTable.Get(13341668);
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(13341767),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13341860);
						lcSql += StringTable.Get(13341043);
						lcSql += StringTable.Get(13341074);
						lcSql += StringTable.Get(13341981);
						lcSql += StringTable.Get(13341260);
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(13342084),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13342185);
						lcSql += StringTable.Get(13342319);
						lcSql += StringTable.Get(13342380);
						lcSql += StringTable.Get(13342516);
						lcSql += StringTable.Get(7845829);
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(4561229),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13342627);
						lcSql += StringTable.Get(13342722);
						lcSql += StringTable.Get(239274);
						lcSql += StringTable.Get(13342872);
						lcSql += StringTable.Get(13342943);
						lcSql += StringTable.Get(13343000);
						lcSql += StringTable.Get(13343140);
						lcSql += StringTable.Get(10423605);
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(1747072),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13343255);
						lcSql += StringTable.Get(13343376);
						lcSql += StringTable.Get(414808);
						lcSql += StringTable.Get(13343475);
						lcSql += StringTable.Get(13343552);
						lcSql += StringTable.Get(13342380);
						lcSql += StringTable.Get(13342516);
						lcSql += StringTable.Get(13343621);
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(4561229),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13342627);
						lcSql += StringTable.Get(13343728);
						lcSql += StringTable.Get(414808);
						lcSql += StringTable.Get(13343866);
						lcSql += StringTable.Get(13343939);
						lcSql += StringTable.Get(13343000);
						lcSql += StringTable.Get(13343140);
						lcSql += StringTable.Get(13344004);
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(9208059),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						// This long run of plain appends adds no runtime values; only the fragment
						// order matters.
						lcSql += StringTable.Get(13344119);
						lcSql += StringTable.Get(13344228);
						lcSql += StringTable.Get(242738);
						lcSql += StringTable.Get(13344315);
						lcSql += StringTable.Get(13344386);
						lcSql += StringTable.Get(11755787);
						lcSql += StringTable.Get(13344481);
						lcSql += StringTable.Get(13344602);
						lcSql += StringTable.Get(13344752);
						lcSql += StringTable.Get(13344930);
						lcSql += StringTable.Get(13345062);
						lcSql += StringTable.Get(13345250);
						lcSql += StringTable.Get(13345377);
						lcSql += StringTable.Get(13345559);
						lcSql += StringTable.Get(13345709);
						lcSql += StringTable.Get(13345867);
						lcSql += StringTable.Get(13346025);
						lcSql += StringTable.Get(13346171);
						lcSql += StringTable.Get(13345867);
						lcSql += StringTable.Get(13346325);
						lcSql += StringTable.Get(13346465);
						lcSql += StringTable.Get(13346633);
						lcSql += StringTable.Get(9027701);
						lcSql += StringTable.Get(1677458);
						lcSql += StringTable.Get(1677557);
						lcSql += StringTable.Get(1677658);
						lcSql += StringTable.Get(1677775);
						lcSql += StringTable.Get(13346833);
						lcSql += StringTable.Get(9025419);
						lcSql += StringTable.Get(1677272);
						lcSql += StringTable.Get(9028369);
						lcSql += StringTable.Get(13346928);
						lcSql += StringTable.Get(13347031);
						lcSql += StringTable.Get(13347146);
						lcSql += StringTable.Get(13347247);
						lcSql += StringTable.Get(9028480);
						lcSql += StringTable.Get(9028587);
						lcSql += StringTable.Get(9028706);
						lcSql += StringTable.Get(9028813);
						lcSql += StringTable.Get(9028957);
						lcSql += StringTable.Get(9029101);
						lcSql += StringTable.Get(9029257);
						lcSql += StringTable.Get(9029413);
						lcSql += StringTable.Get(9029569);
						lcSql += StringTable.Get(9029725);
						lcSql += StringTable.Get(9029881);
						lcSql += StringTable.Get(9030055);
						lcSql += StringTable.Get(9030229);
						lcSql += StringTable.Get(9030379);
						lcSql += StringTable.Get(9030529);
						lcSql += StringTable.Get(9030691);
						lcSql += StringTable.Get(9030853);
						lcSql += StringTable.Get(9031003);
						lcSql += StringTable.Get(9031153);
						lcSql += StringTable.Get(9031303);
						lcSql += StringTable.Get(13347360);
						lcSql += StringTable.Get(13347459);
						lcSql += StringTable.Get(13347584);
						lcSql += StringTable.Get(13347732);
						lcSql += StringTable.Get(13347797);
						lcSql += StringTable.Get(13347929);
						lcSql += StringTable.Get(13348069);
						lcSql += StringTable.Get(13348227);
						lcSql += StringTable.Get(13348286);
						lcSql += StringTable.Get(13348416);
						lcSql += StringTable.Get(13348546);
						lcSql += StringTable.Get(13348692);
						lcSql += StringTable.Get(13348830);
						lcSql += StringTable.Get(13348951);
						lcSql += StringTable.Get(13349076);
						lcSql += StringTable.Get(13349214);
						lcSql += StringTable.Get(13349348);
						lcSql += StringTable.Get(13349425);
						lcSql += StringTable.Get(13349536);
						lcSql += StringTable.Get(13349639);
						lcSql += StringTable.Get(13349744);
						lcSql += StringTable.Get(13349869);
						lcSql += StringTable.Get(13349986);
						lcSql += StringTable.Get(13350055);
						lcSql += StringTable.Get(11708740);
						lcSql += StringTable.Get(13350162);
						lcSql += StringTable.Get(13350267);
						lcSql += StringTable.Get(12092908);
						lcSql += StringTable.Get(13350394);
						lcSql += StringTable.Get(13350495);
						lcSql += StringTable.Get(13350641);
						lcSql += StringTable.Get(13350771);
						lcSql += StringTable.Get(13350868);
						lcSql += StringTable.Get(2541809);
						lcSql += StringTable.Get(13350989);
						lcSql += StringTable.Get(13351114);
						lcSql += StringTable.Get(13351250);
						lcSql += StringTable.Get(13351377);
						lcSql += StringTable.Get(13351482);
						lcSql += StringTable.Get(13351593);
						lcSql += StringTable.Get(13351674);
						lcSql += StringTable.Get(13351781);
						lcSql += StringTable.Get(13351876);
						lcSql += StringTable.Get(13351969);
						lcSql += StringTable.Get(13352082);
						lcSql += StringTable.Get(13352189);
						lcSql += StringTable.Get(13352270);
						lcSql += StringTable.Get(13352377);
						lcSql += StringTable.Get(13352480);
						lcSql += StringTable.Get(13352589);
						lcSql += StringTable.Get(13352712);
						lcSql += StringTable.Get(13352846);
						lcSql += StringTable.Get(13352955);
						lcSql += StringTable.Get(13353078);
						lcSql += StringTable.Get(13353220);
						lcSql += StringTable.Get(13353337);
						lcSql += StringTable.Get(13353464);
						lcSql += StringTable.Get(13353618);
						lcSql += StringTable.Get(13353731);
						lcSql += StringTable.Get(13353877);
						lcSql += StringTable.Get(13354043);
						lcSql += StringTable.Get(13354156);
						lcSql += StringTable.Get(13354300);
						lcSql += StringTable.Get(13354464);
						lcSql += StringTable.Get(13354585);
						lcSql += StringTable.Get(13354733);
						lcSql += StringTable.Get(13354836);
						lcSql += StringTable.Get(13354939);
						lcSql += StringTable.Get(13355052);
						lcSql += StringTable.Get(13355200);
						lcSql += StringTable.Get(13355368);
						lcSql += StringTable.Get(13355498);
						lcSql += StringTable.Get(13355650);
						lcSql += StringTable.Get(13355765);
						lcSql += StringTable.Get(13355868);
						lcSql += StringTable.Get(13355985);
						lcSql += StringTable.Get(13356139);
						lcSql += StringTable.Get(13356309);
						lcSql += StringTable.Get(13356426);
						lcSql += StringTable.Get(13356574);
						// This is the last firm-number splice; every value inserted after this
						// point comes from the method's own parameters.
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(13356738),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						lcSql += StringTable.Get(13356805);
						lcSql += StringTable.Get(13356896);
						// `tldormant` chooses which of two fragments goes at this point.
						// Everything before and after it is identical for both values.
						if (tldormant)
						{
							lcSql += StringTable.Get(13356991);
						}
						else
						{
							lcSql += StringTable.Get(12132383);
						}
						lcSql += StringTable.Get(13357080);
						lcSql += StringTable.Get(13357224);
						lcSql += StringTable.Get(13357370);
						lcSql += StringTable.Get(13345709);
						lcSql += StringTable.Get(13345867);
						lcSql += StringTable.Get(13346025);
						lcSql += StringTable.Get(13346171);
						lcSql += StringTable.Get(13345867);
						lcSql += StringTable.Get(13346325);
						lcSql += StringTable.Get(13346465);
						// `tnTotaldays` is inserted as its decimal text between two fragments. For
						// example, 30 becomes "30". No range check is made, so zero or negative
						// values are inserted just the same.
						lcSql = string.Concat(new object[]
						{
							lcSql,
							StringTable.Get(13357520),
							tnTotaldays,
							StringTable.Get(13357682)
						});
						lcSql += StringTable.Get(13357695);
						// The date is formatted with a format string taken from the table, using
						// the current culture, and is placed between two fragments.
						lcSql += tdTransactiondate.ToString(StringTable.Get(1989));
						lcSql += StringTable.Get(2010);
						lcSql += StringTable.Get(131092);
						lcSql += StringTable.Get(3956945);
						// A new adapter replaces any adapter already stored on the shared object,
						// so later code reading `moDataadapter` sees this query.
						loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
						// `Fill` leaves an already-open connection open, which is why the explicit
						// close below is needed.
						loLdcommon.moDataadapter.Fill(loData);
						loData.TableName = StringTable.Get(1771023);
						// Even on success, `gcErrormessage` is overwritten with a fixed prefix
						// followed by the row count; for example, 12 rows gives the prefix plus
						// "12".
						loLdcommon.gcErrormessage = StringTable.Get(23245) + loData.Rows.Count.ToString();
						// The connection is closed before the copy is made. This is fine because
						// `loData` already holds all the rows in memory.
						if (loLdcommon.gcConn.State == ConnectionState.Open)
						{
							loLdcommon.gcConn.Close();
						}
						// The result is a new table copied from the default view. No filter or
						// sort is set, so it has the same rows as loData.
						result = loData.DefaultView.ToTable();
					}
				}
			}
			catch (Exception ex)
			{
				// This stays empty unless the stack trace matches the pattern somewhere after its
				// very first character.
				string lcErrorline = string.Empty;
				if (Regex.IsMatch(ex.StackTrace, StringTable.Get(23252)))
				{
					// A match at position 0 is ignored, so only a match found later in the trace
					// sets `lcErrorline`.
					if (Regex.Match(ex.StackTrace, StringTable.Get(23252)).Index > 0)
					{
						// The text taken starts 6 characters after the first occurrence of the
						// marker string and runs to the end of the trace. If the marker is absent,
						// `IndexOf` gives -1 and the cut starts at character 5.
						lcErrorline = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(StringTable.Get(23263), 0) + 6));
					}
				}
				// The message joins a fixed prefix, the exception text, a newline, the current
				// method name and the extracted line text. This replaces any earlier message left
				// by the try block.
				loLdcommon.gcErrormessage = string.Concat(new string[]
				{
					StringTable.Get(23276),
					ex.Message,
					Environment.NewLine,
					StringTable.Get(23323),
					MethodInfo.GetCurrentMethod().Name,
					StringTable.Get(23342),
					lcErrorline
				});
				// The query text is logged as it stood when the exception occurred. It may be
				// partial, or null if nothing had been appended yet.
				loLdcommon.WriteToErrorLog(MethodInfo.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", StringTable.Get(5262), lcSql);
				// The connection is closed on failure too, so callers see the same closed state as
				// on success.
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				// Null is the only failure signal returned; the details are in `gcErrormessage`
				// and the error log.
				result = null;
			}
			return result;
		}
	}
}
