/*
 * Backs the email and fax report automation screens by loading report and client lookups,
 * returning either a schedule grid or a filtered report file, and saving one client's schedule
 * rows. Every method creates its own DAL objects from the user given to the constructor, and that
 * user is the only state they share. Lookups and grids come back as compressed collections built
 * with Compressor, while reports are written to a file and zipped with ServerZip. Saving writes a
 * double-pipe-delimited text file, uploads it, and then runs a server procedure that is given the
 * file's directory and name.
 */
namespace BLL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using DAL;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;

public class bllEmailFaxAutomate: BllDisposable
{
	/// <summary>
	/// Stores the caller's user, which every DAL object created here receives, so firm, financial
	/// year and role checks follow that user.
	/// </summary>
	public bllEmailFaxAutomate(Model.modUser vCurrUserObj)
	{
		this.CurrUserObj = vCurrUserObj;
	}

	private Model.modUser CurrUserObj { get; set; }

	/// <summary>
	/// The role results are both assigned to the out parameter and returned, so callers get the
	/// same array either way.
	/// </summary>
	public string[] getEmailButtonEnDe(out string[] RoleButton)
	{
		RoleButton = null;
		RoleButton = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("676", "675", "674");
		return RoleButton;
	}



	/// <summary>
	/// Packs two collections in this order: the full report master sorted by report code, then the
	/// clients whose code starts with "C". An empty tcMainstringClient skips the client query, so
	/// the second collection is empty.
	/// </summary>
	public Model.clsZipFile getEmailFaxAutomate(string tcMainstringClient)
	{
		List<EmailreportlookupSC> loemailfax = new List<EmailreportlookupSC>();
		List<getClientlisttable> loClientlist = new List<getClientlisttable>();

		DataTable getemailfaxdatatable = new DataTable();
		String cMainStringEmailfax = "";
		cMainStringEmailfax = "select ct.*";
		cMainStringEmailfax += " from FASYSTEM.dbo.cfgReportmaster ct (nolock)";
		cMainStringEmailfax += " order by ct.CREPORTCODE";

		getemailfaxdatatable = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(cMainStringEmailfax, true);
		// Each report comes back with a blank email, today's date and a one-day interval, ready to
		// be used as defaults for a new schedule.
		loemailfax = FillfgreportmasterSC(getemailfaxdatatable);

		if (tcMainstringClient != string.Empty)
			loClientlist = bllCommon.FillgetClientListTableSC(new DAL.dalLDClassLibrary(this.CurrUserObj).getClientlisttable(52, 0, "", "", tcMainstringClient, "", "Y", ""));

		List<getClientlisttable> loclient = loClientlist.Where(c => c.CODE.StartsWith("C")).ToList();

		List<ListContainer> _lixoCollection = new List<ListContainer>();

		_lixoCollection = Compressor.AddCollection(Compressor.ExeByte(loemailfax), Compressor.ExeByte(loclient));

		return Compressor.Execute(_lixoCollection);
	}

