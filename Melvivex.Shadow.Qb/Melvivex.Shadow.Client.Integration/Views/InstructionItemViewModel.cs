/*
 * Immutable label and instruction pair for view binding. Null arguments become empty strings, and
 * the values are fixed after construction.
 */
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.Integration.Views
{
    public class InstructionItemViewModel : ObservableObject
    {
        public InstructionItemViewModel(string label, string instruction)
        {
            Label = label ?? string.Empty;
            Instruction = instruction ?? string.Empty;
        }

        public string Label { get; }
        public string Instruction { get; }
    }
}
