namespace RalveVio.Core
{
    /// <summary>
    /// The user names recently signed in with, newest first, offered at the sign-in prompt.
    /// </summary>
    public interface IRecentUserNamesStore
    {
        string[] GetRecentUserNames();

        void SaveRecentUserNames(string[] userNames);

        void AddRecentUserName(string userName);
    }
}
