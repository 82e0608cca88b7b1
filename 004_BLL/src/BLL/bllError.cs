using System;

namespace BLL
{
    /// <summary>
    /// The error record of a failed job: joined to the session object's error log
    /// (Ldcommon.ldclasslibrary.WriteToErrorLog, LogFiles/Error.Txt).
    /// </summary>
    public class bllError
    {
        public void errorstring(Exception ex)
        {
            new Ldcommon.ldclasslibrary().WriteToErrorLog(ex.Message, ex.StackTrace, ex.Source, "", "");
        }
    }
}
