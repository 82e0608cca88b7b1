namespace Model
{
    /// <summary>modMSgFill: the values the BLL sets and reads on it.</summary>
    public class modMSgFill
    {
        public string MsgCode { get; set; }
        public string MsgType { get; set; }
    }
}
