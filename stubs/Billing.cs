// Stands in for the store's billing service: answers unpaid, so a purchase fails and a restore finds nothing unless a test marked the product owned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        // The price the store shows for every product, already formatted for the user.
        const string LOCALIZED_PRICE = "$1.99";

        static HashSet<string> owned = new HashSet<string>();

        /// <summary>
        /// Sets the store up for productId and answers its localized price on the next frame.
        /// </summary>
        public static void Initialize(string productId, Action<string> onInitialized)
        {
            Engine.NextFrame(() => onInitialized(LOCALIZED_PRICE));
        }

        /// <summary>
        /// Answers on the next frame: true only for a product already owned (no payment is made).
        /// </summary>
        public static void Purchase(string productId, Action<bool> onFinished)
        {
            bool success = owned.Contains(productId);
            Engine.Print("Store purchase " + productId + ": " + (success ? "bought" : "failed"));
            Engine.NextFrame(() => onFinished(success));
        }

        /// <summary>
        /// Answers on the next frame with the owned products.
        /// </summary>
        public static void Restore(Action<string[]> onFinished)
        {
            string[] found = new string[owned.Count];
            owned.CopyTo(found);
            Engine.Print("Store restore: " + found.Length + " product(s) found");
            Engine.NextFrame(() => onFinished(found));
        }

        /// <summary>
        /// For tests only: the account owns productId from now on.
        /// </summary>
        public static void MarkOwned(string productId)
        {
            owned.Add(productId);
        }
    }
}
