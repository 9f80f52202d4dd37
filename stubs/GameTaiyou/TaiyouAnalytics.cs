// Stand-in for the Taiyou channel SDK (GameTaiyou): TaiyouAnalytics. Events are logged and kept in
// Events, in order; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameTaiyou
{
    public static class TaiyouAnalytics
    {
        /// <summary>Every event sent, e.g. "CustomEvent name=createRole value=0".</summary>
        public static List<string> Events { get; } = new List<string>();

        public static void CustomEvent(string eventName, int value)
        {
            Add($"CustomEvent name={eventName} value={value}");
        }

        public static void CreateRole()
        {
            Add("CreateRole");
        }

        public static void FinishTutorial(string value)
        {
            Add($"FinishTutorial value={value}");
        }

        public static void LoginWithServerId(int serverId, string roleId, string roleName)
        {
            Add($"LoginWithServerId serverId={serverId} roleId={roleId} roleName={roleName}");
        }

        private static void Add(string line)
        {
            Debug.Log("TaiyouAnalytics >> " + line);
            Events.Add(line);
        }
    }
}
