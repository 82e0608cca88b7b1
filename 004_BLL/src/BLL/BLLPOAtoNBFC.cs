/*
 * Turns data-layer tables into lists of POAtoNBFCSC records and compresses them into clsZipFile
 * payloads for the caller. It also takes back compressed, serialized record lists from the
 * download folder and saves them. Read methods fetch a DataTable from DALPOAtoNBFC or
 * dalLDClassLibrary, map its rows through a private Fill helper and pass the list to
 * Compressor.Execute. The two Updation methods run the other way: resolve the file inside the
 * download folder, decompress and deserialize it, rewrite the list as a uniquely named XML file
 * there, and hand that path and the form values to the data layer. The user given to the
 * constructor is passed to every data-layer object the class creates.
 */
namespace BLL
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using Model;
	using DAL;

	public class BLLPOAtoNBFC : BllDisposable
	{
		/// <summary>
		/// User given at construction and handed to each data-layer object created here.
		/// </summary>
		private modUser _CurrUser;

		public BLLPOAtoNBFC(modUser currUser)
		{
			this._CurrUser = currUser;
		}

		public clsZipFile getExchangeOfDate(DateTime tdTransactiondate)
		{
			// FillExchange has no null check, so a null table from the data layer throws there
			// rather than yielding an empty payload.
			DataTable dt = new DAL.dalLDClassLibrary(_CurrUser).getSettlementmaster(0, 99, "", "", 0,
					tdTransactiondate, true);
			var FillResult = FillExchange(dt);
			return Compressor.Execute(FillResult);
		}

		public clsZipFile getDPDetAndFirmNum(out string[] RoleButton)
		{
			RoleButton = new DAL.dalLDClassLibrary(_CurrUser).RolesCheck("", "276680", "");
			DataTable dt = new DAL.DALPOAtoNBFC(_CurrUser).getDPDetails();
			var FillResult = FillDPDetails(dt);
			DataTable dr = new DAL.DALPOAtoNBFC(_CurrUser).getFirmNumber();
			var FillResults = FillFirmNumber(dr);
			var listContainers = new List<ListContainer>();
			// The two lists are serialized separately and packed in order, DP details first and
			// firm numbers second, so the caller must unpack them in that order; either may be
			// null when its table had no rows.
			listContainers = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(FillResult), Compressor.ExeByte(FillResults) });
			return Compressor.Execute(listContainers);
		}

		public clsZipFile poatonbfcinstruction(DateTime tdPoadate, string tcTransfercritieria, DateTime tdExecutiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnBenapprovedscrips, string tcBendpid, string tcBendpcode, string tcSecuritiesFirmnumber, double tnMarketcap)
		{
			// The data layer always receives 0 for this first argument from this method.
			var tnPoaobvalue = 0;
			DataTable dt = new DataTable();
			dt = new DAL.DALPOAtoNBFC(_CurrUser).poatonbfcinstruction(tnPoaobvalue, tdPoadate, tcTransfercritieria, tdExecutiondate, tcExchangecode, tcBooktypecode, tnSettlement, tnBenapprovedscrips, tcBendpid, tcBendpcode, tcSecuritiesFirmnumber, tnMarketcap);
			// A null or empty table gives a null list here, and that null is what Execute
			// receives.
			var FillResult = FillpoatonbfcinstritutionDetails(dt);
			return Compressor.Execute(FillResult);
		}

		public string  poatonbfcUpdation(string  tcFilePOAtoNBFC, string tcIsNegligible, DateTime tdPoadate, string tcExchCode, string tcBookType, int tnVallan, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm, string tcTransferType, string tcReasonForTransfer)
		{
			// GetDownloadFilePath throws before any bytes are read if the name resolves outside
			// the download folder.
			var bytFileValue = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcFilePOAtoNBFC));
			var bytDecompress = Compressor.getUncompressByteArray(bytFileValue);
			// Drops the reference to the compressed bytes once they are decompressed, so only the
			// expanded copy stays referenced.
			bytFileValue = null;
			// The "as" cast yields null when the payload is not a List<POAtoNBFCSC>, and that null
			// is passed on to ListToXml unchanged.
			var Result = Serialization.Server.Deserialize(bytDecompress) as List<POAtoNBFCSC>;
			string tcDate, tcFilename, tcPath, tcSaveResult;
			// The time stamp has second resolution, so a unique suffix keeps saves made within the
			// same second under separate file names.
			tcDate = DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss");
			// The "N" format gives 32 hex digits with no hyphens, so names look like prefix + time
			// stamp + "_" + those digits.
			tcFilename = "POAto_NBFC_Instruction_" + tcDate + "_" + Guid.NewGuid().ToString("N");
			XmlFileWriter.ListToXml(Result, tcFilename);
			tcPath = bllBase.getDownloadPath();
			// The XML writer places its output in the download folder with an ".xml" suffix.
			tcSaveResult = new DAL.DALPOAtoNBFC(_CurrUser).poatonbfcUpdation(tcPath + tcFilename + ".xml", "", tcIsNegligible, tdPoadate, tcExchCode, tcBookType, tnVallan, tdTranDate, tcBendpid, tcBendpcode, tnToBeHold, tcSecuritiesFirm, tcTransferType, tcReasonForTransfer);
			return tcSaveResult;
		}

		/// <summary>
		/// Maps each row one-to-one, so an empty table gives an empty list; fields not set here
		/// keep their defaults.
		/// </summary>
		public List<POAtoNBFCSC> FillExchange(DataTable tblSett)
		{
			var FillResult = new List<POAtoNBFCSC>();
			FillResult = tblSett.Rows.Cast<DataRow>().Select(r => new POAtoNBFCSC
			{
				CEXCHCODE = bllBase.String(r["cexchcode"], true),
				CGROUPCODE = bllBase.String(r["ccategory"], true),
				CGROUPNAME = bllBase.String(r["cname"], true),
				COPERATION = bllBase.String(r["coperation"], true),
				CVALLAN = bllBase.String(r["cvallan"], true),
				OP_DATE = bllBase.DateTime(r["dssdate"]),
				CL_DATE = bllBase.DateTime(r["dssdateto"]),
				PAYOUT_DATE_S = bllBase.DateTime(r["dsdate"]),
			}).ToList();
			return FillResult;
		}

		List<POAtoNBFCSC> FillpoatonbfcinstritutionDetails(DataTable dt)
		{
			List<POAtoNBFCSC> FillResult = null;
			if ((dt != null))
			{
				if ((dt.Rows.Count > 0))
				{
					// nFreePoabvalue is read only if the table has that column and is 0 otherwise.
					// NSTATE is 1 only when cisineligible equals "Y", so "N" or an empty value
					// gives 0. The last six fields take columns with other names, e.g. cSubGroup
					// fills cClearingcode.
					FillResult = dt.Rows.Cast<DataRow>().Select(r => new POAtoNBFCSC
					{
						CCLIENTCODE = bllBase.String((r["cclientcode"]), true),
						CCLIENTNAME = bllBase.String((r["cclientname"]), true),
						CPOADPID = bllBase.String((r["cpoadpid"]), true),
						CPOADPCODE = bllBase.String((r["cpoadpcode"]), true),
						NPRODUCTCODE = bllBase.String((r["nproductcode"]), true),
						CBRANCHCODE = bllBase.String((r["cbranchcode"]), true),
						CSCRIPCODE = bllBase.String((r["cscripcode"]), true),
						CSCRIPNAME = bllBase.String((r["cscripname"]), true),
						CISINCODE = bllBase.String((r["cisincode"]), true),
						NCURRENTSTOCK = bllBase.Double((r["ncurrentstock"])),
						nFreePoabvalue = ((dt.Columns.Contains("nFreePoabvalue") ? bllBase.Double((r["nFreePoabvalue"])) : 0)),
						NTOBEHOLD = bllBase.Double((r["ntobehold"])),
						CISINELIGIBLE = bllBase.String((r["cisineligible"]), true),
						NMARKETRATE = bllBase.Double((r["nmarketrate"])),
						NMARKETVALUE = bllBase.Double((r["nmarketvalue"])),
						NPERMISSIBLE = bllBase.Int32((r["npermissible"])),
						NSTKPICKUP = bllBase.Int32((r["nstkpickup"])),
						NSTATE = (bllBase.String((r["cisineligible"]), true) == "Y" ? 1 : 0),
						cClearingcode = BLLConverter.GetString(r, "cSubGroup"),
						cExchangeid = BLLConverter.GetString(r, "cFamilycode"),
						cDpMarkettype = BLLConverter.GetString(r, "cSubFamily"),
						cCdslbooktypecode = BLLConverter.GetString(r, "cTermCode"),
						cNsdlbooktypecode = BLLConverter.GetString(r, "cDealerCode"),
						cNsdlclearingid = BLLConverter.GetString(r, "cTeamLeader")
					}).ToList();
				}
			}
			return FillResult;
		}

		/// <summary>
		/// Returns null for a null or empty table; only the DP code and DP id are set on each
		/// record.
		/// </summary>
		public List<POAtoNBFCSC> FillDPDetails(DataTable dt)
		{
			List<POAtoNBFCSC> FillDPResult = null;
			if ((dt != null))
			{
				if ((dt.Rows.Count > 0))
				{
					FillDPResult = dt.Rows.Cast<DataRow>().Select(r => new POAtoNBFCSC
					{
						CDPCODE = bllBase.String(r["cDPCode"], true),
						CDPID = bllBase.String(r["cDPId"], true)
					}).ToList();
				}
			}
			return FillDPResult;
		}

		List<POAtoNBFCSC> FillFirmNumber(DataTable RF)
		{
			List<POAtoNBFCSC> FillFirmResult = null;
			if ((RF != null))
			{
				if ((RF.Rows.Count > 0))
				{
					// The firm number comes from the "firmno" column, and the firm name is read
					// through BLLConverter.GetString.
					FillFirmResult = RF.Rows.Cast<DataRow>().Select(r => new POAtoNBFCSC
					{
						CFIRMNUMBER = bllBase.String(r["firmno"], true),
						CFIRMNAME = BLLConverter.GetString(r, "cFirmName")
					}).ToList();
				}
			}
			return FillFirmResult;
		}

		public clsZipFile poaofftobeninstruction(DateTime tdPoadate, string tcDpid, string tcDepository, string tcBackend, DateTime tdExecutiondate, string tcBendpid, string tcBendpcode, string tcSecuritiesfirmno)
		{
			// As in poatonbfcinstruction, the first data-layer argument is always 0.
			var tnPoaobvalue = 0;
			DataTable dt = new DataTable();
			dt = new DAL.DALPOAtoNBFC(_CurrUser).poaofftobeninstruction(tnPoaobvalue, tdPoadate, tcDpid, tcDepository, tcBackend, tdExecutiondate, tcBendpid, tcBendpcode, tcSecuritiesfirmno);
			var FillResult = FillpoaofftobeninstritutionDetails(dt);
			return Compressor.Execute(FillResult);
		}

		List<POAtoNBFCSC> FillpoaofftobeninstritutionDetails(DataTable dt)
		{
			// Starts from an empty list, so a null or empty table gives an empty list, not the
			// null that the other Fill helpers return.
			var FillResult = new List<POAtoNBFCSC>();
			if ((dt != null))
			{
				if ((dt.Rows.Count > 0))
				{
					FillResult = dt.Rows.Cast<DataRow>().Select(r => new POAtoNBFCSC
					{
						CCLIENTCODE = bllBase.String((r["cclientcode"]), true),
						CCLIENTNAME = bllBase.String((r["cclientname"]), true),
						CBRANCHCODE = bllBase.String((r["cbranchcode"]), true),
						CFROMDEPOSITORY = bllBase.String((r["cfromdepository"]), true),
						CPOADPID = bllBase.String((r["cpoadpid"]), true),
						CPOADPCODE = bllBase.String((r["cpoadpcode"]), true),
						CSCRIPCODE = bllBase.String((r["cscripcode"]), true),
						CSCRIPNAME = bllBase.String((r["cscripname"]), true),
						CISINCODE = bllBase.String((r["cisincode"]), true),
						NPOAQTY = bllBase.Double((r["npoaqty"])),
						NSTKPICKUP = bllBase.Double((r["nstkpickup"])),
						CISINELIGIBLE = bllBase.String((r["cisineligible"]), true),
						CBENDPID = bllBase.String((r["cbendpid"]), true),
						CBENDPCODE = bllBase.String((r["cbendpcode"]), true),
						NMAINNUMBER = bllBase.Double((r["nmainnumber"])),
						NSUBNUMBER = bllBase.Double((r["nsubnumber"])),
						CSENDSMS = bllBase.String((r["csendsms"]), true),
						CINDICATOR = bllBase.String((r["cindicator"]), true),
						NVALUE = bllBase.Double((r["nvalue"])),
						CMOBILE = bllBase.String((r["cmobile"]), true),
						CSMSMESSAGE = bllBase.String((r["csmsmessage"]), true),
						CBRANCHCODE1 = bllBase.String((r["cbranchcode1"]), true),
						CFAMILYCODE = bllBase.String((r["cFamilycode"]), true),
						CSUBGROUP = bllBase.String((r["cSubGroup"]), true),
						CTERMCODE = bllBase.String((r["cTermCode"]), true),
						CSUBFAMILY = bllBase.String((r["cSubFamily"]), true),
						CDEALERCODE = bllBase.String((r["cDealerCode"]), true),
						CTEAMLEADER = bllBase.String((r["cTeamLeader"]), true),
						CINTRODUCERCODE = bllBase.String((r["cIntroducerCode"]), true),
						CRELATIONSHIPCODE = bllBase.String((r["cRelationshipCode"]), true)
					}).ToList();
				}
			}
			return FillResult;
		}

		public string poaofftonbfcUpdation(string tcFilePOAOffToNBFC, string tcExchCode, string tcBookType, int tnVallan, string tcTransferType, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm)
		{
			// Same path as poatonbfcUpdation: the name is checked against the download folder,
			// then the file is read and decompressed, and the list is deserialized.
			var bytFileValue = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcFilePOAOffToNBFC));
			var bytDecompress = Compressor.getUncompressByteArray(bytFileValue);
			bytFileValue = null;
			var Result = Serialization.Server.Deserialize(bytDecompress) as List<POAtoNBFCSC>;
			string tcDate, tcFilename, tcPath;
			tcDate = DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss");
			// The GUID suffix keeps two saves within the same second from sharing a file name.
			tcFilename = "POA_OFF_To_Benneficiary_NBFC_" + tcDate + "_" + Guid.NewGuid().ToString("N");
			XmlFileWriter.ListToXml(Result, tcFilename);
			tcPath = bllBase.getDownloadPath();
			// The path passed on matches where ListToXml writes, in the download folder with an
			// ".xml" suffix.
			return new DAL.DALPOAtoNBFC(_CurrUser).poaofftonbfcUpdation(tcPath + tcFilename + ".xml", tcExchCode, tcBookType, tnVallan, tcTransferType, tdTranDate, tcBendpid, tcBendpcode, tnToBeHold, tcSecuritiesFirm);
		}

		/// <summary>
		/// Resolves a caller-supplied file name against the download folder and rejects any result
		/// outside it.
		/// </summary>
		private static string GetDownloadFilePath(string tcFileName)
		{
			string basePath = bllBase.getDownloadPath();
			// An empty base path falls back to the current directory with a trailing separator, so
			// the prefix test still has a full directory to compare against.
			string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." + Path.DirectorySeparatorChar : basePath);
			// GetFullPath collapses ".." segments. With base "C:\dl\", "a.dat" resolves to
			// "C:\dl\a.dat" and passes, while "..\a.dat" resolves to "C:\a.dat" and fails the
			// check.
			string fullPath = Path.GetFullPath(basePath + tcFileName);
			// The prefix comparison ignores case, so a difference in letter case alone does not
			// cause a rejection.
			if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
			{
				// The exception names tcFileName as the bad argument, and no file is opened.
				throw new ArgumentException("The file must be located in the download folder.", "tcFileName");
			}
			return fullPath;
		}
	}
}
