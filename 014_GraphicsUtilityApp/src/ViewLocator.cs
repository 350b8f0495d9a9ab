/*
 * Finds the view for a view model by naming convention: ViewModels.XViewModel is shown by
 * Views.XView, or else by UserControls.XUserControl. Only view models match; a view model without
 * a view shows its type name.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App;

public class ViewLocator : IDataTemplate
{
    public Control? Build(object? data)
    {
        if (data is null)
            return null;

        var name = data.GetType().FullName!;
        var type = Type.GetType(name.Replace(".ViewModels.", ".Views.").Replace("ViewModel", "View"))
                   ?? Type.GetType(name.Replace(".ViewModels.", ".UserControls.").Replace("ViewModel", "UserControl"));

        if (type != null)
            return (Control)Activator.CreateInstance(type)!;

        return new TextBlock { Text = "Not Found: " + name };
    }

    public bool Match(object? data) => data is ViewModelBase;
}
