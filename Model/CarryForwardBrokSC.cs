/*
 * Holds two groups of values as public auto-properties with no logic: a few typed codes, a date
 * and ints, then a long run of amounts kept as text.
 */
using System;

namespace Model
{
    /// <summary>CarryForwardBrokSC: the values DAL and BLL set and read on it.</summary>
    public class CarryForwardBrokSC
    {
        public string Cexchange { get; set; }
        public string Cbooktypecode { get; set; }
        public string Cbadlabrokcode { get; set; }
        /// <summary>
        /// Dtbadlavalidupto is a non-nullable DateTime, so an unset one reads DateTime.MinValue.
        /// </summary>
        public System.DateTime Dtbadlavalidupto { get; set; }
        public int NBroktransno { get; set; }
        public int NProductcode { get; set; }
        public int Id { get; set; }
        public string Clientcode { get; set; }
        /// <summary>
        /// Valuedate and the amounts that follow are strings, so any arithmetic on them needs
        /// parsing, and nothing here checks that they hold numbers.
        /// </summary>
        public string Valuedate { get; set; }
        public string Drcr { get; set; }
        public string Commitmentamount { get; set; }
        public string Fullpayoutamount { get; set; }
        public string Parentfundflad { get; set; }
        public string Blockamount { get; set; }
        public string Cashcollateral { get; set; }
        public string Dcashcollatearl { get; set; }
        public string Bgnfda { get; set; }
        public string Sharecollatearl { get; set; }
        public string Premiumamt { get; set; }
        public string Netcommitment { get; set; }
        public string Accountline { get; set; }
        public string Exchange { get; set; }
        public string Nfscashcollateral { get; set; }
        public string FOstocksecurities { get; set; }
        public string Cashlimit { get; set; }
        public string Mtm { get; set; }
        public string Guaranteeamt { get; set; }
        /// <summary>
        /// Rowid, like Id above, is an int that reads 0 when unset.
        /// </summary>
        public int Rowid { get; set; }
        public string Cbooktype { get; set; }
        public string Cproddesc { get; set; }
    }
}
