using System;
using System.Linq;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// Returns true only when the row contains "UPD" and exactly matches one of the listed
        /// labels; any other row is logged and rejected.
        /// </summary>
        private Boolean FilterAndLogLine (string row)
        {
            // Comparisons are exact and case-sensitive, so "UPD Booking details" would be rejected
            // here.
            if (!row.Contains("UPD") || (row != "NA UPD AB"
               && row != "NA UPD booking details" && row != "UPD Booking Details" && row != "UPD dist to NA ops"
               && row != "UPD dist to NA sales" && row != "UPD Dist to NA Sales" && row != "NA UPD CD"
               && row != "NA UPD Events" && row != "NA UPD wallet" && row != "UPD dist summary"
               && row != Embedded.StringTable.ReadString(32764)))
            {
                // Each rejected row is appended as its own line, and the file is created if
                // absent.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + Embedded.StringTable.ReadString(764), row + Environment.NewLine);
                return false;
            }

            else
                return true;
        }
    }
}
