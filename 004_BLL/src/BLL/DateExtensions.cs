using System;

namespace BLL
{
    /// <summary>
    /// Not in the source, written for this build: a date as the reports' headings print it, in the
    /// data layer's date format (DAL.DALResources.DateFormat).
    /// </summary>
    public static class DateExtensions
    {
        public static string ToDateString(this DateTime value)
        {
            return value.ToString(DAL.DALResources.DateFormat);
        }
    }
}
