/*
 * Opens the terms or privacy policy address from the constants in the system-preferred browser.
 * Any exception, including one from the Uri constructor for a malformed address, is caught and
 * ignored, so callers never see a failure.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using RaldeVex;
using RaldeVex.AppConstants;

namespace elvotor.Helpers
{
    public class SignUpPromptManager
    {
        public static async Task ShowTerms()
        {
            try
            {
                Uri uri = new Uri(Constants.TermsURL);
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ee)
            {
            }
        }
        
        public static async Task ShowPrivacyPolicy()
        {
            try
            {
                Uri uri = new Uri(Constants.PrivacyPolicyURL);
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ee)
            {
            }
        }
    }
}
