/*
 * Describes one menu entry for a role: string identifiers, caption and command text, an
 * authorisation flag, and an integer parent that defaults to 0 when unset.
 */
namespace Model
{
    public class MenuMaster
    {
        public string RoleID { get; set; }
        public string Name { get; set; }
        public string MenuID { get; set; }
        public string Caption { get; set; }
        public string ICommand { get; set; }
        public bool IsAuthorised { get; set; }
        public string ID { get; set; }
        public int MainParent { get; set; }
    }
}
