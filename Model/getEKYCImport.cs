using System;

namespace Model
{
    /// <summary>getEKYCImport: the values DAL and BLL set and read on it.</summary>
    public class getEKYCImport
    {
        public string icxmlfilename { get; set; }
        public string icxmldirectory { get; set; }
        public string icreponsefilename { get; set; }
        public string iccalledfromld { get; set; }
        public string icmodified { get; set; }
    }
}
