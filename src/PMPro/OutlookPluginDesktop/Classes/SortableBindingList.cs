/*
 * Lets a data-bound grid sort its rows by a clicked column. When the grid asks for a sort,
 * ApplySortCore reorders the wrapped List<T> in place. It then stores the property and direction
 * that the Core properties report back, and raises a Reset so the grid redraws every row.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PMPro.OutlookPluginDesktop.Classes
{
    /// <summary>
    /// A BindingList that a grid can sort by a clicked column; the wrapped list is sorted in place.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;
        private bool _isSorted;

        public SortableBindingList(List<T> list)
            : base(list)
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // The cast holds because the only constructor wraps a List<T>, and Items is that same
            // list.
            var items = (List<T>)this.Items;
            var comparer = Comparer<object>.Default;
            // Comparer<object>.Default compares the two property values through IComparable, with
            // null sorting first. Descending flips the sign, so values 3, 1, 2 become 3, 2, 1.
            // List.Sort is not stable, so rows with equal values may swap places.
            items.Sort((x, y) => comparer.Compare(prop.GetValue(x), prop.GetValue(y)) * (direction == ListSortDirection.Ascending ? 1 : -1));

            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The rows keep their sorted order; only the flag is cleared.
            _isSorted = false;
        }
    }
}
