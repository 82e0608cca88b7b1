using System;

namespace Model
{
    /// <summary>BounceEmails: the values DAL and BLL set and read on it.</summary>
    public class BounceEmails
    {
        public string Transectionid { get; set; }
        public int Bouncereason { get; set; }
        public string Failedto { get; set; }
        public string Mailsubject { get; set; }
        public string Status { get; set; }
    }
}
