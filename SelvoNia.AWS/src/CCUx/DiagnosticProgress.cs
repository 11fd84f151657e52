namespace SelvoNia.CCUx
{
    /// <summary>
    /// The latest progress of a running diagnosis, written to Progress.json.
    /// </summary>
    public class DiagnosticProgress
    {
    }
}
