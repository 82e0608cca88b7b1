/*
 * Serves the delivery brokerage master screens in the business layer. Most methods pick a
 * dalDeliveryBrokerage query from the option type string, map the returned DataTables into Model
 * lists, and return them packed through Compressor or ServerZip as a clsZipFile. The view, browse
 * and report methods first write a usage entry through dalLDClassLibrary.OptionHistory. The
 * printing method returns its raw DataTable, and the update method turns an error found in the
 * database's reply into an exception. Every DAL object is created fresh for one call and receives
 * CurrUserObj, so the current user is the only state kept between calls.
 */
using Model;
using DAL;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Data;

namespace BLL
{
    /// <summary>
    /// Keeps only the current user. Each method builds its own dalDeliveryBrokerage or
    /// dalLDClassLibrary with that user, so no connection or result is kept on the instance between
    /// calls.
    /// </summary>
    public class bllDeliveryBrokerage : BllDisposable
    {
        /// <summary>
        /// Stores the user without checking it, so a null user is passed on unchanged to every DAL
        /// object built later.
        /// </summary>
        public bllDeliveryBrokerage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser mpCurrUserObj;

        /// <summary>
        /// The setter lets a caller swap the user between calls, and each later call builds its DAL
        /// objects with the new value.
        /// </summary>
        public Model.modUser CurrUserObj { get { return mpCurrUserObj; } set { mpCurrUserObj = value; } }

