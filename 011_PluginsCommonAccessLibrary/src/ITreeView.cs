/*
 * Links a tree view to its view model, and lets a module create such views.
 */
namespace PluginsCommonAccessLibrary
{
	public interface ITreeView
	{
		ITreeViewModel ViewModel { get; }
	}

	public interface ITreeViewModule
	{
		ITreeView CreateView();
	}
}
