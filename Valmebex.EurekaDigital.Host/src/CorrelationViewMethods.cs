namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// The CorrelationView methods that CorrelationView.PerformOnAllInstances calls on every view;
    /// the later names are the ones the main form uses for the same methods.
    /// </summary>
    public enum CorrelationViewMethods
    {
        Clear,
        OnCorrelationMode,
        OnFilterSettingsChanged,
        OnNewLeakTest,
        OnPipeModelChanged,
        SuppressLeakLocationDisplay,
        ClearCorrelationGraph = Clear,
        OnPipeModelCorrelationModeChanged = OnCorrelationMode,
        Initialise = OnNewLeakTest,
        SetPositionSuppressed = SuppressLeakLocationDisplay
    }
}
