
/*
 * Declares the partial class deminst with a public constructor that does nothing.
 */
namespace dematInstructions
{
    public partial class deminst
    {
        public deminst() { }
    }
}
