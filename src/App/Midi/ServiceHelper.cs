/*
 * Starts, stops and restarts Windows services by name through ServiceController, each action
 * waiting up to a timeout for the target status and returning whether it acted. IsRunning and
 * StartService turn any exception into false, while StopService and RestartService let exceptions
 * reach the caller.
 */
using System;
using System.ServiceProcess;

namespace App.Midi
{
    public static class ServiceHelper
    {
        /// <summary>
        /// Milliseconds the overloads without a timeout wait for the new status: the 30 s the
        /// service control manager itself gives a service to start or stop.
        /// </summary>
        public static readonly int DefaultTimeout = 30000;

        public static bool IsRunning(string serviceName)
        {
            try
            {
                // An unknown service name throws here, which reads as not running.
                return new ServiceController(serviceName).Status == ServiceControllerStatus.Running;
            }
            catch
            {
                return false;
            }
        }

        public static bool StartService(string serviceName)
        {
            return ServiceHelper.StartService(serviceName, ServiceHelper.DefaultTimeout);
        }

        public static bool StartService(string serviceName, int timeout)
        {
            try
            {
                ServiceController serviceController = new ServiceController(serviceName);
                // Only a stopped service is started; a running, paused or pending one returns
                // false without any call.
                if (serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    serviceController.Start();
                    // A timeout throws from WaitForStatus and is caught below, so a slow start
                    // also reports false even though Start was issued.
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(timeout));
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public static bool StopService(string serviceName)
        {
            return ServiceHelper.StopService(serviceName, ServiceHelper.DefaultTimeout);
        }

        public static bool StopService(string serviceName, int timeout)
        {
            ServiceController serviceController = new ServiceController(serviceName);
            // Any state but Running, including start pending or paused, returns false.
            if (serviceController.Status != ServiceControllerStatus.Running)
                return false;
            serviceController.Stop();
            // A timeout here is not caught, so it reaches the caller.
            serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(timeout));
            return true;
        }

        public static bool RestartService(string serviceName)
        {
            return ServiceHelper.RestartService(serviceName, ServiceHelper.DefaultTimeout);
        }

        public static bool RestartService(string serviceName, int timeout)
        {
            ServiceController serviceController = new ServiceController(serviceName);
            if (serviceController.Status == ServiceControllerStatus.Running)
            {
                serviceController.Stop();
                serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(timeout));
            }
            // Reached both for a service that was stopped to begin with and for one stopped above;
            // a paused or pending service falls through to false.
            if (serviceController.Status == ServiceControllerStatus.Stopped)
            {
                serviceController.Start();
                serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(timeout));
                return true;
            }
            return false;
        }
    }
}
