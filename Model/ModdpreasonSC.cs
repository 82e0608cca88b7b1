namespace Model
{
    /// <summary>ModdpreasonSC: the values the BLL sets and reads on it.</summary>
    public class ModdpreasonSC
    {
        public string CREASONNNAME { get; set; }
        public string CDepository { get; set; }
        public string cqry { get; set; }
        public double NREASONCODE { get; set; }
    }
}
