// Plain stand-in of the Zenmerex "Rate me" service: it records each completed level id and calls
// back at once. Host.Resetting starts a new record.
using System;
using UnityEngine;

namespace ZenmerexGames.Rateme
{
    public class RatemeLevelHandler
    {
        static RatemeLevelHandler instance;

        static RatemeLevelHandler()
        {
            Host.Resetting += () => instance = null;
        }

        public static RatemeLevelHandler GetInstance()
        {
            return instance ??= new RatemeLevelHandler();
        }

        public void CompleteLevel(string levelId, Action callback)
        {
            Host.Log("[rateme] level completed " + levelId);
            callback?.Invoke();
        }
    }
}
