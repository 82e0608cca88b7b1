/*
 * Pairs a journal voucher number string with its date and a separate int Number.
 */
using System;

namespace Model
{
    public class JVNumberEntry
    {
        public string JVNumber { get; set; }
        public DateTime JVDate { get; set; }
        public int Number { get; set; }
    }
}
