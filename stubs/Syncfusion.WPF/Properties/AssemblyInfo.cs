// Stand-in for the Syncfusion WPF suite (written from the callers in 001 and 002): assembly attributes.
using System.Reflection;
using System.Windows.Markup;

[assembly: AssemblyTitle("Syncfusion.WPF")]
[assembly: AssemblyDescription("Stand-in for the Syncfusion WPF suite, holding only what 001 and 002 use")]
[assembly: AssemblyVersion("1.0.0.0")]

// The XAML of 001 and 002 names these controls through the suite's one XML namespace.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Charts")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Edit")]
