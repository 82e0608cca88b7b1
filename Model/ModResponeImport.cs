namespace Model
{
    /// <summary>ModResponeImport: the values the BLL sets and reads on it.</summary>
    public class ModResponeImport
    {
        public int Token { get; set; }
        public string cStatus { get; set; }
        public string StatusDesc { get; set; }
    }
}
