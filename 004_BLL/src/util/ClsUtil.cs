// Values not in the source, written for this build: the date text of the exchange import's rows is
// in the data layer's date format (DAL.DALResources.DateFormat), as the given code writes dates.
using System;

namespace util
{
    /// <summary>The exchange import's date text (bllImportExchange.IlliquidAndBenImport): a date cell as text, empty when it holds none.</summary>
    public static class ClsUtil
    {
        public static string DateToString(object vValue)
        {
            if (vValue == null || vValue == DBNull.Value || string.IsNullOrWhiteSpace(Convert.ToString(vValue)))
                return string.Empty;
            return Convert.ToDateTime(vValue).ToString(DAL.DALResources.DateFormat);
        }
    }
}
