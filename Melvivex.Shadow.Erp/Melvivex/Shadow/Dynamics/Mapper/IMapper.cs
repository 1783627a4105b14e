/*
 * Maps a sequence of inputs to outputs; TInput is contravariant.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public interface IMapper<in TInput, TOutput>
    {
        IEnumerable<TOutput> MapFrom(IEnumerable<TInput> input);
    }
}
