// Stand-in for the Syncfusion WPF suite (written from the callers in 002): assembly attributes.
using System.Reflection;

[assembly: AssemblyTitle("Syncfusion.PdfViewer.WPF")]
[assembly: AssemblyDescription("Stand-in for the Syncfusion WPF PDF viewer, holding only what 002 uses")]
[assembly: AssemblyVersion("1.0.0.0")]
