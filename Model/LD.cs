namespace Model
{
    /// <summary>LD: the values the BLL sets and reads on it.</summary>
    public class LD
    {

        public string RolesMod { get; set; }
    }
}
