using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.PCMInterfaces;
using ABBSCLAddressBuilder;
using ABBSCLMODEL_V1_0;
using static DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
    /// <summary>
    /// The part of CPSCLTypeData that writes the instance values of the function's SCL model:
    /// the walk over all DO instances and the description and short address of a matched element.
    /// </summary>
    public partial class CPSCLTypeData
    {
        /// <summary>
        /// Walks the whole tree of one DO instance (sub DOs, struct DAs and basic DAs), so that a
        /// type the SCL file refers to but does not define is found before any value is written.
        /// </summary>
        private void ParseAllDO(ISCLElement sclElement)
        {
            if (sclElement == null)
                return;
            switch (sclElement.ElementType)
            {
                case "DOInstance":
                    ISCLDOInstance doInstance = (ISCLDOInstance)sclElement;
                    for (int i = 1; i <= doInstance.DOInstances.Count; i++)
                        ParseAllDO(doInstance.DOInstances.get_DOInstance(i));
                    for (int i = 1; i <= doInstance.DAInstances.Count; i++)
                        ParseAllDO(doInstance.DAInstances.get_DAInstance(i));
                    break;
                case "DAStructInstance":
                    ISCLDAStructInstance structInstance = (ISCLDAStructInstance)sclElement;
                    for (int i = 1; i <= structInstance.DAInstances.Count; i++)
                        ParseAllDO(structInstance.DAInstances.get_DAInstance(i));
                    break;
            }
        }

        /// <summary>
        /// Writes the signal's description on the matched DO or DA instance and, on a basic DA with
        /// a short address in the function's type data, the short address: the DA's address from the
        /// address builder followed by the function part (appId.FuncOID.instance.) and the signal's
        /// own part, as GetDAIInstanceInfo forms it. A CF attribute also gets its default value from
        /// the function's description, as in GetDAIInstanceInfo.
        /// </summary>
        private void SetDescAndSAddress(ISCLElement sclElement, string typeDefinitionFolderLocation, string functionBlockName,
            DODASignal doDAGlobalSig, string functionAttribOid, SCLAddressBuilderClass sclAddressBuilderClass,
            IPCMNavigatorStructureObject nso)
        {
            if (!string.IsNullOrEmpty(doDAGlobalSig.Desc))
            {
                sclElement.Description = doDAGlobalSig.Desc;
            }
            ISCLDABasicInstance basicInstance = sclElement as ISCLDABasicInstance;
            if (basicInstance != null && !string.IsNullOrEmpty(doDAGlobalSig.SAddress))
            {
                string sAddress = sclAddressBuilderClass.BuildDAAddress(basicInstance) + functionAttribOid + doDAGlobalSig.SAddress;
                basicInstance.SAddr = sAddress;
                if (basicInstance.FC.Equals("CF"))
                {
                    string valueToBeUpdatedForDA = string.Empty;
                    SetDefaultValueForDataAttributeIfFCEqualsToCF(doDAGlobalSig.Path, sAddress,
                        ((SCLDAInstance)basicInstance).DA is SCLDABasic ? ((SCLDABasic)((SCLDAInstance)basicInstance).DA).BType : string.Empty,
                        typeDefinitionFolderLocation, functionBlockName, nso, ref valueToBeUpdatedForDA);
                    if (!valueToBeUpdatedForDA.Equals(string.Empty))
                    {
                        basicInstance.Value = valueToBeUpdatedForDA;
                    }
                }
                Log.Write("sAddr of " + basicInstance.Path + " set to " + sAddress, SeverityLevel.Debug, iedCaption);
            }
            isDescAdded = true;
        }
    }
}
