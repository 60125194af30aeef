/*
 * Stand-in for the in-app purchase (store billing) service. No payment can be taken here, so a
 * purchase fails as unpaid unless PaymentProvider, which only tests replace, says it was paid.
 */
using System;

namespace VellaDor.Service
{
    public class IAPService
    {
        /// <summary>Asked for each purchase: true means paid. The default answers unpaid.</summary>
        public static Func<string, bool> PaymentProvider = productId => false;

        /// <summary>Raised with the product id of a paid purchase.</summary>
        public event Action<string> OnPurchaseSucceeded;

        /// <summary>Raised with the product id and the reason ("unpaid").</summary>
        public event Action<string, string> OnPurchaseFailed;

        public void BuyProductID(string productId)
        {
            if (PaymentProvider(productId))
            {
                if (OnPurchaseSucceeded != null)
                {
                    OnPurchaseSucceeded(productId);
                }
            }
            else if (OnPurchaseFailed != null)
            {
                OnPurchaseFailed(productId, "unpaid");
            }
        }
    }
}
