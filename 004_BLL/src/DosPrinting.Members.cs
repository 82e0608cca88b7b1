using System.IO;
using System;
using System.Collections.Generic;

/// <summary>
/// More of the DOS-print reports' base: the printer strings, the line being built and the file
/// stream that the year bill and arbitrage reports use. A report that writes its lines on the
/// same line ends each with lcSplitline; the year bill opens its own stream in Fs.
/// </summary>
public partial class DosPrinting
{
    public string lcInitstring2 = string.Empty;
    public string lcInitstring3 = string.Empty;
    public string lcInitstring4 = string.Empty;
    public string lcPageeject = "\f";
    public string lcSplitline = "\r\n";
    public string lnVarline = string.Empty;
    public string FileExt = string.Empty;
    public FileStream Fs;

    // More of the DOS-print reports' base, for the demat confirmation, POA-to-beneficiary,
    // turnover details, stock limit violation and capital gains reports. PrintLine is the line being
    // built, empty at the start as the reports that declare their own hold it; a row of spaced
    // columns puts CharBlnkSpace between them and NLChar ends a heading line. tcBendpid is the
    // beneficiary DP id the caller sets beside tcBendpcode. The printer strings that no file gives a
    // value (the portrait font, the scrip header, the fifth init string, the section header and the
    // final total line) start empty, as lcInitstring2 to 4 do, for a report to set.
    public string PrintLine = string.Empty;
    public string cApplicationNewLineChar = "\r\n";
    public string NLChar = "\r\n";
    public string CharBlnkSpace = " ";
    public string tcBendpid = string.Empty;
    public string Font_Portrait = string.Empty;
    public string lcScripheader = string.Empty;
    public string lcInitvalue5 = string.Empty;
    public string lcHeaderSection = string.Empty;
    public string lcFinalTotalLine = string.Empty;

    // More of the DOS-print reports' base: the settings and printer codes that the later reports
    // read. The report numbers and heading pieces are set by the screen before PrintBody, like the
    // other settings; the printer codes are the Epson ones beside them in DosPrinting.
    #region Printer codes
    public string lcCompresstart = "\x0F";
    public string lcCompressend = "\x12";
    public string lcEcpi17 = "\x0F";
    public string lcCpi20 = "\x1BM\x0F";
    public string lcCpi17 = "\x0F";
    public string lcNewline = "\n";
    public string lcEnter = "\r";
    public string CarriageReturn = "\r";
    public string lcCrlf = "\r\n";
    public string lcSpaces = " ";
    public string lcSpaces2 = "  ";
    #endregion

    #region Settings the screens set
    public string tcLedgerHolder = string.Empty;
    public string tcConfirmationRep = string.Empty;
    public string tcOpeningTransaction = string.Empty;
    public string tcClientReport = string.Empty;
    public string tcCommoditycodeHeading = string.Empty;
    public string tcPrintoption = string.Empty;
    public string tcPrintOption1 = string.Empty;
    public string lcReportnumber_BRANCH = string.Empty;
    public string lcReportnumber_ROUP = string.Empty;
    public string lcReportnumber_ZONE = string.Empty;
    public string tsAmtmask = "0.00";
    public int tnSingleline = 0;
    public DateTime ldPagedate;
    #endregion

    // Hidden strings of the DOS-print reports: Chr(n) is an obfuscated look-up of the report texts
    // (its numbers run far past any character code). The table it reads is not part of the source:
    // it holds no text, decodes nothing, and every look-up returns the empty string.
    protected static string Chr(int id) => "";

    // More of the DOS-print reports' base: the printer codes a report looks up by name
    // (WriteSpool["Enable Italics"]). They are the Epson ones, like the codes beside them in
    // DosPrinting: ESC 4 starts italics, ESC 5 ends it. lcCloseBoldTag ends bold like Bold_Off;
    // space(n) gives n blanks, as the reports' Basic forebears wrote it.
    public Dictionary<string, string> WriteSpool = new Dictionary<string, string>
    {
        { "Enable Italics", "\x1B" + "4" },
        { "Disable Italics", "\x1B" + "5" },
    };
    public string lcCloseBoldTag = "\x1B" + "F";

    protected static string space(int n) => new string(' ', n);
}
