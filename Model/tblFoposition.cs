/*
 * Holds one position row: client, exchange and scrip codes, an int NVALLAN, a non-nullable date,
 * and quantity, value, rate, exposure and profit figures as doubles.
 */
using System;

namespace Model
{
    /// <summary>tblFoposition: the values the BLL sets and reads on it.</summary>
    public class tblFoposition
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public int NVALLAN { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public string CSCRIPCODE { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NGROSSQTY { get; set; }
        /// <summary>
        /// NNETQTY and NPROLOSS are stored values, not derived from other members.
        /// </summary>
        public double NNETQTY { get; set; }
        public double NNETVALUE { get; set; }
        public double NMARKETRATE { get; set; }
        public double NGRSEXPOSURE { get; set; }
        public double NPROLOSS { get; set; }
    }
}
