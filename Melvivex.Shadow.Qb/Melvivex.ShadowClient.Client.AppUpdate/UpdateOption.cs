/*
 * Describes one selectable update choice, identified by its key. The display message plays no part
 * in identity: equality and hashing use only the key.
 */
namespace Melvivex.ShadowClient.Client.AppUpdate
{
    public class UpdateOption
    {
        private readonly string _key;

        public UpdateOption(string key)
        {
            _key = key;
        }

        public string Key
        {
            get { return _key; }
        }

        public string Message { get; set; }

        public override int GetHashCode()
        {
            return _key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime types must match, so an instance of a derived type never equals a
            // plain UpdateOption with the same key.
            return obj.GetType() == GetType() && Equals((UpdateOption)obj);
        }

        private bool Equals(UpdateOption other)
        {
            return _key == other.Key;
        }
    }
}
