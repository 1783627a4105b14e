/*
 * Plain data holder pairing a name with an SQL path.
 */
namespace Melvivex.Shadow.Service
{
    public class DsnInfo
    {
        public string Name { get; set; }
        public string SqlPath { get; set; }
    }
}
