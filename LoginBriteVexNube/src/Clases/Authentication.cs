using LoginBriteVexNube.Clases;
using Microsoft.Identity.Client;
using System;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace LoginBriteVexNube.Clases
{
    //Creando objeto para poder retornar mensajes de validacion del login
    public class ResponseB2C
    {
        // IsOk: booleano para indicar si el login fue correcto
        public bool IsOk { get; set; }
        // Error: mensaje de error generado en el login
        public string Error { get; set; }
        // Account: Objeto de retorno del B2C cuando el login fue valido.
        public AuthenticationResult Account { get; set; }

        //constructor que se utiliza para indicar login exitoso con mensaje.
        public ResponseB2C(bool isOk, AuthenticationResult account)
        {
            // Error stays null on success.
            IsOk = isOk;
            Account = account;
        }

        //Constructor que se utiliza para indicar login fallido con mensaje.
        public ResponseB2C(bool isOk, String error)
        {
            IsOk = isOk;
            Account = null;
            Error = error;
        }
    }



    /// <summary>
    /// Fetches the sign-in settings once, at construction, and then hands every token call to
    /// PCAWrapper.
    /// </summary>
    public class Authentication
    {
        private readonly RequestApi _requestApi;
        private readonly PCAWrapper _PCAWrapper;

        public Authentication(String UrlBase) {
            _requestApi = new RequestApi(UrlBase);

            //Variable en donde se guardara la configuracion del B2C
            ConfigB2C responseConfig = null;


            //Ejecutar en segundo plano, esto es para evitar haya un bloqueo entre el login wrapper y sytalin binario
            System.Threading.Tasks.Task.Run(async () =>
            {

                //Asignando respuesta de la llamada a la api en la variable
                responseConfig = await _requestApi.GetConfigB2CAsync();

                //si la llamada a la api regresa nulo indica un error
                if (responseConfig == null)
                {
                    // Thrown inside the task, so Wait rethrows it wrapped in AggregateException
                    // and the constructor fails.
                    throw new Exception("No se puedo obtener con éxito la configuración del B2C");
                }

            }).Wait();

            _PCAWrapper = new PCAWrapper(responseConfig);
        }

        

        /// <summary>
        /// Never throws; the outcome is reported through ResponseB2C.IsOk and Error.
        /// </summary>
        public async Task<ResponseB2C> GetAuthenticationInteractiveToken() {
            //Login del wrapper del OIDC
            try
            {   
                var result = await _PCAWrapper.GetAuthenticationInteractiveToken();
                return new ResponseB2C(true, result);
            } catch (Exception ex) {
                return new ResponseB2C(false, ex.Message);
            }
        }

        public async Task<ResponseB2C> AquireTokenSilentAsync()
        {
            try
            {
                var result = await _PCAWrapper.AquireTokenSilentAsync();
                return new ResponseB2C(true, result);
            }
            catch (Exception ex)
            {
                return new ResponseB2C(false, ex.Message);
            }
        }
        public async Task SignOutAsync() {
            try {
                await _PCAWrapper.SignOutAsync();
            }
            catch (Exception ex) {
                // Rethrowing this way resets the stack trace.
                throw ex;
            }
        }
    }
}
