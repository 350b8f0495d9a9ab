/*
 * Picks the row template of a parameter by its view model's class name among the keyed
 * templates declared inside the selector in markup.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Metadata;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.UserControls.DataTemplateSelectors;

public class ParameterUserControlDataTemplateSelector : IDataTemplate
{
    [Content]
    public Dictionary<string, IDataTemplate> AvailableTemplates { get; } = new();

    public Control? Build(object? param) =>
        param != null && AvailableTemplates.TryGetValue(param.GetType().Name, out var template)
            ? template.Build(param)
            : null;

    public bool Match(object? data) => data is ParameterViewModel && AvailableTemplates.ContainsKey(data.GetType().Name);
}
