namespace Model
{
    /// <summary>The screen buttons' role names, checked by name (ToString).</summary>
    public class EnumRoles
    {
        public enum RollOperation
        {
            BTNCATEGORYMASTER,
            BTNDELETECATEGORY,
            BTNEDITCATEGORY,
            BTNCHEQUERETURN,
            BTNDELETECHQRETMASTER,
            BTNEDITCHEQUERETURN
        }
    }
}
