/*
 * Builds the item list for a popup picker from either arbitrary objects or plain strings, pairing
 * each entry with a font size and a spacing. Both InitializePicker overloads first pad the
 * caller's size and spacing lists with defaults up to the item count, then append one
 * PopupPickerItem per item to PickerItems, so calling either again adds to what is already there.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Collections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace PMM2.WPF.ViewModels
{
    public class PopupPickerViewModel
    {
        public string PopupTitle { get; set; }

        public ObservableCollection<PopupPickerItem> PickerItems { get; set; }

        public string SelectedButtonText { get; set; }

        /// <summary>
        /// default constructor
        /// </summary>
        public PopupPickerViewModel()
        {
            PopupTitle = "";
            PickerItems = new ObservableCollection<PopupPickerItem>();
            SelectedButtonText = "";
        }

        public PopupPickerViewModel(string popupTitle)
        {
            this.PopupTitle = popupTitle;
            PickerItems = new ObservableCollection<PopupPickerItem>();
            SelectedButtonText = "";
        }

        /// <summary>
        /// Reads each item's display text by reflection from the public property named
        /// displayTextPropertyName, and keeps the item itself as the picker item's payload.
        /// </summary>
        public void InitializePicker<T>(string displayTextPropertyName, List<T> items, List<int> itemFontSizes, List<Thickness> itemSpacings)
        {
            // Pads in place, so the caller's list grows: with 5 items and 2 font sizes, indexes 2
            // to 4 receive the default size.
            if (itemFontSizes.Count < items.Count)
            {
                for (int i = itemFontSizes.Count; i < items.Count; i++)
                {
                    itemFontSizes.Add(ConstantsCollection.PickerItemDefaultFontSize);
                }
            }
            if (itemSpacings.Count < items.Count)
            {
                for (int i = itemSpacings.Count; i < items.Count; i++)
                {
                    itemSpacings.Add(ConstantsCollection.PickerItemDefaultSpacing);
                }
            }

            for (int i = 0; i < items.Count; i++)
            {
                T item = items[i];
                PropertyInfo itemPropInfo = item.GetType().GetProperty(displayTextPropertyName);
                // Type.Name for System.String is "String", lowered to "string"; items whose
                // property has any other type are skipped, so PickerItems can end up shorter than
                // items.
                if (itemPropInfo.PropertyType.Name.ToLower().Equals("string"))
                {
                    PopupPickerItem newPickerItem = new PopupPickerItem(itemPropInfo.GetValue(item).ToString(), item, itemFontSizes[i], itemSpacings[i]);
                    PickerItems.Add(newPickerItem);
                }
            }
        }

        public void InitializePicker(List<string> items, List<int> itemFontSizes, List<Thickness> itemSpacings)
        {
            if (itemFontSizes.Count < items.Count)
            {
                for (int i = itemFontSizes.Count; i < items.Count; i++)
                {
                    itemFontSizes.Add(ConstantsCollection.PickerItemDefaultFontSize);
                }
            }
            if (itemSpacings.Count < items.Count)
            {
                for (int i = itemSpacings.Count; i < items.Count; i++)
                {
                    itemSpacings.Add(ConstantsCollection.PickerItemDefaultSpacing);
                }
            }

            for (int i = 0; i < items.Count; i++)
            {
                // Plain strings carry no payload, so the item object is null.
                PopupPickerItem newPickerItem = new PopupPickerItem(items[i], null, itemFontSizes[i], itemSpacings[i]);
                PickerItems.Add(newPickerItem);
            }
        }
    }
}
