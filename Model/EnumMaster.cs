namespace Model
{
    /// <summary>The master screens' option names, passed and compared by name (ToString).</summary>
    public class EnumMaster
    {
        public enum CategoryMasterType
        {
            ExCategory,
            APPROVEDPERSON,
            CHEQUERETMASTER
        }
    }
}
