namespace Model
{
    /// <summary>tblComneg: the values the BLL sets and reads on it.</summary>
    public class tblComneg
    {
        public string CCLIENTCODE { get; set; }
        public double NNETMARGINBHCUT { get; set; }
    }
}
