/*
 * Runs the automatic client payment voucher workflow, moving data between a client that sends
 * compressed, serialized lists as uploaded files and data-access classes that work on XML files
 * and DataTables. payauto builds the candidate payment list, AutoPayVoucherDetails supplies the
 * lookup lists the client needs first, and payautoSave posts the chosen vouchers with bank details
 * and returns a generated file. payautoSave1 takes another route: it writes vouchers as
 * separator-joined lines, imports that file through DALPaymentImport, and returns the vouchers
 * with a per-voucher status. Every uploaded file name is resolved through GetDownloadFilePath, and
 * every data-access object receives the same CurrUserObj.
 */
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL;

public class bllAutoPayVoucher : BllDisposable
{
	/// <summary>
	/// User context given to every data-access and helper object this class creates; it is set once
	/// in the constructor and never changed.
	/// </summary>
	private modUser CurrUserObj { get; set; }

	public bllAutoPayVoucher(modUser vCurrUserObj)
	{
		CurrUserObj = vCurrUserObj;
	}

	/// <summary>
	/// Posts the selected vouchers: unpacks the uploaded container file, writes the voucher list
	/// and the two bank-detail lists as XML files, passes their paths to the data layer, and
	/// returns the bytes of the file the data layer reports, or a null ZipStream when it reports
	/// none.
	/// </summary>
	public clsZipFile payautoSave(DateTime tdVoucherdate, DateTime tdStartdate, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, bool tlAutoBankpickup, int tnRtgsgeneratechequeno, string tcCliTransferfile, int tnProducbreakup, int tnPaymentpurpose)
	{
		dalAutoPayVoucher dalAutoPayVoucher = new dalAutoPayVoucher(CurrUserObj);
		byte[] buffer = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlFile));
		byte[] uncompressByteArray = Compressor.getUncompressByteArray(buffer);
		// The upload holds a list of containers, each itself compressed and serialized, so every
		// ListItem is uncompressed and deserialized again; indexes 0, 1 and 2 must exist, or the
		// indexer throws.
		List<ListContainer> containers = Server.Deserialize(uncompressByteArray) as List<ListContainer>;
		List<ModAutoPayVoucher> tlPayAutoVouchers = Server.Deserialize(Compressor.getUncompressByteArray(containers[0].ListItem)) as List<ModAutoPayVoucher>;
		List<DefaultBankDetails> clientBankDetails = Server.Deserialize(Compressor.getUncompressByteArray(containers[1].ListItem)) as List<DefaultBankDetails>;
		List<DefaultBankDetails> bankDetails = Server.Deserialize(Compressor.getUncompressByteArray(containers[2].ListItem)) as List<DefaultBankDetails>;
		string clientBankFile = string.Empty;
		string bankFile = string.Empty;
		DataTable dt = new DataTable();
		// Treats a missing client bank list as empty, so the client bank XML file is still
		// written, with no rows.
		if (clientBankDetails == null)
		{
			clientBankDetails = new List<DefaultBankDetails>();
		}
		// With no bank details, two rows holding only a BankName stand in, so the bank XML file
		// always has rows.
		if (bankDetails == null)
		{
			bankDetails = new List<DefaultBankDetails>();
			bankDetails.Add(new DefaultBankDetails
			{
				BankName = "Own Account"
			});
			bankDetails.Add(new DefaultBankDetails
			{
				BankName = "Client Acc"
			});
		}
		if (!string.IsNullOrWhiteSpace(tcCliTransferfile))
		{
			tcCliTransferfile = GetDownloadFilePath(tcCliTransferfile);
		}
		// Renames the model properties to the column names the data layer reads; a missing
		// property makes the column lookup return null and the rename throws
		// NullReferenceException.
		dt = XmlFileWriter.ListToDataTable(clientBankDetails);
		dt.TableName = "Table2";
		dt.Columns["IntDisvar1"].ColumnName = "BANK_NAME";
		dt.Columns["recodtrf_branchman_intrbcode"].ColumnName = "BANK_CODE";
		dt.Columns["recodtrf_cashman_vchcsecode"].ColumnName = "CASH_CODE";
		dt.Columns["CHQ_AUTO_PICK"].ColumnName = "AUTO_CHQ_PICK";
		dt.Columns["CHQ_AUTO_PDC_PICK"].ColumnName = "AUTO_CHQ_PDC_PICK";
		// A new Guid in each file name keeps concurrent calls from overwriting each other's XML
		// files.
		clientBankFile = $"{bllBase.getDownloadPath()}CLIENT_BANK_DETAILS{Guid.NewGuid().ToString()}.XML";
		// WriteSchema stores the column types with the data, so the reader gets back typed columns
		// rather than plain strings.
		dt.WriteXml(clientBankFile, XmlWriteMode.WriteSchema);
		dt = XmlFileWriter.ListToDataTable(bankDetails);
		dt.TableName = "Table1";
		dt.Columns["IntDisvar1"].ColumnName = "BANK_NAME";
		dt.Columns["recodtrf_branchman_intrbcode"].ColumnName = "BANK_CODE";
		dt.Columns["recodtrf_cashman_vchcsecode"].ColumnName = "CASH_CODE";
		bankFile = $"{bllBase.getDownloadPath("")}BANK_DETAILS{Guid.NewGuid().ToString()}.XML";
		dt.WriteXml(bankFile, XmlWriteMode.WriteSchema);
		string payAutoXmlFile = "PAYAUTO_" + bllBase.getFileName();
		dt = XmlFileWriter.ListToDataTable(tlPayAutoVouchers);
		// The branch code column is written out under the name RESULT in the voucher XML.
		dt.Columns["CBRCODE"].ColumnName = "RESULT";
		XmlFileWriter.DataTableToXml(dt, payAutoXmlFile, true);
		// The voucher file name handed to the data layer carries an .XML suffix that the name
		// given to DataTableToXml does not.
		DataTable paymentImportDetails = dalAutoPayVoucher.Payautosave(tdVoucherdate, tdStartdate, payAutoXmlFile + ".XML", tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode, tnCqddno, tlAutoBankpickup, clientBankFile, bankFile, tnRtgsgeneratechequeno, tcCliTransferfile, tnProducbreakup, tnPaymentpurpose);
		byte[] fileBytes = null;
		// Reads only the first result row and only when its Filepath names an existing file; an
		// empty table, a null table or a missing file all leave fileBytes null.
		if (paymentImportDetails != null && paymentImportDetails.Rows.Count > 0 && File.Exists(paymentImportDetails.Rows[0]["Filepath"].ToString()))
		{
			fileBytes = new BLLClientLedger(CurrUserObj).ConvertFileToByteArr(paymentImportDetails.Rows[0]["Filepath"].ToString());
		}
		clsZipFile result = new clsZipFile();
		result.ZipStream = fileBytes;
		dalAutoPayVoucher.Dispose();
		dalAutoPayVoucher = null;
		buffer = null;
		uncompressByteArray = null;
		DisposeGenericList(ref containers);
		DisposeGenericList(ref tlPayAutoVouchers);
		DisposeGenericList(ref clientBankDetails);
		DisposeGenericList(ref bankDetails);
		return result;
	}

	/// <summary>
	/// Logs the call through OptionHistory, deserializes the uploaded voucher list and hands it to
	/// GeneratePayAutoVoucherRTGSFile, passing back that method's status message through ResultVal.
	/// </summary>
	public clsZipFile payautoSave1(string tcFileName, string SeariesCode, int VouchNo, DateTime VouchDate, string BankCode, string Exchange, long ChequNo, out string ResultVal)
	{
		new dalLDClassLibrary(CurrUserObj).OptionHistory("BLL.bllAutoPayVoucher.payauto", "bllAutoPayVoucher - Log :" + Convert.ToString(SeariesCode));
		byte[] buffer = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcFileName));
		byte[] uncompressByteArray = Compressor.getUncompressByteArray(buffer);
		List<ModAutoPayVoucher> vouchers = Server.Deserialize(uncompressByteArray) as List<ModAutoPayVoucher>;
		clsZipFile result = GeneratePayAutoVoucherRTGSFile(SeariesCode, VouchNo, VouchDate, BankCode, Exchange, ChequNo, vouchers, out ResultVal);
		buffer = null;
		uncompressByteArray = null;
		DisposeGenericList(ref vouchers);
		return result;
	}

	/// <summary>
	/// Writes one line per voucher to a time-stamped file in the download folder, imports that file
	/// through DALPaymentImport, then stamps each voucher's CSTATUS from the import result and
	/// returns the compressed voucher list.
	/// </summary>
	private clsZipFile GeneratePayAutoVoucherRTGSFile(string tcSeriescode, int tnVoucherno, DateTime tdVoucherdate, string tcBankcode, string tcExchange, long tnChequeno, List<ModAutoPayVoucher> tlPayAutoVouchers, out string lcResultval)
	{
		FileStream fileStream = null;
		StreamWriter streamWriter = null;
		// The name has second resolution and a 12-hour clock, so two calls in the same second, or
		// twelve hours apart at the same clock time, produce the same name.
		string resultFileName = DateTime.Now.ToString("dd-MM-yyyy-hh-mm-ss") + ".Resultdata";
		fileStream = new FileStream(bllBase.getDownloadPath("") + resultFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		streamWriter = new StreamWriter(fileStream);
		foreach (ModAutoPayVoucher tlPayAutoVoucher in tlPayAutoVouchers)
		{
			// Increments before use, so the first voucher gets the number after tnVoucherno;
			// series "PV" with tnVoucherno 41 gives "PV   0000042", the series padded to five
			// characters and the number to seven digits.
			tnVoucherno++;
			string voucherNumber = string.Format("{0}{1}", tcSeriescode.PadRight(5, ' '), tnVoucherno.ToString().PadLeft(7, '0'));
			// The generated number is stored on the voucher because the import result is later
			// matched back to vouchers by CVOUCHERNO.
			tlPayAutoVoucher.CVOUCHERNO = voucherNumber;
			string line = voucherNumber + "μ";
			line = line + tdVoucherdate.ToString("ddMMyyyy") + "μ";
			line = line + tcBankcode + "μ";
			line = line + tcExchange + "μ";
			line = line + tlPayAutoVoucher.CBRCODE + "μ";
			// Post-increment: the first line uses tnChequeno as passed and each later line uses
			// the next number; amounts are written as absolute values, so a -500 voucher is
			// written as 500.
			line = line + tnChequeno++ + "μ" + Math.Abs(tlPayAutoVoucher.NVOUAMOUNT) + "μ";
			line += "N/A";
			line += "μN/A";
			line = line + tlPayAutoVoucher.CCLIENTCODE + "μ";
			line = line + Math.Abs(tlPayAutoVoucher.NVOUAMOUNT) + "μ";
			line += "NEFT";
			line = line + tlPayAutoVoucher.CNARRAT1 + "μ";
			line = line + tlPayAutoVoucher.CNARRAT2 + "μ";
			line = line + tlPayAutoVoucher.CNARRAT3 + "μ";
			line = line + tlPayAutoVoucher.CNARRAT4 + "μ";
			line += "Y";
			line += "Y";
			line += "μ";
			line += "μ";
			line += "μ";
			line += "μ";
			line += "Y";
			line += "μ";
			line += "Y";
			line += "N";
			line += "N";
			line += "N";
			streamWriter.WriteLine(line);
		}
		// The writer and stream must be closed before CopytoServer reads the file, or buffered
		// lines would not yet be on disk.
		streamWriter.Close();
		fileStream.Close();
		string tcFileName = "AutoClientPayment1.DAT";
		int b = 0;
		List<PayDetFundTransBankSel> tlPaymentImport = null;
		// CopytoServer fills b and returns a table of imported rows; tlPaymentImport is passed as
		// null.
		DataTable dt = new DALPaymentImport(CurrUserObj).CopytoServer(resultFileName, bllCommon.filedirectory(CurrUserObj), tcFileName, out b, bllBase.getDownloadPath("") + resultFileName, tlPaymentImport);
		EnumerableRowCollection<DataRow> source = dt.AsEnumerable();
		// A row whose INTCRDR is 0 marks an error; Field<short> requires the column to hold Int16
		// values.
		int errorCount = source.Where((DataRow y) => y.Field<short>("INTCRDR") == 0).Count();
		if (errorCount > 0)
		{
			// Gathers each voucher number's error texts from intDisvar1 into one comma-terminated
			// string, for example "E1,E2,", and writes it to every voucher with that number;
			// vouchers with no rows in the result keep their previous CSTATUS.
			foreach (var group in source.GroupBy((DataRow y) => y.Field<string>("CVOUCHERNO")))
			{
				DataTable oDataTable = group.CopyToDataTable();
				string CLIENTCODE = "";
				string CSTATUS = "";
				foreach (DataRow row in oDataTable.Rows)
				{
					// Despite the variable's name, CLIENTCODE holds the voucher number, which is
					// the key matched against CVOUCHERNO below.
					CLIENTCODE = row["CVOUCHERNO"].ToString();
					CSTATUS = CSTATUS + Convert.ToString(row["intDisvar1"]) + ",";
				}
				foreach (ModAutoPayVoucher item in tlPayAutoVouchers.Where((ModAutoPayVoucher c) => c.CVOUCHERNO == CLIENTCODE))
				{
					item.CSTATUS = CSTATUS;
				}
			}
			lcResultval = "Error File Downloaded SuccessFully....";
		}
		else
		{
			// Only when no error rows exist does every voucher get the success status.
			foreach (ModAutoPayVoucher tlPayAutoVoucher in tlPayAutoVouchers)
			{
				tlPayAutoVoucher.CSTATUS = "All Data Imported SuccessFully...";
			}
			lcResultval = "All Data Imported SuccessFully...";
		}
		DisposeDataTable(ref dt);
		return Compressor.Execute(tlPayAutoVouchers);
	}

	/// <summary>
	/// Builds the candidate payment list: writes the uploaded branch list to an XML file with
	/// renamed columns, asks the data layer for payments using that file, and returns the rows
	/// mapped by FillAutoPayVoucher and compressed, with the default exchanges in the two out
	/// values.
	/// </summary>
	public clsZipFile payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory, string tcBankcode, int tnIncludefobal, string tcBranchFile, int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashsettlementfilter, int tnEntireOperation, string tcOperationcode, int tnIgnoreAdhoc, int tnProducbreakup, out string lcFirstex, out string lcSecondex, int tnIgnoreNriclient, int tnNRILogic, int tnIgnoresebimtf)
	{
		new dalLDClassLibrary(CurrUserObj).OptionHistory("BLL.bllAutoPayVoucher.payauto", "bllAutoPayVoucher - Log :" + Convert.ToString(tcClientbankcode));
		byte[] buffer = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcBranchFile));
		byte[] uncompressByteArray = Compressor.getUncompressByteArray(buffer);
		List<GetBranchMaster> tclBranch = Server.Deserialize(uncompressByteArray) as List<GetBranchMaster>;
		DataTable branchTable = XmlFileWriter.ListToDataTable(tclBranch);
		branchTable.TableName = "Table";
		branchTable.Columns["BRMCSYSKEY"].ColumnName = "TAXBRNCODE";
		branchTable.Columns["INVADDR"].ColumnName = "BRANCH_ADDRESS";
		branchTable.AcceptChanges();
		// tcBranchFile is reused: on entry it names the uploaded file, and from here it holds the
		// path of the XML file passed to the data layer.
		tcBranchFile = $"{bllBase.getDownloadPath()}Branch{Guid.NewGuid().ToString()}.XML";
		branchTable.WriteXml(tcBranchFile, XmlWriteMode.WriteSchema);
		DataTable payments = new dalAutoPayVoucher(CurrUserObj).payauto(tdVoucherdate, tdEffectivedate, tdLastdate, tnDatasessionid, tnIgnoreamount, tcSeriescode, tcBackend, tnSeriescorrelate, tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement, tnSettleselect, tnVoucherno, tcCqddno, tcClientcategory, tcBankcode, tnIncludefobal, tcBranchFile, tnClearbalance, tnIncludemargin, tnEntirebank, tcClientbankcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashsettlementfilter, tnEntireOperation, tcOperationcode, tnIgnoreAdhoc, tnProducbreakup, tnIgnoreNriclient, tnNRILogic, tnIgnoresebimtf);
		// When WriteXmlFlag is set, the raw payment table is also written to
		// AUTO_CLIENT_PAYMENT.XML.
		if (bllBase.WriteXmlFlag())
		{
			XmlFileWriter.DataTableToXml(payments, "AUTO_CLIENT_PAYMENT.XML", true);
		}
		lcFirstex = getDefaultExchangeCode(tcExchangecode, out lcSecondex);
		clsZipFile result = Compressor.Execute(FillAutoPayVoucher(payments));
		DisposeDataTable(ref payments);
		return result;
	}

	/// <summary>
	/// Checks that an uploaded file name stays inside the download folder: with base "D:\dl\" and
	/// name "..\x.txt", the full path "D:\x.txt" lacks the base prefix and ArgumentException is
	/// thrown; a name resolving to the folder itself is rejected too. It returns the unresolved
	/// base plus name, not the full path.
	/// </summary>
	private static string GetDownloadFilePath(string tcFileName)
	{
		string lcBasePath = bllBase.getDownloadPath("");
		// An empty base is treated as the current directory, so the prefix check still has a full
		// path to compare against.
		string lcFullBase = Path.GetFullPath(string.IsNullOrEmpty(lcBasePath) ? ("." + Path.DirectorySeparatorChar) : lcBasePath);
		string lcFullPath = Path.GetFullPath(lcBasePath + tcFileName);
		if (!lcFullPath.StartsWith(lcFullBase, StringComparison.OrdinalIgnoreCase) || lcFullPath.Length == lcFullBase.Length)
		{
			throw new ArgumentException("Invalid file name.", "tcFileName");
		}
		return lcBasePath + tcFileName;
	}

	/// <summary>
	/// Walks the exchange rows in order: the first whose trimmed DEFEXCHANGE is not "0" is
	/// returned, the second goes to lcExchangeCodeCM, and any later ones are ignored. Rows A(0),
	/// B(1), C(1), D(1) return B and output C; with no such rows both are empty.
	/// </summary>
	private string getDefaultExchangeCode(string lcExchangeCode, out string lcExchangeCodeCM)
	{
		DataSet exchangeDetails = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
		DataTable exchangeTable = exchangeDetails.Tables[0];
		int lnDefaultIndex = 1;
		string lcDefaultExchange = string.Empty;
		lcExchangeCodeCM = string.Empty;
		for (int i = 0; i <= exchangeTable.Rows.Count - 1; i++)
		{
			if (Convert.ToString(exchangeTable.Rows[i]["DEFEXCHANGE"]).Trim() != "0")
			{
				switch (lnDefaultIndex)
				{
				case 1:
					lcDefaultExchange = exchangeTable.Rows[i]["EXCHANGECODE"].ToString();
					break;
				case 2:
					lcExchangeCodeCM = exchangeTable.Rows[i]["EXCHANGECODE"].ToString();
					break;
				}
				lnDefaultIndex++;
			}
		}
		DisposeDataTable(ref exchangeTable);
		DisposeDataSet(ref exchangeDetails);
		return lcDefaultExchange;
	}

	/// <summary>
	/// Collects the lookup lists the client needs before building vouchers and returns them as one
	/// compressed container list; FinUptoDate receives the next traded date after today.
	/// </summary>
	public clsZipFile AutoPayVoucherDetails(out string FinUptoDate)
	{
		DataTable dataTable = null;
		List<ListContainer> containers = new List<ListContainer>();
		int tnDatasessionid = 0;
		string tcFieldname = "SERIESCODE,SERIESNAME,CONFY,CONFMONTH,CONFYEAR";
		int tnRequesttype = 2;
		string tcFiltercond = string.Empty;
		string tcSubstring = string.Empty;
		string tcUserid = "A";
		FinUptoDate = new dalLDClassLibrary(CurrUserObj).NextTradedDate(DateTime.Today, 2);
		dataTable = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, tcSubstring, tcUserid);
		List<getSeriesmaster> seriesList = bllCommon.FillgetSeriesmasterSC(dataTable);
		tnRequesttype = 1;
		tcFieldname = string.Empty;
		dataTable = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, tcSubstring, tcUserid);
		List<GetBranchMaster> branches = bllCommon.FillGetBranchMasterSC(dataTable);
		tnRequesttype = 35;
		tcFieldname = "CLIENTCODE,introducercode";
		string tcFilename = "CLIENT,FAMILY";
		// This filter is not reset afterwards, so the narration and bank queries below also
		// receive the client-status condition.
		tcFiltercond = "CLIENTSTATUS IN ('A','R')";
		tnDatasessionid = 0;
		dataTable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(tnRequesttype, tnDatasessionid, tcFiltercond, tcFilename, tcFieldname, tcSubstring, tcUserid);
		List<getClientlisttable> clients = bllCommon.FillgetClientListTableSC(dataTable);
		tnRequesttype = 1;
		tcFieldname = string.Empty;
		dataTable = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, tcSubstring, tcUserid);
		List<getNarrationmaster> narrations = bllCommon.FillgetNarrationmasterSC(dataTable);
		DataSet exchangeDetails = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
		List<getExchangemaster> exchanges = bllCommon.FillgetExchangemasterSC(exchangeDetails.Tables[0]);
		// A distinct exchange code and default-flag table, sorted ascending by Defexchange,
		// supplies the sorted exchange list added alongside the full one.
		DataTable cSeriesCode = exchangeDetails.Tables[0].DefaultView.ToTable(distinct: true, "Exchangecode", "Defexchange");
		cSeriesCode.DefaultView.Sort = "Defexchange ASC";
		cSeriesCode = cSeriesCode.DefaultView.ToTable();
		List<getExchangemaster> sortedExchanges = bllCommon.FillgetExchangemasterSC(cSeriesCode);
		tcFieldname = "BankName,BankCode,BranchName,ACCOUNTNO,BankStatus,COMPANYFLAG,ACCKEY,BANKKEY,MICRCODE,ADDRESS1,ADDRESS2,ADDRESS3,ADDRESS4,FILEPATH,CPNPATH";
		tcSubstring = string.Empty;
		dataTable = new dalLDClassLibrary(CurrUserObj).getBankmaster(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, tcSubstring, 1);
		// Keeps only distinct branch code and account number pairs before they are mapped to
		// client bank entries.
		dataTable = dataTable.DefaultView.ToTable(distinct: true, "Branch_code", "ACCOUNTNO");
		List<getClientlisttable> clientBanks = FillClientBankDetails(dataTable);
		// The default bank is looked up for the first series only, so an empty series list makes
		// this line throw.
		dataTable = new dalLDClassLibrary(CurrUserObj).getDefaultBank(seriesList[0].SERIESCODE);
		List<DefaultBankDetails> defaultBanks = bllCommon.FillDefaultBankmasterSC(dataTable);
		dataTable = new dalLDClassLibrary(CurrUserObj).getrecpurposecode();
		List<Purposecode> tlPurposecode = bllCommon.FillPurposecode(dataTable);
		// Container order is what the receiver indexes by: series, branches, clients, narrations,
		// sorted exchanges, client banks, all exchanges, default banks, purpose codes.
		containers = Compressor.AddCollection(Compressor.ExeByte(seriesList), Compressor.ExeByte(branches), Compressor.ExeByte(clients), Compressor.ExeByte(narrations), Compressor.ExeByte(sortedExchanges), Compressor.ExeByte(clientBanks), Compressor.ExeByte(exchanges), Compressor.ExeByte(defaultBanks), Compressor.ExeByte(tlPurposecode));
		clsZipFile result = Compressor.Execute(containers);
		DisposeDataTable(ref dataTable);
		DisposeGenericList(ref seriesList);
		DisposeGenericList(ref branches);
		DisposeGenericList(ref clients);
		DisposeGenericList(ref narrations);
		DisposeGenericList(ref exchanges);
		DisposeGenericList(ref clientBanks);
		DisposeGenericList(ref sortedExchanges);
		DisposeGenericList(ref defaultBanks);
		DisposeGenericList(ref tlPurposecode);
		return result;
	}

	/// <summary>
	/// Maps each row's Branch_code to OOWNCODE and ACCOUNTNO to FIBSACCT; both columns must exist,
	/// or the row indexer throws ArgumentException.
	/// </summary>
	public static List<getClientlisttable> FillClientBankDetails(DataTable vDataTable)
	{
		List<getClientlisttable> list = null;
		try
		{
			IEnumerable<DataRow> source = vDataTable.Rows.Cast<DataRow>();
			list = source.Select((DataRow y) => new getClientlisttable
			{
				OOWNCODE = bllBase.String(y["Branch_code"], true),
				FIBSACCT = bllBase.String(y["ACCOUNTNO"], true)
			}).ToList();
		}
		finally
		{
		}
		return list;
	}

	/// <summary>
	/// Maps each payment row to a ModAutoPayVoucher; every listed column must be present in the
	/// table, or the row indexer throws ArgumentException.
	/// </summary>
	public static List<ModAutoPayVoucher> FillAutoPayVoucher(DataTable vDataTable)
	{
		List<ModAutoPayVoucher> result = null;
		try
		{
			// NVOUAMOUNTACTUAL is read from the same NVOUAMOUNT column, so both fields start
			// equal.
			result = vDataTable.Rows.Cast<DataRow>().Select((DataRow y) => new ModAutoPayVoucher
			{
				CCLIENTCODE = bllBase.String(y["CCLIENTCODE"], true),
				CCLIENTNAME = bllBase.String(y["CCLIENTNAME"], true),
				CBRCODE = bllBase.String(y["CBRCODE"], true),
				CFAMILYCODE = bllBase.String(y["CFAMILYCODE"], true),
				CTERMCODE = bllBase.String(y["CTERMCODE"], true),
				CSUBFAMILY = bllBase.String(y["CSUBFAMILY"], true),
				CDEALERCODE = bllBase.String(y["CDEALERCODE"], true),
				CTEAMLEADER = bllBase.String(y["CTEAMLEADER"], true),
				CINTRODUCERCODE = bllBase.String(y["CINTRODUCERCODE"], true),
				CRELATIONSHIPCODE = bllBase.String(y["CRELATIONSHIPCODE"], true),
				CBILLNUMBER = bllBase.String(y["CBILLNUMBER"], true),
				NVOUAMOUNT = bllBase.Double(y["NVOUAMOUNT"]),
				NADHOCAMT = bllBase.Double(y["NADHOCAMT"]),
				NVOUAMOUNTACTUAL = bllBase.Double(y["NVOUAMOUNT"]),
				NFINDRCR = bllBase.Double(y["NFINDRCR"]),
				NFINACROSS = bllBase.Double(y["NFINACROSS"]),
				NEXDRCR = bllBase.Double(y["NEXDRCR"]),
				NFIREXBAL = bllBase.Double(y["NFIREXBAL"]),
				NBILLCAMOUNT = bllBase.Double(y["NBILLCAMOUNT"]),
				NSECEXBAL = bllBase.Double(y["NSECEXBAL"]),
				CNARRAT1 = bllBase.String(y["CNARRAT1"], true),
				CNARRAT2 = bllBase.String(y["CNARRAT2"], true),
				CNARRAT3 = bllBase.String(y["CNARRAT3"], true),
				CNARRAT4 = bllBase.String(y["CNARRAT4"], true),
				NAPPROVEDADHOC = bllBase.Double(y["NAPPROVEDADHOC"]),
				NPRODUCTCODE = bllBase.Int32(y["NPRODUCTCODE"]),
				CPRODUCTDESCRIPTION = bllBase.String(y["CPRODUCTDESCRIPTION"], true)
			}).ToList();
		}
		finally
		{
		}
		return result;
	}
}
