/*
 * Declares an empty type with no members, so instances hold nothing.
 */
namespace Model
{
    public class SEBIMTFSpanMargin
    {
    }
}
