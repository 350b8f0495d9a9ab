using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

namespace Calibration.Tests
{
    /// <summary>
    /// Where WPF is absent (Linux), the POCO proxies of the view models still need the WPF types named in
    /// member signatures (ImageSource, KeyEventArgs); they are given here as empty types. No test uses them.
    /// </summary>
    internal static class WpfSignatureTypes
    {
        [ModuleInitializer]
        internal static void Register()
        {
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                if (name.Name != "PresentationCore")
                    return null;
                var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("PresentationCore") { Version = name.Version }, AssemblyBuilderAccess.Run);
                var module = assembly.DefineDynamicModule("PresentationCore");
                module.DefineType("System.Windows.Media.ImageSource", TypeAttributes.Public | TypeAttributes.Abstract).CreateType();
                module.DefineType("System.Windows.Input.KeyEventArgs", TypeAttributes.Public, typeof(EventArgs)).CreateType();
                return assembly;
            };
        }
    }
}
