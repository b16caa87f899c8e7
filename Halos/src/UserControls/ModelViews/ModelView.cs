using System.ComponentModel;
using Halos.CommonTools;

namespace Halos.UserControls.ModelViews
{
    /// <summary>
    /// Base of the screens' model views: holds the application context and raises
    /// PropertyChanged so the bound controls refresh (under Mono through the Changed events the
    /// provider adds).
    /// </summary>
    [TypeDescriptionProvider(typeof(PropertyChangedEventsProvider))]
    public abstract class ModelView : INotifyPropertyChanged
    {
        public virtual HalosContext Context { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
