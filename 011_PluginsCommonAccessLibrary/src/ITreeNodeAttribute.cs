using System.ComponentModel;

namespace PluginsCommonAccessLibrary
{
	/// <summary>
	/// A tree node holding an editable typed value, with validation errors exposed through
	/// IDataErrorInfo.
	/// </summary>
	public interface ITreeNodeAttribute : ITreeNode, INotifyPropertyChanged, IDataErrorInfo
    {
        ITypableValue Value { get; set; }
    }
}
