/*
 * Reads, saves and prints ISIN master data by calling the DAL classes and packing the results for
 * the caller. Saving goes through ExProcISINMast, which turns an error result into an exception.
 * The two read methods turn DataTables into typed lists sorted by FIBSACCT and return them as
 * compressed collections. GetDosISINMaster picks one filter from the form flags, loads the rows
 * and writes either an XML file or a DOS ledger file, then zips it. The only state shared between
 * calls is the user object given to the constructor, which is handed to every DAL object each
 * method creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Model;
using DAL;
using System.Xml.Serialization;
 

namespace BLL
{
    public class bllISINMaster : BllDisposable
    {
        /// <summary>
        /// User context set once in the constructor and passed to every DAL object these methods
        /// create.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllISINMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region ISINMaster Save

         
        /// <summary>
        /// The DAL returns a result string that ErrorHelper.HasError checks. If it reports an
        /// error, its message becomes the exception text. Otherwise the caller gets the message
        /// HasError wrote out, not the raw DAL result.
        /// </summary>
        public string ExProcISINMast(ISINMasterParam vGetProcISINMasterParam, string UserAction)
        {
            string _Result = new DAL.dalISINMaster(CurrUserObj).ExProcISINMast(vGetProcISINMasterParam, UserAction);
            string _Message = string.Empty;
            if (DAL.ErrorHelper.HasError(_Result, out _Message))
            {
                throw new Exception(_Message);
            }
            return _Message;
        }
        #endregion

        #region BIND ALPHABET - SELECT FROM REGION
        /// <summary>
        /// Maps each row to GetListISINMaster. Every column read here must exist in the table or
        /// the DataRow indexer throws. An empty table gives an empty list.
        /// </summary>
        private List<GetListISINMaster> ToListGetListISINMaster(DataTable _DataTable)
        {
            List<GetListISINMaster> _List = null;
            try
            {
                // ISINDEFAULT is read as an integer, and only the value 1 becomes the text
                // "DEFAULT". For example, 1 gives "DEFAULT", while 0 or 2 give an empty string.
                _List = _DataTable.Rows.Cast<DataRow>().Select(_DataRow => new GetListISINMaster
                {
                    OOWNCODE = bllBase.String(_DataRow["OOWNCODE"]),
                    ISINCODE = bllBase.String(_DataRow["ISINCODE"]),
                    ISINTYPE = bllBase.String(_DataRow["ISINTYPE"]),

                    ISINDEFAULT = bllBase.Int32(_DataRow["ISINDEFAULT"])==1?"DEFAULT":"",
                    ISINSERIES = bllBase.String(_DataRow["ISINSERIES"]),
                    FIBSACCT = bllBase.String(_DataRow["FIBSACCT"]),
                    INSTRUMENTTYPE = bllBase.String(_DataRow["INSTRUMENTTYPE"]),
                }).ToList();
            }
            finally
            {
 
            }

            return _List;
        }

        /// <summary>
        /// OOWNCODE and FIBSACCT must be present. CSYMBOL and EXPIRYDATE are checked per table, so
        /// either DAL source can feed this mapper.
        /// </summary>
        private List<GetCompanyListTbl> ToListGetCompanyListTbl(DataTable _DataTable)
        {
            List<GetCompanyListTbl> _List = null;
            try
            {
                // When a column is absent, CSYMBOL falls back to an empty string and EXPIRYDATE to
                // the current time. NSelect always starts false, so every row begins unselected.
                _List = _DataTable.Rows.Cast<DataRow>().Select(_DataRow => new GetCompanyListTbl
                {
                    OOWNCODE = bllBase.String(_DataRow["OOWNCODE"]),
                    FIBSACCT = bllBase.String(_DataRow["FIBSACCT"]),

                    CSYMBOL = _DataTable.Columns.Contains("CSYMBOL") ? bllBase.String(_DataRow["CSYMBOL"]) : "",
                    EXPIRYDATE = _DataTable.Columns.Contains("EXPIRYDATE") ? bllBase.DateTime(_DataRow["EXPIRYDATE"]) : System.DateTime.Now,
 
                    NSelect=false,
                }).ToList();
            }
            finally
            {

            }
            return _List;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null input returns null.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region BIND FORM - ISIN MASTER PREVIEW
        /// <summary>
        /// Loads ISIN rows with fixed options, the caller's filter and the owner code from AppBase,
        /// then sorts them by FIBSACCT. It also fills RoleButton with the role check result and
        /// returns two payloads: the ISIN list first, then the firm master list.
        /// </summary>
        public clsZipFile GetISINMasterDetails(string tcMainstring, out string[] RoleButton)
        {
            try
            {
                int pnSaveoption = 1;
                int pnCflag = 0;
                string pcSortvariable = string.Empty;
                string pcReportcondition = string.Empty;
                string OOWNCODE = AppBase.OOWNCODEHSBC;
                int pnSortKeytype = 3;
                System.Data.DataTable _DataTable = new System.Data.DataTable();
                DAL.dalISINMaster _dalobj = new DAL.dalISINMaster(this.CurrUserObj);
                _DataTable = _dalobj.getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, tcMainstring, pcReportcondition, OOWNCODE, pnSortKeytype);
                // The ISIN rows must be converted here, before _DataTable is reused below for the
                // firm master data.
                List<GetListISINMaster> list = ToListGetListISINMaster(_DataTable);
                List<GetListISINMaster> list_getlist =  list.OrderBy(_E => _E.FIBSACCT).ToList();
                #region Rolescheck
                DAL.dalLDClassLibrary _dalRolesobj = new DAL.dalLDClassLibrary(this.CurrUserObj);

                // This overwrites the ISIN table, which is safe only because it has already been
                // converted into list.
                _DataTable = _dalRolesobj.GetFirmMaster("");

                RoleButton = null;
                RoleButton = _dalRolesobj.RolesCheck("ISINMasterNew", "UdsOwnLink", "TblOnUdsOwn");
                #endregion

                List<GetFirmMaster> _getfirmmaster = bllCommon.FillGetFirmMasterSC(_DataTable);
                List<ListContainer> collection = new List<ListContainer>();
                // The byte arrays are packed in a fixed order, ISIN list then firm master list, so
                // whatever unpacks them depends on that order.
                collection = Compressor.AddCollection(new Byte[][]{
                    Compressor.ExeByte(list_getlist),
                    Compressor.ExeByte(_getfirmmaster),

                });
                return Compressor.Execute(collection, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region FILL - BIND COMPANY SELECTION
        /// <summary>
        /// Fills the company selection list from one of two sources, depending on the filter text,
        /// and returns a single compressed payload.
        /// </summary>
        public clsZipFile Getcompanylisttbl(int tnAngleselection, string tcMainstring)
        {
            try
            {
                DataTable _DataTable = new System.Data.DataTable();
                DAL.dalISINMaster _dalobj = new DAL.dalISINMaster(this.CurrUserObj);
              
                int pnSaveoption = 0;
                String pcProc = string.Empty;
                String pcReportcondition = string.Empty;
                String pcAdditionalcond = string.Empty;

                List<GetCompanyListTbl> _list = new List<GetCompanyListTbl>();

                // If the filter contains either exclusion fragment, the stored procedure path is
                // used instead of getcompanylisttable. Only the first fragment is removed. For
                // example, "hbd.FIBSACCT<>'10888' AND x=1" becomes "x=1", while the second
                // fragment stays in the filter.
                if (tcMainstring.Contains("hbd.FIBSACCT<>'10888' AND ") || tcMainstring.Contains("hbd.FIBSACCT<> '10011888'"))
                {
                    if (tcMainstring.Contains("hbd.FIBSACCT<>'10888' AND "))
                    {
                        tcMainstring = tcMainstring.Replace("hbd.FIBSACCT<>'10888' AND ", "");
                    }
                    // The firm number and filter are quoted with SqlQuote before being placed
                    // inside the EXEC text. 'All' is passed as a fixed second argument.
                    _DataTable = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable("EXEC SP_CDSSelectCluster '" + SqlQuote(this.CurrUserObj.FirmNumber) + "','All','" + SqlQuote(tcMainstring) + "'", true);
                }
                else
                {
                    _DataTable = _dalobj.getcompanylisttable(tnAngleselection, pnSaveoption, pcProc, pcReportcondition, tcMainstring, pcAdditionalcond);
                }
                // Both paths go through the same mapper, which tolerates the optional CSYMBOL and
                // EXPIRYDATE columns, and the list is then sorted by FIBSACCT.
                _list = ToListGetCompanyListTbl(_DataTable).OrderBy(_E => _E.FIBSACCT).ToList();
                List<ListContainer> collection = new List<ListContainer>();
                collection = Compressor.AddCollection(new Byte[][]{
                    Compressor.ExeByte(_list),
                });
                return Compressor.Execute(collection, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Print Code
        /// <summary>
        /// Records the option history first, then loads the rows chosen by the form flags and
        /// writes them out. It returns a zip of an XML file when tnFileType is 2 and of a DOS file
        /// otherwise. It returns null when no rows were loaded.
        /// </summary>
        public clsZipFile GetDosISINMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr,
            int tncopies, int tnFileType, int redAlpha, int redRange, int redUds,
            int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            try
            {
                string Section = "ISIN";
                string KeyName = "ReportECN";
                int Num = 53;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(KeyName, Section, Num, "XML", "", "", 0, true, 1);
                // All free-text inputs are quoted before they are concatenated into the filters
                // below.
                ctxtAlphaSelFrom = SqlQuote(ctxtAlphaSelFrom);
                ctxtAlphaSelTo = SqlQuote(ctxtAlphaSelTo);
                ctxtCompNamFrom = SqlQuote(ctxtCompNamFrom);
                ctxtCompNamTo = SqlQuote(ctxtCompNamTo);
                UDSstr = SqlQuote(UDSstr);
                #region Comment
                int pnSaveoption = 1, pnCflag = 0;
                string pcSortvariable = "";
                string pcReportcondition = "";
                string OOWNCODE = AppBase.OOWNCODEHSBC;
                int pnSortKeytype = 3;

                DataTable _DataTable = new System.Data.DataTable();


                // Within each branch the flag checks are mutually exclusive, so at most one query
                // runs: chkEntAcc 1 or 0, then chkAlphaSel 0 or 1, then redRange 1 or 0 with
                // redUds 1. If no case matches, for example because a range bound is empty or
                // redAlpha is neither 0 nor 1, the table stays empty and the method returns null.
                if (redAlpha == 1)
                {
                    if (chkEntAcc == 1)
                    {
                        // With redAlpha set to 1, the whole-account case also matches rows with
                        // the fixed owner code. The redAlpha 0 branch keeps only the OOWNTYPE
                        // condition.
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, "hbd.OOWNCODE='" + OOWNCODE + "'or h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                    {
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, " hb.OOWNCODE>='" + ctxtAlphaSelFrom + "' AND hb.OOWNCODE<='" + ctxtAlphaSelTo + "'or h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                    {
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, "hb.FIBSACCT>='" + ctxtCompNamFrom + "' and hb.FIBSACCT<='" + ctxtCompNamTo + "'or h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                    {
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, " hb.FIBSACCT='" + UDSstr + "' or h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                }
                else if (redAlpha == 0)
                {
                    if (chkEntAcc == 1)
                    {
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, "h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                    {
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, " hb.OOWNCODE>='" + ctxtAlphaSelFrom + "' AND hb.OOWNCODE<='" + ctxtAlphaSelTo + "' or h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                    {
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, "hb.FIBSACCT>='" + ctxtCompNamFrom + "' and hb.FIBSACCT<='" + ctxtCompNamTo + "' or h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                    {
                        _DataTable = new DAL.dalISINMaster(CurrUserObj).getIsinmaster(pnSaveoption, pnCflag, pcSortvariable, "hb.FIBSACCT='" + UDSstr + "' or h.OOWNTYPE=-2", pcReportcondition, OOWNCODE, pnSortKeytype);
                    }
                }
                #endregion

                // Type 2 writes the table as XML under a new GUID name. That name is returned
                // through p_OutputType so the caller can find the file.
                if (tnFileType == 2)
                {
                    if (_DataTable.Rows.Count != 0)
                    {
                        string rs = string.Empty;
                        rs = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(_DataTable, rs, true);
                        p_OutputType = rs;
                        return ServerZip.fnZipData(rs);
                    }
                }
                else
                {
                    if (_DataTable.Rows.Count != 0)
                    {
                        ISINDosPrint.Ledger _cmn_Ldgr = new ISINDosPrint.Ledger(CurrUserObj);
                        // An empty file name falls back to "ISINMast.dos"; otherwise ".dos" is
                        // appended, so "rep" becomes "rep.dos".
                        _cmn_Ldgr.tcOutputfile = tcfilename == "" ? "ISINMast.dos" : tcfilename + ".dos";
                        _cmn_Ldgr.tnTotcopies = tncopies;
                        _cmn_Ldgr.gcFirmname = tcFirmname;
                        // Layout codes: 0 gives PORTRAIT, 1 gives LANDSCAPE, 3 gives NPORTRAIT,
                        // and any other non-XML type gives an empty string.
                        _cmn_Ldgr.tcReportselect = tnFileType == 0 ? "PORTRAIT" : tnFileType == 1 ? "LANDSCAPE" : tnFileType == 3 ? "NPORTRAIT" : "";
                        _cmn_Ldgr.gcFinancialyear = CurrUserObj.FinancialYear;
                        // PrintBody must run after all the ledger settings above are assigned,
                        // because the zip is built from tcOutputfile right after it.
                        _cmn_Ldgr.PrintBody(_DataTable);
                        p_OutputType = "";
                        return ServerZip.fnZipData(_cmn_Ldgr.tcOutputfile);
                    }
                }
                // Reached when the query returned no rows or no filter case matched, so there is
                // nothing to zip.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
