using System.Collections;
using Crownwood.DotNetMagic.Forms;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.Interfaces
{
    /// <summary>
    /// What a wizard page reaches of its wizard: the target object, the dialog, the facade, the
    /// values the pages share, and the stage change that replaces the pages after the prefix.
    /// </summary>
    public interface IConfigWizardMediator
    {
        void AddWizardPages(WizardVariousStageEnum wizardVariousStage);

        IPCMNavigatorStructureObject AssociatedNSO { get; }

        WizardDialog AssociatedWizardDialog { get; }

        IPCMConfigurationWizardControl AssociatedPCMWizardControl { get; }

        ICPConfigWizardFacade AssociatedWizardFacade { get; }

        Hashtable ConfigWizardPropertyList { get; }

        CommonHelper SharedMethods { get; }
    }
}
