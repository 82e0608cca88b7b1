/*
 * Holds one client holding line as plain properties: ERROR text and remarks, grouping codes, a
 * quantity and value, and a set of double factors.
 */
namespace Model
{
    public class ModSEBIMFTPosition
    {
        /// <summary>
        /// Just a string stored on the row; nothing here sets it or acts on it.
        /// </summary>
        public string ERROR { get; set; }
        public string EXCHANGE { get; set; }
        public string CREMARKS { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPDOWNLOADCODE { get; set; }
        public double NTOTQUANTITY { get; set; }
        public double NTOTVALUE { get; set; }
        /// <summary>
        /// cSymbol and the mixed-case properties after it are separate from the upper-case ones.
        /// Nothing here keeps NTOTVALUE in step with NTOTQUANTITY or the factors.
        /// </summary>
        public string cSymbol { get; set; }
        public string cSeries { get; set; }
        public string cIsincode { get; set; }
        public double nHaircut { get; set; }
        public double nNiftyscrip { get; set; }
        public double nCompanyhaircut { get; set; }
        public double nAdditionalmargin { get; set; }
        public double nElmmargin { get; set; }
        public double nExchvalfactor { get; set; }
        public double nExchhcut { get; set; }
        public double nExchelm { get; set; }
        /// <summary>
        /// A free string with no fixed set of values here.
        /// </summary>
        public string optn { get; set; }
        public string cInternalscripcode { get; set; }
        public double nWohaircut { get; set; }
        public double nMTfhaircut { get; set; }
        public double nSplmtfhaircut { get; set; }
    }
}