        /// <summary>
        /// Loads one page of brokerage headers, and sometimes their detail rows, for the view
        /// screen. It also returns, through its out parameters, the total count, the largest
        /// brokerage and the role buttons. The number of tables in the returned DataSet decides the
        /// result. With three tables, table 1 holds the count and only headers are sent. With
        /// exactly two tables, table 1 holds details and both lists are sent.
        /// </summary>
        public Model.clsZipFile GetDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out Double vMaxBrok, out string[] RoleButton)
        {
            // The called-for text is wrapped in single quotes, so "Edit" gives "Delivery Brokerage
            // Master Called For 'Edit'".
            var lpScreenName = @"Delivery Brokerage Master Called For '" + lcCalledFor + "'";
            var lcActionType = BLL.Constants.ModuleConstants.FormLoad;
            var Oppt_Typ = (int)BLL.Constants.Option_Type.Master;
            // Logs under the Master option type whatever lcOptionType is, unlike the browse
            // method, which switches to GoldDelivery.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcActionType, lpScreenName, Oppt_Typ, "", "", "", 0, true, 1);
            RoleButton = null;
            // RolesCheck receives the same constant in all three positions. Any option type other
            // than Delivery or GoldDelivery falls through to the WhiteSlip roles.
            if (lcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.Delivery)
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Model.Constants.DeliveryBrokerageModuleConstants.DeliveryBroker, Model.Constants.DeliveryBrokerageModuleConstants.DeliveryBroker, Model.Constants.DeliveryBrokerageModuleConstants.DeliveryBroker);
            else if (lcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.GoldDelivery)
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Model.Constants.DeliveryBrokerageModuleConstants.GoldDeliveryBroker, Model.Constants.DeliveryBrokerageModuleConstants.GoldDeliveryBroker, Model.Constants.DeliveryBrokerageModuleConstants.GoldDeliveryBroker);
            else
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Model.Constants.DeliveryBrokerageModuleConstants.WhiteSlip, Model.Constants.DeliveryBrokerageModuleConstants.WhiteSlip, Model.Constants.DeliveryBrokerageModuleConstants.WhiteSlip);

            System.Data.DataSet lpdsDelBroker = null;

            // Only GoldDelivery uses the device query and passes lcDevice. Delivery and every
            // other type share the plain query. Each of the three calls assigns vCount and
            // vMaxBrok.
            if (lcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.Delivery)
                lpdsDelBroker = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out vMaxBrok);
            else if (lcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.GoldDelivery)
                lpdsDelBroker = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryDeviczalriFenageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, out vCount, out vMaxBrok);
            else
                lpdsDelBroker = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out vMaxBrok);
            
            // When three tables come back, the first cell of table 1 replaces the count set by the
            // DAL. That table must then hold at least one row, because Rows[0] throws on an empty
            // table.
            if (lpdsDelBroker.Tables.Count == 3)
            {
                vCount = System.Convert.ToInt32(lpdsDelBroker.Tables[1].Rows[0][0]);
            }
            // Table 0 is always read as the header list, so the DataSet must contain at least one
            // table.
            List<Model.GetDeliveryBrokerage> lpDelBrokListModel = ToModelGetDeliveryBrokerageView(lpdsDelBroker.Tables[0]);
            List<Model.GetDeliveryBrokerageDetails> lpGetDeliveryBrokerageDetails;
            List<Model.ListContainer> compList = new List<Model.ListContainer>();
            // The byte arrays are ordered headers first, then details, so the receiving side reads
            // them by position. With three tables, the else branch sends headers alone.
            if (lpdsDelBroker.Tables.Count == 2)
            {
                lpGetDeliveryBrokerageDetails = ToModelListGetDeliveryBrokerageDetailsView(lpdsDelBroker.Tables[1]);

                //For Compression
                compList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lpDelBrokListModel), Compressor.ExeByte(lpGetDeliveryBrokerageDetails) });
            }
            else
            {
                compList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lpDelBrokListModel) });
            }
            
            return Compressor.Execute(compList, true, false);
        }
        /// <summary>
        /// Builds one header model per row. BROKCODE, BROKNAME, BROKDEFAULT, MINBROK and NROWNUMBER
        /// must exist as columns, or the row indexer throws. CDEVICE and MAXBROK are optional and
        /// fall back to an empty string and 0.00. NBROKDEFAULT becomes 1 only when the converted
        /// BROKDEFAULT equals exactly "Y", so "N", "y" and an empty value all give 0.
        /// </summary>
        private List<Model.GetDeliveryBrokerage> ToModelGetDeliveryBrokerageView(DataTable dataTable)
        {
            List<Model.GetDeliveryBrokerage> itemsList = null;
            try
            {
                itemsList = dataTable.Rows.Cast<System.Data.DataRow>().Select(r => new Model.GetDeliveryBrokerage
                {
                    BROKCODE = bllBase.String(r[Model.Constants.SchemaModule.BROKCODE], true),
                    CDEVICE = dataTable.Columns.Contains(Model.Constants.SchemaModule.CDEVICE) ? bllBase.String(r[Model.Constants.SchemaModule.CDEVICE], true) : string.Empty,
                    BROKNAME = bllBase.String(r[Model.Constants.SchemaModule.BROKNAME], true),
                    BROKDEFAULT = bllBase.String(r["BROKDEFAULT"], true),
                    NBROKDEFAULT = bllBase.String(r["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    MINBROK = bllBase.Double(r["MINBROK"]),
                    MAXBROK = dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(r["MAXBROK"]) : 0.00,
                    NROWNUMBER = bllBase.Int32(r["NROWNUMBER"])
                }).ToList<Model.GetDeliveryBrokerage>();
            }
            catch (Exception)
            {
                // Rethrows with the original stack, so a missing column or a failed conversion
                // reaches the caller unchanged.
                throw;
            }
            return itemsList;
        }
        /// <summary>
        /// Builds one detail model per row of the second table. STARTS, ENDRS, BROKRATE, BROKRS,
        /// DSQUARE, DSQRS and ROWID are required columns, and ROWID is kept as a string. CDEVICE is
        /// blank when that column is absent.
        /// </summary>
        private List<Model.GetDeliveryBrokerageDetails> ToModelListGetDeliveryBrokerageDetailsView(DataTable dataTable)
        {
            List<Model.GetDeliveryBrokerageDetails> itemsList = null;
            try
            {
                itemsList = dataTable.Rows.Cast<System.Data.DataRow>().Select(r => new Model.GetDeliveryBrokerageDetails
                {
                    BROKCODE = bllBase.String(r[Model.Constants.SchemaModule.BROKCODE], true),
                    CDEVICE = dataTable.Columns.Contains(Model.Constants.SchemaModule.CDEVICE) ? bllBase.String(r[Model.Constants.SchemaModule.CDEVICE], true) : string.Empty,
                    STARTS = bllBase.Double(r["STARTS"]),
                    ENDRS = bllBase.Double(r["ENDRS"]),
                    BROKRATE = bllBase.Double(r["BROKRATE"]),
                    BROKRS = bllBase.String(r["BROKRS"], true),
                    DSQUARE = bllBase.Double(r["DSQUARE"]),
                    DSQRS = bllBase.String(r["DSQRS"], true),
                    ROWID = bllBase.String(r["ROWID"], true)
                }).ToList<Model.GetDeliveryBrokerageDetails>();
            }
            catch (Exception)
            {
                throw;
            }
            return itemsList;
        }
        /// <summary>
        /// Maps each row's MAXBROKALLOWED to one item, so a table with n rows gives n items. That
        /// column must be present.
        /// </summary>
        private List<Model.GetMaxBrokAllowed> ToModelListGetMaxBrokAllowed(DataTable dataTable)
        {
            List<Model.GetMaxBrokAllowed> itemsList = null;
            try
            {
                itemsList = dataTable.Rows.Cast<System.Data.DataRow>().Select(r => new Model.GetMaxBrokAllowed
                {
                    MAXBROKALLOWED = bllBase.Double(r["MAXBROKALLOWED"])
                }).ToList<Model.GetMaxBrokAllowed>();
            }
            catch (Exception)
            {
                throw;
            }
            return itemsList;
        }
        /// <summary>
        /// Returns the full browse list for the given filter strings as one compressed collection.
        /// Any DAL error text is written back into p_Error by reference.
        /// </summary>
        public Model.clsZipFile GetDeliveryBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            var lpScreenName = "Delivery Brokerage Master Called For '" + tcCalledFor + "'";
            var lcActionType = Constants.ModuleConstants.FormLoad;
            var lpOption_Type = (int)BLL.Constants.Option_Type.Master;
            // Only GoldDelivery changes the logged screen name and option type. Every other type
            // logs as the Master delivery screen.
            if (tcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.GoldDelivery)
            {
                lpScreenName = "Gold Delivery Brokerage Master Called For '" + tcCalledFor + "'";
                lcActionType = BLL.Constants.ModuleConstants.FormLoad;
                lpOption_Type = (int)BLL.Constants.Option_Type.GoldDelivery;
            }
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcActionType, lpScreenName, lpOption_Type, "", "", "", 0, true, 1);
            DataTable lpDeliveryBrokerage = null;

            // Only the exact Delivery type uses the plain browse query. GoldDelivery, WhiteSlip
            // and any other value use the device query, which differs from the view method, where
            // only GoldDelivery does.
            if (tcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.Delivery)
            {
                lpDeliveryBrokerage = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryBrokerageBrowse(tcMainstring, tcSubstring, ref p_Error);
            }
            else
            {
                lpDeliveryBrokerage = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryDeviczalriFenageBrowse(tcMainstring, tcSubstring, ref p_Error);
            }

            List<Model.GetDeliveryBrokerageBrowse> itemsList = ToModelGetDeliveryBrokerageBrowse(lpDeliveryBrokerage);

            //For Compression
            List<Model.ListContainer> compList = new List<Model.ListContainer>();
            compList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(itemsList) });
            return Compressor.Execute(compList, true, false);
        }
        /// <summary>
        /// Each browse row carries header and slab columns together and becomes one flat item.
        /// Apart from the optional CDEVICE and MAXBROK, every column read here must be present.
        /// </summary>
        private List<Model.GetDeliveryBrokerageBrowse> ToModelGetDeliveryBrokerageBrowse(DataTable dataTable)
        {
            List<Model.GetDeliveryBrokerageBrowse> itemsList = null;
            try
            {
                itemsList = dataTable.Rows.Cast<System.Data.DataRow>().Select(r => new Model.GetDeliveryBrokerageBrowse
                {
                    BROKCODE = bllBase.String(r[Model.Constants.SchemaModule.BROKCODE], true),
                    CDEVICE = dataTable.Columns.Contains(Model.Constants.SchemaModule.CDEVICE) ? bllBase.String(r[Model.Constants.SchemaModule.CDEVICE], true) : string.Empty,
                    BROKNAME = bllBase.String(r["BROKNAME"], true),
                    BROKDEFAULT = bllBase.String(r["BROKDEFAULT"], true),
                    NBROKDEFAULT = bllBase.String(r["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    MINBROK = bllBase.Double(r["MINBROK"]),
                    MAXBROK = dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(r["MAXBROK"]) : 0.00,
                    STARTS = bllBase.Double(r["STARTS"]),
                    ENDRS = bllBase.Double(r["ENDRS"]),
                    BROKRATE = bllBase.Double(r["BROKRATE"]),
                    BROKRS = bllBase.String(r["BROKRS"], true),
                    DSQUARE = bllBase.Double(r["DSQUARE"]),
                    DSQRS = bllBase.String(r["DSQRS"], true)
                }).ToList<Model.GetDeliveryBrokerageBrowse>();
            }
            catch (Exception)
            {
                throw;
            }
            return itemsList;
        }

        /// <summary>
        /// Produces a downloadable report of the browse data. Type 2 writes XML, and any other type
        /// prints a DOS ledger report to a text file. With no rows the method returns null and sets
        /// p_OutputType to an empty string. For XML, p_OutputType carries the generated file name.
        /// </summary>
        public Model.clsZipFile GetDosDeliveryBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType)
        {
            try
            {
                var lpScreenName = BLL.Constants.ModuleConstants.FormLoad;
                var lpOption_Type = (int)BLL.Constants.Option_Type.Master;
                var lcFileType = string.Empty;
                if (tcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.Delivery)
                {
                    // File type numbers map as 0 to txt, 1 to rtf and 2 to XML, and any other
                    // value maps to Pdf. For example, 1 logs "Delivery Brokerage Master Called For
                    // 'rtf".
                    lcFileType = tnFileType == 0 ? "txt" : tnFileType == 1 ? "rtf" : tnFileType == 2 ? "XML" : "Pdf";
                    lcFileType = "Delivery Brokerage Master Called For '" + lcFileType;
                }
                else
                {
                    lpOption_Type = (int)BLL.Constants.Option_Type.GoldDelivery;
                    lcFileType = tnFileType == 0 ? "txt" : tnFileType == 1 ? "rtf" : tnFileType == 2 ? "XML" : "Pdf";
                    lcFileType = "Gold Delivery Brokerage Master Called For '" + lcFileType;
                }
                // The FormLoad constant is passed as the action argument and the built text as the
                // screen name, in the same positions the other methods use.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lpScreenName, lcFileType, lpOption_Type, "", "", "", 0, true, 1);
                String lcErrorStr = "";
                DataTable lDeliveryBrokerage = new DataTable();
                if (tcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.Delivery)
                {
                    // tcStartCode goes into the query's second string argument, which the browse
                    // method fills from tcSubstring.
                    lDeliveryBrokerage = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryBrokerageBrowse(tcMainstring, tcStartCode, ref lcErrorStr);
                }
                else
                {
                    lDeliveryBrokerage = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryDeviczalriFenageBrowse(tcMainstring, tcStartCode, ref lcErrorStr);
                }

                if (tnFileType == 2)
                {
                    if (lDeliveryBrokerage.Rows.Count > 0)
                    {
                        string fileName = "";
                        // A fresh GUID names the XML output, so runs at the same time do not
                        // overwrite each other's files. The caller gets that name back through
                        // p_OutputType.
                        fileName = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(lDeliveryBrokerage, fileName, true);
                        p_OutputType = fileName;
                        return ServerZip.fnZipData(fileName);
                    }
                }
                else
                {
                    if (lDeliveryBrokerage.Rows.Count > 0)
                    {
                        var deliveryBroker = new DosDeliveryBrokerageMaster.Ledger(CurrUserObj);
                        // Type 0 selects LB907 and type 1 selects LB922. Every other non-XML type,
                        // including 3, selects LB905.
                        deliveryBroker.tcReportselect = (tnFileType == 0) ? "LB907" : (tnFileType == 1) ? "LB922" : "LB905";
                        // Only the final name part of tcfilename is kept, and ".txt" is always
                        // appended. For example, "C:\out\brok" becomes "brok.txt" even for rtf or
                        // Pdf.
                        deliveryBroker.tcOutputfile = System.IO.Path.GetFileName(tcfilename) + ".txt";
                        deliveryBroker.gcFirmname = CurrUserObj.CompanyName;
                        deliveryBroker.gcFinancialyear = CurrUserObj.FinancialYear;
                        deliveryBroker.tnTotcopies = tncopies;
                        // The ledger fields must be set before PrintBody, because the body is
                        // printed with the report code, output file, firm name, year and copy
                        // count already in place.
                        deliveryBroker.PrintBody(lDeliveryBrokerage);
                        p_OutputType = "";
                        return ServerZip.fnZipData(deliveryBroker.tcOutputfile);
                    }
                }
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the browse table directly for printing, and writes no usage entry. tcOrderBy
        /// fills the query's second argument. The DAL error text stays in a local, so the caller
        /// receives only the table.
        /// </summary>
        public DataTable getDeliveryBrokerageForPrinting(string tcFilterString, string tcOrderBy, string tcOptionType)
        {
            String lpErrorMessage = string.Empty;
            DataTable retDataTable = new DataTable();
            if (tcOptionType == Model.Constants.DeliveryBrokerageModuleConstants.Delivery)
                retDataTable = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryBrokerageBrowse(tcFilterString, tcOrderBy, ref lpErrorMessage);
            else
                retDataTable = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryDeviczalriFenageBrowse(tcFilterString, tcOrderBy, ref lpErrorMessage);
            return retDataTable;
        }
        /// <summary>
        /// Saves a brokerage through the DAL and returns its message unchanged when ErrorHelper
        /// finds no error in it. When it does find one, the extracted text is raised as a plain
        /// Exception, so callers must catch to see the failure.
        /// </summary>
        public string GetDeliveryBrokerageUpdate(DeliveryBrokerageParam vDeliveryBrokerageParam, string UserAction, string tcOptionType)
        {
            string retMsg = new DAL.dalDeliveryBrokerage(CurrUserObj).GetDeliveryBrokerageUpdate(vDeliveryBrokerageParam, UserAction, tcOptionType);

            String lcErrorString = string.Empty;
            if (ErrorHelper.HasError(retMsg, out lcErrorString))
            {
                throw new Exception(lcErrorString);
            }
            return retMsg;
        }
    }
}
