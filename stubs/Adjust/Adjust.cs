// Stand-in for the Adjust SDK (com.adjust.sdk): config and start; nothing is sent from this machine.
using System;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustAttribution
    {
        public string trackerName;
        public string network;
        public string campaign;
        public string adgroup;
        public string creative;
    }

    public class AdjustConfig
    {
        public string appToken;
        public AdjustEnvironment environment;
        internal Action<AdjustAttribution> attributionChanged;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate) => attributionChanged = attributionChangedDelegate;
    }

    public static class Adjust
    {
        /// <summary>Starts tracking with the config; an empty app token leaves Adjust not started.</summary>
        public static void start(AdjustConfig adjustConfig)
        {
            if (string.IsNullOrEmpty(adjustConfig.appToken))
            {
                Debug.Log("Adjust: no app token, not started");
                return;
            }
            Debug.Log($"Adjust: started ({adjustConfig.environment}, token {adjustConfig.appToken}); no attribution on this device");
        }
    }
}
