using System;

namespace Model
{
    /// <summary>QueryParam: the values DAL and BLL set and read on it.</summary>
    public class QueryParam
    {
        public string TableAlias { get; set; }
        public string ExchangeColumnName { get; set; }
        public string GroupColumnName { get; set; }
        public string SettleColumnName { get; set; }
        public string BookTypeColumnName { get; set; }
    }
}
