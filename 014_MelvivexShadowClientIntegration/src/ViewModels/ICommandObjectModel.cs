namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    /// <summary>
    /// None marks no system.
    /// </summary>
    public enum CommunicatingSystem { None, Melvivex, QuickBooks};

    public enum EmailValidStatus { NotSet, Valid, Invalid}
}
