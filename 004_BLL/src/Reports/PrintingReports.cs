/*
 * Writes a fixed-width text report of a DataTable, using printer codes, counters and a writer
 * inherited from DosPrinting. PrintReport sets up the run, then writes the full report once per
 * copy, calling PrintHeader at the start and after each page break.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Reports
{
   internal class PrintingReports
   {
public PrintingReports()
{
}
public class UserReportPrinter : DosPrinting
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private Model.modUser currentUser;
public UserReportPrinter (Model.modUser user)
{
CurrUserObj = user;
}
private Model.modUser CurrUserObj
{
get
{
return currentUser;
}
set
{
currentUser = value;
}
}
/// <summary>
/// Prints the given rows as a fixed-width report.
/// </summary>
/// <param name="reportData">The rows to print.</param>
public void PrintReport(DataTable reportData)
{
GetOptionSelect(false, "");
GetRundate(CurrUserObj);
// Each copy restarts page numbering, so copy two also begins on page 1.
for (var copy = 0; copy <= tnTotcopies - 1; copy++)
{
    lnPlineno = 0;
    lnPageno = 1;
    tnPageskip = 0;
    PrintHeader();
    foreach (DataRow row in reportData.Rows)
    {
        if (tnPageskip == 1)
        {
            lnPlineno = 0;
            lnPageno = 1;
        }
        llBottomconfirmation = false;
        // A new page starts once the line count reaches lnPgbreak, and PrintHeader then sets the
        // count back to the header's height.
        if (lnPlineno >= lnPgbreak)
        if (lnPlineno >= lnPgbreak)
        {
            PrintPageBreak();
            lnPageno = lnPageno + 1;
            PrintHeader();
        }
        // Each field is trimmed, padded and cut to an exact width, so a 70-character value keeps
        // only its first 66 characters.
        var line = lcCpi12 + lcCondensemode + row[StringTable.Get(132611)].ToString().Trim().PadRight(12).Substring(0, 12) + row[StringTable.Get(107743)].ToString().Trim().PadRight(66).Substring(0, 66) + row[StringTable.Get(1025034)].ToString().Trim().PadRight(30).Substring(0, 30) + StringTable.Get(109889);
        WritetoFile(lnSameLine, line);
        lnPlineno = lnPlineno + 1;
    }
    WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 150) + StringTable.Get(8880));
    WritetoFile(1, lcPrintLine);
}
// The writer is closed once, after every copy is written.
SW.Flush();
SW.Close();
}
private void PrintHeader()
{
lcReportnumber = StringTable.Get(914501);
lcReportHeading = lcCpi12 + lcCondensemode + tcFirmCode + StringTable.Get(1025051);
lcDataHeading = lcCpi12 + lcCondensemode + StringTable.Get(1025158);
GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);
lnPlineno = 12 + lnExtraline;
}
private void PrintPageBreak()
{
GetPageBreak(lcPrintLine, 156, true);
}
}
}
}
