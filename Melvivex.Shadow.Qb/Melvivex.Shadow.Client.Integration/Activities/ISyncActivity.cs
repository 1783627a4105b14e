/*
 * A disposable sync activity that has a name and a title, runs asynchronously, reports whether it
 * is running and supplies its menu view model.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.Client.Integration.Activities
{
    public interface ISyncActivity : IDisposable
    {
       string Name { get; set; }
       string Title { get; set; }
       Task ExecuteAsync();
       bool IsActivityInProgress { get; }
       ActivityViewModel ToolMenu();
    }
}
