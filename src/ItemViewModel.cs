/*
 * A bindable item that holds a page address and three lines of text. Each setter stores a new
 * value only when it differs from the current one, then raises PropertyChanged with the property's
 * name so bound controls refresh. Assigning an equal value changes nothing and raises no event.
 */
using System;
using System.ComponentModel;

namespace MetroSnake
{
    public class ItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// PageUri starts as an empty string, while the three text lines start as null.
        /// </summary>
        private string _pageUri = String.Empty;
        public string PageUri 
        {
            get
            {
                return _pageUri;
            }
            set
            {
                // String != compares by value, so assigning an equal string raises no
                // notification.
                if (value != _pageUri)
                {
                    _pageUri = value;
                    NotifyPropertyChanged("PageUri");
                }
            }
        }

        private string _lineOne;
        public string LineOne
        {
            get
            {
                return _lineOne;
            }
            set
            {
                if (value != _lineOne)
                {
                    _lineOne = value;
                    NotifyPropertyChanged("LineOne");
                }
            }
        }

        private string _lineTwo;
        public string LineTwo
        {
            get
            {
                return _lineTwo;
            }
            set
            {
                if (value != _lineTwo)
                {
                    _lineTwo = value;
                    NotifyPropertyChanged("LineTwo");
                }
            }
        }

        private string _lineThree;
        public string LineThree
        {
            get
            {
                return _lineThree;
            }
            set
            {
                if (value != _lineThree)
                {
                    _lineThree = value;
                    NotifyPropertyChanged("LineThree");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify Silverlight that a property has changed.
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
