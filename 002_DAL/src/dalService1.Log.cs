namespace DAL
{
    public partial class dalService1
    {
        /// <summary>
        /// The error log the service's pieces write to: the session library's log file
        /// (LogFiles/Error.Txt beside the program), with the same five fields.
        /// </summary>
        private static void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode)
        {
            new Ldcommon.ldclasslibrary().WriteToErrorLog(tcMessage, tcStkTrace, tcTitle, tcFirmnumber, tcClientcode);
        }
    }
}
