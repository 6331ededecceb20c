// Stand-in for WAF's ViewModel<TView>: only the members that this program calls.
using System.Waf.Foundation;

namespace System.Waf.Applications
{
    /// <summary>
    /// Joins a view model to its view: the view's DataContext is set to the view model.
    /// </summary>
    public abstract class ViewModel<TView> : Model where TView : IView
    {
        protected ViewModel(TView view)
        {
            ViewCore = view;
            view.DataContext = this;
        }

        public object View
        {
            get { return ViewCore; }
        }

        protected TView ViewCore { get; private set; }
    }
}
