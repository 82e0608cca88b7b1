/*
 * Serves the turnover brokerage screens: it reads scheme rows, slab detail rows and a maximum
 * brokerage figure from the data layer, maps them into model lists, and packs them through
 * Compressor into a zip model for the caller. A text option type chooses between the plain scheme
 * queries and the device queries, and only the exact text "TURNOVER BROKERAGE SCHEME" picks the
 * plain scheme ones. Browse and report exports reuse the same browse queries. Saving goes through
 * one update call whose result text is checked for errors. Every data call is made with the user
 * object given to the constructor.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace BLL
{
    /// <summary>
    /// Each public method builds fresh data layer objects from the stored user, so between calls an
    /// instance holds no state beyond that user.
    /// </summary>
    public class bllTurnOverBrokerage :  BllDisposable
    {
        /// <summary>
        /// The user is used for the role check, for option history, and for the financial year and
        /// firm name printed in reports.
        /// </summary>
        public bllTurnOverBrokerage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Returns the role buttons for screen 027 through RoleButton, and three packed lists:
        /// schemes, their slab details and the maximum brokerage rows. vCount starts as the data
        /// layer's out value unless a count table overrides it.
        /// </summary>
        public Model.clsZipFile GetTurnoverBrokerageView(int? vRecordnumber, Boolean AllRecords, out int vCount, Boolean SearchRecord, string lcOownCode, string lcDevice,string lcOptionType, out string[] RoleButton)
        {
            RoleButton = null;
            // Rights are looked up with module code 027 and the user's level before any data is
            // read, and the result is handed back as it is.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("027", "TURNOVER BROKERAGE SCHEME", CurrUserObj.Level);

            DataSet ds = null;

            // Any other option text, including null, takes the device view, which also filters on
            // lcDevice.
            if (lcOptionType == "TURNOVER BROKERAGE SCHEME")
                ds = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);
            else
                ds = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverBrokerageDeviceView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, lcDevice);


            // A three-table result carries the total count in table 1, first row and first column,
            // and it replaces the count the data layer gave. For example, tables of schemes, {42}
            // and slabs give vCount 42.
            if (ds.Tables.Count == 3) {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }


            List<Model.GetTurnOverBrokerage> schemeList = getTurnOverBrokerageListFromTable(ds.Tables[0]);

            List<Model.GetTurnOverBrokerageDetails> detailsList = null;

            // When the count is zero, slab details are read from table 1 only if table 0 has
            // scheme rows. Otherwise detailsList stays null and is packed as null.
            if (vCount > 0)
            {
                // With three tables the slabs sit in table 2, after the count table; with fewer
                // tables they sit in table 1.
                if (ds.Tables.Count == 3)
                {
                    detailsList = gettTurnOverBrokerageDetailsList(ds.Tables[2]);
                }
                else
                {
                    detailsList = gettTurnOverBrokerageDetailsList(ds.Tables[1]);
                }
            }
            else
            {

                if (ds.Tables[0].Rows.Count != 0)
                {
                    detailsList = gettTurnOverBrokerageDetailsList(ds.Tables[1]);
                }
            }
            // The maximum brokerage data is read in its own call and does not depend on the record
            // number, search flag or option type.
            DataSet otherDetailsDS = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverBrokerageOtherDetails();
            List<Model.GetTurnOverMaxBrokAllowed> otherDetailsList = gettTurnOverBrokerageOtherDetailsList(otherDetailsDS.Tables[0]);

            List<Model.ListContainer> containers = new List<Model.ListContainer>();
            // The three byte arrays are added in a fixed order: schemes, slabs, then maximum
            // brokerage. A reader must unpack them by position in that order.
            containers = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.GetTurnOverBrokerage>>(schemeList, ""), Compressor.ExeByte<List<Model.GetTurnOverBrokerageDetails>>(detailsList, ""), Compressor.ExeByte<List<Model.GetTurnOverMaxBrokAllowed>>(otherDetailsList, "") });
            return Compressor.Execute<List<Model.ListContainer>>(containers, true, false, "");
       }

        /// <summary>
        /// Builds one scheme item per row of the first table; an empty table gives an empty list.
        /// </summary>
        private List<Model.GetTurnOverBrokerage> getTurnOverBrokerageListFromTable(DataTable vDataTable)
        {
            List<Model.GetTurnOverBrokerage> list = null;
            try{
                list = (from vrow in vDataTable.Rows.Cast<DataRow>()
                        select new Model.GetTurnOverBrokerage
                            {
                                BROKCODE = bllBase.String(vrow["BROKCODE"],true),
                                BROKNAME = bllBase.String(vrow["BROKNAME"], true),
                                CDEVICE = !vDataTable.Columns.Contains("CDEVICE") ? "" : bllBase.String(vrow["CDEVICE"], true),
                                BROKDEFAULT = bllBase.String(vrow["BROKDEFAULT"], true),
                                NBROKDEFAULT = bllBase.String(vrow["BROKDEFAULT"], true) == "Y"?1:0,
                                MONTHLYCHARGES = bllBase.Double(vrow["MONTHLYCHARGES"]),
                                CHARGESINTERVAL = bllBase.String(vrow["CHARGESINTERVAL"], true),
                                FREEINTRADAYVOLUME = bllBase.Double(vrow["FREEINTRADAYVOLUME"]),
                                FREEDELIVERYVOLUME = bllBase.Double(vrow["FREEDELIVERYVOLUME"]),
                                MINBROK = bllBase.Double(vrow["MINBROK"]),
                                TURNSCHEMETYPE = bllBase.String(vrow["TURNSCHEMETYPE"], true),
                                TURNINTERVAL = bllBase.String(vrow["TURNINTERVAL"], true),
                                MINIMUMONBOTHSIDE = bllBase.String(vrow["MINIMUMONBOTHSIDE"], true),
                                CROSSBROKAPPLY = bllBase.Double(vrow["CROSSBROKAPPLY"]),
                                NROWNUMBER = bllBase.Int32(vrow["ROWNUMBER"]),
                            }).ToList();

            } finally {

            }
            return list;
        }

        /// <summary>
        /// Builds one item per slab row, each carrying its own BROKCODE so it can be tied back to a
        /// scheme. ROWID is read from the column named ROWIDt.
        /// </summary>
        private List<Model.GetTurnOverBrokerageDetails> gettTurnOverBrokerageDetailsList(DataTable vDataTable)
        {
            List<Model.GetTurnOverBrokerageDetails> list = null;
            try
            {
                list = (from vrow in vDataTable.Rows.Cast<DataRow>()
                        select new Model.GetTurnOverBrokerageDetails
                        {
                            BROKCODE = bllBase.String(vrow["BROKCODE"], true),
                            STARTS = bllBase.Double(vrow["STARTS"]),
                            ENDRS = bllBase.Double(vrow["ENDRS"]),
                            BROKRATE = bllBase.Double(vrow["BROKRATE"]),
                            BROKRS = bllBase.String(vrow["BROKRS"], true),
                            DBROKRATE = bllBase.Double(vrow["DBROKRATE"]),
                            DBROKRS = bllBase.String(vrow["DBROKRS"], true),
                            JOBBINGSHAREPER = bllBase.Double(vrow["JOBBINGSHAREPER"]),
                            JOBRSORPER = bllBase.String(vrow["JOBRSORPER"], true),
                            DELIVERYSHAREPER = bllBase.Double(vrow["DELIVERYSHAREPER"]),
                            DELRSORPER = bllBase.String(vrow["DELRSORPER"], true),
                            ROWID = bllBase.String(vrow["ROWIDt"], true)
                        }).ToList();

            }
            finally
            {

            }
            return list;
        }

        /// <summary>
        /// Yields one item per row of the other details table, each carrying only the MAXBROKERAGE
        /// value; an empty table gives an empty list.
        /// </summary>
        private List<Model.GetTurnOverMaxBrokAllowed> gettTurnOverBrokerageOtherDetailsList(DataTable vDataTable)
        {
            List<Model.GetTurnOverMaxBrokAllowed> list = null;
            try
            {
                list = (from vrow in vDataTable.Rows.Cast<DataRow>()
                        select new Model.GetTurnOverMaxBrokAllowed
                        {
                            MAXBROKALLOWED = bllBase.Double(vrow["MAXBROKERAGE"])
                        }).ToList();

            }
            finally
            {

            }
            return list;
        }


        /// <summary>
        /// Passes the parameters, action and option type to the data layer in one call and returns
        /// its result text.
        /// </summary>
        public string GetTurnOverBrokerageUpdate(Model.TurnOverBrokerageMasterParam vTurnOverBrokerageMasterParam, string UserAction, string tcOptionType)
        {
            string result = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverBrokerageUpdate(  vTurnOverBrokerageMasterParam,  UserAction, tcOptionType);    
                      
            string error = string.Empty;
            // The exact success text skips the error check. Any other text goes to
            // ErrorHelper.HasError, and only text it reports as an error is thrown as an Exception
            // with the extracted message. Other text is returned unchanged to the caller.
            if (result != "Completed Sucessfully..." && DAL.ErrorHelper.HasError(result, out error))
            {
                throw new Exception(error);
            }

            return result;
        }


        /// <summary>
        /// Writes an option history entry before querying, so the browse is logged even when the
        /// query returns nothing or fails. A null tcOptionSelected throws at Trim before either
        /// call. Query errors come back through p_Error.
        /// </summary>
        public Model.clsZipFile GetTurnOverBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcOptionSelected, ref string p_Error) {

            string optionName = "Browse : " + tcOptionSelected.Trim() + " --->";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("M.01.01", optionName, 25 ,"","","",0,true,1);

            DataTable dt = null;

            if (tcOptionType == "TURNOVER BROKERAGE SCHEME")
                dt = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverBrokerageBrowse(tcMainstring, tcSubstring, ref p_Error);
            else
                dt = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverDeviczalriFenageBrowse(tcMainstring, tcSubstring, ref p_Error);

            List<Model.GetTurnOverBrokerageBrowse> List1 = null;
            // Both browse variants go through the same mapper, whatever the option type.
            List1 = getTurnOverDeviczalriFenageFromTable(dt);

            List<Model.ListContainer> vContainer = new List<Model.ListContainer>();
            vContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.GetTurnOverBrokerageBrowse>>(List1,"") });
            return Compressor.Execute<List<Model.ListContainer>>(vContainer, true, false, "");
        }

        /// <summary>
        /// Column names here differ from those in the view mapper (BrokerCode, BrokerName, Default
        /// and so on). The slab fields are read into the same flat item as the scheme fields.
        /// </summary>
        private List<Model.GetTurnOverBrokerageBrowse> getTurnOverDeviczalriFenageFromTable(DataTable vDataTable) {

            List<Model.GetTurnOverBrokerageBrowse> OutbjReturn = null;

            try
            {
                OutbjReturn = (from vrow in vDataTable.Rows.Cast<DataRow>()
                               select new Model.GetTurnOverBrokerageBrowse
                               {
                                   BROKCODE = bllBase.String(vrow["BrokerCode"], true),
                                   BROKNAME = bllBase.String(vrow["BrokerName"], true),
                                   CDEVICE = !vDataTable.Columns.Contains("Device") ? "" : bllBase.String(vrow["Device"], true),
                                   BROKDEFAULT = bllBase.String(vrow["Default"], true),
                                   NBROKDEFAULT = bllBase.String(vrow["Default"], true) == "Y" ? 1 : 0,
                                   MONTHLYCHARGES = bllBase.Double(vrow["MonthlyCharges"]),
                                   CROSSBROKAPPLY = BLLConverter.GetDouble(vrow, "CROSSBROKAPPLY"),
                                   CHARGESINTERVAL = bllBase.String(vrow["ChargesInterval"], true),
                                   FREEINTRADAYVOLUME = bllBase.Double(vrow["FreeIntradayVolume"]),
                                   FREEDELIVERYVOLUME = bllBase.Double(vrow["FreeDeliveryVolume"]),
                                   MINBROK = BLLConverter.GetDouble(vrow, "MINBROK"),
                                   TURNSCHEMETYPE = bllBase.String(vrow["TurnSchemeType"], true),
                                   TURNINTERVAL = bllBase.String(vrow["TurnInterval"], true),
                                   MINIMUMONBOTHSIDE = BLLConverter.GetString(vrow, "MINIMUMONBOTHSIDE"),
                                   STARTS = BLLConverter.GetDouble(vrow, "STARTS"),
                                   ENDRS = BLLConverter.GetDouble(vrow, "ENDRS"),
                                   BROKRATE = BLLConverter.GetDouble(vrow, "BROKRATE"),
                                   BROKRS = BLLConverter.GetString(vrow, "BROKRS"),
                                   DBROKRATE = BLLConverter.GetDouble(vrow, "DBROKRATE"),
                                   DBROKRS = BLLConverter.GetString(vrow, "DBROKRS"),
                                   JOBBINGSHAREPER = BLLConverter.GetDouble(vrow, "JOBBINGSHAREPER"),
                                   JOBRSORPER = BLLConverter.GetString(vrow, "JOBRSORPER"),
                                   DELIVERYSHAREPER = BLLConverter.GetDouble(vrow, "DELIVERYSHAREPER"),
                                   DELRSORPER = BLLConverter.GetString(vrow, "DELRSORPER")
                               }).ToList();

            }
            finally
            {

            }
            return OutbjReturn;

        }


        /// <summary>
        /// Exports the browse rows either as XML or as a text report, then returns the file zipped.
        /// An empty result returns null with p_OutputType empty.
        /// </summary>
        public Model.clsZipFile GetDosTurnOverBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType)
        {
            try
            {
                // tnFileType maps 0 to 132, 1 to Ledger, 2 to Xml and any other value to All. For
                // example, 3 logs "Browse :   --->All".
                string optionName = "Browse : " +  "  --->" + (tnFileType == 0 ? "132" : (tnFileType == 1 ? "Ledger" : (tnFileType == 2 ? "Xml" : "All")));
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("M.01.01", optionName, 25, "", "", "", 0, true, 1);

                string error = "";
                DataTable dt = new DataTable();

                // tcStartCode is passed as the browse's substring argument, and the error text
                // from the query is not passed on to the caller.
                if (tcOptionType == "TURNOVER BROKERAGE SCHEME")
                    dt = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverBrokerageBrowse(tcMainstring, tcStartCode, ref error);
                else
                    dt = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverDeviczalriFenageBrowse(tcMainstring, tcStartCode, ref error);

                if (tnFileType == 2)
                {
                    if (dt.Rows.Count != 0)
                    {
                        string fileName = "";
                        // A new GUID names the XML file, so two exports never share a file. The
                        // name goes back through p_OutputType, while the text report returns an
                        // empty p_OutputType, which lets the caller tell the two apart.
                        fileName = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dt, fileName, true);
                        p_OutputType = fileName;
                        return ServerZip.fnZipData(fileName);
                    }
                }
                else
                {
                    if (dt.Rows.Count != 0)
                    {
                        DosTurnOverBrokerage.Ledger obj = new DosTurnOverBrokerage.Ledger(CurrUserObj);
                        // tnFileType is never 2 in this branch, so the report mode is 132, Ledger,
                        // or All for every other value.
                        obj.tcReportselect = tnFileType == 0 ? "132" : (tnFileType == 1 ? "Ledger" : "All");
                        // Path.GetFileName strips any directory part, so a name like reports/out
                        // differs from its own file name and is rejected. A null or empty name
                        // skips the check and gives the output file ".txt".
                        if (!string.IsNullOrEmpty(tcfilename) && Path.GetFileName(tcfilename) != tcfilename)
                            throw new ArgumentException("Invalid file name.", "tcfilename");
                        obj.tcOutputfile = tcfilename + ".txt";
                        obj.tnTotcopies = tncopies;
                        obj.gcFinancialyear = CurrUserObj.FinancialYear;
                        obj.gcFirmname = CurrUserObj.CompanyName;
                        obj.PrintBody(dt);
                        p_OutputType = "";
                        // The zip is built from the report's output name, which is the given name
                        // with ".txt" appended.
                        return ServerZip.fnZipData(obj.tcOutputfile);
                    }
                }
                // Reached only when the browse returned no rows, for either file type.
                p_OutputType = "";
                return null;
            }            
            catch (Exception exc) {
                throw exc;
            }
        }

        /// <summary>
        /// tcOptionType selects the plain scheme browse or the device browse, and tcOrderBy
        /// is passed where the browse expects its substring argument. Any error text is dropped.
        /// </summary>
        public DataTable getTurnOverBrokerageForPrinting(string tcFilterString, string tcOrderBy, string tcOptionType)
        {
            string error = string.Empty;
            DataTable dt = null;
            if (tcOptionType == "TURNOVER BROKERAGE SCHEME")
                dt = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverBrokerageBrowse(tcFilterString, tcOrderBy, ref error);
            else
                dt = new DAL.dalTurnOverBrokerage(CurrUserObj).GetTurnOverDeviczalriFenageBrowse(tcFilterString, tcOrderBy, ref error);

            return dt;
        }
    }
}
