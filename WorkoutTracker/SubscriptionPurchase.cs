/*
 * Plain holder for a purchase's start and expiration timestamps; the constructor does nothing.
 */
using System;

namespace WorkoutTracker
{
    public class SubscriptionPurchase
    {
        public SubscriptionPurchase()
        {
        }

        public DateTime PurchaseDateTime { get; set; }

        public DateTime ExpirationDateTime { get; set; }
    }
}
