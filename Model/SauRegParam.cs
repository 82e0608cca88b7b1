/*
 * Keeps the inputs as plain settable properties. If a caller leaves them unset, the two DateTime
 * members read DateTime.MinValue and the int members read 0.
 */
using System;

namespace Model
{
    /// <summary>SauRegParam: the values the BLL sets and reads on it.</summary>
    public class SauRegParam
    {

        public DateTime LedPosDate { get; set; }
        public DateTime dSqOffDate { get; set; }
        public string tcExchcode { get; set; }
        /// <summary>
        /// The four narration lines are separate strings, and each stays null until assigned.
        /// </summary>
        public string tcNarrationline1 { get; set; }
        public string tcNarrationline2 { get; set; }
        public string tcNarrationline3 { get; set; }
        public string tcNarrationline4 { get; set; }
        public string tcOffsetaccount { get; set; }
        public string tcSeriescode { get; set; }
        public string tcSeriestag { get; set; }
        public int tnIgnoreOpening { get; set; }
        public int tnProductcode { get; set; }
    }
}
