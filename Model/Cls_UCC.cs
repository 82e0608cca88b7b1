/*
 * Declares an empty public class with no members, state or behaviour.
 */
namespace Model
{
    public class Cls_UCC
    {
    }
}
