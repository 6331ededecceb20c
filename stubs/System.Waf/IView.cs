// Stand-in for WAF's IView: only the members that this program calls.
namespace System.Waf.Applications
{
    /// <summary>
    /// A view; its DataContext holds the view model that the bindings read.
    /// </summary>
    public interface IView
    {
        object DataContext { get; set; }
    }
}
