using System;

namespace Model
{
    /// <summary>SubProductMasterSC: the values DAL and BLL set and read on it.</summary>
    public class SubProductMasterSC
    {
        public int NSUBPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string icuact { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
