/*
 * Carries a single file-name string, which is null until assigned.
 */
namespace Model
{
    public class PDFStatus
    {
        public string FileName { get; set; }
    }
}
