/*
 * Two mappers turn rows of the institutional summary results into Model.Institutionalsumm records:
 * CreateFromRow handles the detail result and CreateSummaryFromRow handles the summary result.
 * Both read cells through bllBase's String, StringWithoutTrim, Double and Int32 helpers or through
 * BLLConverter.GetDouble. Both set _RowState to "Unchanged". Optional columns are tested against
 * the mapper's ResultTable, not the row's own table, so ResultTable must describe the same result
 * set whose rows are passed in. Any other absent column stops the mapping with an exception from
 * the DataRow indexer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using DAL;
using Model;
using Reports;

namespace BLL
{
	public partial class bllInstitutionalsumm : BllDisposable
	{
		private sealed partial class InstitutionalSummMapper
		{
			/// <summary>
			/// Maps one row of the detail result into a record. Columns are read by literal name,
			/// except icTurnbrok, which takes its name from StringTable.Get. Any unguarded column
			/// missing from the row's table throws ArgumentException from the DataRow indexer.
			/// </summary>
			internal Model.Institutionalsumm CreateFromRow(DataRow row)
			{
				// Only bcclbprod and cclbprod are optional. The guard checks ResultTable, and the
				// missing-column defaults are -1 for nOldProduct and "" for cOldclientcode. With
				// the column present, a DBNull in bcclbprod makes Convert.ToInt32 throw, while
				// Convert.ToString turns DBNull in cclbprod into "". icOptiontype is read with
				// StringWithoutTrim, unlike the other strings. _RowState must stay "Unchanged", as
				// the inline comment requires.
				return new Model.Institutionalsumm
				{
					icClientcode = bllBase.String(row[ "icClientcode" ],true),
					cBranchcode = bllBase.String(row[ "cBranchcode" ],true),
					icClientname = bllBase.String(row[ "icClientname" ],true),
					icExchCode = bllBase.String(row[ "icExchCode" ],true),
					icBooktype = bllBase.String(row[ "icBooktype" ],true),
					icBooktypecode = bllBase.String(row[ "icBooktypecode" ],true),
					inVallan = bllBase.Double(row[ "inVallan" ]),
					icTurnbrok = bllBase.String(row[ StringTable.Get(203268) ],true),
					icScripname = bllBase.String(row[ "icScripname" ],true),
					icScripcode = bllBase.String(row[ "icScripcode" ],true),
					inProductcode = bllBase.Int32(row[ "inProductcode" ]),
					icBuysell = bllBase.String(row[ "icBuysell" ],true),
					inInstMark = bllBase.Int32(row[ "inInstMark" ]),
					inFinalrate = bllBase.Double(row[ "inFinalrate" ]),
					inMarketrat = bllBase.Double(row[ "inMarketrat" ]),
					inQuantity = bllBase.Double(row[ "inQuantity" ]),
					icNet4 = bllBase.String(row[ "icNet4" ],true),
					icMarket4 = bllBase.String(row[ "icMarket4" ],true),
					icInstitute = bllBase.String(row[ "icInstitute" ],true),
					icFii = bllBase.String(row[ "icFii" ],true),
					icWarehouse = bllBase.String(row[ "icWarehouse" ],true),
					icMarketincrement = bllBase.String(row[ "icMarketincrement" ],true),
					icNetincrement = bllBase.String(row[ "icNetincrement" ],true),
					icScripcont = bllBase.String(row[ "icScripcont" ],true),
					icTrdcont = bllBase.String(row[ "icTrdcont" ],true),
					icPrintcont = bllBase.String(row[ "icPrintcont" ],true),
					icOrdcont = bllBase.String(row[ "icOrdcont" ],true),
					icTrantype = bllBase.String(row[ "icTrantype" ],true),
					icBrok2dig = bllBase.String(row[ "icBrok2dig" ],true),
					icBrincdec = bllBase.String(row[ "icBrincdec" ],true),
					icRoundoff = bllBase.String(row[ "icRoundoff" ],true),
					inRoundamt = bllBase.Int32(row[ "inRoundamt" ]),
					icInclST = bllBase.String(row[ "icInclST" ],true),
					icInclSTT = bllBase.String(row[ "icInclSTT" ],true),
					icInclTurnover = bllBase.String(row[ "icInclTurnover" ],true),
					Ordernumber = bllBase.String(row[ "Ordernumber" ],true),
					cContpagebreak = bllBase.String(row[ "cContpagebreak" ],true),
					inStrikeprice = bllBase.Double(row[ "inStrikeprice" ]),
					icOptiontype = bllBase.StringWithoutTrim(row[ "icOptiontype" ],true),
					nOldProduct = ResultTable.Columns.Contains("bcclbprod") ? Convert.ToInt32(row["bcclbprod"]): -1,
					cOldclientcode = ResultTable.Columns.Contains("cclbprod") ? Convert.ToString(row["cclbprod"]): "",
					nbrokdiff = BLLConverter.GetDouble(row, "nbrokdiff"),
					_RowState= "Unchanged" //This Must Be You Always Need. Dont Remove it.
				};
			}

			/// <summary>
			/// Maps one row of the summary result into a record. Most column names come from
			/// StringTable.Get, so a column is renamed through the string table, not here. Every
			/// column read without a ResultTable.Columns.Contains guard is required: the DataRow
			/// indexer throws ArgumentException when the column is absent. Ordernumber, icRoundoff,
			/// inRoundamt and icBrok2dig are looked up by literal name, as in the detail mapping.
			/// </summary>
			internal Model.Institutionalsumm CreateSummaryFromRow(DataRow row)
			{
				// Guarded columns fall back to "" for text and to 0 for nClearvallan, nLotquantity
				// and nPassonlotwise. When the column is present, nClearvallan uses
				// Convert.ToInt32, which throws on DBNull, while the text fields use
				// Convert.ToString, which turns DBNull into "". The column behind
				// StringTable.Get(205781) fills both cContpagebreak and icContractbrokerage, so
				// the two always match. icOptiontype reads its cell twice: an empty result is
				// replaced by "", otherwise the untrimmed second read is kept. Fields are assigned
				// in the order written, so the first missing required column is the one the
				// exception names.
				return new Model.Institutionalsumm
				{
					icClientcode = bllBase.String(row[ StringTable.Get(482067) ],true),
					icClientname = bllBase.String(row[ StringTable.Get(203993) ],true),
					icExchCode = bllBase.String(row[ StringTable.Get(204031) ],true),
					icBooktype = bllBase.String(row[ StringTable.Get(204071) ],true),
					icBooktypecode = bllBase.String(row[ StringTable.Get(204090) ],true),
					inVallan = bllBase.Double(row[ StringTable.Get(286157) ]),
					icScripname = bllBase.String(row[ StringTable.Get(204140) ],true),
					icScripcode = bllBase.String(row[ StringTable.Get(204161) ],true),
					icContract = bllBase.String(row[ StringTable.Get(204182) ],true),
					inMarketrat = bllBase.Double(row[ StringTable.Get(1106623) ]),
					inStrikeprice = bllBase.Double(row[ StringTable.Get(207370) ]),
					cContpagebreak = bllBase.String(row[ StringTable.Get(205781) ],true),
					icOptiontype = !bllBase.StringWithoutTrim(row[ StringTable.Get(207420) ],true).Equals(string.Empty) ? bllBase.StringWithoutTrim(row[ StringTable.Get(207420) ],true) : "",
					icInstitute = bllBase.String(row[ StringTable.Get(206002) ],true),
					icFii = bllBase.String(row[ StringTable.Get(206034) ],true),
					icWarehouse = bllBase.String(row[ StringTable.Get(206066) ],true),
					Ordernumber = bllBase.String(row[ "Ordernumber" ],true),
					inQuantity = bllBase.Double(row[ StringTable.Get(10432) ]),
					icTrdcont = bllBase.String(row[ StringTable.Get(205092) ],true),
					icPrintcont = bllBase.String(row[ StringTable.Get(205132) ],true),
					icNet4 = bllBase.String(row[ StringTable.Get(205174) ],true),
					icMarket4 = bllBase.String(row[ StringTable.Get(205204) ],true),
					icMarketincrement = bllBase.String(row[ StringTable.Get(205256) ],true),
					icNetincrement = bllBase.String(row[ StringTable.Get(205318) ],true),
					icOrdcont = bllBase.String(row[ StringTable.Get(205364) ],true),
					icBrincdec = bllBase.String(row[ StringTable.Get(205402) ],true),
					icInclTurnover = bllBase.String(row[ StringTable.Get(205450) ],true),
					icInclST = bllBase.String(row[ StringTable.Get(205500) ],true),
					icInclSTT = bllBase.String(row[ StringTable.Get(205556) ],true),
					icBuysell = bllBase.String(row[ StringTable.Get(205829) ],true),
					icCliexcode = bllBase.String(row[ StringTable.Get(1106573) ],true),
					icExchOperation = bllBase.String(row[ StringTable.Get(1104130) ],true),
					icChargestt = bllBase.String(row[ StringTable.Get(481345) ],true),
					icTradebreakup = bllBase.String(row[ StringTable.Get(481366) ],true),
					icTurnbrok = bllBase.String(row[ StringTable.Get(481408) ],true),
					icScripcont = bllBase.String(row[ StringTable.Get(205052) ],true),
					icContractbrokerage = bllBase.String(row[ StringTable.Get(205781) ],true),
					inBrokpshar = bllBase.Double(row[ StringTable.Get(204307) ]),
					icTrantype = bllBase.String(row[ StringTable.Get(204403) ],true),
					icSebno = bllBase.String(row[ StringTable.Get(204437) ],true),
					icPartcode = bllBase.String(row[ StringTable.Get(204471) ],true),
					icIsincode = bllBase.String(row[ StringTable.Get(204532) ],true),
					icTerminalcode = bllBase.String(row[ StringTable.Get(205875) ],true),
					icProvider = bllBase.String(row[ StringTable.Get(204749) ],true),
					inInstMark = bllBase.Int32(row[ StringTable.Get(1106354) ]),
					inFinalrate = bllBase.Double(row[ StringTable.Get(1106373) ]),
					inTotbrok = bllBase.Double(row[ StringTable.Get(204711) ]),
					icStpcustodian = bllBase.String(row[ StringTable.Get(205931) ],true),
					icSTPstatus = bllBase.String(row[ StringTable.Get(204791) ],true),
					icExcode = bllBase.String(row[ StringTable.Get(205714) ],true),
					PrintFlag = bllBase.String(row[ StringTable.Get(205598) ],true),
					cTurnFlag = bllBase.String(row[ StringTable.Get(205678) ],true),
					icRoundoff = bllBase.String(row[ "icRoundoff" ],true),
					cFamilycode = bllBase.String(row[ StringTable.Get(193469) ],true),
					cTerminalid = bllBase.String(row[ StringTable.Get(1108251) ],true),
					inRoundamt = bllBase.Int32(row[ "inRoundamt" ]),
					_RowState= "Unchanged",
					cClearexchcode = ResultTable.Columns.Contains(StringTable.Get(217888)) ? Convert.ToString(row[StringTable.Get(217888)]) : "",
					cClearbooktypecode = ResultTable.Columns.Contains(StringTable.Get(217917)) ? Convert.ToString(row[StringTable.Get(217917)]) : "",
					nClearvallan = ResultTable.Columns.Contains(StringTable.Get(1108639)) ? Convert.ToInt32(row[StringTable.Get(1108639)]) : 0,
					cClearexchoperation = ResultTable.Columns.Contains(StringTable.Get(1108313)) ? Convert.ToString(row[StringTable.Get(1108313)]) : "",
					cClearbooktype = ResultTable.Columns.Contains(StringTable.Get(1097407)) ? Convert.ToString(row[StringTable.Get(1097407)]) : "",
					nLotquantity = ResultTable.Columns.Contains(StringTable.Get(1101042)) ? bllBase.Double(row[StringTable.Get(1101042)]) : 0d,
					cOptcontractbroke = ResultTable.Columns.Contains(StringTable.Get(1108672)) ? Convert.ToString(row[StringTable.Get(1108672)]) : "",
					cFutcontractbrok = ResultTable.Columns.Contains(StringTable.Get(1108723)) ? Convert.ToString(row[StringTable.Get(1108723)]) : "",
					icBrok2dig = bllBase.String(row[ "icBrok2dig" ],true),
					nPassonlotwise = ResultTable.Columns.Contains(StringTable.Get(1108760)) ? bllBase.Int32(row[StringTable.Get(1108760)]) : 0,
					inProductcode = bllBase.Int32(row[ StringTable.Get(176359) ]),
					nExLotQuantity = bllBase.Double(row[ StringTable.Get(1108789) ]),
					icProductname = ResultTable.Columns.Contains(StringTable.Get(203287)) ? Convert.ToString(row[StringTable.Get(203287)]) : "",
					nExquantity = BLLConverter.GetDouble(row, StringTable.Get(1108352)),
					nExMarketTotal = BLLConverter.GetDouble(row, StringTable.Get(1108375)),
					nProfitLoss = BLLConverter.GetDouble(row, StringTable.Get(1108404)),
					nExMarketrate = BLLConverter.GetDouble(row, StringTable.Get(1108427)),
					cCTCLterminalid = bllBase.String(row[ StringTable.Get(1108818) ],true)
				};
			}
		}
	}
}
