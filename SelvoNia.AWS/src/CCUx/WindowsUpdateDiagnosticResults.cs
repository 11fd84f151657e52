namespace SelvoNia.CCUx
{
    /// <summary>
    /// The results of the Windows Update diagnosis, written to Results.json.
    /// </summary>
    public class WindowsUpdateDiagnosticResults
    {
    }
}
