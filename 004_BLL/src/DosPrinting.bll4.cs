using System;

/// <summary>
/// More of the DOS-print reports' base: the settings and printer codes that the later reports
/// read. The report numbers and heading pieces are set by the screen before PrintBody, like the
/// other settings; the printer codes are the Epson ones beside them in DosPrinting.
/// </summary>
public partial class DosPrinting
{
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
}
