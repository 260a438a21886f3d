/*
 * Holds the elements of one enumeration type in insertion order and translates between an
 * element's Guid id, its integer index and its text value. Elements are appended through
 * AddElement, and every lookup scans the list from the start and returns the first match, so when
 * two elements share an id, index or value, the one added earliest wins. A lookup with no match
 * returns a default instead of throwing: 0, an all-zero Guid, or an empty string.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.CP.TypeData.Enums
{
    /// <summary>
    /// this class describes an enumeration type
    /// </summary>
    public class TypeEnum : ITypeEnumList
    {
        /// <summary>
        /// Insertion order decides which element a lookup finds when keys repeat.
        /// </summary>
        private readonly List<EnumElement> _enumsList;

        /// <summary>
        /// this is the constructor of an enumeration type
        /// </summary>
        public TypeEnum()
        {
            _enumsList = new List<EnumElement>();
        }
        public int GetIndex(Guid objectId)
        {
            int index = 0;
            foreach (EnumElement enumElement in _enumsList)
            {
                if (enumElement.Id == objectId)
                {
                    index = enumElement.Index;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// String == compares ordinally and case-sensitively, so "Red" does not match "red", and a
        /// null name matches only an element whose Value is null.
        /// </summary>
        public int GetIndex(string name)
        {
            int index = 0;
            foreach (EnumElement enumElement in _enumsList)
            {
                if (enumElement.Value == name)
                {
                    index = enumElement.Index;
                    break;
                }
            }
            return index;
        }

        public Guid GetObjectId(int enumIndex)
        {
            Guid objectId = new Guid();
            foreach (EnumElement enumElement in _enumsList)
            {
                if (enumElement.Index == enumIndex)
                {
                    objectId = enumElement.Id;
                    break;
                }
            }
            return objectId;
        }

        public string GetTextValue(Guid objectId)
        {
            string value = string.Empty;
            foreach (EnumElement enumElement in _enumsList)
            {
                if (enumElement.Id == objectId)
                {
                    value = enumElement.Value;
                    break;
                }
            }
            return value;
        }

        public string GetTextValue(int enumIndex)
        {
            string value = string.Empty;
            foreach (EnumElement enumElement in _enumsList)
            {
                if (enumElement.Index == enumIndex)
                {
                    value = enumElement.Value;
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// ToArray builds a new array on each call, so changing the returned array does not change
        /// the stored list.
        /// </summary>
        public EnumElement[] Enums
        {
            get { return _enumsList.ToArray(); }
        }

        /// <summary>
        /// Elements are appended without checks, so a repeated id, index or value stays in the list
        /// but is shadowed in lookups by the earlier element.
        /// </summary>
        public void AddElement(EnumElement element)
        {
            _enumsList.Add(element);
        }
    }
}
