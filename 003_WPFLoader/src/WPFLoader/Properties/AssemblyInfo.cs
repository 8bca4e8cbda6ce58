using System.Reflection;

// 002's SoftwareUpdateWindow offers a loader exe only when its file version info carries these two names.
[assembly: AssemblyCompany("RaldaVo")]
[assembly: AssemblyProduct("WPFPMM2Loader")]

// The version 002 carries (002_PMM2WPF/src/Properties/AssemblyInfo.cs); its software update compares file versions.
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
