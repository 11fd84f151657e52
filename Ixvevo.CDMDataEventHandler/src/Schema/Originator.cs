/*
 * Describes the source of an upload: application and system identifiers, a session UUID and an
 * activity timestamp. The constructor sets the three UUIDs to zero GUIDs and modelNumber to
 * "unknown". The remaining fields, activity included, stay null or 0 until OriginatorDetail fills
 * them.
 */
using System;

namespace Ixvevo.CDMDataEventHandler.Schema
{
    public class Originator
    {
        public string id { get; set; }
        public string version { get; set; }
        public string sysUuid { get; set; }
        public string modelNumber { get; set; }
        public string appId { get; set; }
        public string appDeployedId { get; set; }
        public string appDeployedUuid { get; set; }
        public string appSessionUuid { get; set; }
        public int sequenceNumber { get; set; }
        public Activity activity { get; set; }

        public Originator()
        {
            sysUuid = "00000000-0000-0000-0000-000000000000";
            appDeployedUuid = "00000000-0000-0000-0000-000000000000";
            appSessionUuid = "00000000-0000-0000-0000-000000000000";
            modelNumber = "unknown";
        }
    }

    public class Activity
    {
        public DateTime currentDateTime { get; set; }
    }
}
