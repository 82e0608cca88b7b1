/*
 * Carries one demat share in or out transaction row for editing. Every member is held as a string,
 * including quantities, settlement, transaction numbers, dates, product code and a row handle.
 * Because nothing is typed, an unset number or date is null rather than 0 or a default date. Any
 * arithmetic, comparison or sort needs a parse by the caller.
 */
using System;

namespace Model
{
    /// <summary>DematshareInOutEditDet: the values DAL and BLL set and read on it.</summary>
    public class DematshareInOutEditDet
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string NSETTLEMENT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string NTRANSACTION { get; set; }
        public string NSUBTRANS { get; set; }
        public string DDTOFTRAN { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CALLOCCODE { get; set; }
        public string CDIRCLINT { get; set; }
        public string CDIRNAME { get; set; }
        /// <summary>
        /// NRECQTY, NGIVQTY and PERMITQTY are text, so comparing them as strings orders "10" before
        /// "9". Parse them before any quantity check.
        /// </summary>
        public string NRECQTY { get; set; }
        public string NGIVQTY { get; set; }
        public string PERMITQTY { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public string DTRANSFERDATE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CISINCODE { get; set; }
        public string CDELETEFLAG { get; set; }
        public string NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string NORIGINATEDFROM { get; set; }
        public string CDEMATSOURCE { get; set; }
        public string CEXCHOPERATION { get; set; }
        public string NDEMATTRANSACT { get; set; }
        /// <summary>
        /// Ugrowhandle is a string here, while the zoom row type keeps its handle as the int
        /// NRowhandle.
        /// </summary>
        public string Ugrowhandle { get; set; }
    }
}
