namespace Model
{
    /// <summary>ForegroundColor: the values the BLL sets and reads on it.</summary>
    public class ForegroundColor
    {
        public string Rgb { get; set; }
    }
}
