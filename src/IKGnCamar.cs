/*
 * Declares the COM-visible contract that KGnCamar implements: choosing the service endpoint,
 * logging in, and forwarding generic, SQL and program-lookup requests. Arrays travel as object so
 * a COM client can pass them as variants.
 */
using System;
using System.Runtime.InteropServices;

namespace KGnCamarBD
{
    [ComVisible(true)]
    [Guid("AB94C6E3-118C-4812-9B6E-C099D821BD84")]
    public interface IKGnCamar
    {
        /// <summary>
        /// In KGnCamar this must run before the other members, because it builds the channel they
        /// all use.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);

        System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);


        //Nuevo metodo para uso generico de consultas por 3 capas
        int GenericMethod(object pDataIn, out object pDataOut, out string pStError);
    }

}
