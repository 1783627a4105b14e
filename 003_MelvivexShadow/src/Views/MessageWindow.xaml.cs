namespace Melvivex.Shadow.Views
{
    public enum MessageWindowStyle
    {
        Ok,
        YesNo,
        CustomOk,
    }
}
