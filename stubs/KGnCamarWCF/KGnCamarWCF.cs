// Stand-in for the Kactus application server, which can't be had here: it implements the
// contract IKGnCamarWCF over net.tcp on localhost and answers from what it receives, with no database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using KGnCamarBD.ServiceReference;

namespace KGnCamarWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class KGnCamarWCF : IKGnCamarWCF
    {
        private bool loggedIn;
        private readonly List<string> providers = new List<string>();

        public static ServiceHost Open(string address)
        {
            ServiceHost host = new ServiceHost(typeof(KGnCamarWCF));
            host.AddServiceEndpoint(typeof(IKGnCamarWCF), new NetTcpBinding(SecurityMode.None), address);
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.CloseTimeout = TimeSpan.FromSeconds(1);
            host.Open();
            Console.WriteLine("KGnCamarWCF listening at " + address);
            return host;
        }

        public static void Main(string[] args)
        {
            Open(args.Length > 0 ? args[0] : "net.tcp://localhost:8090/KGnCamarWCF");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        private static string Show(object value)
        {
            object[] array = value as object[];
            return array == null ? Convert.ToString(value) : "{" + string.Join(", ", array.Select(Show)) + "}";
        }

        // Prints the call and refuses it when the session has not logged in.
        private void Call(string operation, params object[] received)
        {
            Console.WriteLine(operation + " " + Show(received));
            if (!loggedIn)
                throw new FaultException("Sesion no iniciada");
        }

        private void Provider(string operation, string providerName, params object[] received)
        {
            Call(operation, new object[] { providerName }.Concat(received).ToArray());
            if (!providers.Contains(providerName))
                providers.Add(providerName);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + Show(pDataIN));
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Usuario requerido";
                return 1;
            }
            loggedIn = true;
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Provider("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Provider("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return ProviderName + " " + CommandText + " " + Show(Params);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Provider("AS_DataRequest", ProviderName, Data);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Call("AS_GetProviderNames");
            return string.Join(",", providers);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Provider("AS_GetParams", ProviderName, OwnerData);
            return ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Provider("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Provider("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Call("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Call("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Call("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Call("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Call("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Call("AsignaEmpresa", pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("EjecutarSQL", pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int GenericMethod(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Call("GenericMethod", pDataIn);
            pDataOut = pDataIn;
            pStError = "";
            return 0;
        }
    }
}
