// Stand-in helper for the LightGame SDK stand-in (not part of the SDK's API): a hidden object whose
// Update runs the SDK's deferred answers on a later frame than the one that asked. Not the real SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// Made with the first deferred answer and made again when it is gone (a host reset destroys it,
    /// and the answers it still held with it).
    /// </summary>
    internal sealed class SdkRunner : MonoBehaviour
    {
        static SdkRunner instance;

        readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        /// <summary>Runs action in the first Update of a frame after this one.</summary>
        internal static void Later(Action action)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[LightGameSDK]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<SdkRunner>();
            }
            instance.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            int frame = Time.frameCount;
            // Answers may ask for more; those wait for their own later frame.
            KeyValuePair<int, Action>[] due = pending.FindAll(p => p.Key < frame).ToArray();
            foreach (KeyValuePair<int, Action> item in due)
            {
                pending.Remove(item);
                try
                {
                    item.Value();
                }
                catch (Exception e)
                {
                    // As an exception in Update would be, it is logged and the next answer still runs.
                    Debug.LogException(e);
                }
            }
        }
    }
}
