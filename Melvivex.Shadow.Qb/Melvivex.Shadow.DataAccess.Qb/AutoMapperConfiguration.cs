/*
 * Declares a 20-character limit constant within this partial AutoMapper profile.
 */
using AutoMapper;

namespace Melvivex.Shadow.DataAccess.Qb
{
    public partial class AutoMapperConfiguration : Profile
    {
        const int QuickBooksMaximumReceiptRefNumCharacters = 20;
    }
}
