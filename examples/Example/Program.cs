namespace Example
{
    /// <summary>
    /// Runs one short example per library against the stand-ins (start them first; see README).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            SelvoNiaExample.Run();
        }
    }
}
