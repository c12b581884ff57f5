/*
 * Declares an IDispatch-only COM interface in which each member has a fixed DispId, so late-bound
 * callers reach members by those numbers and not by their order here.
 */
using System.Runtime.InteropServices;


namespace SdkHojaElectronica
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("FB493A5A-3767-4488-9D10-6382519CF365")]
    public interface ISdkCatalogoSATEntidadFederativa
    {
        [DispId(1)]
        int buscaPrimero();

        [DispId(2)]
        int buscaSiguiente();

        [DispId(3)]
        void setSesion(string aServer, string aNombreUsuario, string aPassword);

        [DispId(4)]
        string nombreEntidadFederativa { get; }

        [DispId(5)]
        string claveEntidadFederativa { get; }

        [DispId(6)]
        string clavePaisEntidadFederativa { get; set; }
    }
}
