using CPCI = DRAVEVIO.PCM.CP.IEDConfigurationIdentifier;
using System.Windows.Forms;

using PCMI = DRAVEVIO.PCM.PCMInterfaces;
using CPSM = DRAVEVIO.PCM.CP.Utilities.Helper;
using CPSR = DRAVEVIO.PCM.CP.CommonResources;
using CPCF = DRAVEVIO.PCM.CP.Core.Interfaces;
using CPLDR = DRAVEVIO.PCM.CP.Core.Loader;
namespace DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes
{
    /// <summary>
    ///  This class used to  show configuration identifier window
    /// </summary>
    public class ConfigurationIdentifierForm
    {
        #region PRIVATE FIELDS

        private PCMI.IPCMNavigatorStructureObject _nso = null;
        private string _cultureName = string.Empty;
        private CPSR.NativeLangSupport _langSupport = new CPSR.NativeLangSupport();
        #endregion

        #region PUBLIC INTERFACE
        /// <summary>
        ///  show configuration read writer with IED identifier
        /// </summary>
        /// <param name="nso">PCM Navigator structure obj</param>
        public ConfigurationIdentifierForm(PCMI.IPCMNavigatorStructureObject nso)
        {
            this._nso = nso;
            // The culture is resolved once from nso for the progress window title.
            this._cultureName = this._langSupport.GetCurrentCulture(nso);
        }
        /// <summary>
        /// Event for open the progress bar window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ShowConfigurationIdentifierForm(object sender, PCMI.PCMVerbEventArgs e)
        {

            using (CPCI.Forms.ProgressBar showProgressBar = new CPCI.Forms.ProgressBar(this._nso))
            {
                showProgressBar.StartPosition = FormStartPosition.CenterScreen;
                showProgressBar.ControlBox = false;
                showProgressBar.Text = this._langSupport.GetMessages("900717", this._cultureName);
                // The worker starts before ShowDialog. ShowDialog blocks until the completed
                // handler closes the window, and since the identifier dialog opens from that
                // handler, until that dialog closes too.
                showProgressBar.progressBarGrow();
                showProgressBar.ShowDialog();
            }

        }
        #endregion
    }
}
