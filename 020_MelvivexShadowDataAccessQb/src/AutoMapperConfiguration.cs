using AutoMapper;
using Melvivex.Shadow.Core.Crosscutting.Extensions;
using Melvivex.Shadow.Core.DataAccess.Qb.Mappings;
using Melvivex.Shadow.DataAccess.Qb.Mappings;
using Melvivex.Shadow.Domain.Qb.Entities;
using Melvivex.Shadow.Domain.Sync.Entities;
using RalveVio.Core.DataAccess.Mappings;

namespace Melvivex.Shadow.DataAccess.Qb
{
    public partial class AutoMapperConfiguration : Profile
    {
        /// <summary>
        /// QuickBooks accepts at most 20 characters in a receipt RefNumber, so longer reference
        /// numbers must not be sent as is.
        /// </summary>
        const int QuickBooksMaximumReceiptRefNumCharacters = 20;
    }
}
