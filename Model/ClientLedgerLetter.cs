using System;

namespace Model
{
    /// <summary>ClientLedgerLetter: the values DAL and BLL set and read on it.</summary>
    public class ClientLedgerLetter
    {
    }
}
