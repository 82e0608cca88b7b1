/*
 * Bundles the selection and print options for a client-level cash segment report into settable
 * properties and has no behaviour of its own.
 */
using System;

namespace Model
{
    public class CashSegmentClientEntitySC
    {
        public string OptionType { get; set; }
        public string OOWNCODE { get; set; }
        public string BrCode { get; set; }
        public int EntireAccounts { get; set; }
        /// <summary>
        /// FileName and tcFileName are two separate properties, and setting one does not change the
        /// other.
        /// </summary>
        public string FileName { get; set; }
        public int NoOfCopies { get; set; }
        public string ReportType { get; set; }
        public string tcFileName { get; set; }
        public int ClientAngleSelection { get; set; }
        /// <summary>
        /// StartDate and EndDate are non-nullable, so an unset one reads as DateTime.MinValue, and
        /// no order between them is enforced.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int AngleSelection { get; set; }
        public int PageSkipPerClient { get; set; }
        public string SelectedExchange { get; set; }
        public string SelectedBookType { get; set; }
        public string SelectedSettlement { get; set; }
        public string FIBSACCT { get; set; }
    }
}
