/*
 * Pairs a variable's unique id with an error flag that can be changed for a list entry.
 */
namespace MasterModbus.Presentation.Adapters
{
	internal sealed class ListItemViewModel
	{
		public Guid VariableUniqueId { get; }
		public bool IsError { get; set; }

		public ListItemViewModel(Guid variableUniqueId)
		{
			VariableUniqueId = variableUniqueId;
		}
	}
}
