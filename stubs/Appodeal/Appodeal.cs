// Stand-in for the Appodeal ad SDK, an ad service that is not rebuilt: it shows no ads. Each call writes
// a line and is counted, so a caller can see how often the SDK was started and resumed.
using System;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;

        public static int Initializations { get; private set; }
        public static int Resumes { get; private set; }

        public static void initialize(string appKey, int adTypes)
        {
            Initializations++;
            Console.WriteLine($"Appodeal: initialized, ad types {adTypes}");
        }

        public static void onResume()
        {
            Resumes++;
            Console.WriteLine("Appodeal: resumed");
        }
    }
}
