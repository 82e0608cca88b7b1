namespace Model
{
    /// <summary>ImportExportStastics: the values the BLL sets and reads on it.</summary>
    public class ImportExportStastics
    {

    }
}
