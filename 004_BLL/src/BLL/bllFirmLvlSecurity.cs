/*
 * Loads firm-level security data, firm rights, master label identifiers and internet trading
 * volume through the data layer. Each result is mapped from a DataTable to a model list, which
 * Compressor turns into a clsZipFile for the caller. Two methods send data the other way.
 * FirmLvlSecuritySave writes a comma-separated text file to the download folder and hands it to a
 * data-layer procedure. updateMasterlabel reads a compressed serialized list from that folder,
 * rewrites it as XML and passes the XML path to the data layer. Every data-layer object is built
 * from the user held since construction, so the public methods need no call order.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;
namespace BLL
{
    public class bllFirmLvlSecurity : BllDisposable
    {
        #region Properties
        /// <summary>
        /// User given to every data-layer object built here; its FinancialYear and CompanyName also
        /// end up in mapped rows and in the DOS report header.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region CTOR
        /// <summary>
        /// Stores the user without checking it; a null user fails with NullReferenceException only
        /// where FinancialYear or CompanyName is read.
        /// </summary>
        public bllFirmLvlSecurity(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion
        /// <summary>
        /// Asks dalFirmLvlSecurity for the SQL text and runs it through
        /// dalLDClassLibrary.LD_DataTable. The rows become DBAUsers, and the list passes through
        /// ExeByte, AddCollection and Execute, in that order, to build the zip payload.
        /// </summary>
        public Model.clsZipFile getFirmLvlSecDetails()
        {
            DataTable dt = new DataTable();
            dalFirmLvlSecurity objDal = new dalFirmLvlSecurity(this.CurrUserObj);
            string sqlQuery = objDal.FrmLvlSecQuiry();

            dalLDClassLibrary objDAL1 = new dalLDClassLibrary(this.CurrUserObj);
            dt = objDAL1.LD_DataTable(sqlQuery, true);


            List<Model.DBAUsers> usersList = ToCollection(dt);
            List<Model.ListContainer> _ListCollection = new List<Model.ListContainer>();

            _ListCollection = Compressor.AddCollection(Compressor.ExeByte(usersList));
            return Compressor.Execute(_ListCollection);
        }

        /// <summary>
        /// Passes the three filters straight to the data layer, then maps the rows through
        /// ToCollection1, which sorts them by operator, and packs them the same way as the other
        /// getters.
        /// </summary>
        public Model.clsZipFile getFirmrights(int tnAngleselection, string tcOperator,string tcCalledFor)
        {
            DataTable dt = new DataTable();
            dt = new dalFirmLvlSecurity(this.CurrUserObj).getFirmrights(tnAngleselection, tcOperator, tcCalledFor);
            // Writes a copy of the fetched table to "TableData.XML" before mapping; the returned
            // list is built from dt, not from that file.
            XmlFileWriter.DataTableToXml(dt, "TableData.XML", true);

            List<Model.getFirmSecuritySC> usersList = ToCollection1(dt);
            List<Model.ListContainer> _ListCollection = new List<Model.ListContainer>();

            _ListCollection = Compressor.AddCollection(Compressor.ExeByte(usersList));
            return Compressor.Execute(_ListCollection);
        }

        /// <summary>
        /// Fetches master label rows and maps them through ToCollection2, which needs all nine
        /// columns to be present, before packing.
        /// </summary>
        public Model.clsZipFile getMasterLabelidentifier()
        {
            DataTable dt = new DataTable();
            dt = new dalFirmLvlSecurity(this.CurrUserObj).getMasterLabelidentifier();

            List<Model.ModMasterLabelSC> usersList = ToCollection2(dt);
            List<Model.ListContainer> _ListCollection = new List<Model.ListContainer>();

            _ListCollection = Compressor.AddCollection(Compressor.ExeByte(usersList));
            return Compressor.Execute(_ListCollection);
        }

        /// <summary>
        /// Writes one line per item in the order firm number, operator, restrict flag, firm name,
        /// financial year, ending in CRLF. The same lcOperator goes on every line, and
        /// item.cOperator is not used. For example, an item F1/Y/Alpha/FY with operator OP gives
        /// "F1,OP,Y,Alpha,FY". Fields are written as they are, without quoting. An empty list still
        /// writes an empty file and calls the procedure.
        /// </summary>
        public string FirmLvlSecuritySave(List<Model.getFirmSecuritySC> listSave, string lcOperator)
        {

            string path1 = string.Empty;

            // The timestamp is precise to the second, so two saves in the same second get the same
            // name, and the StreamWriter below overwrites the earlier file.
            string icfilename = "FirmLvlSecurity" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".TXT";
            string lcerror1 = String.Empty;
            string strObject = String.Empty;
            // The directory is looked up before the file is written; its DirPath reaches the
            // procedure as icfilederectory.
            Model.GetDirPath lcdir = bllCommon.filedirectory(this.CurrUserObj);

            foreach (var item in listSave)
            {
                strObject += item.cFirmnumber + "," + lcOperator + "," + item.cRestrict + "," + item.cFirmname + "," + item.CFyear + "\r\n";
            }

            // The download path and file name are joined by plain concatenation, with no separator
            // added.
            path1 = (bllBase.getDownloadPath("") + icfilename);
            var file = new StreamWriter(path1);
            byte[] textByte = Encoding.UTF8.GetBytes(strObject);
            file.Write(strObject);
            file.Close();


            if (!string.IsNullOrWhiteSpace(path1))
            {
                FirmLvlSecurityParam obj = new FirmLvlSecurityParam();
                obj.icfilename = @icfilename;
                obj.icfilederectory = lcdir.DirPath.ToString();
                // The procedure gets the parameter object plus the local path and file name. If
                // ErrorHelper.HasError reports an error in its return value, the extracted message
                // is thrown. Otherwise the method returns whatever HasError wrote into lcerror1.
                string ReturnValue = new dalFirmLvlSecurity
                             (this.CurrUserObj).ExProcFirmLvlSec(obj, path1, icfilename);
                if (ErrorHelper.HasError(ReturnValue, out lcerror1))
                {
                    throw new Exception(lcerror1);
                }
            }
            else
            {
                throw new Exception("No Sec file");
            }


            return lcerror1;
        }

        /// <summary>
        /// tcMstLblxmlfile is a file name relative to the download folder. Names that resolve
        /// outside that folder, such as "..\x", are rejected before any file is read.
        /// </summary>
        public string updateMasterlabel(string tcMstLblxmlfile)
        {
            string lcRetVal = string.Empty;

            string lcDownloadPath = bllBase.getDownloadPath("");
            string lcFilePath = lcDownloadPath + tcMstLblxmlfile;
            if (!IsInsideFolder(lcDownloadPath, lcFilePath))
            {
                throw new Exception("Invalid file name.");
            }

            byte[] originalByteArr = Compressor.ConvertFileToByteArr(lcFilePath);

            byte[] uncompressedByteArr = Compressor.getUncompressByteArray(originalByteArr);

            // The stored bytes must decompress and then deserialize to a List<ModMasterLabelSC>.
            // The "as" cast gives null for any other object type rather than throwing.
            var deserializedobject = Serialization.Server.Deserialize(uncompressedByteArr);

            List<Model.ModMasterLabelSC> lst = deserializedobject as List<Model.ModMasterLabelSC>;

            // The list is written as XML under the caller's file name, and the data layer then
            // receives the input path with ".xml" appended.
            XmlFileWriter.ListToXml<Model.ModMasterLabelSC>(lst, tcMstLblxmlfile);
            lcRetVal = new dalFirmLvlSecurity(this.CurrUserObj).updateMasterlabel(lcFilePath + ".xml");


            return lcRetVal;
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath, so ".." segments are resolved before
        /// comparing. A trailing separator is added to the root so "C:\dl" cannot match "C:\dl2\x".
        /// The path must be strictly longer than the root, which rejects the folder itself. The
        /// comparison ignores case. Example: root "C:\dl\" and path "C:\dl\..\a.bin" resolves to
        /// "C:\a.bin" and returns false. An empty folder stands for the current directory.
        /// </summary>
        private static bool IsInsideFolder(string tcFolder, string tcPath)
        {
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(tcFolder) ? "." : tcFolder);
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lcRoot += Path.DirectorySeparatorChar;
            }
            string lcFull = Path.GetFullPath(tcPath);
            return lcFull.Length > lcRoot.Length && lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same query as the DOS variant but filtered by client code; the rows are mapped through
        /// ToCollection3 and zipped.
        /// </summary>
        public Model.clsZipFile getInternetTradingvolume(int tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, int tnStrikepriceplusprem, string tcClientCode)
        {
            DataTable dt = new DataTable();
            dt = new dalFirmLvlSecurity(this.CurrUserObj).getInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, tnStrikepriceplusprem, tcClientCode);
          
            List<Model.ModIntTradVolSC> usersList = ToCollection3(dt);
            List<Model.ListContainer> _ListCollection = new List<Model.ListContainer>();

            _ListCollection = Compressor.AddCollection(Compressor.ExeByte(usersList));
            return Compressor.Execute(_ListCollection);
        }

        /// <summary>
        /// Runs the trading volume query for all clients (empty client code) and throws "No
        /// Records." on a null or empty table. tnFileType 2 zips an XML file named by a new GUID
        /// and returns that name in p_OutputType. Any other type prints a DosContractReg report,
        /// sets p_OutputType to an empty string and zips the report file.
        /// </summary>
        public Model.clsZipFile getDosInternetTradingvolume(int tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, int tnFileType, int tncopies, string tcfilename, int tnStrikepriceplusprem, out string p_OutputType)
        {
            DataTable dt = new DataTable();
            dt = new dalFirmLvlSecurity(this.CurrUserObj).getInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, tnStrikepriceplusprem, "");

            if (dt == null || dt.Rows.Count == 0) throw new Exception("No Records.");

            // The sort applies only to DefaultView; the ToTable() calls below copy the rows in
            // CCLIENTID order, while dt itself stays unsorted.
            dt.DefaultView.Sort = "CCLIENTID";

            if (tnFileType == 2)
            {
                string _xmlFileName = string.Empty;
                _xmlFileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), _xmlFileName, true);
                p_OutputType = _xmlFileName;
                return ServerZip.fnZipData(_xmlFileName);
            }
            else
            {
                List<Model.ModIntTradVolSC> usersList = ToCollection3(dt.DefaultView.ToTable());

                DosContractReg objDos = new DosContractReg(this.CurrUserObj);

                // Type 0 maps to print001, 1 to print002 and 3 to CONTREG03; any other value
                // except 2 gives an empty report selector.
                objDos.tcReportselect = tnFileType == 0 ? "print001" : tnFileType == 1 ? "print002" : tnFileType == 3 ? "CONTREG03" : string.Empty;
                objDos.gcFinancialyear = this.CurrUserObj.FinancialYear;
                // Only an empty string gets the default name, which has no extension. A null
                // tcfilename is not equal to string.Empty, so it becomes ".dos".
                objDos.tcOutputfile = tcfilename == string.Empty ? "Inttradingvol" : (tcfilename + ".dos");
                objDos.tnTotcopies = tncopies;
                objDos.tnEntireexchange = tnEntiredates;
                objDos.tdStartdate = tdStartdate;
                objDos.tdEnddate = tdEnddate;
                objDos.tcExchangecode = tcExchangefilter;
                objDos.gcFirmname = this.CurrUserObj.CompanyName;
                objDos.PrintBody(null, usersList, LDConstant.Constants.LogConstants.ContRegMem);
                p_OutputType = string.Empty;
                return ServerZip.fnZipData(objDos.tcOutputfile);
            }
        }

        /// <summary>
        /// Every column is optional except DTRANSACTIONDATE, which is read unconditionally, so a
        /// table without it throws ArgumentException. Missing text columns become "" and missing
        /// numeric columns become 0. An empty table yields an empty list. The empty finally block
        /// changes nothing, so mapping exceptions reach the caller.
        /// </summary>
        List<Model.ModIntTradVolSC> ToCollection3(DataTable dt)
        {
            List<Model.ModIntTradVolSC> _lst = null;
            try
            {
                _lst = dt.Rows.Cast<DataRow>().Select(oRow =>
                   new Model.ModIntTradVolSC
                   {
                       CADDRESS = dt.Columns.Contains("CADDRESS") ? bllBase.String(oRow["CADDRESS"]) : "",
                       CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(oRow["CBRANCHCODE"]) : "",
                       CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.String(oRow["CCLIENTCODE"]) : "",
                       CCLIENTID = dt.Columns.Contains("CCLIENTID") ? bllBase.String(oRow["CCLIENTID"]) : "",
                       CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(oRow["CCLIENTNAME"]) : "",
                       CDEALERCODE = dt.Columns.Contains("CDEALERCODE") ? bllBase.String(oRow["CDEALERCODE"]) : "",
                       CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(oRow["CFAMILY"]) : "",
                       CINTRODUCERCODE = dt.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(oRow["CINTRODUCERCODE"]) : "",
                       CRELATIONSHIPCODE = dt.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(oRow["CRELATIONSHIPCODE"]) : "",
                       CSOURCETYPE = dt.Columns.Contains("CSOURCETYPE") ? bllBase.String(oRow["CSOURCETYPE"]) : "",
                       CSUBFAMILY = dt.Columns.Contains("CSUBFAMILY") ? bllBase.String(oRow["CSUBFAMILY"]) : "",
                       CTEAMLEADER = dt.Columns.Contains("CTEAMLEADER") ? bllBase.String(oRow["CTEAMLEADER"]) : "",
                       CTERMCODE = dt.Columns.Contains("CTERMCODE") ? bllBase.String(oRow["CTERMCODE"]) : "",
                       DTRANSACTIONDATE = bllBase.DateTime(oRow["DTRANSACTIONDATE"]),
                       NGROSSBROK = dt.Columns.Contains("NGROSSBROK") ? bllBase.Double(oRow["NGROSSBROK"]) : 0,

                       NPURCHTURN = dt.Columns.Contains("NPURCHTURN") ? bllBase.Double(oRow["NPURCHTURN"]) : 0,
                       NREFUNDBROK = dt.Columns.Contains("NREFUNDBROK") ? bllBase.Double(oRow["NREFUNDBROK"]) : 0,
                       NSALESTURN = dt.Columns.Contains("NSALESTURN") ? bllBase.Double(oRow["NSALESTURN"]) : 0,
                       NSUBBROKERAGE = dt.Columns.Contains("NSUBBROKERAGE") ? bllBase.Double(oRow["NSUBBROKERAGE"]) : 0,
                       NTOTALTRADES = dt.Columns.Contains("NTOTALTRADES") ? bllBase.Double(oRow["NTOTALTRADES"]) : 0,
                       NTOTALTURN = dt.Columns.Contains("NTOTALTURN") ? bllBase.Double(oRow["NTOTALTURN"]) : 0,
                       CBranchName = dt.Columns.Contains("CBranchName") ? bllBase.String(oRow["CBranchName"]) : "",
                       Crocode = dt.Columns.Contains("Crocode") ? bllBase.String(oRow["Crocode"]) : "",
                       Croname = dt.Columns.Contains("Croname") ? bllBase.String(oRow["Croname"]) : "",
                       Czocode = dt.Columns.Contains("Czocode") ? bllBase.String(oRow["Czocode"]) : "",
                       Czoname = dt.Columns.Contains("Czoname") ? bllBase.String(oRow["Czoname"]) : "",

                       Cfamilyname = dt.Columns.Contains("Cfamilyname") ? bllBase.String(oRow["Cfamilyname"]) : "",
                       Csubfamilyname = dt.Columns.Contains("Csubfamilyname") ? bllBase.String(oRow["Csubfamilyname"]) : "",
                       Cdealername = dt.Columns.Contains("Cdealername") ? bllBase.String(oRow["Cdealername"]) : "",
                       Cteamleadername = dt.Columns.Contains("Cteamleadername") ? bllBase.String(oRow["Cteamleadername"]) : "",
                       Cintroducername = dt.Columns.Contains("Cintroducername") ? bllBase.String(oRow["Cintroducername"]) : "",
                       Crelationshipname = dt.Columns.Contains("Crelationshipname") ? bllBase.String(oRow["Crelationshipname"]) : "",

                       Cnationalheadcode = dt.Columns.Contains("Cnationalheadcode") ? bllBase.String(oRow["Cnationalheadcode"]) : "",
                       Cnationalheadname = dt.Columns.Contains("Cnationalheadname") ? bllBase.String(oRow["Cnationalheadname"]) : "",
                       Cregionalheadcode = dt.Columns.Contains("Cregionalheadcode") ? bllBase.String(oRow["Cregionalheadcode"]) : "",
                       Cregionalheadname = dt.Columns.Contains("Cregionalheadname") ? bllBase.String(oRow["Cregionalheadname"]) : "",
                       Cregionalmanagercode = dt.Columns.Contains("Cregionalmanagercode") ? bllBase.String(oRow["Cregionalmanagercode"]) : "",
                       Cregionalmanagername = dt.Columns.Contains("Cregionalmanagername") ? bllBase.String(oRow["Cregionalmanagername"]) : "",
                       Careamanagercode = dt.Columns.Contains("Careamanagercode") ? bllBase.String(oRow["Careamanagercode"]) : "",
                       Careamanagername = dt.Columns.Contains("Careamanagername") ? bllBase.String(oRow["Careamanagername"]) : "",

                       Cbranchmanagercode = dt.Columns.Contains("Cbranchmanagercode") ? bllBase.String(oRow["Cbranchmanagercode"]) : "",
                       Cbranchmanagername = dt.Columns.Contains("Cbranchmanagername") ? bllBase.String(oRow["Cbranchmanagername"]) : "",
                       Cclusterheadcode = dt.Columns.Contains("Cclusterheadcode") ? bllBase.String(oRow["Cclusterheadcode"]) : "",
                       Cclusterheadname = dt.Columns.Contains("Cclusterheadname") ? bllBase.String(oRow["Cclusterheadname"]) : "",
                       Cteammanagercode = dt.Columns.Contains("Cteammanagercode") ? bllBase.String(oRow["Cteammanagercode"]) : "",
                       Cteammanagername = dt.Columns.Contains("Cteammanagername") ? bllBase.String(oRow["Cteammanagername"]) : "",

                   }).ToList();
            }
            finally
            { }
            return _lst;
        }

        /// <summary>
        /// Returns the fixed text "DirPath" without touching any data.
        /// </summary>
        public string DirPath()
        {
           return "DirPath";
        }

        /// <summary>
        /// Reads only the first cell of the first row; an empty table throws
        /// IndexOutOfRangeException.
        /// </summary>
        Model.GetDirPath GetDirPath(DataTable dt)
        {
            Model.GetDirPath obj = new Model.GetDirPath()
            {
                DirPath = dt.Rows[0][0].ToString()
            };
            return obj;
        }

        /// <summary>
        /// Both Account_Code and Account_name must exist as columns, or the row indexer throws.
        /// </summary>
        List<Model.DBAUsers> ToCollection(DataTable dt)
        {
            List<Model.DBAUsers> _lst = null;
            try
            {
                _lst = dt.Rows.Cast<DataRow>().Select(oRow =>
                   new Model.DBAUsers
                   {
                       AccountCode = bllBase.String(oRow["Account_Code"]),
                       AccountName = bllBase.String(oRow["Account_name"])

                   }).ToList();
            }
            finally
            { }
            return _lst;
        }

        /// <summary>
        /// The firm number comes from the column "CFIRMNUMBE". cOperator falls back to "Admin" when
        /// that column is absent. CFyear comes from the current user, not the table. OrderBy is
        /// stable, so rows with the same operator keep their query order.
        /// </summary>
        List<Model.getFirmSecuritySC> ToCollection1(DataTable dt)
        {
            List<Model.getFirmSecuritySC> _lst = null;
            try
            {
                _lst = dt.Rows.Cast<DataRow>().Select(oRow =>
                   new Model.getFirmSecuritySC
                   {
                       cFirmname = bllBase.String(oRow["cFirmname"]),
                       cFirmnumber = bllBase.String(oRow["CFIRMNUMBE"]),
                       cRestrict = bllBase.String(oRow["cRestrict"]),
                       cOperator = dt.Columns.Contains("cOperator")? bllBase.String(oRow["cOperator"]):"Admin",
                       CFyear = CurrUserObj.FinancialYear
                   }).OrderBy(m => m.cOperator).ToList();
            }
            finally
            { }
            return _lst;
        }

        /// <summary>
        /// All nine columns are required. Each value is converted by the matching bllBase helper
        /// (Int32, String or DateTime) according to the model field's type.
        /// </summary>
        List<Model.ModMasterLabelSC> ToCollection2(DataTable dt)
        {
            List<Model.ModMasterLabelSC> _lst = null;
            try
            {
                _lst = dt.Rows.Cast<DataRow>().Select(oRow =>
                   new Model.ModMasterLabelSC
                   {
                       NMASTERCODE = bllBase.Int32(oRow["NMASTERCODE"]),
                       NLABELNUMBER = bllBase.Int32(oRow["NLABELNUMBER"]),
                       COLDIDENTIFIER = bllBase.String(oRow["COLDIDENTIFIER"]),
                       CLABELIDENTIFIER = bllBase.String(oRow["CLABELIDENTIFIER"]),
                       CDATATYPE = bllBase.String(oRow["CDATATYPE"]),
                       NSTARTFROM = bllBase.Int32(oRow["NSTARTFROM"]),
                       NENDTO = bllBase.Int32(oRow["NENDTO"]),
                       DSTARTFROM = bllBase.DateTime(oRow["DSTARTFROM"]),
                       DENDFROM = bllBase.DateTime(oRow["DENDFROM"])
                   }).ToList();
            }
            finally
            { }
            return _lst;
        }
    }
}
