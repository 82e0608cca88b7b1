using System;
using System.Collections.Generic;
using System.Globalization;
using NSE_API.model;

// Stand-in for the exchange API client (NSE_API.Program, NSE_API.Methodology), which can't be
// had. The exchanges' institutional-trade service can't be reached from here: a plain stand-in,
// it answers every request with no contracts.
namespace NSE_API
{
    public class Program
    {
        public List<InstContract> FetchInstitutionalBSE(DateTime FromDate, DateTime ToDate)
        {
            return new List<InstContract>();
        }

        public List<InstContract> FetchInstitutionalNSE(DateTime FromDate, DateTime ToDate)
        {
            return new List<InstContract>();
        }
    }

    /// <summary>Date helpers of the API client.</summary>
    public class Methodology
    {
        /// <summary>Reads a date written dd/MM/yyyy (or any form the current culture reads).</summary>
        public DateTime stringToDateTime(string vDate)
        {
            DateTime vResult;
            if (DateTime.TryParseExact(vDate, new[] { "dd/MM/yyyy", "dd-MM-yyyy", "yyyyMMdd", "dd/MM/yyyy HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out vResult))
                return vResult;
            return Convert.ToDateTime(vDate);
        }
    }
}
