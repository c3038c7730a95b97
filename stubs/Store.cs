// Stand-in for the app store's billing service (UnityEngine.Purchasing): it charges no one and answers
// unpaid; only a test's own call may set answersPaid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        public static bool answersPaid;

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            Console.WriteLine("store: purchase of " + productId + (answersPaid ? " paid" : " not paid"));
            onResult(productId, answersPaid);
        }

        public static void Restore(string productId, Action<string, bool> onResult)
        {
            Console.WriteLine("store: restore of " + productId + (answersPaid ? " owned" : " not owned"));
            onResult(productId, answersPaid);
        }
    }
}
