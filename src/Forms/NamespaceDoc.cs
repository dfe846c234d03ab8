// Namespace of the application's own forms. Views/ProjectPropertyPresenter.cs imports it; it holds
// no type that the code here uses.
namespace MelteRel.ApplicationBase.Common.Forms
{
}
