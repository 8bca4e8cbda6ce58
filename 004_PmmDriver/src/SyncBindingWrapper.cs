/*
 * Relays change notifications for one named property of a source object as a change of its own
 * Value property. The notification is raised on the SynchronizationContext captured when the
 * wrapper was constructed. Value reads the source property through reflection each time it is
 * asked.
 */
using System.ComponentModel;
using System.Reflection;
using System.Threading;

namespace PmmDriver
{
    public class SyncBindingWrapper : INotifyPropertyChanged
    {
        // This is a wrapper around the event args and the entity model property
        // that raised the change.
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly INotifyPropertyChanged _source;
        private readonly PropertyInfo _property;
        private readonly SynchronizationContext _context;

        public SyncBindingWrapper(INotifyPropertyChanged source, string propertyName)
        {
            // If this runs on a thread with no SynchronizationContext, _context is null and the
            // first matching change with subscribers throws NullReferenceException.
            _context = SynchronizationContext.Current;
            _source = source;
            // An unknown name leaves _property null, and then any change event that reaches the
            // name check throws.
            _property = source.GetType().GetProperty(propertyName);
            source.PropertyChanged += OnSourcePropertyChanged;
        }

        void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handlers = PropertyChanged;
            if (handlers != null && e.PropertyName == _property.Name)
            {
                // Send blocks the source's thread until the handlers finish on the captured
                // context.
                _context.Send(state => handlers(this, new PropertyChangedEventArgs("Value")), null);
            }
        }

        public object Value
        {
            get { return _property.GetValue(_source, null); }
        }
    }
}
