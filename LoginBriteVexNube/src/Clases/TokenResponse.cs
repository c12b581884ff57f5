/*
 * Holds token fields copied from an MSAL result, shaped for JSON output to the caller.
 */
using System;

namespace LoginBriteVexNube.Clases
{
    public class TokenResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public string IdToken { get; set; }
        public DateTime timestamp { get; set; }
        public DateTimeOffset expires_on { get; set; }
    }
}
