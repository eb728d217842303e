// Stand-in for the maker's Solribex.Presentation.View library: the dialog that opens a shapefile.
namespace Solribex.Presentation.View
{
    /// <summary>Asks the user for a shapefile. The work management map only takes one; it asks it nothing.</summary>
    public interface IOpenShapeFileDialog
    {
    }
}

namespace Solribex.Presentation.View.Maui
{
    public class XamarinFormsOpenShapeFileDialog : IOpenShapeFileDialog
    {
    }
}
