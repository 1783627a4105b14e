/*
 * Three read-write strings; Count is held as text, not as a number.
 */
namespace Melvivex.Shadow.Core.Shadow.ViewModels
{
    public interface ICommandGrid
    {
        string Header { get; set; }
        string Body { get; set; }
        string Count { get; set; }
    }
}
