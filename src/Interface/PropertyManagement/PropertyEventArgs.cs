using System;

namespace MelteRel.ApplicationBase.Interface.PropertyManagement
{
    /// <summary>
    /// Arguments of <see cref="IProperty.PropertyChanged"/>.
    /// </summary>
    public class PropertyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyEventArgs"/> class.
        /// </summary>
        public PropertyEventArgs(IProperty property)
        {
            Property = property;
        }

        /// <summary>
        /// Gets the property that changed.
        /// </summary>
        public IProperty Property { get; private set; }
    }
}
