namespace Model
{
    public class Ageing
    {
    }
}
