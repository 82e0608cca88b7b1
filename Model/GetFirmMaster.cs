/*
 * Holds firm codes and names as strings, NCOMMODITY as a double, and NNBFCFIRM and FirmId as ints.
 */
using System;

namespace Model
{
    /// <summary>GetFirmMaster: the values the BLL sets and reads on it.</summary>
    public class GetFirmMaster
    {
        public string CUSERFIRMCODE { get; set; }
        public string CFIRMNAME { get; set; }
        public double NCOMMODITY { get; set; }
        public string CSHORTNAME { get; set; }
        public int NNBFCFIRM { get; set; }
        public string cFirmnumber { get; set; }
        public string FirmName { get; set; }
        public int FirmId { get; set; }
        public string Sebino { get; set; }
        /// <summary>
        /// NSEFOLastOrderTime is kept as a string, not a DateTime or TimeSpan, so any time format
        /// is accepted and must be parsed before use.
        /// </summary>
        public string NSEFOLastOrderTime { get; set; }
    }
}
