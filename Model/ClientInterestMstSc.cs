/*
 * Carries interest settings for one record. allowedfrom, allowedto, DSTARTDATE and DENDDATE are
 * non-nullable DateTimes that read as DateTime.MinValue when unset. interest is a decimal while
 * the four N-prefixed rates are doubles, so moving a value between them needs an explicit
 * conversion.
 */
using System;

namespace Model
{
    /// <summary>ClientInterestMstSc: the values the BLL sets and reads on it.</summary>
    public class ClientInterestMstSc
    {
        public string clienttype { get; set; }
        public DateTime allowedfrom { get; set; }
        public DateTime allowedto { get; set; }
        public decimal interest { get; set; }
        public string mstcode { get; set; }
        public string own_code_token { get; set; }
        public string CCLIENTCODE { get; set; }
        public double NNORMALINTEREST { get; set; }
        public double NCREDITINTEREST { get; set; }
        public double NMTFINTEREST { get; set; }
        public double NSPANINTEREST { get; set; }
        public DateTime DSTARTDATE { get; set; }
        public DateTime DENDDATE { get; set; }
    }
}
