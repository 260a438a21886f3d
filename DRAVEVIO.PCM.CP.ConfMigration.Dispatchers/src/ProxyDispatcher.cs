/*
 * Wraps a ConfMigrationDispatcher created in the constructor and forwards each
 * IIEDConfigurationMigration_V2 call to it unchanged. The version methods are called through
 * IIEDConfigurationMigration, and every exception from the wrapped dispatcher is passed on to the
 * caller.
 */
using System;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Tools.ICMInterfaces;

namespace DRAVEVIO.PCM.CP.ConfMigration.Dispatchers
{
    /// <summary>
    /// class implements interface which are tipically used in ICM
    /// </summary>
    public class ProxyDispatcher : IIEDConfigurationMigration_V2
    {
        IIEDConfigurationMigration_V2 _dispatcher = null;

        /// <summary>
        /// constructor
        /// </summary>
        public ProxyDispatcher()
        {
            // One dispatcher per proxy, so its caption, culture and completion flag are per proxy,
            // while the static description flag is shared by all.
            _dispatcher = new ConfMigrationDispatcher();
        }

        #region IIEDConfigurationMigration_V2 Members

        public bool CompleteConfigurationUpdate(IPCMNavigatorStructureObject nso)
        {
            try
            {
                return _dispatcher.CompleteConfigurationUpdate(nso);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual string GetCurrentIEDVersion(IPCMNavigatorStructureObject nso)
        {
            try
            {
                // The three version methods are called through the IIEDConfigurationMigration
                // interface rather than the V2 field type.
                return ((IIEDConfigurationMigration)_dispatcher).GetCurrentIEDVersion(nso);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual string[] GetSupportedIEDVersions(IPCMNavigatorStructureObject nso)
        {
            try
            {
                return ((IIEDConfigurationMigration)_dispatcher).GetSupportedIEDVersions(nso);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool SetCurrentIEDVersion(IPCMNavigatorStructureObject nso, string iedVersion)
        {
            try
            {
                return ((IIEDConfigurationMigration)_dispatcher).SetCurrentIEDVersion(nso, iedVersion);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
