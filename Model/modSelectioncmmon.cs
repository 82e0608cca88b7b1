using System;

namespace Model
{
    /// <summary>modSelectioncmmon: the values DAL and BLL set and read on it.</summary>
    public class modSelectioncmmon
    {
        public string tcBooktypecode { get; set; }
        public int tnVallan { get; set; }
        public string lcFileMCX { get; set; }
        public string lcFileNCDX { get; set; }
    }
}
