/*
 * Declares the empty class authSettingClassDataView, which has no members and holds no state.
 */
namespace Model
{
    public class authSettingClassDataView
    {
    }
}
