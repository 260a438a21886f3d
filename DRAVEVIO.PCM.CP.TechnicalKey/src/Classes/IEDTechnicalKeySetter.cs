/*
 * Asks the user to confirm with an OK/Cancel message box, then checks whether the device behind
 * the clicked navigator object is connected. If it is not, a second message box is shown; if it
 * is, a modal progress form is opened for that object. Message and caption texts are looked up by
 * numeric key in the culture read for the object when the setter is built.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.TechnicalKey.Forms;
using DRAVEVIO.PCM.CP.Utilities;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.IEDConnection.Dispatchers;

namespace DRAVEVIO.PCM.CP.TechnicalKey.Classes
{
    /// <summary>
    /// Keeps the clicked object and its culture name, so one instance can answer the verb event
    /// more than once.
    /// </summary>
    public class IEDTechnicalKeySetter
    {
        private IPCMNavigatorStructureObject _nso;
        private bool _needFileRead = false;
        string _cultureName = string.Empty;
        NativeLangSupport _langSupport = new NativeLangSupport();

        /// <summary>
        /// Constructor for this Class
        /// </summary>
        /// <param name="nso">Current Structure object clicked</param>
        public IEDTechnicalKeySetter(IPCMNavigatorStructureObject nso)
        {
            _nso = nso;
            // The culture is resolved once here, so ShowTechnicalKeyForm keeps using this name
            // even if the object's culture changes later.
            _cultureName = _langSupport.GetCurrentCulture(_nso);
        }

        /// <summary>
        /// Transaction which fires TechnicalKeyform
        /// </summary>
        /// <param name="sender">Object firing the event</param>
        /// <param name="e">PCMVerb Arguments</param>
        public void ShowTechnicalKeyForm(object sender, PCMVerbEventArgs e)
        {
            ConnectionStatus ConnectionStatus = new ConnectionStatus();
            DialogResult result = DialogResult.Cancel;
            result = MessageBox.Show(_langSupport.GetMessages("110103", _cultureName), _langSupport.GetMessages("110100", _cultureName), MessageBoxButtons.OKCancel);
            if (result == DialogResult.OK)
            {
                _needFileRead = true;
                // The connection state is queried fresh on every call rather than cached.
                if (!ConnectionStatus.GetConnectionStatus(_nso))
                {
                    MessageBox.Show(_langSupport.GetMessages("110101", _cultureName), _langSupport.GetMessages("110100", _cultureName), MessageBoxButtons.OK);
                }
                else
                {
                    // The using block disposes the progress form once ShowDialog returns.
                    using (ProgressBarForm form = new ProgressBarForm(_nso))
                    {
                        if (_needFileRead)
                        {
                            form.Text = _langSupport.GetMessages("900739", _cultureName);
                            form.StartPosition = FormStartPosition.CenterScreen;
                            // With the control box off, the dialog has no title-bar close button.
                            form.ControlBox = false;
                            // Growth starts before ShowDialog because ShowDialog blocks until the
                            // form closes.
                            form.ProgressBarGrow();
                            form.ShowDialog();
                        }
                    }
                }
            }
        }
    }
}
