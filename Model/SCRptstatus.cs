using System;

namespace Model
{
    /// <summary>SCRptstatus: the values DAL and BLL set and read on it.</summary>
    public class SCRptstatus
    {
        public string CVOUCHERNUMBER { get; set; }
        public bool SourceUpdate { get; set; }
        public string CSUCCESS { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CVALUE { get; set; }
        public int NSUCCESS { get; set; }
    }
}
