/*
 * Result codes of an assembly build, with NoErrors first as value 0.
 */
namespace Framework.Entities.Custom;

public enum AssemblyBuildErrors
{
    NoErrors,
    BuildFailed,
    NETSdkNotInstalled,
    NETSdkSpecificVersionNotInstalled,
    RequiredAssemblyNotFound
}
