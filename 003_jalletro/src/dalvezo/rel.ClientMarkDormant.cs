using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace dalvezo
{
	/// <summary>
	/// Builds the dormant/reactivation client query for one firm and runs it on the caller's shared
	/// connection.
	/// </summary>
	public partial class rel
	{
		/// <summary>
		/// Returns the matching clients, or null on any failure. Every exception is caught, so
		/// callers must check for null and read loLdcommon.gcErrormessage. On every path that finds
		/// the connection open, it is closed before returning.
		/// </summary>
		public DataTable Clientmarkdormant(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, int tnTotaldays, bool tldormant)
		{
			// Declared outside the try so the catch can log whatever SQL had been built when the
			// failure happened. Appending to null yields the appended text, so the first += needs
			// no seed.
			string text = null;
			Exception ex;
			DataTable result;
			try
			{
				// This method never opens the connection. The caller must open it first, or the
				// call fails here without touching the database.
				bool flag = loLdcommon.gcConn.State != ConnectionState.Open;
				if (flag)
				{
					loLdcommon.gcErrormessage = StringTable.Get(1);
					result = null;
				}
				else
				{
					// A 32-bit process on a 64-bit OS is rejected before any query work. The
					// connection is closed so it is not left open on this early exit.
					bool flag2 = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
					if (flag2)
					{
						loLdcommon.gcErrormessage = StringTable.Get(205);
						bool flag3 = loLdcommon.gcConn.State == ConnectionState.Open;
						if (flag3)
						{
							loLdcommon.gcConn.Close();
						}
						result = null;
					}
					else
					{
						DataTable dataTable = new DataTable();
						// The fragments form one statement in a fixed order. Adding, dropping or
						// reordering any Get call changes the SQL that is sent.
						text += StringTable.Get(13340667);
						text += StringTable.Get(374767);
						text += StringTable.Get(13340716);
						text += StringTable.Get(13340817);
						string text2 = text;
						// The firm number is spliced between a fragment and the same closing
						// fragment (8864), as in each firm-number splice below. Concat calls
						// ToString on it.
						text = string.Concat(new object[]
						{
							text2,
							StringTable.Get(375562),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13340916);
						text += StringTable.Get(13341043);
						text += StringTable.Get(13341074);
						text += StringTable.Get(13341157);
						text += StringTable.Get(13341260);
						string text3 = text;
						text = string.Concat(new object[]
						{
							text3,
							StringTable.Get(13341359),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13341448);
						text += StringTable.Get(3157120);
						text += StringTable.Get(13341074);
						text += StringTable.Get(13341565);
						text += StringTable.Get(13341668);
						string text4 = text;
						text = string.Concat(new object[]
						{
							text4,
							StringTable.Get(13341767),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13341860);
						text += StringTable.Get(13341043);
						text += StringTable.Get(13341074);
						text += StringTable.Get(13341981);
						text += StringTable.Get(13341260);
						string text5 = text;
						text = string.Concat(new object[]
						{
							text5,
							StringTable.Get(13342084),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13342185);
						text += StringTable.Get(13342319);
						text += StringTable.Get(13342380);
						text += StringTable.Get(13342516);
						text += StringTable.Get(7845829);
						string text6 = text;
						text = string.Concat(new object[]
						{
							text6,
							StringTable.Get(4561229),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13342627);
						text += StringTable.Get(13342722);
						text += StringTable.Get(239274);
						text += StringTable.Get(13342872);
						text += StringTable.Get(13342943);
						text += StringTable.Get(13343000);
						text += StringTable.Get(13343140);
						text += StringTable.Get(10423605);
						string text7 = text;
						text = string.Concat(new object[]
						{
							text7,
							StringTable.Get(1747072),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13343255);
						text += StringTable.Get(13343376);
						text += StringTable.Get(414808);
						text += StringTable.Get(13343475);
						text += StringTable.Get(13343552);
						text += StringTable.Get(13342380);
						text += StringTable.Get(13342516);
						text += StringTable.Get(13343621);
						string text8 = text;
						text = string.Concat(new object[]
						{
							text8,
							StringTable.Get(4561229),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13342627);
						text += StringTable.Get(13343728);
						text += StringTable.Get(414808);
						text += StringTable.Get(13343866);
						text += StringTable.Get(13343939);
						text += StringTable.Get(13343000);
						text += StringTable.Get(13343140);
						text += StringTable.Get(13344004);
						string text9 = text;
						text = string.Concat(new object[]
						{
							text9,
							StringTable.Get(9208059),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13344119);
						text += StringTable.Get(13344228);
						text += StringTable.Get(242738);
						text += StringTable.Get(13344315);
						text += StringTable.Get(13344386);
						text += StringTable.Get(11755787);
						text += StringTable.Get(13344481);
						text += StringTable.Get(13344602);
						text += StringTable.Get(13344752);
						text += StringTable.Get(13344930);
						text += StringTable.Get(13345062);
						text += StringTable.Get(13345250);
						text += StringTable.Get(13345377);
						text += StringTable.Get(13345559);
						text += StringTable.Get(13345709);
						text += StringTable.Get(13345867);
						text += StringTable.Get(13346025);
						text += StringTable.Get(13346171);
						text += StringTable.Get(13345867);
						text += StringTable.Get(13346325);
						text += StringTable.Get(13346465);
						text += StringTable.Get(13346633);
						text += StringTable.Get(9027701);
						text += StringTable.Get(1677458);
						text += StringTable.Get(1677557);
						text += StringTable.Get(1677658);
						text += StringTable.Get(1677775);
						text += StringTable.Get(13346833);
						text += StringTable.Get(9025419);
						text += StringTable.Get(1677272);
						text += StringTable.Get(9028369);
						text += StringTable.Get(13346928);
						text += StringTable.Get(13347031);
						text += StringTable.Get(13347146);
						text += StringTable.Get(13347247);
						text += StringTable.Get(9028480);
						text += StringTable.Get(9028587);
						text += StringTable.Get(9028706);
						text += StringTable.Get(9028813);
						text += StringTable.Get(9028957);
						text += StringTable.Get(9029101);
						text += StringTable.Get(9029257);
						text += StringTable.Get(9029413);
						text += StringTable.Get(9029569);
						text += StringTable.Get(9029725);
						text += StringTable.Get(9029881);
						text += StringTable.Get(9030055);
						text += StringTable.Get(9030229);
						text += StringTable.Get(9030379);
						text += StringTable.Get(9030529);
						text += StringTable.Get(9030691);
						text += StringTable.Get(9030853);
						text += StringTable.Get(9031003);
						text += StringTable.Get(9031153);
						text += StringTable.Get(9031303);
						text += StringTable.Get(13347360);
						text += StringTable.Get(13347459);
						text += StringTable.Get(13347584);
						text += StringTable.Get(13347732);
						text += StringTable.Get(13347797);
						text += StringTable.Get(13347929);
						text += StringTable.Get(13348069);
						text += StringTable.Get(13348227);
						text += StringTable.Get(13348286);
						text += StringTable.Get(13348416);
						text += StringTable.Get(13348546);
						text += StringTable.Get(13348692);
						text += StringTable.Get(13348830);
						text += StringTable.Get(13348951);
						text += StringTable.Get(13349076);
						text += StringTable.Get(13349214);
						text += StringTable.Get(13349348);
						text += StringTable.Get(13349425);
						text += StringTable.Get(13349536);
						text += StringTable.Get(13349639);
						text += StringTable.Get(13349744);
						text += StringTable.Get(13349869);
						text += StringTable.Get(13349986);
						text += StringTable.Get(13350055);
						text += StringTable.Get(11708740);
						text += StringTable.Get(13350162);
						text += StringTable.Get(13350267);
						text += StringTable.Get(12092908);
						text += StringTable.Get(13350394);
						text += StringTable.Get(13350495);
						text += StringTable.Get(13350641);
						text += StringTable.Get(13350771);
						text += StringTable.Get(13350868);
						text += StringTable.Get(2541809);
						text += StringTable.Get(13350989);
						text += StringTable.Get(13351114);
						text += StringTable.Get(13351250);
						text += StringTable.Get(13351377);
						text += StringTable.Get(13351482);
						text += StringTable.Get(13351593);
						text += StringTable.Get(13351674);
						text += StringTable.Get(13351781);
						text += StringTable.Get(13351876);
						text += StringTable.Get(13351969);
						text += StringTable.Get(13352082);
						text += StringTable.Get(13352189);
						text += StringTable.Get(13352270);
						text += StringTable.Get(13352377);
						text += StringTable.Get(13352480);
						text += StringTable.Get(13352589);
						text += StringTable.Get(13352712);
						text += StringTable.Get(13352846);
						text += StringTable.Get(13352955);
						text += StringTable.Get(13353078);
						text += StringTable.Get(13353220);
						text += StringTable.Get(13353337);
						text += StringTable.Get(13353464);
						text += StringTable.Get(13353618);
						text += StringTable.Get(13353731);
						text += StringTable.Get(13353877);
						text += StringTable.Get(13354043);
						text += StringTable.Get(13354156);
						text += StringTable.Get(13354300);
						text += StringTable.Get(13354464);
						text += StringTable.Get(13354585);
						text += StringTable.Get(13354733);
						text += StringTable.Get(13354836);
						text += StringTable.Get(13354939);
						text += StringTable.Get(13355052);
						text += StringTable.Get(13355200);
						text += StringTable.Get(13355368);
						text += StringTable.Get(13355498);
						text += StringTable.Get(13355650);
						text += StringTable.Get(13355765);
						text += StringTable.Get(13355868);
						text += StringTable.Get(13355985);
						text += StringTable.Get(13356139);
						text += StringTable.Get(13356309);
						text += StringTable.Get(13356426);
						text += StringTable.Get(13356574);
						string text10 = text;
						text = string.Concat(new object[]
						{
							text10,
							StringTable.Get(13356738),
							loLdcommon.gcFirmnumber,
							StringTable.Get(8864)
						});
						text += StringTable.Get(13356805);
						text += StringTable.Get(13356896);
						// The only difference between the two modes is this one fragment.
						// Everything before and after is shared.
						bool flag4 = tldormant;
						if (flag4)
						{
							text += StringTable.Get(13356991);
						}
						else
						{
							text += StringTable.Get(12132383);
						}
						text += StringTable.Get(13357080);
						text += StringTable.Get(13357224);
						text += StringTable.Get(13357370);
						text += StringTable.Get(13345709);
						text += StringTable.Get(13345867);
						text += StringTable.Get(13346025);
						text += StringTable.Get(13346171);
						text += StringTable.Get(13345867);
						text += StringTable.Get(13346325);
						text += StringTable.Get(13346465);
						object obj2 = text;
						// The day count goes into the text as its decimal form. For example, 30 is
						// inserted as "30".
						object[] array = new object[]
						{
							obj2,
							StringTable.Get(13357520),
							tnTotaldays,
							StringTable.Get(13357682)
						};
						text = string.Concat(array);
						text += StringTable.Get(13357695);
						// The date is written using a format string from the table.
						// DateTime.ToString(format) applies the current culture, so
						// culture-sensitive specifiers follow the thread's settings.
						text += tdTransactiondate.ToString(StringTable.Get(1989));
						text += StringTable.Get(2010);
						text += StringTable.Get(131092);
						text += StringTable.Get(3956945);
						// The adapter is kept on loLdcommon and replaces any adapter stored by an
						// earlier call.
						loLdcommon.moDataadapter = new OracleDataAdapter(text, loLdcommon.gcConn);
						loLdcommon.moDataadapter.Fill(dataTable);
						dataTable.TableName = StringTable.Get(1771023);
						// The message is also set on success, to a prefix followed by the row
						// count. For example, 12 rows gives the prefix then "12".
						loLdcommon.gcErrormessage = StringTable.Get(23245) + dataTable.Rows.Count.ToString();
						// The connection is closed after the fill, so the caller must reopen it
						// before the next call.
						bool flag5 = loLdcommon.gcConn.State == ConnectionState.Open;
						if (flag5)
						{
							loLdcommon.gcConn.Close();
						}
						// The result is a new table copied from the default view. No filter or
						// sort is set, so it has the same rows as dataTable.
						result = dataTable.DefaultView.ToTable();
					}
				}
			}
			catch (Exception ex2)
			{
				ex = ex2;
				string text18 = string.Empty;
				bool flag6 = Regex.IsMatch(ex.StackTrace, StringTable.Get(23252));
				if (flag6)
				{
					// A location is extracted only when the pattern matches after the first
					// character of the stack trace.
					bool flag7 = Regex.Match(ex.StackTrace, StringTable.Get(23252)).Index > 0;
					if (flag7)
					{
						// This keeps the stack trace from six characters past the position of the
						// second marker onward.
						text18 = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(StringTable.Get(23263), 0) + 6));
					}
				}
				// The message combines the exception text, the method name and the extracted
				// location (empty if none was found).
				loLdcommon.gcErrormessage = string.Concat(new string[]
				{
					StringTable.Get(23276),
					ex.Message,
					Environment.NewLine,
					StringTable.Get(23323),
					MethodInfo.GetCurrentMethod().Name,
					StringTable.Get(23342),
					text18
				});
				// The SQL text built so far is logged with the error. It may be partial, or null
				// if the failure came before the first append.
				loLdcommon.WriteToErrorLog(MethodInfo.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", StringTable.Get(5262), text);
				bool flag8 = loLdcommon.gcConn.State == ConnectionState.Open;
				if (flag8)
				{
					loLdcommon.gcConn.Close();
				}
				// Null tells the caller to read gcErrormessage for the reason.
				result = null;
			}
			return result;
		}
	}
}
