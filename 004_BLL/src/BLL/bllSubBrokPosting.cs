/*
 * Supplies the sub-brokerage posting screens with data and runs the posting itself. One path reads
 * exchange book rows together with series, narration and client lookups, and returns them as one
 * compressed, serialized bundle. Another takes uploaded compressed lists, rewrites them as
 * schema-bearing XML files in the download folder and hands those paths to the data layer's save.
 * A "Spot" request runs a data-layer procedure instead and zips the files it names. Each method
 * builds fresh data-layer objects from the user object stored at construction, which is the only
 * state the class keeps.
 */
using Model;
using DAL;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;


namespace BLL
{
	public class bllSubBrokPosting : BllDisposable
	{
		/// <summary>
		/// Passed to every data-layer and business object this class creates, so every lookup and
		/// save runs under this user.
		/// </summary>
		private Model.modUser CurrUserObj;

		public bllSubBrokPosting(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}


		/// <summary>
		/// Logs the request, loads four lists and packs them in a fixed order: book rows, series,
		/// narrations, clients. The caller must unpack by that position. Any failure is rethrown as
		/// a plain Exception carrying only the message mapped through ODBCError.ErrorList.
		/// </summary>
		public Model.clsZipFile getExchBookDetails(DateTime tdStartDate, DateTime tdEndDate, out string[] RoleButton)
		{
			try
			{
                // Records the call in option history, with the method name and both dates joined
                // into one text by "|||".
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SubBrokDtlSection99", "getExchBookDetails|||" + tdStartDate + "|||" + tdEndDate, 433);

                RoleButton = null;
                // The role check result goes back to the caller through the out parameter.
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("SubBrokDtlSection99", "SubBrokDtlSection99", "SubBrokDtlSection99");

				// The same empty company code is passed to each of the three lookups below.
				string tcCompanyCode = "";

				List<ListContainer> container = new List<ListContainer>();

				// dtSeriesRecords is reused for all four tables; each table is mapped to its list
				// before the variable is overwritten.
				DataTable dtSeriesRecords = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(1, 0, "", "Combo", "", tcCompanyCode);
				List<getSeriesmaster> ListSeriesDtl = bllCommon.FillgetSeriesmasterSC(dtSeriesRecords);

				dtSeriesRecords = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(1, 0, "", "", "", tcCompanyCode);
				List<NarrationEntity> ListNarration = FillNarration(dtSeriesRecords);

				dtSeriesRecords = new dalSubBrokPosting(CurrUserObj).getExchBookDetails(tdStartDate, tdEndDate);
				List<tblExchBookDtl> ListBookData = FilltblBookData(dtSeriesRecords);

				dtSeriesRecords = new dalLDClassLibrary(CurrUserObj).getClientlisttable(6, 0, "", "", "%", "", tcCompanyCode, "");
				List<ClientLstEntity> ClieCodeList = FillClieCodeList(dtSeriesRecords);

				// The position of each byte array in this array is the index the client reads it
				// back from.
				container = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<tblExchBookDtl>>(ListBookData), Compressor.ExeByte<List<getSeriesmaster>>(ListSeriesDtl),
                                                                Compressor.ExeByte<List<NarrationEntity>>(ListNarration),
                                                                Compressor.ExeByte<List<ClientLstEntity>>(ClieCodeList)});

