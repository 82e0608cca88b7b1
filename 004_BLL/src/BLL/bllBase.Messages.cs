namespace BLL
{
    /// <summary>
    /// Numbered message and data-parameter lookups of bllBase, and the marker and error-prefix
    /// texts the zip export returns in ZipName. Their text is hidden and not part of the source:
    /// each holds no text and returns the empty string, but message 28045, the reference date, a
    /// value not in the source and written for this build.
    /// </summary>
    public partial class bllBase
    {
        /// <summary>Hidden marker text: not part of the source, returns "".</summary>
        public static string gcDOMISGetSource
        {
            get { return string.Empty; }
        }

        /// <summary>Hidden error-prefix text: not part of the source, returns "".</summary>
        public static string gcDOMISGetError
        {
            get { return string.Empty; }
        }

        /// <summary>Numbered message tnMessageNo. Message 28045 is the reference (transaction) date the
        /// masters' mappers parse as dd/MM/yyyy: a value not in the source, written for this build as
        /// today's date. Other messages are hidden text: not part of the source, they return "".</summary>
        public static string GetErrorMsg(short tnMessageNo)
        {
            return tnMessageNo == 28045 ? System.DateTime.Today.ToString("dd/MM/yyyy", new System.Globalization.CultureInfo("en-IN")) : string.Empty;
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
