/*
 * Gives this partial class a public parameterless constructor that performs no initialization.
 */
namespace Veldevio
{
    public partial class clientdetail
    {
        public clientdetail()
        {
        }
    }
}
