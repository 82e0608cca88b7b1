/*
 * Turns rows of two result layouts into Institutionalsumm records through the nested
 * InstitutionalSummMapper. MapFullRow reads the wider order layout and MapSummaryRow reads the
 * narrower summary layout. Every column name is looked up through Reports.StringTable. Both
 * methods use the shared ResultTable field to decide whether optional columns exist, so a caller
 * must assign ResultTable, with the same schema as the rows it passes, before calling either one.
 * Both methods stamp the same row-state marker on what they return.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using BLL;
using System.Text;

namespace BLL
{
	//BLL for Table - moinstitutionalsumm.
	public partial class bllInstitutionalsumm : BllDisposable
	{
		#region bll Methods

		private sealed partial class InstitutionalSummMapper
		{
			/// <summary>
			/// Serves only as the schema reference for the optional-column checks in both map
			/// methods, and nothing shown here assigns it. MapFullRow reads ResultTable.Columns on
			/// every call, so a null field throws NullReferenceException there even when the row
			/// itself is fine. MapSummaryRow does the same for its optional columns. If ResultTable
			/// has a column that the passed row's own table lacks, the row indexer throws instead
			/// of the default being used.
			/// </summary>
			public DataTable ResultTable;
			/// <summary>
			/// Maps a row of the institutional order data to an Institutionalsumm object
			/// </summary>
			/// <param name="r"></param>
			/// <returns></returns>
			internal Institutionalsumm MapFullRow(DataRow r)
			{
				// Builds one record from a single row of institutional order data. Every column
				// read by direct indexing must be present in the row's table, or the indexer
				// throws; only the product name and the values read through BLLConverter are
				// treated as optional. The clearing fields use System.Convert directly instead of
				// the bllBase helpers, so a DBNull in the clearing value or the turnover market
				// value makes the conversion throw, while a DBNull in the string clearing columns
				// becomes an empty string. The transaction type is normalised to one of two
				// values: a value equal to the first literal is kept, and anything else, including
				// blank, maps to the second literal. The product name falls back to a fixed
				// default when its column is missing; the check runs against ResultTable's columns
				// rather than the row's own table, so both must share the same schema for the
				// check to hold. The row state is set to a fixed marker so later save logic can
				// tell how the record was produced.
				return new Institutionalsumm
				{
					icClientcode = bllBase.String(r[Reports.StringTable.Get(482067)], true),
					icClientname = bllBase.String(r[Reports.StringTable.Get(203993)], true),
					icExchCode = bllBase.String(r[Reports.StringTable.Get(204031)], true),
					icBooktype = bllBase.String(r[Reports.StringTable.Get(204071)], true),
					icBooktypecode = bllBase.String(r[Reports.StringTable.Get(204090)], true),
					icScripname = bllBase.String(r[Reports.StringTable.Get(204140)], true),
					icScripcode = bllBase.String(r[Reports.StringTable.Get(204161)], true),
					icContract = bllBase.String(r[Reports.StringTable.Get(204182)], true),
					inMarketrat = bllBase.Double(r[Reports.StringTable.Get(1106623)]),
					inBrokpshar = bllBase.Double(r[Reports.StringTable.Get(204307)]),
					icTrantype = (bllBase.String(r[Reports.StringTable.Get(204403)], true) == Reports.StringTable.Get(109945) ? Reports.StringTable.Get(109945) : Reports.StringTable.Get(1108161)),
					icSebno = bllBase.String(r[Reports.StringTable.Get(204437)], true),
					icPartcode = bllBase.String(r[Reports.StringTable.Get(204471)], true),
					inQuantity = bllBase.Double(r[Reports.StringTable.Get(10432)]),
					icIsincode = bllBase.String(r[Reports.StringTable.Get(204532)], true),
					inInstMark = bllBase.Int32(r[Reports.StringTable.Get(1106354)]),
					inFinalrate = bllBase.Double(r[Reports.StringTable.Get(1106373)]),
					ininstlot = bllBase.Double(r[Reports.StringTable.Get(1106394)]),
					inTotbrok = bllBase.Double(r[Reports.StringTable.Get(204711)]),
					icProvider = bllBase.String(r[Reports.StringTable.Get(204749)], true),
					icSTPstatus = bllBase.String(r[Reports.StringTable.Get(204791)], true),
					inBlockdeal = bllBase.Double(r[Reports.StringTable.Get(204812)]),
					icBlockfamily = bllBase.String(r[Reports.StringTable.Get(204860)], true),
					icOmgeoctm = bllBase.String(r[Reports.StringTable.Get(204906)], true),
					icAllocationExport = bllBase.String(r[Reports.StringTable.Get(204962)], true),
					inVallan = bllBase.Double(r[Reports.StringTable.Get(286157)]),
					icScripcont = bllBase.String(r[Reports.StringTable.Get(205052)], true),
					icTrdcont = bllBase.String(r[Reports.StringTable.Get(205092)], true),
					icPrintcont = bllBase.String(r[Reports.StringTable.Get(205132)], true),
					icNet4 = bllBase.String(r[Reports.StringTable.Get(205174)], true),
					icMarket4 = bllBase.String(r[Reports.StringTable.Get(205204)], true),
					icMarketincrement = bllBase.String(r[Reports.StringTable.Get(205256)], true),
					icNetincrement = bllBase.String(r[Reports.StringTable.Get(205318)], true),
					icOrdcont = bllBase.String(r[Reports.StringTable.Get(205364)], true),
					icBrincdec = bllBase.String(r[Reports.StringTable.Get(205402)], true),
					icInclTurnover = bllBase.String(r[Reports.StringTable.Get(205450)], true),
					icInclST = bllBase.String(r[Reports.StringTable.Get(205500)], true),
					icInclSTT = bllBase.String(r[Reports.StringTable.Get(205556)], true),
					PrintFlag = bllBase.String(r[Reports.StringTable.Get(205598)], true),
					cTurnFlag = bllBase.String(r[Reports.StringTable.Get(205678)], true),
					icExcode = bllBase.String(r[Reports.StringTable.Get(205714)], true),
					cFamilycode = bllBase.String(r[Reports.StringTable.Get(193469)], true),
					cContpagebreak = bllBase.String(r[Reports.StringTable.Get(205781)], true),
					icBuysell = bllBase.String(r[Reports.StringTable.Get(205829)], true),
					icTerminalcode = bllBase.String(r[Reports.StringTable.Get(205875)], true),
					icStpcustodian = bllBase.String(r[Reports.StringTable.Get(205931)], true),
					icExchOperation = bllBase.String(r[Reports.StringTable.Get(1104130)], true),
					icInstitute = bllBase.String(r[Reports.StringTable.Get(211464)], true),
					icFii = bllBase.String(r[Reports.StringTable.Get(211485)], true),
					icWarehouse = bllBase.String(r[Reports.StringTable.Get(206066)], true),
					Ordernumber = bllBase.String(r[Reports.StringTable.Get(206114)], true),
					Finalexport = bllBase.String(r[Reports.StringTable.Get(1108166)], true),
					icTurnbrok = bllBase.String(r[Reports.StringTable.Get(481408)], true),
					icBlockExport = bllBase.String(r[Reports.StringTable.Get(1108191)], true),
					inStrikeprice = bllBase.Double(r[Reports.StringTable.Get(207370)]),
					icOptiontype = bllBase.String(r[Reports.StringTable.Get(207420)], true),
					icBrok2dig = bllBase.String(r[Reports.StringTable.Get(211703)], true),
					icRoundoff = bllBase.String(r[Reports.StringTable.Get(211762)], true),
					inRoundamt = bllBase.Int32(r[Reports.StringTable.Get(211802)]),
					icInternalbookcode = bllBase.String(r[Reports.StringTable.Get(1108216)], true),
					cTerminalid = bllBase.String(r[Reports.StringTable.Get(1108251)], true),
					cCTCLterminalid = bllBase.String(r[Reports.StringTable.Get(1108274)], true),
					cClearexchcode = System.Convert.ToString(r[Reports.StringTable.Get(217888)]),
					cClearbooktypecode = System.Convert.ToString(r[Reports.StringTable.Get(217917)]),
					nClearvallan = System.Convert.ToInt32(r[Reports.StringTable.Get(217954)]),
					cClearexchoperation = System.Convert.ToString(r[Reports.StringTable.Get(1108313)]),
					cClearbooktype = System.Convert.ToString(r[Reports.StringTable.Get(1097407)]),
					inProductcode = bllBase.Int32(r[Reports.StringTable.Get(176359)]),
					nTurnMarketvalue = System.Convert.ToDouble(r[Reports.StringTable.Get(1108105)]),
					icProductname = ResultTable.Columns.Contains(Reports.StringTable.Get(203287)) ? System.Convert.ToString(r[Reports.StringTable.Get(203287)]) : Reports.StringTable.Get(8730),
					nExquantity = BLLConverter.GetDouble(r, Reports.StringTable.Get(1108352)),
					nExMarketTotal = BLLConverter.GetDouble(r, Reports.StringTable.Get(1108375)),
					nProfitLoss = BLLConverter.GetDouble(r, Reports.StringTable.Get(1108404)),
					nExMarketrate = BLLConverter.GetDouble(r, Reports.StringTable.Get(1108427)),
					CCLEARDESC = BLLConverter.GetString(r, Reports.StringTable.Get(1108454)),
					CTRADEDESC = BLLConverter.GetString(r, Reports.StringTable.Get(1108475)),
					_RowState = Reports.StringTable.Get(109942)
				};
			}

			/// <summary>
			/// Maps a row of the block confirmation data to an Institutionalsumm object
			/// </summary>
			/// <param name="r"></param>
			/// <returns></returns>
			internal Institutionalsumm MapSummaryRow(DataRow r)
			{
				// Builds one record from a summary row. It reads a smaller column set than
				// MapFullRow, and most fields come from different column names, so the two methods
				// cannot be swapped for one table. The transaction type is copied as read rather
				// than normalised. Six columns are optional: when ResultTable lacks one,
				// nOldProduct becomes -1, cOldclientcode takes the fixed default string, and the
				// other four become 0. When such a column is present, System.Convert is used, so a
				// DBNull in a numeric optional column throws InvalidCastException, while a DBNull
				// client code becomes an empty string.
				return new Institutionalsumm
				{
					icClientcode = bllBase.String(r[Reports.StringTable.Get(103447)], true),
					icClientname = bllBase.String(r[Reports.StringTable.Get(203136)], true),
					icExchCode = bllBase.String(r[Reports.StringTable.Get(852596)], true),
					icBooktype = bllBase.String(r[Reports.StringTable.Get(369782)], true),
					icBooktypecode = bllBase.String(r[Reports.StringTable.Get(202624)], true),
					inVallan = bllBase.Double(r[Reports.StringTable.Get(369801)]),
					icTurnbrok = bllBase.String(r[Reports.StringTable.Get(203268)], true),
					icScripname = bllBase.String(r[Reports.StringTable.Get(796489)], true),
					icScripcode = bllBase.String(r[Reports.StringTable.Get(202699)], true),
					inProductcode = bllBase.Int32(r[Reports.StringTable.Get(1108496)]),
					icBuysell = bllBase.String(r[Reports.StringTable.Get(212347)], true),
					inInstMark = bllBase.Int32(r[Reports.StringTable.Get(1108069)]),
					inFinalrate = bllBase.Double(r[Reports.StringTable.Get(203159)]),
					inMarketrat = bllBase.Double(r[Reports.StringTable.Get(203180)]),
					inQuantity = bllBase.Double(r[Reports.StringTable.Get(211417)]),
					icNet4 = bllBase.String(r[Reports.StringTable.Get(211436)], true),
					icMarket4 = bllBase.String(r[Reports.StringTable.Get(211447)], true),
					icInstitute = bllBase.String(r[Reports.StringTable.Get(211464)], true),
					icFii = bllBase.String(r[Reports.StringTable.Get(211485)], true),
					icWarehouse = bllBase.String(r[Reports.StringTable.Get(211494)], true),
					icMarketincrement = bllBase.String(r[Reports.StringTable.Get(211519)], true),
					icNetincrement = bllBase.String(r[Reports.StringTable.Get(211552)], true),
					icScripcont = bllBase.String(r[Reports.StringTable.Get(211579)], true),
					icTrdcont = bllBase.String(r[Reports.StringTable.Get(211600)], true),
					icPrintcont = bllBase.String(r[Reports.StringTable.Get(211617)], true),
					icOrdcont = bllBase.String(r[Reports.StringTable.Get(211646)], true),
					icTrantype = bllBase.String(r[Reports.StringTable.Get(211663)], true),
					ininstlot = bllBase.Double(r[Reports.StringTable.Get(1108513)]),
					inBlockdeal = bllBase.Double(r[Reports.StringTable.Get(202847)]),
					icBrok2dig = bllBase.String(r[Reports.StringTable.Get(211703)], true),
					icBrincdec = bllBase.String(r[Reports.StringTable.Get(211722)], true),
					icRoundoff = bllBase.String(r[Reports.StringTable.Get(211762)], true),
					inRoundamt = bllBase.Int32(r[Reports.StringTable.Get(211802)]),
					icInclST = bllBase.String(r[Reports.StringTable.Get(211821)], true),
					icInclSTT = bllBase.String(r[Reports.StringTable.Get(211858)], true),
					icInclTurnover = bllBase.String(r[Reports.StringTable.Get(211881)], true),
					Ordernumber = bllBase.String(r[Reports.StringTable.Get(206114)], true),
					cContpagebreak = bllBase.String(r[Reports.StringTable.Get(205752)], true),
					cBranchcode = bllBase.String(r[Reports.StringTable.Get(107871)], true),
					nOldProduct = ResultTable.Columns.Contains(Reports.StringTable.Get(211322)) ? System.Convert.ToInt32(r[Reports.StringTable.Get(211322)]) : -1,
					cOldclientcode = ResultTable.Columns.Contains(Reports.StringTable.Get(211168)) ? System.Convert.ToString(r[Reports.StringTable.Get(211168)]) : Reports.StringTable.Get(8730),
					nMinTransaction = ResultTable.Columns.Contains(Reports.StringTable.Get(1108530)) ? System.Convert.ToInt64(r[Reports.StringTable.Get(1108530)]) : 0,
					nMinSubtran = ResultTable.Columns.Contains(Reports.StringTable.Get(1108561)) ? System.Convert.ToInt64(r[Reports.StringTable.Get(1108561)]) : 0,
					nPrevTotalbrok = ResultTable.Columns.Contains(Reports.StringTable.Get(1108584)) ? System.Convert.ToDouble(r[Reports.StringTable.Get(1108584)]) : 0,
					nTotalBrkg = ResultTable.Columns.Contains(Reports.StringTable.Get(1108603)) ? System.Convert.ToDouble(r[Reports.StringTable.Get(1108603)]) : 0,
					nbrokdiff = BLLConverter.GetDouble(r, Reports.StringTable.Get(1108620)),
					_RowState = Reports.StringTable.Get(109942)
				};
			}
		}

		#endregion
	}
}
