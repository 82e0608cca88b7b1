/*
 * Builds per-account margin summaries from cost-basis rows for a preview.
 * getWinActualprofitloss4Preview loads the rows through the data layer, saves them as XML, and for
 * the summary or full option hands them to getCashSummar or getDervSummary. Both builders copy the
 * input, add four Double columns, and for each new group key take the first angle-type 0 and
 * angle-type 1 rows of that account, turning raw values into ratios. The resulting DataSet holds
 * the input table plus a table named SummaryData. It is written to XML under a fresh GUID, and
 * that key is handed back through the out parameter.
 */
using System.Data;
using System.Data.SqlTypes;
using System;
using System.Linq;

namespace BLL
{
	public partial class bllCashSegmentCumulative : DummyBllDisposable
	{
		#region 现货格式对应
		/// <summary>
		/// Returns a DataSet holding the input table itself and a SummaryData table with at most
		/// one row per run of equal cacctcode values.
		/// </summary>
		public DataSet getCashSummar(DataTable dataTable)
		{
			DataSet retDs = new DataSet();
			// The input table object is added to the set as is, so it becomes the first table of
			// the result.
			retDs.Tables.Add(dataTable);
			DataTable dt = new DataTable();

			DataTable copyTable = dataTable.Copy();
			copyTable.Columns.Add(new DataColumn("stkmargin", typeof(Double)));
			copyTable.Columns.Add(new DataColumn("cutmargin", typeof(Double)));
			copyTable.Columns.Add(new DataColumn("opmargin", typeof(Double)));
			copyTable.Columns.Add(new DataColumn("prerisc", typeof(Double)));
			// Copying and then clearing gives dt the widened schema with no rows, so ImportRow
			// below keeps all the added columns.
			dt = copyTable.Copy();
			dt.Rows.Clear();

			Double xActualmargin = 0.0;
			Double xContractmargin = 0.0;
			Double xOriginalcontractmargin = 0.0;
			Double xPremium = 0.0;

			Double xOriginalpremium = 0.0;
			Double xRiskcutmargin = 0.0;

			String xcacctcode = string.Empty;
			String xexchangecode = string.Empty;
			String xangletype = string.Empty;
			String lcolbefcacctcode = string.Empty;

			foreach (DataRow drRowSrc in copyTable.Rows)
			{
				xcacctcode = Convert.ToString(drRowSrc["cacctcode"]);
				xexchangecode = Convert.ToString(drRowSrc["exchangecode"]);
				xangletype = Convert.ToString(drRowSrc["angletype"]);

				// Groups are runs of consecutive rows. If the input is not ordered by cacctcode,
				// an account that appears again after another one yields a second summary row.
				if (xcacctcode != lcolbefcacctcode)
				{
					DataRow drNew = null;
					lcolbefcacctcode = Convert.ToString(drRowSrc["cacctcode"]);

					var query = from p in copyTable.AsEnumerable()
								where p.Field<string>("cacctcode") == lcolbefcacctcode &&
									   p.Field<string>("angletype") == "0"
								select p;

					if (query != null && query.Count() > 0)
					{
						// CopyToDataTable makes new rows, so the ratio writes below change only
						// these copies and never copyTable or the input.
						DataTable queryDT = query.CopyToDataTable();

						xActualmargin = 0.0;
						xContractmargin = 0.0;
						drNew = queryDT.Rows[0];
						xOriginalcontractmargin = Convert.ToDouble(drNew["stkmargin"]);
						xRiskcutmargin = Convert.ToDouble(drNew["opmargin"]);
						xOriginalpremium = Convert.ToDouble(drNew["cutmargin"]);
						xPremium = Convert.ToDouble(drNew["prerisc"]);

						// A ratio stays 0 when its divisor is 0 or negative. For example,
						// stkmargin 200 and opmargin 50 give 0.25, which is stored back in
						// stkmargin.
						if (xOriginalcontractmargin > 0.0)
							xActualmargin = xRiskcutmargin / xOriginalcontractmargin;
						if (xOriginalpremium > 0.0)
							xContractmargin = xPremium / xOriginalpremium;

						drNew["stkmargin"] = xActualmargin;
						drNew["cutmargin"] = xContractmargin;
					}

					query = from p in copyTable.AsEnumerable()
								where p.Field<string>("cacctcode") == lcolbefcacctcode &&
									   p.Field<string>("angletype") == "1"
								select p;

					if (query != null && query.Count() > 0)
					{
						DataTable queryDT = query.CopyToDataTable();

						xActualmargin = 0.0;
						xContractmargin = 0.0;

						DataRow dr = queryDT.Rows[0];
						xOriginalcontractmargin = Convert.ToDouble(dr["stkmargin"]);
						xRiskcutmargin = Convert.ToDouble(dr["opmargin"]);
						xOriginalpremium = Convert.ToDouble(dr["cutmargin"]);
						xPremium = Convert.ToDouble(dr["prerisc"]);

						// Without an angle-0 row, the angle-1 copy becomes the output row.
						// Otherwise the angle-1 raw values are written into the four columns of
						// the angle-0 copy.
						if (drNew == null)
							drNew = queryDT.Rows[0];
						else
						{
							drNew["stkmargin"] = xOriginalcontractmargin;
							drNew["opmargin"] = xRiskcutmargin;
							drNew["cutmargin"] = xOriginalpremium;
							drNew["prerisc"] = xPremium;
						}

						// Same guarded division for angle type 1, but the ratios go into opmargin
						// and prerisc. For example, cutmargin 400 and prerisc 100 give prerisc
						// 0.25.
						if (xOriginalcontractmargin > 0.0)
							xActualmargin = xRiskcutmargin / xOriginalcontractmargin;
						if (xOriginalpremium > 0.0)
							xContractmargin = xPremium / xOriginalpremium;

						drNew["opmargin"] = xActualmargin;
						drNew["prerisc"] = xContractmargin;
					}

					// An account with rows of neither angle type adds no summary row.
					if (drNew != null)
						dt.ImportRow(drNew);
				}
			}
			dt.TableName = "SummaryData";
			retDs.Tables.Add(dt);

			return retDs;
		}

