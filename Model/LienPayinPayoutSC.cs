namespace Model
{
    /// <summary>LienPayinPayoutSC: the values the BLL sets and reads on it.</summary>
    public class LienPayinPayoutSC
    {

        public bool NSELECT { get; set; }
    }
}
