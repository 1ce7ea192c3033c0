/*
 * Editable view model for one Modbus variable. Each property setter stores its field and raises
 * PropertyChanged. Type and function are kept as indexes into TypeValues and FunctionValues and
 * are also exposed as the matching strings. Equality and hashing run over the same sixteen private
 * fields in a fixed order. The error and warning helpers pass through to the base class's
 * validation store.
 */
using MasterModbus.Presentation.Properties;
using MVP;
using System;
using System.Collections.Generic;
using System.Linq;
using ExternalInterfacesResources = Jalmenex.ExternalInterfaces.Properties.Resources;

namespace MasterModbus.Presentation.Adapters
{
    public sealed class VariableViewModel : BaseViewModelWithDataAnnotation
    {
        private string _name;
        private int _typeSelectedIndex;
        private string _register;
        private int _functionSelectedIndex;
        private string _bit;
        private int _registerCountSelectedIndex;
        private string _period;
        private string _variableNameAsCommand;
        private string _comment;

        private bool _byChanging;

        private bool _bitLabelVisible;
        private string _bitLabelText;

        private bool _bitTextBoxVisible;

        private string _periodLabelText;

        private bool _byChangingVisible;

        private bool _registerCountTextBoxVisible;

        /// <summary>
        /// Get-only list that the constructor seeds with the single disabled-period entry from the
        /// resources.
        /// </summary>
        public List<string> PeriodValues { get; }

        public bool ByChangingVisible
        {
            get => _byChangingVisible;
            set
            {
                _byChangingVisible = value;
                OnPropertyChanged(nameof(ByChangingVisible));
            }
        }

