/*
 * Reports whether the store account holds a purchase for a given product id, using the
 * cross-platform billing plugin. Errors are logged to App Center Crashes and never thrown to the
 * caller.
 */
using Xamarin.Essentials;
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Plugin.InAppBilling.Abstractions;

namespace WorkoutTracker
{
    public class InAppBillingHelper
    {
        /// <summary>
        /// Returns true only when a purchase with exactly this product id is found; a failed
        /// connection, a null list, no match or any exception all give false.
        /// </summary>
        public async Task<bool> GetPurchasesAsync(string productId)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
                if (!connected)
                {
                return false;
                }

               //check purchases

                var purchases = await billing.GetPurchasesAsync(ItemType.Subscription);
                if (purchases != null && purchases.Any(p => p.ProductId == productId))
                {
                return true;
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                Crashes.TrackError(purchaseEx);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // Runs on every exit path, the early returns included, so the billing connection
                // is released each time.
                await billing.DisconnectAsync();
            }

            return false;

        }
    }
}
