namespace Model
{
    /// <summary>uCPanel: the values the BLL sets and reads on it.</summary>
    public class uCPanel
    {

    }
}
