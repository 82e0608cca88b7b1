namespace BLL
{
    /// <summary>
    /// The marker text the zip export puts before an error message, beside gcDOMISGetSource. Its
    /// text is hidden like that marker's and not part of the source: it holds no text and returns
    /// the empty string.
    /// </summary>
    public partial class bllBase
    {
        /// <summary>Hidden marker text: not part of the source, returns "".</summary>
        public static string gcDOMISGetError
        {
            get { return string.Empty; }
        }
    }
}