				return Compressor.Execute<List<ListContainer>>(container);
			}
			catch (Exception ex)
			{
				throw new Exception(ODBCError.ErrorList(ex.Message));
			}
		}

		/// <summary>
		/// Maps each row to a book record, reading DOPENINGDATE into both DTRANDATE and
		/// DOPENINGDATE and SERIESCODE into both SERIESCODE and DEFAULTSERIESCODE. Narration,
		/// account and extra sub-broker codes start as empty strings. A missing column makes the
		/// DataRow indexer throw.
		/// </summary>
		List<tblExchBookDtl> FilltblBookData(DataTable dataTable)
		{
			List<tblExchBookDtl> tcPartyDtl = null;
			try
			{
				tcPartyDtl = dataTable.Rows.Cast<DataRow>().Select(tcRow => new tblExchBookDtl
				{
					CFIRMNUMBER = bllBase.String(tcRow["CFIRMNUMBER"]),
					CEXCHCODE = bllBase.String(tcRow["CEXCHCODE"]),
					CGROUPNAME = bllBase.String(tcRow["CGROUPNAME"]),
					CGROUPCODE = bllBase.String(tcRow["CGROUPCODE"]),
					NSETTLEMENT = bllBase.Double(tcRow["NSETTLEMENT"]),
					SERIESCODE = bllBase.String(tcRow["SERIESCODE"]),
					NarrationCode = "",
					Narration1 = "",
					Narration2 = "",
					Narration3 = "",
					Narration4 = "",
					JVNUMBER = bllBase.String(tcRow["JVNUMBER"]),
					DJVDATE = bllBase.DateTime(tcRow["DJVDATE"]),
					DTRANDATE = bllBase.DateTime(tcRow["DOPENINGDATE"]),
					DOPENINGDATE = bllBase.DateTime(tcRow["DOPENINGDATE"]),
					DEFAULTSERIESCODE = bllBase.String(tcRow["SERIESCODE"]),
					AccountCode = "",
					CSUBBROKCODE2 = "",
					CSUBBROKCODE3 = "",
					CSUBBROKCODE4 = "",
				}
				).ToList();

			}
			finally
			{
			}
			return tcPartyDtl;
		}

		/// <summary>
		/// The narration code is read with StringWithoutTrim, so any padding in the code is kept,
		/// while the four texts go through bllBase.String.
		/// </summary>
		List<NarrationEntity> FillNarration(DataTable dataTable)
		{
			List<NarrationEntity> NarrationRecord = null;
			try
			{
				NarrationRecord = dataTable.Rows.Cast<DataRow>().Select(tcRow => new NarrationEntity
				{
					NarrationCode = bllBase.StringWithoutTrim(tcRow["cnarrationcode"]),
					Narration1 = bllBase.String(tcRow["cnarration1"]),
					Narration2 = bllBase.String(tcRow["cnarration2"]),
					Narration3 = bllBase.String(tcRow["cnarration3"]),
					Narration4 = bllBase.String(tcRow["cnarration4"]),
				}).ToList();
			}
			finally
			{

			}
			return NarrationRecord;
		}

		/// <summary>
		/// Unlike the other fillers, each column is first checked with Columns.Contains. A table
		/// lacking a column yields "" for that field instead of throwing.
		/// </summary>
		List<ClientLstEntity> FillClieCodeList(DataTable dataTable)
		{
			List<ClientLstEntity> ClieCodeList = null;
			try
			{
				ClieCodeList = dataTable.Rows.Cast<DataRow>().Select(tcRow => new ClientLstEntity
				{
					AccountCode = dataTable.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(tcRow["CCLIENTCODE"]) : "",
					AccountName = dataTable.Columns.Contains("CLIENTNAME") ? bllBase.String(tcRow["CLIENTNAME"]) : "",
					BranchCode = dataTable.Columns.Contains("CBRANCHCODE") ? bllBase.StringWithoutTrim(tcRow["CBRANCHCODE"]) : "",
					TerminalCode = dataTable.Columns.Contains("CTERMINALCODE") ? bllBase.StringWithoutTrim(tcRow["CTERMINALCODE"]) : "",
					AccountType = dataTable.Columns.Contains("CACCOUNTTYPE") ? bllBase.String(tcRow["CACCOUNTTYPE"]) : ""
				}).ToList();
			}
			finally
			{

			}
			return ClieCodeList;
		}

		/// <summary>
		/// Pass-through to the data layer; mResult and mDataTableImp come back exactly as the data
		/// layer sets them.
		/// </summary>
		public DataTable getSubBrokerage(tblExchBookDtl loExchBookDtl, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, int nGlobalsubposting,
           DateTime glStartDate, DateTime glEndDate, ref string mResult, out DataTable mDataTableImp)
		{
			try
			{
				DataTable dtSubPos = new DataTable();
				dtSubPos = new dalSubBrokPosting(CurrUserObj).getSubBrokerage(loExchBookDtl, tnEntirebranch, tcBranchcode, tnRegisteredsubroker, Position, nGlobalsubposting,
                    glStartDate, glEndDate, ref mResult, out mDataTableImp);
				return dtSubPos;
			}
			catch (Exception ex)
			{
				throw new Exception(ODBCError.ErrorList(ex.Message));
			}
		}


		/// <summary>
		/// Resolves the file name inside the download folder, decompresses it and deserializes it
		/// as a book list. The value returned is FillSubBrokDtl applied to a new, empty table, so
		/// the packed list has no rows.
		/// </summary>
		public Model.clsZipFile getSubBrokerage(string FileName, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, ref string mResult)
		{
			byte[] lcConByte = Compressor.ConvertFileToByteArr(fnDownloadFilePath(FileName));
			byte[] lcConbyteMaster = Compressor.getUncompressByteArray(lcConByte);
			List<tblExchBookDtl> PaymentDetList = Serialization.Server.Deserialize(lcConbyteMaster) as List<tblExchBookDtl>;

			DataTable dtSubPos = new DataTable();


			return Compressor.Execute<List<tblSubBrokDtl>>(FillSubBrokDtl(dtSubPos));
		}

		/// <summary>
		/// Rejects names that resolve outside the download folder. With base "C:\dl\", lcBase + "x"
		/// gives root "C:\dl" plus a separator, "C:\dl\". A name "..\a.txt" resolves to "C:\a.txt",
		/// which fails the prefix test and throws. The added separator keeps "C:\dl2\f" from
		/// matching. The unnormalized lcPath is returned.
		/// </summary>
		private static string fnDownloadFilePath(string tcFileName)
		{
			string lcBase = bllBase.getDownloadPath();
			string lcPath = lcBase + tcFileName;
			string lcRoot = Path.GetDirectoryName(Path.GetFullPath(lcBase + "x"));
			if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
				lcRoot += Path.DirectorySeparatorChar;
			if (!Path.GetFullPath(lcPath).StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException("Invalid file name.", "tcFileName");
			return lcPath;
		}

		private string fnRetAccount(string tcAccountCode)
		{
			// Blank or whitespace codes become bllBase.SpaceChar, so the bank-selection fields
			// below never carry an empty value.
			if (string.IsNullOrWhiteSpace(tcAccountCode)) return bllBase.SpaceChar;
			return tcAccountCode;
		}


		/// <summary>
		/// Chooses its path by tcSubBrokFile, and the returned shape differs by path. "Spot"
		/// returns a container of result text, status list and zip bytes. The three upload types
		/// return a bare status list. Any other value is read as an uploaded file name and returns
		/// a container of book status list and sub-brokerage list.
		/// </summary>
		public Model.clsZipFile UpdateSubBrokPosting(string tcSubBrokFile, string tcBrokPostingFile, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position,
            int tnUseselectedSeries, double tnTdspercentage, string tcTdsperaccount, DateTime tdStartdate, DateTime tdEnddate, int tnApplygst, string tcCgstAccountcode, string tcSgstAccountcode,
            string tcIgstAccountcode, string tcUgstAccountcode, int tnUseStoreddata)
		{
			List<ListContainer> container = new List<ListContainer>();
			string result = string.Empty;
			DataTable dtPosting = new DataTable();
			if (tcSubBrokFile == "Spot")
			{
				// The flag here is always false, where the file path below passes lbIsDematSimple.
				result = new dalSubBrokPosting(CurrUserObj).fnExecuteProcedure(tcSubBrokFile, tcBrokPostingFile, tnEntirebranch, tcBranchcode, tnRegisteredsubroker, tnUseselectedSeries,
                    tnTdspercentage, tcTdsperaccount, false, tdStartdate, tdEnddate, tnApplygst, tcCgstAccountcode,
                   tcSgstAccountcode, tcIgstAccountcode, tcUgstAccountcode, bllCommon.filedirectory(CurrUserObj), out dtPosting);
				List<string> paths = new List<string>();
				// The procedure result is read as the ','-separated string the data layer gives
				// ("OK,output file,row count,procedure file"); when field 1 holds a file name,
				// fields 1 and 3 are both zipped from the download folder. A result with fewer
				// than two fields throws here, and one with fewer than four throws on the next line.
				if (!string.IsNullOrWhiteSpace(result.Split(',')[1]))
				{
					paths.Add(bllBase.getDownloadPath() + result.Split(',')[1]);
					paths.Add(bllBase.getDownloadPath() + result.Split(',')[3]);
				}
				// zipdata stays null when the result names no file, and that null is still packed
				// as the third entry.
				byte[] zipdata = null;

				if (paths != null && paths.Count > 0)
				{
					// The zip gets a name from bllBase.getFileName and holds both files listed in
					// paths.
					clsZipFile zipfile = Compressor.createZip(bllBase.getFileName(), paths.ToArray());
					zipdata = zipfile.ZipStream;
				}
				List<SCRptstatus> RptResult = new BLLPaymentImport(CurrUserObj).FillPaymentStatus(dtPosting);
				container = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<string>(result), Compressor.ExeByte<List<SCRptstatus>>(RptResult),zipdata });

			}
			else
			{
				DataTable dttemp = new DataTable();
				string tcOldToken = tcBrokPostingFile;

				// For the upload types, the GST account parameters are reused as bank-selection
				// fields and tcBrokPostingFile as the voucher series. The method returns here,
				// before any file handling.
				if (tcSubBrokFile == "UPLOAD_TYPE_1" || tcSubBrokFile == "UPLOAD_TYPE_2" || tcSubBrokFile == "UPLOAD_TYPE_3")
				{
					int lnCount = 0;
					List<PayDetFundTransBankSel> BankSelList = new List<PayDetFundTransBankSel>();
					BankSelList.Add(new PayDetFundTransBankSel
					{
						CVOUCHERSERIES = tcBrokPostingFile,
						CTRANSFERMODE = fnRetAccount(tcCgstAccountcode),
						CACCEPTEDMODE = fnRetAccount(tcSgstAccountcode),
						CTRANSFERBANK = fnRetAccount(tcIgstAccountcode),
						CTRANSFERTOBANK = fnRetAccount(tcUgstAccountcode),
						NPRODUCTCODE = tnRegisteredsubroker.ToString()
					});
					dttemp = new DALPaymentImport(CurrUserObj).CopytoServer("", bllCommon.filedirectory(CurrUserObj), tcSubBrokFile, out lnCount, "", BankSelList, "", "", "");
					return Compressor.Execute<List<SCRptstatus>>(new BLLPaymentImport(CurrUserObj).FillPaymentStatus(dttemp));
				}

				bool lbIsDematSimple = false;
				// Doubling single quotes keeps the firm number inside the SQL string literal. A
				// null firm number concatenates as an empty string, giving cFirmnumber=''.
				string lcFirmNumber = CurrUserObj.FirmNumber == null ? null : CurrUserObj.FirmNumber.Replace("'", "''");
				DataTable ds = new evviLorClassLibrary(CurrUserObj).LD_DataTable("select 1 from tblViewTools where cFirmnumber='" + lcFirmNumber + "' and cToolsId='ST435' and NValue>0");
				// The flag is set only when a row exists and its first column converts to 1.
				if (ds != null && ds.Rows.Count > 0 && Convert.ToInt32(ds.Rows[0][0]) == 1)
					lbIsDematSimple = true;

				byte[] lcConByte = Compressor.ConvertFileToByteArr(fnDownloadFilePath(tcSubBrokFile));
				byte[] lcConbyteMaster = Compressor.getUncompressByteArray(lcConByte);
				List<tblExchBookDtl> BookDetList = Serialization.Server.Deserialize(lcConbyteMaster) as List<tblExchBookDtl>;

				dttemp = XmlFileWriter.ListToDataTable(BookDetList);
				DataTable dtBook = new DataTable();
				dtBook = dttemp;

				dtBook.TableName = "tblExchBookDtl";
				// A new GUID in the name gives each call its own file, and WriteSchema stores
				// column types so the reader can rebuild the table.
				tcSubBrokFile = string.Format("{0}subBrokFile" + Guid.NewGuid().ToString() + ".XML", bllBase.getDownloadPath());
				dtBook.WriteXml(tcSubBrokFile, XmlWriteMode.WriteSchema);

				// The second upload holds the sub-brokerage rows and is rewritten as XML the same
				// way.
				lcConByte = Compressor.ConvertFileToByteArr(fnDownloadFilePath(tcBrokPostingFile));
				lcConbyteMaster = Compressor.getUncompressByteArray(lcConByte);
				List<tblSubBrokDtl> SubBrokDetList = Serialization.Server.Deserialize(lcConbyteMaster) as List<tblSubBrokDtl>;

				dttemp = XmlFileWriter.ListToDataTable(SubBrokDetList);
				dttemp.TableName = "tblSubBrokDtl";
				tcBrokPostingFile = string.Format("{0}subPost" + Guid.NewGuid().ToString() + ".XML", bllBase.getDownloadPath());
				dttemp.WriteXml(tcBrokPostingFile, XmlWriteMode.WriteSchema);

				if (lbIsDematSimple)
				{
					// In this mode the XML just written is not passed on. The path is rebuilt from
					// the original token with "subBrokFile" and "subPost" removed and ".XML"
					// appended. For example, token "subPostAB12" becomes "AB12.XML" in the
					// download folder, checked by fnDownloadFilePath.
					tcBrokPostingFile = fnDownloadFilePath(tcOldToken.Replace("subBrokFile", "").Replace("subPost", "") + ".XML");
				}

				DataTable dt = new dalSubBrokPosting(CurrUserObj).SaveSubBrokPosting(tcSubBrokFile, tcBrokPostingFile, tnEntirebranch, tcBranchcode, tnRegisteredsubroker, tnUseselectedSeries,
                    tnTdspercentage, tcTdsperaccount, lbIsDematSimple, tdStartdate, tdEnddate, tnApplygst, tcCgstAccountcode,
                   tcSgstAccountcode, tcIgstAccountcode, tcUgstAccountcode, tnUseStoreddata);
				List<tblExchBookDtl> BookDetFillList = new List<tblExchBookDtl>();
				List<tblSubBrokDtl> SubBrokDtlFilllist = new List<tblSubBrokDtl>();
				// The saved result is read as sub-brokerage rows in that mode and as book status
				// rows otherwise. The unused list stays empty but is still packed, book list
				// first.
				if (lbIsDematSimple)
					SubBrokDtlFilllist = FillSubBrokDtl(dt);
				else
					BookDetFillList = FillExchBookStatus(dt);
				container = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<tblExchBookDtl>>(BookDetFillList), Compressor.ExeByte<List<tblSubBrokDtl>>(SubBrokDtlFilllist) });

			}
			return Compressor.Execute<List<ListContainer>>(container);
		}

		/// <summary>
		/// Fills only the key fields and CSTATUS, giving the per-book status from the save.
		/// </summary>
		List<tblExchBookDtl> FillExchBookStatus(DataTable dataTable)
		{
			List<tblExchBookDtl> BookStatusList = null;
			try
			{
				BookStatusList = dataTable.Rows.Cast<DataRow>().Select(tcRow => new tblExchBookDtl
				{
					CEXCHCODE = bllBase.String(tcRow["CEXCHCODE"]),
					CGROUPCODE = bllBase.String(tcRow["CGROUPCODE"]),
					NSETTLEMENT = bllBase.Double(tcRow["NSETTLEMENT"]),
					CSTATUS = bllBase.String(tcRow["CSTATUS"])
				}
				).ToList();
			}
			finally
			{
			}
			return BookStatusList;
		}

		/// <summary>
		/// Public because other callers map tables with it too; it reads columns by name through
		/// BLLConverter, and column CGROUPCODE lands in cGroupcode.
		/// </summary>
		public List<tblSubBrokDtl> FillSubBrokDtl(DataTable vDataTable)
		{
			List<tblSubBrokDtl> srtbrok = null;
			try
			{

				srtbrok = vDataTable.Rows.Cast<DataRow>().Select(tcRow => new tblSubBrokDtl
				{
					CEXCHCODE = BLLConverter.GetString(tcRow, "CEXCHCODE"),
					CBOOKTYPE = BLLConverter.GetString(tcRow, "CBOOKTYPE"),
					cGroupcode = BLLConverter.GetString(tcRow, "CGROUPCODE"),
					NSETTLEMENT = BLLConverter.GetDouble(tcRow, "NSETTLEMENT"),
					CSUBBROKERCODE = BLLConverter.GetString(tcRow, "CSUBBROKERCODE"),
					CCLIENTNAME = BLLConverter.GetString(tcRow, "CCLIENTNAME"),
					CBRANCHCODE = BLLConverter.GetString(tcRow, "CBRANCHCODE"),
					NBROKERAGE = BLLConverter.GetDouble(tcRow, "NBROKERAGE"),
					NNORMALBROKERAGE = BLLConverter.GetDouble(tcRow, "NNORMALBROKERAGE"),
					NDELIVERYBROKERAGE = BLLConverter.GetDouble(tcRow, "NDELIVERYBROKERAGE"),
					NFUTURESBROKERAGE = BLLConverter.GetDouble(tcRow, "NFUTURESBROKERAGE"),
					NOPTIONSBROKERAGE = BLLConverter.GetDouble(tcRow, "NOPTIONSBROKERAGE"),
					NSUBROKERAGE = BLLConverter.GetDouble(tcRow, "NSUBROKERAGE"),
					NENTRYTYPE = BLLConverter.GetInt32(tcRow, "NENTRYTYPE"),
					NLEVEL = BLLConverter.GetInt32(tcRow, "NLEVEL"),
					NPRESERVZALRIFENAGE = BLLConverter.GetDouble(tcRow, "NPRESERVZALRIFENAGE"),
					nProcessfees = BLLConverter.GetDouble(tcRow, "nProcessfees"),
					nShareProcessfees = BLLConverter.GetDouble(tcRow, "nShareProcessfees"),
					NOTHERPRESERVE = BLLConverter.GetDouble(tcRow, "NOTHERPRESERVE"),
					nPassonNrmlInterest = BLLConverter.GetDouble(tcRow, "nPassonNrmlInterest"),
					nInterestfees = BLLConverter.GetDouble(tcRow, "nInterestfees"),
					nMtfInterestfees = BLLConverter.GetDouble(tcRow, "nMtfInterestfees"),
					nPassonMtfInterest = BLLConverter.GetDouble(tcRow, "nPassonMtfInterest"),
				}
				).ToList();
			}
			finally
			{
			}
			return srtbrok;
		}

		/// <summary>
		/// Client Validate
		/// </summary>
		public Model.clsZipFile getClientValidate(string tcSubstring)
		{
			DataTable dt = null;
			string tcCompanycode = "";

			// Looks up client list 58, filtered by tcSubstring against the client code, with the
			// empty company code. The rows come back as a compressed serialized list.
			dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(58, 0, "CCLIENTCODE", "CLIENTCODE", tcSubstring, "", tcCompanycode, "");

			return Compressor.Execute<List<getClientlisttable>>(bllCommon.FillgetClientListTableSC(dt));
		}


	}
}
