namespace Model
{
    public class CommonFun
    {
    }
}
