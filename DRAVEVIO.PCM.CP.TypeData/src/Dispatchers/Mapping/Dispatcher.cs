/*
 * Works out how items of one hardware module type carry over to another, for channel types and for
 * block parameters, and returns each result as a dictionary from old id to new id. When both
 * module types share a TypeObjectId, each id maps to itself. Otherwise a mapping definitions file
 * is located from the navigator object's catalog and IED folder and loaded into a DataSet through
 * the mapping facade; its Mapping table links ids that share a MappingId. Both methods catch and
 * log every exception, so callers receive a dictionary, possibly empty or partly filled, rather
 * than an exception.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;

using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

using DRAVEVIO.PCM.Tools.HWModuleMappingInterface;

using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.CP.TypeData.Dispatchers.Mapping {	/// <summary>
    /// Implements the GetChannelMapping and GetParameterMapping methods called by the Tools.
    /// </summary>
    public class Dispatcher : IPCMMappingDispatcher {

        /// <summary>
        /// Set once in the constructor; supplies the mapping file name and loads its contents.
        /// </summary>
        ICPMappingTypeDataFacade _cpMappingFacade = null;
        /// <summary>
        /// Resolves folder locations, such as the catalog and IED folder, for a navigator object.
        /// </summary>
        CommonHelper _sharedMethods = null;

        public Dispatcher() {
            // The entries returned for SubSystemFacade select the facade factory, so the lookup
            // must yield at least five items or the indexing below throws.
            string[] FacDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory masterCPSystemFacadeFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(FacDetails[0], FacDetails[1], FacDetails[2], FacDetails[3], FacDetails[4]);
            _cpMappingFacade = masterCPSystemFacadeFactory.GetMappingTypeDataFacade();
            _sharedMethods = new CommonHelper();
        }

        /// <summary>
        /// Returns pairs of old channel TypeObjectId to new channel TypeObjectId; channels with no
        /// linked counterpart in the new module are left out.
        /// </summary>
        public Dictionary<Guid, Guid> GetChannelMapping(IPCMNavigatorStructureObject nso, IHardwareModuleType oldHardwareModuleType, IHardwareModuleType newHardwareModuleType) {
            
            Dictionary<Guid, Guid> mappings = new Dictionary<Guid, Guid>();
            
            try
            {
                //same hardware module and thus same channelTypes
                if (oldHardwareModuleType.TypeObjectId.Equals(newHardwareModuleType.TypeObjectId))
                {
                    foreach (IChannelType channelType in newHardwareModuleType.ChannelTypeDescriptors)
                    {
                        mappings.Add(channelType.TypeObjectId, channelType.TypeObjectId);
                    }

                    return mappings;
                }
                else
                {
                    DataSet dsMappingData = null;
                    {
                        try
                        {
                            // The catalog location is passed to the facade only to learn the
                            // mapping file's name; the file itself is read from the
                            // MappingDefinitions subfolder of the IED folder.
                            string mappingFilePath = _sharedMethods.GetLocation(nso, CPFileType.Catalog);
                            string mappingDefinitionsFileName = _cpMappingFacade.GetMappingFile(mappingFilePath);
                            mappingDefinitionsFileName = _sharedMethods.GetLocation(nso, CPFileType.IEDFolder) +
                                                         Path.DirectorySeparatorChar + "MappingDefinitions" + Path.DirectorySeparatorChar +
                                                         mappingDefinitionsFileName;

                            dsMappingData = _cpMappingFacade.GetMappingData(mappingDefinitionsFileName);
                        }
                        catch (Exception mappingFileNotFoundException)
                        {
                            // Any failure while locating or loading the file is logged as a
                            // warning and leaves dsMappingData null, which skips the mapping below
                            // and returns an empty dictionary.
                            DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Mapping definitions file does not exists", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Warning);
                            DRAVEVIO.PCM.CP.Core.Classes.Log.Write(mappingFileNotFoundException);
                        }
                    }

                    if (dsMappingData != null)
                    {
                        foreach (IChannelType oldChannelType in oldHardwareModuleType.ChannelTypeDescriptors)
                        {
                            bool mappingOfChannelFound = false;
                            // Finds every row naming the old channel's TypeId; GUID text contains
                            // no quotes, so it can go into the filter as it is.
                            DataRow[] oldMappingDefintionRows = dsMappingData.Tables["Mapping"].Select("TypeId='" + oldChannelType.TypeObjectId.ToString() + "'");
                            foreach (DataRow oldMappingDefinitionRow in oldMappingDefintionRows)
                            {
                                // Fetches all rows sharing that MappingId, including the old
                                // channel's own row; quotes in the id are doubled to keep the
                                // filter expression valid. Example: with rows (A, M1) and (B, M1),
                                // and a new module holding B, A maps to B.
                                DataRow[] matchingMappingDefinitions = dsMappingData.Tables["Mapping"].Select("MappingId='" + oldMappingDefinitionRow["MappingId"].ToString().Replace("'", "''") + "'");
                                foreach (DataRow matchingMappingDefinition in matchingMappingDefinitions)
                                {
                                    foreach (IChannelType newChannelType in newHardwareModuleType.ChannelTypeDescriptors)
                                    {
                                        // The comparison ignores case, so GUID text stored in
                                        // upper case in the file still matches the lower-case text
                                        // that Guid.ToString produces.
                                        if (matchingMappingDefinition["TypeId"].ToString().Equals(newChannelType.TypeObjectId.ToString(), StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // Only one target is kept per old channel. If the same
                                            // old channel id is listed twice in
                                            // ChannelTypeDescriptors, this Add throws and the
                                            // outer catch returns what was collected so far.
                                            mappings.Add(oldChannelType.TypeObjectId, (newChannelType.TypeObjectId));
                                            mappingOfChannelFound = true;
                                            break;
                                        }
                                    }

                                    // The found flag also ends the row loops, so the earliest row
                                    // of the group whose TypeId appears in the new module decides
                                    // the target.
                                    if (mappingOfChannelFound)
                                    {
                                        break;
                                    }
                                }

                                if (mappingOfChannelFound)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex);
                new PCMToolMessage(ex.Message, Category.UnexpectedError);
            }

            return mappings;
        }

        /// <summary>
        /// Maps block parameter ids of the old module to those of the new one, using the
        /// HardwareModule objects cached in the project's DataHelper rather than the type
        /// descriptors passed in.
        /// </summary>
        public Dictionary<Guid, Guid> GetParameterMapping(IPCMNavigatorStructureObject nso, IHardwareModuleType oldHardwareModuleType, IHardwareModuleType newHardwareModuleType) {
            Dictionary<Guid, Guid> mappings = new Dictionary<Guid, Guid>();
            try
            {
                // The cache key joins the project root GUID and the object's data GUID with a
                // dollar sign, for example R$D. If no DataHelper is stored under that key, the
                // method returns an empty dictionary.
                string key = nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + nso.Dso.GuidValue.ToString();
                Hashtable dataObjectList = (Hashtable)((ICPObjectType)nso.PCMObjectType).GetDataObjectList();
                DataHelper dataHelper = (DataHelper)dataObjectList[key];

                if (dataHelper != null)
                {
                    HardwareModule oldHwModule = (HardwareModule)dataHelper.HardwareModuleTypes[oldHardwareModuleType.TypeObjectId];
                    HardwareModule newHwModule = (HardwareModule)dataHelper.HardwareModuleTypes[newHardwareModuleType.TypeObjectId];
                    //same hardware module
                    if (oldHardwareModuleType.TypeObjectId.Equals(newHardwareModuleType.TypeObjectId))
                    {
                        // With equal type ids, the old and new module are the same entry, so each
                        // associated parameter maps to itself.
                        foreach (Guid oldParameter in newHwModule.AssociatedBlocksParameters)
                        {
                            mappings.Add(oldParameter, oldParameter);
                        }
                    }
                    else
                    {
                        DataSet dsMappingData = null;
                        {
                            try
                            {
                                string mappingFilePath = _sharedMethods.GetLocation(nso, CPFileType.Catalog);
                                string mappingDefinitionsFileName = _cpMappingFacade.GetMappingFile(mappingFilePath);
                                mappingDefinitionsFileName = _sharedMethods.GetLocation(nso, CPFileType.IEDFolder) +
                                                             Path.DirectorySeparatorChar + "MappingDefinitions" + Path.DirectorySeparatorChar +
                                                             mappingDefinitionsFileName;

                                dsMappingData = _cpMappingFacade.GetMappingData(mappingDefinitionsFileName);
                            }
                            catch (Exception mappingFileNotFoundException)
                            {
                                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Mapping definitions file does not exists", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Warning);
                                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(mappingFileNotFoundException);
                            }
                        }

                        if (dsMappingData != null)
                        {
                            foreach (Guid oldParameter in oldHwModule.AssociatedBlocksParameters)
                            {
                                bool mappingOfChannelFound = false;
                                // Retrieve the mapping Id of the selceted channel in current hardware module 
                                DataRow[] matchingMappingDefintion = dsMappingData.Tables["Mapping"].Select("TypeId='" + oldParameter.ToString() + "'");
                                foreach (DataRow mappingDefinitionsRow in matchingMappingDefintion)
                                {
                                    // Now get the all channel type that are linked with the mapping id retrieved above .
                                    DataRow[] mappingDefinition = dsMappingData.Tables["Mapping"].Select("MappingId='" + mappingDefinitionsRow["MappingId"].ToString().Replace("'", "''") + "'");

                                    foreach (DataRow d in mappingDefinition)
                                    {
                                        // Each row's TypeId is parsed as a GUID, so a value that
                                        // is not GUID text throws FormatException and ends the
                                        // whole mapping in the outer catch. Otherwise the first
                                        // row whose id belongs to the new module wins.
                                        if (newHwModule.AssociatedBlocksParameters.Contains(new Guid(d["TypeId"].ToString())))
                                        {
                                            mappings.Add(oldParameter, new Guid(d["TypeId"].ToString()));
                                            mappingOfChannelFound = true;
                                            break;
                                        }
                                    }
                                    // As in GetChannelMapping, parameters without a linked
                                    // counterpart in the new module get no entry.
                                    if (mappingOfChannelFound)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex);
                new PCMToolMessage(ex.Message, Category.UnexpectedError);
            }

            return mappings;
        }
    }
}
