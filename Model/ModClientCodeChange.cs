/*
 * Carries the old and new client, branch and scrip codes of one change, with names, a status,
 * remarks, three dates and an IsSent marker, and no behaviour of its own. Every value is set on
 * its own, so assigning CNEWCLIENTCODE never touches COLDCLIENTCODE or any name field.
 */
using System;

namespace Model
{
    /// <summary>ModClientCodeChange: the values DAL and BLL set and read on it.</summary>
    public class ModClientCodeChange
    {
        public DateTime DSTARTDATE { get; set; }
        public DateTime DENDDATE { get; set; }
        public string COLDCLIENTCODE { get; set; }
        public string COLDBRANCHCODE { get; set; }
        public string CNEWBRANCHCODE { get; set; }
        public string COLDSCRIPCODE { get; set; }
        public string CNEWSCRIPCODE { get; set; }
        public string CNEWCLIENTCODE { get; set; }
        public string CSTATUS { get; set; }
        public string CREMARKS { get; set; }
        public string COLDCLIENTNAME { get; set; }
        public string COLDBRANCHNAME { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset DCHANGEDONEDATE, DSTARTDATE or DENDDATE reads as
        /// DateTime.MinValue, never null.
        /// </summary>
        public DateTime DCHANGEDONEDATE { get; set; }
        /// <summary>
        /// IsSent defaults to false until assigned.
        /// </summary>
        public bool IsSent { get; set; }
        public string CNEWBRANCHNAME { get; set; }
        public string COLDSCRIPNAME { get; set; }
    }
}
