/*
 * Carries option settings as plain public auto-properties with nothing checked or derived, so a
 * caller must set each member it relies on; unset members stay at null, 0 or DateTime.MinValue.
 */
using System;

namespace Model
{
    public class FTPositionExportParam
    {
        public string OptionName { get; set; }
        public int tnProductclassification { get; set; }
        /// <summary>
        /// Both DateTime members are non-nullable, so an unassigned date reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime tdTransactiondate { get; set; }
        public string tcVersioncontrol { get; set; }
        public int tnIgnoreprovider { get; set; }
        public int tnIpaddress { get; set; }
        public int tnVarmargin { get; set; }
        public int tnHasindicator { get; set; }
        public string tcExchangecode { get; set; }
        public string tcBooktypecode { get; set; }
        public string tcOperation { get; set; }
        public int tnDealermaster { get; set; }
        public int tnDealerfrontendcode { get; set; }
        /// <summary>
        /// tnLowestdealer and tnLowestDealer are two separate properties because C# names are
        /// case-sensitive, so writing one never changes the other.
        /// </summary>
        public int tnLowestdealer { get; set; }
        public int tnUsecommonscripmaster { get; set; }
        public int tnPartialSquareOff { get; set; }
        public int tnOptionselected { get; set; }
        public int tnEntireclients { get; set; }
        public string tcClientcode { get; set; }
        public string tcOptionwriterexposure { get; set; }
        public string tcExportdatafor { get; set; }
        public int tnDealerexchangeselection { get; set; }
        public int tnLowestDealer { get; set; }
        public string segmentType { get; set; }
        public int tnCommoninternetdealer { get; set; }
        public int tnGlobalnetaverage { get; set; }
        public DateTime tdRbirefdate { get; set; }
        public int tnNsesymbol { get; set; }
        public int tnBSEStkCode { get; set; }
    }
}
