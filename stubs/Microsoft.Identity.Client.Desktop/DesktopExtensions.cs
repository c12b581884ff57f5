// Stand-in for Microsoft.Identity.Client.Desktop (not served by the registry here). It stands in for
// the Windows embedded browser, which cannot run here: the builder is handed back unchanged, so MSAL
// keeps its own interactive path.
namespace Microsoft.Identity.Client.Desktop
{
    public static class DesktopExtensions
    {
        public static PublicClientApplicationBuilder WithWindowsEmbeddedBrowserSupport(this PublicClientApplicationBuilder builder)
        {
            return builder;
        }
    }
}
