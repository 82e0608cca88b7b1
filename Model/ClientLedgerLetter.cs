using System;

namespace Model
{
    /// <summary>ClientLedgerLetter: the values DAL and BLL set and read on it.</summary>
    public class ClientLedgerLetter
    {
            public string ClientCode { get; set; }
        public string cFileName { get; set; }
    }
}
