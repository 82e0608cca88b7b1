namespace Model
{
    /// <summary>tblBalance: the values the BLL sets and reads on it.</summary>
    public class tblBalance
    {
        public double NBALANCE { get; set; }
    }
}
