// Stand-in for the workspace and smart part contracts of the Composite UI Application Block
// (Microsoft.Practices.CompositeUI.SmartParts), written from their callers.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
	/// <summary>
	/// A place that shows smart parts (views).
	/// </summary>
	public interface IWorkspace
	{
		/// <summary>The smart part that is active, or null.</summary>
		object ActiveSmartPart { get; }

		/// <summary>The smart parts the workspace shows.</summary>
		ReadOnlyCollection<object> SmartParts { get; }

		/// <summary>Shows the smart part.</summary>
		void Show(object smartPart);

		/// <summary>Shows the smart part with the given information.</summary>
		void Show(object smartPart, ISmartPartInfo smartPartInfo);

		/// <summary>Hides the smart part.</summary>
		void Hide(object smartPart);

		/// <summary>Closes the smart part and takes it out of the workspace.</summary>
		void Close(object smartPart);
	}

	/// <summary>
	/// How a workspace shows a smart part.
	/// </summary>
	public interface ISmartPartInfo
	{
		/// <summary>The title.</summary>
		string Title { get; set; }

		/// <summary>The description.</summary>
		string Description { get; set; }
	}

	/// <summary>
	/// A smart part that supplies its own showing information.
	/// </summary>
	public interface ISmartPartInfoProvider
	{
		/// <summary>The information of the requested kind, or null.</summary>
		ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
	}

	/// <summary>
	/// Marks a class as a smart part.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SmartPartAttribute : Attribute
	{
	}
}
