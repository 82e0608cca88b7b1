/*
 * Declares part of a partial class with an empty public parameterless constructor.
 */
namespace Sydalia
{
    public partial class utinew
    {
        public utinew()
        {
        }
    }
}
