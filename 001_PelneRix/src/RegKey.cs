namespace PelneRix
{
    /// <summary>
    /// Value names under HKCU\SOFTWARE\PelneRix; mg's registry helpers use the member's name.
    /// </summary>
    public enum RegKey
    {
        XAML_FILE
    }
}
