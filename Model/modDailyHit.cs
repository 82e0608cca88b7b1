/*
 * Holds one selectable menu-and-operator pair as three plain properties.
 */
namespace Model
{
    public class modDailyHit
    {
        public bool NSelect { get; set; }
        public string MenuName { get; set; }
        public string OperatorName { get; set; }
    }
}
