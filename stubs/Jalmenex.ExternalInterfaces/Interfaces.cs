// Stand-in for the configurator's plug-in interfaces (Jalmenex.ExternalInterfaces): what a node of the project tree offers.
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

namespace Jalmenex.ExternalInterfaces.Interfaces
{
    /// <summary>
    /// The model behind a tree node; IsModified marks unsaved changes.
    /// </summary>
    public interface IModelInfo
    {
        bool IsModified { get; set; }
    }

    /// <summary>
    /// The outcome of checking a node's data: Success (null) when valid, else a result with the
    /// message to show.
    /// </summary>
    public class ValidationResult
    {
        public static readonly ValidationResult Success = null;

        public ValidationResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }

    /// <summary>
    /// What the configurator shows for a tree node: a top panel above a content panel.
    /// </summary>
    public interface INodeContainer : IDisposable
    {
        Control TopControl { get; }

        Control Content { get; }

        NTreeNode GetTreeNode();

        IModelInfo GetModelInfo();

        ValidationResult ValidateData();
    }
}
