using System.Threading;
using Microsoft.Practices.CompositeUI;

using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Common.Views;

using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// Updates the device catalog while the CatalogUpdater window shows its progress; the window
    /// closes when the update ends.
    /// </summary>
    [ActionProvider("SoMove:\\Common\\UpdateCatalogAction")]
    public class UpdateCatalogAction : ActionBase
    {
        [ServiceDependency(Required = true, Type = typeof(IShellUIService))]
        public IShellUIService ShellService { get; set; }

        /// <summary>
        /// Returns when the update has ended. The update runs on a pool thread, so the window
        /// keeps showing its progress.
        /// </summary>
        public override bool Execute(object args)
        {
            using (CatalogUpdater updater = new CatalogUpdater())
            {
                updater.Shown += delegate
                {
                    ThreadPool.QueueUserWorkItem(delegate
                    {
                        try
                        {
                            CatalogService.UpdateCatalog(updater.Update);
                        }
                        finally
                        {
                            updater.Cancel();
                        }
                    });
                };
                updater.ShowDialog(ShellService.GetShellHandle());
            }
            return true;
        }
    }
}
