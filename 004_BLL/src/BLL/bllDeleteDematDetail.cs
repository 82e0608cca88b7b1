/*
 * Serves bill-process screens that list settlement lock records and delete bills, share and demat
 * in/out entries and opening details for the current user's firm. Most public methods query
 * through dalLDClassLibrary or dalDeleteDematDetail, map the DataTable rows to model lists with
 * FillLock or FillSettlement, write an OptionHistory entry, and return the result as a compressed
 * clsZipFile built by Compressor. ExpDelDetails runs the per-row delete in parallel tasks and
 * records each row's outcome in its ErrorFlag before sending the whole list back. updateLockUnlock
 * reads a compressed serialized list from the download folder, turns its flags into Yes/No text,
 * writes it as XML and passes that file path to the data layer.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BLL
{
	public class bllDeleteDematDetail : BllDisposable
	{
		/// <summary>
		/// Set once by the constructor. Every data-access object in this class is created with it,
		/// and its FirmNumber scopes queries and procedure parameters.
		/// </summary>
		private modUser currUserObj;

		private modUser CurrUserObj
		{
			get
			{
				return this.currUserObj;
			}
			set
			{
				this.currUserObj = value;
			}
		}

		public bllDeleteDematDetail(modUser vCurrUserObj)
		{
			this.CurrUserObj = vCurrUserObj;
		}

		/// <summary>
		/// Builds a query from string-table fragments, filtered by the two dates and the current
		/// firm number. Only the "SHARE I/O" option adds one more fragment. Rows are mapped by
		/// FillLock, and a history entry is written for each of the three recognised options.
		/// </summary>
		public clsZipFile getDelBill(DateTime tdStartdate, DateTime tdEnddate, string Option)
		{
			string query = string.Empty;
			query = Reports.StringTable.Get(861931);
			query += Reports.StringTable.Get(862073);
			query += Reports.StringTable.Get(862279);
			query += Reports.StringTable.Get(862417);
			// Dates are embedded as day/month/year text, so the query text depends on that format
			// rather than on a typed parameter.
			query = query + Reports.StringTable.Get(862460) + tdStartdate.ToString("dd/MM/yyyy") + Reports.StringTable.Get(862529);
			query = query + Reports.StringTable.Get(862562) + tdEnddate.ToString("dd/MM/yyyy") + Reports.StringTable.Get(862529);
			query = query + Reports.StringTable.Get(862631) + this.CurrUserObj.FirmNumber + Reports.StringTable.Get(34207);
			// Equals is an ordinal, case-sensitive comparison, so "share i/o" does not match. A
			// null Option throws NullReferenceException here.
			if (Option.Equals("SHARE I/O"))
			{
				query += Reports.StringTable.Get(862715);
			}
			query += Reports.StringTable.Get(862820);
			DataTable dataTable = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(query, true);
			List<ExchSpanMarginSC> lstExch = this.FillLock(dataTable);
			// Any other option value still returns the data but writes no history entry. Each
			// branch passes a different history code.
			if (Option.Equals("DELETE BILL"))
			{
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", Reports.StringTable.Get(862930) + tdStartdate.ToString("dd/MM/yyyy") + " - End date " + tdEnddate.ToString("dd/MM/yyyy"), 691, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			}
			else if (Option.Equals("SHARE I/O"))
			{
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", Reports.StringTable.Get(863140) + tdStartdate.ToString("dd/MM/yyyy") + " - End date " + tdEnddate.ToString("dd/MM/yyyy"), 701, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			}
			else if (Option.Equals("DEMAT I/O"))
			{
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", Reports.StringTable.Get(863140) + tdStartdate.ToString("dd/MM/yyyy") + " - End date " + tdEnddate.ToString("dd/MM/yyyy"), 2001, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			}
			// Unlike the other methods, the list is compressed directly rather than wrapped in a
			// ListContainer, so the caller must unpack a List<ExchSpanMarginSC> itself.
			return Compressor.Execute<List<ExchSpanMarginSC>>(lstExch, true, false, "");
		}

		/// <summary>
		/// Writes the history entry first, then starts one task per list entry and waits for all of
		/// them. Only rows whose Nselect is true are deleted, and unselected rows are returned
		/// unchanged. The same list, with ErrorFlag filled in on the processed rows, is sent back.
		/// </summary>
		public clsZipFile ExpDelDetails(List<ExchSpanMarginSC> lstExch, string OptionName, DateTime tdStartdate, DateTime tdEnddate)
		{
			Action<object> action = null;
			if (OptionName.Equals("DELETE BILL"))
			{
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", "Delete Bill for start date " + tdStartdate.ToString("dd/MM/yyyy") + " - End date " + tdEnddate.ToString("dd/MM/yyyy"), 691, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			}
			else if (OptionName.Equals("SHARE I/O"))
			{
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", "Delete Share I/O for start date " + tdStartdate.ToString("dd/MM/yyyy") + " - End date " + tdEnddate.ToString("dd/MM/yyyy"), 701, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			}
			else if (OptionName.Equals("DEMAT I/O"))
			{
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", "Delete Share I/O for start date " + tdStartdate.ToString("dd/MM/yyyy") + " - End date " + tdEnddate.ToString("dd/MM/yyyy"), 2001, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			}
			List<Task> tasklist = new List<Task>();
			for (int i = 0; i < lstExch.Count; i++)
			{
				// The delegate is created on the first pass and reused by every task. The row
				// index travels as the task's state object, so each task sees its own value of i
				// rather than a shared loop variable.
				Task task = Task.Factory.StartNew(action ?? (action = delegate(object index)
				{
					int rowIndex = (int)index;
					if (lstExch[rowIndex].Nselect)
					{
						this.ExqryDeleteDetails(lstExch[rowIndex], OptionName);
					}
				}), i);
				tasklist.Add(task);
			}
			try
			{
				// WaitAll throws AggregateException if any task faulted. ExqryDeleteDetails
				// catches its own exceptions into ErrorFlag, so a task normally faults only on an
				// exception outside that try block.
				Task.WaitAll(tasklist.ToArray());
			}
			catch (AggregateException ex)
			{
				// All inner messages and stack traces are joined with "*****" into one plain
				// Exception, so the original exception types do not reach the caller.
				string text = string.Empty;
				foreach (Exception innerException in ex.InnerExceptions)
				{
					text = text + innerException.Message + "*****" + innerException.StackTrace;
				}
				throw new Exception(text);
			}
			List<ExchSpanMarginSC> lstExchSpanMarginSC = lstExch;
			List<ListContainer> listContainers = new List<ListContainer>();
			// The result is a one-element container collection, so the caller reads the row list
			// from the first container.
			listContainers = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<ExchSpanMarginSC>>(lstExchSpanMarginSC, "") });
			return Compressor.Execute<List<ListContainer>>(listContainers, true, false, "");
		}

		/// <summary>
		/// Runs concurrently with other rows, but each call writes only its own row's ErrorFlag and
		/// creates its own dalDeleteDematDetail. A flag of "S" means success; otherwise the flag
		/// holds the procedure's returned text or the exception message.
		/// </summary>
		private void ExqryDeleteDetails(ExchSpanMarginSC obj, string OptionName)
		{
			try
			{
				string text = string.Empty;
				text = new dalDeleteDematDetail(this.CurrUserObj).ExProcDeleteDet(obj, OptionName);
				string value = string.Empty;
				// The extracted message in value is not used; the full returned text is stored as
				// the row's error.
				if (ErrorHelper.HasError(text, out value))
				{
					obj.ErrorFlag = text;
				}
				else
				{
					obj.ErrorFlag = "S";
				}
			}
			catch (Exception ex)
			{
				obj.ErrorFlag = ex.Message;
			}
		}

		/// <summary>
		/// EXCHCODE, GROUPNAME, GROUPCODE and VALLAN must exist, or the DataRow indexer throws. The
		/// other columns are optional and checked with Columns.Contains: missing dates become
		/// DateTime.Now, missing SETTLEVALLAN becomes 0, and missing flags become false. A flag is
		/// true only when the value equals exactly "Y", so "N", "y" or an absent column all give
		/// false.
		/// </summary>
		public List<ExchSpanMarginSC> FillLock(DataTable vDataTable)
		{
			return (from Row in vDataTable.Rows.Cast<DataRow>()
			select new ExchSpanMarginSC
			{
				EXCHCODE = bllBase.String(Row["EXCHCODE"], true),
				GROUPNAME = bllBase.String(Row["GROUPNAME"], true),
				GROUPCODE = bllBase.String(Row["GROUPCODE"], true),
				VALLAN = bllBase.Int32(Row["VALLAN"]),
				DOPDATE = new DateTime?(vDataTable.Columns.Contains("DOPDATE") ? bllBase.DateTime(Row["DOPDATE"]) : DateTime.Now),
				CSEGMENTPERMITTED = (vDataTable.Columns.Contains("SEGMENTPERMITTED") ? bllBase.String(Row["SEGMENTPERMITTED"], true) : string.Empty),
				BSAUDAFILE = ((vDataTable.Columns.Contains("SAUDAFILE") && bllBase.String(Row["SAUDAFILE"], true) == "Y")),
				BNODELIVERYFILE = ((vDataTable.Columns.Contains("NODELIVERYFILE") && bllBase.String(Row["NODELIVERYFILE"], true) == "Y")),
				BHAVALAFILE = ((vDataTable.Columns.Contains("HAVALAFILE") && bllBase.String(Row["HAVALAFILE"], true) == "Y")),
				BDAILYMARGINFILE = ((vDataTable.Columns.Contains("DAILYMARGINFILE") && bllBase.String(Row["DAILYMARGINFILE"], true) == "Y")),
				BVOLATILITYFILE = ((vDataTable.Columns.Contains("VOLATILITYFILE") && bllBase.String(Row["VOLATILITYFILE"], true) == "Y")),
				BBILLFILE = ((vDataTable.Columns.Contains("BILLFILE") && bllBase.String(Row["BILLFILE"], true) == "Y")),
				BSHAREIOFILE = ((vDataTable.Columns.Contains("SHAREIOFILE") && bllBase.String(Row["SHAREIOFILE"], true) == "Y")),
				BFINANCIALPOSTING = ((vDataTable.Columns.Contains("FINANCIALPOSTING") && bllBase.String(Row["FINANCIALPOSTING"], true) == "Y")),
				BDEMATIOFILE = ((vDataTable.Columns.Contains("DEMATIOFILE") && bllBase.String(Row["DEMATIOFILE"], true) == "Y")),
				SETTLEVALLAN = (vDataTable.Columns.Contains("SETTLEVALLAN") ? bllBase.Int32(Row["SETTLEVALLAN"]) : 0),
				DCLDATE = new DateTime?(vDataTable.Columns.Contains("CLDATE") ? bllBase.DateTime(Row["CLDATE"]) : DateTime.Now)
			}).ToList<ExchSpanMarginSC>();
		}

		/// <summary>
		/// Static and used without an instance. Every column read here must exist, or the DataRow
		/// indexer throws. Numbers and dates are kept as display strings, with dates in
		/// current-culture text. SELECTOPDATE and SELECTCLDATE keep typed values: the latter comes
		/// from PAYOUT_DATE_S, not CL_DATE, and ExProcDelDemEntry uses it as the end date.
		/// </summary>
		public static List<getSettlementMaster> FillSettlement(DataTable vDataTable)
		{
			List<getSettlementMaster> result;
			try
			{
				result = (from Row in vDataTable.Rows.Cast<DataRow>()
				select new getSettlementMaster
				{
					EXCHCODE = bllBase.String(Row["EXCHCODE"], true),
					GROUPCODE = bllBase.String(Row["GROUPCODE"], true),
					VALLAN = bllBase.Int32(Row["VALLAN"]).ToString(),
					SETTLEVALLAN = bllBase.Int32(Row["SETTLEVALLAN"]).ToString(),
					OPERATION = bllBase.String(Row["OPERATION"], true),
					GROUPNAME = bllBase.String(Row["GROUPNAME"], true),
					SEGMENTPERMITTED = bllBase.String(Row["SEGMENTPERMITTED"], true),
					OP_DATE = bllBase.DateTime(Row["OP_DATE"]).ToString(),
					CL_DATE = bllBase.DateTime(Row["CL_DATE"]).ToString(),
					PAYOUT_DATE_S = bllBase.DateTime(Row["PAYOUT_DATE_S"]).ToString(),
					SELECTOPDATE = bllBase.DateTime(Row["OP_DATE"]),
					SELECTCLDATE = bllBase.DateTime(Row["PAYOUT_DATE_S"])
				}).ToList<getSettlementMaster>();
			}
			finally
			{
			}
			return result;
		}

		/// <summary>
		/// Processes the selected settlements in order and stops at the first one whose procedure
		/// result has an error. Earlier settlements stay processed and later ones are not
		/// attempted. The history entry is written before the error check, so the failing
		/// settlement is also logged. An empty list returns an empty string.
		/// </summary>
		public string ExProcDelDemEntry(List<getSettlementMaster> _listselected, string tctransaction, DateTime tdTransactionDate)
		{
			string message = string.Empty;
			foreach (getSettlementMaster item in _listselected)
			{
				// Creating the value with default and then assigning its fields means it is a
				// struct. Fields not set here keep their default values.
				DelDemaEntyExParm value = default(DelDemaEntyExParm);
				value.icfirmnumber = this.CurrUserObj.FirmNumber;
				value.icexchcode = item.EXCHCODE;
				value.icbooktype = item.GROUPNAME;
				value.icbooktypecode = item.GROUPCODE;
				// VALLAN is the integer text produced by FillSettlement, so the conversion
				// round-trips. Text that is not numeric would throw FormatException.
				value.insettlement = Convert.ToInt32(item.VALLAN);
				// The procedure receives the dates as yyyy-MM-dd text, while the history entries
				// use day/month/year text.
				value.idstartdate = item.SELECTOPDATE.ToString("yyyy-MM-dd");
				value.idenddate = item.SELECTCLDATE.ToString("yyyy-MM-dd");
				value.ictransactiontype = tctransaction;
				string procResult = new dalDeleteDematDetail(this.CurrUserObj).ExProcDelDemEntry(value);
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", "Delete Demat for " + tctransaction + " Transaction date " + tdTransactionDate.ToString("dd/MM/yyyy"), 799, Reports.StringTable.Get(109942), item.EXCHCODE, item.GROUPCODE, Convert.ToInt32(item.VALLAN), true, 1);
				if (ErrorHelper.HasError(procResult, out message))
				{
					throw new Exception(message);
				}
			}
			// This returns the message from the last HasError check.
			return message;
		}

		/// <summary>
		/// Builds a SQL DECLARE batch from the firm, exchange, group code and settlement, runs it
		/// through LD_DataTable, and reads the opening and payout dates with BindOpPyDates.
		/// </summary>
		public clsZipFile OpPayDate(string Firmnumber, string exchangecode, string Gcode, string Spinedit, string finansYear)
		{
			DataTable dataTable = null;
			int settlement;
			// The TryParse result is ignored, so text that is not numeric, such as "abc", leaves
			// settlement at 0.
			int.TryParse(Spinedit, out settlement);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("DECLARE -- DELSECUDPLOAD OP_DATE PAYOUT_SAUDAFILEUPLOAD123");
			stringBuilder.Append("\r\n");
			stringBuilder.Append("DECLARE\r\n");
			// Single quotes are doubled so that a value like O'X stays inside its literal as O''X.
			// A null firm number becomes empty text, but a null exchangecode or Gcode throws on
			// Replace.
			stringBuilder.Append("\tIcFirmnumber Char(8)='" + (this.CurrUserObj.FirmNumber ?? string.Empty).Replace("'", "''") + "';\r\n");
			stringBuilder.Append("\tIcExchCode  Char(4)='" + exchangecode.Replace("'", "''") + "';\r\n");
			stringBuilder.Append("\tIcBooktype Char(4)='" + Gcode.Replace("'", "''") + "';\r\n");
			stringBuilder.Append("\tInSettlement  Int =" + settlement + ";\r\n");
			dataTable = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(stringBuilder.ToString(), true);
			GetOpPyDates data = this.BindOpPyDates(dataTable);
			List<ListContainer> listContainers = new List<ListContainer>();
			listContainers = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<GetOpPyDates>(data, "") });
			return Compressor.Execute<List<ListContainer>>(listContainers, true, false, "");
		}

		/// <summary>
		/// Reads the first row's first two columns as the opening and payout dates in
		/// day/month/year text. An empty table returns an object with both properties unset. A
		/// DBNull value makes Convert.ToDateTime throw InvalidCastException.
		/// </summary>
		private GetOpPyDates BindOpPyDates(DataTable tDs)
		{
			GetOpPyDates getOpPyDates = new GetOpPyDates();
			if (tDs.Rows.Count > 0)
			{
				getOpPyDates.OPDATE = Convert.ToDateTime(tDs.Rows[0][0]).ToString("dd/MM/yyyy");
				getOpPyDates.PYDATE = Convert.ToDateTime(tDs.Rows[0][1]).ToString("dd/MM/yyyy");
			}
			return getOpPyDates;
		}

		/// <summary>
		/// Returns fourteen fixed transaction-type labels, as a new list on every call.
		/// getDelDematDetail sends this list alongside the settlements.
		/// </summary>
		public List<GetTransactionType> GetTtype()
		{
			return new List<GetTransactionType>
			{
				new GetTransactionType
				{
					TrType = "OPEN INTRA"
				},
				new GetTransactionType
				{
					TrType = "OPEN INTRAFUT"
				},
				new GetTransactionType
				{
					TrType = "OPEN INTRAOPTI"
				},
				new GetTransactionType
				{
					TrType = "OPEN BO"
				},
				new GetTransactionType
				{
					TrType = "OPEN AF"
				},
				new GetTransactionType
				{
					TrType = "OPEN AO"
				},
				new GetTransactionType
				{
					TrType = "OPEN FO"
				},
				new GetTransactionType
				{
					TrType = "OPEN CR"
				},
				new GetTransactionType
				{
					TrType = "OPEN DF"
				},
				new GetTransactionType
				{
					TrType = "OPEN HO/HB/HA"
				},
				new GetTransactionType
				{
					TrType = "OPEN OC/OE/OT"
				},
				new GetTransactionType
				{
					TrType = "CLOSE433/434"
				},
				new GetTransactionType
				{
					TrType = "FO438"
				},
				new GetTransactionType
				{
					TrType = "OPEN PARTICIPANTS"
				}
			};
		}

		/// <summary>
		/// Packs two containers in a fixed order, settlements first and transaction types second,
		/// and the caller must unpack them in that order. The history entry is written after the
		/// data is loaded and before compression.
		/// </summary>
		public clsZipFile getDelDematDetail(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate)
		{
			List<GetTransactionType> trcontainers = GetTtype();
			DataTable dataTable = null;
			dataTable = new dalLDClassLibrary(this.CurrUserObj).getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, true);
			List<getSettlementMaster> lstgetSettlementMaster = FillSettlement(dataTable);
			List<ListContainer> listContainers = new List<ListContainer>();
			listContainers = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<getSettlementMaster>>(lstgetSettlementMaster, ""), Compressor.ExeByte<List<GetTransactionType>>(trcontainers, "") });
			string text = "Delete Demat for Transaction date " + tdTransactiondate.ToString("dd/MM/yyyy");
			new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", text, 799, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			return Compressor.Execute<List<ListContainer>>(listContainers, true, false, "");
		}

		/// <summary>
		/// Loads the lock details between the two dates from dalDeleteDematDetail and maps them
		/// with FillLock, so missing optional columns get that method's defaults.
		/// </summary>
		public clsZipFile getLockDetail(DateTime tdFrom, DateTime tdTo, string Optionname)
		{
			DataTable dataTable = null;
			dataTable = new dalDeleteDematDetail(this.CurrUserObj).getlockunlockDetails(tdFrom, tdTo);
			List<ExchSpanMarginSC> lstgetSettlementMaster = FillLock(dataTable);
			List<ListContainer> listContainers = new List<ListContainer>();
			listContainers = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<ExchSpanMarginSC>>(lstgetSettlementMaster, "") });
			return Compressor.Execute<List<ListContainer>>(listContainers, true, false, "");
		}

		/// <summary>
		/// Reads the named compressed file from the download folder, decompresses and deserializes
		/// it into a list, and sets each C* text field to "Yes" or "No" from its matching B* flag.
		/// It then writes the list as XML and passes the path made from the download folder, the
		/// file name and ".xml" to the data layer. If the content is not a
		/// List&lt;ExchSpanMarginSC&gt;, the as cast yields null and the foreach throws
		/// NullReferenceException.
		/// </summary>
		public string updateLockUnlock(string tcLockUnlockfile, int chkDinCrit, DateTime dtCBRec, DateTime dtCBPay, DateTime DtJouEntry)
		{
			string result = string.Empty;
			// The check runs before the path is used for any file access, so a name that leaves
			// the folder is rejected before reading.
			EnsureInDownloadFolder(bllBase.getDownloadPath("", false), tcLockUnlockfile);
			byte[] fileBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + tcLockUnlockfile);
			byte[] infileBytes = Compressor.getUncompressByteArray(fileBytes, "");
			List<ExchSpanMarginSC> modelSchema = Serialization.Server.Deserialize(infileBytes) as List<ExchSpanMarginSC>;
			foreach (ExchSpanMarginSC exchSpanMarginSC in modelSchema)
			{
				exchSpanMarginSC.CSAUDAFILE = (exchSpanMarginSC.BSAUDAFILE ? "Yes" : "No");
				exchSpanMarginSC.CNODELIVERYFILE = (exchSpanMarginSC.BNODELIVERYFILE ? "Yes" : "No");
				exchSpanMarginSC.CHAVALAFILE = (exchSpanMarginSC.BHAVALAFILE ? "Yes" : "No");
				exchSpanMarginSC.CDAILYMARGINFILE = (exchSpanMarginSC.BDAILYMARGINFILE ? "Yes" : "No");
				exchSpanMarginSC.CVOLATILITYFILE = (exchSpanMarginSC.BVOLATILITYFILE ? "Yes" : "No");
				exchSpanMarginSC.CBILLFILE = (exchSpanMarginSC.BBILLFILE ? "Yes" : "No");
				exchSpanMarginSC.CSHAREIOFILE = (exchSpanMarginSC.BSHAREIOFILE ? "Yes" : "No");
				exchSpanMarginSC.CFINANCIALPOSTING = (exchSpanMarginSC.BFINANCIALPOSTING ? "Yes" : "No");
				exchSpanMarginSC.CDEMATIOFILE = (exchSpanMarginSC.BDEMATIOFILE ? "Yes" : "No");
			}
			XmlFileWriter.ListToXml<ExchSpanMarginSC>(modelSchema, tcLockUnlockfile);
			result = new dalDeleteDematDetail(this.CurrUserObj).updateLockUnlock(bllBase.getDownloadPath("", false) + tcLockUnlockfile + ".xml", chkDinCrit, dtCBRec, dtCBPay, DtJouEntry);
			return result;
		}

		/// <summary>
		/// Appending "a" and taking the directory name means a base ending in a separator resolves
		/// to itself, for example C:\dl\ + "a" gives C:\dl. GetFullPath collapses ".." segments, so
		/// "..\x" resolves to C:\x, fails the C:\dl\ prefix test and throws. The comparison ignores
		/// case.
		/// </summary>
		private static void EnsureInDownloadFolder(string basePath, string fileName)
		{
			string prefix = basePath ?? string.Empty;
			string baseDir = Path.GetDirectoryName(Path.GetFullPath(prefix + "a"));
			string fullPath = Path.GetFullPath(prefix + (fileName ?? string.Empty));
			string baseWithSep = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
			if (!fullPath.StartsWith(baseWithSep, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("Invalid file name.", "tcLockUnlockfile");
			}
		}

		/// <summary>
		/// Writes the history entry before running the deletion, so the entry is recorded even when
		/// the deletion then fails. On error the extracted message is thrown; otherwise the raw
		/// status text is returned.
		/// </summary>
		public string ExProcDeleteOpeningDet()
		{
			string existsStatus = string.Empty;
			string empty = string.Empty;
			new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BILL PROCESSES", "Delete Open all Master ", 703, Reports.StringTable.Get(11423), "", "", 0, true, 1);
			existsStatus = new dalDeleteDematDetail(this.CurrUserObj).ExProcDeleteOpeningDet();
			if (ErrorHelper.HasError(existsStatus, out empty))
			{
				throw new Exception(empty);
			}
			return existsStatus;
		}
	}
}
