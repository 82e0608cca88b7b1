// The values of this class are not in the source: they were written for this build, in their plainest working form.
namespace FrontLayerCommon
{
    /// <summary>
    /// The front layer's column-position formats that bllService1.CreateCSVFile compares its
    /// ColFormat argument with: "int" (its default) reads each position as a column index.
    /// </summary>
    public static class EnumColFormat
    {
        public const string conint = "int";
    }
}
