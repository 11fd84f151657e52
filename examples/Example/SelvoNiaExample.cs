using System;

namespace Example
{
    /// <summary>
    /// SelvoNia.AWS: posts a state to the state API (the web-services stand-in, reached through the
    /// HPSATest registry override that stubs/setup.sh writes), reads it back and deletes it.
    /// </summary>
    public static class SelvoNiaExample
    {
        public static void Run()
        {
            string state = "{\"step\":\"diagnose\",\"printer\":\"Office 1\"}";
            Console.WriteLine("SelvoNia: post   -> " + SelvoNia.AWS.AWS.WebPost(state, "example/state", true));
            Console.WriteLine("SelvoNia: get    -> " + SelvoNia.AWS.AWS.WebGet("", "example/state"));
            Console.WriteLine("SelvoNia: delete -> " + SelvoNia.AWS.AWS.WebDelete("example/state"));
        }
    }
}
