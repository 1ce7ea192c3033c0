/*
 * Keeps the rows of a device's variable table in step with domain change events, and builds new
 * rows from variable data. Each Update method finds the row by variable id in the
 * SlaveDevicePresenter's TableVariableViewModels and overwrites the changed columns with display
 * text. The injected dictionaries turn functions and types into labels. The presenter owns the
 * rows; this class only reads and changes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;
using MasterModbus.Domain.Events;
using MasterModbus.Presentation.Properties;

namespace MasterModbus.Presentation.Adapters
{
    internal sealed class VariableTablePresenter
    {
        private readonly SlaveDevicePresenter _slaveDevicePresenter;
        private readonly IDictionary<ModbusFunction, string> _modbusFunctionValues;
        private readonly IDictionary<VariableType, string> _typeValues;
        
        public VariableTablePresenter(
            SlaveDevicePresenter slaveDevicePresenter,
            IDictionary<ModbusFunction, string> modbusFunctionValues,
            IDictionary<VariableType, string> typeValues)
        {
            _slaveDevicePresenter = slaveDevicePresenter;
            _modbusFunctionValues = modbusFunctionValues;
            _typeValues = typeValues;
        }
        
        public void UpdateRegister(RegisterChangedEvent ev)
        {
            // Every Update method throws InvalidOperationException when no row has the event's
            // variable id. A row must therefore be in the presenter's table before events for it
            // arrive.
            VariableViewModelOfTable viewModel = 
                GetViewModelByVariableUId(ev.VariableUniqueId) ?? throw new InvalidOperationException();
            viewModel.Register = ev.Register.ToString();
            // The bit column depends on the variable type, so it is recomputed together with the
            // register.
            viewModel.Bit = ConvertBitValueToString(ev.Bit, ev.Type);
        }
        
        public void UpdateFunction(ModbusFunctionChangedEvent ev)
        {
            VariableViewModelOfTable viewModel =
                GetViewModelByVariableUId(ev.VariableUniqueId) ?? throw new InvalidOperationException();
            // A function missing from the dictionary sets the column to null here.
            // CreateVariableViewModelOfTable uses an empty string for the same case.
            viewModel.Function =
                _modbusFunctionValues.TryGetValue(ev.Function, out var result)
                    ? result
                    : null;
        }
        
        public void UpdatePeriod(PeriodChangedEvent ev)
        {
            VariableViewModelOfTable viewModel =
                GetViewModelByVariableUId(ev.VariableUniqueId) ?? throw new InvalidOperationException();
            viewModel.Period = ConvertPeriodToString(ev.Period);
        }
        
        public void UpdateVariableType(VariableTypeChangedEvent ev)
        {
            VariableViewModelOfTable viewModel =
                GetViewModelByVariableUId(ev.VariableUniqueId) ?? throw new InvalidOperationException();
            // As with functions, a type without a label sets the column to null.
            viewModel.VariableType =
                _typeValues.TryGetValue(ev.VariableType, out var typeText)
                    ? typeText
                    : null;
            // The bit text follows the new type: switching to Coil shows the bit, and any other
            // type blanks it.
            viewModel.Bit = ConvertBitValueToString(ev.Bit, ev.VariableType);
        }
        
        public void UpdateComment(VariableCommentChangedEvent ev)
        {
            VariableViewModelOfTable viewModel =
                GetViewModelByVariableUId(ev.VariableUniqueId) ?? throw new InvalidOperationException();
            viewModel.Comment = ev.Comment;
        }

        public void UpdateName(VariableNameChangedEvent ev)
        {
            VariableViewModelOfTable viewModel =
                GetViewModelByVariableUId(ev.VariableUniqueId) ?? throw new InvalidOperationException();
            viewModel.Name = ev.Name;
            
            // Also renames the variable shown in the side panel when it is the selected one, so
            // both views show the same name. This assumes a device is selected; a null
            // SelectedDeviceViewModel throws NullReferenceException.
            VariableViewModel selectedVariable = _slaveDevicePresenter.SelectedDeviceViewModel!.SelectedVariable;

            if (selectedVariable.VariableUniqueId == ev.VariableUniqueId)
            {
                selectedVariable.Name = ev.Name;
            }
        }

        /// <summary>
        /// Builds a row with every column already converted to text. A type or function with no
        /// label shows as an empty string.
        /// </summary>
        internal VariableViewModelOfTable CreateVariableViewModelOfTable(VariableModelData data)
        {
            return new VariableViewModelOfTable(
                data.UniqueId,
                data.Register.ToString(),
                ConvertBitValueToString(data.Bit, data.Type),
                data.Name,
                _typeValues.TryGetValue(data.Type, out string? type) ? type : string.Empty,
                _modbusFunctionValues.TryGetValue(data.Function, out string? function) ? function : string.Empty,
                ConvertPeriodToString(data.Period),
                data.Comment);
        }

        /// <summary>
        /// Linear search by VariableUId; returns the first match, or null when none matches.
        /// </summary>
        private VariableViewModelOfTable? GetViewModelByVariableUId(Guid variableUId)
        {
            return _slaveDevicePresenter
                .TableVariableViewModels
                .FirstOrDefault(item => item.VariableUId == variableUId);
        }
        
        /// <summary>
        /// Zero and positive periods print as numbers: 250 gives "250" and 0 gives "0". Any
        /// negative value shows the localized PeriodDisabled text.
        /// </summary>
        private static string ConvertPeriodToString(int period)
        {
            return period >= 0 ? period.ToString() : Resources.PeriodDisabled;
        }
        
        /// <summary>
        /// Only Coil variables show a bit number: bit 3 gives "3" for a Coil and an empty string
        /// for a HoldingRegister.
        /// </summary>
        private string ConvertBitValueToString(uint bit, VariableType variableType)
        {
            return variableType == VariableType.Coil ? bit.ToString() : string.Empty;
        }
    }
}
