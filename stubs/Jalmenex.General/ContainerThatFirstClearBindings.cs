// Stand-in for the configurator's shared library (Jalmenex.General): a component container for a control's designer components.
using System.ComponentModel;
using System.Windows.Forms;

namespace Jalmenex.General
{
    /// <summary>
    /// On Dispose it first clears the data bindings of the owner and of every control inside it,
    /// so no binding reads a binding source while the container disposes it.
    /// </summary>
    public class ContainerThatFirstClearBindings : Container
    {
        private readonly Control _owner;

        public ContainerThatFirstClearBindings(Control owner)
        {
            _owner = owner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearBindings(_owner);
            }

            base.Dispose(disposing);
        }

        private static void ClearBindings(Control control)
        {
            control.DataBindings.Clear();
            foreach (Control child in control.Controls)
            {
                ClearBindings(child);
            }
        }
    }
}

namespace Jalmenex.General.Interfaces
{
    /// <summary>
    /// A view told when the configurator shows it and when it leaves it.
    /// </summary>
    public interface IActivatedView
    {
        void OnActivatedView();

        void OnDeactivatedView();
    }
}
