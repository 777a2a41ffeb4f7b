/*
 * Checks the plugin layer: loading the scene twice must keep one bootstrapper, destroy the second,
 * initialise Appodeal once and resume it once on focus; purchases through UnityIAPSingletone are
 * driven by StandInBilling's static switches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AppodealAds.Unity.Api;
using General;
using PluginWrappers.IAPs.Interfaces;
using PluginWrappers.IAPs.UnityIAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PluginTests
{
    [Fact]
    public void ThePluginsStartOnceAndASecondBootstrapperDestroysItself()
    {
        Scene.Load();
        var bootstrapper = PluginsBootstrapper.instance;
        // Resumes is static, so only the resume caused by the focus below is counted.
        var resumes = Appodeal.Resumes;

        var scene = Scene.Load();
        Engine.Focus(true);
        Assert.Same(bootstrapper, PluginsBootstrapper.instance);
        // == rather than Assert.Null, since the reference stays set and only UnityEngine.Object's
        // operator treats a destroyed object as null.
        Assert.True(scene.Bootstrapper == null);
        Assert.Equal(1, Appodeal.Initializations);
        Assert.True(UnityIAPSingletone.Instance.IsInitialized);
        Assert.Equal(resumes + 1, Appodeal.Resumes);
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndGrantOnlyWhenTheStorePays()
    {
        Scene.Load();
        var purchases = UnityIAPSingletone.Instance;
        var item = new Item();
        purchases.RegisterPurchase(item);
        var answers = new List<object>();
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        try
        {
            purchases.Purchase(item.SKU, p => answers.Add(p));
            purchases.GetPrice(item.SKU, (priced, _) => answers.Add(priced));
            purchases.Restore(p => answers.Add(p));
            // Unpaid: the purchase and the price both answer false and Restore answers true, with
            // nothing granted or logged.
            Assert.Equal(new object[] { false, false, true }, answers);
            Assert.Equal(0, item.Granted);
            Assert.DoesNotContain("iap_buyed", output.ToString());

            StandInBilling.Pays = true;
            StandInBilling.Prices[item.SKU] = "$1.99";
            purchases.Purchase(item.SKU, p => answers.Add(p));
            purchases.GetPrice(item.SKU, (_, price) => answers.Add(price));
            Assert.Equal(new object[] { false, false, true, true, "$1.99" }, answers);
            Assert.Equal(1, item.Granted);
            Assert.Contains("iap_buyed productID=premium.noads", output.ToString());
        }
        finally
        {
            // These switches are static, so they and the console are restored even when an
            // assertion fails.
            StandInBilling.Pays = false;
            StandInBilling.Prices.Clear();
            Console.SetOut(stdout);
        }
    }

    private sealed class Item : IPurchasedItem
    {
        public int Granted;

        public string SKU => "premium.noads";

        public void OnPurchased() => Granted++;
    }
}