        public bool ByChanging
        {
            get => _byChanging;
            set 
            {
                _byChanging = value;
                OnPropertyChanged(nameof(ByChanging));
            }
        }
        public string Comment
        {
            get => _comment;
            set
            {
                _comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }

        public string VariableNameAsCommand
        {
            get => _variableNameAsCommand;
            set 
            {
                _variableNameAsCommand = value;
                OnPropertyChanged(nameof(VariableNameAsCommand));
            }
        }

        public string Period
        {
            get => _period;
            set
            {
                _period = value;
                OnPropertyChanged(nameof(Period));
            }
        }

        public string PeriodLabelText
        {
            get => _periodLabelText;
            set 
            {
                _periodLabelText = value;
                OnPropertyChanged(nameof(PeriodLabelText));
            }
        }

        public bool BitTextBoxVisible
        {
            get => _bitTextBoxVisible;
            set 
            {
                _bitTextBoxVisible = value;
                OnPropertyChanged(nameof(BitTextBoxVisible));
            }
        }

        public bool RegisterCountTextBoxVisible
        {
            get => _registerCountTextBoxVisible;
            set 
            {
                _registerCountTextBoxVisible = value;
                OnPropertyChanged(nameof(RegisterCountTextBoxVisible));
            }
        }
        public int RegisterCountSelectedIndex
        {
            get => _registerCountSelectedIndex;
            set
            {
                _registerCountSelectedIndex = value;
                OnPropertyChanged(nameof(RegisterCountSelectedIndex));
            }
        }

        public string Bit
        {
            get => _bit;
            set
            {
                _bit = value;
                OnPropertyChanged(nameof(Bit));
            }
        }

        public int FunctionSelectedIndex
        {
            // A stored index outside FunctionValues reads as -1. For example, a stored 5 against
            // three values gives -1, and so does any index while the list is still empty. The
            // setter stores the raw value unchecked and raises only FunctionSelectedIndex, not
            // Function.
            get => _functionSelectedIndex >= FunctionValues.Count || _functionSelectedIndex < 0 ? -1 : _functionSelectedIndex;
            set
            {
                _functionSelectedIndex = value;
                OnPropertyChanged(nameof(FunctionSelectedIndex));
            }
        }
        public bool BitLabelVisible
        {
            get => _bitLabelVisible;
            set 
            {
                _bitLabelVisible = value;
                OnPropertyChanged(nameof(BitLabelVisible));
            }
        }
        public string BitLabelText
        {
            get => _bitLabelText;
            set 
            {
                _bitLabelText = value;
                OnPropertyChanged(nameof(BitLabelText));
            }
        }
        public string Register
        {
            get => _register;
            set
            {
                // Register is the only setter that ignores an unchanged value, so assigning the
                // same string raises no PropertyChanged.
                if(_register == value)
                {
                    return;
                }
                
                _register = value;
               
                OnPropertyChanged(nameof(Register));
            }
        }

        public string Name
        {
            // A null name reads as an empty string. Equality uses the raw _name, so a null name
            // and an empty name make two models unequal.
            get => _name ?? string.Empty;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public int TypeSelectedIndex
        {
            // The same range guard as FunctionSelectedIndex, checked against TypeValues.
            get => _typeSelectedIndex >= TypeValues.Count || _typeSelectedIndex < 0 ? -1 : _typeSelectedIndex;
            set
            {
                _typeSelectedIndex = value;
                OnPropertyChanged(nameof(TypeSelectedIndex));
            }
        }

        public string VariableType
        {
            // ElementAtOrDefault returns null for a negative or out-of-range index, which becomes
            // an empty string. In the setter, IndexOf gives -1 for a string that is not in
            // TypeValues, so TypeSelectedIndex then reads -1. Only VariableType is notified.
            get => TypeValues.ElementAtOrDefault(_typeSelectedIndex) ?? string.Empty;
            set
            {
                _typeSelectedIndex = TypeValues.IndexOf(value);
                OnPropertyChanged(nameof(VariableType));
            }
        }
        public string Function
        {
            // Same string and index mapping as VariableType, using FunctionValues.
            get => FunctionValues.ElementAtOrDefault(_functionSelectedIndex) ?? string.Empty;
            set
            {
                _functionSelectedIndex = FunctionValues.IndexOf(value);
                OnPropertyChanged(nameof(Function));
            }
        }

        public Guid VariableUniqueId { get; set; } 
        public Guid DeviceUniqueId { get; set; }

        /// <summary>
        /// Both lists start empty, so until they are filled both selected indexes read -1 and both
        /// strings read empty.
        /// </summary>
        public List<string> FunctionValues { get; set; } = new();
        
        public List<string> TypeValues { get; set; } = new();
      
        public VariableViewModel(Guid variableUniqueId, Guid deviceUniqueId) : base(null)
        {
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
            PeriodValues = new() { Resources.PeriodDisabled };
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VariableViewModel);
        }
        private bool Equals(VariableViewModel other)
        {
            // SequenceEqual compares the fields pairwise with default equality on the boxed
            // values. The two Guids and the value lists are left out, so models for different
            // variables with identical fields compare equal.
            return other != null && GetEqualityAttributes().SequenceEqual(other.GetEqualityAttributes());
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines field hashes as hash*31+h starting from 17, with null counting as 0.
                // The first field gives 527+h1. The unchecked block lets overflow wrap instead of
                // throw.
                int hash = 17;
                foreach (var value in GetEqualityAttributes())
                {
                    hash = hash * 31 + (value?.GetHashCode() ?? 0);
                }
                return hash;
            }
        }
        /// <summary>
        /// Equals and GetHashCode both depend on this order and membership. A field added here
        /// changes both together.
        /// </summary>
        private IEnumerable<object> GetEqualityAttributes()
        {
            yield return _name;
            yield return _functionSelectedIndex;
            yield return _typeSelectedIndex;
            yield return _registerCountSelectedIndex;
            yield return _variableNameAsCommand;
            yield return _bit;
            yield return _register;
            yield return _period;
            yield return _byChanging;
            yield return _bitLabelVisible;
            yield return _comment;
            yield return _bitTextBoxVisible;
            yield return _byChangingVisible;
            yield return _registerCountTextBoxVisible;
            yield return _bitLabelText;
            yield return _periodLabelText;
        }

        /// <summary>
        /// Placeholder with empty Guids in which only the command name is set, from the
        /// empty-variable resource text.
        /// </summary>
        internal static VariableViewModel AsEmpty()
        {
            return new VariableViewModel(Guid.Empty, Guid.Empty)
            {
                _variableNameAsCommand = ExternalInterfacesResources.EmptyVariable,
            };
        }

        internal void SetErrorMessage(string propertyName, string message)
        {
            // The notification that follows makes bound views re-read the property and pick up the
            // new error.
            SetError(propertyName, message);

            OnPropertyChanged(propertyName);
        }

        internal void RemoveErrorMessage(string propertyName)
        {
            // Unlike SetErrorMessage, this raises no PropertyChanged.
            RemoveError(propertyName);
        }
        internal void SetWarningMessage(string propertyName, string message)
        {
            SetWarning(propertyName, message);

            OnPropertyChanged(propertyName);
        }

        internal void RemoveWarningMessage(string propertyName)
        {
            // Like RemoveErrorMessage, this raises no PropertyChanged.
            RemoveWarning(propertyName);
        }
    }
}
