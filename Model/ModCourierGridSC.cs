using System;

namespace Model
{
    /// <summary>ModCourierGridSC: the values DAL and BLL set and read on it.</summary>
    public class ModCourierGridSC
    {
    }
}
