using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// A collection that reports its changes through <see cref="IBindingList.ListChanged"/>.
	/// </summary>
	public abstract class BindingListBase : CollectionBase, IBindingList
	{
		/// <summary>
		/// Raised only after System.Collections.CollectionBase has finished the change, through its
		/// On...Complete hooks.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
			{
				ListChanged(this, e);
			}
		}

		protected override void OnClearComplete()
		{
			// A clear touches the whole list, so it is reported as Reset with index -1.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
		}

		/// <summary>
		/// Items can be edited and removed, but not created: AllowNew is false and AddNew throws.
		/// </summary>
		bool IBindingList.AllowEdit
		{
			get { return true; }
		}

		bool IBindingList.AllowNew
		{
			get { return false; }
		}

		bool IBindingList.AllowRemove
		{
			get { return true; }
		}

		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}

		bool IBindingList.SupportsSearching
		{
			get { return false; }
		}

		bool IBindingList.SupportsSorting
		{
			get { return false; }
		}

		bool IBindingList.IsSorted
		{
			get { return false; }
		}

		/// <summary>
		/// The list is never sorted, so there is no sort property; the direction is a fixed
		/// placeholder.
		/// </summary>
		PropertyDescriptor IBindingList.SortProperty
		{
			get { return null; }
		}

		ListSortDirection IBindingList.SortDirection
		{
			get { return ListSortDirection.Ascending; }
		}

		object IBindingList.AddNew()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Index hints are accepted and ignored; searching and sorting throw.
		/// </summary>
		void IBindingList.AddIndex(PropertyDescriptor property)
		{
		}

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotSupportedException();
		}

		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
		}

		void IBindingList.RemoveSort()
		{
			throw new NotSupportedException();
		}
	}
}
