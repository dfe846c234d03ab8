using System.Collections.Generic;
using System.Drawing;
using System.Resources;

namespace MelteRel.ApplicationBase.Interface.Commands
{
    /// <summary>
    /// Resolves a command's resources through a resource manager. <see cref="commandMappings"/>
    /// maps a command name to a key K; the text is the string K, the tooltip the string
    /// "Tooltip_K" and the image the object "Image_K". A missing resource gives null.
    /// </summary>
    public class CommandResourceProvider : ICommandResourceProvider
    {
        /// <summary>
        /// Command name to resource key; filled by the derived class.
        /// </summary>
        protected readonly Dictionary<string, string> commandMappings = new Dictionary<string, string>();

        private readonly ResourceManager resourceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandResourceProvider"/> class.
        /// </summary>
        /// <param name="resourceManager">The resources the keys are looked up in.</param>
        public CommandResourceProvider(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        /// <summary>
        /// Gets the resources of the command, or null when the command has no mapping.
        /// </summary>
        public CommandItemInfo this[string commandName]
        {
            get
            {
                string key;
                if (!commandMappings.TryGetValue(commandName, out key))
                {
                    return null;
                }
                object image = resourceManager.GetObject("Image_" + key);
                if (image is Icon)
                {
                    image = ((Icon)image).ToBitmap();
                }
                return new CommandItemInfo(resourceManager.GetString(key), image as Image, resourceManager.GetString("Tooltip_" + key));
            }
        }
    }
}
