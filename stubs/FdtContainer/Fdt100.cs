// Stand-in for the FDT 1.x interop interfaces (Jigfdt.Fdt100): the documentation interface a DTM
// object implements when it can document its functions.
namespace Jigfdt.Fdt100
{
    public interface IDtmDocumentation
    {
        /// <summary>
        /// The FDT documentation XML of a function.
        /// </summary>
        string GetDocumentation(string functionCall);
    }
}