		#endregion

		#region 期货格式对应
		/// <summary>
		/// Built the same way as getCashSummar, but a new group starts whenever the account, spname
		/// or trimmed product changes from the previous row.
		/// </summary>
		public DataSet getDervSummary(DataTable dataTable)
		{
			DataSet retDs = new DataSet();
			retDs.Tables.Add(dataTable);
			DataTable dt = new DataTable();

			DataTable copyTable = dataTable.Copy();
			copyTable.Columns.Add(new DataColumn("stkmargin", typeof(Double)));
			copyTable.Columns.Add(new DataColumn("cutmargin", typeof(Double)));
			copyTable.Columns.Add(new DataColumn("opmargin", typeof(Double)));
			copyTable.Columns.Add(new DataColumn("prerisc", typeof(Double)));
			dt = copyTable.Copy();
			dt.Rows.Clear();

			Double xActualmargin = 0.0;
			Double xContractmargin = 0.0;
			Double xOriginalcontractmargin = 0.0;
			Double xPremium = 0.0;

			Double xOriginalpremium = 0.0;
			Double xRiskcutmargin = 0.0;

			String xcacctcode = string.Empty;
			String xexchangecode = string.Empty;
			String xangletype = string.Empty;
			String lcolbefcacctcode = string.Empty;
			String xspname = string.Empty;
			String xproduct = string.Empty;
			String xcolbefspname = string.Empty;
			String xcolbefproduct = string.Empty;

			foreach (DataRow drRowSrc in copyTable.Rows)
			{
				xcacctcode = Convert.ToString(drRowSrc["cacctcode"]);
				xexchangecode = Convert.ToString(drRowSrc["exchangecode"]);
				xangletype = Convert.ToString(drRowSrc["angletype"]);
				xspname = Convert.ToString(drRowSrc["spname"]);
				xproduct = Convert.ToString(drRowSrc["product"]).Trim();

				if (xcacctcode != lcolbefcacctcode || xspname != xcolbefspname ||
					xproduct != xcolbefproduct)
				{
					DataRow drNew = null;
					lcolbefcacctcode = Convert.ToString(drRowSrc["cacctcode"]);
					xcolbefspname = Convert.ToString(drRowSrc["spname"]);
					xcolbefproduct = Convert.ToString(drRowSrc["product"]).Trim();

					// The lookups still match only on cacctcode and angletype. So every group of
					// one account takes its values from that account's first angle-0 and angle-1
					// rows, whatever its spname or product.
					var query = from p in copyTable.AsEnumerable()
								where p.Field<string>("cacctcode") == lcolbefcacctcode &&
									   p.Field<string>("angletype") == "0"
								select p;

					if (query != null && query.Count() > 0)
					{
						DataTable queryDT = query.CopyToDataTable();

						xActualmargin = 0.0;
						xContractmargin = 0.0;
						drNew = queryDT.Rows[0];
						xOriginalcontractmargin = Convert.ToDouble(drNew["stkmargin"]);
						xRiskcutmargin = Convert.ToDouble(drNew["opmargin"]);
						xOriginalpremium = Convert.ToDouble(drNew["cutmargin"]);
						xPremium = Convert.ToDouble(drNew["prerisc"]);

						if (xOriginalcontractmargin > 0.0)
							xActualmargin = xRiskcutmargin / xOriginalcontractmargin;
						if (xOriginalpremium > 0.0)
							xContractmargin = xPremium / xOriginalpremium;

						drNew["stkmargin"] = xActualmargin;
						drNew["cutmargin"] = xContractmargin;
					}

					query = from p in copyTable.AsEnumerable()
							where p.Field<string>("cacctcode") == lcolbefcacctcode &&
									p.Field<string>("angletype") == "1"
							select p;

					if (query != null && query.Count() > 0)
					{
						DataTable queryDT = query.CopyToDataTable();

						xActualmargin = 0.0;
						xContractmargin = 0.0;

						DataRow dr = queryDT.Rows[0];
						xOriginalcontractmargin = Convert.ToDouble(dr["stkmargin"]);
						xRiskcutmargin = Convert.ToDouble(dr["opmargin"]);
						xOriginalpremium = Convert.ToDouble(dr["cutmargin"]);
						xPremium = Convert.ToDouble(dr["prerisc"]);

						if (drNew == null)
							drNew = queryDT.Rows[0];
						else
						{
							drNew["stkmargin"] = xOriginalcontractmargin;
							drNew["opmargin"] = xRiskcutmargin;
							drNew["cutmargin"] = xOriginalpremium;
							drNew["prerisc"] = xPremium;
						}

						if (xOriginalcontractmargin > 0.0)
							xActualmargin = xRiskcutmargin / xOriginalcontractmargin;
						if (xOriginalpremium > 0.0)
							xContractmargin = xPremium / xOriginalpremium;

						drNew["opmargin"] = xActualmargin;
						drNew["prerisc"] = xContractmargin;
					}

					if (drNew != null)
						dt.ImportRow(drNew);
				}
			}

			// Sorting through the view and ToTable produces a new table, which is why the table
			// name is set afterwards.
			DataView dataView = dt.DefaultView;
			dataView.Sort = "angletype,product,spname";
			dt = dataView.ToTable();
			dt.TableName = "SummaryData";
			retDs.Tables.Add(dt);
			return retDs;
		}
		#endregion


