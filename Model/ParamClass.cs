namespace Model
{
    /// <summary>ParamClass: the values the BLL sets and reads on it.</summary>
    public class ParamClass
    {

    }
}
