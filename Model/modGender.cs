namespace Model
{
    /// <summary>modGender: the values the BLL sets and reads on it.</summary>
    public class modGender
    {
        public string Desc { get; set; }
        public string Code { get; set; }
    }
}
