/*
 * Wraps an MSAL public client for Azure AD B2C. The constructor builds the authority from the
 * downloaded configuration. An interactive login stores the signed-in account, and silent
 * acquisition then reuses that account's cached token. Sign-out removes each account from the
 * client's cache, and the interactive login must run before the silent call.
 */
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Desktop;
using System;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.IO;
using System.Security.Principal;

namespace LoginBriteVexNube.Clases
{
    public class PCAWrapper
    {

        //ConfigurationSettings
        protected ConfigB2C _config;

        //Constructor
        public PCAWrapper(ConfigB2C config)
        {
            // Changes the caller's config object in place, filling the placeholder with the
            // sign-up policy name.
            config.AuthorityBase = config.AuthorityBase.Replace("[policySignin]", config.PolicySignup);
            // Keeps the text before the first dot, so abc.onmicrosoft.com becomes abc; a name with
            // no dot is kept whole.
            config.TenantName = config.TenantName.Split('.')[0];
            _config = config;
            var tenant = _config.TenantName +".onmicrosoft.com";
            var defaultTenant = _config.TenantName +".b2clogin.com";
            var authority = $"https://{defaultTenant}/tfp/{tenant}/{_config.PolicySignin}";
              
        
            PCA = PublicClientApplicationBuilder.Create(config.ClientId)
                .WithB2CAuthority(authority)
                .WithRedirectUri(_config.RedirectUrl)
                .WithWindowsEmbeddedBrowserSupport()
                .Build();

          
        }

        //Account Property
        public IAccount Account { get; set; }

        //Propiedad de publica cliente
        internal IPublicClientApplication PCA { get; }

        //Log Methods
        public void LogDelegate(LogLevel level, string message, bool containsPii)
        {
           Console.WriteLine($"{message}{Environment.NewLine}");
        }

        
        //Aquire Token Methods
        private async Task<AuthenticationResult> AquireTokenInteractiveAsync()
        {



            // ForceLogin makes the user enter credentials even when a browser session already
            // exists.
            return await PCA.AcquireTokenInteractive(_config.Scopes)
                            .WithPrompt(Prompt.ForceLogin)
                            .ExecuteAsync();
        }

        public async Task<AuthenticationResult> GetAuthenticationInteractiveToken()
        {
            AuthenticationResult result = null;
            try
            {
                result = await AquireTokenInteractiveAsync();
                // Kept so the silent call can find this user's cached token.
                Account = result?.Account;
                
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<AuthenticationResult> AquireTokenSilentAsync()
        {
            // Depends on Account from an earlier interactive login; when no usable cached token
            // exists, MSAL throws instead of prompting.
            return await PCA.AcquireTokenSilent(_config.Scopes, Account)
                            .ExecuteAsync()
                            .ConfigureAwait(false);
        }

        public async Task SignOutAsync() {

            var accounts = await PCA.GetAccountsAsync().ConfigureAwait(false);

            foreach(var account in accounts)
            {
                await PCA.RemoveAsync(account).ConfigureAwait(false);
            }

            
        }
    }
}
