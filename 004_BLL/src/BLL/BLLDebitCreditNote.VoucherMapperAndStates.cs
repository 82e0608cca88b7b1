/*
 * Turns rows of two DataTables into model objects and declares plain state holders for report
 * filtering and batched email. Both mappers follow one pattern. For each model property, a column
 * name is fetched from Reports.StringTable by a numeric key and checked against the mapper's
 * table. The value is read from the row through a bllBase converter only when that column exists,
 * and a fixed default is used otherwise. The table has to be set before any row is mapped, since
 * the column test reads it, and the remaining nested classes hold fields only.
 */
using AldeRia.bll;
using Model;
using System;
using System.Data;
using System.Collections.Generic;

namespace BLL
{
  public partial class BLLDebitCreditNote : BllDisposable
  {
    private sealed partial class DataTableHolder
    {
      /// <summary>
      /// Builds one getVoucherDetails from a row. The column test runs against VoucherTable, not
      /// row.Table, so the row must come from a table with the same columns: indexing a DataRow by
      /// a name its table lacks throws an ArgumentException.
      /// </summary>
      internal Model.getVoucherDetails MapVoucherDetails(System.Data.DataRow row)
      {
        // A missing column gives "" for text, 0.0 for numbers and DateTime.MinValue for the date,
        // so a caller cannot tell a missing column from an empty value. For example, a table
        // without the column keyed 733004 yields DVOUCHERDATE equal to DateTime.MinValue. Each
        // name is fetched from StringTable twice, once for the test and once for the read.
        return new Model.getVoucherDetails()
        {
          CVOUCHERNUMBER = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(131879)) ? bllBase.String(row[Reports.StringTable.Get(131879)], true) : "",
          CACCOUNTCODE = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(539552)) ? bllBase.String(row[Reports.StringTable.Get(539552)], true) : "",
          CACCOUNTNAME = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(539577)) ? bllBase.String(row[Reports.StringTable.Get(539577)], true) : "",
          CACCOUNTTYPE = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(769976)) ? bllBase.String(row[Reports.StringTable.Get(769976)], true) : "",
          DVOUCHERDATE = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(733004)) ? bllBase.DateTime(row[Reports.StringTable.Get(733004)]) : System.DateTime.MinValue,
          CBANKCODE = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(131321)) ? bllBase.String(row[Reports.StringTable.Get(131321)], true) : "",
          CBANKNAME = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(131357)) ? bllBase.String(row[Reports.StringTable.Get(131357)], true) : "",
          CCHEQUENUMBER = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(948810)) ? bllBase.String(row[Reports.StringTable.Get(948810)], true) : "",
          CBRANCHCODE = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(107871)) ? bllBase.String(row[Reports.StringTable.Get(107871)], true) : "",
          NTOTALVOUCHERAMT = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(1213019)) ? bllBase.Double(row[Reports.StringTable.Get(1213019)]) : 0.0,
          NVOUCHERDR = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(733058)) ? bllBase.Double(row[Reports.StringTable.Get(733058)]) : 0.0,
          NVOUCHERCR = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(733079)) ? bllBase.Double(row[Reports.StringTable.Get(733079)]) : 0.0,
          CVOUCHERINDICATOR = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(1203493)) ? bllBase.String(row[Reports.StringTable.Get(1203493)], true) : "",
          CDESCRIPTION1 = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(960377)) ? bllBase.String(row[Reports.StringTable.Get(960377)], true) : "",
          CDESCRIPTION2 = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(960404)) ? bllBase.String(row[Reports.StringTable.Get(960404)], true) : "",
          CDESCRIPTION3 = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(960431)) ? bllBase.String(row[Reports.StringTable.Get(960431)], true) : "",
          CDESCRIPTION4 = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(960458)) ? bllBase.String(row[Reports.StringTable.Get(960458)], true) : "",
          CRECEIPTCHQNO = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(961082)) ? bllBase.String(row[Reports.StringTable.Get(961082)], true) : "",
          NVOUCHERORDER = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(1212951)) ? bllBase.Double(row[Reports.StringTable.Get(1212951)]) : 0.0,
          NCASHBANKTYPE = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(193427)) ? bllBase.Double(row[Reports.StringTable.Get(193427)]) : 0.0,
          CENTRYCREATEDBY = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(1181539)) ? bllBase.String(row[Reports.StringTable.Get(1181539)], true) : "",
          CLASTMODIFIEDBY = this.VoucherTable.Columns.Contains(Reports.StringTable.Get(193269)) ? bllBase.String(row[Reports.StringTable.Get(193269)], true) : ""
        };
      }
    }

    /// <summary>
    /// Holds a journal table and maps its rows like the voucher mapping does. Account code, the
    /// four descriptions and the creator use the same keys (539552, 960377 to 960458, 1181539) as
    /// the voucher mapping.
    /// </summary>
    private sealed class JournalVoucherMapper
    {
      /// <summary>
      /// Must be assigned before MapJournalVoucherDetails runs; while it is null, the first Columns
      /// access throws a NullReferenceException.
      /// </summary>
      public System.Data.DataTable JournalTable;

      /// <summary>
      /// Has the same precondition as the voucher mapping: the row must belong to a table holding
      /// every column that JournalTable reports as present.
      /// </summary>
      internal Model.getJournalVoucherDetails MapJournalVoucherDetails(System.Data.DataRow row)
      {
        // JVDEBIT, JVCREDIT and EXCHANGE are read as strings, while VALLAN, NJORDER and
        // NJOURNALTYPE go through bllBase.Double. So a missing JVDEBIT column gives "", while a
        // missing NJORDER column gives 0.0.
        return new Model.getJournalVoucherDetails()
        {
          DJOURNDATE = this.JournalTable.Columns.Contains(Reports.StringTable.Get(960113)) ? bllBase.DateTime(row[Reports.StringTable.Get(960113)]) : System.DateTime.MinValue,
          CACCOUNTCODE = this.JournalTable.Columns.Contains(Reports.StringTable.Get(539552)) ? bllBase.String(row[Reports.StringTable.Get(539552)], true) : "",
          CJVNUMBER = this.JournalTable.Columns.Contains(Reports.StringTable.Get(960094)) ? bllBase.String(row[Reports.StringTable.Get(960094)], true) : "",
          CJVNNAME = this.JournalTable.Columns.Contains(Reports.StringTable.Get(960360)) ? bllBase.String(row[Reports.StringTable.Get(960360)], true) : "",
          JVPOS = this.JournalTable.Columns.Contains(Reports.StringTable.Get(1189219)) ? bllBase.String(row[Reports.StringTable.Get(1189219)], true) : "",
          JVDEBIT = this.JournalTable.Columns.Contains(Reports.StringTable.Get(949809)) ? bllBase.String(row[Reports.StringTable.Get(949809)], true) : "",
          JVCREDIT = this.JournalTable.Columns.Contains(Reports.StringTable.Get(949824)) ? bllBase.String(row[Reports.StringTable.Get(949824)], true) : "",
          EXCHANGE = this.JournalTable.Columns.Contains(Reports.StringTable.Get(193059)) ? bllBase.String(row[Reports.StringTable.Get(193059)], true) : "",
          BOOKTYPE = this.JournalTable.Columns.Contains(Reports.StringTable.Get(489271)) ? bllBase.String(row[Reports.StringTable.Get(489271)], true) : "",
          VALLAN = this.JournalTable.Columns.Contains(Reports.StringTable.Get(477292)) ? bllBase.Double(row[Reports.StringTable.Get(477292)]) : 0.0,
          SPECIAL = this.JournalTable.Columns.Contains(Reports.StringTable.Get(492901)) ? bllBase.String(row[Reports.StringTable.Get(492901)], true) : "",
          CDESCRIPTION1 = this.JournalTable.Columns.Contains(Reports.StringTable.Get(960377)) ? bllBase.String(row[Reports.StringTable.Get(960377)], true) : "",
          CDESCRIPTION2 = this.JournalTable.Columns.Contains(Reports.StringTable.Get(960404)) ? bllBase.String(row[Reports.StringTable.Get(960404)], true) : "",
          CDESCRIPTION3 = this.JournalTable.Columns.Contains(Reports.StringTable.Get(960431)) ? bllBase.String(row[Reports.StringTable.Get(960431)], true) : "",
          CDESCRIPTION4 = this.JournalTable.Columns.Contains(Reports.StringTable.Get(960458)) ? bllBase.String(row[Reports.StringTable.Get(960458)], true) : "",
          CENTRYCREATEDBY = this.JournalTable.Columns.Contains(Reports.StringTable.Get(1181539)) ? bllBase.String(row[Reports.StringTable.Get(1181539)], true) : "",
          NJORDER = this.JournalTable.Columns.Contains(Reports.StringTable.Get(193454)) ? bllBase.Double(row[Reports.StringTable.Get(193454)]) : 0.0,
          NJOURNALTYPE = this.JournalTable.Columns.Contains(Reports.StringTable.Get(1095038)) ? bllBase.Double(row[Reports.StringTable.Get(1095038)]) : 0.0
        };
      }
    }

    /// <summary>
    /// Groups report criteria in public fields with no logic. Pairs such as FromDate and ToDate, or
    /// StartRow and EndRow, are not checked against each other in this class.
    /// </summary>
    private sealed class ReportFilter
    {
      /// <summary>
      /// Links the filter to a BLLDebitCreditNote instance; it stays null until a caller sets it.
      /// </summary>
      public BLLDebitCreditNote Owner;
      public int FirstId;
      public string FilterCode;
      public int FilterCount;
      public string FilterName;
      public int Year;
      public int Month;
      /// <summary>
      /// An unset DateTime field holds DateTime.MinValue, the same value the mappers use for a
      /// missing date column.
      /// </summary>
      public System.DateTime FromDate;
      public System.DateTime ToDate;
      public int StartRow;
      public int EndRow;
      public int PageSize;
      public string SearchText;
      public string Currency;
      public bool IncludeVoided;
      public string Branch;
      public int Status;
      public int ReportType;
      public System.DateTime ReportDate;
      public string ReportTitle;
      public string Remarks;
      public int Sequence;
      public string Reference;
      public string Description;
      public string Narration;
      public string Address;
      public string Email;
    }

    /// <summary>
    /// Bundles the parts of one email batch: subject, body, sender, recipient, the DataSets,
    /// grouped log rows and a ReportFilter.
    /// </summary>
    private sealed class EmailBatchState
    {
      public string Subject;
      /// <summary>
      /// Starts as null, so the list must be created before anything is added to it.
      /// </summary>
      public List<System.Data.DataSet> DataSets;
      public string Body;
      public string Recipient;
      /// <summary>
      /// A list of lists, so log rows are kept per group rather than flat; neither the outer list
      /// nor any inner list exists until it is created.
      /// </summary>
      public List<List<Model.EmailLogGrid>> LogGroups;
      public string Sender;
      /// <summary>
      /// Holds a reference to a ReportFilter rather than a copy, so changes made through either
      /// holder show in both.
      /// </summary>
      public BLLDebitCreditNote.ReportFilter Filter;
    }

    private sealed partial class ClientAgtsReportState
    {
      /// <summary>
      /// Defaults to 0 until it is set.
      /// </summary>
      public int Index;
      /// <summary>
      /// Holds a reference to a shared EmailBatchState, so several of these states can point at one
      /// batch.
      /// </summary>
      public BLLDebitCreditNote.EmailBatchState Batch;
      /// <summary>
      /// Takes a single object argument and is null until assigned, so invoking it unset throws a
      /// NullReferenceException.
      /// </summary>
      public System.Action<object> Callback;
    }
  }
}
