// Stand-in for the UI extension sites of the Composite UI Application Block
// (Microsoft.Practices.CompositeUI, .UIElements), written from their callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.UIElements;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// A named place in the UI. Elements added here go to the UI through the site's adapter; the
	/// site remembers them so that they can be counted, enumerated and removed again.
	/// </summary>
	public class UIExtensionSite : IEnumerable<object>
	{
		private readonly IUIElementAdapter adapter;
		private readonly List<object> elements = new List<object>();

		internal UIExtensionSite(IUIElementAdapter adapter)
		{
			this.adapter = adapter;
		}

		/// <summary>The number of elements added through the site.</summary>
		public int Count
		{
			get { return elements.Count; }
		}

		/// <summary>Puts the element into the UI and returns it.</summary>
		public TElement Add<TElement>(TElement uiElement)
		{
			TElement added = (TElement)adapter.Add(uiElement);
			elements.Add(added);
			return added;
		}

		/// <summary>Takes the element out of the UI and of the site.</summary>
		public void Remove(object uiElement)
		{
			adapter.Remove(uiElement);
			elements.Remove(uiElement);
		}

		/// <summary>Takes every element added through the site out of the UI.</summary>
		public void Clear()
		{
			foreach (object element in elements.ToArray())
				Remove(element);
		}

		/// <summary>Enumerates the elements added through the site.</summary>
		public IEnumerator<object> GetEnumerator()
		{
			return elements.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

namespace Microsoft.Practices.CompositeUI.UIElements
{
	/// <summary>
	/// Puts elements into a part of the UI and takes them out.
	/// </summary>
	public interface IUIElementAdapter
	{
		/// <summary>Adds the element and returns it.</summary>
		object Add(object uiElement);

		/// <summary>Removes the element.</summary>
		void Remove(object uiElement);
	}

	/// <summary>
	/// The UI extension sites registered in a work item; lookups also search the parents.
	/// </summary>
	public class UIExtensionSiteCollection
	{
		private readonly WorkItem workItem;
		private readonly Dictionary<string, UIExtensionSite> sites = new Dictionary<string, UIExtensionSite>();

		internal UIExtensionSiteCollection(WorkItem workItem)
		{
			this.workItem = workItem;
		}

		/// <summary>The site with the name, here or in a parent.</summary>
		public UIExtensionSite this[string siteName]
		{
			get
			{
				UIExtensionSite site = Find(siteName);
				if (site == null)
					throw new KeyNotFoundException("No UI extension site \"" + siteName + "\" is registered.");
				return site;
			}
		}

		/// <summary>Whether a site with the name is registered here or in a parent.</summary>
		public bool Contains(string siteName)
		{
			return Find(siteName) != null;
		}

		/// <summary>
		/// Registers a site on a ToolStripItemCollection or a ToolStrip (elements are appended), or on
		/// a ToolStripItem (elements are inserted after it in its owner, each after the previous one).
		/// </summary>
		public void RegisterSite(string siteName, object uiElement)
		{
			RegisterSite(siteName, CreateAdapter(uiElement));
		}

		/// <summary>Registers a site that hands its elements to the adapter.</summary>
		public void RegisterSite(string siteName, IUIElementAdapter adapter)
		{
			lock (sites)
			{
				if (sites.ContainsKey(siteName))
					throw new ArgumentException("The UI extension site \"" + siteName + "\" is already registered.", "siteName");
				sites.Add(siteName, new UIExtensionSite(adapter));
			}
		}

		private UIExtensionSite Find(string siteName)
		{
			for (WorkItem current = workItem; current != null; current = current.Parent)
			{
				UIExtensionSite site;
				lock (current.UIExtensionSites.sites)
				{
					if (current.UIExtensionSites.sites.TryGetValue(siteName, out site))
						return site;
				}
			}
			return null;
		}

		private static IUIElementAdapter CreateAdapter(object uiElement)
		{
			if (uiElement is IUIElementAdapter)
				return (IUIElementAdapter)uiElement;
			if (uiElement is ToolStripItemCollection)
				return new ToolStripItemCollectionAdapter((ToolStripItemCollection)uiElement);
			if (uiElement is ToolStrip)
				return new ToolStripItemCollectionAdapter(((ToolStrip)uiElement).Items);
			if (uiElement is ToolStripItem)
				return new ToolStripItemOwnerAdapter((ToolStripItem)uiElement);
			throw new ArgumentException("No UI adapter for " + (uiElement == null ? "null" : uiElement.GetType().FullName) + ".", "uiElement");
		}

		/// <summary>
		/// Takes an item out of the collection that holds it, as Windows Forms does when an item is
		/// added to another collection (Mono's collections leave it in the old one too).
		/// </summary>
		private static void Detach(ToolStripItem item)
		{
			if (item.Owner != null)
				item.Owner.Items.Remove(item);
		}

		/// <summary>Appends ToolStripItems to a collection.</summary>
		private sealed class ToolStripItemCollectionAdapter : IUIElementAdapter
		{
			private readonly ToolStripItemCollection items;

			internal ToolStripItemCollectionAdapter(ToolStripItemCollection items)
			{
				this.items = items;
			}

			public object Add(object uiElement)
			{
				Detach((ToolStripItem)uiElement);
				items.Add((ToolStripItem)uiElement);
				return uiElement;
			}

			public void Remove(object uiElement)
			{
				items.Remove((ToolStripItem)uiElement);
			}
		}

		/// <summary>Inserts ToolStripItems as siblings after an item, each after the previous one.</summary>
		private sealed class ToolStripItemOwnerAdapter : IUIElementAdapter
		{
			private readonly ToolStripItem anchor;
			private readonly List<ToolStripItem> added = new List<ToolStripItem>();

			internal ToolStripItemOwnerAdapter(ToolStripItem anchor)
			{
				this.anchor = anchor;
			}

			public object Add(object uiElement)
			{
				Detach((ToolStripItem)uiElement);
				ToolStripItemCollection items = Siblings();
				int index = items.IndexOf(anchor);
				foreach (ToolStripItem item in added)
					index = Math.Max(index, items.IndexOf(item));
				items.Insert(index + 1, (ToolStripItem)uiElement);
				added.Add((ToolStripItem)uiElement);
				return uiElement;
			}

			public void Remove(object uiElement)
			{
				Siblings().Remove((ToolStripItem)uiElement);
				added.Remove((ToolStripItem)uiElement);
			}

			private ToolStripItemCollection Siblings()
			{
				return anchor.Owner != null ? anchor.Owner.Items : ((ToolStripDropDownItem)anchor.OwnerItem).DropDownItems;
			}
		}
	}
}
