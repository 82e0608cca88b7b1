namespace Model
{
    /// <summary>getUnregisteredSubBrok: the values the BLL sets and reads on it.</summary>
    public class getUnregisteredSubBrok
    {
        public string cclientcode { get; set; }
        public string cclientname { get; set; }
        public string cexchange { get; set; }
        public string csegment { get; set; }
        public string ctransfercode { get; set; }
    }
}
