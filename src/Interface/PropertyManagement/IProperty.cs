using System;

namespace MelteRel.ApplicationBase.Interface.PropertyManagement
{
    /// <summary>
    /// A named string property that reports changes of its value.
    /// </summary>
    public interface IProperty
    {
        /// <summary>
        /// Raised when the value changes.
        /// </summary>
        event EventHandler<PropertyEventArgs> PropertyChanged;

        /// <summary>
        /// Gets the property's name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the property's value.
        /// </summary>
        string Value { get; set; }
    }
}
