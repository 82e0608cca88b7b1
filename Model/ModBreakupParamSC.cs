/*
 * Carries run parameters: int switches, an XML file string, an angle selection, a status
 * selection, two dates, an action string, a copy count and an option type.
 */
using System;

namespace Model
{
    /// <summary>ModBreakupParamSC: the values DAL and BLL set and read on it.</summary>
    public class ModBreakupParamSC
    {
        /// <summary>
        /// The int switches read 0 when unset.
        /// </summary>
        public int tnBeneficiaryTransfer { get; set; }
        public int tnAutoAllocateqty { get; set; }
        public string tcXmlFile { get; set; }
        public int tnAngleselection { get; set; }
        public string StatusSelection { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset date reads DateTime.MinValue.
        /// </summary>
        public DateTime tdDoExecutiondt { get; set; }
        public DateTime tdPayoutdate { get; set; }
        public string tcAction { get; set; }
        /// <summary>
        /// Reads 0 when unset.
        /// </summary>
        public int tnNoOfCopies { get; set; }
        public string tcOptiontyp { get; set; }
    }
}
