namespace Model
{
    /// <summary>GetPayMode: the values the BLL sets and reads on it.</summary>
    public class GetPayMode
    {
        public string STR1 { get; set; }
    }
}
