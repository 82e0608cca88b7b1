/*
 * Holds a host, an int ConnTime, a response and three setting strings as public auto-properties
 * with no logic.
 */
namespace Model
{
    public class modCheckSettingOption
    {
        public string DomainHost { get; set; }
        public int ConnTime { get; set; }
        public string ConnResponse { get; set; }
        public string cSettingOptionsName { get; set; }
        public string cSettingOptionsStatus { get; set; }
        public string cSettingOptionsMessage { get; set; }
    }
}
