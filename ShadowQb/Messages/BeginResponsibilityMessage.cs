/*
 * Carries the activity type and responsibility that MainViewModel uses to show a responsibility in
 * progress and pick a theme color; both arguments go through RequireNotNull before being stored.
 */
namespace Melvivex.Shadow.Messages
{
    using Client.Common.Enums;

    using Domain;

    using RalveVio.Core.CodeContracts;

    public class BeginResponsibilityMessage
    {
        public BeginResponsibilityMessage(ActivityType activityType, ResponsibilityBase responsibility)
        {
            activityType.RequireNotNull("activityType");
            responsibility.RequireNotNull("responsibility");

            ActivityType = activityType;
            Responsibility = responsibility;
        }

        public ResponsibilityBase Responsibility { get; set; }
        public ActivityType ActivityType { get; set; }
    }
}
