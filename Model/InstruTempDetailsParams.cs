using System;

namespace Model
{
    /// <summary>InstruTempDetailsParams: the values DAL and BLL set and read on it.</summary>
    public class InstruTempDetailsParams
    {
        public string strTempList { get; set; }
        public string strInstruId { get; set; }
        public string strFieldName { get; set; }
        public string strVal { get; set; }
        public double dblVal { get; set; }
    }
}
