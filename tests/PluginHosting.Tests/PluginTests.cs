using System.ComponentModel.Composition.Hosting;
using Configurer.CommonObjects.Interfaces;
using FluentAssertions;
using Xunit;

namespace PluginHosting.Tests;

public class PluginTests
{
    [Fact]
    public void Compose()
    {
        using var container = new CompositionContainer(new TypeCatalog(typeof(RenroRel.MainCommunication)));
        var c = container.GetExportedValues<ICommunication>().Single();
        c.Title.Should().NotBeNull();
    }
}
