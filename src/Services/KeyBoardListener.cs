/*
 * Watches the window messages the application dispatches and, when F1 is pressed, opens a fixed
 * help topic through the IHelpService found in the assigned WorkItem.
 */
#region using directives

using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface.Services;

#endregion

namespace MelteRel.ApplicationBase.Common.Services
{
  internal sealed class KeyBoardListener : IMessageFilter
  {
    private IActionCatalogService actionCatalog;
    private WorkItem workItem;

    /// <summary>
    /// Returns false for every message, so F1 and all other input still reach their controls after
    /// help has opened.
    /// </summary>
    public bool PreFilterMessage(ref Message m)
    {
      switch (m.Msg)
      {
        // 0x100 is WM_KEYDOWN and the key is in WParam, so every F1 press opens help
        // topic id "120".
        case 0x100:
          if (m.WParam.ToInt32() == (int)Keys.F1)
          {
            // WorkItem must be assigned before the first key-down arrives; KeyBoardListenerService
            // passes it on when the container injects its own.
            IHelpService helpService = WorkItem.Services.Get<IHelpService>();
            if (helpService != null)
            {
                helpService.DisplayHelp(HelpNavigator.TopicId, "120");
              
            }
          }
          break;
      }


      return false;
    }
        public WorkItem WorkItem
    {
      get { return workItem; }
      set { workItem = value; }
    }

    public IActionCatalogService ActionCatalog
    {
      get { return actionCatalog; }
      set { actionCatalog = value; }
    }
  }
}
