/*
 * Holds a user record as mostly paired properties: each C-prefixed or D-prefixed value has a
 * NEW-prefixed twin of the same type, so one instance can carry two states side by side. No method
 * compares or copies the pairs, so whichever code fills the instance decides which side is set.
 * Strings start as null, the DateTime members start at DateTime.MinValue and NMOBILE starts at 0,
 * so an unset date cannot be told apart from an explicit minimum date.
 */
using System;

namespace Model
{
    /// <summary>GroupUserDetailSC: the values DAL and BLL set and read on it.</summary>
    public class GroupUserDetailSC
    {
        public string CUSERID { get; set; }
        public string CUSERNAME { get; set; }
        public string NEWCUSERNAME { get; set; }
        public string CPASSWORD { get; set; }
        public string NEWCPASSWORD { get; set; }
        public string CUSERLEVEL { get; set; }
        public string NEWCUSERLEVEL { get; set; }
        public string CDEPARTMENT { get; set; }
        public string NEWCDEPARTMENT { get; set; }
        public string CGROUPID { get; set; }
        public string NEWCGROUPID { get; set; }
        public string CUSERLOCK { get; set; }
        public string NEWCUSERLOCK { get; set; }
        public string CUSERBRANCH { get; set; }
        public string NEWCUSERBRANCH { get; set; }
        public string CUSERBANKID { get; set; }
        public string NEWCUSERBANKID { get; set; }
        public string CUSEREMAILID { get; set; }
        public string NEWCUSEREMAILID { get; set; }
        public string CLOGINSTATUS { get; set; }
        public string NEWCLOGINSTATUS { get; set; }
        public string CUSERIDSTATUS { get; set; }
        public string NEWCUSERIDSTATUS { get; set; }
        public System.DateTime DCREATEDDATE { get; set; }
        public System.DateTime NEWDCREATEDDATE { get; set; }
        public System.DateTime DAPPROVEDDATE { get; set; }
        public System.DateTime NEWDAPPROVEDDATE { get; set; }
        public string CAPPROVEDBY { get; set; }
        public string NEWCAPPROVEDBY { get; set; }
        /// <summary>
        /// DMODDATE, CLOGINNAME, CMACHINEIP and CPSWDEXPIRED have no NEW twin, so an instance can
        /// carry only one value of each.
        /// </summary>
        public System.DateTime DMODDATE { get; set; }
        public string CLOGINNAME { get; set; }
        public string CMACHINEIP { get; set; }
        public string CCREATEDBY { get; set; }
        public string NEWCCREATEDBY { get; set; }
        public string CAPPROVED { get; set; }
        public string NEWCAPPROVED { get; set; }
        public string CPSWDEXPIRED { get; set; }
        public System.DateTime DINACTIVEFROM { get; set; }
        public System.DateTime NEWDINACTIVEFROM { get; set; }
        public System.DateTime DINACTIVETO { get; set; }
        public System.DateTime NEWDINACTIVETO { get; set; }
        public string CPROFILE { get; set; }
        public string CUSERFIRMCODE { get; set; }
        public string CACTION { get; set; }
        /// <summary>
        /// NMOBILE is a double, so it cannot keep leading zeros; for example, a number written 0123
        /// is held as 123.
        /// </summary>
        public double NMOBILE { get; set; }
        public System.DateTime DDORMANTDATE { get; set; }
        public string CDORMANT { get; set; }
    }
}
