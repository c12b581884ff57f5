using System;

namespace SdkHojaElectronica
{
    public class TSdkHojaElectronica
    {
        public enum modo { MODO_IGNORAR, MODO_ANALISIS, MODO_CALCULO, MODO_CELDA };
        protected static bool bCalcularDependiente;

        public static void calcularDependiente()
        {
            bCalcularDependiente = true;
        }
    }
}
