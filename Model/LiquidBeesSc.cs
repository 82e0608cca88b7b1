/*
 * Declares an empty class with no members, so instances carry no data.
 */
namespace Model
{
    public class LiquidBeesSc
    {
    }
}
