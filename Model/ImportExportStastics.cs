namespace Model
{
    /// <summary>ImportExportStastics: the values the BLL sets and reads on it.</summary>
    public class ImportExportStastics
    {

        public string Importstastics { get; set; }
        public string exportstastics { get; set; }
        public string importautomation { get; set; }
    }
}
