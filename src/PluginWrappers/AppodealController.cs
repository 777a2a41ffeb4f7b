using AppodealAds.Unity.Api;
using UnityEngine;

namespace PluginWrappers
{
    /// <summary>
    /// Starts the Appodeal SDK. PluginsBootstrapper adds it and reads Instance straight after.
    /// </summary>
    public class AppodealController : MonoBehaviour
    {
        // Placeholder: replace with the app's own Appodeal key.
        private const string AppKey = "YOUR_APPODEAL_APP_KEY";

        public static AppodealController Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void Initialize()
        {
            Appodeal.initialize(AppKey, Appodeal.INTERSTITIAL | Appodeal.BANNER);
        }
    }
}
