// Stand-in for the MVP library: view models with property change notice and per-property errors and warnings.
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace MVP
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Keeps an error and a warning per property; IDataErrorInfo shows the error, or the warning
    /// when there is no error. Validate checks a property's DataAnnotations attributes.
    /// </summary>
    public class BaseViewModelWithDataAnnotation : BaseViewModel, IDataErrorInfo
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _warnings = new Dictionary<string, string>();

        /// <param name="serviceProvider">Given to the validation attributes through their
        /// ValidationContext.</param>
        protected BaseViewModelWithDataAnnotation(IServiceProvider serviceProvider = null)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Every error set, one per line; empty when there is none.
        /// </summary>
        public string Error => string.Join(Environment.NewLine, _errors.Values);

        public string this[string columnName]
        {
            get
            {
                if (_errors.TryGetValue(columnName, out var error))
                {
                    return error;
                }

                return _warnings.TryGetValue(columnName, out var warning) ? warning : string.Empty;
            }
        }

        /// <summary>
        /// Checks value against the attributes of the property; sets its error to the first failure
        /// or clears it. True when valid.
        /// </summary>
        protected bool Validate(object value, [CallerMemberName] string propertyName = null)
        {
            var context = new ValidationContext(this, _serviceProvider, null) { MemberName = propertyName };
            var results = new List<ValidationResult>();
            if (Validator.TryValidateProperty(value, context, results))
            {
                RemoveError(propertyName);
                return true;
            }

            SetError(propertyName, results[0].ErrorMessage);
            return false;
        }

        protected void SetError(string propertyName, string message)
        {
            _errors[propertyName] = message;
        }

        protected void RemoveError(string propertyName)
        {
            _errors.Remove(propertyName);
        }

        protected void SetWarning(string propertyName, string message)
        {
            _warnings[propertyName] = message;
        }

        protected void RemoveWarning(string propertyName)
        {
            _warnings.Remove(propertyName);
        }

        /// <summary>
        /// Clears the property's error and runs the action at once. A thrown exception sets the
        /// property's error to its message; the first HandleException chained on the result whose
        /// type matches routes it elsewhere or words it otherwise.
        /// </summary>
        protected CaughtException CatchExceptions(Action action, string propertyName)
        {
            RemoveError(propertyName);
            try
            {
                action();
                return new CaughtException(this, propertyName, null);
            }
            catch (Exception exception)
            {
                SetError(propertyName, exception.Message);
                return new CaughtException(this, propertyName, exception);
            }
        }

        /// <summary>
        /// The exception an action threw, if any, waiting for the handler that matches it.
        /// </summary>
        protected sealed class CaughtException
        {
            private readonly BaseViewModelWithDataAnnotation _owner;
            private readonly string _propertyName;
            private Exception _exception;

            internal CaughtException(BaseViewModelWithDataAnnotation owner, string propertyName, Exception exception)
            {
                _owner = owner;
                _propertyName = propertyName;
                _exception = exception;
            }

            /// <summary>
            /// When the exception is a TEx not yet handled, sets the error of propertyName (default:
            /// the caught property) to message (default: the exception's message).
            /// </summary>
            public CaughtException HandleException<TEx>(string propertyName = null, string message = null)
                where TEx : Exception
            {
                if (_exception is TEx exception)
                {
                    _owner.RemoveError(_propertyName);
                    _owner.SetError(propertyName ?? _propertyName, message ?? exception.Message);
                    _exception = null;
                }

                return this;
            }
        }
    }

    /// <summary>
    /// A view that shows one view model at a time.
    /// </summary>
    public interface IBindableView<T>
    {
        T DeviceViewModel { get; }

        void SetDeviceViewModel(T value);
    }
}
