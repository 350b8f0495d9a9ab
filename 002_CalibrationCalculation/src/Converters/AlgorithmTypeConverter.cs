/*
 * Maps the string codes "0", "1" and "2" to TypeAlgorithm values by dictionary lookup.
 */
using System;
using System.Collections.Generic;

namespace CalibrationCalculation.Converters
{
	public static class AlgorithmTypeConverter
	{
		public static TypeAlgorithm Convert(string algorithmType)
		{
			// An unknown or null code makes the lookup throw, and either case is rethrown as
			// ArgumentOutOfRangeException carrying the rejected value.
			try
			{
				return TypesConverterDictionary[algorithmType];
			}
			catch (Exception)
			{
				throw new ArgumentOutOfRangeException("algorithmType", algorithmType, null);
			}
		}
		
		private static readonly Dictionary<string, TypeAlgorithm> TypesConverterDictionary = new Dictionary<string, TypeAlgorithm>
       		{
       			{"0", TypeAlgorithm.TwoPoint},
       			{"1", TypeAlgorithm.DeltaTwoPoint},
       			{"2", TypeAlgorithm.HyperboleTwoPoint},
       		};
	}
}
