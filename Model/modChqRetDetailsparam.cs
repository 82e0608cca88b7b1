/*
 * Holds an int status, text dates, a bool, an index and filter codes as public auto-properties
 * with no logic.
 */
using System;

namespace Model
{
    /// <summary>modChqRetDetailsparam: the values DAL and BLL set and read on it.</summary>
    public class modChqRetDetailsparam
    {
        public int SelecnStatus { get; set; }
        /// <summary>
        /// FromDate and ToDate are strings, so no parsing or order check happens here.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string UserState { get; set; }
        public bool CheckedValue { get; set; }
        public string tnPreviousyear { get; set; }
        public int IndexSlcd { get; set; }
        public string AllFilter { get; set; }
        public string ClCode { get; set; }
        public string ChqNo { get; set; }
    }
}
