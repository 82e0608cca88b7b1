/*
 * Builds BillSummaryMod objects from bill summary DataRows and runs one data-layer transfer query
 * per index, storing each result in a shared list of tables. TableHolder keeps the table whose
 * column set decides which optional fields MapRow reads. ExportState holds every query argument
 * plus the owning instance, so RunTransfer needs only an index as input and fits a single-object
 * delegate such as a thread start. Tables must already have a slot at each index that RunTransfer
 * receives. If a query fails, an error file named after the index is written to the download path
 * and the exception is thrown again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;
using System.IO;

namespace BLL
{
    #region bllBillSummary
    public partial class  bllBillSummary : BllDisposable
    {
        private sealed partial class TableHolder
        {
            /// <summary>
            /// MapRow checks this table's Columns, not the columns of the row it is given. Table
            /// must be set before MapRow runs and should have the same columns as the rows passed
            /// in, or optional fields can be skipped or read wrongly.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Columns read without a Contains check are required. If one is missing, the DataRow
            /// indexer throws ArgumentException and no object is built.
            /// </summary>
            internal BillSummaryMod MapRow(DataRow r)
            {
                // StockExchange is true only when CEXCHCODE equals "BSE" exactly, using ordinal,
                // case-sensitive comparison. CCLIENTCODE goes through StringWithoutTrim, unlike
                // the other text fields. An optional column that is absent gives "". The six name
                // fields from CFAMILYNAME to CDEALERNAME also turn a null result into "", while
                // the later optional fields keep whatever bllBase.String returns. NNRICLIENT
                // becomes a label rather than a number: a value of 1 gives "NRI", and 0 or any
                // other value gives "".
                return new BillSummaryMod{
                	  CCLIENTCODE           = bllBase.StringWithoutTrim(r[@"CCLIENTCODE"])
					, CCLIENTNAME           = bllBase.String(r[@"CCLIENTNAME"])
					, CEXCHCODE             = bllBase.String(r[@"CEXCHCODE"])
					, CBOOKTYPE             = bllBase.String(r[@"CBOOKTYPE"])
					, CBOOKTYPECODE         = bllBase.String(r[@"CBOOKTYPECODE"])
					, NSETTLEMENT           = bllBase.Int32(r[@"NSETTLEMENT"])
					, CFAMILYCODE           = bllBase.String(r[@"CFAMILYCODE"])
					, CTERMCODE             = bllBase.String(r[@"CTERMCODE"])
					, CSUBFAMILY            = bllBase.String(r[@"CSUBFAMILY"])
					, CDEALERCODE           = bllBase.String(r[@"CDEALERCODE"])
					, CTEAMLEADER           = bllBase.String(r[@"CTEAMLEADER"])
					, CINTRODUCERCODE       = bllBase.String(r[@"CINTRODUCERCODE"])
					, CRELATIONSHIPCODE     = bllBase.String(r[@"CRELATIONSHIPCODE"])
					, BILLNUMBER            = bllBase.String(r[@"BILLNUMBER"])
					, BILLDAMOUNT           = bllBase.Double(r[@"BILLDAMOUNT"])
					, BILLCAMOUNT           = bllBase.Double(r[@"BILLCAMOUNT"])
					, DRMARGIN              = bllBase.Double(r[@"DRMARGIN"])
					, CRMARGIN              = bllBase.Double(r[@"CRMARGIN"])
					, BILLDATE              = bllBase.DateTime(r[@"BILLDATE"])
					, BRCODE                = bllBase.String(r[@"BRCODE"])
					, NPRODUCTCODE          = bllBase.Int32(r[@"NPRODUCTCODE"])
					, CMOBILE               = bllBase.String(r[@"CMOBILE"])
					, NISDNO                = bllBase.Int32(r[@"NISDNO"])
					, CSTDNO                = bllBase.String(r[@"CSTDNO"])
					, CTELEPHONE1           = bllBase.String(r[@"CTELEPHONE1"])
					, CTELEPHONE2           = bllBase.String(r[@"CTELEPHONE2"])
					, CTELEPHONE3           = bllBase.String(r[@"CTELEPHONE3"])
					, CFAX                  = bllBase.String(r[@"CFAX"])
					, NLEDBALANCE           = bllBase.Double(r[@"NLEDBALANCE"])
					, CSMSMESSAGE           = bllBase.String(r[@"CSMSMESSAGE"])
					, DSETTLEPAYDATE        = bllBase.DateTime(r[@"DSETTLEPAYDATE"])
					, CSENDSMS              = bllBase.String(r[@"CSENDSMS"])
					, StockExchange         = (bllBase.String(r[@"CEXCHCODE"]) == @"BSE")
					, CINDICATOR            = bllBase.String(r[@"CINDICATOR"])
					, NVALUE                = bllBase.Double(r[@"NVALUE"])
					, NFINVALUE             = bllBase.Double(r[@"NFINVALUE"])
					, CFAMILYNAME           = (Table.Columns.Contains("CFAMILYNAME")) ? bllBase.String(r[@"CFAMILYNAME"]) ?? "" : ""
					, CSUBFAMILYNAME        = (Table.Columns.Contains("CSUBFAMILYNAME")) ? bllBase.String(r[@"CSUBFAMILYNAME"]) ?? "" : ""
					, CTEAMLEADERNAME       = (Table.Columns.Contains("CTEAMLEADERNAME")) ? bllBase.String(r[@"CTEAMLEADERNAME"]) ?? "" : ""
					, CINTRODUCERNAME       = (Table.Columns.Contains("CINTRODUCERNAME")) ? bllBase.String(r[@"CINTRODUCERNAME"]) ?? "" : ""
					, CRELATIONSHIPNAME     = (Table.Columns.Contains("CRELATIONSHIPNAME")) ? bllBase.String(r[@"CRELATIONSHIPNAME"]) ?? "" : ""
					, CDEALERNAME           = (Table.Columns.Contains("CDEALERNAME")) ? bllBase.String(r[@"CDEALERNAME"]) ?? "" : ""
					, CNATIONALHEADCODE     = (Table.Columns.Contains("CNATIONALHEADCODE")) ? bllBase.String(r[@"CNATIONALHEADCODE"]) : ""
					, CNATIONALHEADNAME     = (Table.Columns.Contains("CNATIONALHEADNAME")) ? bllBase.String(r[@"CNATIONALHEADNAME"]) : ""
					, CREGIONALHEADCODE     = (Table.Columns.Contains("CREGIONALHEADCODE")) ? bllBase.String(r[@"CREGIONALHEADCODE"]) : ""
					, CREGIONALHEADNAME     = (Table.Columns.Contains("CREGIONALHEADNAME")) ? bllBase.String(r[@"CREGIONALHEADNAME"]) : ""
					, CREGIONALMANAGERCODE  = (Table.Columns.Contains("CREGIONALMANAGERCODE")) ? bllBase.String(r[@"CREGIONALMANAGERCODE"]) : ""
					, CREGIONALMANAGERNAME  = (Table.Columns.Contains("CREGIONALMANAGERNAME")) ? bllBase.String(r[@"CREGIONALMANAGERNAME"]) : ""
					, CAREAMANAGERCODE      = (Table.Columns.Contains("CAREAMANAGERCODE")) ? bllBase.String(r[@"CAREAMANAGERCODE"]) : ""
					, CAREAMANAGERNAME      = (Table.Columns.Contains("CAREAMANAGERNAME")) ? bllBase.String(r[@"CAREAMANAGERNAME"]) : ""
					, CBRANCHMANAGERCODE    = (Table.Columns.Contains("CBRANCHMANAGERCODE")) ? bllBase.String(r[@"CBRANCHMANAGERCODE"]) : ""
					, CBRANCHMANAGERNAME    = (Table.Columns.Contains("CBRANCHMANAGERNAME")) ? bllBase.String(r[@"CBRANCHMANAGERNAME"]) : ""
					, CCLUSTERHEADCODE      = (Table.Columns.Contains("CCLUSTERHEADCODE")) ? bllBase.String(r[@"CCLUSTERHEADCODE"]) : ""
					, CCLUSTERHEADNAME      = (Table.Columns.Contains("CCLUSTERHEADNAME")) ? bllBase.String(r[@"CCLUSTERHEADNAME"]) : ""
					, CTEAMMANAGERCODE      = (Table.Columns.Contains("CTEAMMANAGERCODE")) ? bllBase.String(r[@"CTEAMMANAGERCODE"]) : ""
					, CTEAMMANAGERNAME      = (Table.Columns.Contains("CTEAMMANAGERNAME")) ? bllBase.String(r[@"CTEAMMANAGERNAME"]) : ""
					
					, NAGE                  = bllBase.Int32(r[@"NAGE"])
                    ,CBRANCHNAME = (Table.Columns.Contains("CBRANCHNAME")) ? bllBase.String(r[@"CBRANCHNAME"]) : ""
                    ,CREGIONCODE = (Table.Columns.Contains("CREGIONCODE")) ? bllBase.String(r[@"CREGIONCODE"]) : ""
                    ,CREGIONNAME = (Table.Columns.Contains("CREGIONNAME")) ? bllBase.String(r[@"CREGIONNAME"]) : ""
                    , CZONALCODE = (Table.Columns.Contains("CZONALCODE")) ? bllBase.String(r[@"CZONALCODE"]) : ""
                    ,FII = (Table.Columns.Contains("FII")) ? bllBase.String(r[@"FII"]) : ""
                    ,INSTITUTE = (Table.Columns.Contains("INSTITUTE")) ? bllBase.String(r[@"INSTITUTE"]) : ""
                    ,WAREHOUSING = (Table.Columns.Contains("WAREHOUSING")) ? bllBase.String(r[@"WAREHOUSING"]) : ""
                    ,NNRICLIENT = (Table.Columns.Contains("NNRICLIENT")) ? bllBase.Int32(r[@"NNRICLIENT"])==1?"NRI":""  : ""
                    ,CUCCCLIENTCATEGORY=(Table.Columns.Contains("CUCCCLIENTCATEGORY")) ? bllBase.String(r[@"CUCCCLIENTCATEGORY"]) : ""

                };
            }
        }

        private sealed partial class ExportState
        {
            /// <summary>
            /// RunTransfer assigns to Tables by index and never adds. The list must already hold at
            /// least index + 1 entries, because the List indexer setter throws
            /// ArgumentOutOfRangeException when the index is greater than or equal to Count.
            /// </summary>
            public List<DataTable> Tables;
            /// <summary>
            /// Owner supplies CurrUserObj, which each RunTransfer call uses to build its own
            /// dalBillSummary.
            /// </summary>
            public bllBillSummary Owner;
            /// <summary>
            /// The numbered fields are passed to SebimtfSaudatransfer by position, in the order
            /// written at the call, not in numeric order. Adding or moving a field means changing
            /// that call to match.
            /// </summary>
            public Int32 IntArg1;
            public string TextArg1;
            public DateTime DateArg1;
            public DateTime DateArg2;
            public DateTime DateArg3;
            public Int32 IntArg2;
            public DateTime DateArg4;
            public Int32 IntArg3;
            public Int32 IntArg4;
            public DateTime DateArg5;
            public Int32 IntArg5;
            public Int32 IntArg6;
            public DateTime DateArg6;
            public string TextArg2;
            public string TextArg3;
            public Int32 IntArg7;
            public string TextArg4;
            public string TextArg5;
            public Int32 IntArg8;
            public DateTime DateArg7;
            public DateTime DateArg8;
            public DateTime DateArg9;
            public Int32 IntArg9;
            public DateTime DateArg10;
            public Int32 IntArg10;
            public Int32 IntArg11;
            public Int32 IntArg12;
            public Int32 IntArg13;
            public Int32 IntArg14;
            public Int32 IntArg15;
            public string TextArg6;
            public Int32 IntArg16;
            public string TextArg7;
            public Int32 IntArg17;
            public Int32 IntArg18;
            public clsZipFile ZipFile;
            public Action<object> Worker;

            /// <summary>
            /// Runs one transfer for the slot given by objData. Because all other inputs are shared
            /// fields, several calls with different indexes use the same arguments and differ only
            /// in the index.
            /// </summary>
            internal void RunTransfer(object objData)
            {
                // objData must be a boxed int; any other type throws InvalidCastException before
                // the try block is entered.
                int iData = (int)objData;
                try
                {
                    // The index both chooses the target slot and is passed to the query between
                    // IntArg14 and IntArg15. For example, index 2 stores the table returned for 2
                    // in Tables[2]. Each call creates a new dalBillSummary instead of sharing one.
                    Tables[iData] = new DAL.dalBillSummary(Owner.CurrUserObj).SebimtfSaudatransfer(IntArg1, TextArg1, DateArg1, DateArg2, DateArg3, IntArg2, DateArg4, IntArg3, IntArg4, DateArg5, IntArg5, IntArg6, DateArg6, TextArg2, TextArg3, IntArg7, TextArg4, TextArg5, IntArg8, DateArg7, DateArg8, DateArg9, IntArg9, DateArg10, IntArg10, IntArg11, IntArg12, IntArg13, IntArg14, iData, IntArg15, TextArg6, IntArg16, TextArg7, IntArg17, IntArg18);
                }
                catch (System.Exception ex)
                {
                    // The file path is the download path, then "\ThreadErrorFile", then the index,
                    // then getFileName(). For example, index 3 gives ThreadErrorFile3 followed by
                    // that name. WriteAllText replaces any earlier file of the same name, and only
                    // the index and the exception message are recorded.
                    System.IO.File.WriteAllText(string.Format(@"{0}\ThreadErrorFile{1}{2}", bllBase.getDownloadPath(), iData, bllBase.getFileName()), string.Format(@"Error {0}  {1}", iData, ex.Message));
                    // The exception still reaches the caller after the file is written. If writing
                    // the file throws, that exception propagates in place of the query's
                    // exception.
                    throw ex;
                }
            }
        }
    }
    #endregion
}
