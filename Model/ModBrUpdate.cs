/*
 * Declares a class with no members, so an instance carries no data.
 */
namespace Model
{
    public class ModBrUpdate
    {
    }
}
