using System;

namespace Model
{
    /// <summary>getClientListCrietria: the values DAL and BLL set and read on it.</summary>
    public class getClientListCrietria
    {
        public string OOWNCODE { get; set; }
        public string FILENAME { get; set; }
        public string DOCUMENTID { get; set; }
        public short HolderType { get; set; }
        public string FIBSACCT { get; set; }
        public string PROOFID { get; set; }
    }
}
