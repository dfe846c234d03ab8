/*
 * Installs one application-wide message filter for F1 help and passes the container's WorkItem and
 * action catalog on to it.
 */
#region using directives

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface.Services;

#endregion
namespace MelteRel.ApplicationBase.Common.Services
{
  [Service(typeof(IKeyBoardListenerService))]
  public sealed class KeyBoardListenerService : IKeyBoardListenerService
  {
    #region Properties

    [ServiceDependency]
    public WorkItem WorkItem
    {
      get { return workItem; }
      set
      {
        workItem = value;
        // keyListener is created by its field initializer before any injection happens, so this
        // setter can pass the value on at once.
        keyListener.WorkItem = WorkItem;
      }
    }

    [ServiceDependency(Required = true, Type = typeof(IActionCatalogService))]
    public IActionCatalogService ActionCatalog
    {
      get { return actionCatalog; }
      set
      {
        actionCatalog = value;
        keyListener.ActionCatalog = ActionCatalog;
      }
    }

    #endregion

    #region Fields

    private IActionCatalogService actionCatalog;
    private WorkItem workItem;


    private readonly KeyBoardListener keyListener = new KeyBoardListener();

    #endregion

    #region Constructor
    [InjectionConstructor]
    public KeyBoardListenerService()
    {
      // Registering the filter in the constructor hooks the listener into every message the
      // application's message loop dispatches from then on.
      System.Windows.Forms.Application.AddMessageFilter(keyListener);
    }
    #endregion
  }
}
