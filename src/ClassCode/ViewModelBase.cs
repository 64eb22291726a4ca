using System.ComponentModel;

namespace FTPFileProcessing.ClassCode
{
    internal class ViewModelBase
    {
        //Property Changed Event Handler
        public event PropertyChangedEventHandler PropertyChanged;

        //Raise an Event for property changed
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Checking for null avoids an exception when no listener has subscribed yet.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
