/*
 * Wraps the next validator in the chain to keep the device's list of address-clashing table rows
 * in step with validation results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterModbus.Application;
using MasterModbus.Application.Variables;

namespace MasterModbus.Presentation.Adapters
{
    public sealed class UpdateTableByAddressIntersectingProcessor : IValidateValueProcessor
    {
        private readonly IValidateValueProcessor _next;
        private readonly SlaveDeviceViewModel _deviceViewModel;
        private readonly SlaveDevicePresenter _presenter;

        internal UpdateTableByAddressIntersectingProcessor(
            SlaveDeviceViewModel deviceViewModel,
            SlaveDevicePresenter presenter,
            IValidateValueProcessor validateAddressIntersectingProcessor)
        {
            // Only the next processor is null-checked; the view model and the presenter are stored
            // as given.
            _next = validateAddressIntersectingProcessor
                    ?? throw new ArgumentNullException(
                        nameof(validateAddressIntersectingProcessor));
            _deviceViewModel = deviceViewModel;
            _presenter = presenter;
        }
        
        /// <summary>
        /// Delegates to the next processor first. On success, the highlighted list is replaced with
        /// an empty one. On VariableAddressesIntersectedException, it stores as
        /// IntersectedVariables the table rows whose VariableUId appears among the exception's ids,
        /// then rethrows the same exception with its stack trace intact. Any other exception passes
        /// through and leaves the previous list unchanged.
        /// </summary>
        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            try
            {
                ChangeValueCommandResult commandResult = _next.Handle(command);
                _deviceViewModel.IntersectedVariables = new List<VariableViewModelOfTable>();
                return commandResult;
            }
            catch (VariableAddressesIntersectedException exception)
            {
                // The HashSet makes each row check a constant-time lookup instead of a scan of the
                // id list.
                var intersectedVariableIds = exception.IntersectedVariableGuids.ToHashSet();
                
                IEnumerable<VariableViewModelOfTable> intersectedVariables = _presenter.TableVariableViewModels
                    .Where(item => intersectedVariableIds.Contains(item.VariableUId));

                _deviceViewModel.IntersectedVariables = intersectedVariables.ToList();

                throw;
            }
        }
    }
}
