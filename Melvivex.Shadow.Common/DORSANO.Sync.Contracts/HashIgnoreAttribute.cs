/*
 * Marker attribute; SyncHashService leaves properties that carry it out of the hash.
 */
using System;

namespace DORSANO.Sync.Contracts
{
    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple= false)]
    public sealed class HashIgnoreAttribute : Attribute
    {
    }
}
