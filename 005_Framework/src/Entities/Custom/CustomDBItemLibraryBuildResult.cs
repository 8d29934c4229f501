/*
 * Holds the outcome of a Roslyn compilation: the EmitResult with its diagnostics, a categorised
 * AssemblyBuildErrors value, and the compiled assembly bytes, which stay null unless the caller
 * supplies them.
 */
using Framework.Enums;
using Microsoft.CodeAnalysis.Emit;

namespace Framework.Entities.Custom
{
    public class CustomDBItemLibraryBuildResult
    {
        public EmitResult Result { get; set; }
        public AssemblyBuildErrors BuildError { get; set; }
        public byte[] Library { get; set; }

        public CustomDBItemLibraryBuildResult(EmitResult result, AssemblyBuildErrors buildError, byte[] library = null)
        {
            Result = result;
            BuildError = buildError;
            Library = library;
        }
    }
}
