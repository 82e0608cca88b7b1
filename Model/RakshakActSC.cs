/*
 * Holds a firm's code, name, financial year, a remark and five nignore* settings, all as strings.
 */
using System;

namespace Model
{
    /// <summary>RakshakActSC: the values DAL and BLL set and read on it.</summary>
    public class RakshakActSC
    {
        public string cuserfirmcode { get; set; }
        /// <summary>
        /// The nignore* values are strings despite the n prefix, so nothing here limits them to
        /// numbers.
        /// </summary>
        public string nignorerisktrade { get; set; }
        public string nignoreriskfinancial { get; set; }
        public string nignoreriskbeneficiary { get; set; }
        public string nignoremasterpickup { get; set; }
        public string nignoreterminalpickup { get; set; }
        public string cremark { get; set; }
        public string cfirmname { get; set; }
        public string cfinancialyear { get; set; }
    }
}
