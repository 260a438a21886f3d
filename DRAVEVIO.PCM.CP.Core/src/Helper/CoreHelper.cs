/*
 * Looks up a facade by name in a shared DataSet and returns the identity parts needed to load its
 * assembly. FacadeAssemblyDetails must be assigned before the lookup, or reading its Tables throws
 * NullReferenceException.
 */
using System;
using System.Linq;
using System.Reflection;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Data;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.Core.Helper
{
    public static class CoreHelper
    {
        private static DataSet _facadeAssemblyDetails;
        public static string[] GetClassAndAssemblyDetails(string facadeName)
        {
            // Doubling single quotes keeps a name that contains a quote literal inside the
            // DataTable.Select filter; a null name becomes empty.
            string escapedFacadeName = (facadeName ?? string.Empty).Replace("'", "''");
            DataRow[] facadeRow = FacadeAssemblyDetails.Tables["Facade"].Select("Name='" + escapedFacadeName + "'");
            string[] AssemblyDetail = new string[5];
            // AssemblyName must contain a comma: part 0 fills slot 0 and part 1 fills slot 1. With
            // no comma, index 1 throws IndexOutOfRangeException, as does facadeRow[0] when no row
            // matches.
            AssemblyDetail[0] = facadeRow[0]["AssemblyName"].ToString().Split(',')[0];
            AssemblyDetail[1] = facadeRow[0]["AssemblyName"].ToString().Split(',')[1];
            AssemblyDetail[2] = facadeRow[0]["AssemblyVersion"].ToString();
            AssemblyDetail[3] = facadeRow[0]["PublicKeyToken"].ToString();
            AssemblyDetail[4] = facadeRow[0]["Culture"].ToString();
            return AssemblyDetail;


        }
        public static DataSet FacadeAssemblyDetails
        {
            get
            {
                return _facadeAssemblyDetails;
            }
            set
            {
                _facadeAssemblyDetails = value;
            }
        }

    }
}
