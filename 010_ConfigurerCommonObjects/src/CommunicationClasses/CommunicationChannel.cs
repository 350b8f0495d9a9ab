namespace Configurer.CommonObjects.CommunicationClasses
{  
    /// <summary>
    /// Channels are equal when their titles match. Id and Priority are ignored.
    /// </summary>
    public class CommunicationChannel
    {
        private readonly string _title;

        /// <summary>
        /// Priority defaults to 255, the lowest.
        /// </summary>
        public CommunicationChannel(string title, object id, byte priority = 255)
        {
            _title = title;
            Priority = priority;
            Id = id;
        }

        /// <summary>
        /// Device name, for example, "Port 1".
        /// </summary>
        public string Title { get { return _title; } }

        /// <summary>
        /// Device identifier, for example, PortName. 
        /// </summary>
        public object Id { get; private set; }
        
        /// <summary>
        /// 0 - high priority and 255 - low priority.
        /// </summary>
        public byte Priority { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as CommunicationChannel;
            if (other == null)
                return false;

            return _title == other.Title;
        }

        public override int GetHashCode()
        {
            // Title must not be null, or hashing throws.
            return _title.GetHashCode();
        }
    }
}
