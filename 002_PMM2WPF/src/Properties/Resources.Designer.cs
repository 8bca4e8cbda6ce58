namespace PMM2.WPF.Properties
{
    /// <summary>
    /// LangueSettings sets Culture to the selected language; this assembly looks up no resources
    /// through this class.
    /// </summary>
    internal class Resources
    {
        internal static System.Globalization.CultureInfo Culture { get; set; }
    }
}
