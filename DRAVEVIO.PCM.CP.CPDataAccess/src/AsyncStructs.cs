using System;
using System.Data;


namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    #region Delegate

    // Function Def for Methods that accepts File URL as Argument
    public delegate DataSet AsyncDelegateFunctionDef(string fileName); // Function Def. Could be used for any function/method to be executed async

    #endregion Delegate
}
