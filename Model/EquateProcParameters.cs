using System;

namespace Model
{
    /// <summary>EquateProcParameters: the values DAL and BLL set and read on it.</summary>
    public class EquateProcParameters
    {
        public string icUserAction { get; set; }
        public string icFileDirectory { get; set; }
        public string icCSAMUsedFile { get; set; }
    }
}
