/*
 * Holds the fifth group of general option values as string-only auto-properties: segment and trade
 * options, print settings, bank details, product text and a transaction number.
 */
namespace Model
{
    public class GenOptionVSC
    {
        public string CCASHSEGMENT { get; set; }
        public string CFUTURETRADES { get; set; }
        public string COPTIONTRADES { get; set; }
        public string CBANKCODE6A7A { get; set; }
        public string CPRINTCONTRACTATHO { get; set; }
        public string CPRINTBILLATHO { get; set; }
        public string CMAINTAINPORTFOLIO { get; set; }
        public string CCONTPAGEBREAK { get; set; }
        public string CONESIDEBROKON { get; set; }
        public string CBANKNAME { get; set; }
        public string CBANACTNO { get; set; }
        /// <summary>
        /// NBANKACTTYPE and NTRANNUMBER are strings like every other property here, so there is no
        /// numeric default of 0.
        /// </summary>
        public string NBANKACTTYPE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBANKMICRCODE { get; set; }
        /// <summary>
        /// CPOAGIVEN is a string here but a bool on GenOptionIISC. The two classes are unrelated,
        /// so values cannot be copied between them without conversion.
        /// </summary>
        public string CPOAGIVEN { get; set; }
        public string CRTGSNAME { get; set; }
        public string CIFSCCODE { get; set; }
        public string CPRODDESC { get; set; }
        public string CDEFAULTMODE { get; set; }
        public string NTRANNUMBER { get; set; }
    }
}
