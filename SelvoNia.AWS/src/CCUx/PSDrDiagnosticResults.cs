namespace SelvoNia.CCUx
{
    /// <summary>
    /// The results of the print and scan diagnosis, written to Results.json.
    /// </summary>
    public class PSDrDiagnosticResults
    {
    }
}
