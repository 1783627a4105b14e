/*
 * Declares checking the QuickBooks installation and listing recently used files.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IQuickBooksConfigurationGateway
    {
        bool ValidateInstallation();

        IEnumerable<string> FindRecentFiles();
    }
}
