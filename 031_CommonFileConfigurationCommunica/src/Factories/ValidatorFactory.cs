/*
 * Maps configuration-side validator descriptions to IValidator instances. A validator can be built
 * either from a concrete ValueValidator object or, when there is none, from an element type plus
 * an optional length that gives a default range. Both paths go through a static dictionary of
 * factory delegates. An input type with no entry gives null instead of an exception. Integer kinds
 * are widened: signed to long, unsigned to ulong.
 */
namespace CommonFileConfigurationCommunication.Factories
{
    using Configurer.CommonObjects.ConfigurationClasses;
    using Configurer.CommonObjects.DataValidators;
    using Configurer.CommonObjects.Interfaces;
    using Configurer.CommonObjects.ValueTypes;
    using CommonFileConfigurationCommunication.Helpers;
    using Jalmenex.CommonConfiguration.ValueValidators;
    using System;
    using System.Collections.Generic;

    internal static class ValidatorFactory
    {
        /// <summary>
        /// Looked up by exact runtime type, so a subclass of a listed validator type finds no
        /// entry. Each factory can therefore cast its argument to the key type without a check.
        /// Because the delegate type is Func&lt;ValueValidator, IValidator&gt;, the compiler picks
        /// the ValueValidator overload of each factory.
        /// </summary>
        private static readonly IReadOnlyDictionary<Type, Func<ValueValidator, IValidator>> Converter = new Dictionary<Type, Func<ValueValidator, IValidator>>
        {
            {typeof(RangeValidator<int>), CreateIntValidator},
            {typeof(RangeValidator<decimal>), CreateFloatValidator},
            {typeof(RangeValidator<uint>), CreateUintValidator },
            {typeof(RangeValidator<Jalmenex.CommonConfiguration.DataTypes.FixPoint>), CreateFixPointValidator },
            {typeof(RangeValidator<DateTime>), CreateDateTimeValidator },
            {typeof(RangeValidator<TimeSpan>), CreateTimeSpanValidator },
            {typeof(LinkedValueValidator<Jalmenex.CommonConfiguration.DataTypes.EnumValue>), CreateLinkedValidator },
            {typeof(StringLengthValidator), CreateStringLengthValidator }
        };

        /// <summary>
        /// Here the delegate type takes an int?, so the length overloads are chosen. Element types
        /// not listed, for example date-time, give null from CreateValidator.
        /// </summary>
        private static readonly IReadOnlyDictionary<ElementType, Func<int?, IValidator>> DefaultValidatorConverter = new Dictionary<ElementType, Func<int?,IValidator>>
        {
            {ElementType.Integer, CreateIntValidator },
            {ElementType.Unsigned, CreateUintValidator },
            {ElementType.Float, CreateFloatValidator },
            {ElementType.String, CreateStringLengthValidator },
            {ElementType.Time, CreateTimeSpanValidator },
            {ElementType.FixPoint, CreateFixPointValidator }
        };

        /// <summary>
        /// A null validator and an unknown validator type both give null, so callers must handle a
        /// missing validator.
        /// </summary>
        internal static IValidator CreateValidator(ValueValidator validator)
        {
            if (validator == null)
            {
                return null;
            }

            if (Converter.ContainsKey(validator.GetType()))
            {
                return Converter[validator.GetType()].Invoke(validator);
            }

            return null;
        }

        /// <summary>
        /// The length is passed through unchanged. Only the factories themselves decide whether a
        /// null length means the full range of the type.
        /// </summary>
        internal static IValidator CreateValidator(ElementType elementType, int? length)
        {
            if (DefaultValidatorConverter.ContainsKey(elementType) )
            {
                return DefaultValidatorConverter[elementType].Invoke(length);
            }

            return null;
        }

        /// <summary>
        /// With a length, the bounds are the signed limits IntegersLimitValues gives for that
        /// length, with point position 0. Without one, the full long range is used.
        /// </summary>
        private static IValidator CreateFixPointValidator(int? length)
        {
            if (length != null)
            {
                return new NumericValidator<FixPoint>(new FixPoint(IntegersLimitValues.GetSignedMinValue(length.Value), 0),
                    new FixPoint(IntegersLimitValues.GetSignedMaxValue(length.Value), 0));
            }
            return new NumericValidator<FixPoint>(new FixPoint(long.MinValue, 0), new FixPoint(long.MaxValue, 0));
        }

