using System;

namespace Model
{
    /// <summary>GetMarRiskMonitor: the values DAL and BLL set and read on it.</summary>
    public class GetMarRiskMonitor
    {
        public string ValueMem { get; set; }
    }
}
