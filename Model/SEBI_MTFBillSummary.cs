/*
 * Declares a type with no members, so its instances hold no values.
 */
namespace Model
{
    public class SEBI_MTFBillSummary
    {
    }
}
