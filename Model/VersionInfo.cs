/*
 * Declares the empty class VersionInfo, which has no members and holds no state.
 */
namespace Model
{
    public class VersionInfo
    {
    }
}
