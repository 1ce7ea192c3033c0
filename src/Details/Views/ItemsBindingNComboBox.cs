/*
 * A generic combo box whose default binding property is ItemsSource. Assigning a list replaces all
 * items with its elements. Assigning null is ignored, so the previous list and items stay.
 */
using System.Collections.Generic;
using Nevron.UI.WinForm.Controls;
using Jalmenex.ExternalInterfaces;

namespace MasterModbus.Presentation.Details.Views
{
    [System.ComponentModel.DefaultBindingPropertyAttribute(nameof(ItemsSource))]
    public class ItemsBindingNComboBox<T>: NComboBox
    {
        private List<T> _items;

        public List<T> ItemsSource
        {
            get => _items;
            set
            {
                if (value == null)
                {
                    return;
                }

                _items = value;
                Items.Clear();
                Items.AddRange(_items);
            }
        }
    }
}
