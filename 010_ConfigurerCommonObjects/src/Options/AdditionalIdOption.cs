using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.Options
{
    /// <summary>
    /// Catalogue option carrying an extra identifier. Equality and hash code depend only on Id. A
    /// null Id hashes to 0, and Name is fixed.
    /// </summary>
    [DataContract]
    public class AdditionalIdOption : IOption
    {
        [DataMember]
        public object Id { get; private set; }

        public AdditionalIdOption(object id)
        {
            Id = id;
        }

        public override bool Equals(object obj)
        {
            var other = obj as AdditionalIdOption;
            if (other != null)
                return Equals(other);

            return false;
        }

        protected bool Equals(AdditionalIdOption other)
        {
            // Static object.Equals treats two null Ids as equal, and one null as unequal.
            return Equals(Id, other.Id);
        }

        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }

        public string Name { get { return "AdditionalIdOption"; } }
    }
}
