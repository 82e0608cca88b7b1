/*
 * Declares the partial class bpl with an empty public parameterless constructor.
 */
namespace bonanza {

    public partial class bpl {

        public bpl() { }


    }
}
