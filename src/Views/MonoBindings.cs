using System.ComponentModel;
using System.Windows.Forms;

namespace MasterModbus.Presentation.Views
{
    /// <summary>
    /// What the two views rely on from .NET's Windows Forms and Mono's does not do: a binding
    /// source pushes its bindings again when the object it holds changes, a value pushed into a
    /// control is not taken back as an edit, an ErrorProvider reads the errors of its data source,
    /// and ContainerControl.Validate writes the focused field.
    /// </summary>
    internal static class MonoBindings
    {
        /// <summary>
        /// Pushes the view's bindings again, as <see cref="Push"/> does, whenever the object the
        /// source holds raises PropertyChanged.
        /// </summary>
        internal static void Follow(Control view, ErrorProvider errorProvider, BindingSource source, Action push)
        {
            INotifyPropertyChanged? followed = null;
            PropertyChangedEventHandler onChanged = (_, __) => Push(view, errorProvider, push);
            EventHandler follow = (_, __) =>
            {
                if (followed != null)
                {
                    followed.PropertyChanged -= onChanged;
                }

                followed = source.DataSource as INotifyPropertyChanged;
                if (followed != null)
                {
                    followed.PropertyChanged += onChanged;
                }
            };
            source.DataSourceChanged += follow;
            follow(source, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the push while no binding of the view writes back, then sets each bound control's
        /// errors, read from the object it is bound to, beside it.
        /// </summary>
        internal static void Push(Control view, ErrorProvider errorProvider, Action push)
        {
            var bindings = All(view).Select(binding => (Binding: binding, Mode: binding.DataSourceUpdateMode)).ToList();
            try
            {
                bindings.ForEach(item => item.Binding.DataSourceUpdateMode = DataSourceUpdateMode.Never);
                push();
            }
            finally
            {
                bindings.ForEach(item => item.Binding.DataSourceUpdateMode = item.Mode);
            }

            foreach (var control in bindings.Select(item => item.Binding).GroupBy(binding => binding.Control).ToList())
            {
                errorProvider.SetError(control.Key, string.Join(Environment.NewLine, control
                    .Select(binding => ((binding.DataSource as BindingSource)?.DataSource as IDataErrorInfo)?[binding.BindingMemberInfo.BindingField])
                    .Where(error => !string.IsNullOrEmpty(error))));
                // Mono scales the icon once more after placing it beside a scaled control; a new
                // padding places it again.
                var padding = errorProvider.GetIconPadding(control.Key);
                errorProvider.SetIconPadding(control.Key, padding + 1);
                errorProvider.SetIconPadding(control.Key, padding);
            }
        }

        /// <summary>
        /// Writes the focused control's bindings that commit on validation, as its validation would.
        /// </summary>
        internal static void WriteFocused(Control? control)
        {
            foreach (var binding in control?.DataBindings.Cast<Binding>().Where(item => item.DataSourceUpdateMode == DataSourceUpdateMode.OnValidation) ?? Enumerable.Empty<Binding>())
            {
                binding.WriteValue();
            }
        }

        private static IEnumerable<Binding> All(Control control) =>
            control.DataBindings.Cast<Binding>().Concat(control.Controls.Cast<Control>().SelectMany(All));
    }
}
