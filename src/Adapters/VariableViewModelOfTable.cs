/*
 * Row model for a variable table. Every setter is internal and raises PropertyChanged. The
 * constructor writes the fields directly, so building a row sends no notifications. Register, bit
 * and name become empty strings when null, while the other texts are stored as given.
 */
using MVP;
using System;

namespace MasterModbus.Presentation.Adapters
{
    public class VariableViewModelOfTable : BaseViewModelWithDataAnnotation
    {
        private string _register;
        private string _bit;
        private string _name;
        private string _variableType;
        private string _function;
        private string _period;
        private string _comment;

        /// <summary>
        /// Row identity, assigned only in the constructor.
        /// </summary>
        public Guid VariableUId { get; }
        public string Register
        {
            get => _register;
            internal set
            {
                _register = value;
                OnPropertyChanged(nameof(Register));
            }
        }
        public string Bit
        {
            get => _bit;
            internal set
            {
                _bit = value;
                OnPropertyChanged(nameof(Bit));
            }
        }
        public string Name
        {
            get => _name;
            internal set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string VariableType
        {
            get => _variableType;
            internal set
            {
                _variableType = value;
                OnPropertyChanged(nameof(VariableType));
            }
        }
        public string Function
        {
            get => _function;
            internal set
            {
                _function = value;
                OnPropertyChanged(nameof(Function));
            }
        }
        public string Period
        {
            get => _period;
            internal set
            {
                _period = value;
                OnPropertyChanged(nameof(Period));
            }
        }
        public string Comment
        {
            get => _comment;
            internal set
            {
                _comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }

        /// <summary>
        /// Because the fields are set without their setters, listeners only see changes made after
        /// construction.
        /// </summary>
        internal VariableViewModelOfTable(Guid variableUId, string register, string bit, string name, 
            string variableType, string function, string period, string comment) : base(null)
        {
            _register = register ?? string.Empty;
            _bit= bit ?? string.Empty;
            _name= name ?? string.Empty;
            _variableType = variableType;
            _function = function;
            _period = period;
            _comment = comment;
            VariableUId = variableUId;
        }

        /// <summary>
        /// Blank row with an empty Guid and empty strings in every column.
        /// </summary>
        internal static VariableViewModelOfTable AsEmpty()
        {
            return new VariableViewModelOfTable(Guid.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty);
        }

    }
}
