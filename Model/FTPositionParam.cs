namespace Model
{
    /// <summary>FTPositionParam: the values the BLL sets and reads on it.</summary>
    public class FTPositionParam
    {

        public int tnIncrementalFile { get; set; }
        public int tnShowDataGrid { get; set; }
    }
}