		/// <summary>
		/// Returns an empty DataSet and an empty key unless OptType is SummaryItemOptType or
		/// FullItemOptType and the fetch returns rows.
		/// </summary>
		public DataSet getWinActualprofitloss4Preview(
			Model.ModTurnoverSC _ActualprofitlossParam, String OptType,
			bool PDFTF, out String p_OutputType)
		{
			DataSet ds = new DataSet();
			DataTable dtwinActualprofitloss = new DataTable();
			String key = string.Empty;
			p_OutputType = string.Empty;

			try
			{
				// A new data-layer object is created on each call and released in the finally
				// block.
				this.cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);

				if (OptType.Equals("SummaryItemOptType") ||
					OptType.Equals("FullItemOptType") ||
					OptType.Equals("SummaryItemCsvOptType") ||
					OptType.Equals("SummaryItemExcelOptType"))
				{
					// Only the four listed option types fetch data. The literal arguments are the
					// same for each of them.
					dtwinActualprofitloss = this.cashSegmentDal.
						getCashSegmentCostBasis(
							_ActualprofitlossParam.tnEntireexchange,
							_ActualprofitlossParam.tcExchangecode,
							_ActualprofitlossParam.tnEntirebooktype,
							_ActualprofitlossParam.tcBooktypecode,
							_ActualprofitlossParam.tnStartsettlement,
							_ActualprofitlossParam.tnEndSettlement,
							_ActualprofitlossParam.tdStartdate,
							_ActualprofitlossParam.tdEnddate,
							_ActualprofitlossParam.tnIgnorefirmnumber,
							_ActualprofitlossParam.tnAngleselection,
							_ActualprofitlossParam.tnDatasessionid,
							"0",
							_ActualprofitlossParam.tcClientFilter,
							_ActualprofitlossParam.tcSubstring,
							string.Empty,
							_ActualprofitlossParam.tcFirmFilter,
							0,
							System.DateTime.Today,
							_ActualprofitlossParam.tcProductfilter,
							_ActualprofitlossParam.tnTradePending,
							1);

					// The raw rows are saved under the SummaryItemOptType prefix for all four
					// types, before any summary is built.
					XmlFileWriter.DataTableToXml(dtwinActualprofitloss,
					   "SummaryItemOptType" + bllBase.getFileName(), true);

					// The CSV and Excel types stop after the raw XML write, so they return an
					// empty set and an empty key.
					if (OptType.Equals("SummaryItemOptType") &&
						dtwinActualprofitloss != null && dtwinActualprofitloss.Rows.Count > 0)
					{
						ds = this.getCashSummar(dtwinActualprofitloss);
						// The GUID names the saved summary XML and is returned to the caller as
						// the output key.
						key = Guid.NewGuid().ToString();
						XmlFileWriter.DataSetToXml(ds, key);
						p_OutputType = key;
					}
					else if (OptType.Equals("FullItemOptType") &&
						dtwinActualprofitloss != null && dtwinActualprofitloss.Rows.Count > 0)
					{
						ds = this.getDervSummary(dtwinActualprofitloss);
						key = Guid.NewGuid().ToString();
						XmlFileWriter.DataSetToXml(ds, key);
						p_OutputType = key;
					}
				}
				return ds;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Runs after both success and failure, so the data-layer object is released even
				// when the fetch or the XML write throws.
				ReleaseDal();
			}
		}
	}
}
