namespace Model
{
    public class ListContainerObj
    {
        public int Count { get; set; }
    }
}
