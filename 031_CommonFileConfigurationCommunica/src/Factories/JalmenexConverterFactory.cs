/*
 * Chooses the converter that moves a parameter's value to and from the Jalmenex wire format. The
 * choice depends on two things: the element type worked out by ParameterFactory, and the data type
 * object attached to the parameter's Jalmenex communication. The element type picks a case. Within
 * that case the concrete data type class picks the converter and supplies its settings, such as
 * size, BCD flag or clock template. Where the two do not fit together, ArgumentOutOfRangeException
 * is thrown with the data type as the actual value.
 */
using System;
using Configurer.CommonObjects.ConfigurationClasses;
using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using Jalmenex.CommonConfiguration.TreeNodes;
using Jalmenex.CommonConfiguration.Communications.JalmenexDataType;

namespace CommonFileConfigurationCommunication.Factories
{
    internal static class JalmenexConverterFactory
    {
        internal static JalmenexIoConverterWrapper GetConverter(ElementType type, Jalmenex.CommonConfiguration.TreeNodes.Parameter parameter)
        {
            // The cast assumes the parameter's communication is a JalmenexCommunication; any other
            // communication class throws InvalidCastException here, which is why ParameterFactory
            // sends Modbus communications down a separate path.
            JalmenexBase dataType = ((Jalmenex.CommonConfiguration.Communications.JalmenexCommunication)parameter.Communication).JalmenexDataType;
            switch (type)
            {
                // A Float element can be backed by a Float data type, which gives size and
                // timestamp flag, or by a StoredDot one, which gives only its BCD flag; any other
                // class is a mismatch.
                case ElementType.Float:
                    {
                        var dt = dataType as Float;
                        if (dt != null)
                        {
                            return new FloatConverter(dt.Size, dt.HasTimeStamp);
                        }

                        var sd = dataType as StoredDot;
                        if (sd != null)
                        {
                            return new StoredDotConverter(sd.IsBcd);
                        }

                        throw new ArgumentOutOfRangeException(nameof(type), dataType, "Type mismatch");
                    }
                // DecDot elements pick the unsigned or signed decimal-point converter by data type
                // class, passing only the BCD flag.
                case ElementType.DecDot:
                    {
                        var dt = dataType as DecDot;
                        if (dt != null)
                        {
                            return new DecDotiConverter(dt.IsBcd);
                        }

                        var sd = dataType as DecDotSgnd;
                        if (sd != null)
                        {
                            return new SDecDotiConverter(sd.IsBcd);
                        }

                        throw new ArgumentOutOfRangeException(nameof(type), dataType, "Type mismatch");
                    }
                // Bool never throws: a Bool data type gives its size and false/true values, an
                // Enum data type gets an enum converter, and any other class falls back to a plain
                // converter of the data type's size.
                case ElementType.Bool:
                    {
                        var dt = dataType as Bool;
                        if (dt != null)
                        {
                            return new BoolConverter(dt.Size, dt.FalseValue, dt.TrueValue);
                        }

                        // Fully qualified because the short name Enum would clash with System.Enum
                        // from the using directives.
                        if (dataType is Jalmenex.CommonConfiguration.Communications.JalmenexDataType.Enum)
                        {
                            return new EnumConverter(dataType.Size);
                        }

                        return new UbConverter(dataType.Size);
                    }
               
                // Int, Enum and String take only the size, so the data type class is not checked
                // in these cases.
                case ElementType.Int:
                    return new IntConverter(dataType.Size);

                case ElementType.Enum:
                    return new EnumConverter(dataType.Size);

                // Clock and Frame share one converter and both require a ClkFrmDateTime, which
                // also supplies the template and whether day and month count from one.
                case ElementType.Clock:
                case ElementType.Frame:
                    {
                        var packed = dataType as ClkFrmDateTime;
                        if (packed != null)
                        {
                            return new ClkFrmConverter(packed.Size, packed.IsBcd, packed.ClockTemplate, packed.DayMonthStartFromOne);
                        }

                        throw new ArgumentOutOfRangeException(nameof(type), dataType, "Type mismatch");
                    }

                // Time requires ClkFrmTime; its converter takes no day/month setting.
                case ElementType.Time:
                    {
                        var packed = dataType as ClkFrmTime;
                        if (packed != null)
                        {
                            return new TimeConverter(packed.Size, packed.IsBcd, packed.ClockTemplate);
                        }

                        throw new ArgumentOutOfRangeException(nameof(type), dataType, "Type mismatch");
                    }
                case ElementType.String:
                    return new StringConverter(dataType.Size);

                // IpAddress has no Jalmenex converter and joins the default throw, so a parameter
                // whose desired view is "ip" cannot use a Jalmenex communication.
                case ElementType.IpAddress:
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), dataType, "Type mismatch");
            }
        }
    }
}
