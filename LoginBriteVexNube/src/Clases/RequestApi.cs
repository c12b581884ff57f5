using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace LoginBriteVexNube.Clases
{
    public class RequestApi
    {
        // One client for the process, so each Authenticate does not leave another client and its
        // connections behind.
        private static readonly HttpClient _httpClient = new HttpClient();
        private readonly Uri _urlBase;
        public RequestApi(String UrlBase) {
            _urlBase = new Uri(UrlBase);
        
        
        }
        public async Task<ConfigB2C> GetConfigB2CAsync(){
            try
            {
                // Process-wide setting; it affects every connection in the process, not only this
                // client.
                ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                
                //Llamando endpoint que retorna la configuracion del B2C
                var response = await _httpClient.GetAsync(new Uri(_urlBase, "/api/session"));
                
                //Convirtiendo a string el objeto HTTP retornado
                var responseContent = await response.Content.ReadAsStringAsync();
                
                //Deserializando string de objeto HTTP
                var result = JsonConvert.DeserializeObject<ApiConfigB2C>(responseContent);

                //retornando configuracion B2C
                return result.Data;

               

               
            } catch (Exception ex) { throw ex; }
        }
    }
}
