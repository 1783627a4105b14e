/*
 * A node of an organisation tree: its id, name and depth.
 */
namespace Melvivex.Api
{
    using System;

    public class OrgNodeResource
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int Depth { get; set; }
    }
}
