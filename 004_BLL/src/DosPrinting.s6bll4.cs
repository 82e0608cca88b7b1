using System.Collections.Generic;

/// <summary>
/// More of the DOS-print reports' base: the printer codes a report looks up by name
/// (WriteSpool["Enable Italics"]). They are the Epson ones, like the codes beside them in
/// DosPrinting: ESC 4 starts italics, ESC 5 ends it. lcCloseBoldTag ends bold like Bold_Off;
/// space(n) gives n blanks, as the reports' Basic forebears wrote it.
/// </summary>
public partial class DosPrinting
{
    public Dictionary<string, string> WriteSpool = new Dictionary<string, string>
    {
        { "Enable Italics", "\x1B" + "4" },
        { "Disable Italics", "\x1B" + "5" },
    };
    public string lcCloseBoldTag = "\x1B" + "F";

    protected static string space(int n) => new string(' ', n);
}
