using System;

namespace Model
{
    /// <summary>CategoryParam: the values DAL and BLL set and read on it.</summary>
    public class CategoryParam
    {
        public string iccategorycode { get; set; }
        public string icfirmnumber { get; set; }
        public string infinancialyear { get; set; }
        public string icsubcategorycode { get; set; }
        public string icscheme { get; set; }
        public string iccategorydescription { get; set; }
        public string icuact { get; set; }
    }
}
