using System;

namespace Model
{
    /// <summary>modBrokerageVariation: the values DAL and BLL set and read on it.</summary>
    public class modBrokerageVariation
    {
        public short nentireproducts { get; set; }
        public string nProductCodevalue { get; set; }
        public DateTime dOldExpirydt { get; set; }
        public short nentirestate { get; set; }
        public string cstate { get; set; }
    }
}
