/*
 * Three read-only texts: a creation prompt, its confirmation check text, and a title.
 */
namespace Melvivex.Shadow.Core.Shadow.Resources
{
    public interface IERPStringResources
    {
        string CreateSyncDbObjectsPrompt { get; }

        string CreateSyncDbObjectsConfirmCheckText { get; }

        string ErpTitle { get; }
    }
}
