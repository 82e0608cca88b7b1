namespace Model
{
    /// <summary>getViewdetail: the values the BLL sets and reads on it.</summary>
    public class getViewdetail
    {

    }
}
