/*
 * An empty class that has no members and stores no values.
 */
namespace Model
{
    public class FilterDT
    {
    }
}
