/*
 * Keeps device help links in step with the project lifecycle, using the injected help service.
 * When a project becomes active, it builds help links for the DTM of the active node, identified
 * by its ProgID. When the project closes, it asks the service to remove the device help links.
 */
using System;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using OEMFDTContainer.Runtime;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\BuildDTMHelpMenuAction")]
    public class BuildDTMHelpMenuAction : ActionBase
    {
        IHelpService helpService;

        [ServiceDependency(Required = true, Type = typeof(MelteRel.ApplicationBase.Interface.Services.IHelpService))]
        public IHelpService HelpService
        {
            get { return helpService; }
            set { helpService = value; }
        }

        [EventSubscription("ProjectActive")]
        public void OnProjectOpen(object sender, ProjectEventArgs args)
        {
            // Without an active node there is no device to look up, so no links are built.
            if (ProjectService.ActiveNode == null)
                return;
            // Requires the active node to implement IDeviceBase. The ProgID is read through its
            // DTM list item and device type info.
            string dtmProgId = ((IDeviceBase)ProjectService.ActiveNode).DTMListItem.DTMDeviceTypeInfo.DTMProgID;
            HelpService.BuildDeviceHelpLinks(dtmProgId);
        }

        [EventSubscription("Project.ProjectClosed")]
        public void OnProjectClosed(object sender, ProjectEventArgs args)
        {
            // The removal is requested with a null argument, and the help service decides what
            // that covers.
            HelpService.RemoveDeviceHelpLinks(null);
        }
        
    }
}
