namespace Model
{
    /// <summary>CustomDataset: the values the BLL sets and reads on it.</summary>
    public class CustomDataset
    {

    }
}
