using System;

namespace Model
{
    /// <summary>Ekychelperfiledetails: the values DAL and BLL set and read on it.</summary>
    public class Ekychelperfiledetails
    {
        public string cUserAction { get; set; }
        public int NPARENTID { get; set; }
        public string COPTION { get; set; }
        public string CSUBOPTION { get; set; }
        public string CDESCRIPTION { get; set; }
        public int NSUBOPTIONID { get; set; }
    }
}
