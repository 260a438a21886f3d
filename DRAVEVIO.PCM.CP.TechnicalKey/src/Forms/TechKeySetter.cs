/*
 * Lets the user choose the technical key of the navigator object from three sources: the key
 * passed in by the caller, the key stored in the data object's "SCLTechnicalKey" property, or a
 * key typed by the user. Load shows the first two in read-only boxes and reads a default key
 * through the tech-key facade. It then disables any choice that equals the default or duplicates
 * the other. OkButton_Click validates the chosen key, asks for confirmation, writes the property
 * and, for the stored or typed key, passes it to ProxyDispatcher.SetTechKeyInIED. Field_Enable and
 * DiableifDefTechkey together decide which controls stay usable after each outcome, and the OK
 * handler runs under the invariant culture, restoring the previous one in its finally block.
 */
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.TechnicalKey.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.TechnicalKey.Forms
{
    public partial class TechKeySetter : Form
    {
        /// <summary>
        /// Key supplied by the caller; Load shows it in _customNametxt, and the "current name"
        /// radio selects it.
        /// </summary>
        private string _techKeyFromIED = string.Empty;

        /// <summary>
        /// Default key read by the facade from the configuration location; empty until Load reads
        /// it. A radio whose key equals it is disabled and a typed key equal to it is refused.
        /// While it is still empty, an empty box also counts as equal, so an empty _pcmNametxt
        /// disables _pcmNameRadio.
        /// </summary>
        private string _defTechkey = string.Empty;

        /// <summary>
        /// Navigator object whose Dso holds the "SCLTechnicalKey" property this form reads and
        /// writes; it also supplies the culture and caption used in messages.
        /// </summary>
        private IPCMNavigatorStructureObject _nso;

        /// <summary>
        /// Resolved in the constructor from the subsystem facade factory; used here only to read
        /// the default key.
        /// </summary>
        private ICPTechKeyAccessFacade _techkeyaccessfacade = null;

        /// <summary>
        /// Caption of the navigator object, attached to every tool message and log entry.
        /// </summary>
        private string _iedCaption = string.Empty;
        /// <summary>
        /// Culture name used to look up message texts in the OK and text-changed handlers.
        /// </summary>
        private string _currentCulture = string.Empty;

        /// <summary>
        /// Culture in effect before ResetCulture switched to invariant; null until the first OK
        /// click made under a named culture, and restored by the finally block of the OK handler
        /// when set.
        /// </summary>
        private CultureInfo _setCulture;

        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Matches any single character outside ASCII letters, digits and underscore, so IsMatch is
        /// true when a key holds at least one such character; e.g. "key-1" matches because of "-",
        /// while "Key_1" does not.
        /// </summary>
        private Regex _regexNonAlphaNum = new Regex(@"[^a-zA-Z_0-9]");

        private CommonHelper _sharedMethods = new CommonHelper();

        #region CTOR

        /// <summary>
        /// Resolves the facade before InitializeComponent, then stores the navigator object and
        /// reads the culture and caption from it.
        /// </summary>
        public TechKeySetter(IPCMNavigatorStructureObject nso, string techKeyFromIED)
        {
            // The factory call below indexes five entries of this array, so the "SubSystemFacade"
            // details must yield at least five values.
            string[] facadeDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory factory = new SubSystemFacade().SelectSubSystemFacadeFactory(facadeDetails[0], facadeDetails[1], facadeDetails[2], facadeDetails[3], facadeDetails[4]);
            _techkeyaccessfacade = factory.GetCPTechKeyAccessFacade();
            _techKeyFromIED = techKeyFromIED;

            InitializeComponent();
            _nso = nso;
            _currentCulture = (_langSupport.GetCurrentCulture(_nso));
            _iedCaption = nso.Caption;
        }

        #endregion CTOR

        #region EVENTS

        /// <summary>
        /// Handles OK for the three choices. Radios, typed-key box and buttons are disabled before
        /// the checks, then the form either closes with a success message or gets its controls back
        /// to match the outcome. Exceptions are sorted by type at the end, each handler restoring
        /// the controls with the same pattern.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            string pcmtechkey = "";
            string udefTechkey = "";

            string techkeyfromied = string.Empty;

            // Set true only when the chosen key was written; decides at the end whether the form
            // closes or is reactivated.
            bool checkvalue = false;

            ProxyDispatcher proxy = null;

            try
            {
                // An empty name means the thread already runs under the invariant culture, so
                // nothing is saved or switched.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // udefTechkey starts with the current-key box text and is replaced with the typed
                // key in the user-defined branch.
                udefTechkey = _customNametxt.Text;
                pcmtechkey = _pcmNametxt.Text;
                proxy = new ProxyDispatcher();

                // Disables every radio, the typed-key box and both buttons while the key is
                // processed, so a second OK or a Cancel cannot start during the write.
                Field_Enable(false, false, false, false, false, false);

                if (_pcmNameRadio.Checked)
                {
                    // Any character outside letters, digits and underscore rejects the key;
                    // setting DialogResult on a modally shown form ends it with Retry after the
                    // controls are re-enabled.
                    if (_regexNonAlphaNum.IsMatch(pcmtechkey))
                    {
                        MessageBox.Show(_langSupport.GetMessages("900724", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Field_Enable(true, true, true, true, true, true);
                        DialogResult = DialogResult.Retry;
                        return;
                    }

                    if (_pcmNametxt.Text != string.Empty)
                    {
                        techkeyfromied = _pcmNametxt.Text;

                        // A key longer than 18 characters, e.g. 19, is reported only as a tool
                        // message and the form closes without a message box.
                        if (techkeyfromied.Length > 18)
                        {
                            PCMToolMessage pcmToolMessage1 = new PCMToolMessage(_langSupport.GetMessages("900916", _currentCulture), Category.ERROR, "", _iedCaption);
                            this.Close();
                            return;
                        }

                        // The value sent is the property value, not the box text; Load filled
                        // _pcmNametxt from this same property. Without the property nothing is
                        // sent.
                        if (_nso.Dso.HasProperty("SCLTechnicalKey"))
                        {
                            techkeyfromied = _nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();

                            // Sending is skipped when the stored key already equals the current
                            // key, since choosing it would change nothing; the user is warned
                            // instead.
                            if (_pcmNametxt.Text != _customNametxt.Text)
                            {
                                checkvalue = proxy.SetTechKeyInIED(_nso, techkeyfromied);
                            }
                            else
                            {
                                MessageBox.Show(_langSupport.GetMessages("900729", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Field_Enable(true, true, true, true, true, true);
                            }
                        }
                    }
                    else
                    {
                        // With the two shown keys equal both name radios stay disabled, as in
                        // Load; otherwise every control is usable again. The same pair of branches
                        // recurs in each handler below.
                        if (_customNametxt.Text != _pcmNametxt.Text)
                        { Field_Enable(true, true, true, true, true, true); }
                        else
                        { Field_Enable(false, false, true, true, true, true); }

                        MessageBox.Show(_langSupport.GetMessages("900730", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // Re-applies the default-key rule after the Field_Enable calls above may have
                    // enabled a radio whose key equals the default.
                    DiableifDefTechkey();
                }
                else
                {
                    // Current-name choice: only the Dso property is written here, and no proxy
                    // call is made, unlike the other two choices.
                    if (_currentNameRadio.Checked)
                    {
                        if (_regexNonAlphaNum.IsMatch(_customNametxt.Text))
                        {
                            MessageBox.Show(_langSupport.GetMessages("900724", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Field_Enable(true, true, true, true, true, true);
                            DialogResult = DialogResult.Retry;
                            return;
                        }
                        techkeyfromied = _customNametxt.Text;
                        // Kept so the catch below can put the property back if setting it throws.
                        string techkkeyfromiedOld = string.Empty;
                        if (_nso.Dso.HasProperty("SCLTechnicalKey"))
                        {
                            try
                            {
                                techkkeyfromiedOld = _nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();

                                if (_pcmNametxt.Text != _customNametxt.Text)
                                {
                                    if (_customNametxt.Text != string.Empty)
                                    {
                                        DialogResult result;
                                        // Only Yes writes the property and marks success; No
                                        // re-enables radios and buttons but leaves the typed-key
                                        // box disabled.
                                        result = MessageBox.Show(_langSupport.GetMessages("110104", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.YesNo);
                                        if (result == DialogResult.Yes)
                                        {
                                            _nso.Dso.SetPropertyValue("SCLTechnicalKey", techkeyfromied);
                                            checkvalue = true;
                                        }
                                        else
                                        {
                                            checkvalue = false;
                                            Field_Enable(true, true, true, false, true, true);
                                        }
                                    }
                                    else
                                    {
                                        if (_customNametxt.Text != _pcmNametxt.Text)
                                        { Field_Enable(true, true, true, true, true, true); }
                                        else
                                        { Field_Enable(false, false, true, true, true, true); }

                                        MessageBox.Show(_langSupport.GetMessages("900730", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    // Reads the property back; if it does not hold the value just
                                    // written, success is withdrawn and an error is shown. E.g.
                                    // writing "ABC" and reading "ABD" back sets checkvalue to
                                    // false.
                                    if (_nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString() != techkeyfromied && checkvalue)
                                    {
                                        new PCMToolMessage(_langSupport.GetMessages("900741", _currentCulture) + _langSupport.GetMessages("900742", _currentCulture), Category.ERROR, "", _iedCaption);
                                        Field_Enable(true, true, true, true, true, true);
                                        MessageBox.Show(" '" + _langSupport.GetMessages("900741", _currentCulture) + techkeyfromied + _langSupport.GetMessages("900742", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK);
                                        checkvalue = false;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(_langSupport.GetMessages("900729", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    Field_Enable(true, true, true, true, true, true);
                                }
                            }
                            catch (System.Reflection.TargetInvocationException)
                            {
                                // Restores the old value, reports the failure and rethrows; the
                                // rethrown TargetInvocationException is caught by the final catch
                                // (Exception) of this method, which reports it again and
                                // re-enables controls.
                                _nso.Dso.SetPropertyValue("SCLTechnicalKey", techkkeyfromiedOld);
                                new PCMToolMessage(" '" + _langSupport.GetMessages("900741", _currentCulture) + techkeyfromied + _langSupport.GetMessages("900742", _currentCulture), Category.ERROR, "", _iedCaption);
                                MessageBox.Show(" '" + _langSupport.GetMessages("900741", _currentCulture) + techkeyfromied + _langSupport.GetMessages("900742", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK);
                                Field_Enable(true, true, true, true, true, true);
                                throw;
                            }
                        }
                        else
                        {
                            // Without the property there is nothing to write; the controls return
                            // and the form stays open.
                            Field_Enable(true, true, true, true, true, true);
                        }

                        DiableifDefTechkey();
                    }
                    else
                    {
                        // User-defined choice: the typed key goes through length, character,
                        // emptiness, duplicate and default checks before anything is written.
                        udefTechkey = _udefinedtxt.Text;
                        if (!String.IsNullOrEmpty(udefTechkey))
                        {
                            // Same 18-character limit as the stored-key branch; empty text skips
                            // this check and is handled further down.
                            if (udefTechkey.Length > 18)
                            {
                                PCMToolMessage pcmToolMessage1 = new PCMToolMessage(_langSupport.GetMessages("900916", _currentCulture), Category.ERROR, "", _iedCaption);
                                this.Close();
                                return;
                            }
                        }
                        // An invalid character keeps the form open; radios whose key equals the
                        // default stay disabled.
                        if (_regexNonAlphaNum.IsMatch(_udefinedtxt.Text))
                        {
                            MessageBox.Show(_langSupport.GetMessages("900724", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Field_Enable(true, true, true, true, true, true);
                            if (_defTechkey.Equals(_pcmNametxt.Text))
                                _pcmNameRadio.Enabled = false;
                            if (_defTechkey.Equals(_customNametxt.Text))
                                _currentNameRadio.Enabled = false;
                        }
                        else
                        {
                            if (_udefinedtxt.Text != "")
                            {
                                // A typed key equal to either shown key adds nothing, so it gets
                                // the 900729 warning in the else below.
                                if (_udefinedtxt.Text != _pcmNametxt.Text && _udefinedtxt.Text != _customNametxt.Text)
                                {
                                    if (_nso.Dso.HasProperty("SCLTechnicalKey"))
                                    {
                                        string techkeyfromiedold = string.Empty;
                                        try
                                        {
                                            techkeyfromiedold = _nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();

                                            // With both shown keys equal, re-enabling their radios
                                            // would offer the same key twice, so a No answer
                                            // enables them only when this is true.
                                            bool keysDiffer;
                                            if (_pcmNametxt.Text != _customNametxt.Text)
                                            {
                                                keysDiffer = true;
                                            }
                                            else
                                            {
                                                keysDiffer = false;
                                            }
                                            // A typed key equal to the default is refused; if the
                                            // shown keys also equal each other, both name radios
                                            // stay disabled.
                                            if (!_udefinedtxt.Text.Equals(_defTechkey))
                                            {
                                                DialogResult result = MessageBox.Show(_langSupport.GetMessages("110104", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.YesNo);
                                                if (result == DialogResult.Yes)
                                                {
                                                    // The property is written and read back first; the
                                                    // proxy is called only when the read-back value
                                                    // matches, so a value the property did not keep
                                                    // never reaches SetTechKeyInIED.
                                                    _nso.Dso.SetPropertyValue("SCLTechnicalKey", udefTechkey);
                                                    if (udefTechkey == _nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString())
                                                    {
                                                        checkvalue = proxy.SetTechKeyInIED(_nso, udefTechkey);
                                                    }
                                                    else
                                                    {
                                                        Field_Enable(true, true, true, true, true, true);
                                                        MessageBox.Show(" '" + _langSupport.GetMessages("900741", _currentCulture) + udefTechkey + _langSupport.GetMessages("900742", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK);
                                                    }
                                                }
                                                else
                                                {
                                                    checkvalue = false;
                                                    Field_Enable(keysDiffer, keysDiffer, true, true, true, true);
                                                }
                                            }
                                            else
                                            {
                                                MessageBox.Show(_langSupport.GetMessages("900728", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                Field_Enable(true, true, true, true, true, true);
                                                if (_customNametxt.Text.Equals(_pcmNametxt.Text))
                                                {
                                                    _pcmNameRadio.Enabled = false;
                                                    _currentNameRadio.Enabled = false;
                                                }
                                            }
                                        }
                                        catch (System.Reflection.TargetInvocationException)
                                        {
                                            // Restores the previous property value before
                                            // rethrowing; this handler must stay above the general
                                            // one, which would otherwise make it unreachable and
                                            // the code would not compile.
                                            _nso.Dso.SetPropertyValue("SCLTechnicalKey", techkeyfromiedold);
                                            Field_Enable(true, true, true, true, true, true);
                                            new PCMToolMessage(" '" + _langSupport.GetMessages("900741", _currentCulture) + udefTechkey + _langSupport.GetMessages("900742", _currentCulture), Category.ERROR, "", _iedCaption);
                                            MessageBox.Show(" '" + _langSupport.GetMessages("900741", _currentCulture) + udefTechkey + _langSupport.GetMessages("900742", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK);
                                            throw;
                                        }
                                        catch (Exception)
                                        {
                                            // Any other failure during the write or the proxy call
                                            // also puts the old value back before propagating.
                                            _nso.Dso.SetPropertyValue("SCLTechnicalKey", techkeyfromiedold);
                                            Field_Enable(true, true, true, true, true, true);
                                            throw;
                                        }
                                    }
                                    else
                                    {
                                        Field_Enable(true, true, true, true, true, true);
                                    }
                                }
                                else
                                {
                                    checkvalue = false;

                                    if (_customNametxt.Text != _pcmNametxt.Text)
                                    { Field_Enable(true, true, true, true, true, true); }
                                    else
                                    { Field_Enable(false, false, true, true, true, true); }

                                    MessageBox.Show(_langSupport.GetMessages("900729", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            else
                            {
                                // Empty typed key: controls return by the usual rule and the user
                                // is warned.
                                if (_customNametxt.Text != _pcmNametxt.Text)
                                { Field_Enable(true, true, true, true, true, true); }
                                else
                                { Field_Enable(false, false, true, true, true, true); }

                                MessageBox.Show(_langSupport.GetMessages("900730", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }

                        DiableifDefTechkey();

                        // In this branch, equal shown keys leave both name radios disabled even
                        // where a check above enabled them.
                        if (_customNametxt.Text.Equals(_pcmNametxt.Text))
                            Field_Enable(false, false, true, true, true, true);
                    }
                }

                // On success the form is closed first and the success message for whichever radio
                // is checked follows, both as tool message and dialog.
                if (checkvalue)
                {
                    Close();

                    if (_currentNameRadio.Checked)
                    {
                        new PCMToolMessage(_langSupport.GetMessages("900725", _currentCulture), Category.SUCCESS, "", _iedCaption);
                        MessageBox.Show(_langSupport.GetMessages("900725", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (_pcmNameRadio.Checked)
                    {
                        new PCMToolMessage(_langSupport.GetMessages("900726", _currentCulture), Category.SUCCESS, "", _iedCaption);
                        MessageBox.Show(_langSupport.GetMessages("900726", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (_uDefinedRadio.Checked)
                    {
                        new PCMToolMessage(_langSupport.GetMessages("900727", _currentCulture), Category.SUCCESS, "", _iedCaption);
                        MessageBox.Show(_langSupport.GetMessages("900727", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // On failure the form is brought back to the front so the user can retry with
                    // the re-enabled controls.
                    Activate();
                }

                DiableifDefTechkey();
            }
            catch (InvalidOperationException ex)
            {
                // Only two message texts are recognised: a missing file is reported and the form
                // stays open, a connection failure becomes IedOfflineException, and any other
                // InvalidOperationException propagates unchanged.
                if (ex.Message.Contains("file not found"))
                {
                    new PCMToolMessage(_langSupport.GetMessages("900634", _currentCulture), Category.ERROR, "", _iedCaption);
                }
                else
                {
                    if (ex.Message.Contains("Unable to connect"))
                    {
                        throw new IedOfflineException(_langSupport.GetMessages("100504", _currentCulture), SeverityLevel.MEDIUM);
                    }
                    else
                    {
                        throw;
                    }
                }
                // Reached only in the "file not found" case, since the other branches throw.
                if (_customNametxt.Text != _pcmNametxt.Text)
                { Field_Enable(true, true, true, true, true, true); }
                else
                { Field_Enable(false, false, true, true, true, true); }

                if (_defTechkey.Equals(_pcmNametxt.Text))
                    _pcmNameRadio.Enabled = false;
                if (_defTechkey.Equals(_customNametxt.Text))
                    _currentNameRadio.Enabled = false;
            }
            catch (LoginCancelException)
            {
                // A cancelled login just restores the controls, with no message.
                if (_customNametxt.Text != _pcmNametxt.Text)
                { Field_Enable(true, true, true, true, true, true); }
                else
                { Field_Enable(false, false, true, true, true, true); }

                if (_defTechkey.Equals(_pcmNametxt.Text))
                    _pcmNameRadio.Enabled = false;
                if (_defTechkey.Equals(_customNametxt.Text))
                    _currentNameRadio.Enabled = false;
            }
            catch (AccessdeniedException ex)
            {
                // Access denied is reported with the exception's own text as a tool message only.
                new PCMToolMessage(ex.Message, Category.ERROR, "", _iedCaption);

                if (_customNametxt.Text != _pcmNametxt.Text)
                { Field_Enable(true, true, true, true, true, true); }
                else
                { Field_Enable(false, false, true, true, true, true); }

                if (_defTechkey.Equals(_pcmNametxt.Text))
                    _pcmNameRadio.Enabled = false;
                if (_defTechkey.Equals(_customNametxt.Text))
                    _currentNameRadio.Enabled = false;
            }
            catch (BufferExceedsException ex)
            {
                // A buffer overrun is logged at medium severity and reported both as tool message
                // and dialog.
                Log.Write(ex.Message, SeverityLevel.MEDIUM, _iedCaption);

                new PCMToolMessage(_langSupport.GetMessages("900899", _currentCulture), Category.ERROR, "", _iedCaption);
                MessageBox.Show(_langSupport.GetMessages("900899", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (_customNametxt.Text != _pcmNametxt.Text)
                { Field_Enable(true, true, true, true, true, true); }
                else
                { Field_Enable(false, false, true, true, true, true); }

                if (_defTechkey.Equals(_pcmNametxt.Text))
                    _pcmNameRadio.Enabled = false;
                if (_defTechkey.Equals(_customNametxt.Text))
                    _currentNameRadio.Enabled = false;
            }
            catch (HandshakeFailureException ex)
            {
                // A handshake failure is logged at high severity; controls are restored before the
                // messages are shown.
                Log.Write(ex.Message, SeverityLevel.HIGH, _iedCaption);
                if (_customNametxt.Text != _pcmNametxt.Text)
                { Field_Enable(true, true, true, true, true, true); }
                else
                { Field_Enable(false, false, true, true, true, true); }

                if (_defTechkey.Equals(_pcmNametxt.Text))
                    _pcmNameRadio.Enabled = false;
                if (_defTechkey.Equals(_customNametxt.Text))
                    _currentNameRadio.Enabled = false;

                new PCMToolMessage(ex.Message, Category.ERROR, "", _iedCaption);
                MessageBox.Show(_langSupport.GetMessages("900889", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other exception, including the rethrown TargetInvocationException from the
                // property writes, is shown with its own message text.
                new PCMToolMessage(ex.Message, Category.ERROR, "", _iedCaption);
                MessageBox.Show(ex.Message, _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (_customNametxt.Text != _pcmNametxt.Text)
                { Field_Enable(true, true, true, true, true, true); }
                else
                { Field_Enable(false, false, true, true, true, true); }

                if (_defTechkey.Equals(_pcmNametxt.Text))
                    _pcmNameRadio.Enabled = false;
                if (_defTechkey.Equals(_customNametxt.Text))
                    _currentNameRadio.Enabled = false;
            }
            finally
            {
                // Runs on every exit, including rethrown exceptions, and puts back the culture
                // saved by ResetCulture.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }

        /// <summary>
        /// Localises the captions, shows the stored and passed-in keys, reads the default key and
        /// disables radios that would pick the default or duplicate each other.
        /// </summary>
        private void TechKeySetter_Load(object sender, EventArgs e)
        {
            string cfgLocation = string.Empty;
            string _tempCulture = _langSupport.GetCurrentCulture(_nso);
            try
            {
                _label1.Text = _langSupport.GetMessages("900653", _tempCulture);
                _currentNameRadio.Text = _langSupport.GetMessages("900654", _tempCulture);
                _pcmNameRadio.Text = _langSupport.GetMessages("900655", _tempCulture);
                _uDefinedRadio.Text = _langSupport.GetMessages("900656", _tempCulture);
                _okButton.Text = _langSupport.GetMessages("900657", _tempCulture);
                _cancelButton.Text = _langSupport.GetMessages("900658", _tempCulture);
                cfgLocation = _sharedMethods.GetLocation(_nso, CPFileType.CFG);
                // The else below pairs with the inner if, so without the property neither the
                // warning nor the first default-key read happen and _pcmNametxt keeps the text
                // applied from resources.
                if (_nso.Dso.HasProperty("SCLTechnicalKey"))
                    if (_regexNonAlphaNum.IsMatch(_nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString()))
                    {
                        MessageBox.Show(_langSupport.GetMessages("900724", _tempCulture), _langSupport.GetMessages("110100", _tempCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Setting DialogResult on a form shown with ShowDialog ends the dialog
                        // with Retry.
                        DialogResult = DialogResult.Retry;
                    }
                    else
                    {
                        _pcmNametxt.Text = _nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                        _defTechkey = _techkeyaccessfacade.ReadDefaultTechKeyValueFromIED(cfgLocation);

                        if (_defTechkey.Equals(_pcmNametxt.Text))
                            _pcmNameRadio.Enabled = false;
                    }
                if (_regexNonAlphaNum.IsMatch(_customNametxt.Text))
                {
                    MessageBox.Show(_langSupport.GetMessages("900724", _tempCulture), _langSupport.GetMessages("110100", _tempCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Retry;
                }
                else
                {
                    // Shows the caller's key and reads the default key again from the same
                    // location, replacing the value read above.
                    _customNametxt.Text = _techKeyFromIED;
                    _defTechkey = _techkeyaccessfacade.ReadDefaultTechKeyValueFromIED(cfgLocation);
                    if (_defTechkey.Equals(_techKeyFromIED))
                    {
                        _currentNameRadio.Enabled = false;
                    }
                }

                // Equal keys mean both radios would select the same value, so both are disabled;
                // e.g. stored "ABC" and current "ABC" leave only the user-defined choice.
                if (_pcmNametxt.Text == _customNametxt.Text)
                {
                    _pcmNameRadio.Enabled = false;
                    _currentNameRadio.Enabled = false;
                }
            }
            catch (HandshakeFailureException ex)
            {
                // A handshake failure is logged and reported but the form still opens; _defTechkey
                // keeps whatever it held, empty if no read succeeded.
                Log.Write(ex.Message, SeverityLevel.HIGH, _iedCaption);
                new PCMToolMessage(ex.Message, Category.ERROR, "", _iedCaption);
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown as a plain Exception carrying only the message, so
                // callers cannot catch it by its original type.
                throw new Exception(ex.Message);
            }
            // When all three text boxes start enabled they are disabled; the typed-key box is
            // enabled later by its radio. If any starts disabled, the others keep their state.
            if (_customNametxt.Enabled && _pcmNametxt.Enabled && _udefinedtxt.Enabled)
            {
                _customNametxt.Enabled = false;
                _pcmNametxt.Enabled = false;
                _udefinedtxt.Enabled = false;
            }
        }

        /// <summary>
        /// Enables and focuses the typed-key box when its radio becomes checked; the other two
        /// radios' handlers disable it.
        /// </summary>
        private void UDefinedRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!_udefinedtxt.Enabled && _uDefinedRadio.Checked)
            {
                _udefinedtxt.Enabled = true;
                _udefinedtxt.Focus();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Label1_Click_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the typed key valid while it is typed. Invalid characters are stripped and a
        /// leading digit removed, each with a warning. Assigning Text here raises TextChanged
        /// again, so the cleaned text passes the same checks; e.g. "9a-b" becomes "9ab", then "ab",
        /// after two warnings.
        /// </summary>
        private void Udefinedtxt_TextChanged(object sender, EventArgs e)
        {
            if (_regexNonAlphaNum.IsMatch(_udefinedtxt.Text))
            {
                MessageBox.Show(_langSupport.GetMessages("900724", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Removes every match in one pass and moves the caret to the end.
                _udefinedtxt.Text = Regex.Replace(_udefinedtxt.Text, _regexNonAlphaNum.ToString(), "");
                _udefinedtxt.Select(_udefinedtxt.Text.Length, 0);
            }

            if (_udefinedtxt.Text != string.Empty)
            {
                // Only one leading digit is removed per call; "12ab" becomes "2ab", which raises
                // TextChanged again and loses the "2" the same way.
                if (char.IsNumber(_udefinedtxt.Text[0]))
                {
                    MessageBox.Show(_langSupport.GetMessages("900832", _currentCulture), _langSupport.GetMessages("110100", _currentCulture), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    _udefinedtxt.Text = _udefinedtxt.Text.Remove(0, 1);
                    _udefinedtxt.Select(_udefinedtxt.Text.Length, 0);
                }
            }

            // Only a typed key differing from both shown keys changes the controls: equal shown
            // keys keep both name radios disabled, and a current key equal to the default keeps
            // its radio disabled.
            if (_udefinedtxt.Text != _pcmNametxt.Text && _udefinedtxt.Text != _customNametxt.Text)
            {
                if (_pcmNametxt.Text != _customNametxt.Text)
                {
                    if (_customNametxt.Text.Equals(_defTechkey))
                    {
                        Field_Enable(false, true, true, true, true, true);
                    }
                    else
                        Field_Enable(true, true, true, true, true, true);
                }

                else
                {
                    Field_Enable(false, false, true, true, true, true);
                }
            }
            DiableifDefTechkey();
        }

        /// <summary>
        /// Runs on both check and uncheck. Clearing the text raises Udefinedtxt_TextChanged, whose
        /// Field_Enable call can enable the box, so the box is disabled afterwards.
        /// </summary>
        private void CurrentNameRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentNameRadio.Checked)
                _udefinedtxt.Text = "";
            _udefinedtxt.Enabled = false;
        }

        /// <summary>
        /// Same as the current-name handler, for the stored-key radio.
        /// </summary>
        private void PcmNameRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_pcmNameRadio.Checked)
                _udefinedtxt.Text = "";
            _udefinedtxt.Enabled = false;
        }

        #endregion EVENTS

        /// <summary>
        /// Saves the current thread culture by name and switches to the invariant culture, which
        /// new CultureInfo(string.Empty) yields.
        /// </summary>
        private void ResetCulture()
        {
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// Clicking an already checked radio raises no CheckedChanged, so this still moves focus to
        /// the enabled box.
        /// </summary>
        private void UDefinedRadio_Click(object sender, EventArgs e)
        {
            if (_udefinedtxt.Enabled)
            {
                _udefinedtxt.Focus();
            }
        }

        /// <summary>
        /// Arguments in order: current-name radio, stored-key radio, user-defined radio, typed-key
        /// box, OK, Cancel. Calls are followed by DiableifDefTechkey where the default must stay
        /// excluded.
        /// </summary>
        private void Field_Enable(bool iedTKRB, bool pcmTKRB, bool userTKRB, bool userText, bool ok_Status, bool cancel_Status)
        {
            this._currentNameRadio.Enabled = iedTKRB;
            this._pcmNameRadio.Enabled = pcmTKRB;
            this._uDefinedRadio.Enabled = userTKRB;
            this._udefinedtxt.Enabled = userText;
            this._okButton.Enabled = ok_Status;
            this._cancelButton.Enabled = cancel_Status;
        }

        /// <summary>
        /// Only disables, so it must run after any Field_Enable call that may have enabled a name
        /// radio.
        /// </summary>
        private void DiableifDefTechkey()
        {
            if (_defTechkey.Equals(_pcmNametxt.Text))
                _pcmNameRadio.Enabled = false;
            if (_defTechkey.Equals(_customNametxt.Text))
                _currentNameRadio.Enabled = false;
        }
    }
}
