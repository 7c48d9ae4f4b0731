/*
 * Buys or restores the app's single in-app product through the billing plugin and stores the
 * unlock flag locally under the product id. Each method connects to the store, acts, shows an
 * alert for every outcome and disconnects in finally. Exceptions are not caught here, so they
 * reach the caller after the disconnect. Both methods return true only when the product ends up
 * owned.
 */
using Plugin.InAppBilling;
using RaldeVex.AppConstants;

namespace elvotor.Helpers
{
    public static class PurchaseInApp
    {
        public static async Task<bool> InAppPurchase()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                // A failed connection ends the attempt with an alert and false; the finally block
                // still disconnects.
                if (!await billing.ConnectAsync())
                {
                    await Alert("Purchase", "Unable to connect to the store. Please try again later.");
                    return false;
                }

                var purchase = await billing.PurchaseAsync(Constants.InAppProductId, ItemType.InAppPurchase);
                // A null result counts as not completed, and so does any state other than
                // Purchased.
                if (purchase?.State != PurchaseState.Purchased)
                {
                    await Alert("Purchase", "The purchase was not completed.");
                    return false;
                }

                // The flag is stored before the thank-you alert, so access is kept even if showing
                // the alert fails.
                StorageHelper.SaveLocalVariable(Constants.InAppProductId, true);
                await Alert("Purchase", "Thank you! You now have full access.");
                return true;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        public static async Task<bool> RestorePurchase()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync())
                {
                    await Alert("Restore", "Unable to connect to the store. Please try again later.");
                    return false;
                }

                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                // A null list and a list without a purchased entry for this product id both lead
                // to the "not found" alert.
                if (purchases?.Any(p => p.ProductId == Constants.InAppProductId && p.State == PurchaseState.Purchased) != true)
                {
                    await Alert("Restore", "No previous purchases were found.");
                    return false;
                }

                StorageHelper.SaveLocalVariable(Constants.InAppProductId, true);
                await Alert("Restore", "Your purchase has been restored.");
                return true;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Alerts appear on the current main page; the null-forgiving operators add no check, so a
        /// missing application or page throws.
        /// </summary>
        static Task Alert(string title, string message) => Application.Current!.MainPage!.DisplayAlert(title, message, "Ok");
    }
}
