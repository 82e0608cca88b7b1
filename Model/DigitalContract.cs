using System;

namespace Model
{
    /// <summary>DigitalContract: the values DAL and BLL set and read on it.</summary>
    public class DigitalContract
    {
        public string Exchange { get; set; }
        public string BookType { get; set; }
        public string Clientcode { get; set; }
        public DateTime ContDate { get; set; }
        public string Contract { get; set; }
        public string Product { get; set; }
        public string ProdDescription { get; set; }
        public string lcSelect { get; set; }
    }
}
