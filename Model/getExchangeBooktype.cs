/*
 * Plain auto-property holder for one row, with no behaviour of its own.
 */
using System;

namespace Model
{
    /// <summary>getExchangeBooktype: the values DAL and BLL set and read on it.</summary>
    public class getExchangeBooktype
    {
        public string CODE { get; set; }
        public string BOOKTYPE { get; set; }
        public string GROUPCODE { get; set; }
        public string DOWNCODE { get; set; }
        public string DEMATBOOKTYPE { get; set; }
        public string CDSLBOOKTYP { get; set; }
        public string EQUIDER { get; set; }
        public string EXCHBROK { get; set; }
        public string BOOKTYPEBROK { get; set; }
        public string ClearingExchange { get; set; }
        public string ClearingBooktype { get; set; }
        /// <summary>
        /// ClearingExchange, ClearingBooktype and ClearingBooktypecode are independent strings;
        /// nothing here keeps them consistent with CODE or BOOKTYPE.
        /// </summary>
        public string ClearingBooktypecode { get; set; }
        /// <summary>
        /// This is an int row number, and it reads 0 until a filler sets it.
        /// </summary>
        public int NROWNUMBER { get; set; }
    }
}
