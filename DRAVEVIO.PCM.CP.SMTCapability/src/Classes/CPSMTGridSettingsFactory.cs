/*
 * Builds the settings for one of the seven CPSMTGridType values, giving each grid a fixed profile:
 * display order, a localized name, binary, glue-logic and inverter flags, row layout, grid type, a
 * visibility value, source and target quantities, and the module types allowed on each side.
 * Callers set LanguageSupportObject and CultureName first, then call CreateGridSettingsForGridType
 * once for each grid they want. Each call returns a new CPSMTGridSettings with its own new Guid.
 * The private fields are scratch values reused across calls, and each branch rewrites all eleven
 * of them before constructing, so nothing carries over from a previous call.
 */
#region NameSpaces

using System;

using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.SMTCapability.Enums;

#endregion

namespace DRAVEVIO.PCM.CP.SMTCapability.Classes
{
    /// <summary>
    /// To create SMTGridSettings based on the grid
    /// </summary>
    public class CPSMTGridSettingsFactory
    {
        # region "Attributes"
        /// <summary>
        /// These are the working inputs for the next CPSMTGridSettings constructor call; between
        /// calls they just hold whatever the last CreateGridSettingsForGridType call assigned.
        /// </summary>
        private int gridOrder = 0;
        private string gridName = string.Empty;
        private string helpKeyword = string.Empty;
        private bool isBinaryGrid = false;
        private bool isGlueLogicEnabled = false;
        private bool isSourceObjectsAsRows = false;
        private bool isInverterFunctionalitySupported = false;
        private SMTGridType gridType = SMTGridType.PhysicalBinaryInput;
        private int gridVisibility = 0;
        private Quantity sourceQuantity;
        private Quantity targetQuantity;
        /// <summary>
        /// The culture passed with every message lookup, both for grid names and for the
        /// unsupported-type exception text.
        /// </summary>
        private string cultureName = string.Empty;
        /// <summary>
        /// Gives the localized grid names and exception text. It is null until
        /// LanguageSupportObject is set, and every branch of CreateGridSettingsForGridType,
        /// including the default, calls GetMessages on it, so it must be assigned before any grid
        /// is created.
        /// </summary>
        private NativeLangSupport languageSupportObject = null;
        # endregion

        #region "Setters"
        /// <summary>
        /// To set LanguageSupportObject
        /// </summary>
        public NativeLangSupport LanguageSupportObject
        {
            set
            {
                // Only a setter exists, so the factory keeps the one object it was handed for all
                // later lookups.
                languageSupportObject = value;
            }
        }

