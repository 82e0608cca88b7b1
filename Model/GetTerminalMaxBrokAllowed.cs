namespace Model
{
    /// <summary>GetTerminalMaxBrokAllowed: the values the BLL sets and reads on it.</summary>
    public class GetTerminalMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
    }
}
