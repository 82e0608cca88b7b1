/*
 * Loads, edits and saves a firm's opening-stock portfolio rows and extra holdings for the current
 * user, returning lists as compressed payloads built with Compressor. getOpeningStockdetails can
 * first read a pipe-delimited upload from the download folder, check its scrip codes against a
 * company lookup, and then merge the parsed rows with rows fetched through dalOpeningStock. The
 * save methods serialise the edited list to an XML file in the download folder and pass that
 * file's path, plus the deleted items, to the data layer. The data layer's result string is
 * checked for errors, which are raised as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Model;
using DAL;
using System.Data;
using DocumentFormat.OpenXml.Spreadsheet;

namespace BLL
{
	public class bllOpeningStock : BllDisposable
	{
		#region CONSTRUCTORS
		/// <summary>
		/// Every data-layer object this class creates is built with the user stored here, so the
		/// user's firm number reaches each query.
		/// </summary>
		public bllOpeningStock(modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

		#region PROPERTIES

		modUser CurrUserObj
		{
			get;
			set;
		}

		#endregion
		#endregion

		#region PUBLIC METHODS



		/// <summary>
		/// The role buttons come back only through the out parameter, and the return value is
		/// always an empty string.
		/// </summary>
		public string CheckRoleOpeningBooks(out string[] RoleButton)
		{
			RoleButton = null;
			StringBuilder qry = new StringBuilder();
			RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("PORTFOLIO", "PORTFOLIO", "PORTFOLIO");

			return string.Empty;

		}
		/// <summary>
		/// The XML path is built the same way savePortfolio builds it: download path + "Portfolio_"
		/// + generated id + ".xml". An empty deleted-items list is passed alongside it.
		/// </summary>
		private void SavePortFolioDemat(List<modOpeningStock> listscrip, modOpeningStockparam param)
		{
			string fileid = bllBase.getFileName();
			string filename = "Portfolio_" + fileid;
			XmlFileWriter.ListToXml(listscrip, filename);
			string path = bllBase.getDownloadPath("");
			dalOpeningStock dal = new dalOpeningStock(CurrUserObj);
			dal.SavePortfolio(new List<modOpeningStock>(), path + filename + ".xml", param);
		}
		/// <summary>
		/// The file is parsed only when param.filename is set; otherwise only the stored rows are
		/// returned. With "Clex Holdings" as tcOptionname, the result carries holdings rows instead
		/// of scrip rows.
		/// </summary>
		public clsZipFile getOpeningStockdetails(modOpeningStockparam param)
		{

			List<modOpeningStock> listscrip = new List<modOpeningStock>();
			List<modOpeningStock> listdemat = new List<modOpeningStock>();
			List<modClextraholdings> listcls = new List<modClextraholdings>();
			List<modOpeningStock> listscrack = new List<modOpeningStock>();

			List<ListContainer> li = new List<ListContainer>();
			if (!string.IsNullOrWhiteSpace(param.filename))
			{
				// GetDownloadFilePath throws for names that resolve outside the download folder.
				string path = GetDownloadFilePath(param.filename);
				StreamReader sr = new StreamReader(path);
				try
				{
				int index = 0;
				// The history entry records which tab was used, or the plain view when no option
				// was clicked.
				if (string.IsNullOrWhiteSpace(param.OptionClicked))
					new dalLDClassLibrary(CurrUserObj).OptionHistory("Data Provider", "View Bhavcopy", 80, "APP", "", "", 0, true, 1);
				else
					new dalLDClassLibrary(CurrUserObj).OptionHistory("Data Provider", "View Bhavcopy " + param.OptionClicked + " Tab", 80, "APP", "", "", 0, true, 1);
				// DEMAT lines have six fields: date|client|branch|scrip|quantity|valuation. Blank
				// lines are skipped.
				if (param.OptionClicked == "DEMAT")
				{
					string CommonClientcode = string.Empty;
					string line = string.Empty;
					while (!sr.EndOfStream)
					{
						try
						{
							line = sr.ReadLine();
							if (!string.IsNullOrWhiteSpace(line))
							{
								string[] lines = line.Split('|');

								// Client and branch are copied into param so the save call below
								// uses the values from the current line.
								CommonClientcode = param.ClientCode = lines[1];
								param.BranchCode = lines[2];
								modOpeningStock os = new modOpeningStock()
								{
									DOPDATE = Convert.ToDateTime(lines[0]),
									CSCRIPCODE = Convert.ToString(lines[3]),
									NQUANTITY = Convert.ToDouble(lines[4]),
									NVALUATION = Convert.ToDouble(lines[5]),
									NTRANSACTION = 0,
									CSCRIPNAME = ""




								};
								listdemat.Add(os);
								// CommonClientcode was just set to lines[1], so this holds for
								// every parsed line: each row is saved on its own and the list
								// restarts empty.
								if (CommonClientcode == lines[1])
								{
									SavePortFolioDemat(listdemat, param);
									listdemat = new List<modOpeningStock>();
								}
							}

						}
						catch (Exception ex)
						{
							// The reader is nulled here so the finally block does not close it a
							// second time.
							sr.Close();
							sr = null;
							throw ex;
						}
					}
					// Once all lines are processed, this path ends with this exception, so it
					// returns no details.
					throw new Exception("Cross check portfolio content");
				}

				// The lookup lists compulsory-demat companies. It also adds one scrip code from
				// the firm's opening stock, whose company columns are null because the join
				// condition 1=2 never matches.
				string line1 = "SELECT  ISNULL(ALTERNATECODE,'') CSCRIPCODE,ISINCODE,SYMBOL,COMPANYCODE FROM WATCHOUT..COMPANY MC(NOLOCK)  WHERE MC.COMPULSORYDEMAT='Y'";
				line1 = line1 + " UNION ALL select CSCRIPCODE,b.ISINCODE,b.SYMBOL,b.COMPANYCODE from (select top 1 CSCRIPCODE from CLGCOMMON..OPENINGSTOCK where CFIRMCODE=" + CurrUserObj.FirmNumber + ") a ";
				line1 = line1 + " left join WATCHOUT..COMPANY b on (1=2) ";
				DataTable dtScrip = null;
				dtScrip = new dalLDClassLibrary(CurrUserObj).LD_DataTable(line1, true);
				if (dtScrip.Rows.Count > 0)
				{
					// If the lookup returns no rows, listscrack stays empty and every data line
					// then fails the scrip check.
					listscrack = FillScripword(dtScrip);
				}


				// Index 0 is a header line that is read and skipped. Each later line is
				// date|scrip|quantity|valuation.
				while (!sr.EndOfStream)
				{


					modOpeningStock os = new modOpeningStock();
					os.CSCRIPCODE = string.Empty;
					if (index > 0)
					{
						string errormessage = string.Empty;
						string line = sr.ReadLine();
						string[] columns = line.Split('|');
						if (line == null)
							errormessage += Reports.StringTable.Get(170843);
						// Error texts are gathered and thrown together in one exception, so a
						// single bad line stops the whole read.
						if (line.IndexOf(Reports.StringTable.Get(11675)) < 0)
							errormessage += Reports.StringTable.Get(170892);
						// The scrip code must appear in the lookup; an unmatched code leaves
						// CSCRIPCODE empty and adds an error.
						os.CSCRIPCODE = listscrack.Where(s => s.CSCRIPCODE == columns[1]).FirstOrDefault() != null ? listscrack.Where(s => s.CSCRIPCODE == columns[1]).FirstOrDefault().CSCRIPCODE : "";
						if (string.IsNullOrWhiteSpace(os.CSCRIPCODE))
							errormessage += Reports.StringTable.Get(170935);
						if (!string.IsNullOrEmpty(errormessage))
							throw new Exception(errormessage);
						modOpeningStock scrip = new modOpeningStock()
						{
							DOPDATE = Convert.ToDateTime(columns[0]),
							CSCRIPCODE = Convert.ToString(columns[1]),
							NQUANTITY = Convert.ToDouble(columns[2]),
							NVALUATION = Convert.ToDouble(columns[3]),
							NTRANSACTION = 0,
							CSCRIPNAME = listscrack.Where(s => s.CSCRIPCODE == os.CSCRIPCODE).FirstOrDefault().CSCRIPNAME
						};
						// The parsed rows are appended after the stored rows in the returned list.
						listdemat.Add(scrip);
					}
					else
						sr.ReadLine();
					index++;

				}
				}
				finally
				{
					// This is null only when the DEMAT catch has already closed the reader.
					if (sr != null)
						sr.Close();
				}
			}
			// Stored rows are fetched whether or not a file was read.
			DataTable dt = new dalOpeningStock(CurrUserObj).getOpeningStockdetails(param);
			if (param.tcOptionname == "Clex Holdings")
			{
				listcls = FillClexHoldingdetails(dt);
				li = Compressor.AddCollection(Compressor.ExeByte(listcls, ""));
			}
			else
			{
				listscrip = FillScripdetails(dt);
				listscrip.AddRange(listdemat);
				li = Compressor.AddCollection(Compressor.ExeByte(listscrip, ""));
			}
			return Compressor.Execute(li);
		}
		/// <summary>
		/// A name such as "..\x.txt" resolves above the base folder and is rejected. The separator
		/// is appended so a base such as "dl" does not accept a sibling such as "dlx". The
		/// comparison ignores case, and the unresolved basePath + fileName is what gets returned.
		/// </summary>
		private static string GetDownloadFilePath(string fileName)
		{
			string basePath = bllBase.getDownloadPath("");
			string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
			if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseFull += Path.DirectorySeparatorChar;
			string path = basePath + fileName;
			string full = Path.GetFullPath(path);
			if (!full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
				throw new Exception("Invalid file name");
			return path;
		}
		private List<modClextraholdings> FillClexHoldingdetails(DataTable dt)
		{
			List<modClextraholdings> res = new List<modClextraholdings>();
			res = dt.Rows.Cast<DataRow>().Select(dr => new modClextraholdings
			{
				CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
				CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
				CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
				CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
				CDPID = BLLConverter.GetString(dr, "CDPID"),
				CDPCODE = BLLConverter.GetString(dr, "CDPCODE"),
				CACCOUNTTYPE = BLLConverter.GetString(dr, "CACCOUNTTYPE"),
				NPLEDGEQUANTITY = BLLConverter.GetDouble(dr, "NPLEDGEQUANTITY"),
				NQUANTITY = BLLConverter.GetDouble(dr, "NQUANTITY"),
				DFROMDATE = BLLConverter.GetDateTime(dr, "DFROMDATE"),
				DTODATE = BLLConverter.GetDateTime(dr, "DTODATE"),
			}).ToList();
			return res;
		}
		/// <summary>
		/// A null table gives an empty list rather than null.
		/// </summary>
		public List<modOpeningStock> FillScripdetails(DataTable dt)
		{
			List<modOpeningStock> res = new List<modOpeningStock>();

			if (dt != null)
				res = dt.Rows.Cast<DataRow>().Select(dr => new modOpeningStock
				{
					CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
					NTRANSACTION = BLLConverter.GetNullableDouble(dr, "NTRANSACTION"),
					CSTOCKCATEGORY = BLLConverter.GetString(dr, "STOCKCATEGORY"),
					DOPDATE = BLLConverter.GetNullableDateTime(dr, "DOPDATE"),
					CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
					CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
					CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
					NQUANTITY = BLLConverter.GetNullableDouble(dr, "NQUANTITY"),
					NVALUATION = BLLConverter.GetDouble(dr, "NVALUATION"),
				}).ToList();
			return res;
		}
		private List<modOpeningStock> FillScripword(DataTable dt)
		{
			List<modOpeningStock> res = new List<modOpeningStock>();

			res = dt.Rows.Cast<DataRow>().Select(dr => new modOpeningStock
			{


				CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
				CSCRIPNAME = BLLConverter.GetString(dr, "COMPANYNAME"),
			}).ToList();
			return res;
		}
		/// <summary>
		/// With rows to save, they go through an XML file, and a missing file gives a string-table
		/// message instead of a save. With only deletions, an empty path is passed. With both lists
		/// empty, res stays empty. Any error text that ErrorHelper finds in the result is thrown.
		/// </summary>
		public string savePortfolio(List<modOpeningStock> listdeleteditems, List<modOpeningStock> listscrip, modOpeningStockparam param)
		{
			string res = string.Empty, filename = string.Empty, path = string.Empty;
			string error;
			if (listscrip.Count() > 0)
			{
				string fileid = bllBase.getFileName();
				filename = "Portfolio_" + fileid;
				XmlFileWriter.ListToXml(listscrip, filename);
				path = bllBase.getDownloadPath("");
				if (File.Exists(path + filename + ".xml"))
					res = new dalOpeningStock(CurrUserObj).SavePortfolio(listdeleteditems, path + filename + ".xml", param);
				else
					res = Reports.StringTable.Get(125825);
			}
			else
			{
				if (listdeleteditems.Count() > 0)
				{
					res = new dalOpeningStock(CurrUserObj).SavePortfolio(listdeleteditems, string.Empty, param);
				}
			}
			error = string.Empty;
			if (DAL.ErrorHelper.HasError(res, out error))
				throw new Exception(error);
			return res;

		}

		/// <summary>
		/// The query is built from string-table fragments, the firm number and the search text.
		/// Single quotes in the text are doubled, so "O'Neil" becomes "O''Neil", and a null text is
		/// treated as empty.
		/// </summary>
		public clsZipFile SearchCashCompanyMaster(string lcSubString)
		{
			DataTable dt = null;
			string line = string.Empty;
			line += Reports.StringTable.Get(171007);
			line += Reports.StringTable.Get(171215);
			line = line + Reports.StringTable.Get(171429) + CurrUserObj.FirmNumber + Reports.StringTable.Get(34207);
			line += (lcSubString ?? string.Empty).Replace("'", "''");
			line += Reports.StringTable.Get(171492);
			dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable( line, true);


			List<GetCashCompanySearch> Res = null;

			Res = FillCashCompanySearch(dt);
			List<ListContainer> li = new List<ListContainer>();

			li = Compressor.AddCollection(Compressor.ExeByte(Res));
			return Compressor.Execute(li);
		}
		/// <summary>
		/// This mirrors savePortfolio with an XML file prefixed "ClextraHolding_". A result of
		/// exactly "Inserted Successfully" skips the error check.
		/// </summary>
		public string saveClextraholding(List<modClextraholdings> listdeleteditems, List<modClextraholdings> listclextraholding, modOpeningStockparam param)
		{
			string res = string.Empty, filename = string.Empty, path = string.Empty;
			string error;
			if (listclextraholding.Count() > 0)
			{
				string fileid = bllBase.getFileName();
				filename = "ClextraHolding_" + fileid;
				XmlFileWriter.ListToXml(listclextraholding, filename);
				path = bllBase.getDownloadPath("");
				if (File.Exists(path + filename + ".xml"))
					res = new dalOpeningStock(CurrUserObj).saveClextraholding(listdeleteditems, path + filename + ".xml", param);
				else
					res = Reports.StringTable.Get(125825);
			}
			else
			{
				if (listdeleteditems.Count() > 0)
				{
					res = new dalOpeningStock(CurrUserObj).saveClextraholding(listdeleteditems, string.Empty, param);
				}
			}
			error = string.Empty;
			if (res != "Inserted Successfully" && DAL.ErrorHelper.HasError(res, out error))
				throw new Exception(error);
			return res;
		}
		/// <summary>
		/// Each row maps to one search entry; EXPIRYDATE is converted through bllBase.DateTime.
		/// </summary>
		private List<GetCashCompanySearch> FillCashCompanySearch(DataTable dt)
		{
			List<GetCashCompanySearch> res = null;
			try
			{
				res = dt.Rows.Cast<DataRow>().Select(dr => new GetCashCompanySearch
				{
					COMPANYCODE = bllBase.StringWithoutTrim(dr["COMPANYCODE"]),
					COMPANYNAME = bllBase.StringWithoutTrim(dr["COMPANYNAME"]),
					INTERNALCODE = bllBase.StringWithoutTrim(dr["INTERNALCODE"]),
					COMPULSORYDEMAT = bllBase.StringWithoutTrim(dr["COMPULSORYDEMAT"]),
					EXPIRYDATE = bllBase.DateTime(dr["EXPIRYDATE"]),
					SYMBOL = bllBase.StringWithoutTrim(dr["SYMBOL"])
				}).ToList();
			}
			finally
			{ }
			return res;
		}
		#endregion PUBLIC METHODS
	}
}
