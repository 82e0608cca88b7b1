/*
 * Declares an empty class with no properties, fields or methods.
 */
namespace Model
{
    public class NRIFileExportSaveSettingSC
    {
    }
}
