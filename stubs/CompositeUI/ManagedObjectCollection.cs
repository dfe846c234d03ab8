// Stand-in for the managed object collections of the Composite UI Application Block
// (Microsoft.Practices.CompositeUI.Collections), written from their callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI.Collections
{
	/// <summary>
	/// Objects of a work item by id. Objects added here are built up in the work item, and removing
	/// one undoes its wiring. Depending on the collection, lookups also search the parents and the
	/// indexer creates missing items in the root.
	/// </summary>
	/// <typeparam name="TItem">The type of the objects.</typeparam>
	public class ManagedObjectCollection<TItem> : IEnumerable<KeyValuePair<string, TItem>>
	{
		private readonly WorkItem workItem;
		private readonly bool buildUp;
		private readonly Func<WorkItem, ManagedObjectCollection<TItem>> parentCollection;
		private readonly Func<string, TItem> create;
		private readonly Dictionary<string, TItem> items = new Dictionary<string, TItem>();

		/// <param name="workItem">The owning work item.</param>
		/// <param name="buildUp">Whether added objects are built up in the work item.</param>
		/// <param name="parentCollection">Gives the same collection of a parent, for lookups that search the parents; null for none.</param>
		/// <param name="create">Creates a missing item for the indexer; null when the indexer returns null instead.</param>
		internal ManagedObjectCollection(WorkItem workItem, bool buildUp, Func<WorkItem, ManagedObjectCollection<TItem>> parentCollection, Func<string, TItem> create)
		{
			this.workItem = workItem;
			this.buildUp = buildUp;
			this.parentCollection = parentCollection;
			this.create = create;
		}

		/// <summary>The item with the given id, or default when absent (commands and topics are created in the root instead).</summary>
		public TItem this[string id]
		{
			get
			{
				TItem item;
				if (TryFind(id, out item) || create == null)
					return item;
				ManagedObjectCollection<TItem> root = this;
				while (root.parentCollection != null && root.workItem.Parent != null)
					root = root.parentCollection(root.workItem.Parent);
				lock (root.items)
				{
					if (!root.items.TryGetValue(id, out item))
					{
						item = create(id);
						root.items.Add(id, item);
					}
				}
				return item;
			}
		}

		/// <summary>The number of items in this work item.</summary>
		public int Count
		{
			get
			{
				lock (items)
					return items.Count;
			}
		}

		/// <summary>Adds the item under a new id and builds it up.</summary>
		public void Add(TItem item)
		{
			Add(item, null);
		}

		/// <summary>Adds the item under id and builds it up. A work item added here becomes a child and is initialized.</summary>
		public void Add(TItem item, string id)
		{
			if (id == null)
				id = Guid.NewGuid().ToString();
			lock (items)
			{
				if (items.ContainsKey(id))
					throw new ArgumentException("An item with the id \"" + id + "\" already exists.", "id");
			}
			WorkItem child = typeof(TItem) == typeof(WorkItem) ? item as WorkItem : null;
			if (child != null)
				child.Attach(workItem, id);
			if (buildUp)
				Builder.BuildUp(item, workItem);
			lock (items)
				items.Add(id, item);
			if (child != null)
				child.Initialize();
		}

		/// <summary>Builds a new TTypeToBuild in the work item and adds it.</summary>
		public TTypeToBuild AddNew<TTypeToBuild>() where TTypeToBuild : TItem
		{
			return (TTypeToBuild)AddNew(typeof(TTypeToBuild), null);
		}

		/// <summary>Builds a new TTypeToBuild in the work item and adds it under id.</summary>
		public TTypeToBuild AddNew<TTypeToBuild>(string id) where TTypeToBuild : TItem
		{
			return (TTypeToBuild)AddNew(typeof(TTypeToBuild), id);
		}

		/// <summary>Builds a new object of the type in the work item and adds it.</summary>
		public object AddNew(Type typeToBuild)
		{
			return AddNew(typeToBuild, null);
		}

		/// <summary>Builds a new object of the type in the work item and adds it under id.</summary>
		public object AddNew(Type typeToBuild, string id)
		{
			TItem item = (TItem)Builder.Create(typeToBuild, workItem);
			Add(item, id);
			return item;
		}

		/// <summary>The item with the given id if it is a TTypeToGet, else default; never creates.</summary>
		public TTypeToGet Get<TTypeToGet>(string id) where TTypeToGet : TItem
		{
			TItem item;
			TryFind(id, out item);
			return item is TTypeToGet ? (TTypeToGet)item : default(TTypeToGet);
		}

		/// <summary>Whether an item with the id exists; never creates.</summary>
		public bool Contains(string id)
		{
			TItem item;
			return TryFind(id, out item);
		}

		/// <summary>Whether the object is in this work item's collection.</summary>
		public bool ContainsObject(TItem item)
		{
			return KeyOf(item) != null;
		}

		/// <summary>Removes the object (if present) and undoes its wiring.</summary>
		public void Remove(TItem item)
		{
			string id = KeyOf(item);
			if (id == null)
				return;
			lock (items)
				items.Remove(id);
			if (buildUp)
				Builder.TearDown(item, workItem);
		}

		/// <summary>The items of this work item that are instances of the type.</summary>
		public ICollection<TItem> FindByType(Type searchType)
		{
			List<TItem> found = new List<TItem>();
			foreach (KeyValuePair<string, TItem> pair in this)
			{
				if (searchType.IsInstanceOfType(pair.Value))
					found.Add(pair.Value);
			}
			return found;
		}

		/// <summary>The items of this work item that are TSearchType.</summary>
		public ICollection<TSearchType> FindByType<TSearchType>() where TSearchType : TItem
		{
			List<TSearchType> found = new List<TSearchType>();
			foreach (KeyValuePair<string, TItem> pair in this)
			{
				if (pair.Value is TSearchType)
					found.Add((TSearchType)pair.Value);
			}
			return found;
		}

		/// <summary>Enumerates a snapshot of this work item's items.</summary>
		public IEnumerator<KeyValuePair<string, TItem>> GetEnumerator()
		{
			lock (items)
				return new List<KeyValuePair<string, TItem>>(items).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private bool TryFind(string id, out TItem item)
		{
			for (ManagedObjectCollection<TItem> current = this; current != null;
				current = current.parentCollection != null && current.workItem.Parent != null ? current.parentCollection(current.workItem.Parent) : null)
			{
				lock (current.items)
				{
					if (current.items.TryGetValue(id, out item))
						return true;
				}
			}
			item = default(TItem);
			return false;
		}

		private string KeyOf(TItem item)
		{
			if (item == null)
				return null;
			lock (items)
			{
				foreach (KeyValuePair<string, TItem> pair in items)
				{
					if (ReferenceEquals(pair.Value, item))
						return pair.Key;
				}
			}
			return null;
		}
	}
}
