namespace MelteRel.ApplicationBase.Interface
{
    /// <summary>
    /// Marks a visual command that is a tool bar button.
    /// </summary>
    public interface IToolBarItem
    {
    }
}