	/// <summary>
	/// With DosReport false, tcMainstring is the filter and the matching rows return as a
	/// compressed grid with an empty p_OutputType. With DosReport true, the filter is built from
	/// the option flags and the rows become an XML file (tnFileType 2, name returned in
	/// p_OutputType) or a printed ledger file. Null is returned when no rows were found.
	/// </summary>
	public Model.clsZipFile getEmailFaxAutomateGrid(string tcMainstring, bool DosReport, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
	{
		String center = "SaveDosLog";
		String subclass = "fa_automate";
		int Module = 65;
		// The option history entry is written before either branch runs, so it is recorded even
		// when no rows come back.
		new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory(subclass, center, Module, "", "", "", 0, true);

		int tnTask = 1, tnCode = 0;
		string vrf = string.Empty, tbConti = string.Empty, rtypeStr = "";

		if (DosReport == false)
		{
			var emailFaxData = FillEmailFaxgrdsummarylog(new dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, tcMainstring, tbConti, rtypeStr));
			List<ListContainer> _lixoCollection = new List<ListContainer>();

			_lixoCollection = Compressor.AddCollection(Compressor.ExeByte(emailFaxData));

			p_OutputType = string.Empty;
			return Compressor.Execute(_lixoCollection);
		}
		else if (DosReport == true)
		{
			DataTable rsDos = new DataTable();
			// redAlpha 1 filters on CCLIENTCODE and 0 on CENTITYCODE, while the company name range
			// uses CENTITYNAME in both. chkEntAcc 1 matches every account; otherwise chkAlphaSel 0
			// gives a code range, redRange 1 a name range, and redUds 1 an explicit list. If no
			// branch's inputs are filled in, rsDos stays an empty table and null is returned.
			if (redAlpha == 1)
			{
				if (chkEntAcc == 1) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CCLIENTCODE in (A.CCLIENTCODE)", tbConti, rtypeStr); }
				if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo)) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CCLIENTCODE >= '" + ctxtAlphaSelFrom.Replace("'", "''") + "' and C.CCLIENTCODE <= '" + ctxtAlphaSelTo.Replace("'", "''") + "'", tbConti, rtypeStr); }
				if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo)) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CENTITYNAME >= '" + ctxtCompNamFrom.Replace("'", "''") + "' and C.CENTITYNAME <= '" + ctxtCompNamTo.Replace("'", "''") + "'", tbConti, rtypeStr); }
				// QuotedCodeList supplies the closing parenthesis, so the filter reads " and
				// C.CCLIENTCODE in ('A1','B2')" for UDSstr "A1,'B2')".
				if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr)) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CCLIENTCODE in (" + QuotedCodeList(UDSstr),tbConti, rtypeStr); }
			}
			else if (redAlpha == 0)
			{
				if (chkEntAcc == 1) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CENTITYCODE in (A.CENTITYCODE)", tbConti, rtypeStr); }
				if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo)) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CENTITYCODE >= '" + ctxtAlphaSelFrom.Replace("'", "''") + "' and C.CENTITYCODE <= '" + ctxtAlphaSelTo.Replace("'", "''") + "'", tbConti, rtypeStr); }
				if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo)) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CENTITYNAME >= '" + ctxtCompNamFrom.Replace("'", "''") + "' and C.CENTITYNAME <= '" + ctxtCompNamTo.Replace("'", "''") + "'", tbConti, rtypeStr); }
				if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr)) { rsDos = new DAL.dalEmailFaxAutomate(this.CurrUserObj).GetEmailfaxatomatesdetails(tnTask, tnCode, vrf, " and C.CENTITYCODE in (" + QuotedCodeList(UDSstr), tbConti, rtypeStr); }
			}

			if (tnFileType == 2)
			{
				if (rsDos.Rows.Count != 0)
				{
					string jsonFile = string.Empty;

					jsonFile = Guid.NewGuid().ToString();

					XmlFileWriter.DataTableToXml(rsDos, jsonFile, true);
					p_OutputType = jsonFile;
					return ServerZip.fnZipData(jsonFile);
				}
			}
			else
			{
				if (rsDos.Rows.Count != 0)
				{
					dosEmailFaxAutomate.Ledger loFilename = new dosEmailFaxAutomate.Ledger(this.CurrUserObj);
					// A blank tcfilename yields "EmailFaxATUSummaryLog" without an extension,
					// while any other name gets ".fxp" appended, so "Jan" becomes "Jan.fxp".
					loFilename.tcOutputfile = tcfilename == "" ? "EmailFaxATUSummaryLog" : tcfilename + ".fxp";
					// File type 0 maps to "C", 1 to "E" and 3 to "P". Type 2 never reaches here,
					// and any other value gives a blank selection.
					loFilename.tcReportselect = tnFileType == 0 ? "C" : tnFileType == 1 ? "E" : tnFileType == 3 ? "P" : "";
					loFilename.tnTotcopies = tncopies;
					loFilename.gcFirmname = tcFirmname;
					loFilename.gcFinancialyear = this.CurrUserObj.FinancialYear;
					loFilename.PrintBody(rsDos);

					p_OutputType = string.Empty;
					return ServerZip.fnZipData(loFilename.tcOutputfile);
				}
			}

		}

		// Reached only in report mode when the query returned no rows.
		p_OutputType = string.Empty;
		return null;
	}

	/// <summary>
	/// The input is trimmed, trailing ')' characters are removed, it is split on commas, and spaces
	/// and quotes are stripped from each piece. Empty pieces are dropped, and the rest are
	/// re-quoted with inner quotes doubled before one ')' is added. For example, " A1, 'B2' ,)"
	/// becomes "'A1','B2')", and an empty input gives just ")".
	/// </summary>
	private static string QuotedCodeList(string codes)
	{
		var items = codes.Trim().TrimEnd(')').Split(',')
			.Select(v => v.Trim().Trim('\''))
			.Where(v => v.Length > 0)
			.Select(v => "'" + v.Replace("'", "''") + "'");
		return string.Join(",", items) + ")";
	}

	/// <summary>
	/// Maps each row by column name, so a table without one of these columns makes the row indexer
	/// throw. With no catch block, that exception reaches the caller.
	/// </summary>
	private List<EmailFaxAutomateSC> FillEmailFaxgrdsummarylog(System.Data.DataTable dt)
	{
		List<EmailFaxAutomateSC> collection = null;
		try
		{
			collection = dt.Rows.Cast<System.Data.DataRow>().Select(r => new EmailFaxAutomateSC()
			{
				CFIRMNUMBER = bllBase.String(r["CFIRMNUMBER"], true),
				CCLIENTCODE = bllBase.String(r["CCLIENTCODE"], true),
				CEMAIL = bllBase.String(r["CEMAIL"], true),
				CREPORTCODE = bllBase.String(r["CREPORTCODE"], true),
				CREPORTNAME = bllBase.String(r["CREPORTNAME"], true),
				DSTARTDATE = bllBase.DateTime(r["DSTARTDATE"]),
				DNEXTDUE = bllBase.DateTime(r["DNEXTDUE"]),
				NINTERVALDAYS = bllBase.Int32(r["NINTERVALDAYS"]),
				FIBSACCT = bllBase.String(r["FIBSACCT"], true)
			}).ToList();
		}
		finally
		{
		}
		return collection;
	}

	/// <summary>
	/// Only report code and name come from the table, and the other fields are fixed defaults for a
	/// new schedule.
	/// </summary>
	private List<EmailreportlookupSC> FillfgreportmasterSC(System.Data.DataTable dt)
	{
		List<EmailreportlookupSC> collection = null;
		try
		{
			collection = dt.Rows.Cast<System.Data.DataRow>().Select(r => new EmailreportlookupSC()
			{
				CREPORTCODE = bllBase.String(r["CREPORTCODE"], true),
				CREPORTNAME = bllBase.String(r["CREPORTNAME"], true),
				CEMAIL = "",
				DSTARTDATE = System.DateTime.Now.Date,
				NINTERVALDAYS = 1
			}).ToList();
		}
		finally
		{
		}
		return collection;
	}

	public string DirPath()
	{
		string _fileDirectory = "Picture";

		return _fileDirectory;

	}

	/// <summary>
	/// Takes the first cell of the first row, so an empty table makes Rows[0] throw.
	/// </summary>
	GetDirPath EmailFaxgetDirPath(DataTable dt)
	{
		GetDirPath collection = new GetDirPath()
		{
			DirPath = dt.Rows[0][0].ToString()
		};
		return collection;
	}

	/// <summary>
	/// saveupdate true writes only the rows of loemailfaxupdate whose trimmed client code equals
	/// clientcode, and saveupdate false writes every row of loemailfaxinsert stamped with
	/// clientcode. Each line has the form code||report code||report name||email||interval||start
	/// date. The return value is empty when the procedure answers "Y".
	/// </summary>
	public String ClientEmailFaxSave(List<EmailFaxAutomateSC> loemailfaxupdate, List<EmailreportlookupSC> loemailfaxinsert, bool saveupdate, string clientcode, string UserAction)
	{
		string cClientCode = clientcode;
		string _filePath = string.Empty;
		string _tcFilePath = string.Empty;
		string _jsonData = string.Empty;
		string _jsonDatafilename = string.Empty;
		string _fileupdate = "ATUEMAILFAXUPDATE.txt";
		string _fileinsert = "ATUEMAILFAXINSERTUPDATE.txt";
		string _processResult = string.Empty;
		Model.GetDirPath _get = bllCommon.filedirectory(CurrUserObj);

		if (saveupdate == true)
		{
			string strcenter = "SaveFAUserAction";
			string strsubclass = "Upload " + UserAction + " files to server.";
			int Module = 65;
			// Only the update path records an option history entry, and it includes UserAction in
			// the text.
			new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory(strcenter, strsubclass, Module, "", "", "", 0, true);

			var _lobjemailfaxupd = loemailfaxupdate.Where(o => o.CCLIENTCODE.Trim() == cClientCode.Trim()).ToList();

			foreach (var _product in _lobjemailfaxupd)
			{
				// The date uses M/dd/yyyy, so the month is unpadded while the day always has two
				// digits.
				_jsonData = _jsonData + _product.CCLIENTCODE + "||" + _product.CREPORTCODE + "||" + _product.CREPORTNAME + "||" + _product.CEMAIL + "||" + _product.NINTERVALDAYS.ToString() + "||" + _product.DSTARTDATE.ToString("M/dd/yyyy") + Environment.NewLine;
			}

			_filePath = bllBase.getDownloadPath("", false) + _fileupdate;

			StreamWriter _file = new StreamWriter(_filePath);
			Byte[] _jsonByte = Encoding.UTF8.GetBytes(_jsonData);
			_file.Write(_jsonData);
			_file.Close();
		}
		else if (saveupdate == false)
		{


			foreach (var _product in loemailfaxinsert)
			{
				_jsonData = _jsonData + cClientCode.ToString() + "||" + _product.CREPORTCODE + "||" + _product.CREPORTNAME + "||" + _product.CEMAIL + "||" + _product.NINTERVALDAYS.ToString() + "||" + _product.DSTARTDATE.ToString("M/dd/yyyy") + Environment.NewLine;
			}

			_tcFilePath = bllBase.getDownloadPath("", false) + _fileinsert;

			StreamWriter _file = new StreamWriter(_tcFilePath);
			Byte[] _jsonByte = Encoding.UTF8.GetBytes(_jsonData);
			_file.Write(_jsonData);
			_file.Close();

		}



		// Only the branch that ran set its path, so exactly one of these two uploads happens.
		if (!string.IsNullOrWhiteSpace(_filePath))
		{
			new DAL.dalEmailFaxAutomate(this.CurrUserObj).UploadDataServer("", _filePath, _fileupdate);
		}

		if (!string.IsNullOrWhiteSpace(_tcFilePath))
		{
			new DAL.dalEmailFaxAutomate(this.CurrUserObj).UploadDataServer("", _tcFilePath, _fileinsert);
		}

		if (!string.IsNullOrWhiteSpace(_filePath) || !string.IsNullOrWhiteSpace(_tcFilePath))
		{
			EmailFaxAutomateParam EmailFaxSetUpdate = new EmailFaxAutomateParam();

			EmailFaxSetUpdate.icFirmnumber = this.CurrUserObj.FirmNumber;
			EmailFaxSetUpdate.icFileDirectory = _get.DirPath;
			// An empty _filePath means the insert branch ran, so the procedure is given the name
			// of the file that was actually uploaded.
			EmailFaxSetUpdate.icemailfaxfile = _filePath == "" ? _fileinsert : _fileupdate;
			EmailFaxSetUpdate.icuact = UserAction;
			string _proceMessage = new DAL.dalEmailFaxAutomate(this.CurrUserObj).ExProcEmailFaxSave(EmailFaxSetUpdate);
			// "Y" counts as success and skips the error check, which leaves _processResult empty.
			// Any other reply is passed to ErrorHelper.HasError, and when that reports an error
			// its message is thrown.
			if (_proceMessage != "Y" && DAL.ErrorHelper.HasError(_proceMessage, out _processResult))
			{
				throw new Exception(_processResult);
			}
		}
		else
		{
			// Reached only if neither branch built a path.
			throw new Exception("File Path is null");
		}




		return _processResult;
	}


}
