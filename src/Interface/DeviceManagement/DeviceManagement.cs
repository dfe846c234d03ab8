// Views/ProjectWizardPresenter.cs imports this namespace; no type of it is needed.
namespace MelteRel.ApplicationBase.Interface.DeviceManagement
{
}
