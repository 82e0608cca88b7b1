namespace Model
{
    /// <summary>modResetSession: the values the BLL sets and reads on it.</summary>
    public class modResetSession
    {
        public string COPERATOR { get; set; }
    }
}
