/*
 * Declares an empty public class with no fields or methods.
 */
namespace DAL
{
    public class Class1
    {
    }
}
