/*
 * Declares app updating from a package path, version-code lookups and a system time update.
 */
namespace PMM2.WPF.Interfaces
{
    public interface IUpdateApp
    {
        void Update(string apkPath);
        void UpdateSystemTime();
        long GetApkVersionCode(string apkPath);
        long GetInstalledVersionCode();
    }
}
