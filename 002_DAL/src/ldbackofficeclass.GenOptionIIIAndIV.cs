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
	public DataTable getGenOptionIII(string tcClientCode, ldclasslibrary loldclasslibrary)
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
		string value = string.Empty;
		DataTable dataTable = new DataTable();
		try
		{
			value += gencls.GetString(3214116);
			value += gencls.GetString(3214215);
			value += gencls.GetString(3214215);
			value += gencls.GetString(3214252);
			value += gencls.GetString(3214291);
			value += gencls.GetString(262166);
			value += gencls.GetString(3214334);
			value += gencls.GetString(3214385);
			value += gencls.GetString(3214424);
			value += gencls.GetString(3214487);
			value += gencls.GetString(3214526);
			value += gencls.GetString(3214575);
			value += gencls.GetString(3214614);
			value += gencls.GetString(3214713);
			value += gencls.GetString(3214215);
			value += gencls.GetString(3214215);
			value += gencls.GetString(3214252);
			value += gencls.GetString(3214291);
			value += gencls.GetString(262166);
			value += gencls.GetString(3214334);
			value += gencls.GetString(3214385);
			value += gencls.GetString(3214424);
			value += gencls.GetString(3214487);
			value += gencls.GetString(3214526);
			value += gencls.GetString(3214575);
			value += gencls.GetString(3214812);
			value += gencls.GetString(3214903);
			value += gencls.GetString(3214215);
			value += gencls.GetString(3214215);
			value += gencls.GetString(3214252);
			value += gencls.GetString(3214291);
			value += gencls.GetString(262166);
			value += gencls.GetString(3214334);
			value += gencls.GetString(3214385);
			value += gencls.GetString(3214424);
			value += gencls.GetString(3214487);
			value += gencls.GetString(3214526);
			value += gencls.GetString(3214575);
			value += gencls.GetString(3215002);
			value += gencls.GetString(3215097);
			value += gencls.GetString(3215184);
			value += gencls.GetString(3215303);
			value += gencls.GetString(3215422);
			value += gencls.GetString(3215541);
			value += gencls.GetString(3215660);
			value += gencls.GetString(3215779);
			value += gencls.GetString(3215898);
			value += gencls.GetString(3216030);
			value += gencls.GetString(3216145);
			value += gencls.GetString(3216285);
			value += gencls.GetString(3216386);
			value += gencls.GetString(3216493);
			value += gencls.GetString(3216606);
			value += gencls.GetString(3216699);
			value += gencls.GetString(3216792);
			value += gencls.GetString(3216885);
			value += gencls.GetString(3216990);
			value += gencls.GetString(3217079);
			value += gencls.GetString(3217170);
			value += gencls.GetString(3217269);
			value += gencls.GetString(3217358);
			value += gencls.GetString(3217453);
			value += gencls.GetString(3217554);
			value += gencls.GetString(3217631);
			value += gencls.GetString(3217718);
			value += gencls.GetString(3217821);
			value += gencls.GetString(3217912);
			value += gencls.GetString(3217993);
			value += gencls.GetString(3218116);
			value += gencls.GetString(3218231);
			value += gencls.GetString(3218381);
			value += gencls.GetString(3218523);
			value += gencls.GetString(3218661);
			value += gencls.GetString(3218791);
			value += gencls.GetString(3218921);
			value += gencls.GetString(3219042);
			value += gencls.GetString(3219176);
			value = value + gencls.GetString(3219301) + (Convert.ToString(loldclasslibrary.gcFirmnumber) ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			value = value + gencls.GetString(3219388) + (tcClientCode ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			loldclasslibrary.moDataadapter = new OracleDataAdapter(value, loldclasslibrary.gcConn);
			int num = loldclasslibrary.moDataadapter.Fill(dataTable);
			if (dataTable.Rows.Count == 0)
			{
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				loldclasslibrary.gcErrormessage = gencls.GetString(37352);
				return null;
			}
			loldclasslibrary.gcErrormessage = gencls.GetString(10371) + dataTable.Rows.Count;
			return dataTable;
		}
		catch (Exception ex)
		{
			loldclasslibrary.gcErrormessage = ex.Message;
			int num2 = 0;
			if (Regex.IsMatch(ex.StackTrace, gencls.GetString(10378)) && Regex.Match(ex.StackTrace, gencls.GetString(10378)).Index > 0)
			{
				num2 = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(gencls.GetString(10389), 0) + 6));
			}
			return null;
		}
	}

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
		string value = string.Empty;
		DataTable dataTable = new DataTable();
		try
		{
			value = gencls.GetString(3219471);
			value += gencls.GetString(3219570);
			value += gencls.GetString(3219677);
			value += gencls.GetString(3219788);
			value += gencls.GetString(3219899);
			value += gencls.GetString(3220012);
			value += gencls.GetString(3220125);
			value += gencls.GetString(3220236);
			value += gencls.GetString(3220347);
			value += gencls.GetString(3220458);
			value += gencls.GetString(3220569);
			value += gencls.GetString(3220668);
			value += gencls.GetString(3220775);
			value += gencls.GetString(3220886);
			value += gencls.GetString(3220997);
			value += gencls.GetString(3221110);
			value += gencls.GetString(3221223);
			value += gencls.GetString(3221334);
			value += gencls.GetString(3221445);
			value += gencls.GetString(3221556);
			value += gencls.GetString(3221667);
			value += gencls.GetString(3221766);
			value += gencls.GetString(3221873);
			value += gencls.GetString(3221984);
			value += gencls.GetString(3222095);
			value += gencls.GetString(3222208);
			value += gencls.GetString(3222321);
			value += gencls.GetString(3222432);
			value += gencls.GetString(3222543);
			value += gencls.GetString(3222654);
			value += gencls.GetString(3222765);
			value += gencls.GetString(3222864);
			value += gencls.GetString(3222971);
			value += gencls.GetString(3223082);
			value += gencls.GetString(3223193);
			value += gencls.GetString(3223306);
			value += gencls.GetString(3223419);
			value += gencls.GetString(3223530);
			value += gencls.GetString(3223641);
			value += gencls.GetString(3223752);
			value += gencls.GetString(3223863);
			value += gencls.GetString(3223984);
			value += gencls.GetString(3224105);
			value += gencls.GetString(3224204);
			value += gencls.GetString(3224336);
			value += gencls.GetString(3224457);
			value += gencls.GetString(3224591);
			value += gencls.GetString(117961);
			value += gencls.GetString(3224725);
			value += gencls.GetString(3224871);
			value += gencls.GetString(3224950);
			value += gencls.GetString(3225021);
			value += gencls.GetString(3225072);
			value += gencls.GetString(3225208);
			value += gencls.GetString(3225344);
			value += gencls.GetString(3225480);
			value += gencls.GetString(3225614);
			value += gencls.GetString(148877);
			value += gencls.GetString(3225735);
			value += gencls.GetString(3225846);
			value += gencls.GetString(3225949);
			value += gencls.GetString(3226064);
			value += gencls.GetString(3226165);
			value += gencls.GetString(3226280);
			value += gencls.GetString(3226383);
			value += gencls.GetString(3226498);
			value += gencls.GetString(3226601);
			value += gencls.GetString(3226716);
			value += gencls.GetString(3226819);
			value = value + gencls.GetString(3226896) + (tcClientCode ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			value = value + gencls.GetString(3226967) + (Convert.ToString(loldclasslibrary.gcFirmnumber) ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			loldclasslibrary.moDataadapter = new OracleDataAdapter(value, loldclasslibrary.gcConn);
			int num = loldclasslibrary.moDataadapter.Fill(dataTable);
			if (dataTable.Rows.Count == 0)
			{
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				loldclasslibrary.gcErrormessage = gencls.GetString(37352);
				return null;
			}
			loldclasslibrary.gcErrormessage = gencls.GetString(10371) + dataTable.Rows.Count;
			return dataTable;
		}
		catch (Exception ex)
		{
			loldclasslibrary.gcErrormessage = ex.Message;
			int num2 = 0;
			if (Regex.IsMatch(ex.StackTrace, gencls.GetString(10378)) && Regex.Match(ex.StackTrace, gencls.GetString(10378)).Index > 0)
			{
				num2 = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(gencls.GetString(10389), 0) + 6));
			}
			return null;
		}
	}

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
		string value = string.Empty;
		DataTable dataTable = new DataTable();
		try
		{
			value = gencls.GetString(3227042);
			value += gencls.GetString(3227145);
			value += gencls.GetString(3227224);
			value += gencls.GetString(3227309);
			value += gencls.GetString(3227402);
			value += gencls.GetString(3227495);
			value = value + gencls.GetString(3227594) + (tcClientCode ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			value = value + gencls.GetString(3227683) + (Convert.ToString(loldclasslibrary.gcFirmnumber) ?? string.Empty).Replace("'", "''") + gencls.GetString(56015);
			value += gencls.GetString(3227768);
			loldclasslibrary.moDataadapter = new OracleDataAdapter(value, loldclasslibrary.gcConn);
			int num = loldclasslibrary.moDataadapter.Fill(dataTable);
			if (dataTable.Rows.Count == 0)
			{
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				loldclasslibrary.gcErrormessage = gencls.GetString(37352);
				return null;
			}
			loldclasslibrary.gcErrormessage = gencls.GetString(10371) + dataTable.Rows.Count;
			return dataTable;
		}
		catch (Exception ex)
		{
			loldclasslibrary.gcErrormessage = ex.Message;
			int num2 = 0;
			if (Regex.IsMatch(ex.StackTrace, gencls.GetString(10378)) && Regex.Match(ex.StackTrace, gencls.GetString(10378)).Index > 0)
			{
				num2 = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(gencls.GetString(10389), 0) + 6));
			}
			return null;
		}
	}
}
