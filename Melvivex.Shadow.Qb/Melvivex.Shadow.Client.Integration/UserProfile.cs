/*
 * Pairs an identifier, fixed at construction, with a file path that callers may reassign later.
 */
namespace Melvivex.Shadow.Client.Integration
{
    public class UserProfile
    {

        public UserProfile(string id, string filePath) {
            Id = id;
            FilePath = filePath;
        }

        public string Id {get; private set; }

        public string FilePath {
            get;
            set;
        }
    }
}
