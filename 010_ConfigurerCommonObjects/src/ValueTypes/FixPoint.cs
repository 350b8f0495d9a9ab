using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Configurer.CommonObjects.ValueTypes
{
	/// <summary>
	/// Структура данных типа "Число с плавающей точкой".
	/// Предназначена для обеспечения работы с DataContractSerializer, который
	/// по умолчанию поддерживает сериализацию лишь для простых типов данных.
	/// </summary>
	[DataContract]
	public struct FixPoint : IComparable
	{

		/// <summary>
		/// Значение с плавающей точкой.
		/// </summary>
		[DataMember]
		public Int64 Value { get; set; }

		/// <summary>
		/// Количество знаков после запятой.
		/// </summary>
		[DataMember]
		public int PointPosition { get; private set; }

		/// <summary>
		/// A positive pointPosition means trailing zeros and a negative one means decimal places.
		/// For example, (12345, -2) is 123.45 and (5, 2) is 500.
		/// </summary>
		public FixPoint(Int64 value, int pointPosition) : this()
		{
			Value = value;
			PointPosition = pointPosition;
		}

		#region Auto-generated methods

		public override bool Equals(object obj)
		{
			if (!(obj is FixPoint)) return false;

			return Equals((FixPoint)obj);
		}

		public bool Equals(FixPoint other)
		{
			return (Value == other.Value && PointPosition == other.PointPosition);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (Value.GetHashCode() * 397) ^ PointPosition;
			}
		}

		#endregion

		public int CompareTo(object obj)
		{
			// Throws when obj is not a FixPoint. A null obj is an error here as well.
			var other = (FixPoint)obj;
			// With the same scale, the raw integers are compared exactly. Otherwise both are
			// scaled to doubles, so very large values may lose precision.
			if (PointPosition == other.PointPosition)
			{
				if (Value == other.Value) return 0;
				if (Value < other.Value) return -1;
				if (Value > other.Value) return 1;
			}
			else
			{
				var thisRealValue = Value * Math.Pow(10, PointPosition);
				var otherRealValue = other.Value * Math.Pow(10, other.PointPosition);
				if (thisRealValue < otherRealValue) return -1;
				if (thisRealValue > otherRealValue) return 1;
			}

			return 0;
		}

		#region Object overrides

		/// <summary>
		/// Преобразует число с плавающей точкой в текст.
		/// </summary>
		/// <returns>Отформатированная строка</returns>
		public override string ToString()
		{
		    // Appends PointPosition zeros. For example, (5, 2) gives "500".
		    if (PointPosition > 0)
		    {
                StringBuilder zeroPart = new StringBuilder();
                for (int i = 0; i < PointPosition; i++)
		        {
                    zeroPart.Append("0");
		        }
                return String.Format("{0}{1}", Value.ToString(CultureInfo.CurrentCulture), zeroPart);
		    }
            if (PointPosition < 0)
            {
                // Знак ставится перед всем числом, цифры обрабатываются без него
                string sign = Value < 0 ? CultureInfo.CurrentCulture.NumberFormat.NegativeSign : string.Empty;
                string valueString = Math.Abs(Value).ToString(CultureInfo.CurrentCulture);
                // Если значение имеет достаточную длину, то просто пердвигаем точку в нем
                if (valueString.Length > Math.Abs(PointPosition))
                {
                    return sign + valueString.Insert(valueString.Length + PointPosition, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }

                var zeroPart = new StringBuilder();
                zeroPart.Append(String.Format("0{0}", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

                // Pads with zeros when there are fewer digits than decimals. For example, (5, -3)
                // gives 0 plus separator, two zeros, then 5, which is 0.005.
                for (int i = 0; i < Math.Abs(valueString.Length + PointPosition); i++)
                    zeroPart.Append("0");

                return String.Format("{0}{1}{2}", sign, zeroPart, valueString);
            }
            return Value.ToString(CultureInfo.CurrentCulture);
		}

		#endregion

	}
}
