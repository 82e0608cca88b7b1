namespace Model
{
    /// <summary>instsumscriplist: the values the BLL sets and reads on it.</summary>
    public class instsumscriplist
    {
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
    }
}
