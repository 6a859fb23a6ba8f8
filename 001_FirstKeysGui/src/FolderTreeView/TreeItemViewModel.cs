/*
 * Base class for nodes in the folder tree. It holds the name, selection state and expansion state,
 * and raises PropertyChanged when any of them changes, so bound tree items stay in sync. Each
 * setter raises the event only when the value actually differs, which avoids redundant
 * notifications and binding loops.
 */
using System;
using System.ComponentModel;

namespace FirstKeysGui.FolderTreeView
{
    public abstract class TreeItemViewModel : INotifyPropertyChanged
    {
        #region Attributes
        private string _name;
        private bool _isSelected = false;
        private bool _isExpanded = false;
        #endregion

        #region Properties
        public string Name
        {
            get
            {
                return _name;
            }
            // Only subclasses can set the name, which they do in their constructors.
            protected set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// The default has no image and rejects assignment with NotSupportedException. Only a
        /// subclass that overrides both accessors, like ItemViewModel, accepts an assigned image.
        /// </summary>
        public virtual object Image
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; otherwise raises the event with this node as
        /// sender.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
