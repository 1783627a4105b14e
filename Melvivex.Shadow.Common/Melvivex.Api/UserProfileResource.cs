namespace Melvivex.Api
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Adds roles, onboarding steps and the session to the shared profile fields.
    /// </summary>
    public class UserProfileResource : UserProfileBaseResource
    {
        /// <summary>
        /// 'This Editable element of the UserProfile class has been superseded by
        /// UserAccountProfileRepresentationT.AssociatedCompanies CompanyProfiles`
        /// </summary>
        [Obsolete("Use UserAccountProfileResource.AssociatedCompanies")]
        public List<CompanyProfileResource> CompanyProfiles { get; set; }

        /// <summary>
        /// This element of the UserProfile class has been superseded by the `OnboardingSteps` properties on Tenant Profile and User Profile
        /// </summary>
        public List<OnboardingStepResource> OnboardingSteps { get; set; }

        public SessionResource Session { get; set; }

        /// <summary>
        /// Array of role names; null means not supplied.
        /// </summary>
        public string[] Roles { get; set; }
    }
}
