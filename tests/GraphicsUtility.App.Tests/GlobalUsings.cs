global using FluentAssertions;
global using Avalonia.LogicalTree;
global using Xunit;
