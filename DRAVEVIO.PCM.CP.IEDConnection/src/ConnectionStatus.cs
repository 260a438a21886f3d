/*
 * Checks whether a device answers a ping at the address in its "IP" property, reporting the result
 * as a bool or as a health code. Both methods cast the argument to IPCMNavigatorStructureObject,
 * read the address from its Dso and send one echo request with a new Ping on each call. Neither
 * method propagates an unexpected exception; it is logged instead. IedOfflineException passes
 * through both unchanged. Handshake failures are rethrown by GetConnectionStatus but only logged
 * by GetIEDHealthStatus.
 */
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using System;
using System.Net.NetworkInformation;

namespace DRAVEVIO.PCM.CP.IEDConnection.Dispatchers
{
    public class ConnectionStatus : ICommunicationStatus
    {
        /// <summary>
        /// Returns false when nso is not an IPCMNavigatorStructureObject, its IP is empty, or the
        /// reply status is anything but Success.
        /// </summary>
        public bool GetConnectionStatus(object nso)
        {
            bool status = false;
            IPCMNavigatorStructureObject iedNso = nso as IPCMNavigatorStructureObject;
            try
            {
                if (iedNso != null)
                {
                    string ip = iedNso.Dso.GetPropertyValue("IP").ToString();
                    if (!string.IsNullOrEmpty(ip))
                    {
                        using (Ping ping = new Ping())
                        {
                            PingReply pingReply = ping.Send(ip);
                            if ((pingReply.Status == IPStatus.Success))
                            {
                                status = true;
                            }
                        }
                    }
                }
            }
            catch (HandshakeFailureException hsEx)
            {
                Log.Write(hsEx.Message, SeverityLevel.Warning, iedNso.Caption);
                throw hsEx;
            }
            catch (IedOfflineException)
            {
                // This catch comes before the general one so that callers still receive the
                // offline exception.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is logged at Error level and the method returns false.
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(e, SeverityLevel.Error, iedNso.Caption);
            }
            return status;
        }

        public int GetIEDHealthStatus(object nso)
        {
            // 2 is the code for unreachable or failed checks; only a successful ping sets it to 0.
            int result = 2;
            IPCMNavigatorStructureObject iedNso = nso as IPCMNavigatorStructureObject;
            try
            {
                if (iedNso != null)
                {
                    string ip = iedNso.Dso.GetPropertyValue("IP").ToString();
                    if (!string.IsNullOrEmpty(ip))
                    {
                        using (Ping ping = new Ping())
                        {
                            PingReply pingReply = ping.Send(ip);
                            if ((pingReply.Status == IPStatus.Success))
                            {
                                result = 0;
                            }
                        }
                    }
                }
            }
            catch (HandshakeFailureException hsEx)
            {
                // The handshake failure is only logged here, so the method returns 2.
                Log.Write(hsEx.Message, SeverityLevel.Warning, iedNso.Caption);
            }
            catch (IedOfflineException)
            {
                throw;
            }
            catch (Exception e)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(e, SeverityLevel.Error, iedNso.Caption);
            }
            return result;
        }
    }
}