        /// <summary>
        /// To set CultureName
        /// </summary>
        public string CultureName
        {
            set
            {
                // The culture can be changed between calls; each later grid name is then looked up
                // in the new culture.
                cultureName = value;
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// To create SMT Grid Settings based on gridType
        /// </summary>        
        /// <param name="cpSMTGridType">SMTGridType</param>
        /// <returns>GridType SMTGridSettings</returns>
        public IPCMSMTGridSettings CreateGridSettingsForGridType(CPSMTGridType cpSMTGridType)
        {            
            // Stays null only on the default path, which throws; every named case assigns it
            // before its break.
            CPSMTGridSettings cpSMTGridSettings = null;
            // The seven cases differ in order, name, flags and module types. In every case the
            // glue-logic and inverter flags equal isBinaryGrid, so the binary, function and LED
            // grids get both and the analog and GOOSE grids get neither.
            switch (cpSMTGridType)
            {
                // Hardware modules feed function blocks or composite function blocks, with binary
                // quantities and source objects not laid out as rows.
                case CPSMTGridType.BinaryInput:
                        // gridOrder rises by ten from 0 here to 60 for LED, so sorting by
                        // GridOrder gives the grids in the enum's declared order.
                        gridOrder = 0;
                        // The message id picks a localized string in cultureName, and that string
                        // is all the grid name consists of.
                        gridName = languageSupportObject.GetMessages("900600", cultureName);
                        isBinaryGrid = true;
                        isGlueLogicEnabled = true;
                        helpKeyword = string.Empty;
                        isSourceObjectsAsRows = false;
                        gridType = SMTGridType.PhysicalBinaryInput;
                        // Each case uses a different single-bit value here (1, 2, 4, 64, 16, 8 and
                        // 32 across the seven cases), so no two grids share a bit.
                        gridVisibility = 1;
                        sourceQuantity = Quantity.Binary;
                        targetQuantity = Quantity.Binary;
                        isInverterFunctionalitySupported = true;
                    // The constructor adds a new Guid and fixed defaults (resizable rows and
                    // columns, self-connection allowed, notify on existing connection, full item
                    // names, no extra GOOSE connections), and no case overrides them.
                    cpSMTGridSettings = new CPSMTGridSettings(gridName, gridOrder, helpKeyword, isBinaryGrid, isGlueLogicEnabled, isSourceObjectsAsRows, gridType, gridVisibility, sourceQuantity, targetQuantity, isInverterFunctionalitySupported);                                                            
                    // Source Device Types
                    cpSMTGridSettings.AddSourceModuleType(typeof(IHardwareModule));
                    // Target Device Types
                    cpSMTGridSettings.AddTargetModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddTargetModuleType(typeof(ICompositeFunctionBlock));
                    break;
                    
                // This is the reverse of BinaryInput: function blocks and composite function
                // blocks are the sources, a hardware module is the target, and source objects are
                // laid out as rows.
                case CPSMTGridType.BinaryOutput:
                        gridOrder = 10;
                        gridName = languageSupportObject.GetMessages("900601", cultureName);
                        isBinaryGrid = true;
                        isGlueLogicEnabled = true;
                        helpKeyword = string.Empty;
                        isSourceObjectsAsRows = true;
                        gridType = SMTGridType.PhysicalBinaryOutput;
                        gridVisibility = 2;
                        sourceQuantity = Quantity.Binary;
                        targetQuantity = Quantity.Binary;
                        isInverterFunctionalitySupported = true;
                    cpSMTGridSettings = new CPSMTGridSettings(gridName, gridOrder, helpKeyword, isBinaryGrid, isGlueLogicEnabled, isSourceObjectsAsRows, gridType, gridVisibility, sourceQuantity, targetQuantity, isInverterFunctionalitySupported);                                                            
                    // Source Device Types
                    cpSMTGridSettings.AddSourceModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddSourceModuleType(typeof(ICompositeFunctionBlock));                    
                    // Target Device Types
                    cpSMTGridSettings.AddTargetModuleType(typeof(IHardwareModule));                    
                    break;
                    
                // Same direction as BinaryInput, from hardware modules to function blocks, but it
                // carries integer quantities with glue logic and inversion turned off.
                case CPSMTGridType.AnalogInput:
                        gridOrder = 20;
                        gridName = languageSupportObject.GetMessages("900602", cultureName);
                        isBinaryGrid = false;
                        helpKeyword = string.Empty;
                        isGlueLogicEnabled = false;
                        isSourceObjectsAsRows = false;
                        gridType = SMTGridType.PhysicalAnalogInput;
                        gridVisibility = 4;
                        sourceQuantity = Quantity.IntegerNumber;
                        targetQuantity = Quantity.IntegerNumber;
                        isInverterFunctionalitySupported = false;
                    cpSMTGridSettings = new CPSMTGridSettings(gridName, gridOrder, helpKeyword, isBinaryGrid, isGlueLogicEnabled, isSourceObjectsAsRows, gridType, gridVisibility, sourceQuantity, targetQuantity, isInverterFunctionalitySupported);                                                            
                    // Source Device Types
                    cpSMTGridSettings.AddSourceModuleType(typeof(IHardwareModule));
                    // Target Device Types
                    cpSMTGridSettings.AddTargetModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddTargetModuleType(typeof(ICompositeFunctionBlock));
                    break;
                    
                // The integer-valued reverse of AnalogInput, sending from function blocks to
                // hardware modules, with source objects not as rows.
                case CPSMTGridType.AnalogOutput:
                        gridOrder = 30;
                        gridName = languageSupportObject.GetMessages("900785", cultureName);
                        isBinaryGrid = false;
                        helpKeyword = string.Empty;
                        isGlueLogicEnabled = false;
                        isSourceObjectsAsRows = false;
                        gridType = SMTGridType.PhysicalAnalogOutput;
                        gridVisibility = 64;
                        sourceQuantity = Quantity.IntegerNumber;
                        targetQuantity = Quantity.IntegerNumber;
                        isInverterFunctionalitySupported = false;
                    cpSMTGridSettings = new CPSMTGridSettings(gridName, gridOrder, helpKeyword, isBinaryGrid, isGlueLogicEnabled, isSourceObjectsAsRows, gridType, gridVisibility, sourceQuantity, targetQuantity, isInverterFunctionalitySupported);                                                            
                    // Source Device Types
                    cpSMTGridSettings.AddSourceModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddSourceModuleType(typeof(ICompositeFunctionBlock));
                    // Target Device Types
                    cpSMTGridSettings.AddTargetModuleType(typeof(IHardwareModule));                    
                    break;
                    
                // Function blocks and composite function blocks appear on both sides, so this grid
                // links logic to logic with binary quantities.
                case CPSMTGridType.Function:
                        gridOrder = 40;
                        gridName = languageSupportObject.GetMessages("900603", cultureName);
                        isBinaryGrid = true;
                        isGlueLogicEnabled = true;
                        helpKeyword = string.Empty;
                        isSourceObjectsAsRows = false;
                        gridType = SMTGridType.FunctionBlockGrid;
                        gridVisibility = 16;
                        sourceQuantity = Quantity.Binary;
                        targetQuantity = Quantity.Binary;
                        isInverterFunctionalitySupported = true;
                    cpSMTGridSettings = new CPSMTGridSettings(gridName, gridOrder, helpKeyword, isBinaryGrid, isGlueLogicEnabled, isSourceObjectsAsRows, gridType, gridVisibility, sourceQuantity, targetQuantity, isInverterFunctionalitySupported);
                    // Source Device Types
                    cpSMTGridSettings.AddSourceModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddSourceModuleType(typeof(ICompositeFunctionBlock));
                    // Target Device Types
                    cpSMTGridSettings.AddTargetModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddTargetModuleType(typeof(ICompositeFunctionBlock));                   
                    break;

                // Data received from GOOSE receive logical devices is mapped onto function blocks,
                // with IEC61850Data quantities on both ends and source objects laid out as rows.
                case CPSMTGridType.Goose:
                        gridOrder = 50;
                        gridName = languageSupportObject.GetMessages("900604", cultureName);
                        isBinaryGrid = false;
                        gridVisibility = 8;
                        helpKeyword = string.Empty;
                        isGlueLogicEnabled = false;                        
                        isSourceObjectsAsRows = true;
                        gridType = SMTGridType.GooseGrid;
                        sourceQuantity = Quantity.IEC61850Data;
                        targetQuantity = Quantity.IEC61850Data;
                        isInverterFunctionalitySupported = false;
                    cpSMTGridSettings = new CPSMTGridSettings(gridName, gridOrder, helpKeyword, isBinaryGrid, isGlueLogicEnabled, isSourceObjectsAsRows, gridType, gridVisibility, sourceQuantity, targetQuantity, isInverterFunctionalitySupported);
                    // Source Device Types
                    cpSMTGridSettings.AddSourceModuleType(typeof(IGooseReceiveLogicalDevice)); // For Goose Inputs
                    // Target Device Types
                    cpSMTGridSettings.AddTargetModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddTargetModuleType(typeof(ICompositeFunctionBlock));
                    // Source Goose data types
                    foreach (IEC61850DataType type in Enum.GetValues(typeof(IEC61850DataType)))
                    {
                        if (type != IEC61850DataType.Unknown && type != IEC61850DataType.Struct)
                        {
                            cpSMTGridSettings.AddSourceGooseDataType(type);
                        }
                    }
                    break;
                    
                // The only targets are display objects, while sources can be function blocks,
                // composite function blocks, hardware modules or GOOSE receive devices.
                case CPSMTGridType.LED:
                        gridOrder = 60;
                        gridName = languageSupportObject.GetMessages("900605", cultureName);
                        isBinaryGrid = true;
                        isGlueLogicEnabled = true;
                        helpKeyword = string.Empty;
                        isSourceObjectsAsRows = false;
                        gridType = SMTGridType.LEDGrid;
                        gridVisibility = 32;
                        sourceQuantity = Quantity.Binary;
                        targetQuantity = Quantity.Binary;
                        isInverterFunctionalitySupported = true;
                    cpSMTGridSettings = new CPSMTGridSettings(gridName, gridOrder, helpKeyword, isBinaryGrid, isGlueLogicEnabled, isSourceObjectsAsRows, gridType, gridVisibility, sourceQuantity, targetQuantity, isInverterFunctionalitySupported);                                                            
                    // Source Device Types
                    cpSMTGridSettings.AddSourceModuleType(typeof(IFunctionBlock));
                    cpSMTGridSettings.AddSourceModuleType(typeof(ICompositeFunctionBlock));
                    cpSMTGridSettings.AddSourceModuleType(typeof(IHardwareModule));
                    cpSMTGridSettings.AddSourceModuleType(typeof(IGooseReceiveLogicalDevice));
                    // Target Device Types
                    cpSMTGridSettings.AddTargetModuleType(typeof(IDisplay));
                    // Boolean is the only GOOSE data type listed for this grid, whereas the Goose
                    // grid lists every type except Unknown and Struct.
                    cpSMTGridSettings.AddSourceGooseDataType(IEC61850DataType.Boolean);
                    break;
                    
                default:
                    // Reached only for a value outside the seven named members, such as an integer
                    // cast to CPSMTGridType. The message puts the value's name between two
                    // localized fragments.
                    throw new NotSupportedException(languageSupportObject.GetMessages("900606", cultureName) + cpSMTGridType.ToString() + languageSupportObject.GetMessages("900607", cultureName));
            }
            // A new settings object is built on every call, so asking twice for the same type
            // gives two objects with different GridIDs.
            return cpSMTGridSettings;
        }
        #endregion
    }
}
