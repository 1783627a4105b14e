/*
 * Maps a whole input sequence to outputs; variance allows widening both types.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Services
{
    public interface IMapper<in TInput, out TOutput>
    {
        IEnumerable<TOutput> MapFrom(IEnumerable<TInput> input);
    }
}
