/*
 * Groups thirteen settable values for one user record. All of them are strings except the bool
 * icUpdateOnlyRole, and no property checks or transforms its value.
 */
using System;

namespace Model
{
    /// <summary>UserCreateParam: the values DAL and BLL set and read on it.</summary>
    public class UserCreateParam
    {
        public string icimportfile { get; set; }
        public string icpassword { get; set; }
        public string icconfirmpassword { get; set; }
        public string icusername { get; set; }
        public string icprofile { get; set; }
        /// <summary>
        /// iclocked, icpasswordexpire, icadmin and icresetpass are strings rather than bools, so
        /// whoever reads them decides which values count as set.
        /// </summary>
        public string iclocked { get; set; }
        public string icpasswordexpire { get; set; }
        public string icadmin { get; set; }
        public string icfiledirectory { get; set; }
        public string icresetpass { get; set; }
        public bool icUpdateOnlyRole { get; set; }
        public string icmobile { get; set; }
        public string icemailid { get; set; }
    }
}
