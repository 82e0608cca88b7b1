using System;

namespace Model
{
    /// <summary>IpValue: the values DAL and BLL set and read on it.</summary>
    public class IpValue
    {
        public string ipdesc { get; set; }
        public string ipindex { get; set; }
    }
}
