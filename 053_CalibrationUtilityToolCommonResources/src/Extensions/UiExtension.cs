using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace CalibrationUtilityTool.CommonResources.Extensions
{
    public static class UiExtension
    {
        /// <summary>
        /// Makes WPF re-query the CanExecute of the commands. CommandManager is WPF; it is only
        /// reached where the WPF runtime is present.
        /// </summary>
        public static void RaiseInvalidateRequerySuggested()
        {
            if (Type.GetType("System.Windows.Input.CommandManager, PresentationCore", false) != null)
                InvalidateRequerySuggested();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InvalidateRequerySuggested() => CommandManager.InvalidateRequerySuggested();
    }
}