        private static IValidator CreateFixPointValidator(ValueValidator valueValidator)
        {
            // Both bounds are rebuilt from the source range's Value and PointPosition, so the
            // scaling of each bound is kept.
            var validator = (RangeValidator<Jalmenex.CommonConfiguration.DataTypes.FixPoint>)valueValidator;
            return new NumericValidator<FixPoint>(new FixPoint(validator.Min.Value, validator.Min.PointPosition), new FixPoint(validator.Max.Value, validator.Max.PointPosition));
        }

        private static IValidator CreateStringLengthValidator(ValueValidator valueValidator)
        {
            return new BaseStringValidator(((StringLengthValidator) valueValidator).MaxLength);
        }

        private static IValidator CreateStringLengthValidator(int? length)
        {
            if (length != null)
            {
                return new BaseStringValidator(length.Value);
            }
            // With no length, strings fall back to a maximum length of 100.
            return new BaseStringValidator(100);
        }

        private static IValidator CreateLinkedValidator(ValueValidator valueValidator)
        {
            // The incoming validator is not read: every linked-value range becomes the same
            // parameterless LinkedValueValidator.
            return new LinkedValueValidator();
        }

        private static IValidator CreateTimeSpanValidator(ValueValidator valueValidator)
        {
            var validator = (RangeValidator<TimeSpan>) valueValidator;
            return new NumericValidator<TimeSpan>(validator.Min, validator.Max);
        }

        private static IValidator CreateTimeSpanValidator(int? length)
        {
            if (length != null)
            {
                // The upper bound takes the unsigned maximum for the length and treats it as a
                // count of seconds, and the range starts at zero. Without a length, the full
                // TimeSpan range is used.
                return new NumericValidator<TimeSpan>(TimeSpan.Zero, TimeSpan.FromSeconds(IntegersLimitValues.GetUnsignedMaxValue(length.Value)));
            }
            return new NumericValidator<TimeSpan>(TimeSpan.MinValue, TimeSpan.MaxValue);
        }

        private static IValidator CreateDateTimeValidator(ValueValidator valueValidator)
        {
            var validator = (RangeValidator<DateTime>) valueValidator;
            return new NumericValidator<DateTime>(validator.Min, validator.Max);
        }

        private static IValidator CreateUintValidator(ValueValidator valueValidator)
        {
            var validator = (RangeValidator<uint>)valueValidator;
            // The uint bounds widen to ulong, so the validator shares its numeric type with the
            // length-based unsigned validators.
            return new NumericValidator<ulong>(validator.Min, validator.Max);
        }

        private static IValidator CreateUintValidator(int? length)
        {
            if (length != null)
            {
                return new NumericValidator<ulong> (0,
                    IntegersLimitValues.GetUnsignedMaxValue(length.Value));
            }
            return new NumericValidator<ulong>(0, ulong.MaxValue);
        }

        private static IValidator CreateFloatValidator(ValueValidator valueValidator)
        {
            var validator = (RangeValidator<decimal>)valueValidator;
            return new NumericValidator<decimal>(Convert.ToDecimal(validator.Min), Convert.ToDecimal(validator.Max));
        }

        private static IValidator CreateFloatValidator(int? length)
        {
            // The length is ignored, so floats always get the full decimal range.
            return new NumericValidator<decimal>(decimal.MinValue, decimal.MaxValue);
        }

        private static IValidator CreateIntValidator(ValueValidator valueValidator)
        {
            var validator = (RangeValidator<int>)valueValidator;
            // The int bounds widen to long, which gives the same numeric type as
            // CreateIntValidator(int?) and all signed defaults.
            return new NumericValidator<long>((long)validator.Min, (long)validator.Max);
        }

        private static IValidator CreateIntValidator(int? length)
        {
            if (length != null)
            {

                // The bounds come from IntegersLimitValues for the given length, and a null length
                // falls back to the full long range below.
                return new NumericValidator<long>(IntegersLimitValues.GetSignedMinValue(length.Value),
                                        IntegersLimitValues.GetSignedMaxValue(length.Value));
            }
            return new NumericValidator<long>(long.MinValue, long.MaxValue);
        }
    }
}
