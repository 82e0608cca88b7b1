/*
 * Turns contract data rows and entities into keys, annexure objects and single field values, and
 * runs digital contract exports on a background worker. ContractArguments carries the filter
 * values. DigitalExportState wraps those values with output settings.
 * BackgroundExportState.ProcessDigitalFile uses them as a BackgroundWorker DoWork handler. It
 * picks one of two data-layer paths, stores the resulting location in Job.OutputPath, then unhooks
 * and disposes the worker. ContractExportContext bundles tables, file names, parameters and a
 * callback for an export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using Model.MainReport;

namespace BLL
{
	public partial class bllContracts : BllDisposable
	{
		private sealed partial class SelectorCache
		{
			/// <summary>
			/// Reads one string column. ReadRowKey, ReadRowIdentity and ReadRowCode read the same
			/// column, so all four return the same value. For a DBNull cell, Field&lt;string&gt;
			/// returns null.
			/// </summary>
			internal string ReadPrimaryKey(DataRow row) => row.Field<string>(Reports.StringTable.Get(1040097));

			/// <summary>
			/// Builds a nine-part key from fixed columns. Field&lt;decimal&gt; and
			/// Field&lt;short&gt; throw InvalidCastException when those cells hold DBNull, so the
			/// decimal and short columns must be populated.
			/// </summary>
			internal Reports.TradeKey<string, string, string, string, decimal, string, short, decimal, string> MapContractRecord(DataRow row) =>
				new Reports.TradeKey<string, string, string, string, decimal, string, short, decimal, string>(
					row.Field<string>(Reports.StringTable.Get(31232)),
					row.Field<string>(Reports.StringTable.Get(477031)),
					row.Field<string>(Reports.StringTable.Get(477060)),
					row.Field<string>(Reports.StringTable.Get(204161)),
					row.Field<decimal>(Reports.StringTable.Get(1033335)),
					row.Field<string>(Reports.StringTable.Get(204182)),
					row.Field<short>(Reports.StringTable.Get(483689)),
					row.Field<decimal>(Reports.StringTable.Get(207370)),
					row.Field<string>(Reports.StringTable.Get(207420)));

			/// <summary>
			/// Differs from MapContractRecord only in the columns read for the second, third and
			/// fifth parts; the other six parts come from the same columns.
			/// </summary>
			internal Reports.TradeKey<string, string, string, string, decimal, string, short, decimal, string> MapContractRecordAlt(DataRow row) =>
				new Reports.TradeKey<string, string, string, string, decimal, string, short, decimal, string>(
					row.Field<string>(Reports.StringTable.Get(31232)),
					row.Field<string>(Reports.StringTable.Get(477256)),
					row.Field<string>(Reports.StringTable.Get(204090)),
					row.Field<string>(Reports.StringTable.Get(204161)),
					row.Field<decimal>(Reports.StringTable.Get(205014)),
					row.Field<string>(Reports.StringTable.Get(204182)),
					row.Field<short>(Reports.StringTable.Get(483689)),
					row.Field<decimal>(Reports.StringTable.Get(207370)),
					row.Field<string>(Reports.StringTable.Get(207420)));

			/// <summary>
			/// Wraps a row and its related group rows into one pair object.
			/// </summary>
			internal Reports.DataRowsIndexPair<DataRow, IEnumerable<DataRow>> PairRowWithGroup(DataRow row, IEnumerable<DataRow> groupRows) =>
				new Reports.DataRowsIndexPair<DataRow, IEnumerable<DataRow>>(row, groupRows);

			internal string ReadRowKey(DataRow row) => row.Field<string>(Reports.StringTable.Get(1040097));

			internal string ReadRowIdentity(DataRow row) => row.Field<string>(Reports.StringTable.Get(1040097));

			internal string ReadRowCode(DataRow row) => row.Field<string>(Reports.StringTable.Get(1040097));

			/// <summary>
			/// True when the print flag is false.
			/// </summary>
			internal bool CanPrint(CpmmonContractEntity entity) => !entity.LATHOPRINTCONTRACT;

			/// <summary>
			/// Uses string ==, so the match is ordinal and case-sensitive.
			/// </summary>
			internal bool HasTranType(CpmmonContractEntity entity) => entity.TranType == Reports.StringTable.Get(372742);

			internal DateTime GetSettlementDate2(CpmmonContractEntity entity) => entity.SettlementDate;

			internal string GetScripName(CpmmonContractEntity entity) => entity.ScripName;

			internal string GetBuySellFlag(CpmmonContractEntity entity) => entity.BuySellFlag;

			internal string GetOrderTime2(CpmmonContractEntity entity) => entity.OrderTime;

			/// <summary>
			/// This getter and the two below return the same properties as GetScripName,
			/// GetBuySellFlag and GetOrderTime2.
			/// </summary>
			internal string GetScripLabel(CpmmonContractEntity entity) => entity.ScripName;

			internal string GetBuySellCode(CpmmonContractEntity entity) => entity.BuySellFlag;

			internal string GetOrderStamp(CpmmonContractEntity entity) => entity.OrderTime;

			internal string ReadTextField(DataRow row) => row.Field<string>(Reports.StringTable.Get(1182801));

			/// <summary>
			/// Reads through BLLConverter rather than Field&lt;T&gt;, and the numeric members are
			/// double, whereas the TradeKey mappers read decimal.
			/// </summary>
			internal CpmmonContractAnnexure MapAnnexure(DataRow row) => new CpmmonContractAnnexure()
			{
				CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
				CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
				CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161)),
				CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140)),
				NSTRIKEPRICE = BLLConverter.GetDouble(row, Reports.StringTable.Get(207370)),
				COPTIONTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(207420)),
				CEXCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204031)),
				CBOOKTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(204071)),
				CEGROUP = BLLConverter.GetString(row, Reports.StringTable.Get(1100250)),
				NVALLAN = BLLConverter.GetDouble(row, Reports.StringTable.Get(205014)),
				CORDERNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(206114)),
				CORDERTIME = BLLConverter.GetString(row, Reports.StringTable.Get(292473)),
				CTRADENUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(213756)),
				TRADE_TIME = BLLConverter.GetString(row, Reports.StringTable.Get(1104534)),
				CBUYSELL = BLLConverter.GetString(row, Reports.StringTable.Get(205829)),
				QUANTITY = BLLConverter.GetDouble(row, Reports.StringTable.Get(687390)),
				MARKET = BLLConverter.GetDouble(row, Reports.StringTable.Get(1102280))
			};
		}

		/// <summary>
		/// Plain field bag. ProcessDigitalFile passes its values position by position into the
		/// data-layer calls, so the order of those arguments matters more than these names.
		/// </summary>
		private sealed class ContractArguments
		{
			public int ContractType;
			public string FileFormat;
			public string OutputFolder;
			public DateTime TradeDate;
			public string ClientCode;
			public string Segment;
			public int RowLimit;
			public int RowOffset;
			public string SortColumn;
			public string SortOrder;
			public int DetailLevel;
			public int ReportMode;
			public int Precision;
			public double LowerBound;
			public double UpperBound;
			public string Currency;
			public int Channel;
			public int Sequence;
			public int Flags;
			public int Version;
			public int RetryCount;
			public int Stage;
			public bllContracts Owner;
			public string Remarks;
			public int Priority;
			public int Timeout;
			public string Label;
		}

		/// <summary>
		/// OutputPath is the result. ProcessDigitalFile writes it on both paths. ResultLimit,
		/// TemplateName and Footer are read only on the non-file-format path.
		/// </summary>
		private sealed class DigitalExportState
		{
			public string OutputPath;
			public int ResultLimit;
			public string TemplateName;
			public string Footer;
			public ContractArguments Filter;
		}

		private sealed class BackgroundExportState
		{
			/// <summary>
			/// Must be the same delegate instance that was subscribed to DoWork, or the -= below
			/// removes nothing.
			/// </summary>
			public DoWorkEventHandler WorkHandler;
			public DigitalExportState Job;

			internal void ProcessDigitalFile(object sender, DoWorkEventArgs e)
			{
				// Precondition: e.Argument is a List<object> with a modUser at index 0. Otherwise
				// the cast throws, or the indexing hits a null.
				Model.modUser user = (Model.modUser)(e.Argument as List<object>)[0];
				ContractArguments args = Job.Filter;
				DAL.dalContracts oDAL = new DAL.dalContracts(user);

				// Keeps 4, 50 or 51 as given and maps any other value to 1; for example, 51 stays
				// 51 and 7 becomes 1. Only the else branch uses the result.
				int contractType = (args.ContractType == 4 || args.ContractType == 51 || args.ContractType == 50) ? args.ContractType : 1;

				if (args.FileFormat == Reports.StringTable.Get(482369))
				{
					// A fresh GUID in the file name keeps repeated exports into the default
					// download folder from overwriting each other.
					Job.OutputPath = bllBase.getDownloadPath("", false) + Reports.StringTable.Get(366296) + Guid.NewGuid().ToString() + Reports.StringTable.Get(131775);
					// A supplied OutputFolder replaces the default location. The folder is created
					// first if it is absent.
					if (!string.IsNullOrWhiteSpace(args.OutputFolder))
					{
						if (!Directory.Exists(args.OutputFolder))
							Directory.CreateDirectory(args.OutputFolder);
						Job.OutputPath = args.OutputFolder + Reports.StringTable.Get(482415) + Guid.NewGuid().ToString() + Reports.StringTable.Get(131775);
					}

					oDAL = new DAL.dalContracts(user);
					// Unlike the else branch, this call passes the fixed type 53 rather than
					// contractType, and 1 where that branch passes Job.ResultLimit.
					DataTable dtContracts = oDAL.ContdigitalclifilterDataTbl(args.TradeDate, 53, 0, args.ClientCode, "", args.Segment, args.OutputFolder, args.RowLimit, args.RowOffset, args.SortColumn, args.SortOrder, args.DetailLevel, args.ReportMode, 1, args.Precision, args.LowerBound, args.UpperBound, args.Currency, args.Channel, args.OutputFolder, true, 0, args.Sequence, 0, args.Flags, args.Version);

					oDAL = new DAL.dalContracts(user);
					// Writes the fetched table to files at Job.OutputPath. The returned list of
					// names is kept only in the local variable.
					List<string> files = oDAL.DigitalDatFile(dtContracts, Job.OutputPath, "", args.FileFormat, 0, args.RetryCount);
				}
				else
				{
					oDAL = new DAL.dalContracts(user);
					// In this branch the data layer produces the output itself and returns the
					// location, which becomes Job.OutputPath.
					Job.OutputPath = oDAL.Contdigitalclifilter(args.TradeDate, contractType, 0, args.ClientCode, "", args.Segment, args.OutputFolder, args.RowLimit, args.RowOffset, args.SortColumn, args.SortOrder, args.DetailLevel, args.ReportMode, Job.ResultLimit, args.Precision, args.LowerBound, args.UpperBound, args.Currency, args.Channel, args.OutputFolder, Job.TemplateName, 0, Job.Footer, args.Sequence, args.Stage, args.RetryCount, args.Flags, args.Version);
				}

				// Disposes the DAL instance that oDAL refers to after the chosen branch.
				oDAL.Dispose();
				oDAL = null;

				// Assumes sender is a BackgroundWorker; if it is not, worker is null and the next
				// line throws. Unhooking before disposing means a reused worker will not run this
				// handler again.
				BackgroundWorker worker = sender as BackgroundWorker;
				worker.DoWork -= WorkHandler;
				worker.Dispose();
				sender = null;
			}
		}

		private sealed partial class ContractExportContext
		{
			/// <summary>
			/// Holds the tables, data set and output file names of one export, with its parameters
			/// and a callback that takes a single object.
			/// </summary>
			public List<DataTable> ContractTables;
			public DataSet ContractDataSet;
			public List<string> FileNames;
			public ContractArguments Parameters;
			public Action<object> Callback;
		}
	}
}
