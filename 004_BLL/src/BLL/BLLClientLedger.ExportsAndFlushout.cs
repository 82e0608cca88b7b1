/*
 * Builds compressed export packages for two client-ledger jobs and maps their result tables into
 * model lists. BradeLinfindemexport takes the next batch number from b2bbatch_no and can load
 * uploaded transfers from a compressed file in the download folder. It writes those transfers to
 * XML, runs the DAL export and maps three result tables. clifundsecflushout runs the DAL flushout
 * and maps nine named tables through the FillgetZoom methods. Both log an OptionHistory entry
 * before and after, serialize each list with Compressor.ExeByte, gather them with AddCollection
 * and return the package from Compressor.Execute, so each list's position follows the array order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class BLLClientLedger : BllDisposable
    {
        public Model.clsZipFile BradeLinfindemexport(string lcFileName, DateTime tdStartdate, string tcBenholdingxmlfile, string tcExchangecode, DateTime tdVoucherdate, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketdate, string tcDatacriteria, int tnClearstocks, int tnCollateraladd, int tnApplyhaircut, short tnConsideralldone, int tnScripvarmargin, List<string> fileName, out int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnorecusaaccount, DateTime tdPayindate)
		{
			// The note text is looked up by number in the report string table. A second
			// OptionHistory call with another note runs only after the tables are mapped, so a run
			// that fails midway leaves only this first entry.
			string historyNote = Reports.StringTable.Get(684231);
			new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", historyNote, 1833, "Exe", "", "", 0, true, 1);
			// The out value starts at 0 and keeps it if the query returns no table or no rows.
			tnBatchnumber = 0;
			// The query yields one more than the largest stored b2b value, or 1 on an empty table
			// because isnull turns the missing maximum into 0. For example, a stored maximum of 41
			// gives batch 42. The number goes to the DAL export and back to the caller through the
			// out parameter.
			DataTable batchTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("select isnull(max(b2b),0)+1 as b2b_counter from b2bbatch_no (nolock)", true);
			if (batchTable != null && batchTable.Rows.Count > 0)
			{
				tnBatchnumber = Convert.ToInt32(batchTable.Rows[0][0]);
			}
			Model.ListContainerObj listContainerObj = new Model.ListContainerObj();
			List<Model.BenTransfer> uploadedTransfers = new List<Model.BenTransfer>();
			// ListToXml receives this generated name as it is, while the DAL export receives it
			// with .xml appended, so both calls work from the same name.
			string xmlFileName = bllBase.getFileName();
			// With no file name, the uploaded list stays empty and the caller's fileName list is
			// used. With one, both the transfers and the fileName list come from the uploaded
			// package instead.
			if (!string.IsNullOrWhiteSpace(lcFileName))
			{
				// ResolveDownloadFile throws before any bytes are read if the name resolves to a
				// place outside the download folder.
				byte[] fileBytes = ConvertFileToByteArr(ResolveDownloadFile(bllBase.getDownloadPath("", false), lcFileName));
				fileBytes = Compressor.getUncompressByteArray(fileBytes, "");
				// The package holds the transfer list at index 0 and a list of strings at index 1.
				// Each as cast gives null when the item has another type, and a null fileName then
				// throws at fileName[0] in the DAL call.
				listContainerObj = (Serialization.Server.Deserialize(fileBytes) as Model.ListContainerObj);
				uploadedTransfers = (listContainerObj[0] as List<Model.BenTransfer>);
				fileName = (listContainerObj[1] as List<string>);
			}
			// An XML file is written on every call, from an empty list when nothing was uploaded.
			XmlFileWriter.ListToXml<Model.BenTransfer>(uploadedTransfers, xmlFileName);
			List<Model.ClientBreakUp> clientBreakUps = new List<Model.ClientBreakUp>();
			List<Model.StockPickup> stockPickups = new List<Model.StockPickup>();
			List<Model.BenTransfer> benTransfers = new List<Model.BenTransfer>();
			List<Model.ListContainer> containers = new List<Model.ListContainer>();
			// fileName needs at least two entries, because the first and second go to the DAL as
			// separate arguments, placed around the download path and the XML name.
			DataSet exportData = new DAL.DALClientLedger(CurrUserObj).BradeLinfindemexport(tdStartdate, bllBase.getDownloadPath("", false), fileName[0], xmlFileName + ".xml", tcExchangecode, fileName[1], tdVoucherdate, tdTodaydate, tdPoadate, tdMarketdate, tcDatacriteria, tnClearstocks, tnCollateraladd, tnApplyhaircut, tnConsideralldone, tnScripvarmargin, tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnIgnorecusaaccount, tdPayindate);
			// This dump, schema included, goes to a fixed name in the download folder, so each run
			// replaces the file from the previous one.
			exportData.WriteXml(bllBase.getDownloadPath("", false) + "BradeLinfindemexport" + "_Clisum_Sch.xml", XmlWriteMode.WriteSchema);
			if (exportData != null)
			{
				// Table 0 is taken by position and the other two by the names Table1 and Table2. A
				// name missing from the set returns null, so that list stays empty, while a
				// DataSet with no tables at all throws at Tables[0]. An empty table also leaves
				// its list empty rather than null.
				if (exportData.Tables[0] != null && exportData.Tables[0].Rows.Count != 0)
				{
					clientBreakUps = ToClientBreakUps(exportData.Tables[0]);
				}
				if (exportData.Tables["Table1"] != null && exportData.Tables["Table1"].Rows.Count != 0)
				{
					stockPickups = ToStockPickups(exportData.Tables["Table1"]);
				}
				if (exportData.Tables["Table2"] != null && exportData.Tables["Table2"].Rows.Count != 0)
				{
					benTransfers = ToBenTransfers(exportData.Tables["Table2"]);
				}
			}
			historyNote = Reports.StringTable.Get(684496);
			new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", historyNote, 1833, "Exe", "", "", 0, true, 1);
			// The three lists are serialized in a fixed order: break-ups, then stock pickups, then
			// transfers. An empty list is still serialized, so three byte arrays are always passed
			// and each keeps its position.
			containers = Compressor.AddCollection(new byte[][]
			{
				Compressor.ExeByte<List<Model.ClientBreakUp>>(clientBreakUps, ""),
				Compressor.ExeByte<List<Model.StockPickup>>(stockPickups, ""),
				Compressor.ExeByte<List<Model.BenTransfer>>(benTransfers, "")
			});
			return Compressor.Execute<List<Model.ListContainer>>(containers, true, false, "");
		}

		/// <summary>
		/// Joins the download folder and a name from the caller, and refuses any result whose full
		/// path is not inside that folder. Path.GetFullPath resolves dot and dot-dot segments on
		/// both sides before the prefix test, so a name cannot climb out with relative steps. With
		/// an empty base, the current directory serves as the root.
		/// </summary>
		private static string ResolveDownloadFile(string basePath, string fileName)
		{
			// The base is joined by plain concatenation, so it must already end with a separator
			// for the result to name a file inside it.
			string path = basePath + fileName;
			// The root is trimmed and then given exactly one trailing separator. For example,
			// C:\dl becomes C:\dl\, so C:\dlx\a.bin fails the prefix test even though its text
			// starts with C:\dl.
			string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? Path.Combine(".", fileName) : path);
			// The test ignores case. For example, with base C:\dl\ the name ..\x.bin resolves to
			// C:\x.bin, which does not start with C:\dl\, so the method throws, while sub\x.bin
			// resolves to C:\dl\sub\x.bin and passes.
			if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("The file name must refer to a file in the download folder.", "lcFileName");
			}
			// The unresolved concatenation is returned, not the full path. It names the same file,
			// because the check was made on its resolved form.
			return path;
		}

		public List<Model.ClientPayMode> FillClientPayMode(DataTable vDataTable)
		{
			// Any exception while reading a row propagates, so the caller gets either the whole
			// list or an exception, never a partial list. A null table throws when Rows is read.
			// The same holds for every converter below.
			List<Model.ClientPayMode> result = null;
			try
			{
				// Rows are kept only where TransactionMode accepts the paymodecode value, and only
				// kept rows reach Convert.ToInt32. Name uses ToString, so a DBNull name becomes an
				// empty string.
				result = (from DataRow row in vDataTable.Rows
				where TransactionMode(row["paymodecode"]) 
				select new Model.ClientPayMode
				{
					Paymodecode = Convert.ToInt32(row["paymodecode"]),
					Name = row["Name"].ToString()
				}).ToList<Model.ClientPayMode>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.getExchangemaster> FillExchangemasterSC(DataTable vDataTable)
		{
			List<Model.getExchangemaster> result = null;
			try
			{
				// The filter reads MarginList and the mapping reads marginlist. DataRow lookup by
				// name ignores case when only one column matches, so both reach the same column.
				// Exchangecode becomes empty when the value is DBNull or not a string, because the
				// as cast then yields null.
				result = (from DataRow row in vDataTable.Rows
				where ValidateInteger(row["MarginList"]) 
				select new Model.getExchangemaster
				{
					Exchangecode = (row["exchangecode"] as string ?? ""),
					marginlist = Convert.ToInt32(row["marginlist"])
				}).ToList<Model.getExchangemaster>();
			}
			finally
			{
			}
			return result;
		}

		private List<Model.ClientBreakUp> ToClientBreakUps(DataTable vDataTable)
		{
			List<Model.ClientBreakUp> result = null;
			try
			{
				// Text columns use an as string cast with an empty-string fallback, so a DBNull or
				// non-string value becomes empty. Numeric and date columns go through Convert,
				// which throws on DBNull, so those columns must be filled in every row.
				// cliaccounttype and pan use Convert.ToString, which also turns DBNull into an
				// empty string. tcode is read as Int64 but Tcode_b2b as double.
				result = (from DataRow row in vDataTable.Rows
				select new Model.ClientBreakUp
				{
					clicode = (row["clicode"] as string ?? ""),
					protype = (row["protype"] as string ?? ""),
					venshortname = (row["venshortname"] as string ?? ""),
					exchangecode = (row["exchangecode"] as string ?? ""),
					documenttype = (row["documenttype"] as string ?? ""),
					vounumber = (row["vounumber"] as string ?? ""),
					secshortname = (row["secshortname"] as string ?? ""),
					securitytype = (row["securitytype"] as string ?? ""),
					isincode = (row["isincode"] as string ?? ""),
					mkttype = (row["mkttype"] as string ?? ""),
					sharetype = (row["sharetype"] as string ?? ""),
					series = (row["series"] as string ?? ""),
					name = (row["name"] as string ?? ""),
					unit = Convert.ToDecimal(row["unit"]),
					Depholding = Convert.ToDecimal(row["Depholding"]),
					rate = Convert.ToDecimal(row["rate"]),
					unitclo = Convert.ToDecimal(row["unitclo"]),
					unitsell = Convert.ToDecimal(row["unitsell"]),
					B2B = (row["B2B"] as string ?? ""),
					clielegalphysical = (row["clielegalphysical"] as string ?? ""),
					bookType = (row["bookType"] as string ?? ""),
					seccode = Convert.ToInt64(row["seccode"]),
					Stampdate = Convert.ToDateTime(row["Stampdate"]),
					id = Convert.ToInt64(row["id"]),
					tcode = Convert.ToInt64(row["tcode"]),
					clicode_b2b = (row["clicode_b2b"] as string ?? ""),
					Tcode_b2b = Convert.ToDouble(row["Tcode_b2b"]),
					cliaccounttype = Convert.ToString(row["cliaccounttype"]),
					pan = Convert.ToString(row["pan"])
				}).ToList<Model.ClientBreakUp>();
			}
			finally
			{
			}
			return result;
		}

		private List<Model.BenTransfer> ToBenTransfers(DataTable vDataTable)
		{
			List<Model.BenTransfer> result = null;
			try
			{
				// Every field goes through Convert, so a DBNull in a numeric column throws
				// InvalidCastException, while a DBNull text column comes back as an empty string.
				// The same Model.BenTransfer type carries both the uploaded list written to XML
				// and this result list.
				result = (from DataRow row in vDataTable.Rows
				select new Model.BenTransfer
				{
					TransferID = Convert.ToDecimal(row["TransferID"]),
					exchangecode = Convert.ToString(row["exchangecode"]),
					TableType = Convert.ToInt32(row["TableType"]),
					YesNoFlag = Convert.ToInt32(row["YesNoFlag"]),
					ClientID = Convert.ToString(row["ClientID"]),
					IsinCode = Convert.ToString(row["IsinCode"]),
					FromFolio = Convert.ToString(row["FromFolio"]),
					ToFolio = Convert.ToString(row["ToFolio"]),
					FromDP = Convert.ToString(row["FromDP"]),
					ToDP = Convert.ToString(row["ToDP"]),
					FromClientID = Convert.ToString(row["FromClientID"]),
					ToClientID = Convert.ToString(row["ToClientID"]),
					FromCM = Convert.ToString(row["FromCM"]),
					ToCM = Convert.ToString(row["ToCM"]),
					FromDPType = Convert.ToString(row["FromDPType"]),
					ToDPType = Convert.ToString(row["ToDPType"]),
					ToDP_Anonymous = Convert.ToString(row["ToDP_Anonymous"]),
					ToClientID_Anonymous = Convert.ToString(row["ToClientID_Anonymous"]),
					Rate = Convert.ToDecimal(row["Rate"]),
					Quantity = Convert.ToDecimal(row["Quantity"]),
					Amount = Convert.ToDecimal(row["Amount"]),
					Brokerage = Convert.ToDecimal(row["Brokerage"]),
					STTax = Convert.ToDecimal(row["STTax"]),
					Charges = Convert.ToDecimal(row["Charges"]),
					DiscQuantity = Convert.ToDecimal(row["DiscQuantity"]),
					NetAmount = Convert.ToDecimal(row["NetAmount"]),
					OtherAmount = Convert.ToDecimal(row["OtherAmount"]),
					paymodecode = Convert.ToInt32(row["paymodecode"]),
					ChequeRefNo = Convert.ToString(row["ChequeRefNo"]),
					NoOfPages = Convert.ToInt32(row["NoOfPages"]),
					MICRCode = Convert.ToString(row["MICRCode"]),
					Voucherno = Convert.ToString(row["Voucherno"]),
					bank_name = Convert.ToString(row["bank_name"]),
					securitytype = Convert.ToInt32(row["securitytype"]),
					securityname = Convert.ToString(row["securityname"]),
					remarks = Convert.ToString(row["remarks"])
				}).ToList<Model.BenTransfer>();
			}
			finally
			{
			}
			return result;
		}

		private List<Model.StockPickup> ToStockPickups(DataTable vDataTable)
		{
			List<Model.StockPickup> result = null;
			try
			{
				// BuildStockPickup converts each row, giving one object per row in table order.
				result = (from DataRow row in vDataTable.Rows
				select BuildStockPickup(row)).ToList<Model.StockPickup>();
			}
			finally
			{
			}
			return result;
		}

		private List<Model.ClientBreakUpDetails> ToClientBreakUpDetails(DataTable vDataTable)
		{
			List<Model.ClientBreakUpDetails> result = null;
			try
			{
				result = (
					from DataRow row in vDataTable.Rows
				select new Model.ClientBreakUpDetails
				{
					// Columns 0 and 1 are read by position and the rest by name, so the first two
					// columns of the result set must stay in their places. vouamount, vouver and
					// bankcode are whole numbers, and Convert.ToInt32 rounds a fractional value
					// half to even: 10.5 gives 10 and 11.5 gives 12.
					venshortname = Convert.ToString(row[0]),
					suppliername = (row[1] as string ?? ""),
					documenttype = (row["documenttype"] as string ?? ""),
					vounumber = Convert.ToString(row["vounumber"]),
					vousuffix = (row["vousuffix"] as string ?? ""),
					vouamount = Convert.ToInt32(row["vouamount"]),
					pothinno = ((row["pothinno"] == null) ? 0 : Convert.ToInt32(row["pothinno"])),
					potchpgnum = ((row["potchpgnum"] == null) ? 0 : Convert.ToInt32(row["potchpgnum"])),
					valuedate = Convert.ToDateTime(row["valuedate"]),
					vouver = Convert.ToInt32(row["vouver"]),
					name = (row["name"] as string ?? ""),
					miclode = (row["miclode"] as string ?? ""),
					branchname = (row["branchname"] as string ?? ""),
					bankaccno = (row["bankaccno"] as string ?? ""),
					secshortname = Convert.ToString(row["secshortname"]),
					cliscripname = (row["cliscripname"] as string ?? ""),
					isincode = (row["isincode"] as string ?? ""),
					mkttype = (row["mkttype"] as string ?? ""),
					sharetype = (row["sharetype"] as string ?? ""),
					series = (row["series"] as string ?? ""),
					unit = Convert.ToDecimal(row["unit"]),
					Depholding = Convert.ToDecimal(row["Depholding"]),
					rate = Convert.ToDecimal(row["rate"]),
					unitclo = Convert.ToDecimal(row["unitclo"]),
					unitsell = Convert.ToDecimal(row["unitsell"]),
					B2B = (row["B2B"] as string ?? ""),
					clielegalphysical = (row["clielegalphysical"] as string ?? ""),
					bookType = (row["bookType"] as string ?? ""),
					seccode = Convert.ToInt64(row["seccode"]),
					Stampdate = Convert.ToDateTime(row["Stampdate"]),
					id = Convert.ToInt64(row["id"]),
					tcode = Convert.ToInt64(row["tcode"]),
					bankcode = Convert.ToInt32(row["bankcode"]),
					Docdate = Convert.ToDateTime(row["Docdate"])
				}).ToList<Model.ClientBreakUpDetails>();
			}
			finally
			{
			}
			return result;
		}

		public Model.clsZipFile clifundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, string tcClientcode, string tcBranchcode, int tnIgnoreHaircut, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, DateTime tdPayindate)
		{
			Model.clsZipFile result;
			try
			{
				// The history notes here are literal strings, unlike the string-table notes in
				// BradeLinfindemexport. The second note is written only after all nine lists are
				// packed, so a failure leaves only the first.
				string historyNote = "DalLDClassLibrary-Dalclifundsecflushout";
				new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", historyNote, 1833, "Exe", "", "", 0, true, 1);
				// The financial year sent to the DAL is the current user's, taken from
				// CurrUserObj.
				DataSet zoomData = new DAL.DALClientLedger(CurrUserObj).Dalclifundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, CurrUserObj.FinancialYear, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tcClientcode, tcBranchcode, tnIgnoreHaircut, tdIlliquiddate, tnIgnoreSebimtfproduct, tdPayindate);
				string fileName = bllBase.getFileName();
				// Each table is looked up by name. A missing name gives null, and the Fillget
				// method then throws when it reads Rows, so the DAL result must contain all nine
				// tables. OtherthanShares is filled from the table named Othershare.
				List<Model.Turnover> turnovers = FillgetTurnoverZoom(zoomData.Tables["Turnover"]);
				List<Model.Interest> interests = FillgetInterestZoom(zoomData.Tables["Interest"]);
				List<Model.Netstock> netstocks = FillgetNetstockZoom(zoomData.Tables["Netstock"]);
				List<Model.Reldate> reldates = FillgetReldateZoom(zoomData.Tables["Reldate"]);
				List<Model.Spanbreak> spanbreaks = FillgetSpanbreakZoom(zoomData.Tables["Spanbreak"]);
				List<Model.Chargemargin> chargemargins = FillgetChargemarginZoom(zoomData.Tables["Chargemargin"]);
				List<Model.OtherthanShares> otherthanShares = FillgetOtherthanSharesZoom(zoomData.Tables["Othershare"]);
				List<Model.Collshares> collshares = FillgetCollsharesZoom(zoomData.Tables["Collshares"]);
				List<Model.Ledgerbal> ledgerbals = FillgetLedgerbalZoom(zoomData.Tables["ledgerbal"]);
				List<Model.ListContainer> containers = new List<Model.ListContainer>();
				// The nine lists go in this order, which fixes their positions in the package.
				// Inserting or moving one shifts every list after it.
				containers = Compressor.AddCollection(new byte[][]
				{
					Compressor.ExeByte<List<Model.Turnover>>(turnovers, ""),
					Compressor.ExeByte<List<Model.Interest>>(interests, ""),
					Compressor.ExeByte<List<Model.Netstock>>(netstocks, ""),
					Compressor.ExeByte<List<Model.Reldate>>(reldates, ""),
					Compressor.ExeByte<List<Model.Spanbreak>>(spanbreaks, ""),
					Compressor.ExeByte<List<Model.Chargemargin>>(chargemargins, ""),
					Compressor.ExeByte<List<Model.OtherthanShares>>(otherthanShares, ""),
					Compressor.ExeByte<List<Model.Collshares>>(collshares, ""),
					Compressor.ExeByte<List<Model.Ledgerbal>>(ledgerbals, "")
				});
				historyNote = "DalLDClassLibrary-Dalclifundsecflushout1";
				new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("BLLClientLedger", historyNote, 1833, "Exe", "", "", 0, true, 1);
				result = Compressor.Execute<List<Model.ListContainer>>(containers, true, false, "");
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return result;
		}

		public List<Model.Turnover> FillgetTurnoverZoom(DataTable vDataSet)
		{
			List<Model.Turnover> result = null;
			try
			{
				// Most amounts are read as float through Convert.ToSingle, which keeps about seven
				// significant digits, so 12345678.9 becomes 12345679. The quantities and gross,
				// exec and net amounts stay decimal. Every Convert call throws on DBNull, while
				// text columns fall back to an empty string.
				result = (from DataRow row in vDataSet.Rows
				select new Model.Turnover
				{
					// tdaamount is read from the taxableamount column. consideration adds
					// grsamount and peraccrued as decimals, so 1000.50 and 12.25 give 1012.75,
					// while peraccrued is also stored on its own as a float. clitradedate is
					// turned into text with the current culture's date format, and tmarkettype
					// uses ToString, so DBNull gives an empty string.
					sharesegment = (row["sharesegment"] as string ?? ""),
					securityname = (row["securityname"] as string ?? ""),
					securityshortname = (row["securityshortname"] as string ?? ""),
					javebccode = (row["javebccode"] as string ?? ""),
					securitynsdlcode = (row["securitynsdlcode"] as string ?? ""),
					securitycdslcode = (row["securitycdslcode"] as string ?? ""),
					stocksegment = (row["stocksegment"] as string ?? ""),
					companyname = (row["companyname"] as string ?? ""),
					client = (row["client"] as string ?? ""),
					shortname = (row["shortname"] as string ?? ""),
					pan = (row["pan"] as string ?? ""),
					clisettno = (row["clisettno"] as string ?? ""),
					clitradedate = Convert.ToDateTime(row["clitradedate"]).ToString(),
					clibuysell = (row["clibuysell"] as string ?? ""),
					demattype = (row["demattype"] as string ?? ""),
					shareqty = Convert.ToDecimal(row["shareqty"]),
					cliclosingrate = Convert.ToSingle(row["cliclosingrate"]),
					peraccrued = Convert.ToSingle(row["peraccrued"]),
					closingactual = Convert.ToSingle(row["closingactual"]),
					closingaveable = Convert.ToSingle(row["closingaveable"]),
					execprice = Convert.ToDecimal(row["execprice"]),
					execqty = Convert.ToDecimal(row["execqty"]),
					grsamount = Convert.ToDecimal(row["grsamount"]),
					tdaamount = Convert.ToSingle(row["taxableamount"]),
					premiumdiscount = Convert.ToSingle(row["premiumdiscount"]),
					brokerage = Convert.ToSingle(row["brokerage"]),
					servtax = Convert.ToSingle(row["servtax"]),
					otherleviesflatamount = Convert.ToSingle(row["otherleviesflatamount"]),
					otherchag = Convert.ToSingle(row["otherchag"]),
					stt = Convert.ToSingle(row["stt"]),
					stax = Convert.ToSingle(row["stax"]),
					nettrade = Convert.ToSingle(row["nettrade"]),
					shortageprice = Convert.ToSingle(row["shortageprice"]),
					shortageqty = Convert.ToSingle(row["shortageqty"]),
					netamount = Convert.ToDecimal(row["netamount"]),
					consideration = Convert.ToDecimal(row["grsamount"]) + Convert.ToDecimal(row["peraccrued"]),
					isin = (row["isin"] as string ?? ""),
					payoutmarket = (row["payoutmarket"] as string ?? ""),
					payoutsettno = (row["payoutsettno"] as string ?? ""),
					bcbranch = (row["bcbranch"] as string ?? ""),
					bodid = (row["bodid"] as string ?? ""),
					bannerno = (row["bannerno"] as string ?? ""),
					rbccode = (row["rbccode"] as string ?? ""),
					bcname = (row["bcname"] as string ?? ""),
					forperiod = (row["forperiod"] as string ?? ""),
					payoutmarkettype = (row["payoutmarkettype"] as string ?? ""),
					payoutborobuyselltype = (row["payoutborobuyselltype"] as string ?? ""),
					purtype = (row["purtype"] as string ?? ""),
					custodiantype = (row["custodiantype"] as string ?? ""),
					dpid = (row["dpid"] as string ?? ""),
					settlementno = (row["settlementno"] as string ?? ""),
					tradedate = (row["tradedate"] as string ?? ""),
					buysell = (row["buysell"] as string ?? ""),
					settlmentdate = (row["settlmentdate"] as string ?? ""),
					securitylotsize = Convert.ToDecimal(row["securitylotsize"]),
					confirmation = (row["confirmation"] as string ?? ""),
					nsddpid = (row["nsddpid"] as string ?? ""),
					nsdclientdpid = (row["nsdclientdpid"] as string ?? ""),
					isincode = (row["isincode"] as string ?? ""),
					securitycode = (row["securitycode"] as string ?? ""),
					cdsldpid = (row["cdsldpid"] as string ?? ""),
					cdsclientid = (row["cdsclientid"] as string ?? ""),
					tmarkettype = row["tmarkettype"].ToString(),
					useraccess = Convert.ToInt32(row["useraccess"])
				}).ToList<Model.Turnover>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.Interest> FillgetInterestZoom(DataTable vDataSet)
		{
			List<Model.Interest> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.Interest
				{
					// voudate is kept only when the column holds text. A date-typed value fails
					// the as cast and becomes an empty string. The amounts are decimal and
					// uniqueno is Int64, and each throws on DBNull.
					pan = Convert.ToString(row["pan"]),
					branchcode = Convert.ToString(row["branchcode"]),
					clientcode = Convert.ToString(row["clientcode"]),
					tblname = Convert.ToString(row["tblname"]),
					voudate = (row["voudate"] as string ?? ""),
					dramt = Convert.ToDecimal(row["dramt"]),
					cramt = Convert.ToDecimal(row["cramt"]),
					operatoramt = Convert.ToDecimal(row["operatoramt"]),
					finyear = Convert.ToString(row["finyear"]),
					amtbalance = Convert.ToDecimal(row["amtbalance"]),
					voucherno = (row["voucherno"] as string ?? ""),
					narrationremarks = (row["narrationremarks"] as string ?? ""),
					uniqueno = Convert.ToInt64(row["uniqueno"])
				}).ToList<Model.Interest>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.Netstock> FillgetNetstockZoom(DataTable vDataSet)
		{
			List<Model.Netstock> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.Netstock
				{
					// otherleviesflatamount is read from the otherrate column. rawklength and sno
					// are converted to Int32, so a fractional value rounds half to even.
					clientcode = (row["clientcode"] as string ?? ""),
					scriptname = (row["scriptname"] as string ?? ""),
					tradecode = (row["tradecode"] as string ?? ""),
					totqty = Convert.ToDecimal(row["totqty"]),
					rate = Convert.ToDecimal(row["rate"]),
					brokerage = Convert.ToDecimal(row["brokerage"]),
					stax = Convert.ToDecimal(row["stax"]),
					otherleviesflatamount = Convert.ToDecimal(row["otherrate"]),
					netbought = Convert.ToDecimal(row["netbought"]),
					netsold = Convert.ToDecimal(row["netsold"]),
					activetrade = Convert.ToDecimal(row["activetrade"]),
					totalrate = Convert.ToDecimal(row["totalrate"]),
					rawklength = Convert.ToInt32(row["rawklength"]),
					sno = Convert.ToInt32(row["sno"])
				}).ToList<Model.Netstock>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.Reldate> FillgetReldateZoom(DataTable vDataSet)
		{
			List<Model.Reldate> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.Reldate
				{
					// reldocumentno and lastdate go through Convert and throw on DBNull, so every
					// row needs both. The three codes fall back to empty strings.
					clientcode = (row["clientcode"] as string ?? ""),
					tradecode = (row["tradecode"] as string ?? ""),
					relcode = (row["relcode"] as string ?? ""),
					reldocumentno = Convert.ToInt64(row["reldocumentno"]),
					lastdate = Convert.ToDateTime(row["lastdate"])
				}).ToList<Model.Reldate>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.Spanbreak> FillgetSpanbreakZoom(DataTable vDataSet)
		{
			List<Model.Spanbreak> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.Spanbreak
				{
					// closingrate is read as double while the quantity and holding columns are
					// decimal, so arithmetic that mixes them needs an explicit conversion.
					transactiondetail = (row["transactiondetail"] as string ?? ""),
					clientcode = (row["clientcode"] as string ?? ""),
					scriptcode = (row["scriptcode"] as string ?? ""),
					pmqty = Convert.ToDecimal(row["pmqty"]),
					pddp = Convert.ToDecimal(row["pddp"]),
					ndqty = Convert.ToDecimal(row["ndqty"]),
					nddp = Convert.ToDecimal(row["nddp"]),
					scripname = (row["scripname"] as string ?? ""),
					closingrate = Convert.ToDouble(row["closingrate"]),
					netqty = Convert.ToDecimal(row["netqty"]),
					holdingdp = Convert.ToDecimal(row["holdingdp"]),
					branchname = (row["branchname"] as string ?? ""),
					dpid = (row["dpid"] as string ?? "")
				}).ToList<Model.Spanbreak>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.Chargemargin> FillgetChargemarginZoom(DataTable vDataSet)
		{
			List<Model.Chargemargin> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.Chargemargin
				{
					// The columns dr, cr, dr_interest and cr_interest fill dramt, cramt,
					// interestdramt and interestcramt. clientcode becomes empty on DBNull, while
					// any of the four amounts throws on DBNull.
					clientcode = Convert.ToString(row["clientcode"]),
					dramt = Convert.ToDecimal(row["dr"]),
					cramt = Convert.ToDecimal(row["cr"]),
					interestdramt = Convert.ToDecimal(row["dr_interest"]),
					interestcramt = Convert.ToDecimal(row["cr_interest"])
				}).ToList<Model.Chargemargin>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.OtherthanShares> FillgetOtherthanSharesZoom(DataTable vDataSet)
		{
			List<Model.OtherthanShares> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.OtherthanShares
				{
					// voucherdate and ledgerbal throw on DBNull, while the three text fields fall
					// back to empty strings.
					clinameformat = (row["clinameformat"] as string ?? ""),
					instname = (row["instname"] as string ?? ""),
					voucherdate = Convert.ToDateTime(row["voucherdate"]),
					narration = (row["narration"] as string ?? ""),
					ledgerbal = Convert.ToDecimal(row["ledgerbal"])
				}).ToList<Model.OtherthanShares>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.Collshares> FillgetCollsharesZoom(DataTable vDataSet)
		{
			List<Model.Collshares> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.Collshares
				{
					// servtax is read from the otherleviesflatamount column and charges from
					// otherchag. qty, docno and secitemno are Int32 and refno is Int64, with
					// half-to-even rounding for any fraction. biddate is kept only when its column
					// holds text, and transactiondate throws on DBNull.
					clinameformat = (row["clinameformat"] as string ?? ""),
					instname = (row["instname"] as string ?? ""),
					boid = (row["boid"] as string ?? ""),
					banticp = (row["banticp"] as string ?? ""),
					bansett = (row["bansett"] as string ?? ""),
					settno = (row["settno"] as string ?? ""),
					qty = Convert.ToInt32(row["qty"]),
					rate = Convert.ToDecimal(row["rate"]),
					brokerage = Convert.ToDecimal(row["brokerage"]),
					servtax = Convert.ToDecimal(row["otherleviesflatamount"]),
					charges = Convert.ToDecimal(row["otherchag"]),
					stt = Convert.ToDecimal(row["stt"]),
					nettracte = Convert.ToDecimal(row["nettracte"]),
					shortageprice = Convert.ToDecimal(row["shortageprice"]),
					shortageqty = Convert.ToDecimal(row["shortageqty"]),
					netamount = Convert.ToDecimal(row["netamount"]),
					netlndamt = Convert.ToDecimal(row["netlndamt"]),
					clibuysell = (row["clibuysell"] as string ?? ""),
					consideration = Convert.ToDecimal(row["consideration"]),
					tdaamount = Convert.ToDecimal(row["tdaamount"]),
					scripcode = (row["scripcode"] as string ?? ""),
					mainborosett = (row["mainborosett"] as string ?? ""),
					mainborocash = (row["mainborocash"] as string ?? ""),
					isinnsdl = (row["isinnsdl"] as string ?? ""),
					sttcode = (row["sttcode"] as string ?? ""),
					netbrokerage = Convert.ToDecimal(row["netbrokerage"]),
					nettstt = Convert.ToDecimal(row["nettstt"]),
					netcharges = Convert.ToDecimal(row["netcharges"]),
					docno = Convert.ToInt32(row["docno"]),
					flag = (row["flag"] as string ?? ""),
					secitemno = Convert.ToInt32(row["secitemno"]),
					cliammount = Convert.ToDecimal(row["cliammount"]),
					isattached = (row["isattached"] as string ?? ""),
					isincdsl = (row["isincdsl"] as string ?? ""),
					demattype = (row["demattype"] as string ?? ""),
					debitbrokerage = Convert.ToDecimal(row["debitbrokerage"]),
					debitstt = Convert.ToDecimal(row["debitstt"]),
					creditbrokerage = Convert.ToDecimal(row["creditbrokerage"]),
					creditstt = Convert.ToDecimal(row["creditstt"]),
					abdrate = Convert.ToDecimal(row["abdrate"]),
					peraccbrokerage = Convert.ToDecimal(row["peraccbrokerage"]),
					peraccstt = Convert.ToDecimal(row["peraccstt"]),
					accrualamtbrokerage = Convert.ToDecimal(row["accrualamtbrokerage"]),
					abdamtbrokerage = Convert.ToDecimal(row["abdamtbrokerage"]),
					accrualamtstt = Convert.ToDecimal(row["accrualamtstt"]),
					abdamtstt = Convert.ToDecimal(row["abdamtstt"]),
					accdrccr = (row["accdrccr"] as string ?? ""),
					compcode = (row["compcode"] as string ?? ""),
					companyname = (row["companyname"] as string ?? ""),
					settempcode = (row["settempcode"] as string ?? ""),
					biddate = (row["biddate"] as string ?? ""),
					refno = Convert.ToInt64(row["refno"]),
					vaddress = (row["vaddress"] as string ?? ""),
					branchcode = (row["branchcode"] as string ?? ""),
					sourcebranchcode = (row["sourcebranchcode"] as string ?? ""),
					vbroperatorcode = (row["vbroperatorcode"] as string ?? ""),
					transactiondate = Convert.ToDateTime(row["transactiondate"]),
					marketselllot = Convert.ToDecimal(row["marketselllot"]),
					marketbuylot = Convert.ToDecimal(row["marketbuylot"]),
					marketbuyrate = Convert.ToDecimal(row["marketbuyrate"]),
					marketsellrate = Convert.ToDecimal(row["marketsellrate"]),
					netmarbuyvalue = Convert.ToDecimal(row["netmarbuyvalue"]),
					netmarsellvalue = Convert.ToDecimal(row["netmarsellvalue"]),
					markettype = (row["markettype"] as string ?? "")
				}).ToList<Model.Collshares>();
			}
			finally
			{
			}
			return result;
		}

		public List<Model.Ledgerbal> FillgetLedgerbalZoom(DataTable vDataSet)
		{
			List<Model.Ledgerbal> result = null;
			try
			{
				result = (from DataRow row in vDataSet.Rows
				select new Model.Ledgerbal
				{
					// Every text field uses Convert.ToString, so DBNull gives an empty string.
					// markamt, mbalfromdated and mbaltoodated throw on DBNull, so those columns
					// must be filled in every row.
					branchcode = Convert.ToString(row["branchcode"]),
					clientcode = Convert.ToString(row["clientcode"]),
					branchname = Convert.ToString(row["branchname"]),
					pan = Convert.ToString(row["pan"]),
					markamt = Convert.ToDecimal(row["markamt"]),
					marbalfrm = Convert.ToString(row["marbalfrm"]),
					mbalfromdated = Convert.ToDateTime(row["mbalfromdated"]),
					marbaltoo = Convert.ToString(row["marbaltoo"]),
					mbaltoodated = Convert.ToDateTime(row["mbaltoodated"]),
					typedesc = Convert.ToString(row["typedesc"])
				}).ToList<Model.Ledgerbal>();
			}
			finally
			{
			}
			return result;
		}
	}
}
