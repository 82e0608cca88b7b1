using System;

namespace Model
{
    /// <summary>AllCode: the values DAL and BLL set and read on it.</summary>
    public class AllCode
    {
    }
}
