/*
 * Carries the details of one uploaded document or image, together with its filters, identifiers
 * and raw content.
 */
using System;

namespace Model
{
    public class modDashBoardImages
    {
        public string cClientCode { get; set; }
        public string cFileName { get; set; }
        public string cFileType { get; set; }
        public string tcFirmFilter { get; set; }
        public string tcClient { get; set; }
        public string ImageUploadType { get; set; }
        public string ApplicationName { get; set; }
        public int DailyDocID { get; set; }
        /// <summary>
        /// DailyDate defaults to DateTime.MinValue when unset, whereas dFileDate below can be null.
        /// </summary>
        public DateTime DailyDate { get; set; }
        public string DocumentType { get; set; }
        public string Remarks { get; set; }
        public string CustomerID { get; set; }
        public string InstrumentID { get; set; }
        public string TargetPath { get; set; }
        public string FirmType { get; set; }
        public string _2FileNameOrApdID { get; set; }
        /// <summary>
        /// Nullable, so a missing file date is stored as null rather than as a placeholder date.
        /// </summary>
        public DateTime? dFileDate { get; set; }
        /// <summary>
        /// Holds the raw content by reference; it stays null until a caller assigns an array.
        /// </summary>
        public byte[] ImageByte { get; set; }
    }
}
