/*
 * Exposes a COM-callable object that forwards each call to a session-based WCF service through the
 * channel in com, and turns failures into COMException for the COM caller. Set_Appserver must run
 * first, since it builds the channel and saves its settings; ProgramLogin then saves the login
 * input. With those saved values InicializaServer can rebuild the channel and log in again after a
 * communication failure or timeout. Some methods then resend the call once, some reconnect and
 * rethrow, and others only rethrow, while ProgramLogin reports such failures through its return
 * value and error text.
 */
using System;
using System.ServiceModel;
using KactusDiscovery;
using System.Runtime.InteropServices;

using Midas;



namespace KGnCamarBD
{
    /// <summary>
    /// AutoDual builds a class interface from the public members so COM clients can bind early or
    /// late, and the ProgId lets them create the object by that name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("D541FA45-A11E-415A-A1CA-1ED8A8F95295")]
    [ProgId("KGnCamarBD.KGnCamar")]

    public class KGnCamar: IKGnCamar, IAppServer, IDisposable
    {
        /// <summary>
        /// Proxy for a contract that requires a session; it stays null until Set_Appserver runs.
        /// Each new channel starts a new server session, which is why a rebuilt channel is followed
        /// by a new login.
        /// </summary>
        private KGnCamarBD.ServiceReference.IKGnCamarWCF com;
        /// <summary>
        /// Put after the exception type name, in place of the exception's own message, in most
        /// timeout reports and in several communication-failure reports.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        //Datos de Session iniciar
        private object g_data_in;
        /// <summary>
        /// Receives the output and error text of the login that InicializaServer repeats;
        /// g_Txterror becomes the COMException message when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Kept by Set_Appserver so InicializaServer can rebuild the channel with the same
        /// settings.
        /// </summary>
        private string g_direccionServicio;
        private string g_nombreEndpoint;


        /// <summary>
        /// Constructor de la clase KGnCamar()
        /// </summary>
        public KGnCamar()
        { }

        #region private void InicializaServer()
        /// <summary>
        /// Needs both Set_Appserver and ProgramLogin to have run before. It is called from catch
        /// blocks, so anything it throws takes the place of the original error.
        /// </summary>
        private void InicializaServer()
        {
            //Esto es por si se llega a caer el servidor al ejecutar un comando

            //para evitar quedarse estratado con el servidor
            //al volver a conectar este metodo asume ya que el servidor estubo caido se debe reconectar y volber a abrir la session de fenix
            //por eso llama a estos metodos
            Set_Appserver(g_direccionServicio, g_nombreEndpoint);
            // Only a return of 1 counts as a failed login. ProgramLogin returns 0 when the new
            // channel also times out or fails to communicate, so that case does not throw here.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }
        #endregion

        /// <summary>
        /// Both values are saved before the channel is built; InicializaServer calls back into this
        /// method, so a reconnect rewrites the same fields with the same values.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {

            //valueA = parametros del servicio wcf
            //valueB = Nemonico del Webconfig que contiene los datos de tiempo de respuesta,cantidad de intentos etc.

            //Esto es por si se llega a caer el servidor al ejecutar un comando
            g_direccionServicio = valueA;
            g_nombreEndpoint = valueB;

            // ServiceWrapper builds the proxy from the two values, and only its Channel is kept
            // for later calls.
            com = new ServiceWrapper<KGnCamarBD.ServiceReference.IKGnCamarWCF>(valueA, valueB).Channel;
        }

        #region OnChannelFaulted(object sender, EventArgs e)
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion

        #region IAppServer Interface
        /// <summary>
        /// A null result is returned as DBNull.Value, which reaches COM as a Null variant.
        /// FaultException derives from CommunicationException, so it must be caught first, or a
        /// fault reported by the service would trigger a reconnect. Communication failures and
        /// timeouts reconnect but don't resend the update.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object myobj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return myobj == null ? System.DBNull.Value : myobj;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Adapts COM arguments to the object[] the contract expects. A null CommandText becomes an
        /// empty string, and Params becomes an array: DBNull gives {""}, 5 gives {5}, and an
        /// object[] is sent as is. On a communication failure or timeout the method reconnects and
        /// sends the same request once more; an exception from that second call leaves the method
        /// unwrapped rather than as a COMException.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {

            if (CommandText == null) CommandText = "";
            if (Params is System.DBNull) Params = "";
            object[] array;
            if (Params is object[] && !(Params is System.DBNull)) //Added UPdate
                array = (object[])Params;
            else
            {
                array = new object[1];
                array[0] = Params;
            }

