/*
 * Wraps a single CXmlData string, null until assigned, and does no parsing here.
 */
namespace Model
{
    public class ClientDetailsSC
    {
        public string CXmlData { get; set; }
    }
}
