using System;

namespace Model
{
    /// <summary>BenCharParam: the values DAL and BLL set and read on it.</summary>
    public class BenCharParam
    {
    }
}
