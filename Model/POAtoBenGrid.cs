namespace Model
{
    /// <summary>POAtoBenGrid: the values the BLL sets and reads on it.</summary>
    public class POAtoBenGrid
    {

    }
}
