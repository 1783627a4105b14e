namespace Melvivex.Api
{
    using System.Collections.Generic;

    /// <summary>
    /// Base for profile requests and responses; Password is set only on input.
    /// </summary>
    public class UserProfileBaseResource : Resource
    {
        /// <summary>
        /// The username of the new user. This should be the email address or a unique
        /// alphanumeric (i.e. not xxx@somedomain.com) representation of the user
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The password of the user.
        /// This field is not returned from melvivex
        /// for security reasons. It is solely used during
        /// sign-up and profile updates
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The First Name of the new user
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// The Last Name of the new user
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// The phone numbers associated with this contact. If specified, a full replacement
        /// of the existing phone numbers is done
        /// </summary>
        public List<NamedPhone> PhoneNumbers { get; set; }

        /// <summary>
        /// The emails associated with this contact. If specified, a full replacement
        /// of the existing emails is done
        /// </summary>
        public List<NamedEmail> Emails { get; set; }

        /// <summary>
        /// The security questions of the user and their corresponding answers. The answers are encrypted
        /// </summary>
        public List<SecurityQuestionResource> SecurityQuestions { get; set; }
    }
}
