/*
 * Builds downloadable zip packages for several client exports: bank mapping details, the firm
 * list, two-factor upload data with a CSV copy, and changed web contacts. Each public method
 * creates a data-access object for the user held in CurrUserObj and gets a DataTable or DataSet
 * from it. It maps the rows into model lists through the static list helpers and passes those
 * lists to Compressor, which produces clsZipFile results. Bankmapping also adds report-file paths
 * and packages to instance lists that persist across calls. File names given to it are resolved
 * inside the download folder first.
 */
using DAL;
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

namespace BLL
{
	public class bllImportPhysicalClient : BllDisposable
	{
		/// <summary>
		/// Passed to every data-access object and to bllCommon.filedirectory.
		/// </summary>
		private modUser CurrUserObj;

		/// <summary>
		/// Paths collected by Bankmapping. Each report package zips the whole list, so a first call
		/// adding 2 paths and a second adding 3 gives the second package 5 paths.
		/// </summary>
		private List<string> ReportFile = new List<string>();

		/// <summary>
		/// Returned by reference from Bankmapping, so a list a caller already holds sees packages
		/// appended by later calls.
		/// </summary>
		private List<clsZipFile> zipFiles = new List<clsZipFile>();

		public bllImportPhysicalClient(modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

		/// <summary>
		/// Gets the bank-map table and a report-file table, which arrives through the out argument,
		/// from the data layer. It appends an optional report package and then the mapped detail
		/// package to zipFiles.
		/// </summary>
		public List<clsZipFile> Bankmapping(string tcFilename, string tcFirmnumber, string tcOdinResponsefile, int tnIncludedormant, string tcFormOption, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnProductwisefile, int tnTimeselection, string tcClientcode, int tnEntireClient, int tnIgnoreSuffix)
		{
			DataTable bankMapTable = new DataTable();
			DataTable reportFileTable = new DataTable();
			// A blank or whitespace name goes to the data layer as given. Otherwise
			// CombineWithinFolder throws ArgumentException when the name resolves outside the
			// download folder.
			if (!string.IsNullOrWhiteSpace(tcFilename)) tcFilename = CombineWithinFolder(bllBase.getDownloadPath("", false), tcFilename);
			if (tcFormOption == StringTable.Get(387946))
			{
				bankMapTable = new dalImportPhysicalClient(CurrUserObj).Bankmapping(bllBase.getDownloadPath("", false), tcFilename, out reportFileTable, tcFirmnumber, tcFilename, tnIncludedormant, tcFormOption, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider, tnProductwisefile, tnTimeselection, tcClientcode, tnEntireClient, tnIgnoreSuffix);
			}
			else
			{
				bankMapTable = new dalImportPhysicalClient(CurrUserObj).Bankmapping(bllBase.getDownloadPath("", false), tcFilename, out reportFileTable, tcFirmnumber, tcFilename, tnIncludedormant, tcFormOption, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider, tnProductwisefile, tnTimeselection, tcClientcode, tnEntireClient, tnIgnoreSuffix);
			}
			// An empty table maps to an empty list, which is still packaged below.
			List<ModBankMapDetail> dataList = FillBankMaplist(bankMapTable);
			// The second table is filled through the out argument. Only when it has rows are its
			// file paths zipped as a separate package.
			if (reportFileTable != null && reportFileTable.Rows.Count > 0)
			{
				// Each path comes from one column through a direct cast, so a DBNull value throws
				// InvalidCastException.
				List<string> collection = reportFileTable.AsEnumerable().Select((DataRow dr) => (string)dr[StringTable.Get(65798)]).ToList();
				// ReportFile and zipFiles are instance fields, so repeated calls on the same
				// object build on earlier paths and packages. Each call's list also includes the
				// packages from earlier calls.
				ReportFile.AddRange(collection);
				if (ReportFile.Count > 0)
				{
					// The package name comes from bllBase.getFileName.
					zipFiles.Add(Compressor.createZip(bllBase.getFileName(), ReportFile.ToArray()));
				}
				else
				{
					zipFiles.Add(Compressor.createZip(StringTable.Get(10623), Array.Empty<string>()));
				}
			}
			List<ListContainer> list = new List<ListContainer>();
			list = Compressor.AddCollection(Compressor.ExeByte(dataList, ""));
			// Appended last, so the final element of the returned list is always this call's
			// bank-map package.
			zipFiles.Add(Compressor.Execute(list, true, false, ""));
			return zipFiles;
		}

		/// <summary>
		/// Joins the folder and the name by plain concatenation, with no separator added, so the
		/// folder must end with one. For example, "D:\dl\" plus "a.csv" gives "D:\dl\a.csv". The
		/// normalized result must start with the normalized folder, so "..\a.csv" resolves above
		/// the folder and throws.
		/// </summary>
		private static string CombineWithinFolder(string basePath, string fileName)
		{
			string folder = basePath ?? string.Empty;
			string combined = string.Concat(folder, fileName);
			// An empty or null folder is treated as the current directory.
			string baseFull = Path.GetFullPath(folder.Length == 0 ? "." : folder);
			bool endsWithSeparator = folder.Length == 0 || folder.EndsWith(Path.DirectorySeparatorChar.ToString()) || folder.EndsWith(Path.AltDirectorySeparatorChar.ToString());
			// Keeps a trailing separator on the base when the folder had one, so the prefix test
			// has to match a whole directory name.
			if (endsWithSeparator && !baseFull.EndsWith(Path.DirectorySeparatorChar.ToString())) baseFull += Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(combined);
			// Compares case-insensitively, so a difference only in letter case still passes.
			if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("The file name must refer to a file inside the download folder.", nameof(fileName));
			}
			// Returns the concatenated path, not the normalized one.
			return combined;
		}

