/*
 * Hosts DrawingVisual objects inside a WPF FrameworkElement so they can be rendered. Callers add,
 * remove or clear visuals through the public methods, and every one of these edits a single
 * VisualCollection. WPF then reads that collection through VisualChildrenCount and GetVisualChild
 * when it walks the visual tree.
 */
using System.Windows;
using System.Windows.Media;
using System;
namespace Ever
{
    public class MyVisualHost : FrameworkElement
    {
        #region Private Fields
        private VisualCollection _children;
        #endregion Private Fields
        #region Public Constructors
        public MyVisualHost()
        {
            // Passing this element as the parent means each visual added to the collection becomes
            // a visual child of this element.
            _children = new VisualCollection(this);
        }
        #endregion Public Constructors
        #region Public Methods
        public void AddChildren(DrawingVisual v)
        {
            _children.Add(v);
        }
        public void Clear()
        {
            _children.Clear();
        }
        public void RemoveChildren(DrawingVisual v)
        {
            _children.Remove(v);
        }
        #endregion Public Methods
        #region Protected Properties
        protected override int VisualChildrenCount
        {
            // this muet be implemented in order to work
            get
            {
                return _children.Count;
            }
        }
        #endregion Protected Properties
        #region Protected Methods
        protected override Visual GetVisualChild(int index)
        {
            // this must be implemented in order to work
            if (index < 0 || index >= _children.Count)
            {
                // With three children, the valid indexes are 0 to 2, so an index of 3 or -1 throws
                // here.
                throw new ArgumentOutOfRangeException();
            }
            return _children[index];
        }
        #endregion Protected Methods
    }
}
