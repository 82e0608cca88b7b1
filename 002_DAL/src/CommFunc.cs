using System;

namespace AldeRia.dal
{
    /// <summary>
    /// Its values are not in the source and were written for this build. The log file ending
    /// (bllBase.WriteLog's FileExt) the contract list writes its log under: the day's date in
    /// the format WriteLog stamps its lines with, then ".log".
    /// </summary>
    public static class CommFunc
    {
        public static string LogDate => "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
    }
}
