namespace Model
{
    public class getBankrecostatementSC3
    {
        public string FINCLOSE { get; set; }
    }
}
