namespace Model
{
    /// <summary>ImportedPOAStkCT: the values the BLL sets and reads on it.</summary>
    public class ImportedPOAStkCT
    {

    }
}
