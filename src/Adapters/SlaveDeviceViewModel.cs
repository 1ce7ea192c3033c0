/*
 * Holds the view state of one slave device's editor: the device id, the variable selected in the
 * side panel, the selected table row, and the rows flagged as having intersecting addresses.
 * Setters raise change notifications through the base class. The three enabled flags are computed
 * from the selected variable's id.
 */
using System;
using System.Collections.Generic;
using MVP;

namespace MasterModbus.Presentation.Adapters
{
    public sealed class SlaveDeviceViewModel : BaseViewModelWithDataAnnotation
    {
        /// <summary>
        /// Never null after construction: it starts as VariableViewModel.AsEmpty(), and the setter
        /// rejects null.
        /// </summary>
        private VariableViewModel _selectedVariable;
        private List<VariableViewModelOfTable>? _intersectedVariables;
        private VariableViewModelOfTable _selectedVariableOfTable;

        public VariableViewModel SelectedVariable
        {
            get => _selectedVariable;
            set
            {
                _selectedVariable = value ?? throw new ArgumentNullException(nameof(value));
                OnPropertyChanged(nameof(SelectedVariable));
            }
        }

        public VariableViewModelOfTable SelectedVariableOfTable
        {
            get => _selectedVariableOfTable;
            set
            {
                _selectedVariableOfTable = value ?? throw new ArgumentNullException(nameof(value));
                OnPropertyChanged(nameof(SelectedVariableOfTable));
            }
        }

        public List<VariableViewModelOfTable> IntersectedVariables
        {
            // While no list has been assigned, this returns a new empty list on each read, so
            // items added to that list are lost. Assign a list through the setter instead; the
            // setter also accepts null.
            get => _intersectedVariables ?? new List<VariableViewModelOfTable>();
            set
            {
                _intersectedVariables = value;
                OnPropertyChanged(nameof(IntersectedVariables));
            }
        }
        
        /// <summary>
        /// All three flags are false while the selected variable's id is Guid.Empty, and true for
        /// any other id.
        /// </summary>
        public bool RemoveButtonEnabled => SelectedVariable.VariableUniqueId != Guid.Empty;
        
        public bool RenameVariablesButtonEnabled => _selectedVariable.VariableUniqueId != Guid.Empty;
        
        public bool VariablePanelEnabled => _selectedVariable.VariableUniqueId != Guid.Empty;
        
        public Guid DeviceUniqueId { get; }

        public SlaveDeviceViewModel(Guid deviceUniqueId) : base(default!)
        {
            DeviceUniqueId = deviceUniqueId;
            // Both selections begin as empty placeholders, so the getters and the flags never see
            // null.
            _selectedVariable = VariableViewModel.AsEmpty();
            _selectedVariableOfTable = VariableViewModelOfTable.AsEmpty();
        }
    }
}
