/*
 * Turns query result tables into typed lists for the cross-month reports and gathers the master
 * lists those screens need. Each Fill*CrossMonth method runs one LINQ projection over the table's
 * rows into getFamilyCrossMonth objects. The plain forms copy Broker and Introducer from the row,
 * and the forms ending in 1 blank them. The levy and instrument fillers project the rows and then
 * sort by Exchange. getCrossMonthDetails, the one instance method, runs a fixed sequence of
 * data-layer lookups under CurrUserObj, maps each result with the bllCommon fillers, and packs the
 * lists in a fixed order into one compressed clsZipFile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Model;
using Microsoft.VisualBasic;
using System.Security;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using DAL;

namespace BLL
{
    public partial class BLLCrossMonth:BllDisposable
    {
        /// <summary>
        /// Builds one summary row per data row for the family view, copying every column including
        /// Broker and Introducer. An empty table gives an empty list. Rows keep the order of the
        /// table.
        /// </summary>
        public static List<getFamilyCrossMonth> FillFamilyCrossMonth(DataTable loDataTable)
        {
            // The empty list assigned here is never returned as such: the query result replaces
            // it, and ToList over a table with no rows already yields a new empty list.
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Cast<DataRow>() makes the untyped DataRowCollection queryable with LINQ. ToList
                // runs the projection at once, so every row is mapped before the method returns,
                // and a null loDataTable throws NullReferenceException as soon as Rows is read.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                    select new getFamilyCrossMonth()
                    {

                        // ID, TotalCount and GrTotal use the two-argument getColumnValue, while
                        // the text fields pass true as a third argument. Deactive alone uses the
                        // row indexer, so a table with no Deactive column throws ArgumentException
                        // on the first row. A DBNull cell reaches bllBase.Bool as an empty string,
                        // because DBNull.ToString() returns one.
                        ID = bllBase.getColumnValue(loRow, "ID"),
                        Head = bllBase.getColumnValue(loRow, "Head", true),
                        ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                        ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                        TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                        GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                        Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                        Branch = bllBase.getColumnValue(loRow, "Branch", true),
                        BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                        Area = bllBase.getColumnValue(loRow, "Area", true),
                        Region = bllBase.getColumnValue(loRow, "Region", true),
                        ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                        Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                        Broker = bllBase.getColumnValue(loRow, "Broker", true),
                        Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                        Client = bllBase.getColumnValue(loRow, "Client", true),
                        ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                    }).ToList();
                // The try has no catch, so an exception raised while mapping any row leaves the
                // method unchanged and the caller receives no partial list.
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Same mapping as FillFamilyCrossMonth, except Broker and Introducer are always set to
        /// empty strings. The table therefore need not carry those two columns.
        /// </summary>
        public static List<getFamilyCrossMonth> FillFamilyCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // One getFamilyCrossMonth per row, in row order. The list is built once by ToList,
                // so rows added to the table afterwards never appear in it.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          // Every assignment other than Broker and Introducer matches
                          // FillFamilyCrossMonth line for line. The two must be kept in step,
                          // because they fill the same model type and differ only in those two
                          // fields.
                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = "",
                          Introducer = "",
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                // On every record returned here, Broker and Introducer are zero-length strings,
                // not null.
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Branch view mapping. It is field-for-field the same as the family view, so the caller
        /// picks the method by the report it asked for, not by the row shape.
        /// </summary>
        public static List<getFamilyCrossMonth> FillBranchCrossMonth(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // The projection is the same as FillFamilyCrossMonth's, including the direct
                // Deactive read, so a change to how one field is mapped has to be repeated in
                // every filler of this file.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          // In this form Broker and Introducer come from the row;
                          // FillBranchCrossMonth1 differs only by blanking those two.
                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = bllBase.getColumnValue(loRow, "Broker", true),
                          Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                // Records come back in table order with no sort applied, unlike the levy and
                // instrument fillers further down, which reorder by Exchange.
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Branch view without Broker and Introducer, which are always empty strings in the result.
        /// </summary>
        public static List<getFamilyCrossMonth> FillBranchCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // An empty table gives an empty list, and a null table throws when Rows is read,
                // before any record is built.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          // Broker and Introducer are not read here, but the Deactive column is
                          // still required by the indexer read below.
                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = "",
                          Introducer = "",
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                // If mapping fails on, say, the tenth row, the nine records already built are
                // discarded, because ToList had not yet produced the list when the exception left
                // the query.
                return dt;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Client view mapping with every column copied. The only difference in layout is that the
        /// unused local sits inside the try block.
        /// </summary>
        public static List<getFamilyCrossMonth> FillClientCrossMonth(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();

            try
            {
                int _ObjLot = 0;
                // Client rows carry the whole hierarchy (Branch, Area, Region, ZonalOffice,
                // Susbroker) beside Client and ClientName, all read from that same row.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          // Sixteen fields go through getColumnValue and one goes through the
                          // indexer, so mapping 100 rows makes 1,600 getColumnValue calls.
                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = bllBase.getColumnValue(loRow, "Broker", true),
                          Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                // Each call builds a new list of new objects, so two calls on the same table
                // return lists that share no records.
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Client view mapping with Broker and Introducer forced to empty strings.
        /// </summary>
        public static List<getFamilyCrossMonth> FillClientCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();

            try
            {
                int _ObjLot = 0;
                // Rows in the Deleted state are still enumerated from Rows, and reading Deactive
                // from one throws DeletedRowInaccessibleException. The table passed here therefore
                // has to hold no pending deletions.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          // Broker and Introducer are set to literals, so fourteen fields use
                          // getColumnValue, and 100 rows make 1,400 calls.
                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = "",
                          Introducer = "",
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                // Broker and Introducer are empty on every client record in this list, whatever
                // the table holds.
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Rounds to a whole number by formatting with "F0" and parsing the text back. For example,
        /// 1234.6 becomes "1235" and then 1235. The result always has no fractional part, whatever
        /// Digit is passed.
        /// </summary>
        public static double Format4Number(double value, int Digit)
        {
            // F0 emits no group separators, so 1234567.8 becomes "1234568" and then 1234568. A
            // negative value keeps its sign, so -2.4 becomes "-2" and then -2. The text is
            // formatted with the current culture before bllBase.Double reads it back.
            return bllBase.Double(value.ToString("F0"));
        }

        /// <summary>
        /// Introducer view mapping with every column copied, Broker and Introducer included.
        /// </summary>
        public static List<getFamilyCrossMonth> FillIntroCrossMonth(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // For the introducer report the full row is copied, so Broker and Introducer hold
                // whatever the table returns for them.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          // The Deactive indexer read returns the row's current value, so an
                          // edited but not yet accepted row contributes its edited Deactive.
                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = bllBase.getColumnValue(loRow, "Broker", true),
                          Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                // A table with no rows returns an empty list, not null.
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Introducer view mapping. It still leaves the Introducer field empty, so grouping by
        /// introducer has to rely on other columns such as Head or ItemName.
        /// </summary>
        public static List<getFamilyCrossMonth> FillIntroCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Apart from the two literal assignments below, the projection is the same as in
                // FillIntroCrossMonth.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = "",
                          Introducer = "",
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Team view mapping with every column copied.
        /// </summary>
        public static List<getFamilyCrossMonth> FillTeamCrossMonth(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Team rows map into the same getFamilyCrossMonth type as every other level.
                // Nothing in the record marks it as a team record, so the report level is known
                // only from which table was passed.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = bllBase.getColumnValue(loRow, "Broker", true),
                          Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Team view mapping with Broker and Introducer forced to empty strings.
        /// </summary>
        public static List<getFamilyCrossMonth> FillTeamCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Same projection as FillTeamCrossMonth, except that Broker and Introducer are
                // fixed literals rather than cell reads.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {
                         
                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
					      Broker = "",
					      Introducer = "",
						  Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Dealer view mapping with every column copied.
        /// </summary>
        public static List<getFamilyCrossMonth> FillDealerCrossMonth(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Dealer rows are copied in full. A table of three rows gives exactly three
                // records, one per row, in the same positions.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = bllBase.getColumnValue(loRow, "Broker", true),
                          Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Dealer view mapping with Broker and Introducer forced to empty strings.
        /// </summary>
        public static List<getFamilyCrossMonth> FillDealerCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Duplicate rows in the table give duplicate records; nothing here merges or
                // filters rows.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = "",
                          Introducer = "",
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Region view mapping with every column copied.
        /// </summary>
        public static List<getFamilyCrossMonth> FillRegionCrossMonth(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Region rows map field for field with no filtering, so rows whose Deactive
                // converts to true are kept along with the rest.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = bllBase.getColumnValue(loRow, "Broker", true),
                          Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Region view mapping with Broker and Introducer forced to empty strings.
        /// </summary>
        public static List<getFamilyCrossMonth> FillRegionCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Because Broker and Introducer are blanked here, the table's own Broker and
                // Introducer cells, if it has any, are never read.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = "",
                          Introducer = "",
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Zone view mapping with every column copied.
        /// </summary>
        public static List<getFamilyCrossMonth> FillZonalCrossMonth(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Zone rows are copied in full, including Broker and Introducer from the row.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = bllBase.getColumnValue(loRow, "Broker", true),
                          Introducer = bllBase.getColumnValue(loRow, "Introducer", true),
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Zone view mapping with Broker and Introducer forced to empty strings.
        /// </summary>
        public static List<getFamilyCrossMonth> FillZonalCrossMonth1(DataTable loDataTable)
        {
            var dt = new List<getFamilyCrossMonth>();
            int _ObjLot = 0;
            try
            {
                // Like the other forms ending in 1, this one writes empty strings into Broker and
                // Introducer for every row.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getFamilyCrossMonth()
                      {

                          ID = bllBase.getColumnValue(loRow, "ID"),
                          Head = bllBase.getColumnValue(loRow, "Head", true),
                          ItemName = bllBase.getColumnValue(loRow, "ItemName", true),
                          ParentName = bllBase.getColumnValue(loRow, "ParentName", true),
                          TotalCount = bllBase.getColumnValue(loRow, "TotalCount"),
                          GrTotal = bllBase.getColumnValue(loRow, "GrTotal"),
                          Deactive = bllBase.Bool(loRow["Deactive"].ToString()),
                          Branch = bllBase.getColumnValue(loRow, "Branch", true),
                          BranchType = bllBase.getColumnValue(loRow, "BranchType", true),
                          Area = bllBase.getColumnValue(loRow, "Area", true),
                          Region = bllBase.getColumnValue(loRow, "Region", true),
                          ZonalOffice = bllBase.getColumnValue(loRow, "ZonalOffice", true),
                          Susbroker = bllBase.getColumnValue(loRow, "Susbroker", true),
                          Broker = "",
                          Introducer = "",
                          Client = bllBase.getColumnValue(loRow, "Client", true),
                          ClientName = bllBase.getColumnValue(loRow, "ClientName", true),

                      }).ToList();
                return dt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Instrument turnover rows, returned ordered by exchange.
        /// </summary>
        public static List<getInstrumentTurn> FillInstrumentTurn(DataTable loDataTable)
        {
            var dt = new List<getInstrumentTurn>();
            try
            {
                // All thirteen fields go through getColumnValue with the true flag, amounts and
                // averages included, so unlike the cross-month fillers no column here is read
                // through the indexer.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getInstrumentTurn()
                      {
                            // Sorting happens after mapping. Rows with Exchange X, Y, X come back
                            // as X, X, Y, and the two X records keep their table order.
                            Exchange = bllBase.getColumnValue(loRow, "Exchange",true),
                            InstrumentCode = bllBase.getColumnValue(loRow, "InstrumentCode",true),
                            ScripCode = bllBase.getColumnValue(loRow, "ScripCode",true),
                            Item = bllBase.getColumnValue(loRow, "Item",true),
                            AMT = bllBase.getColumnValue(loRow, "AMT", true),
                            CL = bllBase.getColumnValue(loRow, "CL", true),
                            BuyNetAvrg = bllBase.getColumnValue(loRow, "BuyNetAvrg", true),
                            BuyBrkAvrg = bllBase.getColumnValue(loRow, "BuyBrkAvrg", true),
                            SellNetAvrg = bllBase.getColumnValue(loRow, "SellNetAvrg", true),
                            SellBrkAvrg = bllBase.getColumnValue(loRow, "SellBrkAvrg", true),
                            BrkObtAmt = bllBase.getColumnValue(loRow, "BrkObtAmt", true),
                            IntroObtAmt = bllBase.getColumnValue(loRow, "IntroObtAmt", true),
                            MarginAmt = bllBase.getColumnValue(loRow, "MarginAmt", true),
                          
                      }).ToList();
                // OrderBy is a stable sort, so rows of the same exchange keep the order the table
                // gave them, for example the scrip order set by the query.
                return dt = dt.OrderBy(lo => lo.Exchange).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// Levies per exchange and date, ordered by exchange. Dates within one exchange keep the
        /// table order.
        /// </summary>
        public static List<getExtraLevies> FillExtraLeviesDateWise(DataTable loDataTable)
        {
            var dt = new List<getExtraLevies>();
            try
            {
                // Exchange uses the true flag, while LevyDt and LevyAmt use the two-argument form.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getExtraLevies()
                      {
                          Exchange = bllBase.getColumnValue(loRow, "Exchange",true),
                          LevyDt = bllBase.getColumnValue(loRow, "LevyDt") ,
                          LevyAmt = bllBase.getColumnValue(loRow, "LevyAmt"),

                      }).ToList();
                // Stable ordering by exchange only. The date order inside an exchange comes from
                // the source table, not from this sort.
                return dt = dt.OrderBy(lo => lo.Exchange).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// Levy totals per exchange. Only Exchange and LevyAMT are filled, so other getExtraLevies
        /// fields keep their defaults.
        /// </summary>
        public static List<getExtraLevies> FillExtraLevies(DataTable loDataTable)
        {
            var dt = new List<getExtraLevies>();
            try
            {
                // LevyAMT here and LevyAmt in FillExtraLeviesDateWise are distinct properties,
                // since C# names are case-sensitive, and each filler writes only its own.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getExtraLevies()
                      {
                          Exchange = bllBase.getColumnValue(loRow, "Exchange",true),
                          LevyAMT = bllBase.getColumnValue(loRow, "LevyAMT") ,
                      }).ToList();
                // Stable ordering by exchange. Duplicate exchange rows are kept, not merged.
                return dt = dt.OrderBy(lo => lo.Exchange).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// Brokerage-side levy totals per exchange. Only Exchange and BrokLevyAMT are filled.
        /// </summary>
        public static List<getExtraLevies> FillExtraLeviesBrok(DataTable loDataTable)
        {
            var dt = new List<getExtraLevies>();
            try
            {
                // BrokLevyAMT is the only figure filled. Records of this list and FillExtraLevies'
                // list line up by position only when both tables return the same exchanges.
                dt = (from loRow in loDataTable.Rows.Cast<DataRow>()
                      select new getExtraLevies()
                      {
                          Exchange = bllBase.getColumnValue(loRow, "Exchange", true),
                          BrokLevyAMT = bllBase.getColumnValue(loRow, "BrokLevyAMT") ,
                      }).ToList();
                // Stable ordering by exchange. Duplicate exchange rows are kept, not merged.
                return dt = dt.OrderBy(lo => lo.Exchange).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// Loads the masters needed by the cross-month screens and returns them as one compressed
        /// bundle. lnAllowOtherIncome is set before any lookup, so it is 0 unless the branch bill
        /// row is found.
        /// </summary>
        public clsZipFile getCrossMonthDetails(string _OptType, out int lnAllowOtherIncome)
        {
            // Every lookup below runs inside this try, so a failure in any of them stops the
            // method before the bundle is built, and no partial bundle is returned.
            try
            {
                // _dt is reused for each master lookup and overwritten each time. _ds keeps the
                // exchange dataset, because its second table supplies the book types later.
                DataTable _dt = null;
                DataSet _ds = null;
                var objCommon = new bllCommon();

                // The exchange call is made with tab flag 2. Further down the flag is switched to
                // 1 for product and branch, then back to 2 for region and zone. Each call depends
                // on the value in force when it runs.
                int intTabFlag = 2;
                // The connection flag is passed unchanged, as 0, to every flagged lookup below.
                int intConnFlag = 0;
                // An out parameter must be assigned before the method can return, and this early 0
                // is the value kept when no branch bill row exists.
                lnAllowOtherIncome = 0;

                //Exchangemaster
                List<Model.getExchangemaster> loExch = null;
                // For the EXP option some exchanges are filtered out of the exchange list. Every
                // other option gets the full list.
                if (_OptType == "EXP")
                {
                    // GetExchangeDetails takes the connection flag first and the tab flag second.
                    // The product, branch, region and zone lookups take the tab flag first, so the
                    // argument order differs between these calls.
                    _ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(intConnFlag, intTabFlag);
                    DataTable dr = new DataTable();
                    // The filter acts on the default view only, and ToTable copies the visible
                    // rows. Tables[0] itself still holds every exchange.
                    _ds.Tables[0].DefaultView.RowFilter = $"exchange not in ('MCXI','NSPI','NSYI','BSY','BSPI')";
                    // ToTable returns a new table holding only the rows that pass the filter, and
                    // that copy, not Tables[0], is what gets mapped into loExch.
                    dr = _ds.Tables[0].DefaultView.ToTable();
                    loExch = bllCommon.FillgetExchangemasterSC(dr);
                }
                else
                {
                    // Both branches load the same dataset. Tables[1], used below for book types,
                    // is therefore present whichever option was passed.
                    _ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(intConnFlag, intTabFlag);
                    // Here Tables[0] is mapped directly, so the list holds every exchange the call
                    // returned.
                    loExch = bllCommon.FillgetExchangemasterSC(_ds.Tables[0]);
                }
                // Keeps only the digit characters of the firm number, so a value like "FN-07"
                // becomes "07". A null firm number becomes an empty string through the
                // concatenation with "".
                string lcFirmNumber = new string((CurrUserObj.FirmNumber + "").Where(char.IsDigit).ToArray());
                // Only the first matching branch bill row is read.
                _dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(@" select top 1 AllowOtherIncomes from BranchBill (Nolock) where tableno = " + lcFirmNumber + " ", true);
                // The first column of the first row is converted to a 16-bit value. A row that is
                // present but holds a value Convert cannot turn into Int16 throws here.
                if (_dt != null && _dt.Rows.Count > 0) lnAllowOtherIncome = Convert.ToInt16(_dt.Rows[0][0]);
                // Tab flag 1 applies to the product and branch lookups that follow.
                intTabFlag = 1;
                DataTable _drBook = new DataTable();
                // Book types are ordered by BookType descending before mapping, and the list keeps
                // that order.
                _ds.Tables[1].DefaultView.Sort = " BookType Desc";
                // Tables[1] must exist in the exchange dataset. A dataset with a single table
                // throws IndexOutOfRangeException here, after the branch bill query has already
                // run.
                _drBook = _ds.Tables[1].DefaultView.ToTable();
                List<Model.Booktype> loBook = bllCommon.FillBooktypeSC(_drBook);

                // The empty strings are passed as the three trailing filter arguments of the
                // product lookup.
                _dt = new dalLDClassLibrary(CurrUserObj).GetProductMaster(intTabFlag, intConnFlag, "", "", "");
                // This call runs while tab flag 1 is in force; moving it below the reset further
                // down would pass 2 instead.
                List<Model.GetProductMaster> loProd = bllCommon.FillGetProductMasterSC(_dt);

                // The firm lookup takes an empty string as its only argument.
                _dt = new dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
                // GetFirmMaster takes neither flag, so its place in the sequence does not depend
                // on intTabFlag.
                List<Model.GetFirmMaster> loFirm = bllCommon.FillGetFirmMasterSC(_dt);

                // The branch lookup also runs with tab flag 1 and takes four empty filter strings,
                // one more than the product, region and zone lookups.
                _dt = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(intTabFlag, intConnFlag, "", "", "", "");
                DataTable _drBranch = new DataTable();
                // Branches are ordered by Branch_Status ascending, so the list is grouped by
                // status.
                _dt.DefaultView.Sort = " Branch_Status Asc";
                // The sorted view is copied so the mapper sees rows in Branch_Status order;
                // statuses 2, 0, 1 in the table come out as 0, 1, 2.
                _drBranch = _dt.DefaultView.ToTable();
                List<Model.GetBranchMaster> loBra = bllCommon.FillGetBranchMasterSC(_drBranch);

                // The flag goes back to 2 for the region and zone lookups.
                intTabFlag = 2;
                // Region and zone both run after the flag returns to 2, each with the same three
                // empty filter strings.
                _dt = new dalLDClassLibrary(CurrUserObj).GetRegionmaster(intTabFlag, intConnFlag, "", "", "");
                List<Model.GetRegionMaster> loRegionMaster = bllCommon.FillGetRegionMasterSC(_dt);

                _dt = new dalLDClassLibrary(CurrUserObj).GetZonalMaster(intTabFlag, intConnFlag, "", "", "");
                List<Model.GetZonalMaster> loZonalMaster = bllCommon.FillGetZonalMasterSC(_dt);


                // This new empty list is replaced by the collection that AddCollection returns.
                List<Model.ListContainer> loExport = new List<ListContainer>();
                // The byte arrays are packed in a fixed order: exchange, book type, product, firm,
                // branch, region, zone. A reader that unpacks by position depends on this order,
                // so new masters should be appended at the end.
                loExport = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte<List<Model.getExchangemaster>>(loExch, ""),
                    Compressor.ExeByte<List<Booktype>>(loBook, ""),
                    Compressor.ExeByte<List<GetProductMaster>>(loProd, ""),
                    Compressor.ExeByte<List<GetFirmMaster>>(loFirm, ""),
                    Compressor.ExeByte<List<Model.GetBranchMaster>>(loBra, ""),
                    Compressor.ExeByte<List<GetRegionMaster>>(loRegionMaster, ""),
                    Compressor.ExeByte<List<GetZonalMaster>>(loZonalMaster, "")
                });
                      // Returns the compressed bundle built from the packed collection.
                      return Compressor.Execute(loExport);
            }
            catch (Exception lo)
            {
                // The caught exception is thrown again with throw lo, which in .NET restarts its
                // stack trace at this line. Traces therefore show this method rather than the
                // data-layer call that failed.
                throw lo;
            }
        }

    }


}
