/*
 * Holds one holiday row; HolidayDate and NROWNUMBER are value types, so unset they read
 * DateTime.MinValue and 0.
 */
using System;

namespace Model
{
    public class getHolidayMaster
    {
        public string HolidayMarket { get; set; }
        public DateTime HolidayDate { get; set; }
        public string HolidayDescription { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
