using System;

namespace BLL
{
    // Values not in the source, written for this build: the month id the export's file names start with.
    public static class General
    {
        // The given id followed by the current month (year and month, as "yyyyMM").
        public static string Date2MonthID(int tnID)
        {
            return tnID.ToString() + DateTime.Today.ToString("yyyyMM");
        }
    }
}
