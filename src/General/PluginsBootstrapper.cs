/*
 * Keeps a single bootstrap object alive across scene loads and starts the ad and purchase plugins
 * once. The first instance stores itself in the static field, survives scene changes and runs
 * Initialize. Any later copy destroys its own object. Initialize attaches the ad controller
 * component and registers one non-consumable product with the purchase singleton.
 */
using AppodealAds.Unity.Api;
using PluginWrappers;
using PluginWrappers.IAPs.Data;
using PluginWrappers.IAPs.Enum;
using PluginWrappers.IAPs.UnityIAP;
using UnityEngine;

namespace General
{
    internal class PluginsBootstrapper : MonoBehaviour
    {
        public static PluginsBootstrapper instance = null;
        
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
                
                Initialize();
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }
        
        private void Initialize()
        {
            gameObject.AddComponent<AppodealController>();
            AppodealController.Instance.Initialize();
            
            UnityIAPSingletone.Instance.Initialize(new[]
            {
                new ShopPurchaseData
                {
                    SKU = "premium.noads", ProductType = EProductType.NonConsumable
                }
            });
        }
        
        /// <summary>
        /// Regaining focus tells the ad SDK that the app has resumed.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                Appodeal.onResume(); 
            }
        }
    }
}
