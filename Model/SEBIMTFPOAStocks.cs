/*
 * Declares an empty class, so instances hold no data.
 */
namespace Model
{
    public class SEBIMTFPOAStocks
    {
    }
}
