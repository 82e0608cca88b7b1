// Hidden strings: the resource table behind pubRes.N_GetDropDown is not part of the source.
// This class holds no text; every lookup returns the empty string.
namespace BLL
{
    public static class ReadOnlyRun
    {
        public static readonly Resources pubRes = new Resources();

        public sealed class Resources
        {
            public string N_GetDropDown(int id) => "";
        }
    }
}
