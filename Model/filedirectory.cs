/*
 * Collects thirty-five properties of mixed purpose with no logic connecting them: file directory,
 * name and format fields, F-prefixed flags, login and device fields, and a few int settings.
 */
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
        /// <summary>
        /// Similar names are distinct properties: cfileName, Filename, cfiledirectory, Filepath,
        /// cFiletype and Filetype each hold their own value. C# names are case-sensitive and no
        /// property forwards to another.
        /// </summary>
        public string cfileName { get; set; }
        public string cbankcode { get; set; }
        public string cfileformat { get; set; }
        public string cBooktype { get; set; }
        public string coutputfilename { get; set; }
        /// <summary>
        /// FMaster is a double, while the F-prefixed fields after it are bools that default to
        /// false.
        /// </summary>
        public double FMaster { get; set; }
        public bool FMODIFY { get; set; }
        public bool Fadd { get; set; }
        public bool Fdelete { get; set; }
        public string Firm_name { get; set; }
        public string FileDesc { get; set; }
        public string Filename { get; set; }
        public string Filepath { get; set; }
        public string Filetype { get; set; }
        public bool FLchng { get; set; }
        public bool FREADONLY { get; set; }
        public bool Fview { get; set; }
        public string Login { get; set; }
        public string Price { get; set; }
        public bool Show_Id { get; set; }
        public string UserPwd { get; set; }
        /// <summary>
        /// callowclient and the NALLOW fields are ints and default to 0.
        /// </summary>
        public int callowclient { get; set; }
        public int NALLOWUSERTOSAVE { get; set; }
        public int NALLOWREGISTEREDLOGIN { get; set; }
        public string CREGISTEREDNUMBER { get; set; }
        public string CDEVICEINFO { get; set; }
        public string CUSERNAME { get; set; }
    }
}
