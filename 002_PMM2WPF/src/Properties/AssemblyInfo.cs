using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("PMM2.WPF")]
[assembly: AssemblyProduct("PMM2.WPF")]
// SoftwareUpdateWindow compares this file version with the one of an update it finds.
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("PMM2.WPF.Tests")]
