/*
 * Declares the empty class clsDateTime, which has no members and holds no state.
 */
namespace Model
{
    public class clsDateTime
    {
    }
}
