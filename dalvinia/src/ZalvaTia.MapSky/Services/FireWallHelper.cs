/*
 * Opens a port in the Windows Firewall through its COM objects, found by ProgID and driven
 * late-bound through dynamic. When either ProgID is not registered, the method returns without
 * doing anything. Any exception from creating or configuring the objects is caught and only
 * written to debug output, so callers never see a failure.
 */
using NetFwTypeLib;
using System;
using System.Diagnostics;

namespace ZalvaTia.MapSky.Services
{
    /// <summary>
    /// Windows防火墙
    /// </summary>
    public static class FireWallHelper
    {
        /// <summary>
        /// 在防火墙中开放端口，防火墙不可用时（如Mono下）不开放
        /// </summary>
        public static void NetFwAddPorts(string name, int port, NET_FW_IP_PROTOCOL_ protocol)
        {
            try
            {
                var managerType = Type.GetTypeFromProgID("HNetCfg.FwMgr");
                var portType = Type.GetTypeFromProgID("HNetCfg.FWOpenPort");
                if (managerType == null || portType == null)
                {
                    return;
                }
                dynamic manager = Activator.CreateInstance(managerType);
                dynamic openPort = Activator.CreateInstance(portType);
                openPort.Name = name;
                openPort.Port = port;
                // The COM property takes the protocol as its integer value.
                openPort.Protocol = (int)protocol;
                openPort.Enabled = true;
                // Adding the configured port to the current profile's globally open ports is what
                // opens it.
                manager.LocalPolicy.CurrentProfile.GloballyOpenPorts.Add(openPort);
            }
            catch (Exception e)
            {
                Debug.WriteLine($"开放端口失败，原因：{e.Message}");
            }
        }
    }
}
