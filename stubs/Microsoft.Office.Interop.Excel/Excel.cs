// Stand-in for Office's Excel interop types (Microsoft.Office.Interop.Excel), which are not served
// and whose Excel can't run here. bllUnMarkBankRecon holds an application, a workbook and a sheet
// in fields it never uses, so the types carry no members: no workbook is opened or written.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Excel's application object.</summary>
    public interface Application
    {
    }

    /// <summary>A workbook open in Excel.</summary>
    public interface Workbook
    {
    }

    /// <summary>A sheet of a workbook.</summary>
    public interface Worksheet
    {
    }
}
