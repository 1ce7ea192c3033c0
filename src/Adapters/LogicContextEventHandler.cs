/*
 * Receives command-processor events and dispatches each one through dynamic binding to the private
 * When overload that matches its runtime type. An event type with no matching overload throws
 * RuntimeBinderException, which is caught, so the event is ignored. Each handler first writes the
 * change to the model through the remote update service. For register, bit, function and name
 * changes, it then refreshes the presenter only when the event's variable is the selected one;
 * type changes update the model only.
 */
using MasterModbus.Application;
using ProgramRelayFbd.Messages.Events;
using ProgramRelayFbd.Messages.Events.Master;

namespace MasterModbus.Presentation.Adapters
{
	internal sealed class LogicContextEventHandler : CommandProcessor.IEventHandler
	{
		private readonly SlaveDevicePresenter _slaveDevicePresenter;
		private readonly IVariableComponent _variableComponent;
		private readonly ISlaveDevicesComponent _slaveDeviceComponent;
		private readonly IUpdateVariableByRemoteService _updateVariableByRemoteService;

		public LogicContextEventHandler(
			SlaveDevicePresenter slaveDevicePresenter,
			IVariableComponent variableComponent,
			ISlaveDevicesComponent slaveDeviceComponent,
			IUpdateVariableByRemoteService updateVariableByRemoteService)
		{
		   _slaveDevicePresenter = slaveDevicePresenter;
			_variableComponent = variableComponent;
			_slaveDeviceComponent = slaveDeviceComponent;
			_updateVariableByRemoteService = updateVariableByRemoteService;
		}

		public void Handle(CommandProcessor.Event @event)
		{
			try
			{
				// The cast to dynamic defers overload resolution to run time, so the most specific
				// When overload for the actual event type is chosen.
				When((dynamic)@event);
			}
			catch(Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { }			
		}

		/// <summary>
		/// Обработка регистра полученого по сети
		/// </summary>
		/// <param name="ev">Событие с данными о регистре</param>
		private void When(RemoteVariableRegisterChangedEvent ev)
		{
			_updateVariableByRemoteService.UpdateVariableRegister(
				ev.NewRegisterValue, 
				ev.NewRegisterCountValue, 
				ev.VariableUniqueId, 
				ev.DeviceUniqueId);

			VariableViewModel selectedVariableViewModel = _slaveDevicePresenter.SelectedDeviceViewModel.SelectedVariable;
			// The model has already been updated; the view model is refreshed only when the
			// changed variable is the one currently selected.
			if (!Equals(ev.VariableUniqueId, 
						selectedVariableViewModel.VariableUniqueId))
			{
				return;
			}

			_slaveDevicePresenter.UpdateVariableViewModelByRegister(
				ev.NewRegisterValue,
				selectedVariableViewModel);			
		}

		/// <summary>
		/// Обработка бита полученого по сети
		/// </summary>
		/// <param name="ev">Событие с данными о регистре</param>
		private void When(RemoteVariableBitChangedEvent ev)
		{
			_updateVariableByRemoteService.UpdateVariableBit(
				ev.Bit,
				ev.VariableUniqueId, 
				ev.DeviceUniqueId);

			VariableViewModel selectedVariableViewModel = _slaveDevicePresenter.SelectedDeviceViewModel.SelectedVariable;
			if (!Equals(ev.VariableUniqueId,
						 selectedVariableViewModel.VariableUniqueId))
			{
				return;
			}

			_slaveDevicePresenter.UpdateVariableViewModelByBit(
				ev.Bit,
				selectedVariableViewModel);				
		}

		/// <summary>
		/// Обработка функции опроса полученой по сети
		/// </summary>
		/// <param name="ev">Событие с данными о регистре</param>
		private void When(ModbusFunctionChangedEvent ev)
		{
			// The function is converted from the message enum twice, once for the model and once
			// for the view model.
			_updateVariableByRemoteService.UpdateVariableFunction(
				VariableTranslator.FromLogicContext(ev.Function),
				ev.VariableUniqueId, 
				ev.DeviceUniqueId);

			VariableViewModel selectedVariableViewModel = _slaveDevicePresenter.SelectedDeviceViewModel.SelectedVariable;
			if (!Equals(ev.VariableUniqueId,
					selectedVariableViewModel.VariableUniqueId))
			{
				return;
			}

			_slaveDevicePresenter.UpdateVariableViewModelByFunction(
				VariableTranslator.FromLogicContext(ev.Function), 
				selectedVariableViewModel);		
		}

		/// <summary>
		/// Обработка имени переменной полученной по сети
		/// </summary>
		/// <param name="ev">Событие с данными о регистре</param>
		private void When(RemoteVariableNameChangedEvent ev)
		{
			// The model update is keyed by the event's VariableModelUId, while the selection check
			// below uses its VariableUniqueId.
			_updateVariableByRemoteService.UpdateVariableName(
				ev.Name,
				ev.VariableModelUId, 
				ev.DeviceUniqueId);

			VariableViewModel selectedVariableViewModel = _slaveDevicePresenter.SelectedDeviceViewModel.SelectedVariable;
			if (!Equals(ev.VariableUniqueId,
						 selectedVariableViewModel.VariableUniqueId))
			{
				return;
			}

			_slaveDevicePresenter.UpdateVariableViewModelByName(
				ev.Name,
				selectedVariableViewModel);			
		}

		/// <summary>
		/// Обработка типа переменной полученой по сети
		/// </summary>
		/// <param name="ev">Событие с данными о регистре</param>
		private void When(RemoteVariableTypeChangedEvent ev)
		{
			// Type changes refresh no view model, even for the selected variable.
			_updateVariableByRemoteService.UpdateVariableType(
				VariableTranslator.FromLogicContext(ev.NewType),
				ev.VariableModelUniqueId, 
				ev.DeviceUniqueId);
		}
	}
}
