// Stand-in for Crownwood.DotNetMagic.Controls.WizardPageCollection: the ordered pages of a WizardControl
// (Add, Clear, RemoveAt, Count as the wizard uses them); the control follows every change.
using System.Collections;

namespace Crownwood.DotNetMagic.Controls
{
    public class WizardPageCollection : CollectionBase
    {
        private readonly WizardControl _owner;

        internal WizardPageCollection(WizardControl owner)
        {
            _owner = owner;
        }

        public int Add(WizardPage page)
        {
            return List.Add(page);
        }

        internal WizardPage this[int index]
        {
            get { return (WizardPage)List[index]; }
        }

        internal int IndexOf(WizardPage page)
        {
            return List.IndexOf(page);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            _owner.PagesChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            _owner.PagesChanged();
        }

        protected override void OnClearComplete()
        {
            _owner.PagesChanged();
        }
    }
}
