/*
 * Keeps the pages of one display in a private list that only CreatePage adds to and RemovePage
 * takes from, and hands callers an array snapshot through Pages. The display's type is one field
 * read both by DisplayType and by GetTypeDescriptor, so setting either one changes what the other
 * returns. Name, comment, ids and symbol library are plain stored values with no checks.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    /// <summary>
    /// A local HMI display that owns the pages created through it, kept in creation order.
    /// </summary>
    public class CPDisplay : IDisplay
    {
        string _name;
        string _comment;
        Guid _objectId;
        string _customerName;
        string _description;
        LHMISymbolLibrary _symbolLibrary;
        IDisplayType _displayType;
        /// <summary>
        /// Insertion order is the order Pages returns, so a page removed and created again goes to
        /// the end.
        /// </summary>
        List<IDisplayPage> _pages;

        public CPDisplay()
        {
            _pages = new List<IDisplayPage>();
        }

        public IDisplayPage[] Pages
        {
            get
            {
                // This returns a copy. Pages are added only through CreatePage.
                return _pages.ToArray();
            }
        }

        /// <summary>
        /// The new page gets an empty caption; the caller fills its id and text.
        /// </summary>
        public IDisplayPage CreatePage(int pageType)
        {
            DisplayPage page = new DisplayPage(pageType);
            page.PageCaption = new DisplayCaption();
            _pages.Add(page);
            return page;
        }

        public void RemovePage(IDisplayPage page)
        {
            // List.Remove drops the first entry equal to the given page; a page not in the list
            // leaves it unchanged and raises no error.
            _pages.Remove(page);
        }

        public LHMISymbolLibrary SymbolLibrary { get => _symbolLibrary; set => _symbolLibrary = value; }

        public IDisplayType GetTypeDescriptor()
        {
            // Returns the same field that DisplayType sets, which is null until it is set.
            return _displayType;
        }

        public IDisplayType DisplayType { get => _displayType; set => _displayType = value; }

        public string Comment { get => _comment; set => _comment = value; }
        public string CustomerName { get => _customerName; set => _customerName = value; }
        public string Description { get => _description; set => _description = value; }
        public string Name { get => _name; set => _name = value; }
        public Guid ObjectId { get => _objectId; set => _objectId = value; }

        public void Remove()
        {
            throw new Exception("The method is not implemented.");
        }

        public void AddAspect(IAspect aspect)
        {
            throw new Exception("The method is not implemented.");
        }

        public IAspect[] GetAllAspects()
        {
            throw new Exception("The method is not implemented.");
        }

        public IAspect[] GetAllAspectsOfType(Type aspectInterfaceType)
        {
            throw new Exception("The method is not implemented.");
        }

        public void RemoveAspect(IAspect aspect)
        {
            throw new Exception("The method is not implemented.");
        }
    }
}
