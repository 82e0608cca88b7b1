using System;

namespace Model
{
    /// <summary>SqOffAddBrokerageParam: the values DAL and BLL set and read on it.</summary>
    public class SqOffAddBrokerageParam
    {
    }
}
