// Stand-in for the app store's billing service (not the service): it answers unpaid, so a purchase
// fails and a restore finds nothing. Only a test's own call sets paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        /// <summary>False unless a test sets it.</summary>
        public static bool paid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Console.WriteLine("[Billing] purchase " + productId + (paid ? ": paid" : ": failed, unpaid"));
            onResult(paid);
        }

        public static void Restore(string productId, Action<bool> onResult)
        {
            Console.WriteLine("[Billing] restore " + productId + (paid ? ": owned" : ": nothing to restore"));
            onResult(paid);
        }
    }
}
