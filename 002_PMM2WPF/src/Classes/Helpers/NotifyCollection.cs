/*
 * An ObservableCollection that also raises a Replace collection change whenever a contained item
 * raises PropertyChanged, so views bound to the collection refresh when an item is edited. Its own
 * CollectionChanged handler subscribes to items as they arrive and unsubscribes them as they
 * leave.
 */
using PMM2.WPF.Logging;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PMM2.WPF.Classes.Helpers
{
    public sealed class NotifyCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {

        public NotifyCollection() : base() { CollectionChanged += FullObservableCollectionCollectionChanged; }

        public NotifyCollection(IEnumerable<T> pItems) : this()
        {
            foreach (T item in pItems)
            {
                this.Add(item);
            }
        }

        void FullObservableCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    ((INotifyPropertyChanged)e.NewItems[i]).PropertyChanged += ItemPropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    ((INotifyPropertyChanged)e.OldItems[i]).PropertyChanged -= ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Clear raises a Reset event without OldItems, so the item handlers are detached here
        /// before the base removes the items.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.PropertyChanged -= ItemPropertyChanged;
            }
            base.ClearItems();
        }

        void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reports the item as replaced by itself, at the index of its first occurrence. This
            // event reaches FullObservableCollectionCollectionChanged with the item in both
            // NewItems and OldItems, which adds and then removes one subscription, leaving the
            // count unchanged.
            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, this.IndexOf((T)sender));
            OnCollectionChanged(args);
        }
    }
}
