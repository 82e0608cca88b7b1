/*
 * Declares the empty class clsContractRegister, which has no members and holds no state.
 */
namespace Model
{
    public class clsContractRegister
    {
    }
}
