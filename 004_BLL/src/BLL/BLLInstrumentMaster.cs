/*
 * Serves HSN tax rates, instrument rows and cheque bounce box settings, and passes saves to the
 * data layer. Each read method creates a new DAL.dalInstrumentMaster with the stored user and maps
 * the returned DataTable to model objects. It then fetches the role button list for a form and
 * packs the list through Compressor into a clsZipFile. getDosInstMast runs the same instrument
 * query, but writes an XML file or a .vsr report and zips that file instead. The insert methods
 * return the data layer's message as they receive it, while ExProcInstrumentMast throws when
 * ErrorHelper finds an error in the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;

namespace BLL
{    
    public class bllInstrumentMaster: BllDisposable
    {        
        /// <summary>
        /// Set once in the constructor and handed to every DAL object created here, so all queries
        /// and role checks run for this user.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public bllInstrumentMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region HSNMaster

        /// <summary>
        /// RoleButton comes from RolesCheck with the HSN form, save button and grid row names, and
        /// is filled only after the query and mapping have finished.
        /// </summary>
        public clsZipFile getHSNDetails(out string[] RoleButton)
        {
            DataTable _dtHSNDetails = new DataTable();
            _dtHSNDetails = new DAL.dalInstrumentMaster(CurrUserObj).getHSNMaster();
            List<getHSNMaster> lstHSNLists = GetHSNMasterList(_dtHSNDetails);

            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("frmDemat_HSN", "btnSave", "gvwRowHSNMaster");

            List<ListContainer> _CompCont = new List<ListContainer>();
            // The mapped list goes through Compressor.ExeByte and AddCollection into a
            // ListContainer list, which Execute turns into the returned clsZipFile with the flags
            // true and false.
            _CompCont = Compressor.AddCollection(
                Compressor.ExeByte(lstHSNLists));

            return Compressor.Execute<List<ListContainer>>(_CompCont, true, false);
        }

        public clsZipFile getInstrumentDetails(out string[] RoleButton)
        {            
            // These fixed arguments are flag 1, record 0, empty constants and filter, and
            // instrument "A". getDosInstMast passes the same set, so both methods read the same
            // rows.
            int nFlag = 1, tnRecordNumber = 0;
            string vConstValue1 = "",vConstValue2 = "";
            string gcFilter = "";
            string vInstrument = "A";
                        
            DataTable _dtInstrumentDetails = new DataTable();            
            _dtInstrumentDetails = new DAL.dalInstrumentMaster(CurrUserObj).getInstrument(nFlag, tnRecordNumber, vConstValue1, vConstValue2, gcFilter,vInstrument);
            List<getInstrumentMaster> lstInstrument = GetInstrumentMasterList(_dtInstrumentDetails);

            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("frmDemat_Instrument", "btnSave", "gvwRowInstrument");

            List<ListContainer> _CompCont = new List<ListContainer>();
            _CompCont = Compressor.AddCollection(
                Compressor.ExeByte(lstInstrument));

            return Compressor.Execute<List<ListContainer>>(_CompCont, true, false);
        }

        public clsZipFile getChequeBounceBoxMaster(out string[] RoleButton)
        {
            DataTable _dtChequeBounceBoxDetails = new DataTable();
            _dtChequeBounceBoxDetails = new DAL.dalInstrumentMaster(CurrUserObj).getChequeBounceBoxMaster();
            List<getCheqBounceBoxMaster> lstChequeBounceBox = GetChequeBounceBoxList(_dtChequeBounceBoxDetails);

            RoleButton = null;
            // The role check reuses the HSN form and grid names, so this screen gets the same
            // button rights as the HSN screen.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("frmDemat_HSN", "btnSave", "gvwRowHSNMaster");

            List<ListContainer> _CompCont = new List<ListContainer>();
            _CompCont = Compressor.AddCollection(
                Compressor.ExeByte(lstChequeBounceBox));
            return Compressor.Execute<List<ListContainer>>(_CompCont, true, false);

        }

        private List<getHSNMaster> GetHSNMasterList(DataTable _dtHSNDetails)
        {
            List<getHSNMaster> Clist = null;
            // Each numeric column goes through bllBase.Double, so codes and percentages arrive as
            // doubles; the names are those the HSN query selects (it gives no separate SAC code).
            Clist = _dtHSNDetails.Rows.Cast<DataRow>().Select(r => new getHSNMaster
            {
                NHSNCODE = bllBase.Double(r["Code"]),
                NSACCODE = BLLConverter.GetDouble(r, "NSACCODE"),
                NCGSTPERCENT = bllBase.Double(r["CGST"]),
                NSGSTPERCENT = bllBase.Double(r["SGST"]),
                NIGSTPERCENT = bllBase.Double(r["IGST"]),
                NUGSTPERCENT = bllBase.Double(r["UTGST"]),
            }).ToList();
            return Clist;
        }

        /// <summary>
        /// The code column becomes CBOXSERIES through bllBase.String with the true flag, and both
        /// counts go through bllBase.Int32.
        /// </summary>
        private List<getCheqBounceBoxMaster> GetChequeBounceBoxList(DataTable _dtChequeBounceBoxDetails)
        {
            List<getCheqBounceBoxMaster> Clist = null;
            Clist = _dtChequeBounceBoxDetails.Rows.Cast<DataRow>().Select(r => new getCheqBounceBoxMaster
            {
                CBOXSERIES = bllBase.String(r["code"], true),
                NBOXFULL = bllBase.Int32(r["NBOXFULL"]),
                NTOTALENTRIESALLOWED = bllBase.Int32(r["NTOTALENTRIESALLOWED"]),
            }).ToList();
            return Clist;
        }

        /// <summary>
        /// No checks are made here, and the data layer's message is returned even when it reports a
        /// failure, unlike ExProcInstrumentMast.
        /// </summary>
        public string InsertHSNDetails(double nHSNCode, double nSACCode, double nCGSTPercent, double nSGSTPercent, double nIGSTPercent, double nUGSTPercent,string UserAction)
        {
            string sMessage = string.Empty;
            sMessage = new DAL.dalInstrumentMaster(CurrUserObj).InsertHSNDetails(nHSNCode, nSACCode, nCGSTPercent, nSGSTPercent,nIGSTPercent,nUGSTPercent, UserAction);
            return sMessage;
        }

        public string InsertUpdateChqBox(string cboxseries, int nboxfull, int ntotalentriesallowed,string UserAction)
        {
            string sMessage = string.Empty;
            sMessage = new DAL.dalInstrumentMaster(CurrUserObj).InsertUpdateChqBox(cboxseries, nboxfull, ntotalentriesallowed, UserAction);
            return sMessage;
        }
        #endregion

        #region InstrumentMaster

        /// <summary>
        /// All three columns are read as strings, and the list is then ordered by INSTRUMENT. For
        /// example, rows "CHQ" and "BANK" come back as "BANK" and then "CHQ".
        /// </summary>
        private List<getInstrumentMaster> GetInstrumentMasterList(DataTable lstInstruMast)
        {
            List<getInstrumentMaster> Clist = null;
            Clist = lstInstruMast.Rows.Cast<DataRow>().Select(r => new getInstrumentMaster
            {
                INSTRUMENT = bllBase.String(r["INSTRUMENT"], true),
                EXPIRYDAY = bllBase.String(r["EXPIRYDAY"], true),
                SHORTVALUE = bllBase.String(r["SHORTVALUE"], true),
            }).OrderBy(r => r.INSTRUMENT).ToList();
            return Clist;
        }

        /// <summary>
        /// tnFileType 2 writes XML. Any other value builds a Ledger report, and tcReportselect
        /// picks from 0, 1 and 3. If the query returns no rows, the method returns null and sets
        /// p_OutputType to "".
        /// </summary>
        public clsZipFile getDosInstMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname,out string p_OutputType)
        {
            try
            {
                int nFlag = 1, tnRecordNumber = 0;
                string vConstValue1 = "", vConstValue2 = "";
                string gcFilter = ""; 
                string vInstrument = "A";

                DataTable _dtInstrumentDetails = new DataTable();
                _dtInstrumentDetails = new DAL.dalInstrumentMaster(CurrUserObj).getInstrument(nFlag, tnRecordNumber, vConstValue1, vConstValue2, gcFilter, vInstrument);

                if (tnFileType == 2) //Xml
                {
                    if (_dtInstrumentDetails.Rows.Count != 0)
                    {
                        string vFilePath = "";
                        // A new GUID string becomes the XML file name, and the same string is
                        // handed back in p_OutputType.
                        vFilePath = System.Guid.NewGuid().ToString();

                        // Sorting DefaultView and then calling ToTable gives a copy in INSTRUMENT
                        // order, while the rows of the original table stay in query order.
                        _dtInstrumentDetails.DefaultView.Sort = "INSTRUMENT";

                        XmlFileWriter.DataTableToXml(_dtInstrumentDetails.DefaultView.ToTable(), vFilePath, true);
                        p_OutputType = vFilePath;
                        return ServerZip.fnZipData(vFilePath);
                    }
                }
                else
                {
                    if (_dtInstrumentDetails.Rows.Count != 0)
                    {
                        dosInstrumentMaster.Ledger _objLedger = new dosInstrumentMaster.Ledger(CurrUserObj);
                        _objLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                        // With "inst" the file is "inst.vsr", and with "" it is
                        // "getInstrumentMaster.vsr". A null name is not equal to "", so it yields
                        // ".vsr".
                        _objLedger.tcOutputfile = (tcfilename == "") ? "getInstrumentMaster.vsr" : (tcfilename + ".vsr");
                        _objLedger.tnTotcopies = tncopies;

                        // For example, tnFileType 4 falls through to an empty report selection.
                        _objLedger.tcReportselect = (tnFileType == 0) ? "InstrumentMast" :
                            (tnFileType == 1) ? "ChequeBox" : (tnFileType == 3) ? "ConfirmText" : "";

                        _objLedger.gcFirmname = tcFirmname;

                        _dtInstrumentDetails.DefaultView.Sort = "INSTRUMENT";  //DataTable Sort                

                        _objLedger.PrintBody(_dtInstrumentDetails.DefaultView.ToTable()); //PrintBody
                        p_OutputType = "";
                        // In this branch p_OutputType stays "", so the caller can tell a report
                        // from an XML export by whether that value is empty.
                        return ServerZip.fnZipData(_objLedger.tcOutputfile);
                    }
                }
                // Reached only when the query returned no rows, in either branch.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        

        /// <summary>
        /// When HasError reports an error, an exception is thrown with its text. Otherwise sError
        /// is returned as HasError left it, and _ResultMsg itself is never returned.
        /// </summary>
        public string ExProcInstrumentMast(InstrumentMaterParam vGetProcsInstruMastParam, string UserAction)
        {
            string _ResultMsg = new DAL.dalInstrumentMaster(CurrUserObj).ExProcInstrumentMast(vGetProcsInstruMastParam, UserAction);
            string sError = string.Empty;
            if (DAL.ErrorHelper.HasError(_ResultMsg, out sError)) throw new Exception(sError);
            return sError;
        }

        #endregion
    }
}
