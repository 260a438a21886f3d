/*
 * Builds a tree of parameter menus in which each node holds a name, a caption and a linked
 * parameter, keeps its children in a list and points back to its parent. Children are attached
 * through AddMenu, which also sets the child's parent, so the tree can be walked down through
 * Menus and up through Parent.
 */
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.PCM.CP.TypeData.Classes.PST
{
    public class Menu : IParameterMenu
    {
        #region Private Properties
        private string _name;
        private string _caption;        
        private string _linkedParam;       
        private IParameterMenu _parentMenu;
        private List<Menu> _paramMenus;
        private String _menuId;
        #endregion

        #region Constructor
        public Menu(String MenuId, string Name, string Caption, String LinkedParam, IParameterMenu Menu, IParameterMenu ParentMenu)
        {
            // The child list starts empty, so Menus returns an empty array until AddMenu is
            // called.
            _paramMenus = new List<Menu>();
            _menuId = MenuId;
            _name = Name;
            _caption = Caption;
            _linkedParam = LinkedParam;
            _parentMenu = ParentMenu;
        }
        #endregion

        #region Public Properties

        public string Name
        {
            get { return _name; }
        }

        public string Caption
        {
            get { return _caption; }
        }

        public string LinkedParameter
        {
            get { return _linkedParam; }
        }

        #endregion

        #region Public Methods

        public void AddMenu(Menu menu)
        {
            _paramMenus.Add(menu);
            // This overwrites the parent given to the child's constructor. Adding the same menu to
            // two parents lists it under both, but it points only to the last one.
            menu.Parent = (IParameterMenu)this;
        }

        #endregion



        #region IParameterMenu Members

        public IParameterMenu[] Menus
        {
            get
            {
                // ToArray builds a new array, so callers that change it do not alter the stored
                // children.
                return _paramMenus.ToArray();
            }
        }

        public IParameterMenu Parent
        {
            get
            {
                return _parentMenu;
            }
            set
            {
                _parentMenu = value;
            }
        }

        #endregion
    }
}
