using System;
using System.IO;
using BLL;

/// <summary>
/// The base of the DOS-print reports (the nested Ledger classes and their kind): a fixed-width
/// text file in the download folder, written line by line with dot-matrix printer codes, with
/// the page and line counters, the heading and page-break lines, and the report's settings that
/// the screens set before calling PrintBody. Written from its users: the reports' own heading and
/// page-break variants (GetHeadingCustom, GetPageBreakCustom) show the layout it prints.
/// </summary>
public partial class DosPrinting
{
    // Printer codes (ESC/P): reset, condensed on and off, 10 and 12 characters an inch, bold,
    // double strike, double width for headings, and the line ends.
    public string lcInitstring1 = "\x1B@";
    public string lcCondensemode = "\x0F";
    public string lcNormalmode = "\x12";
    public string tcCondenseoff = "\x12";
    public string lcCondensemodeoff = "\x12";
    public string lcCancelingchar = "\x12";
    public string lcCpi10 = "\x1BP";
    public string lcCpi12 = "\x1BM";
    public string Bold_On = "\x1B" + "E";
    public string Bold_Off = "\x1B" + "F";
    public string lcDoubstrikestart = "\x1BG";
    public string lcDoubstrikeend = "\x1BH";
    public string lcHeaderstart = "\x1BW1";
    public string lcHeaderend = "\x1BW0";
    public string lcPrintLf = "\n";
    public string lcPrintCrLf = "\r\n";

    /// <summary>WritetoFile with this line count writes on the current line.</summary>
    public int lnSameLine = 0;
    public int lnNxtLine = 1;

    // The output and the page state.
    public StreamWriter SW;
    public string tcOutputfile = string.Empty;
    public string tcReportselect = string.Empty;
    public string tcOption = string.Empty;
    public bool tlOlereports = false;
    public int tnTotcopies = 1;
    public int tnPagelength = 0;
    public int lnPgbreak = 60;
    public int lnPlineno = 0;
    public int lnPageno = 1;
    public int tnPageskip = 0;
    public int lnExtraline = 0;
    public int lnLinestoskip = 0;
    public bool llBottomconfirmation = false;

    // The heading.
    public string lcReportnumber = string.Empty;
    public string lcReportNo = string.Empty;
    public string lcReportHeading = string.Empty;
    public string lcDataHeading = string.Empty;
    public string tcReporHeading = string.Empty;
    public string tcDataheading = string.Empty;
    public string lcDateFrom;
    public string lcPrintLine = string.Empty;
    public string lcRundate = string.Empty;
    public string lcRuntime = string.Empty;
    public string lcPageno = string.Empty;
    public string lcPaperType = string.Empty;
    public bool gcSetUpRunDate = false;
    public bool gcSetUpRunTime = false;
    public string gcFirmname = string.Empty;
    public string gcFinancialyear = string.Empty;
    public string gcCompanyAdd1 = string.Empty;
    public string gcCompanyAdd2 = string.Empty;

    // What the report was asked for.
    public Model.modUser CurrUserObj { get; set; }
    public string tcFirmCode = string.Empty;
    public string tcClientcode = string.Empty;
    public string tcClientName = string.Empty;
    public string tcBrCode = string.Empty;
    public string tcBranchcode = string.Empty;
    public string tcRegioncode = string.Empty;
    public string tcZonecode = string.Empty;
    public string tcFamilyCode = string.Empty;
    public string tcProductcode = string.Empty;
    public string tcExchangecode = string.Empty;
    public string tcBooktypecode = string.Empty;
    public string tcTransactioncode = string.Empty;
    public string tcSettlementNo = string.Empty;
    public string tcSpecialmessage = string.Empty;
    public string tcBendpcode = string.Empty;
    public string tcBalanceCheck = string.Empty;
    public string tcIgnoreDecimalPoint = string.Empty;
    public string tcColumndelimiter = string.Empty;
    public int tnEntireexchange = 0;
    public int tnConfirmation = 0;
    public int tnSettleFrom = 0;
    public int tnSettleTo = 0;
    public DateTime tdStartdate;
    public DateTime tdEnddate;
    public DateTime tdMarketdate;

