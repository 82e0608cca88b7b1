using System;

namespace Model
{
    /// <summary>GetDirPath: the values DAL and BLL set and read on it.</summary>
    public class GetDirPath
    {
        public string DirPath { get; set; }
    }
}
