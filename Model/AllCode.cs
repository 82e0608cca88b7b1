/*
 * Pairs new and old codes for jobbing, delivery, carry and turn, with a group code and book type;
 * all values are strings that start as null.
 */
using System;

namespace Model
{
    /// <summary>AllCode: the values DAL and BLL set and read on it.</summary>
    public class AllCode
    {
        public string CNEWJOBBINGCODE { get; set; }
        public string CNEWDELIVERYCODE { get; set; }
        public string CNEWCARRYCODE { get; set; }
        public string CNEWTURNCODE { get; set; }
        public string Code { get; set; }
        public string GROUPCODE { get; set; }
        public string COLDJOBBINGCODE { get; set; }
        public string COLDDELIVERYCODE { get; set; }
        public string COLDCARRYCODE { get; set; }
        public string COLDTURNCODE { get; set; }
        public string BookType { get; set; }
    }
}
