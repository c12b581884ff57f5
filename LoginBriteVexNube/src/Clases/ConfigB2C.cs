namespace LoginBriteVexNube.Clases
{
    /// <summary>
    /// Shape of the /api/session response: the settings come wrapped in a "Data" member.
    /// </summary>
    public class ApiConfigB2C
    {
        public ConfigB2C Data { get; set; }
    }
    /*Esta clase esta hecha para encapsular la respuesta que trae la api que se utiliza
     para loguearse, pero esta aquí, para ver el contenido que trae del lado de B2C */

    public class ConfigB2C
    {
        /// <summary>
        /// May contain the placeholder "[policySignin]", which PCAWrapper replaces.
        /// </summary>
        public string AuthorityBase { get; set; }
        public string ClientId { get; set; }
        public string PasswordResetPolicy { get; set; }
        public string PolicySignin { get; set; }
        public string PolicySignup { get; set; }
        public string PolicyPassword { get; set; }
        public string ProfileEditPolicy { get; set; }
        public string RedirectUrl { get; set; }
        /// <summary>
        /// Passed as-is to every token request.
        /// </summary>
        public string[] Scopes { get; set; }
        public string TenantName { get; set; }
        public string TenantId { get; set; }
    }

}
