namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.Utility.Logging;

    public partial class VersionSelectionOnlinePage
    {
        /// <summary>
        /// Reads the IED's type and version from the relay: logs on (ValidateUser opens the session
        /// and a transaction that the next pages use), checks the relay's interfaces, then shows the
        /// name and version the relay reports and enables Next.
        /// </summary>
        /// <param name="sender">Source control</param>
        /// <param name="e">Event being raised</param>
        private void buttonVSOnP_Click(object sender, EventArgs e)
        {
            string iedCaption = nsoObject.Caption;
            try
            {
                string ip = nsoObject.Dso.GetPropertyValue("IP").ToString();
                if (!IsvalidIp(ip))
                {
                    new PCMToolMessage(langSupport.GetMessages("900552", cultureName), Category.Error, "", iedCaption);
                    MessageBox.Show(langSupport.GetMessages("900552", cultureName), langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The session helper of this IED, as the other online pages find it.
                string key = nsoObject.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + nsoObject.Dso.GuidValue.ToString();
                dataObjectList = (Hashtable)((ICPObjectType)nsoObject.PCMObjectType).GetDataObjectList();
                dataHelperObject = dataObjectList[key] as DataHelper;
                if (dataHelperObject == null)
                {
                    dataHelperObject = new DataHelper();
                }

                if (!ValidateUser())
                {
                    new PCMToolMessage(langSupport.GetMessages("900553", cultureName), Category.Error, "", iedCaption);
                    MessageBox.Show(langSupport.GetMessages("900553", cultureName), langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!sharedMethods.CheckIEDInterfaces(nsoObject, uid, pwd, Convert.ToInt32(port)))
                {
                    configWizardFacade.EndSession();
                    new PCMToolMessage(langSupport.GetMessages("800587", cultureName), Category.Error, "", iedCaption);
                    MessageBox.Show(langSupport.GetMessages("800587", cultureName), langSupport.GetMessages("800597", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The relay's rows come in no fixed order: each is matched by the object id the
                // description file gives for the IED's name and version.
                string iedDescriptionFile = sharedMethods.GetLocation(nsoObject, CPFileType.CPFileType_Database);
                string nameOid = configWizardFacade.GetFileName(iedDescriptionFile, "IED.Name");
                string versionOid = configWizardFacade.GetFileName(iedDescriptionFile, "IED.Version");
                foreach (DataRow row in configWizardFacade.GetIEDNameVersion(iedDescriptionFile))
                {
                    if (row["ObjAttrOid"].ToString() == nameOid)
                    {
                        textBoxVSOnPType.Text = row["ParamValue"].ToString();
                    }
                    else if (row["ObjAttrOid"].ToString() == versionOid)
                    {
                        textBoxVSOnPVersion.Text = row["ParamValue"].ToString();
                    }
                }

                AddPropertyToList("IsSessionStarted", bool.TrueString);
                AddPropertyToList("ProductVersion", textBoxVSOnPVersion.Text);
                Log.Write("IED " + textBoxVSOnPType.Text + " " + textBoxVSOnPVersion.Text + " read from " + ip, SeverityLevel.Info, iedCaption);

                // Enter subscribes the handler that keeps Next disabled until the relay has answered;
                // each enabling of Next detaches one subscription and is reverted by it.
                associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Yes;
                for (int attempt = 0; attempt < 16 && this.tempNextButton != null && !this.tempNextButton.Enabled; attempt++)
                {
                    associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.No;
                    associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Yes;
                }
            }
            catch (LoginCancelException exp)
            {
                Log.Write(exp.Message, SeverityLevel.Error, iedCaption);
                configWizardFacade.EndSession();
                MessageBox.Show(exp.Message, langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception exp)
            {
                Log.Write(exp.Message, SeverityLevel.Critical, iedCaption);
                configWizardFacade.EndSession();
                new PCMToolException(exp.Message, Category.Error);
                MessageBox.Show(exp.Message, langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
