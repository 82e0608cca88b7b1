/// <summary>
/// More of the DOS-print reports' base, for the demat confirmation, POA-to-beneficiary,
/// turnover details, stock limit violation and capital gains reports. PrintLine is the line being
/// built, empty at the start as the reports that declare their own hold it; a row of spaced
/// columns puts CharBlnkSpace between them and NLChar ends a heading line. tcBendpid is the
/// beneficiary DP id the caller sets beside tcBendpcode. The printer strings that no file gives a
/// value (the portrait font, the scrip header, the fifth init string, the section header and the
/// final total line) start empty, as lcInitstring2 to 4 do, for a report to set.
/// </summary>
public partial class DosPrinting
{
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
}
