/*
 * Declares an empty class whose instances carry no data.
 */
namespace Model
{
    public class tblInterest
    {
    }
}
