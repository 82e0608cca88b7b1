/*
 * Serves the carry-forward brokerage screens. It passes a log entry to OptionHistory, loads
 * DataSets or DataTables through the DAL, and maps their rows into model lists. Those lists are
 * serialized with Compressor into a clsZipFile. The view method packs three lists: brokerage rows,
 * slab details and the max brokerage allowed. The browse method packs one flattened list, and the
 * print method zips an XML file or a text report built from the browse table. Update hands the
 * parameters to the DAL and turns an error-bearing result string into an exception, and every DAL
 * object is built with the user passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;

namespace BLL
{
    public class bllCarryForwardBrokerage : BllDisposable
    {
       
        /// <summary>
        /// The user object given here is passed to every DAL and report object this class creates,
        /// so it must be set before any method is called.
        /// </summary>
        public bllCarryForwardBrokerage(modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }

        modUser CurrUserObj;

        /// <summary>
        /// Builds the view payload from two DAL calls. The first returns brokerage rows plus slab
        /// details, and sometimes a count table; the second supplies the maximum brokerage allowed.
        /// RoleButton carries the result of the role check back to the caller.
        /// </summary>
        public clsZipFile GetCarryForwardBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out String[] RoleButton)
        {
            {
                var BeginOption = "Open Transaction " + tcOptionType + " form.";
                var tcProcedure = "rs_GetCarryForwardBrokerageView_SP";
                var tnOptionCode = 1843;
                // Logs the form opening with the view procedure name and option code 1843 before
                // any data is read; the browse method uses the same code.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcProcedure, BeginOption, tnOptionCode, "", "", "", 0, true);
            }
            RoleButton = null;
            // The null assignment just above only satisfies the out parameter; this call's result
            // is what the caller receives.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Carry Forward Brok", "CarryForwardBrok_SP", "Carry Forward Brokerage");
            DataSet vResultData = new DAL.dalCarryForwardBrokerage(CurrUserObj).GetCarryForwardBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);

            // With three tables, Tables[1] holds the total count in its first cell, and that count
            // replaces the vCount the DAL set. For example, tables {rows, [25], slabs} give vCount
            // 25, and details are then read from Tables[2].
            if (vResultData.Tables.Count == 3)
            {
                vCount = Convert.ToInt32(vResultData.Tables[1].Rows[0][0]); // total count
            }
            List<GetCarryForwardBrokerage> lstGetCarryForwardBrokerage = GetCarryForwardBrokerage(vResultData.Tables[0]);
            List<GetCarryForwardBrokerageDetails> lstGetCarryForwardBrokerageDetails = null;
            if (vCount > 0)
            {
                // The table index for details depends on whether the count table is present: index
                // 2 with it, index 1 without it.
                if (vResultData.Tables.Count == 3)
                {
                    lstGetCarryForwardBrokerageDetails = GetCarryForwardBrokerageDetails(vResultData.Tables[2]);
                }
                else
                {
                    lstGetCarryForwardBrokerageDetails = GetCarryForwardBrokerageDetails(vResultData.Tables[1]);
                }
                
            }
            else
            {
                // When vCount is not positive, details are read from Tables[1] only if the first
                // table has rows. Otherwise the details list stays null and is serialized as null.
                if (vResultData.Tables[0].Rows.Count != 0)
                {
                    lstGetCarryForwardBrokerageDetails = GetCarryForwardBrokerageDetails(vResultData.Tables[1]);
                }
                
            }
            // A separate DAL call supplies the other details; only its first table is mapped.
            DataSet abstraction = new DAL.dalCarryForwardBrokerage(CurrUserObj).GetCarryForwardBrokerageOtherDetails();
            List<GetCarryForwardMaxBrokAllowed> lstGetCarryForwardOtherDetails = GetCarryForwardMaxBrokAllowed(abstraction.Tables[0]);
            // The empty list is replaced by the AddCollection result. The order of the three byte
            // arrays (brokerage, details, max allowed) fixes their positions in the container
            // list.
            List<ListContainer> vResponse = new List<ListContainer>();
            //CompressDataForBrowseView
             vResponse = Compressor.AddCollection(new byte[][] {
                     Compressor.ExeByte<List<GetCarryForwardBrokerage>>(lstGetCarryForwardBrokerage, ""),
                     Compressor.ExeByte<List<GetCarryForwardBrokerageDetails>>(lstGetCarryForwardBrokerageDetails, ""),
                     Compressor.ExeByte<List<GetCarryForwardMaxBrokAllowed>>(lstGetCarryForwardOtherDetails, "")
                 });
            return Compressor.Execute<List<ListContainer>>(vResponse, true, false, "");
   
        }
        /// <summary>
        /// Maps one model object per row. NBROKDEFAULT is 1 only when bllBase.String of BROKDEFAULT
        /// equals "Yes" under the ordinal, case-sensitive == comparison. So "Yes" gives 1, while
        /// "No" or "YES" give 0.
        /// </summary>
        private List<GetCarryForwardBrokerage> GetCarryForwardBrokerage(DataTable dataTable)
        {
            List<GetCarryForwardBrokerage> lstGetCarryForwardBrokerage = null;
            try
            {
                // An empty table gives an empty list rather than null, because ToList always
                // returns a list.
                lstGetCarryForwardBrokerage = (from DataRow dr in dataTable.Rows
                                               select new GetCarryForwardBrokerage()
                                                                     {
                                                                         BROKCODE= bllBase.String(dr["BROKCODE"], true),
                                                                         BROKNAME = bllBase.String(dr["BROKNAME"], true),
                                                                         BROKDEFAULT = bllBase.String(dr["BROKDEFAULT"], true),
                                                                         NBROKDEFAULT = bllBase.String(dr["BROKDEFAULT"], true) == "Yes" ? 1 : 0,
                                                                         MINBROK= bllBase.Double(dr["MINBROK"]),
                                                                         NROWNUMBER = bllBase.Int32(dr["nRowNumber"])
                                                                     }).ToList();
            }
            catch (Exception)
            {
                // The bare throw rethrows the same exception with its stack trace, so the
                // try/catch adds no handling.
                throw;
            }
            return lstGetCarryForwardBrokerage;
        }
        /// <summary>
        /// Maps slab rows, giving each brokerage code a range (STARTS to ENDRS) with its rate and
        /// ROWID. The column names differ in case from the database names, but DataRow name lookup
        /// is case-insensitive when no two columns differ only by case.
        /// </summary>
        private List<GetCarryForwardBrokerageDetails> GetCarryForwardBrokerageDetails(DataTable dataTable)
        {
            List<GetCarryForwardBrokerageDetails> lstGetCarryForwardBrokerageDetails = null;
            try
            {
                lstGetCarryForwardBrokerageDetails = (from DataRow dr in dataTable.Rows
                                                      select new GetCarryForwardBrokerageDetails()
                                                      {
                                                          BROKCODE = bllBase.String(dr["broKcode"], true),
                                                          STARTS = bllBase.Double(dr["starts"]),
                                                          ENDRS = bllBase.Double(dr["endRS"]),
                                                          BROKRATE = bllBase.Double(dr["broKRate"]),
                                                          BROKRS = bllBase.String(dr["broKrs"], true),
                                                          ROWID = bllBase.String(dr["RowID"], true)
                                                      }
                                                 ).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstGetCarryForwardBrokerageDetails;
        }
        /// <summary>
        /// Reads only MAXBROKALLOWED, one value per row, as a double.
        /// </summary>
        private List<GetCarryForwardMaxBrokAllowed> GetCarryForwardMaxBrokAllowed(DataTable dataTable)
        {
            List<GetCarryForwardMaxBrokAllowed> lstGetCarryForwardOtherDetails = null;
            try
            {
                lstGetCarryForwardOtherDetails = (from DataRow dr in dataTable.Rows
                                                  select new GetCarryForwardMaxBrokAllowed()
                                                  {
                                                      MAXBROKALLOWED = bllBase.Double(dr["MAXBROKALLOWED"])
                                                  }
             ).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstGetCarryForwardOtherDetails;
        }
        /// <summary>
        /// Returns one flattened list for browsing. Any error text from the DAL comes back through
        /// p_Error, which this method passes along without reading.
        /// </summary>
        public clsZipFile GetCarryForwardBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            {
                var BeginOption = "Open Transaction " + tcOptionType + " form.";
                var tcProcedure = "rs_GetCarryForwardBrokerageBrowse_SP";
                var tnOptionCode = 1843;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcProcedure, BeginOption, tnOptionCode, "", "", "", 0, true);
            }

            DataTable dt = null;
            dt = new DAL.dalCarryForwardBrokerage(CurrUserObj).GetCarryForwardBrokerageBrowse(tcMainstring, tcSubstring, ref p_Error);
            // Each row carries both header columns (name, default, minimum) and slab columns
            // (range, rate). The same NBROKDEFAULT rule as the view mapping applies.
            List<GetCarryForwardBrokerageBrowse> lstGetCarryForwardBrokerageBrowse = GetCarryForwardBrokerageBrowseList(dt);
            List<ListContainer> vResponse = new List<ListContainer>();
            //CompressDataForBrowseView
            vResponse = Compressor.AddCollection(new byte[][] {
                     Compressor.ExeByte<List<GetCarryForwardBrokerageBrowse>>(lstGetCarryForwardBrokerageBrowse, "")
                 });
            return Compressor.Execute<List<ListContainer>>(vResponse, true, false, "");
        }
        private List<GetCarryForwardBrokerageBrowse> GetCarryForwardBrokerageBrowseList(DataTable dataTable)
        {
            List<GetCarryForwardBrokerageBrowse> lstGetCarryForwardBrokerageBrowse = null;
            try
            {
                lstGetCarryForwardBrokerageBrowse = (from DataRow dr in dataTable.Rows
                                                     select new GetCarryForwardBrokerageBrowse()
                                                     {
                                                         BROKCODE = bllBase.String(dr["BROKCODE"], true),
                                                         BROKNAME = bllBase.String(dr["BROKNAME"], true),
                                                         BROKDEFAULT = bllBase.String(dr["BROKDEFAULT"], true),
                                                         NBROKDEFAULT = bllBase.String(dr["BROKDEFAULT"], true) == "Yes" ? 1 : 0,
                                                         MINBROK = bllBase.Double(dr["MINBROK"]),
                                                         STARTS = bllBase.Double(dr["starts"]),
                                                         ENDRS = bllBase.Double(dr["endRS"]),
                                                         BROKRATE = bllBase.Double(dr["broKRate"]),
                                                         BROKRS = bllBase.String(dr["broKrs"], true)
                                                     }
                                                 ).ToList();
            }
            catch (Exception)
            {
                throw;
            }
            return lstGetCarryForwardBrokerageBrowse;
        }
        /// <summary>
        /// Produces a zipped print or export file from the browse table. tnFileType 2 writes XML;
        /// any other value writes a text report. When the table has no rows the method returns
        /// null.
        /// </summary>
        public clsZipFile GetDosCarryForwardBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            try
            {
                // The log text picks DOS for 0 and PDF for 1, and shows the XML export wording for
                // every other value, including ones that actually take the text-report path.
                var BeginOption = "Open Transaction Print form." + (tnFileType == 0 ? " From Dos Print" : (tnFileType == 1 ? " From PDF Print" : " From XML Exort"));
                var tcProcedure = "rs_GetCarryForwardBrokerageBrowse_SP";
                var tnOptionCode = 23;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcProcedure, BeginOption, tnOptionCode, "", "", "", 0, true);
                string p_Error = "";
                DataTable dt = new DataTable();
                // Passes an empty substring filter and discards the DAL error text, so a failed
                // load is seen here only as an empty table.
                dt = new DAL.dalCarryForwardBrokerage(CurrUserObj).GetCarryForwardBrokerageBrowse(tcMainstring, "", ref p_Error);
                if (tnFileType == 2)
                {
                    if (dt.Rows.Count > 0)
                    {
                        string vFileName = "";
                        // A new GUID is used as the XML file name. That name is returned in
                        // p_OutputType and is the path handed to the zipper.
                        vFileName = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dt, vFileName, true);
                        p_OutputType = vFileName;
                        return ServerZip.fnZipData(vFileName);
                    }
                }
                else
                {
                    if (dt.Rows.Count > 0)
                    {
                        DosCarryForwardBrokerage.Ledger ledger = new DosCarryForwardBrokerage.Ledger(CurrUserObj);
                        // The report selector is "DOSR" for 0 and "DRS" for 1, and "BAPI" for any
                        // other value except 2. For example, tnFileType 3 produces a "BAPI" text
                        // report even though the log said XML export.
                        ledger.tcReportselect = (tnFileType == 0 ? "DOSR" : (tnFileType == 1 ? "DRS" : "BAPI"));
                        // The caller's file name gets ".txt" appended; this same path is what gets
                        // zipped after PrintBody runs.
                        ledger.tcOutputfile = tcfilename + ".txt";
                        ledger.gcFirmname = CurrUserObj.CompanyName;
                        ledger.gcFinancialyear = CurrUserObj.FinancialYear;
                        ledger.tnTotcopies = tncopies;
                        ledger.PrintBody(dt);
                        p_OutputType = "";
                        return ServerZip.fnZipData(ledger.tcOutputfile);
                    }


                }
                // Reached only when the table is empty, for both the XML and report paths;
                // p_OutputType must still be assigned because it is an out parameter.
                p_OutputType = "";
                return null;

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Sends the parameters and the action string to the DAL, which returns one string. If
        /// ErrorHelper.HasError finds an error in it, the extracted message is thrown as an
        /// exception; otherwise the raw string is returned unchanged.
        /// </summary>
        public String GetCarryForwardBrokerageUpdate(CarryForwardBrokerageParam vCarryForwardBrokerageParam, String UserAction)
        {
           String vError= new DAL.dalCarryForwardBrokerage(CurrUserObj).GetCarryForwardBrokerageUpdate(vCarryForwardBrokerageParam, UserAction);
           String vErrorOut = string.Empty;
            if (DAL.ErrorHelper.HasError(vError, out vErrorOut))
            {
                throw new Exception(vErrorOut);
            }
            return vError;
        }
        //for printing purpose//
        public DataTable getCarryForwardBrokerageForPrinting(string tcFilterString)
        {
            string errorMsg = string.Empty;
            return new DAL.dalCarryForwardBrokerage(CurrUserObj).GetCarryForwardBrokerageBrowse(tcFilterString, "", ref errorMsg);
        }
        
    }
}
