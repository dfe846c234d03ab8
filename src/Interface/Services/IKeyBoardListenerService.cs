namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Marks the service that listens to the application's key presses.
    /// </summary>
    public interface IKeyBoardListenerService
    {
    }
}
