namespace Model
{
    /// <summary>StateSC: the values the BLL sets and reads on it.</summary>
    public class StateSC
    {
        public string cstate { get; set; }
        public string ccountry { get; set; }
        public string cstampstate { get; set; }
    }
}
