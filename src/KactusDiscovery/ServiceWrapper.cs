using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Crea el canal WCF hacia el servicio.
    /// valueA = direccion del servicio wcf
    /// valueB = nombre del endpoint cliente en la configuracion del programa (tiempos de respuesta, etc.)
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string valueA, string valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(valueB, new EndpointAddress(valueA));
            Channel = factory.CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
