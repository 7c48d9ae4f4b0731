/*
 * Contract returning the app's version number and build number as strings.
 */
namespace elvotor.Interfaces
{
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
