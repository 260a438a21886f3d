using ABBSCLMODEL_V1_0;

namespace DRAVEVIO.PCM.CP.SCLDS.Dispatchers
{
    /// <summary>
    /// The part of SCLDispatcher that copies the data object and data attribute types of a logical
    /// node from the project's SCL model into the relay's.
    /// </summary>
    public partial class SCLDispatcher
    {
        /// <summary>
        /// Makes the target LN's type hold every DO of the source LN (with the DO types and DA types
        /// they use) and every DA instance of those DOs.
        /// </summary>
        private void CopyDODA(SCLLN targetLN, SCLLN sourceLN)
        {
            SCLModelClass targetModel = (SCLModelClass)targetLN.LDevice.AccessPointServer.IED.Model;
            SCLModelClass sourceModel = (SCLModelClass)sourceLN.LDevice.AccessPointServer.IED.Model;
            CopyDATypes(targetModel.DATypes, sourceModel.DATypes);
            SCLDOInstances sourceDOs = sourceLN.DOInstances;
            for (int i = 1; i <= sourceDOs.Count; i++)
            {
                SCLDOInstance sourceDO = sourceDOs.get_DOInstance(i);
                SCLDOType sourceDOType = sourceDO.DOTypeRef.RefDOType;
                CopyDOTypes(targetModel.DOTypes, sourceDOType.Name, sourceDOType.IEDTypeName);
                CopyDOTypeRefs(targetLN, sourceDO.DOName, sourceDOType.Name);
                SCLDOInstances targetDOs = targetLN.DOInstances;
                for (int j = 1; j <= targetDOs.Count; j++)
                {
                    SCLDOInstance targetDO = targetDOs.get_DOInstance(j);
                    if (targetDO.DOName != sourceDO.DOName)
                        continue;
                    SCLDAInstances sourceDAs = sourceDO.DAInstances;
                    for (int k = 1; k <= sourceDAs.Count; k++)
                    {
                        CreateDAIntances(targetDO, sourceDAs.get_DAInstance(k), sourceDAs.get_DAInstance(k).DAName);
                    }
                }
            }
        }
    }
}
