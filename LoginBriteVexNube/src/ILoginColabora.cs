/*
 * Declares a late-bound COM dispatch interface through which callers log in, refresh the token and
 * check whether it expired.
 */
using System.Runtime.InteropServices;

namespace LoginBriteVexNube
{
    [Guid("769C8F71-3A2D-4AA2-86BE-3615D731B911")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILoginColabora
    {
        [DispId(2)]
        void ModuleLogin();
        [DispId(3)]
        string Authenticate(string url);
        [DispId(4)]
        string RefreshToken();
        [DispId(5)]
        bool IsTokenExpired();
    }
}
