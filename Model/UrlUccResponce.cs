using System;

namespace Model
{
    /// <summary>UrlUccResponce: the values DAL and BLL set and read on it.</summary>
    public class UrlUccResponce
    {
        public string cClientcode { get; set; }
        public string cSegment { get; set; }
        public string cStatus { get; set; }
        public string nReturncode { get; set; }
        public string cResponcedesc { get; set; }
        public string Exchange { get; set; }
    }
}
