namespace Model
{
    /// <summary>modMaritialstatus: the values the BLL sets and reads on it.</summary>
    public class modMaritialstatus
    {
        public string Desc { get; set; }
        public string Code { get; set; }
    }
}
