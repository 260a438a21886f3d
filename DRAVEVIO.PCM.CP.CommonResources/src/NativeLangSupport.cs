using System.Text;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using System.Globalization;
using System.Resources;
using System.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace DRAVEVIO.PCM.CP.CommonResources
{
    public class NativeLangSupport : INativeLangSupport
    {
        #region INativeLangSupport Members
        private ResourceManager _resMan;  //Provides convenient access to culture resources at run-time.
        private CultureInfo _culInfo;
        public static string _pcmCulture;
        private static CultureInfo _systemCulture;
        private ResourceManager _fileBasedResourceManager = null;
        public NativeLangSupport() { }
        
        public NativeLangSupport(string baseFile, string resourceDirectoryPath)
        {
            _fileBasedResourceManager = ResourceManager.CreateFileBasedResourceManager(baseFile, resourceDirectoryPath ,null) ;
        }
        /// <summary>
        /// Retrieves Messages from the resource file according to the id provided
        /// </summary>
        /// <param name="id">The id under which the message is stored</param>
        /// <returns></returns>
        public string GetMessages(string id, string currentCulture)
        {
            // A new manager and culture are built on every call; an unknown culture name makes the
            // CultureInfo constructor throw.
            _resMan = new ResourceManager("DRAVEVIO.PCM.CP.CommonResources.Resources.CPMessages",GetType().Assembly);
            _culInfo = new CultureInfo(currentCulture);
            return _resMan.GetString(id, _culInfo);
        }

        public string GetResourceString(string name)
        {
            try
            {
                // Any failure, including a manager never created by the parameterless constructor,
                // is reported as null.
                return _fileBasedResourceManager.GetString(name);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the Current Culture of the NSO.
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        public string GetCurrentCulture(IPCMNavigatorStructureObject nso)
        {
            PropertyDescriptorCollection props = nso.PCMObjectType.GetProperties(nso);
            // The property set comes from nso but is read against its PCMObjectType. The result is
            // also stored in the static field, so it is shared by every instance.
            _pcmCulture = props["CurrentCultureName"].GetValue(nso.PCMObjectType).ToString();
            return _pcmCulture;
        }

        public string StringToUTFBytes(string unicodeString)
        {
            char[] charArray;
            Int32 unicode=0;
            string utfBytes = string.Empty;
            
            // Works on UTF-16 code units, so a surrogate pair becomes two separate escapes.
            charArray = unicodeString.ToCharArray();
            
            foreach (char ch in charArray)
            {
                //Takes each unicode character and converts it to int32.
                unicode = Convert.ToInt32(ch);
                
                //Append its hexadecimal value to the string, prefixed by '\x'
                utfBytes = utfBytes + @"\" + "x" + unicode.ToString("X");
            }
            return utfBytes;
        }

        public string UTFBytesToSting(string utfByteString)
        {
            char[] unicode;
            string[] pieces;

            //The string is seperated by '\' using 'split' as delimiter.
            pieces = utfByteString.Split(Path.DirectorySeparatorChar);
            // Every piece before the first backslash is dropped, so "\x41\x42" gives three pieces
            // and a two-char buffer. Input must start with the separator.
            unicode = new char[pieces.Length - 1];
            for (int i=1;i<pieces.Length;i++)
            {
                //The 'xnn' is replaced by nn, 
                //nn is changed to the corresponding unicode character and added to a char buffer.
                unicode[i-1] = (char)Convert.ToInt32(pieces[i].Remove(0, 1), 16);
            }
            
            //The buffer with the unicode charcacters are converted to string.
            return new string(unicode);
        }

        private string GetIEDInfo(IPCMNavigatorStructureObject nso)
        {
            // Throws if the Dso has no TerminalVersion value; the result is not used.
            string terminalVersion = nso.Dso.GetPropertyValue("TerminalVersion").ToString();
            PropertyDescriptorCollection props = nso.PCMObjectType.GetProperties(nso);
            return props["Name"].GetValue(nso.PCMObjectType).ToString();
        }

        #endregion

        public static CultureInfo SystemCulture
        {
            get
            {
                return _systemCulture;
            }
            set
            {
                _systemCulture = value;
            }
        }
    }
}
