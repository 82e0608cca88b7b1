namespace Model
{
    /// <summary>BusinessProcessReports: the values the BLL sets and reads on it.</summary>
    public class BusinessProcessReports
    {

    }
}
