using System;

namespace Model
{
    /// <summary>filedirectory: the values DAL and BLL set and read on it.</summary>
    public class filedirectory
    {
        public string tcoptionname { get; set; }
        public string cFirmnumber { get; set; }
        public string tcoperator { get; set; }
        public string icuseraction { get; set; }
        public string cFiletype { get; set; }
        public string cExchcode { get; set; }
        public string cBooktypecode { get; set; }
        public string cfiledirectory { get; set; }
        public string cfileName { get; set; }
        public string cbankcode { get; set; }
        public string cfileformat { get; set; }
        public string cBooktype { get; set; }
        public string coutputfilename { get; set; }
        public string FMaster { get; set; }
        public string FMODIFY { get; set; }
        public string Fadd { get; set; }
        public string Fdelete { get; set; }
        public string Firm_name { get; set; }
        public string FileDesc { get; set; }
        public string Filename { get; set; }
        public string Filepath { get; set; }
        public string Filetype { get; set; }
        public string FLchng { get; set; }
        public string FREADONLY { get; set; }
        public string Fview { get; set; }
        public string Login { get; set; }
        public string Price { get; set; }
        public string Show_Id { get; set; }
        public string UserPwd { get; set; }
        public string callowclient { get; set; }
        public string NALLOWUSERTOSAVE { get; set; }
        public string NALLOWREGISTEREDLOGIN { get; set; }
        public string CREGISTEREDNUMBER { get; set; }
        public string CDEVICEINFO { get; set; }
        public string CUSERNAME { get; set; }
    }
}
