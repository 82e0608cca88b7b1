/*
 * Carries a set of options as settable properties with no logic. The int members default to 0 and
 * POADate to DateTime.MinValue until they are assigned.
 */
using System;

namespace Model
{
    public class UltimateStatusDeliveryCriteria
    {
        public FormTypeName FormType { get; set; }
        public string FileName { get; set; }
        public int NoOfCopies { get; set; }
        public DateTime POADate { get; set; }
        public int OpCriteria { get; set; }
        public string ReportType { get; set; }
        public int AngleSelection { get; set; }
        public string FirmNumber { get; set; }
        public int CurrentFirm { get; set; }
        /// <summary>
        /// This is a string, while UltimateStatusDeliveryEntity.nProductCode is a double, so
        /// matching the two needs a conversion.
        /// </summary>
        public string ProductCode { get; set; }
        public int Onlymismatch { get; set; }
        public int PageSkipPerClient { get; set; }
    }
}
