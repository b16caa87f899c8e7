using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Halos.CommonTools
{
    /// <summary>
    /// Mono's WinForms simple bindings refresh a control only through a "&lt;Property&gt;Changed"
    /// event found with TypeDescriptor.GetEvents, and ignore INotifyPropertyChanged. Given to an
    /// INotifyPropertyChanged type with [TypeDescriptionProvider], this adds such an event for each
    /// of its properties, raised whenever PropertyChanged names that property.
    /// </summary>
    public class PropertyChangedEventsProvider : TypeDescriptionProvider
    {
        public PropertyChangedEventsProvider() : base(TypeDescriptor.GetProvider(typeof(object)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new ChangedEventsDescriptor(base.GetTypeDescriptor(objectType, instance), objectType);
        }

        private class ChangedEventsDescriptor : CustomTypeDescriptor
        {
            private readonly Type _type;

            public ChangedEventsDescriptor(ICustomTypeDescriptor parent, Type type) : base(parent)
            {
                _type = type;
            }

            public override EventDescriptorCollection GetEvents()
            {
                return GetEvents(null);
            }

            public override EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                EventDescriptorCollection events = base.GetEvents(attributes);
                List<EventDescriptor> all = events.Cast<EventDescriptor>().ToList();
                foreach (PropertyDescriptor property in GetProperties())
                {
                    if (events.Find(property.Name + "Changed", false) == null)
                        all.Add(new ChangedEvent(_type, property.Name));
                }
                return new EventDescriptorCollection(all.ToArray());
            }
        }

        private class ChangedEvent : EventDescriptor
        {
            // The PropertyChanged handlers made for each component, to take them off again.
            private static readonly ConditionalWeakTable<object, Dictionary<Tuple<string, Delegate>, PropertyChangedEventHandler>> Hooks =
                new ConditionalWeakTable<object, Dictionary<Tuple<string, Delegate>, PropertyChangedEventHandler>>();

            private readonly Type _componentType;
            private readonly string _propertyName;

            public ChangedEvent(Type componentType, string propertyName) : base(propertyName + "Changed", null)
            {
                _componentType = componentType;
                _propertyName = propertyName;
            }

            public override Type ComponentType
            {
                get { return _componentType; }
            }

            public override Type EventType
            {
                get { return typeof(EventHandler); }
            }

            public override bool IsMulticast
            {
                get { return true; }
            }

            public override void AddEventHandler(object component, Delegate value)
            {
                EventHandler handler = (EventHandler)value;
                PropertyChangedEventHandler hook = (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _propertyName)
                        handler(sender, EventArgs.Empty);
                };
                Hooks.GetOrCreateValue(component)[Tuple.Create(_propertyName, value)] = hook;
                ((INotifyPropertyChanged)component).PropertyChanged += hook;
            }

            public override void RemoveEventHandler(object component, Delegate value)
            {
                Dictionary<Tuple<string, Delegate>, PropertyChangedEventHandler> hooks;
                PropertyChangedEventHandler hook;
                Tuple<string, Delegate> key = Tuple.Create(_propertyName, value);
                if (!Hooks.TryGetValue(component, out hooks) || !hooks.TryGetValue(key, out hook))
                    return;
                hooks.Remove(key);
                ((INotifyPropertyChanged)component).PropertyChanged -= hook;
            }
        }
    }
}
