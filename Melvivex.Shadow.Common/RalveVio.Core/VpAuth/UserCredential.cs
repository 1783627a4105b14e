namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// The user name and password entered at the sign-in prompt.
    /// </summary>
    public class UserCredential
    {
        public UserCredential(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }

        public string Password { get; private set; }
    }
}
