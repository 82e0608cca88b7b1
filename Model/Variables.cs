/*
 * Declares the empty class Variables, which has no members and holds no state.
 */
namespace Model
{
    public class Variables
    {
    }
}
