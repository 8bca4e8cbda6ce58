using System.Reflection;

// 002's SoftwareUpdateWindow offers a loader exe only when its file version info carries these two names.
[assembly: AssemblyCompany("RaldaVo")]
[assembly: AssemblyProduct("WPFPMM2Loader")]
