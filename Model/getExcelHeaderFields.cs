/*
 * Pairs a FieldName with a ColumnName as two independent strings.
 */
namespace Model
{
    public class getExcelHeaderFields
    {
        public string FieldName { get; set; }
        public string ColumnName { get; set; }
    }
}
