namespace MelteRel.ApplicationBase.Interface.Commands
{
    /// <summary>
    /// Gives the text, image and tooltip of a command by its name.
    /// </summary>
    public interface ICommandResourceProvider
    {
        /// <summary>
        /// Gets the resources of the command, or null when the command is unknown.
        /// </summary>
        CommandItemInfo this[string commandName] { get; }
    }
}
