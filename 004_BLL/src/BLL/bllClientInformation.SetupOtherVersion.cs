/*
 * Calls the GET_SETUP database procedure with up to four optional string arguments and maps each
 * returned row into a contract parameter record. get_setup builds the statement pieces, quoting
 * each argument with ToSetupLiteral, and hands them to builddynamicblock to produce the SQL. The
 * query runs through the shared transaction object. Most string fields fall back to an empty
 * string when their column is absent or null, while the two code fields fall back to a fixed
 * value.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;


namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
	#region get_setup
	/// <summary>
	/// A null argument is still sent, as an empty quoted literal, so the procedure always receives
	/// four arguments. The list keeps the row order of the returned table.
	/// </summary>
	public async Task<List<ContractParameterSC>> get_setup(string p1 = null, string p2 = null, string p3 = null, string p4 = null)
	{
	    // The nine pieces are the output variable, the assignment operator, the procedure name, a
	    // separator, the four quoted arguments and a trailing empty string. builddynamicblock
	    // decides how they are joined, so their order has to match what it expects.
	    string[] array = new string[9]
	    {
		"g_output",
		":=",
		"CMDPKG_WEB_LD.GET_SETUP",
		" ",
		ToSetupLiteral(p1),
		ToSetupLiteral(p2),
		ToSetupLiteral(p3),
		ToSetupLiteral(p4),
		""
	    };
	    string sql = builddynamicblock(array);
	    // Running on base.obj_Trans means the query uses whatever connection or transaction that
	    // object currently holds.
	    DataTable data = await base.obj_Trans.executeQueryreturnDT(sql);
	    // Each Columns.Contains check comes before indexing dr, because indexing a DataRow by a
	    // missing column name throws. For example, with no EXCHCODE column Exchcode becomes ""
	    // instead of failing. A column that is present but null also becomes "".
	    Func<DataRow, ContractParameterSC> selector = (DataRow dr) => new ContractParameterSC
	    {
		Exchcode = (data.Columns.Contains("EXCHCODE") ? (String(dr["EXCHCODE"], returnnull: true) ?? "") : ""),
		Cprintcont = (data.Columns.Contains("CPRINTCONT") ? (String(dr["CPRINTCONT"], returnnull: true) ?? "") : ""),
		Cscripcont = (data.Columns.Contains("CSCRIPCONT") ? (String(dr["CSCRIPCONT"], returnnull: true) ?? "") : ""),
		Cordercont = (data.Columns.Contains("CORDERCONT") ? (String(dr["CORDERCONT"], returnnull: true) ?? "") : ""),
		Ctrdcont = (data.Columns.Contains("CTRDCONT") ? (String(dr["CTRDCONT"], returnnull: true) ?? "") : ""),
		Cmktfourdigit = (data.Columns.Contains("CMKTFOURDIGIT") ? (String(dr["CMKTFOURDIGIT"], returnnull: true) ?? "") : ""),
		Cnetfourdigit = (data.Columns.Contains("CNETFOURDIGIT") ? (String(dr["CNETFOURDIGIT"], returnnull: true) ?? "") : ""),
		Cbroktwodigit = (data.Columns.Contains("CBROKTWODIGIT") ? (String(dr["CBROKTWODIGIT"], returnnull: true) ?? "") : ""),
		Cbrokincrementdecrement = (data.Columns.Contains("CBROKINCREMENTDECREMENT") ? (String(dr["CBROKINCREMENTDECREMENT"], returnnull: true) ?? "") : ""),
		Cincrmkt = (data.Columns.Contains("CINCRMKT") ? (String(dr["CINCRMKT"], returnnull: true) ?? "") : ""),
		Cincrnet = (data.Columns.Contains("CINCRNET") ? (String(dr["CINCRNET"], returnnull: true) ?? "") : ""),
		Cincludestt = (data.Columns.Contains("cincludestt") ? (String(dr["cincludestt"], returnnull: true) ?? "") : ""),
		Cincludestax = (data.Columns.Contains("CINCLUDESTAX") ? (String(dr["CINCLUDESTAX"], returnnull: true) ?? "") : ""),
		Cincludestmp = (data.Columns.Contains("CINCLUDESTMP") ? (String(dr["CINCLUDESTMP"], returnnull: true) ?? "") : ""),
		Cinclttchar = (data.Columns.Contains("CINCLTTCHAR") ? (String(dr["CINCLTTCHAR"], returnnull: true) ?? "") : ""),
		Csbaseorfloor = (data.Columns.Contains("CsBaseOrFloor") ? (String(dr["CsBaseOrFloor"], returnnull: true) ?? "") : ""),
		csdoNiftybaseorfloor = BLLConverter.GetString(dr, "CSDONIFTYBASEORFLOOR"),
		csdoBankbaseorfloor = BLLConverter.GetString(dr, "CSDOBANKBASEORFLOOR"),
		csdoStockBaseorfloor = BLLConverter.GetString(dr, "CSDOSTOCKBASEORFLOOR"),
		Csdbaseorfloor = (data.Columns.Contains("CsdBaseOrFloor") ? (String(dr["CsdBaseOrFloor"], returnnull: true) ?? "") : ""),
		Csdobaseorfloor = (data.Columns.Contains("CsdOBaseOrFloor") ? (String(dr["CsdOBaseOrFloor"], returnnull: true) ?? "") : ""),
		Cinculdeother = (data.Columns.Contains("cinculdeother") ? (String(dr["cinculdeother"], returnnull: true) ?? "") : ""),
		Cspanintereston = (data.Columns.Contains("CSPANINTERESTON") ? (String(dr["CSPANINTERESTON"], returnnull: true) ?? "") : ""),
		NPlanBased = (data.Columns.Contains("NPLANBASED") && HasAcceptableColumnValue("NPLANBASED", data, dr)),
		CRoundOffStamp = (data.Columns.Contains("CROUNDOFFSTAMP") ? (String(dr["CROUNDOFFSTAMP"], returnnull: true) ?? "") : ""),
		CStampIncDec = (data.Columns.Contains("CSTAMPINCDEC") ? (String(dr["CSTAMPINCDEC"], returnnull: true) ?? "") : ""),
		NINTRAZEROBROKSTR = (data.Columns.Contains("NINTRAZEROBROKSTR") ? ResolveFlagCode("NINTRAZEROBROKSTR", data, dr) : "32440"),
		NINTRAZEROBROK = BLLConverter.GetInt32(dr, "NINTRAZEROBROKSTR"),
		NORDMINPERSTR = (data.Columns.Contains("NORDMINPERSTR") ? ResolveFlagCode("NORDMINPERSTR", data, dr) : "32440"),
		NORDMINPER = BLLConverter.GetInt32(dr, "NORDMINPERSTR"),
		CSCRIPNAMEFORMAT = BLLConverter.GetString(dr, "CSCRIPNAMEFORMAT"),
		CTOTALBRINCDEC = BLLConverter.GetString(dr, "CTOTALBRINCDEC")
	    };
	    // An empty result table yields an empty list, not null.
	    return data.AsEnumerable().Select(selector).ToList();
	}

	private static string ToSetupLiteral(string value)
	{
	    // Null becomes '' and every embedded quote is doubled, so O'Neil becomes 'O''Neil'.
	    return "'" + (value ?? "").Replace("'", "''") + "'";
	}
	#endregion
    }
}