            try
            {
                object myobj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                // The caller gets back an empty string in Params, not the array that was sent, and
                // changes the service makes to array are not copied back.
                Params = "";
                return myobj;
           }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                object myobj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                Params = "";
                return myobj;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                object myobj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                Params = "";
                return myobj;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Data that is not DBNull is cast straight to object[] before the try block, so a
        /// non-array value throws InvalidCastException without being turned into a COMException.
        /// DBNull is sent as {""}. Only a communication failure reconnects and resends; a timeout
        /// is reported without reconnecting.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] array;
            if (!(Data is System.DBNull))
                array = (object[])Data;
            else
            {
                array = new object[1];
                array[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, array);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, array);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same recovery as AS_DataRequest: a communication failure reconnects and asks once more,
        /// while a timeout only throws.
        /// </summary>
        public object AS_GetProviderNames()
        {

            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData goes to the service by ref, so what the service puts there reaches the COM
        /// caller, on the resent call as well.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Row is sent unchanged; recovery matches AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }

            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other IAppServer calls, a communication failure here neither reconnects nor
        /// resends, and the COMException carries the exception's own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);

                //Esto no tiene sentido ya que no puede volver a ejecutar el comando mejor mandar el error                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion // IAppServer Interface


        /// <summary>
        /// The cast is inside the try, so a non-array input ends in a COMException from the last
        /// catch. A communication failure or timeout does not throw. Instead the method returns 0,
        /// with 0 in p_data_out and the error text in p_txtError, so a return of 0 alone does not
        /// show that the service was reached.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                //Solo Aqui guardo los datos Independiemente si lo logro o no paes para inicializar de ser necesario
                g_data_in = p_data_in;

                object[] _data_in = (object[])p_data_in;
                object[] _data_out;

                int _retorno = com.ProgramLogin(_data_in, out _data_out, out p_txtError);

                p_data_out = _data_out;

                return _retorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                //asigno los or para que no me muestre error en VB
                p_data_out = 0;
                p_txtError = ex.Message;

                return 0;
            }
            catch (TimeoutException ex)
            {
                //asigno los or para que no me muestre error en VB
                p_data_out = 0;
                p_txtError = ex.Message;

                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        
        /// <summary>
        /// DBNull is sent as {""}, and anything else is cast to object[] before the try, so a
        /// non-array input throws InvalidCastException directly. Communication failures and
        /// timeouts end in a COMException with no reconnect.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _pDataIN;

            if (pDataIN is System.DBNull)
            {
                _pDataIN = new object[1];
                _pDataIN[0] = "";
            }
            else
            {
                _pDataIN = (object[])pDataIN;
            }

            try
            {
                object[] _data_out;

                int _retorno = com.Generic(_pDataIN, out _data_out);

                pDataOUT = _data_out;

                return _retorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Returns the date the service reports. In this method and those below, messages put two
        /// spaces between the type name and the text, and only EjecutarSQL reconnects.
        /// </summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }

            #region Catch's
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// Passes the program code through unchanged, and a failure is not retried.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }

            #region Catch's
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// The cast of pArrPrograma is inside the try, so a non-array argument becomes a
        /// COMException. pDataOUT is assigned only on success, because every catch throws.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] _dataout;

                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out _dataout);

                //Return object[]
                pDataOUT = _dataout;
           }

            #region Catch's
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// Returns the service's result as is; a non-array pDataIN becomes a COMException because
        /// the cast is inside the try.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }

            #region Catch's
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            #endregion
        }


        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }

            #region Catch's
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// On a communication failure or timeout the channel is rebuilt and the login repeated
        /// before the COMException is thrown. The next call then runs on a fresh session, but this
        /// statement is not sent again. If that login returns 1, its error replaces the original
        /// one.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] _dataout;
                int retVal = com.EjecutarSQL((object[])pDataIN, out _dataout, out pStError);
                pDataOUT = _dataout;

                return retVal;
            }

            #region Catch's
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            #endregion
        }


        //Nuevo metodo para uso generico de consultas por 3 capas
        public int GenericMethod(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] _dataout;
                // Same shape as EjecutarSQL, but communication failures and timeouts are only
                // reported, without rebuilding the channel.
                int retVal = com.GenericMethod((object[])pDataIn, out _dataout, out pStError);
                pDataOut = _dataout;

                return retVal;
            }

            #region Catch's
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            #endregion
        }


        #region IDisposable Members
        /// <summary>
        /// Close throws on a faulted WCF channel, so a faulted channel is aborted and any other
        /// state goes through Close. The cast expects the proxy in com to implement IClientChannel.
        /// Before Set_Appserver, com is null and nothing is done.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                IClientChannel channel = (IClientChannel)com;
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }
        #endregion IDisposable Members
    }



}
