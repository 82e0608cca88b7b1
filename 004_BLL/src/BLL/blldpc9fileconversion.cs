/*
 * Loads settlement, setup, exchange, book-type and DPC9 data through data-layer classes, maps the
 * DataTable rows into model lists, and packs each list with Compressor.Execute into a clsZipFile
 * for the caller. Every data call uses the user given to the constructor. getDpc9file works in the
 * opposite direction. It writes the supplied records to an XML file under the download path, asks
 * the data layer to build the DPC9 file from it, and collects zip details for the output when the
 * result starts with OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using System.Linq;
using System.IO;
namespace BLL
{
	public class blldpc9fileconversion : BllDisposable
	{
		private modUser _currUserObj;

		private modUser CurrUserObj
		{
			get => _currUserObj;
			set => _currUserObj = value;
		}

		public blldpc9fileconversion(modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

		public clsZipFile getExchDPC9(DateTime tdTransactiondate)
		{
			DataTable vDataTable = new DataTable();
			vDataTable = new DAL.dalLDClassLibrary(CurrUserObj).getSettlementmaster(0, 11, "", "", 0, tdTransactiondate, true);
			List<getSettlementMaster> l = new List<getSettlementMaster>();
			// A null or empty table leaves l empty, so an empty list is still compressed and
			// returned rather than failing.
			if (vDataTable != null && vDataTable.Rows.Count > 0)
				l = bllCommon.FillSettlementMasterSC(vDataTable);
			return Compressor.Execute(l, true, false);
		}

		public clsZipFile GetSetup()
		{
			DataTable dt = new DAL.dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 2);
			List<GetSetupParameters> l = GetSetup(dt);
			return Compressor.Execute(l, true, false);
		}

		/// <summary>
		/// Only the two date columns are read from each row. The finally block is empty, so a null
		/// table or missing column throws to the caller.
		/// </summary>
		public static List<GetSetupParameters> GetSetup(DataTable vDataTable)
		{
			List<GetSetupParameters> vGetSetupParameters = null;
			try
			{
				vGetSetupParameters = vDataTable.Rows.Cast<DataRow>().Select(e2 => new GetSetupParameters
				{
					DLDStartDate = bllBase.DateTime(e2["mpamtfrmdt"]),
					DLDEndDate = bllBase.DateTime(e2["mpamttodt"])
				}).ToList();
			}
			finally
			{
			}
			return vGetSetupParameters;
		}

		public clsZipFile GetExchbooktype()
		{
			// Table 0 is read as exchanges and table 1 as book types, so a result with fewer
			// tables throws at the index.
			DataSet dataSet = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
			List<getExchangemaster> lExchangemaster = bllCommon.FillgetExchangemasterSC(dataSet.Tables[0]);
			List<ListContainer> l = new List<ListContainer>();
			List<Booktype> Booktype = new List<Booktype>();
			List<Booktype> vBooktype = bllCommon.FillBooktypeSC(dataSet.Tables[1]);

			// Book types are sorted by BookType before packing, so the caller receives them in
			// that order.
			IEnumerable<Booktype> _Booktype = vBooktype.OrderBy(e2 => e2.BookType);
			Booktype.AddRange(_Booktype);

			// The two lists are serialized separately and joined into one container list, so the
			// caller must unpack them in this order: exchanges first, then book types.
			l = Compressor.AddCollection(new[]
			{
				Compressor.ExeByte(lExchangemaster),
				Compressor.ExeByte(Booktype)
			});
			return Compressor.Execute(l, true, false);
		}

		public clsZipFile Getdpc9fileconversion(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp9file, DateTime tdStartdate, DateTime tdEnddate, string tcBooktype, string tcCdslbook)
		{
			DataTable dt = null;
			dt = new DAL.dalDpc9fileconversion(CurrUserObj).GetDPc9recs(tcExchangecode, tcBooktypecode, tnSettlement, tcDp9file, tdStartdate, tdEnddate, tcBooktype, tcCdslbook);
			List<Dpc9fileconvert> l = Getdpc9recs(dt);
			return Compressor.Execute(l, true, false);
		}

		/// <summary>
		/// Every mapped record gets _RowState "Normal". Quantity is kept as a string, while
		/// origqty, settlement and transno are read as integers.
		/// </summary>
		public static List<Dpc9fileconvert> Getdpc9recs(DataTable vDatatable)
		{
			List<Dpc9fileconvert> vDpc9fileconvert = null;
			try
			{
				vDpc9fileconvert = vDatatable.Rows.Cast<DataRow>().Select(e2 => new Dpc9fileconvert
				{
					cBooktype = bllBase.String(e2["Booktype"], true),
					cCdslbook = bllBase.String(e2["Cdslbook"], true),
					cClientid = bllBase.String(e2["clientid"], true),
					cClientname = bllBase.String(e2["clientname"], true),
					cDate = bllBase.DateTime(e2["Date"]),
					cExchange = bllBase.String(e2["Exchange"], true),
					cIsincode = bllBase.String(e2["isincode"], true),
					cScripname = bllBase.String(e2["scripname"], true),
					nOrigqty = bllBase.Int32(e2["origqty"]),
					nQuantity = bllBase.String(e2["Quantity"], true),
					nSettlement = bllBase.Int32(e2["Settlement"]),
					nTransno = bllBase.Int32(e2["transno"]),
					_RowState = "Normal"
				}).ToList();
			}
			finally
			{
			}
			return vDpc9fileconvert;
		}

		public clsZipFile getDpc9file(List<Dpc9fileconvert> _listdpc9, out string tcdpc9file, out clsZipFile vFileDetail)
		{
			string vResult = string.Empty;
			tcdpc9file = null;
			vFileDetail = null;
			DataTable vDatatable = XmlFileWriter.ListToDataTable(_listdpc9);
			vDatatable.Columns["cIsincode"].ColumnName = "cIsincode";
			vDatatable.Columns["cDate"].ColumnName = "cDate";
			vDatatable.Columns["nTransno"].ColumnName = "nTransno";
			vDatatable.Columns["cClientid"].ColumnName = "cClientid";
			vDatatable.Columns["nQuantity"].ColumnName = "nQuantity";
			vDatatable.Columns["cBooktype"].ColumnName = "cBooktype";
			vDatatable.Columns["nSettlement"].ColumnName = "nSettlement";
			// A new GUID makes each XML file name unique, so separate calls do not overwrite each
			// other's input; no extension is added.
			string vFileName = bllBase.getDownloadPath() + "\\DPC9" + Guid.NewGuid();
			vDatatable.TableName = "Table";
			// WriteSchema stores the column schema in the file along with the rows.
			vDatatable.WriteXml(vFileName, XmlWriteMode.WriteSchema);

			string tcDirectoryStr = bllBase.getDownloadPath();
			List<ListContainer> l = new List<ListContainer>();
			// The data layer receives the download directory and the XML path, and sets tcdpc9file
			// to the path of the produced file.
			vResult = new DAL.dalDpc9fileconversion(CurrUserObj).GetDpc9filecreation(tcDirectoryStr, vFileName, out tcdpc9file);

			// Substring(0, 2) needs vResult to be at least two characters long. On any result not
			// starting with OK, vFileDetail stays null.
			if (vResult.Substring(0, 2) == "OK")
			{
				// For example, C:\out\DPC9x.txt gives the zip name DPC9x and the folder C:\out\.
				string vTempFileName = Path.GetFileNameWithoutExtension(tcdpc9file);
				vFileDetail = bllCommon.getZipData(vTempFileName, tcdpc9file.Replace(Path.GetFileName(tcdpc9file), ""), ".zip");
			}

			// The returned clsZipFile wraps the empty list l; the file path and zip details reach
			// the caller through the out parameters.
			return Compressor.Execute(l, true, false);
		}
	}
}
