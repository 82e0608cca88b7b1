/*
 * Declares no members, so an instance holds no state of its own.
 */
namespace Model
{
    public class FillDataParams
    {
    }
}
