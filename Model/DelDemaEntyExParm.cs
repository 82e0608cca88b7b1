using System;

namespace Model
{
    /// <summary>DelDemaEntyExParm: the values DAL and BLL set and read on it.</summary>
    public class DelDemaEntyExParm
    {
    }
}
