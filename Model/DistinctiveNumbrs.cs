namespace Model
{
    /// <summary>DistinctiveNumbrs: the values the BLL sets and reads on it.</summary>
    public class DistinctiveNumbrs
    {

    }
}
