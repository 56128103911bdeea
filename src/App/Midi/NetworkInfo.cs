using System;
using System.Diagnostics.Contracts;
using System.Net;
using System.Net.NetworkInformation;

namespace App.Midi
{
    public abstract class NetworkInfo
    {
        protected NetworkInfo()
        {
        }

        /// <summary>
        /// Return a list of IP addresses of the host.
        /// </summary>
        /// <returns>IP addresses.</returns>
        public static IPAddress[] GetHostIPAddresses()
        {
            // Resolves the machine's own name through DNS, so the result depends on resolver
            // configuration and can include both IPv4 and IPv6 entries.
            var result = Dns.GetHostAddresses(Dns.GetHostName());
            if (result.Length == 0)
            {
                // An empty result is reported as an error rather than returned, so callers can
                // index the first entry.
                throw new InvalidOperationException(Messages.equipmentEmulatorNoNetworkAvailable);
            }

            return result;
        }

        /// <summary>
        /// Test an IP address and port number against active TCP listeners.
        /// </summary>
        /// <param name="address">IP address to test.</param>
        /// <param name="port">Port number on the IP address to test.</param>
        /// <returns>True if a listener uses the port on the specified IP address.</returns>
        public static Boolean IsLocalAddress(IPAddress address, int port)
        {
            return IsLocalEndPoint(new IPEndPoint(address, port));
        }

        /// <summary>
        /// Test for a port on an IP address separated into the ID and port to test.
        /// </summary>
        /// <param name="ep">End point to test.</param>
        /// <returns>True if a listener uses the end point.</returns>
        public static Boolean IsLocalEndPoint(IPEndPoint ep)
        {
            Boolean result = false;
            // This is a snapshot taken at call time; a listener can start or stop right after it.
            IPEndPoint[] listeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
            foreach (IPEndPoint current in listeners)
            {
                if (current.Address.Equals(ep.Address) && current.Port.Equals(ep.Port))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
