using System;

namespace Model
{
    /// <summary>Turnoverdetails: the values DAL and BLL set and read on it.</summary>
    public class Turnoverdetails
    {
    }
}
