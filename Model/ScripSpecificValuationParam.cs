using System;

namespace Model
{
    /// <summary>ScripSpecificValuationParam: the values DAL and BLL set and read on it.</summary>
    public class ScripSpecificValuationParam
    {
        public int AngleSelcn { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
    }
}
