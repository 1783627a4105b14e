/*
 * Base for one-way mappers: Map rejects null arguments and hands both to the subclass's
 * ExecuteMapping, while MapFrom creates each output with its parameterless constructor and maps
 * into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public abstract class Mapper<TInput, TOutput> : IMapper<TInput, TOutput>
    {
        public void Map(TInput input, TOutput output)
        {
            input.RequireNotNull("input");
            output.RequireNotNull("output");

            this.ExecuteMapping(input, output);
        }

        protected abstract void ExecuteMapping(TInput input, TOutput output);

        public TOutput MapFrom(TInput input)
        {
            var result = Activator.CreateInstance<TOutput>();
            this.Map(input, result);
            return result;
        }

        public IEnumerable<TOutput> MapFrom(IEnumerable<TInput> input)
        {
            // Deferred: mapping runs only on enumeration, and each enumeration creates new
            // outputs.
            return input.Select(this.MapFrom);
        }
    }
}
