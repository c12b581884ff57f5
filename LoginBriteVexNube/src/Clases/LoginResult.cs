namespace LoginBriteVexNube.Clases
{
    /// <summary>
    /// Serialized to JSON and returned to the COM caller.
    /// </summary>
    public class LoginResult
    {
        //Propiedad en donde se retorna el token obtenido del login del B2C
        public TokenResponse Token { get; set; }

        //Propiedad que indica si el login obtuvo token o no
        public bool IsOk { get; set; }

        //Cuando el token no es valido, se asigna a esta propiedad
        public string Error { get; set; }

        //Constructor que inicializa la propiedad IsOk y la propiedad Error con lo minimo indispensable
        public LoginResult()
        {
            // A new result starts as success with an empty error until a login sets these values.
            this.IsOk = true;
            this.Error = "";
        }
    }
}
