/*
 * Backs a holiday master. It reads holidays through dalHolidayMaster, maps the rows into
 * getHolidayMaster objects and returns them compressed. It also saves a holiday and builds print
 * output. OptionName steers both the data layer and the mapping: "GetHolidayDataMultiple" rows
 * carry no market column, while other options carry a market code that is shortened for display,
 * so "MCXMarket" becomes "MCX". getHolidayDosFile returns either a zipped XML export or a text
 * report written by dosHolidayMaster.Ledger. getNotesDetailsForPrinting maps and shortens the same
 * rows, then flattens them into a DataTable.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using BLL;
using Model;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
namespace BLL
{
    public class bllHolidayMaster : BllDisposable
    {
        public bllHolidayMaster(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        public Model.modUser currUserobj { get; set; }
        /// <summary>
        /// RoleButton stays null when a single record is asked for by RecordNum, because only a
        /// null RecordNum runs the From, Add and View role check. The data layer sets vcount first,
        /// and the first cell of a second table replaces it when one comes back.
        /// </summary>
        public Model.clsZipFile GetHoliday(int? RecordNum, bool AllRecords, string CalledfOR, string OptionName, out int vcount, out string[] RoleButton)
        {
            RoleButton = null;
            if (RecordNum == null)
                RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("From", "Add", "View");
            DataSet ds = new dalHolidayMaster(currUserobj).GetHoliday(RecordNum, AllRecords, CalledfOR, OptionName, out vcount);
            if (ds.Tables.Count > 1)
            {
                // When a second table is present, it must have at least one row, because its first
                // cell is read as the count.
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<Model.getHolidayMaster> lst = bGetHolidayMaster(ds.Tables[0], OptionName);
            if (OptionName != "GetHolidayDataMultiple")
            {
                // Market names are shortened only for full-list reads under options other than the
                // multiple one. The loop runs to vcount, so vcount must not exceed the rows in the
                // first table. A value outside the four known codes becomes an empty string.
                if (AllRecords == true) // Display Holiday Market Name
                {
                    for (int i = 0; i < vcount; i++)
                    {
                        string strname = string.Empty;
                        if (lst[i].HolidayMarket == "MCXMarket")
                        {
                            strname = "MCX";
                        }
                        else if (lst[i].HolidayMarket == "NCDEXMarket")
                        {
                            strname = "NCDEX";
                        }
                        else if (lst[i].HolidayMarket == "NSECFUTMarket")
                        {
                            strname = "NSECFUT";
                        }
                        else if (lst[i].HolidayMarket == "NSECMKTMarket")
                        {
                            strname = "NSECMKT";
                        }
                        lst[i].HolidayMarket = strname;
                    }
                }
            }
            List<ListContainer> lstList = new List<ListContainer>();
            lstList = Compressor.AddCollection(Compressor.ExeByte(lst));
            return Compressor.Execute(lstList, true);
        }
        /// <summary>
        /// The multiple option never reads HolidayMarket, so its rows may lack that column. Every
        /// other option requires the column to be present.
        /// </summary>
        private List<Model.getHolidayMaster> bGetHolidayMaster(DataTable dt, string OptionName)
        {
            List<Model.getHolidayMaster> lst = null;
            try
            {
                if (OptionName == "GetHolidayDataMultiple")
                {
                    lst = dt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.getHolidayMaster()
                    {
                        HolidayDate = bllBase.DateTime(row["HolidayDate"]),
                        HolidayDescription = bllBase.String(row["HolidayDesc"], true),
                        NROWNUMBER = bllBase.Int32(row["NROWNUMBER"]),
                    }).ToList();
                }
                else
                {
                    lst = dt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.getHolidayMaster()
                    {
                        HolidayDate = bllBase.DateTime(row["HolidayDate"]),
                        HolidayDescription = bllBase.String(row["HolidayDesc"], true),
                        HolidayMarket = bllBase.String(row["HolidayMarket"], true),
                        NROWNUMBER = bllBase.Int32(row["NROWNUMBER"]),
                    }).ToList();
                }
            }
            finally
            {
            }
            return lst;

        }
        /// <summary>
        /// Returns null when the data layer returns null. Otherwise it returns miMessage as left by
        /// ErrorHelper.HasError, not the raw result string.
        /// </summary>
        public string SetHoliday(DateTime HoliDate, string HoliDesc, string HoliMarket, string UserAction, string OptionName)
        {
            string miMessage = String.Empty;
            string ls_Result = new dalHolidayMaster(currUserobj).SetHoliday(HoliDate, HoliDesc, HoliMarket, UserAction, OptionName);
            if (ls_Result != null)
            {

                if (DAL.ErrorHelper.HasError(ls_Result, out miMessage) == true)
                {
                    new Exception(miMessage);
                }

            }
            else if (ls_Result == null)
            {
                return ls_Result;
            }
            return miMessage;
        }
        /// <summary>
        /// ctxtFilename must contain a '~'. The part before it names the text output file, and the
        /// part after it must hold two '|'-separated values that are passed to PrintBody. Both
        /// splits run before the query, so a malformed name fails after the history entry is
        /// written but before any data is read.
        /// </summary>
        public Model.clsZipFile getHolidayDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string OptionName)
        {
            int MenuNo = 1450;
            string Details = "Print List is selected.";
            new dalLDClassLibrary(currUserobj).OptionHistory("Masters", Details, MenuNo, "Click");
            DataSet ds = new DataSet();

            string[] arrayfileid = ctxtFilename.Split('~');
            string[] arrDataColumnsCount = arrayfileid[1].Split('|');


            ds = new dalHolidayMaster(currUserobj).getHolidayDOSDetails(OptionName);
            // "EX" exports the first table as XML under a fresh GUID file name and zips it. A null
            // set or a first table with no rows returns null instead of a file.
            if (p_OutputType == "EX")
            {
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        string fileName = "";
                        fileName = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(ds.Tables[0].DefaultView.ToTable(), fileName, true);
                        p_OutputType = fileName;
                        return ServerZip.fnZipData(fileName);
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            else
            {
                // Any output type other than "EX" is handed to the ledger as its report selection
                // and produces a text file.
                dosHolidayMaster.Ledger objReport = new dosHolidayMaster.Ledger();
                objReport.tcReportselect = p_OutputType;
                // Path.GetFileName drops any directory part of the requested name, and a blank
                // name falls back to bllBase.getFileName(). For example, "reports/hol~2|3" writes
                // "hol.txt".
                string requestedName = Path.GetFileName(arrayfileid[0]);
                objReport.tcOutputfile = (string.IsNullOrWhiteSpace(requestedName) == true ? bllBase.getFileName() : requestedName) + ".txt";
                objReport.tnTotcopies = tnCopies;
                objReport.tnEntireexchange = 0;
                objReport.gcFinancialyear = currUserobj.FinancialYear;
                objReport.gcFirmname = companyName;


                objReport.PrintBody(ds.Tables[0],arrDataColumnsCount[0],arrDataColumnsCount[1], OptionName);
                return ServerZip.fnZipData(objReport.tcOutputfile);
            }
        }
        /// <summary>
        /// Unlike GetHoliday, this shortens the market on every mapped row, bounded by the list's
        /// own count. It returns the rows as a DataTable rather than a compressed list.
        /// </summary>
        public System.Data.DataTable getNotesDetailsForPrinting(string OptionName)
        {
            int vcount = 0;
            DataSet ds = new dalHolidayMaster(currUserobj).getHolidayDOSDetails(OptionName);
            if (ds.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }

            List<Model.getHolidayMaster> lst = bGetHolidayMaster(ds.Tables[0], OptionName);
            if (lst.Count > 0)
            {
                for (int i = 0; i < lst.Count; i++)
                {
                    string strname = string.Empty;
                    if (lst[i].HolidayMarket == "MCXMarket")
                    {
                        strname = "MCX";
                    }
                    else if (lst[i].HolidayMarket == "NCDEXMarket")
                    {
                        strname = "NCDEX";
                    }
                    else if (lst[i].HolidayMarket == "NSECFUTMarket")
                    {
                        strname = "NSECFUT";
                    }
                    else if (lst[i].HolidayMarket == "NSECMKTMarket")
                    {
                        strname = "NSECMKT";
                    }
                    lst[i].HolidayMarket = strname;
                }
            }
            DataTable dtDataFinalPrint = new DataTable();
            dtDataFinalPrint = ConvertToDataTable(lst);
            return dtDataFinalPrint;
        }
        /// <summary>
        /// Builds one column per property of T that TypeDescriptor finds, named and typed after
        /// that property, then adds one row per item with values in the same property order. An
        /// empty list yields a table with columns and no rows.
        /// </summary>
        public DataTable ConvertToDataTable<T>(IList<T> data)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));

            DataTable table = new DataTable();

            for (int i = 0; i < properties.Count; i++)
            {
                PropertyDescriptor prop = properties[i];
                DataColumn colName = table.Columns.Add(prop.Name, prop.PropertyType);
            }

            // One array is reused for every row. Rows.Add copies its entries into the new row, so
            // overwriting the array for the next item leaves earlier rows unchanged.
            object[] values = new object[properties.Count];

            using (var enumerator = data.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T item = enumerator.Current;
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = properties[i].GetValue(item);
                    }
                    table.Rows.Add(values);
                }
            }

            return table;
        }
    }
}
