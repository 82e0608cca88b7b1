/*
 * Three queries for one client, each built the same way. The connection and process checks run
 * first; then the SQL text is put together from numbered fragments returned by gencls.GetString in
 * a fixed order, with the client code and the session's firm number spliced in as quoted literals.
 * The text runs through a new adapter stored on the session. A null result covers a closed
 * connection, a 32-bit process, no rows and any exception, and gcErrormessage tells these apart. A
 * non-empty result leaves the connection open.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using A;

namespace DAL;

public partial class ldbackofficeclass : DalDispose
{
	/// <summary>
	/// Unlike the two members below, the firm number is appended before the client code, so
	/// fragments 3219301 and 3219388 each go with the value that follows them.
	/// </summary>
	public DataTable getGenOptionIII(string tcClientCode, ldclasslibrary loldclasslibrary)
	{
		// The connection is never opened here; a closed one returns null at once and stays closed.
		if (loldclasslibrary.gcConn.State != ConnectionState.Open)
		{
			loldclasslibrary.gcErrormessage = gencls.GetString(1315);
			return null;
		}
		// A 32-bit process on a 64-bit system is refused, and the connection is closed before
		// returning, so the caller must reopen it.
		if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
		{
			loldclasslibrary.gcErrormessage = gencls.GetString(1519);
			if (loldclasslibrary.gcConn.State == ConnectionState.Open)
			{
				loldclasslibrary.gcConn.Close();
			}
			return null;
		}
		string lcSql = string.Empty;
		DataTable loData = new DataTable();
		try
		{
			// The fragments are joined with no separator added between them, so any spacing the
			// SQL needs must come from the fragments themselves. Moving, dropping or repeating a
			// call changes the statement.
			lcSql += gencls.GetString(3214116);
			lcSql += gencls.GetString(3214215);
			lcSql += gencls.GetString(3214215);
			lcSql += gencls.GetString(3214252);
			lcSql += gencls.GetString(3214291);
			lcSql += gencls.GetString(262166);
			lcSql += gencls.GetString(3214334);
			lcSql += gencls.GetString(3214385);
			lcSql += gencls.GetString(3214424);
			lcSql += gencls.GetString(3214487);
			lcSql += gencls.GetString(3214526);
			lcSql += gencls.GetString(3214575);
			lcSql += gencls.GetString(3214614);
			lcSql += gencls.GetString(3214713);
			// The run from 3214215 to 3214575 appears three times, each time ending in different
			// fragments; editing one run leaves the other two as they are.
			lcSql += gencls.GetString(3214215);
			lcSql += gencls.GetString(3214215);
			lcSql += gencls.GetString(3214252);
			lcSql += gencls.GetString(3214291);
			lcSql += gencls.GetString(262166);
			lcSql += gencls.GetString(3214334);
			lcSql += gencls.GetString(3214385);
			lcSql += gencls.GetString(3214424);
			lcSql += gencls.GetString(3214487);
			lcSql += gencls.GetString(3214526);
			lcSql += gencls.GetString(3214575);
			lcSql += gencls.GetString(3214812);
			lcSql += gencls.GetString(3214903);
			lcSql += gencls.GetString(3214215);
			lcSql += gencls.GetString(3214215);
			lcSql += gencls.GetString(3214252);
			lcSql += gencls.GetString(3214291);
			lcSql += gencls.GetString(262166);
			lcSql += gencls.GetString(3214334);
			lcSql += gencls.GetString(3214385);
			lcSql += gencls.GetString(3214424);
			lcSql += gencls.GetString(3214487);
			lcSql += gencls.GetString(3214526);
			lcSql += gencls.GetString(3214575);
			lcSql += gencls.GetString(3215002);
			lcSql += gencls.GetString(3215097);
			lcSql += gencls.GetString(3215184);
			lcSql += gencls.GetString(3215303);
			lcSql += gencls.GetString(3215422);
			lcSql += gencls.GetString(3215541);
			lcSql += gencls.GetString(3215660);
			lcSql += gencls.GetString(3215779);
			lcSql += gencls.GetString(3215898);
			lcSql += gencls.GetString(3216030);
			lcSql += gencls.GetString(3216145);
			lcSql += gencls.GetString(3216285);
			lcSql += gencls.GetString(3216386);
			lcSql += gencls.GetString(3216493);
			lcSql += gencls.GetString(3216606);
			lcSql += gencls.GetString(3216699);
			lcSql += gencls.GetString(3216792);
			lcSql += gencls.GetString(3216885);
			lcSql += gencls.GetString(3216990);
			lcSql += gencls.GetString(3217079);
			lcSql += gencls.GetString(3217170);
			lcSql += gencls.GetString(3217269);
			lcSql += gencls.GetString(3217358);
			lcSql += gencls.GetString(3217453);
			lcSql += gencls.GetString(3217554);
			lcSql += gencls.GetString(3217631);
			lcSql += gencls.GetString(3217718);
			lcSql += gencls.GetString(3217821);
			lcSql += gencls.GetString(3217912);
			lcSql += gencls.GetString(3217993);
			lcSql += gencls.GetString(3218116);
			lcSql += gencls.GetString(3218231);
			lcSql += gencls.GetString(3218381);
			lcSql += gencls.GetString(3218523);
			lcSql += gencls.GetString(3218661);
			lcSql += gencls.GetString(3218791);
			lcSql += gencls.GetString(3218921);
			lcSql += gencls.GetString(3219042);
			lcSql += gencls.GetString(3219176);
			// A null firm number is replaced by empty text before its quotes are doubled, so a
			// value a'b is sent as a''b.
			lcSql = lcSql + gencls.GetString(3219301) + (Convert.ToString(loldclasslibrary.gcFirmnumber) ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			// A null tcClientCode is treated as empty. The same closing fragment, 56015, follows
			// both spliced values.
			lcSql = lcSql + gencls.GetString(3219388) + (tcClientCode ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			// Each call replaces the session's moDataadapter with a new adapter for this
			// statement.
			loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
			int lnRows = loldclasslibrary.moDataadapter.Fill(loData);
			// No rows counts as a failure: the connection is closed, the message is set and null
			// is returned instead of an empty table.
			if (loData.Rows.Count == 0)
			{
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				loldclasslibrary.gcErrormessage = gencls.GetString(37352);
				return null;
			}
			// On success the message ends with the row count, and the connection stays open.
			loldclasslibrary.gcErrormessage = gencls.GetString(10371) + loData.Rows.Count;
			return loData;
		}
		catch (Exception ex)
		{
			// The catch keeps only the exception text in gcErrormessage, logs nothing, and leaves
			// the connection in whatever state the failure left it.
			loldclasslibrary.gcErrormessage = ex.Message;
			int lnLineNumber = 0;
			if (Regex.IsMatch(ex.StackTrace, gencls.GetString(10378)) && Regex.Match(ex.StackTrace, gencls.GetString(10378)).Index > 0)
			{
				lnLineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(gencls.GetString(10389), 0) + 6));
			}
			return null;
		}
	}

	/// <summary>
	/// Takes the same inputs as getGenOptionIII and follows the same guards and result rules, but
	/// builds its SQL from its own fragment list, with the client code appended before the firm
	/// number.
	/// </summary>
	public DataTable getGenOptionIV(string tcClientCode, ldclasslibrary loldclasslibrary)
	{
		if (loldclasslibrary.gcConn.State != ConnectionState.Open)
		{
			loldclasslibrary.gcErrormessage = gencls.GetString(1315);
			return null;
		}
		if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
		{
			loldclasslibrary.gcErrormessage = gencls.GetString(1519);
			if (loldclasslibrary.gcConn.State == ConnectionState.Open)
			{
				loldclasslibrary.gcConn.Close();
			}
			return null;
		}
		string lcSql = string.Empty;
		DataTable loData = new DataTable();
		try
		{
			// This list starts with a plain assignment, so no earlier text carries over. Fragments
			// 117961 and 148877 sit among the consecutive numbers and must keep their places.
			lcSql = gencls.GetString(3219471);
			lcSql += gencls.GetString(3219570);
			lcSql += gencls.GetString(3219677);
			lcSql += gencls.GetString(3219788);
			lcSql += gencls.GetString(3219899);
			lcSql += gencls.GetString(3220012);
			lcSql += gencls.GetString(3220125);
			lcSql += gencls.GetString(3220236);
			lcSql += gencls.GetString(3220347);
			lcSql += gencls.GetString(3220458);
			lcSql += gencls.GetString(3220569);
			lcSql += gencls.GetString(3220668);
			lcSql += gencls.GetString(3220775);
			lcSql += gencls.GetString(3220886);
			lcSql += gencls.GetString(3220997);
			lcSql += gencls.GetString(3221110);
			lcSql += gencls.GetString(3221223);
			lcSql += gencls.GetString(3221334);
			lcSql += gencls.GetString(3221445);
			lcSql += gencls.GetString(3221556);
			lcSql += gencls.GetString(3221667);
			lcSql += gencls.GetString(3221766);
			lcSql += gencls.GetString(3221873);
			lcSql += gencls.GetString(3221984);
			lcSql += gencls.GetString(3222095);
			lcSql += gencls.GetString(3222208);
			lcSql += gencls.GetString(3222321);
			lcSql += gencls.GetString(3222432);
			lcSql += gencls.GetString(3222543);
			lcSql += gencls.GetString(3222654);
			lcSql += gencls.GetString(3222765);
			lcSql += gencls.GetString(3222864);
			lcSql += gencls.GetString(3222971);
			lcSql += gencls.GetString(3223082);
			lcSql += gencls.GetString(3223193);
			lcSql += gencls.GetString(3223306);
			lcSql += gencls.GetString(3223419);
			lcSql += gencls.GetString(3223530);
			lcSql += gencls.GetString(3223641);
			lcSql += gencls.GetString(3223752);
			lcSql += gencls.GetString(3223863);
			lcSql += gencls.GetString(3223984);
			lcSql += gencls.GetString(3224105);
			lcSql += gencls.GetString(3224204);
			lcSql += gencls.GetString(3224336);
			lcSql += gencls.GetString(3224457);
			lcSql += gencls.GetString(3224591);
			lcSql += gencls.GetString(117961);
			lcSql += gencls.GetString(3224725);
			lcSql += gencls.GetString(3224871);
			lcSql += gencls.GetString(3224950);
			lcSql += gencls.GetString(3225021);
			lcSql += gencls.GetString(3225072);
			lcSql += gencls.GetString(3225208);
			lcSql += gencls.GetString(3225344);
			lcSql += gencls.GetString(3225480);
			lcSql += gencls.GetString(3225614);
			lcSql += gencls.GetString(148877);
			lcSql += gencls.GetString(3225735);
			lcSql += gencls.GetString(3225846);
			lcSql += gencls.GetString(3225949);
			lcSql += gencls.GetString(3226064);
			lcSql += gencls.GetString(3226165);
			lcSql += gencls.GetString(3226280);
			lcSql += gencls.GetString(3226383);
			lcSql += gencls.GetString(3226498);
			lcSql += gencls.GetString(3226601);
			lcSql += gencls.GetString(3226716);
			lcSql += gencls.GetString(3226819);
			// The client code comes first, then the firm number, each with its quotes doubled and
			// null taken as empty.
			lcSql = lcSql + gencls.GetString(3226896) + (tcClientCode ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			lcSql = lcSql + gencls.GetString(3226967) + (Convert.ToString(loldclasslibrary.gcFirmnumber) ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
			int lnRows = loldclasslibrary.moDataadapter.Fill(loData);
			// As in getGenOptionIII, an empty result closes the connection and comes back as null.
			if (loData.Rows.Count == 0)
			{
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				loldclasslibrary.gcErrormessage = gencls.GetString(37352);
				return null;
			}
			loldclasslibrary.gcErrormessage = gencls.GetString(10371) + loData.Rows.Count;
			return loData;
		}
		catch (Exception ex)
		{
			loldclasslibrary.gcErrormessage = ex.Message;
			int lnLineNumber = 0;
			if (Regex.IsMatch(ex.StackTrace, gencls.GetString(10378)) && Regex.Match(ex.StackTrace, gencls.GetString(10378)).Index > 0)
			{
				lnLineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(gencls.GetString(10389), 0) + 6));
			}
			return null;
		}
	}

	/// <summary>
	/// Grid form of getGenOptionIV's query, built from a short fragment list, with the same guards,
	/// adapter and null rules as the two members above. Here one more fragment, 3227768, is
	/// appended after the firm number, so the spliced values sit inside the statement rather than
	/// at its end.
	/// </summary>
	public DataTable getGenOptionIVGrid(string tcClientCode, ldclasslibrary loldclasslibrary)
	{
		if (loldclasslibrary.gcConn.State != ConnectionState.Open)
		{
			loldclasslibrary.gcErrormessage = gencls.GetString(1315);
			return null;
		}
		if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
		{
			loldclasslibrary.gcErrormessage = gencls.GetString(1519);
			if (loldclasslibrary.gcConn.State == ConnectionState.Open)
			{
				loldclasslibrary.gcConn.Close();
			}
			return null;
		}
		string lcSql = string.Empty;
		DataTable loData = new DataTable();
		try
		{
			lcSql = gencls.GetString(3227042);
			lcSql += gencls.GetString(3227145);
			lcSql += gencls.GetString(3227224);
			lcSql += gencls.GetString(3227309);
			lcSql += gencls.GetString(3227402);
			lcSql += gencls.GetString(3227495);
			lcSql = lcSql + gencls.GetString(3227594) + (tcClientCode ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			lcSql = lcSql + gencls.GetString(3227683) + (Convert.ToString(loldclasslibrary.gcFirmnumber) ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			lcSql += gencls.GetString(3227768);
			loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
			int lnRows = loldclasslibrary.moDataadapter.Fill(loData);
			// A grid with no rows still yields null, not an empty table, so a caller binding the
			// result must check for null first.
			if (loData.Rows.Count == 0)
			{
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				loldclasslibrary.gcErrormessage = gencls.GetString(37352);
				return null;
			}
			loldclasslibrary.gcErrormessage = gencls.GetString(10371) + loData.Rows.Count;
			return loData;
		}
		catch (Exception ex)
		{
			// Exceptions from building the text or from Fill end here and return null, and the
			// connection is not closed.
			loldclasslibrary.gcErrormessage = ex.Message;
			int lnLineNumber = 0;
			if (Regex.IsMatch(ex.StackTrace, gencls.GetString(10378)) && Regex.Match(ex.StackTrace, gencls.GetString(10378)).Index > 0)
			{
				lnLineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(gencls.GetString(10389), 0) + 6));
			}
			return null;
		}
	}
}
