/*
 * Declares an IDispatch-only COM interface with fixed DispIds. Its setSesion takes server, user
 * and password but no database name, unlike the four-argument setSesion of TSdkListaGeneral.
 */
using System.Runtime.InteropServices;

namespace SdkHojaElectronica
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("9647C215-2613-4D36-9300-EBADFDD1F14B")]
    public interface ISdkCatalogoSATFormaPago
    {
        [DispId(1)]
        int buscaPrimero();

        [DispId(2)]
        int buscaSiguiente();

        [DispId(3)]
        void setSesion(string aServer, string aNombreUsuario, string aPassword);

        [DispId(4)]
        string nombreFormaPago { get; }

        [DispId(5)]
        string clave { get; }
    }
}
