/*
 * Declares an empty class with no members, so an instance carries no data.
 */
namespace Model
{
    public class CLMasterSC
    {
    }
}
