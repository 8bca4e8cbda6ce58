namespace PMM2.WPF.Views.Harmonics.ViewModel
{
    /// <summary>
    /// The per-phase slots of HarmonicRow and HarmonicChartEnableRow. Each value is used as a list
    /// index, and END gives the number of slots.
    /// </summary>
    public enum PQMType
    {
        A = 0,
        B = 1,
        C = 2,
        N = 3,
        END = 4
    }
}
