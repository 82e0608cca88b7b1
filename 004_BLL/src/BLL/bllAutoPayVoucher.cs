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
	private modUser CurrUserObj { get; set; }

	public bllAutoPayVoucher(modUser vCurrUserObj)
	{
		CurrUserObj = vCurrUserObj;
	}

	public clsZipFile payautoSave(DateTime tdVoucherdate, DateTime tdStartdate, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, bool tlAutoBankpickup, int tnRtgsgeneratechequeno, string tcCliTransferfile, int tnProducbreakup, int tnPaymentpurpose)
	{
		dalAutoPayVoucher dalAutoPayVoucher = new dalAutoPayVoucher(CurrUserObj);
		byte[] buffer = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlFile));
		byte[] uncompressByteArray = Compressor.getUncompressByteArray(buffer);
		List<ListContainer> list = Server.Deserialize(uncompressByteArray) as List<ListContainer>;
		List<ModAutoPayVoucher> tlPayAutoVouchers = Server.Deserialize(Compressor.getUncompressByteArray(list[0].ListItem)) as List<ModAutoPayVoucher>;
		List<DefaultBankDetails> list2 = Server.Deserialize(Compressor.getUncompressByteArray(list[1].ListItem)) as List<DefaultBankDetails>;
		List<DefaultBankDetails> list3 = Server.Deserialize(Compressor.getUncompressByteArray(list[2].ListItem)) as List<DefaultBankDetails>;
		string text = string.Empty;
		string text2 = string.Empty;
		DataTable dt = new DataTable();
		if (list2 == null)
		{
			list2 = new List<DefaultBankDetails>();
		}
		if (list3 == null)
		{
			list3 = new List<DefaultBankDetails>();
			list3.Add(new DefaultBankDetails
			{
				BankName = "Own Account"
			});
			list3.Add(new DefaultBankDetails
			{
				BankName = "Client Acc"
			});
		}
		if (!string.IsNullOrWhiteSpace(tcCliTransferfile))
		{
			tcCliTransferfile = GetDownloadFilePath(tcCliTransferfile);
		}
		dt = XmlFileWriter.ListToDataTable(list2);
		dt.TableName = "Table2";
		dt.Columns["IntDisvar1"].ColumnName = "BANK_NAME";
		dt.Columns["recodtrf_branchman_intrbcode"].ColumnName = "BANK_CODE";
		dt.Columns["recodtrf_cashman_vchcsecode"].ColumnName = "CASH_CODE";
		dt.Columns["CHQ_AUTO_PICK"].ColumnName = "AUTO_CHQ_PICK";
		dt.Columns["CHQ_AUTO_PDC_PICK"].ColumnName = "AUTO_CHQ_PDC_PICK";
		text = $"{bllBase.getDownloadPath()}CLIENT_BANK_DETAILS{Guid.NewGuid().ToString()}.XML";
		dt.WriteXml(text, XmlWriteMode.WriteSchema);
		dt = XmlFileWriter.ListToDataTable(list3);
		dt.TableName = "Table1";
		dt.Columns["IntDisvar1"].ColumnName = "BANK_NAME";
		dt.Columns["recodtrf_branchman_intrbcode"].ColumnName = "BANK_CODE";
		dt.Columns["recodtrf_cashman_vchcsecode"].ColumnName = "CASH_CODE";
		text2 = $"{bllBase.getDownloadPath("")}BANK_DETAILS{Guid.NewGuid().ToString()}.XML";
		dt.WriteXml(text2, XmlWriteMode.WriteSchema);
		string tcXmlFile2 = "PAYAUTO_" + bllBase.getFileName();
		dt = XmlFileWriter.ListToDataTable(tlPayAutoVouchers);
		dt.Columns["CBRCODE"].ColumnName = "RESULT";
		XmlFileWriter.DataTableToXml(dt, tcXmlFile2, true);
		DataTable paymentImportDetails = dalAutoPayVoucher.Payautosave(tdVoucherdate, tdStartdate, tcXmlFile2 + ".XML", tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode, tnCqddno, tlAutoBankpickup, text, text2, tnRtgsgeneratechequeno, tcCliTransferfile, tnProducbreakup, tnPaymentpurpose);
		byte[] array = null;
		if (paymentImportDetails != null && paymentImportDetails.Rows.Count > 0 && File.Exists(paymentImportDetails.Rows[0]["Filepath"].ToString()))
		{
			array = new BLLClientLedger(CurrUserObj).ConvertFileToByteArr(paymentImportDetails.Rows[0]["Filepath"].ToString());
		}
		clsZipFile result = new clsZipFile();
		result.ZipStream = array;
		dalAutoPayVoucher.Dispose();
		dalAutoPayVoucher = null;
		buffer = null;
		uncompressByteArray = null;
		DisposeGenericList(ref list);
		DisposeGenericList(ref tlPayAutoVouchers);
		DisposeGenericList(ref list2);
		DisposeGenericList(ref list3);
		return result;
	}

	public clsZipFile payautoSave1(string tcFileName, string SeariesCode, int VouchNo, DateTime VouchDate, string BankCode, string Exchange, long ChequNo, out string ResultVal)
	{
		new dalLDClassLibrary(CurrUserObj).OptionHistory("BLL.bllAutoPayVoucher.payauto", "bllAutoPayVoucher - Log :" + Convert.ToString(SeariesCode));
		byte[] buffer = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcFileName));
		byte[] uncompressByteArray = Compressor.getUncompressByteArray(buffer);
		List<ModAutoPayVoucher> list = Server.Deserialize(uncompressByteArray) as List<ModAutoPayVoucher>;
		clsZipFile result = GeneratePayAutoVoucherRTGSFile(SeariesCode, VouchNo, VouchDate, BankCode, Exchange, ChequNo, list, out ResultVal);
		buffer = null;
		uncompressByteArray = null;
		DisposeGenericList(ref list);
		return result;
	}

	private clsZipFile GeneratePayAutoVoucherRTGSFile(string tcSeriescode, int tnVoucherno, DateTime tdVoucherdate, string tcBankcode, string tcExchange, long tnChequeno, List<ModAutoPayVoucher> tlPayAutoVouchers, out string lcResultval)
	{
		FileStream fileStream = null;
		StreamWriter streamWriter = null;
		string text = DateTime.Now.ToString("dd-MM-yyyy-hh-mm-ss") + ".Resultdata";
		fileStream = new FileStream(bllBase.getDownloadPath("") + text, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		streamWriter = new StreamWriter(fileStream);
		foreach (ModAutoPayVoucher tlPayAutoVoucher in tlPayAutoVouchers)
		{
			tnVoucherno++;
			string text2 = string.Format("{0}{1}", tcSeriescode.PadRight(5, ' '), tnVoucherno.ToString().PadLeft(7, '0'));
			tlPayAutoVoucher.CVOUCHERNO = text2;
			string text3 = text2 + "μ";
			text3 = text3 + tdVoucherdate.ToString("ddMMyyyy") + "μ";
			text3 = text3 + tcBankcode + "μ";
			text3 = text3 + tcExchange + "μ";
			text3 = text3 + tlPayAutoVoucher.CBRCODE + "μ";
			string text4 = text3 + tnChequeno++ + "μ";
			text3 = text4 + Math.Abs(tlPayAutoVoucher.NVOUAMOUNT) + "μ";
			text3 += "N/A";
			text3 += "μN/A";
			text3 = text3 + tlPayAutoVoucher.CCLIENTCODE + "μ";
			text3 = text3 + Math.Abs(tlPayAutoVoucher.NVOUAMOUNT) + "μ";
			text3 += "NEFT";
			text3 = text3 + tlPayAutoVoucher.CNARRAT1 + "μ";
			text3 = text3 + tlPayAutoVoucher.CNARRAT2 + "μ";
			text3 = text3 + tlPayAutoVoucher.CNARRAT3 + "μ";
			text3 = text3 + tlPayAutoVoucher.CNARRAT4 + "μ";
			text3 += "Y";
			text3 += "Y";
			text3 += "μ";
			text3 += "μ";
			text3 += "μ";
			text3 += "μ";
			text3 += "Y";
			text3 += "μ";
			text3 += "Y";
			text3 += "N";
			text3 += "N";
			text3 += "N";
			streamWriter.WriteLine(text3);
		}
		streamWriter.Close();
		fileStream.Close();
		string tcFileName = "AutoClientPayment1.DAT";
		int b = 0;
		List<PayDetFundTransBankSel> tlPaymentImport = null;
		DataTable dt = new DALPaymentImport(CurrUserObj).CopytoServer(text, bllCommon.filedirectory(CurrUserObj), tcFileName, out b, bllBase.getDownloadPath("") + text, tlPaymentImport);
		EnumerableRowCollection<DataRow> source = dt.AsEnumerable();
		int num = source.Where((DataRow y) => y.Field<short>("INTCRDR") == 0).Count();
		if (num > 0)
		{
			foreach (var group in source.GroupBy((DataRow y) => y.Field<string>("CVOUCHERNO")))
			{
				DataTable oDataTable = group.CopyToDataTable();
				string CLIENTCODE = "";
				string CSTATUS = "";
				foreach (DataRow row in oDataTable.Rows)
				{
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
			foreach (ModAutoPayVoucher tlPayAutoVoucher2 in tlPayAutoVouchers)
			{
				tlPayAutoVoucher2.CSTATUS = "All Data Imported SuccessFully...";
			}
			lcResultval = "All Data Imported SuccessFully...";
		}
		DisposeDataTable(ref dt);
		return Compressor.Execute(tlPayAutoVouchers);
	}

	public clsZipFile payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory, string tcBankcode, int tnIncludefobal, string tcBranchFile, int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashsettlementfilter, int tnEntireOperation, string tcOperationcode, int tnIgnoreAdhoc, int tnProducbreakup, out string lcFirstex, out string lcSecondex, int tnIgnoreNriclient, int tnNRILogic, int tnIgnoresebimtf)
	{
		new dalLDClassLibrary(CurrUserObj).OptionHistory("BLL.bllAutoPayVoucher.payauto", "bllAutoPayVoucher - Log :" + Convert.ToString(tcClientbankcode));
		byte[] buffer = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcBranchFile));
		byte[] uncompressByteArray = Compressor.getUncompressByteArray(buffer);
		List<GetBranchMaster> tclBranch = Server.Deserialize(uncompressByteArray) as List<GetBranchMaster>;
		DataTable dataTable = XmlFileWriter.ListToDataTable(tclBranch);
		dataTable.TableName = "Table";
		dataTable.Columns["BRMCSYSKEY"].ColumnName = "TAXBRNCODE";
		dataTable.Columns["INVADDR"].ColumnName = "BRANCH_ADDRESS";
		dataTable.AcceptChanges();
		tcBranchFile = $"{bllBase.getDownloadPath()}Branch{Guid.NewGuid().ToString()}.XML";
		dataTable.WriteXml(tcBranchFile, XmlWriteMode.WriteSchema);
		DataTable dataTable2 = new dalAutoPayVoucher(CurrUserObj).payauto(tdVoucherdate, tdEffectivedate, tdLastdate, tnDatasessionid, tnIgnoreamount, tcSeriescode, tcBackend, tnSeriescorrelate, tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement, tnSettleselect, tnVoucherno, tcCqddno, tcClientcategory, tcBankcode, tnIncludefobal, tcBranchFile, tnClearbalance, tnIncludemargin, tnEntirebank, tcClientbankcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashsettlementfilter, tnEntireOperation, tcOperationcode, tnIgnoreAdhoc, tnProducbreakup, tnIgnoreNriclient, tnNRILogic, tnIgnoresebimtf);
		if (bllBase.WriteXmlFlag())
		{
			XmlFileWriter.DataTableToXml(dataTable2, "AUTO_CLIENT_PAYMENT.XML", true);
		}
		lcFirstex = getDefaultExchangeCode(tcExchangecode, out lcSecondex);
		clsZipFile result = Compressor.Execute(FillAutoPayVoucher(dataTable2));
		DisposeDataTable(ref dataTable2);
		return result;
	}

	private static string GetDownloadFilePath(string tcFileName)
	{
		string lcBasePath = bllBase.getDownloadPath("");
		string lcFullBase = Path.GetFullPath(string.IsNullOrEmpty(lcBasePath) ? ("." + Path.DirectorySeparatorChar) : lcBasePath);
		string lcFullPath = Path.GetFullPath(lcBasePath + tcFileName);
		if (!lcFullPath.StartsWith(lcFullBase, StringComparison.OrdinalIgnoreCase) || lcFullPath.Length == lcFullBase.Length)
		{
			throw new ArgumentException("Invalid file name.", "tcFileName");
		}
		return lcBasePath + tcFileName;
	}

	private string getDefaultExchangeCode(string lcExchangeCode, out string lcExchangeCodeCM)
	{
		DataSet exchangeDetails = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
		DataTable dataTable = exchangeDetails.Tables[0];
		int num = 1;
		string text = string.Empty;
		lcExchangeCodeCM = string.Empty;
		for (int i = 0; i <= dataTable.Rows.Count - 1; i++)
		{
			if (Convert.ToString(dataTable.Rows[i]["DEFEXCHANGE"]).Trim() != "0")
			{
				switch (num)
				{
				case 1:
					text = dataTable.Rows[i]["EXCHANGECODE"].ToString();
					break;
				case 2:
					lcExchangeCodeCM = dataTable.Rows[i]["EXCHANGECODE"].ToString();
					break;
				}
				num++;
			}
		}
		DisposeDataTable(ref dataTable);
		DisposeDataSet(ref exchangeDetails);
		return text;
	}

	public clsZipFile AutoPayVoucherDetails(out string FinUptoDate)
	{
		DataTable dataTable = null;
		List<ListContainer> list = new List<ListContainer>();
		int tnDatasessionid = 0;
		string tcFieldname = "SERIESCODE,SERIESNAME,CONFY,CONFMONTH,CONFYEAR";
		int tnRequesttype = 2;
		string tcFiltercond = string.Empty;
		string text = string.Empty;
		string tcUserid = "A";
		FinUptoDate = new dalLDClassLibrary(CurrUserObj).NextTradedDate(DateTime.Today, 2);
		dataTable = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, text, tcUserid);
		List<getSeriesmaster> list2 = bllCommon.FillgetSeriesmasterSC(dataTable);
		tnRequesttype = 1;
		tcFieldname = string.Empty;
		dataTable = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, text, tcUserid);
		List<GetBranchMaster> list3 = bllCommon.FillGetBranchMasterSC(dataTable);
		tnRequesttype = 35;
		tcFieldname = "CLIENTCODE,introducercode";
		string tcFilename = "CLIENT,FAMILY";
		tcFiltercond = "CLIENTSTATUS IN ('A','R')";
		tnDatasessionid = 0;
		dataTable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(tnRequesttype, tnDatasessionid, tcFiltercond, tcFilename, tcFieldname, text, tcUserid);
		List<getClientlisttable> list4 = bllCommon.FillgetClientListTableSC(dataTable);
		tnRequesttype = 1;
		tcFieldname = string.Empty;
		dataTable = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, text, tcUserid);
		List<getNarrationmaster> list5 = bllCommon.FillgetNarrationmasterSC(dataTable);
		DataSet exchangeDetails = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
		List<getExchangemaster> list6 = bllCommon.FillgetExchangemasterSC(exchangeDetails.Tables[0]);
		DataTable cSeriesCode = exchangeDetails.Tables[0].DefaultView.ToTable(distinct: true, "Exchangecode", "Defexchange");
		cSeriesCode.DefaultView.Sort = "Defexchange ASC";
		cSeriesCode = cSeriesCode.DefaultView.ToTable();
		List<getExchangemaster> list7 = bllCommon.FillgetExchangemasterSC(cSeriesCode);
		tcFieldname = "BankName,BankCode,BranchName,ACCOUNTNO,BankStatus,COMPANYFLAG,ACCKEY,BANKKEY,MICRCODE,ADDRESS1,ADDRESS2,ADDRESS3,ADDRESS4,FILEPATH,CPNPATH";
		text = string.Empty;
		dataTable = new dalLDClassLibrary(CurrUserObj).getBankmaster(tnRequesttype, tnDatasessionid, tcFiltercond, tcFieldname, text, 1);
		dataTable = dataTable.DefaultView.ToTable(distinct: true, "Branch_code", "ACCOUNTNO");
		List<getClientlisttable> list8 = FillClientBankDetails(dataTable);
		dataTable = new dalLDClassLibrary(CurrUserObj).getDefaultBank(list2[0].SERIESCODE);
		List<DefaultBankDetails> list9 = bllCommon.FillDefaultBankmasterSC(dataTable);
		dataTable = new dalLDClassLibrary(CurrUserObj).getrecpurposecode();
		List<Purposecode> tlPurposecode = bllCommon.FillPurposecode(dataTable);
		list = Compressor.AddCollection(Compressor.ExeByte(list2), Compressor.ExeByte(list3), Compressor.ExeByte(list4), Compressor.ExeByte(list5), Compressor.ExeByte(list7), Compressor.ExeByte(list8), Compressor.ExeByte(list6), Compressor.ExeByte(list9), Compressor.ExeByte(tlPurposecode));
		clsZipFile result = Compressor.Execute(list);
		DisposeDataTable(ref dataTable);
		DisposeGenericList(ref list2);
		DisposeGenericList(ref list3);
		DisposeGenericList(ref list4);
		DisposeGenericList(ref list5);
		DisposeGenericList(ref list6);
		DisposeGenericList(ref list8);
		DisposeGenericList(ref list7);
		DisposeGenericList(ref list9);
		DisposeGenericList(ref tlPurposecode);
		return result;
	}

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

	public static List<ModAutoPayVoucher> FillAutoPayVoucher(DataTable vDataTable)
	{
		List<ModAutoPayVoucher> result = null;
		try
		{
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
