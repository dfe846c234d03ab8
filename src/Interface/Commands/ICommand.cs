namespace MelteRel.ApplicationBase.Interface.Commands
{
    /// <summary>
    /// A command an action can be bound to.
    /// </summary>
    public interface ICommand
    {
    }
}
