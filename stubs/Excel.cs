// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program that can't run here).
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
    }
}
