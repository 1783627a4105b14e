/*
 * States of a QbSession: Ready when built, Open after Connect, Closed after Dispose.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    public enum QbSessionStatus
    {
        Ready,
        Open,
        Closed
    }
}
