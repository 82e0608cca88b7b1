using System;

namespace Model
{
    /// <summary>GetTranlessdate: the values the BLL sets and reads on it.</summary>
    public class GetTranlessdate
    {
        public DateTime _TdTransactiondate { get; set; }
        public DateTime _TdTransactionlessdate { get; set; }
    }
}
