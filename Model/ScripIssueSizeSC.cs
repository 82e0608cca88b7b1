using System;

namespace Model
{
    /// <summary>ScripIssueSizeSC: the values DAL and BLL set and read on it.</summary>
    public class ScripIssueSizeSC
    {
        public string CScripCode { get; set; }
        public string CRemark { get; set; }
        public string cFileName { get; set; }
        public int NCapital { get; set; }
        public string CScripName { get; set; }
    }
}
