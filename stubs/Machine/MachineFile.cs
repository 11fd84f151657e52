// Stand-in support (not project code): the one JSON file that describes the stand-in world.
// Every stand-in reads it on each call; the local service writes its changes back.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading;

namespace Standin.Machine
{
    /// <summary>
    /// Loads and saves the machine file named by STANDIN_MACHINE (default stubs/machine.json).
    /// </summary>
    public static class MachineFile
    {
        private static readonly object FileLock = new object();

        /// <summary>
        /// The path of the machine file.
        /// </summary>
        public static string Path
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("STANDIN_MACHINE");
                return string.IsNullOrEmpty(path) ? System.IO.Path.Combine("stubs", "machine.json") : path;
            }
        }

        /// <summary>
        /// Reads the whole machine file; an absent file is an empty world.
        /// </summary>
        public static JObject Load()
        {
            lock (FileLock)
            {
                return Read();
            }
        }

        /// <summary>
        /// Parses the file, trying again while another process is in the middle of writing it.
        /// </summary>
        private static JObject Read()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return File.Exists(Path) ? JObject.Parse(File.ReadAllText(Path)) : new JObject();
                }
                catch (Exception) when (attempt < 20)
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Reads the machine file, lets the change run on it and writes it back.
        /// </summary>
        public static T Update<T>(Func<JObject, T> change)
        {
            lock (FileLock)
            {
                JObject machine = Read();
                T result = change(machine);
                File.WriteAllText(Path, machine.ToString(Formatting.Indented));
                return result;
            }
        }

        /// <summary>
        /// The array under the name, created empty when the file has none.
        /// </summary>
        public static JArray Section(JObject machine, string name)
        {
            if (!(machine[name] is JArray array))
            {
                array = new JArray();
                machine[name] = array;
            }
            return array;
        }
    }
}
