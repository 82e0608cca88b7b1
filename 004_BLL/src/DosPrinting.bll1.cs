using System.IO;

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
}
