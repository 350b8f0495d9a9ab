global using FluentAssertions;
global using Avalonia.LogicalTree;
global using Xunit;
global using System.Reactive.Linq;
