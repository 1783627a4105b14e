/*
 * Holds the workflow activities to show before a responsibility starts, and raises
 * StartResponsibility when its command runs; the constructor rejects a null list, but the setter
 * does not check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Domain;

namespace Melvivex.Shadow.ViewModels
{
    public class StartResponsibilityViewModel
    {
        public StartResponsibilityViewModel(List<WorkflowActivityViewModel> workflowActivities)
        {
            workflowActivities.RequireNotNull("workflowActivities");
            WorkflowActivities = workflowActivities;
        }

        public event EventHandler StartResponsibility;

        public List<WorkflowActivityViewModel> WorkflowActivities { get; set; }
        public ICommand StartResponsibilityCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // With no subscribers the command does nothing; otherwise every handler
                        // receives this instance as sender and empty event args.
                        if (StartResponsibility == null)
                            return;
                        StartResponsibility(this, EventArgs.Empty);
                    }
                );
            }
        }
    }
}
