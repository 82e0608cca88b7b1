namespace Model
{
    /// <summary>DataTableCollector: the values the BLL sets and reads on it.</summary>
    public class DataTableCollector
    {

    }
}