		/// <summary>
		/// Reads each property only when its column exists, falling back to an empty string or 0. A
		/// table holding just a few of these columns still maps without error.
		/// </summary>
		public static List<ModBankMapDetail> FillBankMaplist(DataTable vDatatable)
		{
			List<ModBankMapDetail> result = null;
			try
			{
				result = vDatatable.Rows.Cast<DataRow>().Select((DataRow dr) => new ModBankMapDetail
				{
					OOWNCODE = (vDatatable.Columns.Contains(StringTable.Get(132611)) ? BLLConverter.GetString(dr, StringTable.Get(132611)) : string.Empty),
					CTCLBRANCHCODE = (vDatatable.Columns.Contains(StringTable.Get(1152691)) ? BLLConverter.GetString(dr, StringTable.Get(1152691)) : string.Empty),
					CCTCLIPADDRESS = (vDatatable.Columns.Contains(StringTable.Get(1037165)) ? BLLConverter.GetString(dr, StringTable.Get(1037165)) : string.Empty),
					CCLIENTNAME = (vDatatable.Columns.Contains(StringTable.Get(31255)) ? BLLConverter.GetString(dr, StringTable.Get(31255)) : string.Empty),
					CODINBANKCODE = (vDatatable.Columns.Contains(StringTable.Get(1152881)) ? BLLConverter.GetString(dr, StringTable.Get(1152881)) : string.Empty),
					BANKNAME = (vDatatable.Columns.Contains(StringTable.Get(911215)) ? BLLConverter.GetString(dr, StringTable.Get(911215)) : string.Empty),
					CITY = (vDatatable.Columns.Contains(StringTable.Get(303488)) ? BLLConverter.GetString(dr, StringTable.Get(303488)) : string.Empty),
					BANKACCOUNTNUMBER = (vDatatable.Columns.Contains(StringTable.Get(1078193)) ? BLLConverter.GetString(dr, StringTable.Get(1078193)) : string.Empty),
					CUSTOMERID = (vDatatable.Columns.Contains(StringTable.Get(1152908)) ? BLLConverter.GetString(dr, StringTable.Get(1152908)) : string.Empty),
					BANKACCOUNTTYPE = (vDatatable.Columns.Contains(StringTable.Get(1078162)) ? BLLConverter.GetInt32(dr, StringTable.Get(1078162)) : 0),
					NDEFAULT = (vDatatable.Columns.Contains(StringTable.Get(1152929)) ? BLLConverter.GetInt32(dr, StringTable.Get(1152929)) : 0),
					CPGPRODUCT = (vDatatable.Columns.Contains(StringTable.Get(1152946)) ? BLLConverter.GetString(dr, StringTable.Get(1152946)) : string.Empty),
					NPRESERVE = (vDatatable.Columns.Contains(StringTable.Get(1152967)) ? BLLConverter.GetInt32(dr, StringTable.Get(1152967)) : 0),
					BRCODE = (vDatatable.Columns.Contains(StringTable.Get(198031)) ? BLLConverter.GetString(dr, StringTable.Get(198031)) : string.Empty),
					IFSCCODE = (vDatatable.Columns.Contains(StringTable.Get(467215)) ? BLLConverter.GetString(dr, StringTable.Get(467215)) : string.Empty),
					BANKCODE = (vDatatable.Columns.Contains(StringTable.Get(492944)) ? BLLConverter.GetString(dr, StringTable.Get(492944)) : string.Empty)
				}).ToList();
			}
			catch (Exception ex)
			{
				// Any failure is rethrown as a plain Exception that carries only the original
				// message.
				throw new Exception(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Copies the file to the server through the data layer. ErrorHelper.HasError checks the
		/// returned text and extracts a message; an error becomes an exception, and otherwise that
		/// message is returned.
		/// </summary>
		public string GetImportPhysicalClient(string tcFilename, string tcfirmnumber)
		{
			string copyResult = string.Empty;
			copyResult = new dalImportPhysicalClient(CurrUserObj).CopytoServer(tcFilename, tcfirmnumber, bllCommon.filedirectory(CurrUserObj));
			string message = string.Empty;
			if (ErrorHelper.HasError(copyResult, out message))
			{
				throw new Exception(message);
			}
			return message;
		}

		public clsZipFile getFirmforODIN()
		{
			List<GetFirmMaster> list = new List<GetFirmMaster>();
			DataTable firmMaster = new dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
			// A null or empty table leaves the list empty, and the empty list is still zipped.
			if (firmMaster != null && firmMaster.Rows.Count > 0) list = bllCommon.FillGetFirmMasterSC(firmMaster);
			return Compressor.Execute(list, true, false, "");
		}

		/// <summary>
		/// Packages the same table twice: once as the mapped upload list and once as CSV bytes. The
		/// CSV name has a new Guid between two fixed parts, so each call writes a distinct file.
		/// </summary>
		public clsZipFile getOdin2faexport(string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber, int tnLoginLevel)
		{
			DataTable op = new dalImportPhysicalClient(CurrUserObj).getOdin2faexport(tcFirmnumber, tnEntiredate, tdStartdate, tdEnddate, tnVendornumber, tnLoginLevel);
			string text = StringTable.Get(387973) + Guid.NewGuid().ToString() + StringTable.Get(35049);
			List<ListContainer> list = new List<ListContainer>();
			list = Compressor.AddCollection(Compressor.ExeByte(ODIN2FAuploadSc(op), ""), CreateCsvBytes(op, text));
			return Compressor.Execute(list, true, false, "");
		}

		/// <summary>
		/// Writes the table through bllCommon.CreateCSVFile to the download folder and reads the
		/// file back whole. The result stays null when no file is found at that path.
		/// </summary>
		private byte[] CreateCsvBytes(DataTable table, string fileName)
		{
			string downloadPath = bllBase.getDownloadPath("", false);
			string path = string.Empty;
			string csvOption1 = StringTable.Get(388000);
			string csvOption2 = StringTable.Get(388170);
			string csvOption3 = StringTable.Get(247390);
			path = bllCommon.CreateCSVFile(table, "", downloadPath + fileName, csvOption1, csvOption2, csvOption3, StringTable.Get(153234), StringTable.Get(102802), true, "", "", "", true, false, "", false);
			byte[] result = null;
			if (File.Exists(downloadPath + fileName))
			{
				FileStream fileStream = new FileStream(downloadPath + fileName, FileMode.Open, FileAccess.Read);
				BinaryReader binaryReader = new BinaryReader(fileStream);
				// Convert.ToInt32 throws OverflowException for a file longer than int.MaxValue
				// bytes.
				result = binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
				fileStream.Close();
				binaryReader.Close();
			}
			return result;
		}

		public clsZipFile getOdinwebcontactlist(string tcFirmnumber, string tcContactfile, string tcBlankemailaddress, string tcBlankmobilenumber, DateTime tdDateofbirth, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate)
		{
			DataSet dataSet = new DataSet();
			// A matching XML file in the download folder is read in place of querying the data
			// layer.
			if (File.Exists(bllBase.getDownloadPath("", false) + StringTable.Get(388346)))
			{
				// DTDs are ignored and no resolver is set, so the XML cannot pull in external
				// entities.
				using (XmlReader reader = XmlReader.Create(bllBase.getDownloadPath("", false) + StringTable.Get(388346), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
				{
					_ = dataSet.ReadXml(reader);
				}
			}
			else
				dataSet = new dalImportPhysicalClient(CurrUserObj).GetODINContact(tcFirmnumber, tcContactfile, tcBlankemailaddress, tcBlankmobilenumber, tdDateofbirth, tnEntiredate, tdStartdate, tdEnddate, bllCommon.filedirectory(CurrUserObj));
			// Table 0 holds the candidate contacts and table 1 the existing ones. Both must be
			// present, or indexing throws.
			List<ODINWebContact> contacts = Contactlist(dataSet.Tables[0]);
			List<ODINWebContact> existingContacts = Contactlist(dataSet.Tables[1]);
			MyODINWebContact comparer = new MyODINWebContact();
			// Keeps the candidates that match no existing contact on the comparer's five fields.
			// Except also drops duplicates within the candidates.
			List<ODINWebContact> changedContacts = Enumerable.Except(contacts, existingContacts, comparer).ToList();
			// Only items with an exactly empty mobile or email are selected, and then any
			// whitespace value in either field is replaced. Mobile "" with Email " " gets both
			// placeholders, while Mobile " " with Email "x" is not selected. The placeholders are
			// set after Except, so they never affect the comparison.
			foreach (ODINWebContact item in changedContacts.Where((ODINWebContact contact) => contact.Mobile == "" || contact.Email == ""))
			{
				if (string.IsNullOrWhiteSpace(item.Mobile)) item.Mobile = StringTable.Get(388385);
				if (string.IsNullOrWhiteSpace(item.Email)) item.Email = StringTable.Get(388406);
			}
			List<ListContainer> containers = new List<ListContainer>();
			containers = Compressor.AddCollection(Compressor.ExeByte(changedContacts, ""));
			return Compressor.Execute(containers, true, false, "");
		}

		/// <summary>
		/// CTERMINALCODE is the only optional column. Any other missing column throws when indexed.
		/// Email is lowercased, so addresses that differ only in case compare equal.
		/// </summary>
		public static List<ODINWebContact> Contactlist(DataTable vDatatable)
		{
			List<ODINWebContact> result = null;
			result = vDatatable.Rows.Cast<DataRow>().Select((DataRow dr) => new ODINWebContact
			{
				Clientcode = bllBase.String(dr[StringTable.Get(103447)], true),
				CTERMINALCODE = (vDatatable.Columns.Contains(StringTable.Get(205875)) ? bllBase.String(dr[StringTable.Get(205875)], true) : ""),
				Groupcode = bllBase.String(dr[StringTable.Get(1152810)], true),
				Email = bllBase.String(dr[StringTable.Get(1152841)], true).ToLower(),
				Mobile = bllBase.String(dr[StringTable.Get(1152860)], true),
				DDATEOFBIRTH = bllBase.DateTime(dr[StringTable.Get(607970)])
			}).ToList();
			return result;
		}

		/// <summary>
		/// Every column is required, and Status is set to 1 for each row.
		/// </summary>
		public static List<ODIN2FAupload> ODIN2FAuploadSc(DataTable vDatatable)
		{
			List<ODIN2FAupload> result = null;
			result = vDatatable.Rows.Cast<DataRow>().Select((DataRow dr) => new ODIN2FAupload
			{
				CLIENTCODE = bllBase.String(dr[StringTable.Get(562226)], true),
				CTCLBRANCHCODE = bllBase.String(dr[StringTable.Get(1152691)], true),
				TOKEN = bllBase.String(dr[StringTable.Get(770334)], true),
				VENDOR = bllBase.String(dr[StringTable.Get(1152720)], true),
				APPLICATION = bllBase.String(dr[StringTable.Get(1152733)], true),
				LOGINLEVEL = bllBase.String(dr[StringTable.Get(1152756)], true),
				TRANSACTIONLEVEL = bllBase.String(dr[StringTable.Get(1152777)], true),
				Status = 1
			}).ToList();
			return result;
		}

		/// <summary>
		/// Two contacts are equal when the code, group, email, mobile and birth date all match.
		/// CTERMINALCODE is not compared.
		/// </summary>
		public class MyODINWebContact : IEqualityComparer<ODINWebContact>
		{
			public bool Equals(ODINWebContact x, ODINWebContact y)
			{
				bool result;
				if (x.Clientcode == y.Clientcode && x.Groupcode == y.Groupcode && x.Email == y.Email && x.Mobile == y.Mobile) result = x.DDATEOFBIRTH == y.DDATEOFBIRTH; else result = false;
				return result;
			}

			public int GetHashCode(ODINWebContact obj)
			{
				if (obj == null) return 0;
				// The hash uses only Clientcode. Equal contacts share that code, so they always
				// hash alike, and Equals settles contacts that share a bucket.
				int hash = obj.Clientcode.GetHashCode();
				hash = hash * 397 ^ obj.Clientcode.GetHashCode();
				return hash;
			}
		}
	}
}
