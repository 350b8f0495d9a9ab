// Stand-in for DevExpress.Mvvm (not served), written from the callers: Messenger.Default Register/Send.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Delivers a message to every action registered for exactly the message's type.
    /// </summary>
    public class Messenger
    {
        private readonly object _sync = new object();
        private readonly List<(object Recipient, Type MessageType, Delegate Action)> _registrations = new List<(object, Type, Delegate)>();

        public static Messenger Default { get; set; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_sync)
                _registrations.Add((recipient, typeof(TMessage), action));
        }

        public void Unregister(object recipient)
        {
            lock (_sync)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient));
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Delegate> actions;
            lock (_sync)
                actions = _registrations.Where(r => r.MessageType == typeof(TMessage)).Select(r => r.Action).ToList();
            foreach (Action<TMessage> action in actions)
                action(message);
        }
    }
}
