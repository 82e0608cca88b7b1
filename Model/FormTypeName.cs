using System;

namespace Model
{
    /// <summary>FormTypeName: the values DAL and BLL set and read on it.</summary>
    public class FormTypeName
    {
    }
}
