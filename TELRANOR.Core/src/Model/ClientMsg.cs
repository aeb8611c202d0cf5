/*
 * Holds message data for a client and member: a notification title and text, a message title and
 * text, a navigation view string, an image name, publish and image flags, role and condition
 * strings, and a ValidFrom-to-ValidTo window. It is plain data with no methods.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Web;

namespace TELRANOR.Core.Model
{
    public class ClientMsg
    {
        public string SecurityKey { get; set; }
        public long ClientId { get; set; }
        public long MsgId { get; set; }
        public long MemberId { get; set; }
        public string NotificationTitle { get; set; }
        public string NotificationText { get; set; }
        public string MsgTitle { get; set; }
        public string MsgText { get; set; }
        public string NavigationView { get; set; }
        public bool isPublish { get; set; }
        public DateTime ViewedTime { get; set; }
        public string advtImage { get; set; }
        public string Role { get; set; }
        public string Condition { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public bool IsImageAvailable { get; set; }
    }
}
