/*
 * Envelope types for upload. Event wraps one tracked item with its category, type, version,
 * sequence number and time. EventBuffer pairs an Originator with the array of events sent in one
 * payload.
 */
using System;

namespace Ixvevo.CDMDataEventHandler.Schema
{
    public class Event
    {
        public string version { get; set; }
        public string eventCategory { get; set; }
        public object eventDetail {get;set;}
        public string eventDetailType { get; set; }
        public int sequenceNumber {get;set;}
        public DateTime dateTime { get; set; }
    }

    internal class EventBuffer
    {
        public Originator originator { get; set; }
        public Event[] events { get; set; }
    }
}
