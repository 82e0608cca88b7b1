namespace Model
{
    public class ClientSegmentSC
    {
    }
}
