namespace Model
{
    public class ExchangeMember
    {
    }
}
