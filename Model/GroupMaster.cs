/*
 * Holds one settable string, GroupName, which reads null until a caller assigns it.
 */
namespace Model
{
    public class GroupMaster
    {
        public string GroupName { get; set; }
    }
}
