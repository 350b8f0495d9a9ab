/*
 * Binding converter that dims anything bound to a device status: a Normal status gives full
 * opacity, and any other status gives 0.3.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.App.Converters;

public class DeviceStatusToOpacityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null or non-DeviceStatus value is treated like Normal, so the element stays fully
        // opaque.
        if (value is not DeviceStatus state) 
        {
            return 1;
        }
        
        if (state == DeviceStatus.Online) 
        {
            return 1;
        }
        return 0.3;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not bool valueBool)
        {
            return null;
        }
        return !valueBool;
    }
}
