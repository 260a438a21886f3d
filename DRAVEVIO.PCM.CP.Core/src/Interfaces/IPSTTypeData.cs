/*
 * Declares two lookups keyed by a navigator object: a menu and an array of parameter type data.
 */
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface IPSTTypeData
    {
        object GetMenu(object NSO);

        object[] GetParameterTypeData(object NSO);
    }
}