    /// <summary>
    /// Opens the report's file (tcOutputfile in the download folder), appending to it when
    /// tlAppend is set. A page length given in tnPagelength becomes the page break, and at least
    /// one copy is printed.
    /// </summary>
    public void GetOptionSelect(bool tlAppend = false, string tcOptionSelect = "")
    {
        tcOption = tcOptionSelect;
        if (tnPagelength > 0)
            lnPgbreak = tnPagelength;
        if (tnTotcopies < 1)
            tnTotcopies = 1;
        SW = new StreamWriter(bllBase.getDownloadPath("") + tcOutputfile, tlAppend);
    }

    /// <summary>
    /// Takes the firm and the financial year from the user where the report was given none, and
    /// the run date and time where the firm prints them.
    /// </summary>
    public void GetRundate(Model.modUser vCurrUserObj)
    {
        if (vCurrUserObj != null)
        {
            CurrUserObj = vCurrUserObj;
            if (string.IsNullOrEmpty(gcFirmname)) gcFirmname = vCurrUserObj.CompanyName;
            if (string.IsNullOrEmpty(gcFinancialyear)) gcFinancialyear = vCurrUserObj.FinancialYear;
        }
        lcRundate = gcSetUpRunDate ? DateTime.Today.ToString("dd/MM/yyyy") : string.Empty;
        lcRuntime = gcSetUpRunTime ? DateTime.Now.ToString("HH:mm:ss") : string.Empty;
    }

    /// <summary>
    /// Writes a line: on the current line when lnLine is lnSameLine, else followed by a line end.
    /// </summary>
    public void WritetoFile(int lnLine, string lcLine)
    {
        if (lnLine == lnSameLine)
            SW.Write(lcLine);
        else
            SW.WriteLine(lcLine);
    }

    /// <summary>
    /// Prints the page heading: run date, time, page and report number; the firm; the report's
    /// heading (with the financial year when ShowFinYear); the date line when given; then the
    /// column heading between two rules. A width of 156 stands for the default 150-column rule.
    /// With gcFirmnameLAst the firm comes after the report's heading, and without IsCompanyRequire it is left out; with gcSetPageNumber the
    /// page text already in lcPageno is kept.
    /// </summary>
    public void GetHeading(string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, int lnRepeatNoOfChracter = 156, bool ShowFinYear = true, bool ShowCondense = true, bool gcSetPageNumber = false, bool gcFirmnameLAst = false, bool IsCompanyRequire = true)
    {
        int lnLineWidth = lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150;
        if (!gcSetPageNumber)
            lcPageno = lnPageno.ToString();

        string lcTopLine = lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportNumber + lcNormalmode;
        WritetoFile(1, ShowCondense ? lcCondensemode + lcTopLine : lcTopLine);

        string lcHeading = lcHeaderstart + lcReportHeading + (ShowFinYear ? gcFinancialyear : string.Empty) + lcHeaderend;
        if (!IsCompanyRequire)
            WritetoFile(1, lcHeading);
        else if (gcFirmnameLAst)
        {
            WritetoFile(1, lcHeading);
            WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
        }
        else
        {
            WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
            WritetoFile(1, lcHeading);
        }

        if (lcDateFrom != null)
            WritetoFile(1, lcHeaderstart + lcDateFrom + lcHeaderend);

        WritetoFile(1, new string('-', lnLineWidth));
        WritetoFile(1, ShowCondense ? lcCondensemode + lcDataHeading : lcDataHeading);
        WritetoFile(1, new string('-', lnLineWidth));
    }

    /// <summary>
    /// Ends the page: an empty print line ends it with a rule; else, with ShowLine, a rule and the
    /// print line (the page's totals) come first. Then the form feed, and the line count starts
    /// again.
    /// </summary>
    public void GetPageBreak(string lcPrintLine, int lnRepeatNoOfChracter = 156, bool ShowLine = true)
    {
        int lnLineWidth = lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150;
        if (string.IsNullOrEmpty(lcPrintLine))
            WritetoFile(1, new string('-', lnLineWidth) + "\f");
        else
        {
            if (ShowLine)
            {
                WritetoFile(1, new string('-', lnLineWidth));
                WritetoFile(1, lcPrintLine);
            }
            WritetoFile(1, new string(' ', lnLineWidth) + "\f");
        }
        lnPlineno = 0;
    }

    /// <summary>An amount in words, as MyReportExtn spells it.</summary>
    public string GetNoInWords(double d)
    {
        return MyReportExtn.GetNoInWords(d);
    }
}
