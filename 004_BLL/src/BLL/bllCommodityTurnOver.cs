/*
 * Serves commodity turnover records, meaning stamp, delivery-stamp and VAT rates by quantity band.
 * It reads DataSets and DataTables through dalCommodityTurnOver and DAL.dalLDClassLibrary, maps
 * the rows into model lists with the private Fill helpers, and packs those lists into a clsZipFile
 * with Compressor. The view and browse methods first write an option-history entry, and the view
 * also returns role buttons. The update method forwards parameters and turns an error-bearing
 * return string into an exception. The report method either dumps rows to XML or prints them
 * through a text-report template, then zips the resulting file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using Model;
using DAL;
namespace BLL
{
    /// <summary>
    /// Business-layer facade for commodity turnover; each DAL or report object it creates receives
    /// the current user held by the instance.
    /// </summary>
    public class bllCommodityTurnOver : BllDisposable
    {

        #region Constructor
        /// <summary>
        /// Backing store for CurrUserObj; set once in the constructor and passed to every DAL and
        /// report object built here.
        /// </summary>
        private Model.modUser __CurrUserObj;
        public bllCommodityTurnOver(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj
        {
            get { return this.__CurrUserObj; }
            set { this.__CurrUserObj = value; }
        }
        #endregion

        #region Get Method
        /// <summary>
        /// Returns a zip holding three serialized lists: master rows, detail bands and
        /// max-brokerage values. vCount comes from the DAL out parameter, or from the DataSet when
        /// a count table is present.
        /// </summary>
        public Model.clsZipFile GetCommodityTurnOverView(int? vRecordnumber, bool AllRecords, out int vCount
           , bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            string SystemName = Global.gcSystemNameForSYSTEM_AUDIT_TRAIL + tcOptionType + Global.gcWebLog;
            string FormName = Global.gcFormNameForCOMMODITY_TURN_OVER;
            int FormId = 1996;

            // Writes a browse entry to option history before any data is read, using the same form
            // id as the browse method.
            int Audit = new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(FormName, SystemName, FormId, Global.gcBrowse, "", "",
                0, true, 1);
            RoleButton = null;
            // The role check result leaves through the RoleButton out parameter so the caller can
            // enable form buttons.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Global.gcFormNameForCOMMODITY_TURN_OVER, Global.gcControlNameForEmpty, "");
            DataSet ds = new dalCommodityTurnOver(CurrUserObj).GetCommodityTurnOverView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);

            // A three-table result has the shape [master, count, details], and the first cell of
            // table 1 replaces the count set by the DAL.
            if (ds.Tables.Count == 3)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<GetCommodityTurnOver> vGetCommodityTurnOver = Fillmain(ds.Tables[0]);

            List<GetCommodityTurnOverDetails> vGetCommodityTurnOverDetails = null;
            
            // With a positive count, details come from table 2 in the three-table shape and from
            // table 1 otherwise. With zero count, details are read only when master rows exist;
            // otherwise the list stays null and null is passed to ExeByte.
            if (vCount > 0)
            {
                if (ds.Tables.Count == 3) 
                {
                    vGetCommodityTurnOverDetails = FillCommodityTurnOverDetails(ds.Tables[2]);
                }
                else
                {
                    vGetCommodityTurnOverDetails = FillCommodityTurnOverDetails(ds.Tables[1]);
                }
            }
            else
            {
                if (ds.Tables[0].Rows.Count != 0)
                {
                    // In the zero-count path, table 1 is taken as the details table, which assumes
                    // the DataSet has no count table.
                    vGetCommodityTurnOverDetails = FillCommodityTurnOverDetails(ds.Tables[1]);
                }
            }
            // Maximum brokerage allowed is fetched by a separate DAL call, and only its first
            // table is used.
            DataSet ad = new dalCommodityTurnOver(CurrUserObj).GetCommodityTurnOverOtherDetails();
            List<GetCommodityTurnOverMaxBrokAllowed> vGetCommodityTurnOverMaxBrokAllowed = FillCommodityTurnOverMaxBrokAllowed(ad.Tables[0]);
            #region Compressed
            List<ListContainer> lstContainer = new List<ListContainer>();
            // The client must unpack the arrays in this order: master, details, then max
            // brokerage.
            lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(vGetCommodityTurnOver), Compressor.ExeByte(vGetCommodityTurnOverDetails)
                , Compressor.ExeByte(vGetCommodityTurnOverMaxBrokAllowed) });
            return Compressor.Execute(lstContainer);

            #endregion

        }

        /// <summary>
        /// Maps each master row to a GetCommodityTurnOver; an empty table yields an empty list.
        /// </summary>
        private List<GetCommodityTurnOver> Fillmain(DataTable dt)
        {
            List<GetCommodityTurnOver> lstGetCommodityTurnOver = null;

            try
            {
                // CHARGECODE is filled from the CSTAMPCODE column, so both properties carry the
                // same value. The stamp code uses StringWithoutTrim while the other text columns
                // use String.
                lstGetCommodityTurnOver = dt.Rows.Cast<DataRow>().Select(dr => new GetCommodityTurnOver()
                {
                    CSTAMPCODE = bllBase.StringWithoutTrim(dr["CSTAMPCODE"], true),
                    CHARGECODE = bllBase.StringWithoutTrim(dr["CSTAMPCODE"], true),
                    CSTAMPDESC = bllBase.String(dr["CSTAMPDESCRIPTION"], true),
                    CCOMPCODE = bllBase.String(dr["CCOMPCODE"], true),
                    CCOMPNAME = bllBase.String(dr["CCOMPNAME"], true),
                    CDESCRIPTION = bllBase.String(dr["CDESCRIPTION"], true),
                    CCHARGEON = bllBase.String(dr["CCHARGEON"], true),
                    NROWNUMBER = bllBase.Int32(dr["ROWNUMBER"])

                }).ToList();
            }
            finally
            { }
            return lstGetCommodityTurnOver;
        }

        /// <summary>
        /// Maps detail rows, one per quantity band from NSTARTQTY to NENDQTY, with their rate
        /// fields and a ROWID string.
        /// </summary>
        private List<GetCommodityTurnOverDetails> FillCommodityTurnOverDetails(DataTable dt)
        {
            List<GetCommodityTurnOverDetails> lstCommodityTurnOverDetails = null;

            try
            {
                lstCommodityTurnOverDetails = dt.Rows.Cast<DataRow>().Select(dr => new GetCommodityTurnOverDetails()
                {
                    CSTAMPCODE = bllBase.StringWithoutTrim(dr["CSTAMPCODE"], true),
                    CCOMPCODE = bllBase.String(dr["CCOMPCODE"], true),
                    NSTARTQTY = bllBase.Double(dr["NSTARTQTY"]),
                    NENDQTY = bllBase.Double(dr["NENDQTY"]),
                    NSTAMPRATE = bllBase.Double(dr["NSTAMPRATE"]),
                    CSTAMPINRS = bllBase.String(dr["CSTAMPINRS"], true),
                    NDELSTAMPRATE = bllBase.Double(dr["NDELSTAMPRATE"]),
                    CDELSTAMPINRS = bllBase.String(dr["CDELSTAMPINRS"], true),
                    NVATRATE = bllBase.Double(dr["NVATRATE"]),
                    CVATINRS = bllBase.String(dr["CVATINRS"], true),
                    ROWID = bllBase.String(dr["ROWID"], true)
                }).ToList();
            }
            finally
            { }
            return lstCommodityTurnOverDetails;
        }

        /// <summary>
        /// Maps each row's MAXBROKALLOWED column to a single-field object.
        /// </summary>
        private List<GetCommodityTurnOverMaxBrokAllowed> FillCommodityTurnOverMaxBrokAllowed(DataTable dt)
        {
            List<GetCommodityTurnOverMaxBrokAllowed> lstCommodityTurnOverMaxBrokAllowed = null;

            try
            {
                lstCommodityTurnOverMaxBrokAllowed = dt.Rows.Cast<DataRow>().Select(dr => new GetCommodityTurnOverMaxBrokAllowed()
                {
                   
                    MAXBROKALLOWED = bllBase.Double(dr["MAXBROKALLOWED"])
                    }).ToList();
            }
            finally
            { }
            return lstCommodityTurnOverMaxBrokAllowed;
        }


        /// <summary>
        /// Lists distinct charge codes and internal descriptions from fin_charge_mast, limited to
        /// owners whose firm number matches the current user's. The result is returned as a
        /// one-list zip.
        /// </summary>
        public Model.clsZipFile GetCommodityTurnOverExtraDetail()
        {
            DataTable dt = null;

            string lcSQL = string.Empty;
            lcSQL = "select distinct CHARGECODE,INTERNALDESCRIPTION from fin_charge_mast";
            // The firm number is converted to a string and single quotes are doubled before it is
            // inlined into the SQL literal.
            lcSQL = lcSQL + " " + "where ownercode in" + "(select ownercode from SM_OWNER where FIRMNO" +
                 "='" + (Convert.ToString(CurrUserObj.FirmNumber) ?? "").Replace("'", "''") + "')";

            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);

            List<GetCommodityTurnOverExtraDetails> vGetCommodityTurnOverExtraDetails = FillCommodityTurnOverExtraDetails(dt);

            List<ListContainer> lstContainer = new List<ListContainer>();
            lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(vGetCommodityTurnOverExtraDetails) });
            return Compressor.Execute(lstContainer);
        }
        /// <summary>
        /// Maps charge-code rows; CHARGECODE is read without trimming, unlike INTERNALDESCRIPTION.
        /// </summary>
        private List<GetCommodityTurnOverExtraDetails> FillCommodityTurnOverExtraDetails(DataTable dt)
        {
            List<GetCommodityTurnOverExtraDetails> lstGetCommodityTurnOverExtraDetails = null;

            try
            {
                lstGetCommodityTurnOverExtraDetails = dt.Rows.Cast<DataRow>().Select(dr => new GetCommodityTurnOverExtraDetails()
                {
                    CHARGECODE = bllBase.StringWithoutTrim(dr["CHARGECODE"], true),
                    INTERNALDESCRIPTION = bllBase.String(dr["INTERNALDESCRIPTION"], true)
                }).ToList();
            }
            finally
            { }
            return lstGetCommodityTurnOverExtraDetails;
        }
        #endregion

        #region Update Method
        /// <summary>
        /// Returns the DAL result string unchanged unless ErrorHelper.HasError extracts an error
        /// from it. In that case an Exception carrying the extracted text is thrown instead.
        /// </summary>
        public string GetCommodityTurnOverUpdate(Model.CommodityTurnOverParam vCommodityTurnOverParam, string UserAction)
        {
            string llReturn = new dalCommodityTurnOver(CurrUserObj)
                      .GetCommodityTurnOverUpdate(vCommodityTurnOverParam,UserAction);
            string vError = string.Empty;
            if (ErrorHelper.HasError(llReturn, out vError))
            {
                throw new Exception(vError);
            }
            return llReturn;
        }
        #endregion

        #region Browse Method

        /// <summary>
        /// Browse lookup: records the same option-history entry as the view, queries with the main
        /// and sub strings, and returns one compressed list. p_Error is passed by reference so the
        /// DAL can report an error message.
        /// </summary>
        public Model.clsZipFile GetCommodityTurnOverBrowse(string tcMainstring, string tcSubstring
           , string tcOptionType, ref string p_Error)
        {
            string SystemName = Global.gcSystemNameForSYSTEM_AUDIT_TRAIL + tcOptionType + Global.gcWebLog;
            string FormName = Global.gcFormNameForCOMMODITY_TURN_OVER;
            int FormId = 1996;

            int Audit = new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(FormName, SystemName, FormId, Global.gcBrowse, "", "",
                0, true, 1);
            DataTable dt = null;

            dt = new dalCommodityTurnOver(CurrUserObj).GetCommodityTurnOverBrowse(tcMainstring, tcSubstring, ref p_Error);
            List<GetCommodityTurnOverBrowse> lstGetCommodityTurnOverBrowse = Fillall(dt);
            #region Compressed
            List<ListContainer> lstContainer = new List<ListContainer>();
            lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstGetCommodityTurnOverBrowse) });
            return Compressor.Execute(lstContainer);

            #endregion

        }

        /// <summary>
        /// Maps browse rows. Output names differ from column names: CLEVISAPPLICABLE reads
        /// CCHARGEON, and NSTARTQUANTITY and NENDQUANTITY read NSTARTQTY and NENDQTY.
        /// </summary>
        private List<GetCommodityTurnOverBrowse> Fillall(DataTable dt)
        {
            List<GetCommodityTurnOverBrowse> lstGetCommodityTurnOver = null;

            try
            {
                lstGetCommodityTurnOver = dt.Rows.Cast<DataRow>().Select(dr => new GetCommodityTurnOverBrowse()
                {
                    OOWNCODE = bllBase.String(dr["OOWNCODE"], true),
                    CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                    CSTAMPCODE = bllBase.StringWithoutTrim(dr["CSTAMPCODE"], true),
                    CSTAMPDESC = bllBase.String(dr["CSTAMPDESCRIPTION"], true),
                    CCOMPCODE = bllBase.String(dr["CCOMPCODE"], true),
                    CCOMPNAME = bllBase.String(dr["CCOMPNAME"], true),
                    CLEVISAPPLICABLE = bllBase.String(dr["CCHARGEON"], true),
                    CDESCRIPTION = bllBase.String(dr["CDESCRIPTION"], true),
                    NSTARTQUANTITY = bllBase.Double(dr["NSTARTQTY"]),
                    NENDQUANTITY = bllBase.Double(dr["NENDQTY"]),
                    NSTAMPRATE = bllBase.Double(dr["NSTAMPRATE"]),
                    CSTAMPINRS = bllBase.String(dr["CSTAMPINRS"], true),
                    NDELSTAMPRATE = bllBase.Double(dr["NDELSTAMPRATE"]),
                    CDELSTAMPINRS = bllBase.String(dr["CDELSTAMPINRS"], true),
                    NVATRATE = bllBase.Double(dr["NVATRATE"]),
                    CVATINRS = bllBase.String(dr["CVATINRS"], true)
                }).ToList();
            }
            finally
            { }
            return lstGetCommodityTurnOver;
        }
        /// <summary>
        /// Produces a printable or tabular export of browse rows. p_OutputType is the XML file's
        /// GUID in table mode and empty otherwise.
        /// </summary>
        public Model.clsZipFile GetDosCommodityTurnOver(string tcMainstring,string tcfilename,int tncopies,int tnFileType,string tcStartCode,string tcEndCode,out string p_OutputType)
        {
            try
            {
                // Picks the template from the file type: Normal uses Rcommoditytno1.frx, Detailed
                // uses Rcommoditytno4.frx, and any other value, Table included, uses
                // RCommodityTurn.frx.
                string lcReport = (tnFileType == (int)Global.enumBrowseReportDosDetail.Normal)
                        ? "Rcommoditytno1.frx" : ((tnFileType == (int)Global.enumBrowseReportDosDetail.Detailed) ? "Rcommoditytno4.frx" : "RCommodityTurn.frx");

                string p_Error = "";

                System.Data.DataTable dt = new DataTable();
                // tcStartCode is passed as the browse substring argument.
                dt = new dalCommodityTurnOver(CurrUserObj).GetCommodityTurnOverBrowse(tcMainstring, tcStartCode, ref p_Error);

                // Table mode writes the DataTable to an XML file named by a new GUID and zips that
                // file. An empty result throws gcNoRecordMatch instead of returning.
                if(tnFileType==(int)Global.enumBrowseReportDosDetail.Table)
                {
                    if (dt.Rows.Count > 0)
                    {
                        string lcGuid = "";
                        lcGuid = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dt, lcGuid, true);
                        p_OutputType = lcGuid;

                        return ServerZip.fnZipData(lcGuid);
                    }
                    else
                    {
                        throw new Exception(Global.gcNoRecordMatch);
                    }
                   
                }
                // Non-table modes render the rows through the Ledger report into a .txt file, then
                // zip that file.
                if (dt.Rows.Count > 0)
                {
                    DosCommodityTurnOver.Ledger dcontrols = new DosCommodityTurnOver.Ledger(CurrUserObj);
                    dcontrols.tcReportselect = lcReport;
                    // Only the file-name part of tcfilename is kept, so any directory is dropped.
                    // For example, "out/rep" becomes "rep.txt", and null becomes ".txt".
                    dcontrols.tcOutputfile = System.IO.Path.GetFileName(tcfilename ?? "") + ".txt";
                    dcontrols.tnTotcopies=tncopies;
                    dcontrols.PrintBody(dt);
                    p_OutputType = "";
                    return ServerZip.fnZipData(dcontrols.tcOutputfile);
                }
                // When there are no rows in a non-table mode, null is returned with an empty
                // output type; unlike table mode, no exception is raised.
                p_OutputType = "";
                return null;
                
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns raw browse rows for printing, with no audit entry and no mapping. The filter and
        /// order-by values fill the DAL's main and sub string arguments, and any DAL error text
        /// stays in the local p_Error.
        /// </summary>
        public DataTable getCommodityTurnOverPrinting(string tcFilterString,string tcOrderBy)
        {

            string p_Error = string.Empty;
            DataTable dt = new dalCommodityTurnOver(CurrUserObj).GetCommodityTurnOverBrowse(tcFilterString, tcOrderBy, ref p_Error);

            return dt;
            
        }
        #endregion

    }
}
