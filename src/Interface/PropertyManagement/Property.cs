using System;

namespace MelteRel.ApplicationBase.Interface.PropertyManagement
{
    /// <summary>
    /// A named string property; setting a different value raises <see cref="PropertyChanged"/>.
    /// </summary>
    public class Property : IProperty
    {
        private string value;

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        public Property(string name, string value)
        {
            Name = name;
            this.value = value;
        }

        /// <summary>
        /// Raised when the value changes.
        /// </summary>
        public event EventHandler<PropertyEventArgs> PropertyChanged;

        /// <summary>
        /// Gets the property's name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the property's value.
        /// </summary>
        public string Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                EventHandler<PropertyEventArgs> handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyEventArgs(this));
                }
            }
        }
    }
}
