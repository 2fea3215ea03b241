// Stand-in for the LightGame SDK's reporting and logging helpers (ByteDance.Game.Ob.Agent.ApmAgent,
// ByteDance.Game.Ob.Agent.Report.Log, ByteDance.Game.Ob.Event.LGLogManager,
// Ohayoo.Event.LGGameReportHelper). No network: each call writes one line to the console. Not the real
// SDK.
using UnityEngine;

namespace ByteDance.Game.Ob.Agent
{
    /// <summary>The performance monitor.</summary>
    public static class ApmAgent
    {
        public static bool Started { get; private set; }

        public static void Init()
        {
            Started = true;
            Debug.Log("[ApmAgent] init");
        }
    }
}

namespace ByteDance.Game.Ob.Agent.Report
{
    /// <summary>The SDK's log helper: debug and error lines to the console.</summary>
    public static class Log
    {
        public static void D(string message)
        {
            Debug.Log("[LightGameSDK] " + message);
        }

        public static void E(string message)
        {
            Debug.LogError("[LightGameSDK] " + message);
        }
    }
}

namespace ByteDance.Game.Ob.Event
{
    /// <summary>The event log's settings.</summary>
    public static class LGLogManager
    {
        /// <summary>The user ID later reports carry.</summary>
        public static string UserUniqueID { get; private set; }

        public static void SetUserUniqueID(string userUniqueId)
        {
            UserUniqueID = userUniqueId;
            Debug.Log("[LGLogManager] user unique ID " + userUniqueId);
        }
    }
}

namespace Ohayoo.Event
{
    /// <summary>Game event reports.</summary>
    public static class LGGameReportHelper
    {
        /// <summary>Reports a registration (a login) through channel.</summary>
        public static void OnEventRegister(string channel, bool isSuccess)
        {
            Debug.Log("[LGGameReport] register: user " + ByteDance.Game.Ob.Event.LGLogManager.UserUniqueID + ", channel " + channel + ", success " + isSuccess);
        }

        /// <summary>Reports a quest (task) outcome.</summary>
        public static void OnEventQuest(string questId, string questType, string questName, long docId, bool isSuccess, string extra)
        {
            Debug.Log("[LGGameReport] quest: user " + ByteDance.Game.Ob.Event.LGLogManager.UserUniqueID + ", id " + questId + ", type " + questType + ", name " + questName + ", doc " + docId + ", success " + isSuccess + ", extra " + extra);
        }
    }
}
