using JetBrains.Annotations;

namespace Melvivex.Shadow.Core.Services
{
    /// <summary>
    /// Callers must set both properties, since each is marked not-null.
    /// </summary>
    public class DsnInfo
    {
        public DsnInfo()
        {
        }

        /// <summary>   Gets or sets the name. </summary>
        /// <value> The name. </value>
        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public string SqlPath { get; set; }
    }
}
