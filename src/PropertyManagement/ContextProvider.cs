/*
 * Implements a minimal context whose id is settable and starts as "FDT". Its one working service
 * is handing back the property provider it was built with. Child contexts and proxy lookup return
 * empty results, and proxy registration has no effect.
 */
using System;
using System.Collections.Generic;
using MelteRel.ApplicationBase.Interface.PropertyManagement;

namespace MelteRel.ApplicationBase.Common.PropertyManagement
{
    public class ContextProvider : IContext
    {
        private readonly IPropertyProvider propertyProvider;
        /// <summary>
        /// The "FDT" default matches the domain name used by PropertyProvider and the context id
        /// that DevicePrivatePropertyService ignores.
        /// </summary>
        private string contextID = "FDT";

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextProvider"/> class.
        /// </summary>
        /// <param name="propertyProvider">The property provider.</param>
        public ContextProvider(IPropertyProvider propertyProvider)
        {
            this.propertyProvider = propertyProvider;
        }

        #region IContext Members

        /// <summary>
        /// Gets or sets the context id.
        /// </summary>
        /// <value>The context id.</value>
        public string ContextId
        {
            get { return contextID; }
            set { contextID = value; }
        }

        /// <summary>
        /// Gets the child contexts.
        /// </summary>
        /// <value>The child contexts.</value>
        public Dictionary<string, IContext> ChildContexts
        {
            // Always null, so callers must test for null before enumerating children.
            get { return null; }
        }

        /// <summary>
        /// Gets the implementation proxy.
        /// </summary>
        public object GetImplementationProxy<T>()
        {
            // default(T) is boxed into object: null for reference types, and a zero value such as
            // boxed 0 when T is int.
            return default(T);
        }

        /// <summary>
        /// Registers the proxy.
        /// </summary>
        /// <param name="registerAs">The register as.</param>
        /// <param name="obj">The obj.</param>
        public void RegisterProxy(Type registerAs, object obj)
        {
        }

        /// <summary>
        /// Gets the property provider.
        /// </summary>
        public IPropertyProvider GetPropertyProvider()
        {
            // Returns the instance passed to the constructor as is; the constructor does not check
            // it for null.
            return propertyProvider;
        }

        #endregion
    }
}
