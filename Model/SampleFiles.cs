/*
 * Holds five string properties with no logic, each null until set.
 */
namespace Model
{
    public class SampleFiles
    {
        public string Description { get; set; }
        public string Format { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string SasCode { get; set; }
    }
}
