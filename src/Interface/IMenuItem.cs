namespace MelteRel.ApplicationBase.Interface
{
    /// <summary>
    /// Marks a visual command that is a menu item.
    /// </summary>
    public interface IMenuItem
    {
    }
}
