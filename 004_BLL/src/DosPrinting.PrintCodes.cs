/// <summary>
/// Its values are not in the source and were written for this build.
/// More of the DOS-print reports' base: the printer codes, separators and print formats the later
/// reports name and no file gives. The printer codes are the Epson ESC/P ones, like those beside
/// them in DosPrinting; separators are the characters the reports beside them draw with; the
/// amount formats are the "0.00" the same reports print their amounts with.
/// </summary>
public partial class DosPrinting
{
    #region Printer codes
    public string lcCpi5 = "\x1BW1";
    public string lcPs = "\x1Bp1";
    public string lcPd = "\x1Bp0";
    public string lcAlignPNums = "\x1B" + "a0";
    public string lcNormalmodeOff = "\x12";
    public string gspsMode = "\x1BM\x0F";
    public string nC14 = "\x12";
    #endregion

    #region Separators and line ends
    public string gcNullString = "";
    public string gcReportDelimiter = "\f";
    public string Seperator = "|";
    public string cADDON_DELIMITER = " ";
    public string DELIMETER = " ";
    public string DELIMITER = " ";
    public string HL = " ";
    public string nl13 = " ";
    public string nChar01 = "\r\n";
    public string nchar33 = "\r\n";
    public string nChar07 = " ";
    public string nChar08 = " ";
    public string nChar11 = " ";
    public char lcLinechar = '-';
    public string lcVbtab = "\t";
    // The financial statement's confirmation block: its two column lines, line ends as the lines beside them.
    public string Columnconfir = "\n";
    public string Columnconfir1 = "\n";
    #endregion

    #region Sign markers (a positive amount is a credit, as the data layer marks it "C")
    public string lcPosijpeg1 = "Cr";
    public string lcNegajpeg1 = "Dr";
    #endregion

    #region Amount formats
    public string gcAmtFormat = "{0:0.00}";
    public string tcAmtFormat = "0.00";
    public string cnNumberformat = "0.00";
    public string lcFormat = "0.00";
    #endregion

    #region Page footers of the bill and financial data check (client pages "P")
    public string clientcolumn1 = "P";
    public string group1column4 = "L";
    #endregion

    /// <summary>The character of the given code, as the reports' Basic forebears wrote it.</summary>
    protected static string chr(int n) => ((char)n).ToString();
}
