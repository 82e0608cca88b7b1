using System;

namespace Model
{
    /// <summary>ModelIequateScheduler: the values DAL and BLL set and read on it.</summary>
    public class ModelIequateScheduler
    {
        public string FIRMNO { get; set; }
        public string CLIENT_CODE { get; set; }
        public string DELETE_FLAG { get; set; }
        public string ITYPE { get; set; }
        public string NSEODIN { get; set; }
        public string NCDXFut { get; set; }
        public string MCX { get; set; }
        public string MCXCDS { get; set; }
        public string NSECUR { get; set; }
        public string BSEODIN { get; set; }
        public string IDOWNLOAD_PATH_NSE { get; set; }
        public string IDOWNLOAD_PATH_BSE { get; set; }
        public string IDOWNLOAD_PATH_NCDX { get; set; }
        public string IDOWNLOAD_PATH_MCX { get; set; }
    }
}
