/*
 * Declares a partial class with a parameterless constructor that performs no initialization.
 */
namespace boltonweb
{
    public partial class boltfreectcl
    {
        public boltfreectcl()
        {

        }
    }
}
