/*
 * Holds one POA category code and its name as strings.
 */
namespace Model
{
    public class getPOACategorySC
    {
        public string CPoacategorycode { get; set; }
        public string CPoacategoryname { get; set; }
    }
}
