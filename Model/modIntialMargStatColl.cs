namespace Model
{
    /// <summary>modIntialMargStatColl: the values the BLL sets and reads on it.</summary>
    public class modIntialMargStatColl
    {
        public string cClientcode { get; set; }
        public string cExchcode { get; set; }
        public double nEstvalue { get; set; }
        public double nOthvalue { get; set; }
        public double nEstrunning { get; set; }
        public double nOthrunning { get; set; }
    }
}
