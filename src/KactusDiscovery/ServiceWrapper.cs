using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Crea el canal WCF hacia el servicio.
    /// direccionServicio = direccion del servicio wcf
    /// nombreEndpoint = nombre del endpoint cliente en la configuracion del programa (tiempos de respuesta, etc.)
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string direccionServicio, string nombreEndpoint)
        {
            // The endpoint name picks the client settings from configuration; the address given
            // here takes the place of any configured one.
            Channel = new ChannelFactory<T>(nombreEndpoint, new EndpointAddress(direccionServicio)).CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
