/*
 * Carries clientCode and clientName as two plain strings, both null until assigned.
 */
namespace Model
{
    public class ModClient
    {
        public string clientCode { get; set; }
        public string clientName { get; set; }
    }
}
