/*
 * Nevron command whose Clone also copies the original's event handler list onto the clone, so a
 * cloned command keeps the handlers subscribed to the original.
 */
using System.ComponentModel;
using Nevron.UI.WinForm.Controls;

namespace MasterModbus.Presentation.Adapters
{
	internal class NCommandEx : NCommand
	{
		public NCommandEx() : base() { }
		public NCommandEx(Nevron.UI.WinForm.Controls.NCommandProperties properties) : base(properties) { }

		public override object Clone()
		{
			NCommandEx cloned = (NCommandEx)base.Clone();
			// Inside CloneEvents, base.Events refers to the clone, so this call adds the
			// original's handlers to the clone.
			cloned.CloneEvents(base.Events);
			return cloned;
		}

		private void CloneEvents(EventHandlerList eventHandlerList)
		{
			base.Events.AddHandlers(eventHandlerList);
		}
	}
}
