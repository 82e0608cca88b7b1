namespace Model
{
    /// <summary>modIpvQuestions: the values the BLL sets and reads on it.</summary>
    public class modIpvQuestions
    {
        public string cQuestion { get; set; }
    }
}
