#region NameSpaces
using System;
#endregion

namespace DRAVEVIO.PCM.CP.SMTCapability.Enums
{
    #region Enum Documentation
    /// <summary>
    /// SMT Grid Types supported by CP Application
    /// </summary>
    #endregion
    public enum CPSMTGridType
    {
        #region BinaryInput
        /// <summary>
        /// Binary Input Grid
        /// </summary>
        BinaryInput,
        #endregion

        #region BinaryOutput
        /// <summary>
        /// Binary Output Grid
        /// </summary>
        BinaryOutput,
        #endregion
        
        #region AnalogInput
        /// <summary>
        /// Analog Input Grid
        /// </summary>
        AnalogInput,
        #endregion
        
        #region AnalogOutput
        /// <summary>
        /// Analog Output Grid
        /// </summary>
        AnalogOutput,
        #endregion
        
        #region Function
        /// <summary>
        /// Function Grid
        /// </summary>
        Function,
        #endregion
        
        #region Goose
        /// <summary>
        /// Goose Grid
        /// </summary>
        Goose,
        #endregion

        #region LED
        /// <summary>
        /// LED Managament Grid
        /// </summary>
        LED,
        #endregion
    }
}
