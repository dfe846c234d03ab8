using System;

namespace MelteRel.Infrastructure.Interface
{
    /// <summary>
    /// Marks a class as the implementation of a catalog action. The start registers one instance
    /// of each marked class in the action catalog under <see cref="ActionId"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActionProviderAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionProviderAttribute"/> class.
        /// </summary>
        /// <param name="actionId">The catalog id of the action.</param>
        public ActionProviderAttribute(string actionId)
        {
            ActionId = actionId;
        }

        /// <summary>
        /// Gets the catalog id of the action.
        /// </summary>
        public string ActionId { get; private set; }
    }
}
