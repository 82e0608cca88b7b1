namespace Model
{
    /// <summary>GetTurnOverMaxBrokAllowed: the values the BLL sets and reads on it.</summary>
    public class GetTurnOverMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
