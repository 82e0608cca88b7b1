/*
 * Builds a fixed-width text report of a ledger reconciliation and writes it through the printing
 * routines Ledger inherits from DosPrinting. PrintBody is the single entry point: it loads options
 * and the run date, then for each requested copy prints a header, an opening balance, four detail
 * sections drawn from separate DataTables with their totals, and a final adjusted balance. The
 * line counter lnPlineno is shared state: each write adds to it, and GetPageBreakLine starts a new
 * page with a fresh header once it reaches lnPgbreak. Column names, number and date formats and
 * literal texts are fetched from StringTable by id.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using Reports;

/// <summary>
/// Bank reconciliation reports.
/// </summary>
public class DosBankreco
{
  /// <summary>
  /// Initialize a new instance of the <see cref="DosBankreco"/> class.
  /// </summary>
  public DosBankreco()
  {
  }

  /// <summary>
  /// Ledger reconciliation report.
  /// </summary>
  public class Ledger : DosPrinting
  {
    /// <summary>
    /// Save <see cref="Model.modUser"/> class objects.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Model.modUser CurrUserObj_field;

    /// <summary>
    /// Save string objects.
    /// Default string is string.Empty.
    /// </summary>
    private string lcOpeningBalance = string.Empty;

    /// <summary>
    /// Save string objects.
    /// Default string is string.Empty.
    /// </summary>
    private string lcPrintLine1 = string.Empty;

    /// <summary>
    /// Save string objects.
    /// Default string is string.Empty.
    /// </summary>
    private string lcPrintLine2 = string.Empty;

    /// <summary>
    /// Save string objects.
    /// Default string is string.Empty.
    /// </summary>
    private string lcPrintLine3 = string.Empty;

    /// <summary>
    /// Save string objects.
    /// Default string is string.Empty.
    /// </summary>
    private string lcPrintLine4 = string.Empty;

    /// <summary>
    /// Save double objects.
    /// Default double is 0d.
    /// </summary>
    private double cLedgerbal = 0d;

    /// <summary>
    /// Save double objects.
    /// Default double is 0d.
    /// </summary>
    private double loReversbal = 0d;

    /// <summary>
    /// Save double objects.
    /// Default double is 0d.
    /// </summary>
    private double lo_ennumber = 0d;

    /// <summary>
    /// Save double objects.
    /// Default double is 0d.
    /// </summary>
    private double lnNoreconbal = 0d;

    /// <summary>
    /// Initialize a new instance of the <see cref="Ledger"/> class.
    /// </summary>
    /// <param name="vCurrUserObj">The current login user object.</param>
    public Ledger(Model.modUser vCurrUserObj)
    {
      CurrUserObj = vCurrUserObj;
    }

    /// <summary>
    /// The current login user.
    /// Default <see cref="Model.modUser"/> is NULL.
    /// </summary>
    private Model.modUser CurrUserObj
    {
      get { return CurrUserObj_field; }
      set { CurrUserObj_field = value; }
    }

    /// <summary>
    /// Writes the transaction body of a report.
    /// </summary>
    public void PrintBody(DataTable loDataTable0, DataTable loDataTabel1, DataTable loDataTabel2, DataTable loDataTabel3, DataTable loDataTabel4)
    {
      // Report options and the run date for the current user are loaded once, before the copy loop
      // starts drawing headers.
      GetOptionSelect(false);
      GetRundate(CurrUserObj);

      // The whole report is printed tnTotcopies times; a value of 0 or less prints no copy but
      // still reaches the final page break and close below.
      for (int lnCopiesCount = 0, loopTo = tnTotcopies - 1; lnCopiesCount <= loopTo; lnCopiesCount++)
      {
        // Each copy restarts the line count at zero and page numbering at 1, so every copy is
        // numbered on its own.
        lnPlineno = 0;
        lnPageno = 1;
        tnPageskip = 0;
        GetPageHeaderNew(tcClientcode, tcClientName);
        llBottomconfirmation = false;
        // Covers the case where the first header alone has already filled the page.
        if (!(lnPlineno < lnPgbreak))
        {
          GetPageBreakNew();
          lnPageno = lnPageno + 1;
          GetPageHeaderNew(tcClientcode, tcClientName);
        }

        // Section totals are summed with DataTable.Compute over all rows (empty filter); a null or
        // empty table leaves the matching field at its earlier value, which is 0 on the first
        // copy.
        if (loDataTabel1 != null && loDataTabel1.Rows.Count > 0)
        {
          cLedgerbal = Convert.ToDouble(loDataTabel1.Compute(StringTable.Get(942921), ""));
        }

        if (loDataTable0 != null && loDataTable0.Rows.Count > 0)
        {
          loReversbal = Convert.ToDouble(loDataTable0.Compute(StringTable.Get(942921), ""));
        }
        if (loDataTabel4 != null && loDataTabel4.Rows.Count > 0)
        {
          lo_ennumber = Convert.ToDouble(loDataTabel4.Compute(StringTable.Get(942944), ""));
        }
        if (loDataTabel3 != null && loDataTabel3.Rows.Count > 0)
        {
          lnNoreconbal = Convert.ToDouble(loDataTabel3.Compute(StringTable.Get(942981), ""));
        }

        string lcLine;

        // Opening ledger balance
        var loopTo1 = loDataTabel2.Rows.GetEnumerator();
        try
        {
          while (loopTo1.MoveNext())
          {
            var lorRecord = (DataRow)loopTo1.Current;
            // Each row overwrites the opening balance, so only the last row's value is kept; with
            // no rows it stays as before, and an empty string counts as 0 in the final sum.
            lcOpeningBalance = Convert.ToDouble(lorRecord[StringTable.Get(420460)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
          }
        }
        finally
        {
          if (loopTo1 is IDisposable)
            (loopTo1 as IDisposable).Dispose();
        }
        lcLine = lcCondensemode + StringTable.Get(943016) + lcOpeningBalance.PadLeft(116) + StringTable.Get(943091);
        WritetoFile(lnSameLine, lcLine);
        // The opening balance line is counted as three printed lines for paging.
        lnPlineno += 3;
        GetPageBreakLine();

        var loopTo2 = loDataTabel1.Rows.GetEnumerator();
        try
        {
          while (loopTo2.MoveNext())
          {
            var lorRecord = (DataRow)loopTo2.Current;
            // Checked before each row so that no row is written once the count has reached
            // lnPgbreak.
            GetPageBreakLine();
            // Each field is trimmed, padded and then cut to a fixed width so the columns line up;
            // padding first means Substring never runs past the end. For example, a 3-character
            // value becomes 3 characters plus 11 spaces in the 14-wide slot, and a 50-character
            // value is cut to 40. The date slot is padded to 11 but cut to 10.
            lcPrintLine1 = lcCondensemode + Convert.ToDateTime(lorRecord[StringTable.Get(193208)]).ToString(StringTable.Get(8791)).Trim().PadRight(11).Substring(0, 10) + StringTable.Get(8730) + lorRecord[StringTable.Get(193315)].ToString().Trim().PadRight(14).Substring(0, 14) + StringTable.Get(12989) + lorRecord[StringTable.Get(502110)].ToString().Trim().PadRight(11).Substring(0, 11) + lorRecord[StringTable.Get(257042)].ToString().Trim().PadRight(30).Substring(0, 30) + StringTable.Get(8730) + lorRecord[StringTable.Get(492931)].ToString().Trim().PadRight(12).Substring(0, 11) + lorRecord[StringTable.Get(733117)].ToString().Trim().PadRight(40).Substring(0, 40) + Convert.ToDouble(lorRecord[StringTable.Get(943321)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18);
            lcLine = lcCondensemode + lcPrintLine1 + StringTable.Get(109889);
            WritetoFile(lnSameLine, lcLine);
            lnPlineno = lnPlineno + 1;
          }
        }
        finally
        {
          if (loopTo2 is IDisposable)
            (loopTo2 as IDisposable).Dispose();
        }

        // Total of the first detail section, right-aligned in 121 characters and counted as three
        // lines.
        lcLine = StringTable.Get(943334) + cLedgerbal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(121) + StringTable.Get(943712);
        WritetoFile(lnSameLine, lcLine);
        lnPlineno = lnPlineno + 3;
        GetPageBreakLine();

        lcLine = StringTable.Get(944032);
        WritetoFile(lnSameLine, lcLine);
        lnPlineno += 2;
        var loopTo3 = loDataTable0.Rows.GetEnumerator();
        try
        {
          while (loopTo3.MoveNext())
          {
            var lorRecord = (DataRow)loopTo3.Current;
            // The page check is made inline here, with the same effect as the unconditional calls
            // in the other sections.
            if (!(lnPlineno < lnPgbreak))
            {
              GetPageBreakLine();
            }
            // Same column layout as the first detail section, so both sections print under the
            // same heading columns.
            lcPrintLine2 = lcCondensemode + Convert.ToDateTime(lorRecord[StringTable.Get(193208)]).ToString(StringTable.Get(8791)).Trim().PadRight(11).Substring(0, 10) + StringTable.Get(8730) + lorRecord[StringTable.Get(193315)].ToString().Trim().PadRight(14).Substring(0, 14) + StringTable.Get(12989) + lorRecord[StringTable.Get(502110)].ToString().Trim().PadRight(11).Substring(0, 11) + lorRecord[StringTable.Get(257042)].ToString().Trim().PadRight(30).Substring(0, 30) + StringTable.Get(8730) + lorRecord[StringTable.Get(492931)].ToString().Trim().PadRight(12).Substring(0, 11) + lorRecord[StringTable.Get(733117)].ToString().Trim().PadRight(40).Substring(0, 40) + Convert.ToDouble(lorRecord[StringTable.Get(943321)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18);
            lcLine = lcCondensemode + lcPrintLine2 + StringTable.Get(109889);
            WritetoFile(lnSameLine, lcLine);
            lnPlineno = lnPlineno + 1;
          }
        }
        finally
        {
          if (loopTo3 is IDisposable)
            (loopTo3 as IDisposable).Dispose();
        }

        // Total of the second detail section, built the same way as the first total.
        lcLine = StringTable.Get(944258) + loReversbal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(121) + StringTable.Get(944636);
        WritetoFile(lnSameLine, lcLine);
        lnPlineno += 3;
        GetPageBreakLine();

        lcLine = StringTable.Get(944954);
        WritetoFile(lnSameLine, lcLine);
        lnPlineno += 2;
        GetPageBreakLine();
        var loopTo4 = loDataTabel4.Rows.GetEnumerator();
        try
        {
          while (loopTo4.MoveNext())
          {
            var lorRecord = (DataRow)loopTo4.Current;
            GetPageBreakLine();
            // These rows take their date from a different column, follow it with the separator
            // string trimmed and padded to at least 57 characters, then fill three slots of 11, 43
            // and 15 characters.
            lcPrintLine3 = lcCondensemode + Convert.ToDateTime(lorRecord[StringTable.Get(525091)]).ToString(StringTable.Get(8791)).Trim().PadRight(10).Substring(0, 10) + StringTable.Get(8730) + StringTable.Get(8730).ToString().Trim().PadRight(57) + lorRecord[StringTable.Get(192802)].ToString().Trim().PadRight(11).Substring(0, 11) + lorRecord[StringTable.Get(915234)].ToString().Trim().PadRight(43).Substring(0, 43) + Convert.ToDouble(lorRecord[StringTable.Get(915288)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).Trim().PadLeft(15).Substring(0, 15);
            lcLine = lcCondensemode + lcPrintLine3 + StringTable.Get(109889);
            WritetoFile(lnSameLine, lcLine);
            lnPlineno = lnPlineno + 1;
          }
        }
        finally
        {
          if (loopTo4 is IDisposable)
            (loopTo4 as IDisposable).Dispose();
        }

        // The total line for this section and its three counted lines are left out when the sum is
        // exactly zero.
        if (!(lo_ennumber == 0d))
        {
          lcLine = StringTable.Get(945174) + lo_ennumber.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(101) + StringTable.Get(944636);
          WritetoFile(lnSameLine, lcLine);
          lnPlineno = lnPlineno + 3;
        }
        GetPageBreakLine();
        lcLine = StringTable.Get(945592);
        WritetoFile(lnSameLine, lcLine);
        lnPlineno = lnPlineno + 2;
        GetPageBreakLine();

        var loopTo5 = loDataTabel3.Rows.GetEnumerator();
        try
        {
          while (loopTo5.MoveNext())
          {
            var lorRecord = (DataRow)loopTo5.Current;
            GetPageBreakLine();
            // Same layout as the previous section, but the amount comes from a different column.
            lcPrintLine4 = lcCondensemode + Convert.ToDateTime(lorRecord[StringTable.Get(525091)]).ToString(StringTable.Get(8791)).Trim().PadRight(10).Substring(0, 10) + StringTable.Get(8730) + StringTable.Get(8730).ToString().Trim().PadRight(57) + lorRecord[StringTable.Get(192802)].ToString().Trim().PadRight(11).Substring(0, 11) + lorRecord[StringTable.Get(915234)].ToString().Trim().PadRight(43).Substring(0, 43) + Convert.ToDouble(lorRecord[StringTable.Get(915315)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).Trim().PadLeft(15).Substring(0, 15);
            lcLine = lcCondensemode + lcPrintLine4 + StringTable.Get(109889);
            WritetoFile(lnSameLine, lcLine);
            lnPlineno = lnPlineno + 1;
          }
        }
        finally
        {
          if (loopTo5 is IDisposable)
            (loopTo5 as IDisposable).Dispose();
        }

        // As above, a zero total prints no line and adds nothing to the line count.
        if (!(lnNoreconbal == 0d))
        {
          lcLine = StringTable.Get(945814) + lnNoreconbal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(102) + StringTable.Get(944636);
          WritetoFile(lnSameLine, lcLine);
          lnPlineno = lnPlineno + 3;
        }
        GetPageBreakLine();

        // Adjusted ledger balance
        double lnLedgerbalance = (lcOpeningBalance.Length == 0 ? 0d : Convert.ToDouble(lcOpeningBalance, CultureInfo.InvariantCulture)) + cLedgerbal - loReversbal + lo_ennumber - lnNoreconbal;
        lcLine = StringTable.Get(946230) + lnLedgerbalance.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(128) + StringTable.Get(946281);
        WritetoFile(lnSameLine, lcLine);
        lnPlineno = lnPlineno + 2;
        GetPageBreakLine();
      }
      // After all copies, a last page break is written and the writer is flushed and closed, so
      // PrintBody ends the output.
      GetPageBreakNew();
      SW.Flush();
      SW.Close();
    }

    /// <summary>
    /// Control and write the details of paging in the transaction body.
    /// </summary>
    private void GetPageBreakLine()
    {
      // Once the count reaches lnPgbreak, it is reset to zero, a page break is written, the page
      // number goes up and the header is reprinted. For example, with lnPgbreak 60 and lnPlineno
      // 60, the next row goes on a new page under a fresh header.
      if (!(lnPlineno < lnPgbreak))
      {
        lnPlineno = 0;
        GetPageBreakNew();
        lnPageno = lnPageno + 1;
        GetPageHeaderNew(tcClientcode, tcClientName);
      }
    }

    /// <summary>
    /// For writing the heading of the report.
    /// </summary>
    /// <param name="TcClientCode">The Client Code of the heading.</param>
    /// <param name="TcClientName">The Client Name of the heading.</param>
    private void GetPageHeaderNew(string TcClientCode, string TcClientName)
    {
      lcReportnumber = StringTable.Get(946601);
      lcReportHeading = StringTable.Get(946626);
      // When tcReportselect differs from the StringTable value, the 12 cpi and condensed-mode
      // strings are appended to both heading lines.
      if (tcReportselect != StringTable.Get(287642)) lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
      lcDataHeading = StringTable.Get(946743);
      if (tcReportselect != StringTable.Get(287642)) lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
      // The third heading line joins the client code, the client name and the market date,
      // formatted with the same date format the rows use.
      lcDateFrom = StringTable.Get(947053) + TcClientCode + StringTable.Get(947078) + TcClientName + StringTable.Get(947113) + tdMarketdate.ToString(StringTable.Get(8791));
      // The width of 155 is the same width passed to GetPageBreak, so headings and page breaks
      // line up.
      GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true);
    }

    /// <summary>
    /// Print this control on paging in the transaction body.
    /// </summary>
    private void GetPageBreakNew()
    {
      GetPageBreak(lcPrintLine, 155, true);
    }
  }
}
