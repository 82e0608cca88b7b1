using System;

namespace Model
{
    /// <summary>PostingAccountDetailSC: the values DAL and BLL set and read on it.</summary>
    public class PostingAccountDetailSC
    {
        public string icChargeCode { get; set; }
        public string icPostingAccount { get; set; }
        public string icFirmnumber { get; set; }
        public int inOptionselected { get; set; }
    }
}
