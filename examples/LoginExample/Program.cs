using System;
using LoginBriteVexNube;

// Hace la parte del programa de escritorio: crea LoginColabora y lo llama por ILoginColabora.
// Uso: mono LoginExample.exe <url de la api de configuracion>
class Program
{
    static void Main(string[] args)
    {
        ILoginColabora login = new LoginColabora();
        Console.WriteLine("IsTokenExpired: " + login.IsTokenExpired());
        Console.WriteLine("Authenticate: " + login.Authenticate(args[0]));
        Console.WriteLine("RefreshToken: " + login.RefreshToken());
        Console.WriteLine("IsTokenExpired: " + login.IsTokenExpired());
    }
}
