// Namespace of the device catalog management. Views/ProjectWizard.cs imports it; it holds no type
// that the code here uses.
namespace MelteRel.ApplicationBase.Common.CatalogManagement
{
}
