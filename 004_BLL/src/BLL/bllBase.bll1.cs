namespace BLL
{
    /// <summary>
    /// Numbered message and data-parameter lookups of bllBase. Their table is hidden text that
    /// is not part of the source: each lookup holds no text and returns the empty string.
    /// </summary>
    public partial class bllBase
    {
        /// <summary>Hidden message text number tnMessageNo: not part of the source, returns "".</summary>
        public static string GetErrorMsg(short tnMessageNo)
        {
            return string.Empty;
        }

        /// <summary>Hidden data-parameter text number tnParamNo: not part of the source, returns "".</summary>
        public static string GetDataParamSql(short tnParamNo, CLDataParamSQL tnSource)
        {
            return string.Empty;
        }
    }

    /// <summary>The data-parameter sources GetDataParamSql is asked for.</summary>
    public enum CLDataParamSQL
    {
        dtpsgetcbjodetails
    }
}
