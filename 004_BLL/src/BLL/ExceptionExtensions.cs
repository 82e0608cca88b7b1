using System;

namespace BLL
{
    /// <summary>
    /// The error report of a job's exception: written to the business layer's error log
    /// (bllBase.WriteErrorLog), the program's own log of failures.
    /// </summary>
    public static class ExceptionExtensions
    {
        public static bool WriteErrorInEventViewer(this Exception ex)
        {
            return bllBase.WriteErrorLog(ex, ex.TargetSite != null ? ex.TargetSite.Name : "");
        }
    }
}
