// Stand-in for the configurator's shared library (Jalmenex.General): a bindable list.
using System.ComponentModel;

namespace Jalmenex.General
{
    /// <summary>
    /// A BindingList that can take many items at once.
    /// </summary>
    public class SourceList<T> : BindingList<T>
    {
        /// <summary>
        /// With notifyEachItem false, one reset is raised after all items are added instead of
        /// one change per item.
        /// </summary>
        public void AddRange(IEnumerable<T> items, bool notifyEachItem)
        {
            if (notifyEachItem)
            {
                foreach (var item in items)
                {
                    Add(item);
                }

                return;
            }

            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }

            if (raise)
            {
                ResetBindings();
            }
        }
    }
}
