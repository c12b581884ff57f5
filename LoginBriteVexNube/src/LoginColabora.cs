using LoginBriteVexNube.Clases;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Runtime.InteropServices;

namespace LoginBriteVexNube
{
    /// <summary>
    /// COM-visible class; the GUID and ProgId are what the desktop caller binds to, so changing
    /// them breaks existing callers.
    /// </summary>
    [Guid("10F6A91E-F439-474A-BE63-CEE90AC8E3C2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("LoginColabora")]
    public class LoginColabora : ILoginColabora
    {
        //Tener propiedades de los objetos que se ocuparon en la clase wrapper
        public Authentication Authentication { get; set; }
        public TokenResponse TokenResponse { get; set; }
        public LoginResult loginResult { get; set; }
        public ResponseB2C authenticationResult { get; set; }
        /// <summary>
        /// loginResult is created here so IsTokenExpired can read it before any Authenticate call;
        /// its Token is then null, so it reports not expired.
        /// </summary>
        public LoginColabora()
        {
            //Inicializar variable para serializar y comparar mas adelante
            loginResult = new LoginResult();
        }
        void ILoginColabora.ModuleLogin() { }


        //Dejar un metodo publico para loguearse de la api de britevex nube
        string ILoginColabora.Authenticate(string url)
        {
            // Any exception, including a failed settings fetch in the Authentication constructor,
            // comes back as text starting with "error: " rather than JSON.
            try
            {
                
                //Codigo interno para loguearse a B2C y guardar tokent
                Authentication = new Authentication(url);
                // Each call builds a new Authentication, so the settings are fetched again and the
                // earlier account is replaced.
                TokenResponse = new TokenResponse();

                //Variable que se utiliza para desempaquetar el status del login
                ResponseB2C authenticationResult = null;

                //Ejecutar en segundo plano, esto es para evitar haya un bloqueo entre el login wrapper y sytalin binario
                System.Threading.Tasks.Task.Run(async () =>
                {
                    // The await runs on a pool thread and Wait blocks the caller until it ends, so
                    // no continuation needs the caller's thread. Wait wraps failures in
                    // AggregateException.
                    authenticationResult = await Authentication.GetAuthenticationInteractiveToken();


                }).Wait();


                //evaluando que la variable sea un is not null
                if (authenticationResult.Account is not null)
                {
                    // Reuses the instance loginResult, so IsTokenExpired sees the latest token.
                    loginResult.IsOk = authenticationResult.IsOk;
                    loginResult.Error = "";

                    TokenResponse.access_token = authenticationResult.Account.AccessToken;
                    TokenResponse.token_type = authenticationResult.Account.TokenType;
                    TokenResponse.IdToken = authenticationResult.Account.IdToken;
                    // Local time of receipt, not the token's issue time.
                    TokenResponse.timestamp = DateTime.Now;
                    TokenResponse.expires_on = authenticationResult.Account.ExpiresOn;
                    loginResult.Token = TokenResponse;
                }
                else
                {
                    // On failure the previous Token, if any, stays on loginResult and is
                    // serialized again.
                    loginResult.IsOk = authenticationResult.IsOk;
                    loginResult.Error = authenticationResult.Error;
                }

                //Regresa objeto del login serializado
                return JsonConvert.SerializeObject(loginResult, Formatting.None,
                    new JsonSerializerSettings()
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    }
                );


            } catch (Exception ex)
            {

                //Regresa mensaje con error.
                return "error: " + ex.Message;
            }
        }

        /// <summary>
        /// Needs a prior Authenticate call; otherwise Authentication and TokenResponse are null and
        /// the catch returns the error text.
        /// </summary>
        string ILoginColabora.RefreshToken() { 

            try
            {

                //Variable que se utiliza para desempaquetar el status del login
                ResponseB2C authenticationResult = null;
                // This local hides the instance loginResult, so IsTokenExpired keeps the expiry
                // from the last Authenticate even though TokenResponse is updated here.
                LoginResult loginResult = null;

                //Ejecutar en segundo plano, esto es para evitar haya un bloqueo entre el login wrapper y sytalin binario
                System.Threading.Tasks.Task.Run(async () =>
                {
                    authenticationResult = await Authentication.AquireTokenSilentAsync();
                }).Wait();


               
                // When the silent call fails, the answer carries IsOk false and the error message.
                if (authenticationResult.IsOk) { 
                    loginResult = new LoginResult();
                    loginResult.IsOk = authenticationResult.IsOk;
                    loginResult.Error = "";

                    // Writes into the TokenResponse object shared with the instance loginResult,
                    // so its access_token and timestamp change as well.
                    TokenResponse.access_token = authenticationResult.Account.AccessToken;
                    TokenResponse.token_type = authenticationResult.Account.TokenType;
                    TokenResponse.IdToken = authenticationResult.Account.IdToken;
                    TokenResponse.timestamp = DateTime.Now;
                    TokenResponse.expires_on = authenticationResult.Account.ExpiresOn;
                    loginResult.Token = TokenResponse;
                }
                else
                {
                    loginResult = new LoginResult();
                    loginResult.IsOk = authenticationResult.IsOk;
                    loginResult.Error = authenticationResult.Error;
                }

                //Regresa objeto del login serializado
                return JsonConvert.SerializeObject(loginResult, Formatting.None,
                    new JsonSerializerSettings()
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    }
                );
            }
            catch (Exception ex)
            {
                return "error: " + ex.Message;
            }

        
        }



        bool ILoginColabora.IsTokenExpired() {
            bool expired = false;

            // A null access_token still reaches the comparison, since only "" is excluded.
            if (this.loginResult.Token != null && this.loginResult.Token.access_token != "")
            {
                // Both sides are compared in UTC, so the local offset has no effect.
                expired = this.loginResult.Token.expires_on.UtcDateTime < DateTime.UtcNow;
            }


            return expired;
        }
    }
}
