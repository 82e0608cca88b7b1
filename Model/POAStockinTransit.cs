/*
 * Declares a public class with no members, so its instances carry no data.
 */
namespace Model
{
    public class POAStockinTransit
    {
    }
}
