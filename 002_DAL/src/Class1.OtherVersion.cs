/*
 * Empty data access class; all of its members come from the DalDispose base.
 */
namespace DAL
{
    public class Class1 : DalDispose
    {
    }
}
